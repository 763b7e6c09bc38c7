/*
 * Turns the session read through gfBase into the Blazor authentication state. A missing token, or
 * an expiry at or before the current time, gives an anonymous principal. Otherwise the principal
 * carries the login as name, the user id as name identifier and one role claim per role code. On
 * the first signed-in check the user id and context are also copied into the shared
 * IAppDataService. The provider does not watch storage, so callers use NotifyChanged after the
 * stored session changes.
 */
using System.Security.Claims;
using jalvibex.Shared.RequestResponse;
using Microsoft.AspNetCore.Components.Authorization;

namespace jalvibex.Client.FrameWork
{
    /// <summary>
    /// Signed in while local storage holds a loginResponse whose token has not expired; the user's
    /// name and role codes become claims.
    /// </summary>
    public class LoginStateProvider : AuthenticationStateProvider
    {
        private readonly gfBase _gfBase;
        private readonly IAppDataService _appDataService;

        public LoginStateProvider(gfBase pGfBase, IAppDataService pAppDataService)
        {
            _gfBase = pGfBase;
            _appDataService = pAppDataService;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            LoginResponse myLogin = await _gfBase.LSGetSession(true);
            // Both sides are compared in UTC, so an expiry equal to now already counts as signed
            // out.
            if (myLogin?.AccessToken == null || myLogin.AccessExpires.ToUniversalTime() <= DateTime.UtcNow)
            {
                return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
            }
            // Seeding only while UserId is 0 keeps a context chosen later from being overwritten
            // on the next check.
            if (_appDataService.UserId == 0)
            {
                _appDataService.UserId = myLogin.UserInfo.Id;
                _appDataService.UserContextId = myLogin.UserInfo.Id;
                _appDataService.UserContextName = myLogin.UserInfo.Context;
            }
            var myClaims = new List<Claim> { new Claim(ClaimTypes.Name, myLogin.UserInfo.Login ?? ""), new Claim(ClaimTypes.NameIdentifier, myLogin.UserInfo.Id.ToString()) };
            myClaims.AddRange(myLogin.UserRoles.Select(r => new Claim(ClaimTypes.Role, r.Code)));
            // The non-empty authentication type makes IsAuthenticated true, while the type-less
            // identity above stays anonymous.
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(myClaims, "jalvibex")));
        }

        public void NotifyChanged() => NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}
