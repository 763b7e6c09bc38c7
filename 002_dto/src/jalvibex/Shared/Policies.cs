/*
 * Builds authorization policies that each require an authenticated user who has one role, and
 * defines three name constants.
 */
using Microsoft.AspNetCore.Authorization;

namespace jalvibex.Shared
{

    public static class Policies
    {
        public const string IsAdmin = "IsAdmin";
        public const string IsSuperuser = "Superuser";
        public const string IsUser = "IsUser";

        /// <summary>
        /// Each call returns a new policy; this one requires the role Admin, not the text of the
        /// IsAdmin constant.
        /// </summary>
        public static AuthorizationPolicy IsAdminPolicy()
        {
            return new AuthorizationPolicyBuilder()
                .RequireAuthenticatedUser()
                .RequireRole("Admin").Build();
        }

        public static AuthorizationPolicy IsSuperuserPolicy()
        {
            // Only this builder uses its constant as the role name, so changing IsSuperuser
            // changes the role it checks.
            return new AuthorizationPolicyBuilder()
                .RequireAuthenticatedUser()
                .RequireRole(IsSuperuser).Build();
        }

        public static AuthorizationPolicy IsUserPolicy()
        {
            return new AuthorizationPolicyBuilder()
                .RequireAuthenticatedUser()
                .RequireRole("User").Build();
        }
    }
}
