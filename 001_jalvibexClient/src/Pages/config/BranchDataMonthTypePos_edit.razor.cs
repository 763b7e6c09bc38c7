/*
 * Edit page for one datamonthtypepos record of a branch, with two tree views: W1 loads the
 * BranchDataMonthTypePos_w1 form, and W2 shows a grid of its tags from
 * api/config/branchdatamonthtypepostagslist. menuId in the route and the selected tree code are
 * kept in step: Menu picks the tree item from menuId, and a tree change writes menuId back into
 * the URL. Row click and Add open the tags child page under this record. Delete posts the row id
 * to api/config/deleteinconfiguration and reloads the current view.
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

[Route("/config/2/menu/2/company/{companyId:long}/menu/3/branch/{branchId:long}/menu/{menuId:long}/datamonthtypepos/{mId:long?}")]
public class BranchDataMonthTypePos_edit : FrmDoc
{
  [Parameter]
  public long? mId { get; set; }

  [Parameter]
  public long menuId { get; set; }

  [Parameter]
  public long companyId { get; set; }

  [Parameter]
  public long branchId { get; set; }

  [Inject]
  private IAppDataService AppDataService { get; set; }

  [Inject]
  private Microsoft.AspNetCore.Components.NavigationManager Navigation { get; set; }

  [Inject]
  private ISnackbar Snackbar { get; set; }

  DataMonthTypeDto mData = new();
  bool mReadOnly = false;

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
    FrmAddTreeItem("", "W2", "Tagi");
    // W1 is the default, and menuId can only move the selection to W2 when mId is set, so a new
    // record (null mId) always opens on W1. Example: mId 7 with menuId 2 selects W2.
    string myTreeViewSelect = "W1";

    if (mId != null)
    {
      if (menuId == 1)
      {
        myTreeViewSelect = "W1";
      }
      if (menuId == 2)
      {
        myTreeViewSelect = "W2";
      }

    }

    TreeViewSelect(myTreeViewSelect);

  }

  protected override async Task FrmTreeChange(string pTreeCode)
  {
    UpdateUrlBasedOnTreeSelection(pTreeCode);

    if (pTreeCode == "W2")
    {


      // The grid columns, the Delete row action, the Add toolbar operation and the Id filter are
      // registered only when the W2 view is chosen.
      FrmAddGridColumn("V1", "Nazwa", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("V2", "Kod", enumFieldStyle.eText, false, null, true);

      FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
      FrmAddDataGridOperation(enumDataGridOperations.eAdd);
      // The Id filter carries this record's mId as text, which limits the tag list to this record;
      // a null mId gives an empty string.
      FrmAddGridFilter("Id", "Id", dto.enumFilterType.eEqualsNumeric, false, mId.ToString());

      FrmAddGridSetings(true, false, true, true);
    }

  }
  private void UpdateUrlBasedOnTreeSelection(string pTreeCode)
  {
    switch (pTreeCode)
    {
      case "W1":
        menuId = 1;
        break;
      case "W2":
        menuId = 2;
        break;
      default:
        menuId = 1; // Header
        break;
    }

    // Construct the dynamic URL based on the branchId
    Navigation.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/3/branch/{branchId}/menu/{menuId}/datamonthtypepos/{mId}", false);
  }

  protected override async Task FrmLoadData(string pTreeCode)
  {

    if (pTreeCode == "W1")
    {
      await FrmLoadCpf<BranchDataMonthTypePos_w1>(null, companyId, branchId, null, null, null, mId);
    }

    if (pTreeCode == "W2")
      await FrmLoadDataGrid("api/config/branchdatamonthtypepostagslist", typeof(AppConfigDto));


  }


  protected override async Task FrmRowClick(Type pType, object pRow)
  {
    if (pType == typeof(AppConfigDto))
    {
      AppConfigDto myRow = (AppConfigDto)pRow;

      if (_TreeSelectedValueCode == "W2")
      {
        _gfBase._myGlobalObject = myRow;
        // The row's I1 supplies the tag id in the child route, and the row itself is kept in
        // _gfBase._myGlobalObject before navigating.
        _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/3/branch/{branchId}/menu/2/datamonthtypepos/{mId}/datamonthtypepostags/{myRow.I1}");
      }
    }
  }

  protected override async Task FrmRowExtOperation(Type pType, enumDataGridRowExtOperations pRowOperation, object pRow)
  {
    if (pRowOperation == enumDataGridRowExtOperations.eDelete)
      await FrmRowOperationDelete(pType, pRow);
    else
      Snackbar.Add("Operacja: " + pRowOperation, MudBlazor.Severity.Success);
  }

  protected override async Task FrmRowOperation(Type pType, enumDataGridRowOperations pRowOperation, object pRow)
  {

    if (pRowOperation == enumDataGridRowOperations.eDelete)
      await FrmRowOperationDelete(pType, pRow);
  }


  private async Task FrmRowOperationDelete(Type pType, object pRow)
  {
    string myCode = pType.Name;
    List<long> myIds = new();

    // A row id is added and the code switched to DataMonthTypePosTagsDto only on the tags view
    // (menuId 2). Otherwise the request carries the type name and an empty id list. A null I1 is
    // sent as 0.
    if (pType == typeof(AppConfigDto) && menuId == 2)
    {
      AppConfigDto myRow = (AppConfigDto)pRow;
      myIds.Add(myRow.I1.GetValueOrDefault());
      myCode = "DataMonthTypePosTagsDto";

    }

    DeleteInConfiguration myModel = new()
    {
      Code = myCode,
      Ids = myIds
    };

    HttpResponseMessage myResponse = await _httpClient.PostAsJsonAsync("api/config/deleteinconfiguration", myModel);

    if (myResponse.IsSuccessStatusCode)
    {
      BaseResponse myJson = await myResponse.Content.ReadFromJsonAsync<BaseResponse>();
      // A non-empty Msg is shown as a warning, but the list is still reloaded just as on a plain
      // success.
      if (myJson.Msg != "")
        Snackbar.Add(myJson.Msg, MudBlazor.Severity.Warning);

      // The reload is awaited, so the grid redraws with the new data.
      await FrmLoadData(_TreeSelectedValueCode);
      StateHasChanged();
    }
    else
      Snackbar.Add("Brak połączenia...", MudBlazor.Severity.Error);

  }
  protected override async Task FrmDataGridOperation(Type pType, enumDataGridOperations pRowOperation, HashSet<object> pRows)
  {
    if (pType == typeof(AppConfigDto))
    {
      if (menuId == 2)  // (tagi)
      {
        if (pRowOperation == enumDataGridOperations.eAdd)
        {
          // Interpolating null writes nothing, so the URL ends in datamonthtypepostags/ and the
          // child page receives a null mId.
          _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/3/branch/{branchId}/menu/2/datamonthtypepos/{mId}/datamonthtypepostags/{null}");
        }
      }

    }
  }

}
