/*
 * Edit page for a branch of a company, with a header view (W1) and, once the branch has an id, two
 * grid views: W2 lists datasourcetypepos rows and W3 lists datamonthtypepos rows. menuId in the
 * URL stands for the tree code (1, 2, 3), so Menu restores the selection from the route and each
 * tree change writes it back. Grid rows open child edit pages, and Add opens them with no id. Copy
 * and Delete post the row id, with a code chosen from menuId, to the configuration copy and delete
 * endpoints. After a delete the current view reloads; after a copy the page moves to the first new
 * id returned.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Shared.RequestResponse;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace jalvibex.Client.Pages.config;

[Route("/config/2/menu/2/company/{companyId:long}/menu/{menuId:long}/branch/{mId:long?}")]
public class Branch_edit : FrmDoc
{
  [Parameter]
  public long? mId { get; set; }

  [Parameter]
  public long? menuId { get; set; }

  [Parameter]
  public long? companyId { get; set; }

  [Inject]
  private IAppDataService AppDataService { get; set; }

  [Inject]
  private Microsoft.AspNetCore.Components.NavigationManager Navigation { get; set; }

  [Inject]
  private ISnackbar Snackbar { get; set; }

  BranchDto mData = new();
  bool mReadOnly = false;
  public string pTreeCode = "";

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.AddContent(0, BaseContent);
  }

  private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

  protected override async Task FrmInitialized()
  {
    Menu();

    StateHasChanged();
  }

  void Menu()
  {
    FrmAddTreeItem("", "W1", "Nagłówek");
    string myTreeViewSelect = "W1";

    // The grid views are offered only for a saved branch: with a null mId the tree holds just W1,
    // and W1 is selected whatever menuId says. Example: mId 12 with menuId 3 adds W2 and W3 and
    // selects W3; a menuId outside 1 to 3 leaves W1 selected.
    if (mId != null)
    {
      FrmAddTreeItem("", "W2", "Elementy budżetowe");
      FrmAddTreeItem("", "W3", "Elementy dziennika");

      if (menuId == 1)
      {
        myTreeViewSelect = "W1";
      }
      if (menuId == 2)
      {
        myTreeViewSelect = "W2";
      }
      if (menuId == 3)
      {
        myTreeViewSelect = "W3";
      }
    }

    TreeViewSelect(myTreeViewSelect);

  }

  protected override async Task FrmTreeChange(string pTreeCode)
  {
    UpdateUrlBasedOnTreeSelection(pTreeCode);

    if (pTreeCode == "W2")
    {
      // Both grids use AppConfigDto rows but map the fields differently: here I2 holds the Rok
      // column and I4 the Lp column, while W3 puts Rok in I4 and Lp in I3.
      FrmAddGridColumn("I2", "Rok", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V4", "Kontener budżetowy", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumn("I3", "Nr", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V5", "Kod kontenera", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumn("I4", "Lp", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V1", "Kod", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumn("V2", "Nazwa", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V7", "Kategoria", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("B1", "Sumy jako średnia", enumFieldStyle.eCheckbox);

      FrmAddGridColumn("B2", "Kierunek celu", enumFieldStyle.eCheckbox);
      FrmAddGridColumn("V3", "Skrypt TAG", enumFieldStyle.eText);
      FrmAddGridColumn("V6", "Lista TAG", enumFieldStyle.eText);

      FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
      FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);

      // The Id filter ties the list to this branch's mId as text. The Rok filter is set to the
      // current year and compared with greater-or-equal, so this initial value excludes rows from
      // earlier years.
      FrmAddGridFilter("Id", "Id", dto.enumFilterType.eEqualsNumeric, false, mId.ToString());
      FrmAddGridFilter("Rok", "DataYears", dto.enumFilterType.eGreaterOrEqualNumeric, true, DateTime.Now.Year.ToString());

      FrmAddDataGridOperation(enumDataGridOperations.eAdd);
      FrmAddDataGridOperation(enumDataGridOperations.eCopy);

      FrmAddGridSetings(true, false, true, true);
    }

    if (pTreeCode == "W3")
    {
      FrmAddGridColumn("I4", "Rok", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V4", "Kontener dziennika", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumn("I2", "Nr", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V5", "Kod kontenera", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumn("I3", "Lp", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V1", "Kod", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumn("V2", "Nazwa", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V3", "Kategoria", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
      FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);

      FrmAddGridFilter("Id", "Id", dto.enumFilterType.eEqualsNumeric, false, mId.ToString());
      FrmAddGridFilter("Rok", "DataYears", dto.enumFilterType.eGreaterOrEqualNumeric, true, DateTime.Now.Year.ToString());
      FrmAddDataGridOperation(enumDataGridOperations.eAdd);
      FrmAddDataGridOperation(enumDataGridOperations.eCopy);

      // The W3 grid settings differ from W2 only in the second argument, which is true here.
      FrmAddGridSetings(true, true, true, true);
    }


  }
  private void UpdateUrlBasedOnTreeSelection(string pTreeCode)
  {
    // The menuId values set here must match the ones Menu reads back and the ones the delete, copy
    // and Add branches test (2 for W2, 3 for W3); any other code falls back to 1.
    switch (pTreeCode)
    {
      case "W1":
        menuId = 1; // Header
        break;
      case "W2":
        menuId = 2; // arkusz budżetowy
        break;
      case "W3":
        menuId = 3; // Arkusz dziennika
        break;
      default:
        menuId = 1; // Header
        break;
    }

    // Construct the dynamic URL based on the branchId
    Navigation.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/{menuId}/branch/{mId}", false);
  }

  protected override async Task FrmLoadData(string pTreeCode)
  {

    if (pTreeCode == "W1")
    {
      await FrmLoadCpf<Branch_w1>(null, companyId, null, null, null, null, mId);
    }

    if (pTreeCode == "W2")
      await FrmLoadDataGrid("api/config/branchdatasourcetypeposlist", typeof(AppConfigDto));

    if (pTreeCode == "W3")
      await FrmLoadDataGrid("api/config/branchdatamonthtypeposlist", typeof(AppConfigDto));

  }


  protected override async Task FrmRowClick(Type pType, object pRow)
  {
    if (pType == typeof(AppConfigDto))
    {
      AppConfigDto myRow = (AppConfigDto)pRow;

      if (_TreeSelectedValueCode == "W2") // Arkusz budżetowy
      {
        _gfBase._myGlobalObject = myRow;
        // The child route reuses menuId as the segment after the company (2 for datasourcetypepos,
        // 3 for datamonthtypepos), fixes the child's own menu at 1, and takes the child id from
        // the row's I1.
        _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/2/branch/{mId}/menu/1/datasourcetypepos/{myRow.I1}");
      }
      if (_TreeSelectedValueCode == "W3") // Arkusz dziennika
      {
        _gfBase._myGlobalObject = myRow;
        _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/3/branch/{mId}/menu/1/datamonthtypepos/{myRow.I1}");
      }
    }
  }

  protected override async Task FrmRowExtOperation(Type pType, enumDataGridRowExtOperations pRowOperation, object pRow)
  {
    // Copy is checked first, then Delete; any other action only shows its name in a success
    // snackbar.
    if (pRowOperation == enumDataGridRowExtOperations.eCopy)
      await FrmRowOperationCopy(pType, pRow);
    else if (pRowOperation == enumDataGridRowExtOperations.eDelete)
      await FrmRowOperationDelete(pType, pRow);
    else
      Snackbar.Add("Operacja: " + pRowOperation, MudBlazor.Severity.Success);
  }

  protected override async Task FrmRowOperation(Type pType, enumDataGridRowOperations pRowOperation, object pRow)
  {

    // Only copy and delete are handled here; any other operation does nothing.
    if (pRowOperation == enumDataGridRowOperations.eCopy)
      await FrmRowOperationCopy(pType, pRow);

    if (pRowOperation == enumDataGridRowOperations.eDelete)
      await FrmRowOperationDelete(pType, pRow);
  }


  /// <summary>
  /// Add opens the child page with no trailing id, which the optional mId segment there treats as a
  /// new record. The menuId check picks which child page is opened. Copy copies each selected row.
  /// </summary>
  protected override async Task FrmDataGridOperation(Type pType, enumDataGridOperations pRowOperation, HashSet<object> pRows)
  {
    if (pType == typeof(AppConfigDto))
    {
      // Selected rows are copied one at a time, and each request is awaited before the next
      // starts. Each successful copy that returns ids starts its own navigation.
      if (pRowOperation == enumDataGridOperations.eCopy)
        foreach (object myRow in pRows)
          await FrmRowOperationCopy(pType, myRow);

      // menuId 3 opens datamonthtypepos and menuId 2 opens datasourcetypepos; on W1 (menuId 1) Add
      // does nothing.
      if (menuId == 3)  // Arkusz dziennika
      {
        if (pRowOperation == enumDataGridOperations.eAdd)
        {
          _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/3/branch/{mId}/menu/1/datamonthtypepos/{null}");
        }
      }
      if (menuId == 2) // Arkusz budżetowy
      {
        if (pRowOperation == enumDataGridOperations.eAdd)
        {
          _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/2/branch/{mId}/menu/1/datasourcetypepos/{null}");
        }
      }
    }
  }





  private async Task FrmRowOperationDelete(Type pType, object pRow)
  {
    string myCode = pType.Name;
    List<long> myIds = new();

    // menuId 2 deletes with code DataSourceTypePosDto and menuId 3 with DataMonthTypePosDto, each
    // sending the row's I1 (0 when null). With any other menuId the body holds the type name and
    // no ids.
    if (pType == typeof(AppConfigDto) && menuId == 2) //W2
    {
      AppConfigDto myRow = (AppConfigDto)pRow;

      myIds.Add(myRow.I1.GetValueOrDefault());
      myCode = "DataSourceTypePosDto";
    }

    if (pType == typeof(AppConfigDto) && menuId == 3) //W3
    {
      AppConfigDto myRow = (AppConfigDto)pRow;

      myIds.Add(myRow.I1.GetValueOrDefault());
      myCode = "DataMonthTypePosDto";
    }

    DeleteInConfiguration myModel = new()
    {
      Code = myCode,
      Ids = myIds
    };

    HttpResponseMessage myResponse = await _httpClient.PostAsJsonAsync("api/config/deleteinconfiguration", myModel);

    // A failed status shows the connection snackbar and leaves the grid as it is. On success a
    // non-empty Msg is shown as a warning, and the reload still runs.
    if (myResponse.IsSuccessStatusCode)
    {
      BaseResponse myJson = await myResponse.Content.ReadFromJsonAsync<BaseResponse>();
      if (myJson.Msg != "")
        Snackbar.Add(myJson.Msg, MudBlazor.Severity.Warning);

      // The reload is awaited, so StateHasChanged runs once the new rows have arrived.
      await FrmLoadData(_TreeSelectedValueCode);
      StateHasChanged();
    }
    else
      Snackbar.Add("Brak połączenia...", MudBlazor.Severity.Error);

  }

  private async Task FrmRowOperationCopy(Type pType, object pRow)
  {
    // Any exception, including a failed cast or a null response body when reading Msg, ends in the
    // same connection snackbar as an error status.
    try
    {

      string myCode = pType.Name;
      List<long> myIds = new();
      string myNavigate = "";

      if (pType == typeof(AppConfigDto))
      {
        // menuId selects both the server code and the child page segment used after a successful
        // copy; any other value leaves myNavigate empty and sends no ids.
        if (menuId == 2)  // Arkusz budżetowy  
        {
          AppConfigDto myRow = (AppConfigDto)pRow;

          myIds.Add(myRow.I1.GetValueOrDefault());
          myNavigate = "datasourcetypepos";
          myCode = "DataSourceTypePosDto";

        }
        else if (menuId == 3)  // Arkusz dziennika
        {
          AppConfigDto myRow = (AppConfigDto)pRow;

          myIds.Add(myRow.I1.GetValueOrDefault());
          myNavigate = "datamonthtypepos";
          myCode = "DataMonthTypePosDto";
        }
      }

      CopyInConfiguration myModel = new()
      {
        Code = myCode,
        Ids = myIds
      };

      HttpResponseMessage myResponse = await _httpClient.PostAsJsonAsync("api/config/copyinconfiguration", myModel);

      if (myResponse.IsSuccessStatusCode)
      {
        BaseResponse myJson = await myResponse.Content.ReadFromJsonAsync<BaseResponse>();

        if (myJson.Msg != "")
          Snackbar.Add(myJson.Msg, MudBlazor.Severity.Warning);

        // Navigate to the appropriate page
        if (myJson.ValueListLong != null && myJson.ValueListLong.Count > 0)
        {
          // Only the first returned id is used. Example: companyId 4, menuId 3, mId 12 and a
          // returned id of 90 give
          // config/2/menu/2/company/4/menu/3/branch/12/menu/1/datamonthtypepos/90.
          _navigationManager.NavigateTo($"config/2/menu/2/company/{companyId}/menu/{menuId}/branch/{mId}/menu/1/{myNavigate}/{myJson.ValueListLong[0]}");
        }

      }
      else
        Snackbar.Add("Brak połączenia...", MudBlazor.Severity.Error);
    }
    catch (Exception)
    {
      Snackbar.Add("Brak połączenia...", MudBlazor.Severity.Error);

    }

  }



}
