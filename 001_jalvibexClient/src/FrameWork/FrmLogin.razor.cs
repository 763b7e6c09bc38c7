/*
 * Handles the login form submit. It posts the model, reads the JSON body before checking the
 * status, and on success stores the response, fills the user fields of AppDataService, reloads the
 * user's contexts, notifies the authentication provider and navigates away. Otherwise it sets
 * mError. mIsProgress brackets the whole call.
 */
using Blazored.LocalStorage;
using jalvibex.Shared.RequestResponse;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;

namespace jalvibex.Client.FrameWork 
{
	/// <summary>
	/// Login page: posts the e-mail and password, keeps the answer in local storage under
	/// loginResponse and returns to the page that sent the user here.
	/// </summary>
	public partial class FrmLogin : ComponentBase
	{
		[Inject] private HttpClient _httpClient { get; set; } = default!;
		[Inject] private NavigationManager _navigationManager { get; set; } = default!;
		[Inject] private IAppDataService AppDataService { get; set; } = default!;
		[Inject] private ILocalStorageService _localStorageService { get; set; } = default!;
		[Inject] private AuthenticationStateProvider _authenticationStateProvider { get; set; } = default!;

		private LoginRequest model = new LoginRequest();
		private string mError = "";
		private bool mIsProgress = false;

		private async Task OnValidSubmit()
		{
			// Sets the busy flag and clears any error left from an earlier attempt.
			mIsProgress = true;
			mError = "";
			try
			{
				var response = await _httpClient.PostAsJsonAsync("api/user/login", model);
				// The body is read before the status check so the failure branch can show the
				// server's Error. If the body is not valid JSON, this throws and the catch shows
				// the connection message instead.
				LoginResponse myRes = await response.Content.ReadFromJsonAsync<LoginResponse>();
				if (response.IsSuccessStatusCode)
				{
					await _localStorageService.SetItemAsync("loginResponse", myRes);
					AppDataService.UserId = myRes.UserInfo.Id;
					// The initial context id is set to the user's own Id.
					AppDataService.UserContextId = myRes.UserInfo.Id;
					AppDataService.UserContextName = myRes.UserInfo.Context;
					await AppDataService.GetUserContexts(_httpClient); // this user's contexts, not a previous user's
					(_authenticationStateProvider as LoginStateProvider)?.NotifyChanged();
					// An empty or null UriBeforeLogging falls back to "/". forceLoad false keeps
					// the in-memory AppDataService values just set, and replace false adds a
					// history entry.
					_navigationManager.NavigateTo(string.IsNullOrEmpty(AppDataService.UriBeforeLogging) ? "/" : AppDataService.UriBeforeLogging, false, false);
				}
				else
				{
					// myRes may be null here, for example with a JSON null body, so a fixed
					// message is used.
					mError = myRes?.Error ?? "Logowanie nie powiodło się";
				}
			}
			catch (Exception)
			{
				mError = "Brak połączenia z serwerem";
			}
			// This line is reached on success and on failure, because the catch swallows every
			// exception.
			mIsProgress = false;
		}
	}
}
