/*
 * Edit page for one record nested under a company, a branch and a datamonthtypepos id, all taken
 * from the route. FrmInitialized builds a tree with the single item W1 and selects it. A tree
 * change rewrites the URL from the route ids and mId. FrmLoadData for W1 loads the
 * BranchDataMonthTypePosTags_w1 form with those ids. A null mId, from the optional last route
 * segment, is passed through unchanged.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Shared.RequestResponse;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Diagnostics.Metrics;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace jalvibex.Client.Pages.config;

[Route("/config/2/menu/2/company/{companyId:long}/menu/3/branch/{branchId:long}/menu/2/datamonthtypepos/{datamonthtypeposId:long}/datamonthtypepostags/{mId:long?}")]
public class BranchDataMonthTypePosTags_edit : FrmDoc
{
  [Parameter]
  public long? mId { get; set; }

  [Parameter]
  public long menuId { get; set; }

  [Parameter]
  public long companyId { get; set; }

  [Parameter]
  public long branchId { get; set; }

  [Parameter]
  public long datamonthtypeposId { get; set; }

  [Inject]
  private IAppDataService AppDataService { get; set; }

  [Inject]
  private Microsoft.AspNetCore.Components.NavigationManager Navigation { get; set; }

  [Inject]
  private ISnackbar Snackbar { get; set; }

  DataMonthTypePosTagDto mData = new();
  bool mReadOnly = false;

  /// <summary>
  /// The page adds no markup of its own: the FrmDoc tree is emitted through BaseContent as one
  /// fragment at sequence 0.
  /// </summary>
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

    // W1 is the only tree item, so both the mId check and the menuId check end on W1.
    if (mId != null)
    {
      if (menuId == 1)
      {
        myTreeViewSelect = "W1";
      }
    }

    TreeViewSelect(myTreeViewSelect);

  }

  protected override async Task FrmTreeChange(string pTreeCode)
  {
    UpdateUrlBasedOnTreeSelection(pTreeCode);
  }
  private void UpdateUrlBasedOnTreeSelection(string pTreeCode)
  {
    // Every branch sets menuId to 1, since W1 is the only tree item. The URL built below hardcodes
    // its menu segments, so it depends only on the route ids and mId.
    switch (pTreeCode)
    {
      case "W1":
        menuId = 1; // Header
        break;
      default:
        menuId = 1; // Header
        break;
    }

    // Construct the dynamic URL based on the branchId
    Navigation.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/3/branch/{branchId}/menu/2/datamonthtypepos/{datamonthtypeposId}/datamonthtypepostags/{mId}", false);
  }

  protected override async Task FrmLoadData(string pTreeCode)
  {

    if (pTreeCode == "W1")
    {
      await FrmLoadCpf<BranchDataMonthTypePosTags_w1>(null, companyId, branchId, datamonthtypeposId, null, null, mId);
    }

  }

}
