/*
 * Base component with an empty render tree. After its first render it asks the MudThemeProvider
 * held in _mudThemeProvider for the system dark-mode preference, stores it in _isDarkMode and
 * re-renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Microsoft.AspNetCore.Components.Rendering;

namespace jalvibex.Client.FrameWork
{
  public class ExternalBase : ComponentBase
  {
    public MudThemeProvider _mudThemeProvider;
    public bool _isDarkMode = false;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
    }

    [Inject]
    public HttpClient _httpClient { get; set; } = default!;

    [Inject]
    public NavigationManager _navigation { get; set; } = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
      base.OnAfterRenderAsync(firstRender);
      // The firstRender guard keeps the StateHasChanged re-render from querying the preference
      // again.
      if (firstRender == true)
      {
        _isDarkMode = await _mudThemeProvider.GetSystemPreference();
        StateHasChanged();
      }
    }
  }
}
