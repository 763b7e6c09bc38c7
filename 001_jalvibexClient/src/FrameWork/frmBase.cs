/*
 * Base component for pages that need a signed-in user. After its first render it reads the
 * authentication state; for an anonymous user it records the current URI in
 * AppDataService.UriBeforeLogging and navigates to "login". It also offers a snackbar helper and
 * CellStyleFunc, which maps an enumStyle to inline CSS using the shared gfBase.isDarkMode setting.
 */
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;

namespace jalvibex.Client.FrameWork
{
  public class frmBase : ComponentBase
  {
    [Inject]
    private ISnackbar _snackbar { get; set; } = default!;

    [Inject]
    public HttpClient _httpClient { get; set; } = default!;

    [Inject]
    private AuthenticationStateProvider _authenticationStateProvider { get; set; } = default!;

    [Inject]
    public NavigationManager _navigationManager { get; set; } = default!;

    [Inject]
    public gfBase _gfBase { get; set; } = default!;

    [Inject]
    private IAppDataService AppDataService { get; set; } = default!;


    public ClaimsPrincipal _authenticatedUser { get; set; } = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
      // The check runs only after the first render, so the page is drawn once before any redirect,
      // and later renders skip the authentication lookup.
      if (firstRender)
      {
        var state = await _authenticationStateProvider.GetAuthenticationStateAsync();
        _authenticatedUser = state.User;

        if (_authenticatedUser.Identity.IsAuthenticated == false)
        {
          this.AppDataService.UriBeforeLogging = _navigationManager.Uri;
          _navigationManager.NavigateTo("login", false, false);
        }
      }
    }

    protected override void OnInitialized()
    {
      base.OnInitialized();
    }

    /// <summary>
    /// A null message is shown as an empty string. These outlined, bottom-start settings replace
    /// whatever the CpnBase helpers last set on the same service.
    /// </summary>
    public void Snackbar(string pMessage, Severity pS = Severity.Info)
    {
      _snackbar.Configuration.SnackbarVariant = Variant.Outlined;

      _snackbar.Configuration.PositionClass = "mud-snackbar-location-bottom-start";
      _snackbar.Configuration.MaxDisplayedSnackbars = 10;
      _snackbar.Add(pMessage ?? "", pS);
    }

    public void CursorVal(bool pIsBusy)
    {
    }

    /// <summary>
    /// Only eStyle1 yields a non-empty style: italic with a background that depends on
    /// _gfBase.isDarkMode. For example, eStyle1 in dark mode returns
    /// "font-style:italic;background-color:#3b3c40". Every other value, including ones outside the
    /// switch, returns "".
    /// </summary>
    public string CellStyleFunc(enumStyle pStyle)
    {
      switch (pStyle)
      {
        case enumStyle.eNone:
          if (_gfBase.isDarkMode == true)
          {
            return "";
          }
          else
          {
            return "";
          }
        case enumStyle.eStyle1:
          if (_gfBase.isDarkMode == true)
          {
            return "font-style:italic;background-color:#3b3c40";
          }
          else
          {
            return "font-style:italic;background-color:#f1f3ff";
          }
        case enumStyle.eStyle2:
          if (_gfBase.isDarkMode == true)
          {
            return "";
          }
          else
          {
            return "";
          }
        case enumStyle.eStyle3:
          if (_gfBase.isDarkMode == true)
          {
            return "";
          }
          else
          {
            return "";
          }
        case enumStyle.eStyle4:
          if (_gfBase.isDarkMode == true)
          {
            return "";
          }
          else
          {
            return "";
          }
      }
      return "";
    }

  }
}
