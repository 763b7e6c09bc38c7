/*
 * Reacts to checkbox clicks on an account-plan view: codes starting with "KW" go to the parent
 * through onFilterEvent, and any other code triggers LoadData with mString and a re-render.
 * GetProjectionHeader separately reads a ProjectionHeaderDto as JSON.
 */
using ApexCharts;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using System.Net.Http.Json;

namespace jalvibex.Client.Pages
{
  public partial class CpfAcountPlan : CpnBase
  {

    private bool mIsChart = true;
    private List<ProjectionDataCoreGetDto> DataGridItems = new List<ProjectionDataCoreGetDto>();
    private bool mIsProgress = false;
    private bool mIsVisible = false;
    [Inject] public gfBase _gfBase { get; set; } = default!;
    [Inject] public HttpClient _httpClient { get; set; } = default!;
    [Inject] private NavigationManager _navigation { get; set; } = default!;
    [Inject] private jalvibex.Extensions.JavaScriptInterop jsInterop { get; set; } = default!;

    protected override async Task CpnInitialized()
    {
      StateHasChanged();
    }

    private async Task onClickCheckBox(string pCode, bool pValue)
    {
      // pCode needs at least two characters, because Substring(0, 2) throws on shorter input; for
      // "KW7" and true the event payload is "KW7__True".
      if (pCode.Substring(0, 2) == "KW")
        await onFilterEvent.InvokeAsync(pCode + "__" + pValue.ToString());
      else
      {
        await LoadData(mString);
        StateHasChanged();
      }
    }

    private async Task<ProjectionHeaderDto> GetProjectionHeader(string pApiUrl)
    {
      try
      {
        var myRes = await _httpClient.GetFromJsonAsync<ProjectionHeaderDto>(pApiUrl);
        // A null body and any exception both fall back to an empty ProjectionHeaderDto, so the
        // caller gets an object rather than an error.
        return myRes ?? new ProjectionHeaderDto();
      }
      catch (Exception e)
      {
        Console.WriteLine("Błąd podczas pobierania danych z API: " + e.Message);
        return new ProjectionHeaderDto();
      }
    }
    public async Task LoadData(string pRequestUri)
    {
      mIsVisible = false;
    }
  }
}
