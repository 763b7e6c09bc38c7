/*
 * Fills an account-plan data grid by POSTing the grid's current filters to the URI in mString, on
 * initialization and after each checkbox click. LoadData flattens mDataGridFilters into the
 * numbered ParamN properties of a FilterDto. It then reads the rows on 200 OK or navigates to
 * /login on 401. mIsProgress marks a request in flight, and mIsVisible is set only when a request
 * finishes without an exception.
 */
using jalvibex.Client.FrameWork;
using dto;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Net.Http.Json;

namespace jalvibex.Client.Pages
{
  public partial class CpfDataCoreAccountPlan : CpnBaseDataGrid
  {
    [Inject] public gfBase _gfBase { get; set; } = default!;
    [Inject] public HttpClient _httpClient { get; set; } = default!;
    [Inject] private NavigationManager _navigation { get; set; } = default!;

    private IEnumerable<DataCoreAccountPlanGetDto> DataGridItems = new List<DataCoreAccountPlanGetDto>();
    private bool mIsProgress = false;
    private bool mIsVisible = false;
    protected override async Task CpnInitialized()
    {
      await LoadData(mString);
      StateHasChanged();
    }

    private async Task onClickCheckBox(bool pValue)
    {
      await LoadData(mString);
      StateHasChanged();
    }

    private FilterDto mFilters = new FilterDto();

    public async Task LoadData(string pRequestUri)
    {
      mIsVisible = false;
      // An empty URI skips the request and leaves the grid hidden.
      if (pRequestUri != "")
      {
        try
        {
          mIsProgress = true;
          FlattenFilters();

          var response = await _httpClient.PostAsJsonAsync(pRequestUri, mFilters);
          // Other status codes keep the previous rows but still mark the grid visible.
          if (response.StatusCode == System.Net.HttpStatusCode.OK)
            DataGridItems = await response.Content.ReadFromJsonAsync<List<DataCoreAccountPlanGetDto>>();
          else
          if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
          {
            _navigation.NavigateTo("/login", false, false);
          }
          mIsVisible = true;
        }
        catch (Exception e)
        {
          _gfBase.LogAdd(e, "LoadData: " + pRequestUri);
        }
        mIsProgress = false;
      }
    }

    private void FlattenFilters()
    {
      mFilters = new FilterDto();
      int i = 0;
      foreach (var myFilter in mDataGridFilters)
      {
        string v = myFilter.Value!;
        if (myFilter.Type == enumFilterType.boolean)
          v = myFilter.ValueBool.ToString()!;
        i++;
        // Filters map by position: a text filter "abc" followed by a true boolean filter gives
        // Param1 = "abc" and Param2 = "True". A missing ParamN property throws, and the catch in
        // LoadData logs it.
        mFilters.GetType().GetProperty("Param" + i.ToString())!.SetValue(mFilters, v);
      }
    }
  }
}
