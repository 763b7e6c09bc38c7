/*
 * Login result that extends BaseResponse with an access token, its expiry, a version, user info,
 * roles and per-context tokens.
 */
using System;
using System.Collections.Generic;

namespace jalvibex.Shared.RequestResponse
{
    public class LoginResponse : BaseResponse
    {
        public string? AccessToken { get; set; }
        public DateTime AccessExpires { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// UserInfo and both collections start non-null and empty, so callers can fill them without
        /// a null check.
        /// </summary>
        public UserResponse UserInfo { get; set; } = new UserResponse();
        public ICollection<RoleRes> UserRoles { get; set; } = new List<RoleRes>();

        public ICollection<UserContext> UserContexts { get; set; } = new List<UserContext>();
    }

    public class RoleRes
    {
        public string NameF { get; set; }
        public string Code { get; set; }
    }

    public class UserContext
    {
        public int UserId { get; set; }
        public string? AccessToken { get; set; }
        public string Context { get; set; }
    }
}
