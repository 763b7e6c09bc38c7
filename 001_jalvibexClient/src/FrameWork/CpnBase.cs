/*
 * Base Blazor component for edit forms that loads, tracks and saves a model. Setting the mIsEnd
 * parameter runs CpnEnd, which calls the CpnInsert hook when mModelId is null or CpnUpdate
 * otherwise, then CpnInitialized, then re-renders. GetFromJsonAsync and SetLastModel store a JSON
 * snapshot of the model in mLastModel. EditContext_OnFieldChanged compares the current model
 * against that snapshot to set the flags dirty marker. PostAsJsonAsync saves the model, refreshes
 * the snapshot on success, and may move to a newly created record through
 * AppDataService.ContextUri and the "context" route.
 */
using jalvibex.Client.FrameWork.Component;
using jalvibex.Shared.RequestResponse;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using MudBlazor;
using System.Linq.Expressions;
using System.Net.Http.Json;

namespace jalvibex.Client.FrameWork
{
  public class CpnBase : ComponentBase
  {
    [Parameter]
    public EventCallback<string> onFilterEvent { get; set; }

    [Parameter]
    public string mParent { get; set; } = default!;

    [Parameter]
    public string mString { get; set; } = default!;

    [Parameter]
    public object mObject1 { get; set; } = default!;

    [Parameter]
    public object mObject2 { get; set; } = default!;

    [Parameter]
    public object mObject3 { get; set; } = default!;

    [Parameter]
    public object mObject4 { get; set; } = default!;

    [Parameter]
    public object mObject5 { get; set; } = default!;

    [Parameter]
    public List<DataGridColumn> mDataGridColumns { get; set; } = default!;

    [Parameter]
    public List<dto.DataGridFilter>? mDataGridFilters { get; set; } = default!;

    private string _mString = "";
    private bool _mIsEnd;

    [Parameter]
    public long? mModelId { get; set; } = default!;

    /// <summary>
    /// Blazor assigns parameters whenever the parent supplies them, so each assignment runs the
    /// whole CpnEnd sequence again, even when the value is unchanged.
    /// </summary>
    [Parameter]
    public bool mIsEnd
    {
      get
      {
        return _mIsEnd;
      }
      set
      {
        _mIsEnd = value;
        this.CpnEnd();
      }
    }

    [Inject]
    public NavigationManager _navigationManager { get; set; } = default!;

    [Inject]
    public HttpClient _httpClient { get; set; } = default!;

    [Inject]
    public ISnackbar _snackbar { get; set; } = default!;

    [Inject]
    private IAppDataService AppDataService { get; set; } = default!;

    /// <summary>
    /// Dirty marker: false right after a snapshot is taken, true while the serialized model differs
    /// from mLastModel.
    /// </summary>
    public volatile bool flags = false;
    public List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

    /// <summary>
    /// JSON text of the model as last loaded or saved; empty until the first snapshot, so any field
    /// change before then sets flags to true.
    /// </summary>
    private string mLastModel = "";

    /// <summary>
    /// Insert, update and initialization hooks are empty by default; subclasses override them to
    /// run their own load logic from CpnEnd.
    /// </summary>
    protected virtual async Task CpnInsert()
    { }

    protected virtual async Task CpnUpdate(Int64 pModelId)
    { }

    protected virtual async Task CpnInitialized()
    { }

    /// <summary>
    /// Always starts with a "Start" root linking to "#" and always ends with pText as a disabled,
    /// unlinked item; a middle linked item is added only when pCode1 is exactly "SPR_ROCZNE". For
    /// example, ("X", "Edit") gives two items and ("SPR_ROCZNE", "Edit") gives three.
    /// </summary>
    public List<BreadcrumbItem>? GetBreadcrumb(string pCode1, string pText)
    {
      List<BreadcrumbItem> breadcrumbItems = new List<BreadcrumbItem>()
      {
        new BreadcrumbItem("Start", href: "#", icon: "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 20v-6h4v6h5v-8h3L12 3 2 12h3v8z\"/>", disabled:false)
      };
      if (pCode1 == "SPR_ROCZNE")
      {
        breadcrumbItems.Add(new BreadcrumbItem("Sprawozdania roczne", href: "frmBudgetMainList", icon: "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M19,3H5C3.9,3,3,3.9,3,5v14c0,1.1,0.9,2,2,2h14c1.1,0,2-0.9,2-2V5C21,3.9,20.1,3,19,3z M13.03,7.06L14.09,6l1.41,1.41 L16.91,6l1.06,1.06l-1.41,1.41l1.41,1.41l-1.06,1.06L15.5,9.54l-1.41,1.41l-1.06-1.06l1.41-1.41L13.03,7.06z M6.25,7.72h5v1.5h-5 V7.72z M11.5,16h-2v2H8v-2H6v-1.5h2v-2h1.5v2h2V16z M18,17.25h-5v-1.5h5V17.25z M18,14.75h-5v-1.5h5V14.75z\"/></g>"));
      }
      breadcrumbItems.Add(new BreadcrumbItem(pText, href: null, disabled: true));

      return breadcrumbItems;
    }

    /// <summary>
    /// For example, mModelId null runs CpnInsert, and mModelId 5 runs CpnUpdate(5). CpnInitialized
    /// always runs afterwards, so it sees the state those hooks prepared.
    /// </summary>
    public async Task CpnEnd()
    {
      if (mModelId == null)
      {
        await this.CpnInsert();
      }
      else
      {
        await this.CpnUpdate(mModelId.Value);
      }
      await CpnInitialized();
      this.StateHasChanged();
    }

    public async Task<List<dto.DictionaryDto>> GetDictionary(string pCode)
    {
      var myRes = await this.AppDataService.GetDictionary(_httpClient, pCode);

      // The fetched list is returned only after a fixed 20 ms pause.
      await Task.Delay(20);
      return myRes;
    }

    public async Task<List<dto.DictionaryDto>?> GetDictionary(string pCode, dto.FilterDto pFilter)
    {
      List<dto.DictionaryDto>? myRes = await this.AppDataService.GetDictionary(_httpClient, pCode, pFilter);
      return myRes;
    }
    
    /// <summary>
    /// On success the fetched value also becomes the change-tracking snapshot. Any exception is
    /// swallowed, default(T) is returned and the previous snapshot is kept.
    /// </summary>
    public async Task<T?> GetFromJsonAsync<T>(string pRequestUri)
    { 
      try
      {
        T? myRes = await _httpClient.GetFromJsonAsync<T>(pRequestUri);
        mLastModel = System.Text.Json.JsonSerializer.Serialize(myRes);
        return myRes;
      }
      catch (Exception)
      {
      }
      return default(T);
    }
    
    /// <summary>
    /// Only a success status whose body has Success true updates the snapshot and shows the success
    /// message. A false Success shows the server message, and a failed status or an exception shows
    /// a connection error.
    /// </summary>
    public async Task PostAsJsonAsync<T>(string pRequestUri, T pModel, string pInsertNavigateTo)
    {
      try
      {
        var myRes = await _httpClient.PostAsJsonAsync(pRequestUri, pModel);
        if (myRes.IsSuccessStatusCode)
        {
          BaseResponse? res = await myRes.Content.ReadFromJsonAsync<BaseResponse>();
          if (res.Success)
          {
            this.SetLastModel(pModel);
            SnackbarSuccess("Dane zostały zapisane");
            // Navigation happens only for a new record that the server gave an id. For example,
            // pInsertNavigateTo "frmX/{ValueLong}" with ValueLong 42 stores "frmX/42" as
            // ContextUri before going to "context".
            if (!mModelId.HasValue && res.ValueLong.HasValue && pInsertNavigateTo != null)
            {
              string myUri = pInsertNavigateTo.Replace("{ValueLong}", res.ValueLong.ToString());
              this.AppDataService.ContextUri = myUri;
              _navigationManager.NavigateTo("context", false, false);
            }
          }
          else
          {
            // An empty server message shows nothing.
            if (res.Msg != "")
            {
              SnackbarWarning(res.Msg);
            }
          }
        }
        else
        {
          _snackbar.Add("Brak połączenia...", Severity.Error);
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        _snackbar.Add("Brak połączenia...", Severity.Error);
      }
    }
    /// <summary>
    /// These settings are written to the injected service's shared Configuration, so they also
    /// apply to later snackbars until another method changes them.
    /// </summary>
    public void SnackbarSuccess(string pMsg)
    {
      _snackbar.Configuration.SnackbarVariant = Variant.Filled;
      _snackbar.Configuration.PositionClass = "mud-snackbar-location-top-center";
      _snackbar.Add(pMsg, Severity.Success);
    }

    public void SnackbarWarning(string pMsg)
    {
      _snackbar.Configuration.SnackbarVariant = Variant.Filled;
      _snackbar.Configuration.PositionClass = "mud-snackbar-location-top-center";
      _snackbar.Add(pMsg, Severity.Warning);
    }

    /// <summary>
    /// Either message, or both, may be shown; an empty string suppresses that one.
    /// </summary>
    public void Snackbar(BaseResponse res)
    {
      if (res.SnackbarSuccessMsg != "")
      {
        SnackbarSuccess(res.SnackbarSuccessMsg);
      }
      if (res.SnackbarWarningMsg != "")
      {
        SnackbarWarning(res.SnackbarWarningMsg);
      }
    }

    /// <summary>
    /// Marks the form clean by taking a new snapshot. If serialization throws, both the snapshot
    /// and flags are left unchanged.
    /// </summary>
    public void SetLastModel<T>(T pModel)
    {
      try
      {
        mLastModel = System.Text.Json.JsonSerializer.Serialize(pModel);
        flags = false;
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// The whole model is serialized on every field change. Editing a field back to its loaded
    /// value makes the text match again and clears flags.
    /// </summary>
    public void EditContext_OnFieldChanged(object pModel, object sender, FieldChangedEventArgs e)
    {
      string myModel = System.Text.Json.JsonSerializer.Serialize(pModel);
      if (myModel == mLastModel)
      {
        flags = false;
      }
      else
      {
        flags = true;
      }
    }
  }
}
