/*
 * Lists monthly report records in the FrmDoc frame and opens a report on row click. The tree has
 * one node, whose selection comes from the route id. Choosing that node sets the grid columns and
 * filters, and loading it fills the grid from the budget main list. Clicking a row builds the
 * report URL from stored settings.
 */
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Transactions;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using System.Text.Json;
using Microsoft.Extensions.Localization;

using Microsoft.JSInterop;
using jalvibex.Client.FrameWork;
using static System.Net.Mime.MediaTypeNames;

namespace jalvibex.Client.Pages;

[Route("/reports/{Id:int?}")]

public class WWW_reportsList : FrmDoc {

  /// <summary>
  /// Only 1, 2 and 3 change the selected node; any other value, or none, keeps
  /// DATA_MONTH_REPORT.
  /// </summary>
  [Parameter]public int? Id {get;set;}

  [Inject] IAppDataService AppDataService {get; set;}

  private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

  protected override void BuildRenderTree(RenderTreeBuilder builder) {
    builder.AddContent(0, BaseContent);
  }

    protected override async Task FrmInitialized(){
      Menu();
    }

    private void Menu() {

        // dodaj menu
        FrmAddTreeItem("", "DATA_MONTH_REPORT", "Sprawozdania");

        string myValue = "DATA_MONTH_REPORT";

        if (Id == 1) myValue = "DATA_MONTH_PREDICTION";
        if (Id == 2) myValue = "DATA_MONTH_EXECUTION";
        if (Id == 3) myValue = "DATA_MONTH_REPORT";
        
        TreeViewSelect(myValue);

    } // Menu

    // Zmiana Menu
  protected override async Task FrmTreeChange(string pTreeCode){

   if (pTreeCode == "DATA_MONTH_REPORT") {
      FrmAddGridColumn("DATE_YEAR", "Rok", enumFieldStyle.eText, false, null, true);
      FrmAddGridColumn("DATE_YEAR_VER", "Wersja", enumFieldStyle.eText, false, null, false);
      FrmAddGridColumn("NAME_F", "Nazwa", enumFieldStyle.eText, false, null, false);
      FrmAddGridColumn("F_ACTIVE", "Aktywny", enumFieldStyle.eCheckbox, false, null, false);

      FrmAddGridFilter("Nazwa1", "Nazwa1", enumFilterType.eTextContains, false, "DATA_MONTH_SHOW");
      // Active defaults to true, and the year filter defaults to the current year as a string.
      FrmAddGridFilter("Aktywny", "F_ACTIVE", enumFilterType.fCheckBox, true, true.ToString());
      FrmAddGridFilter("Rok", "DataYears", enumFilterType.fSelectInt, true, DateTime.Now.Year.ToString());


      FrmAddGridSetings(true, false, false, false, pTreeCode);

    }
  }// Zmiana Menu

  // Wczytaj dane
  protected override async Task FrmLoadData(string pTreeCode) {
    if (pTreeCode == "DATA_MONTH_REPORT") {
            // Rows are read from api/budget/mainlist as MainListGetDto, the type FrmRowClick
            // checks for.
            await FrmLoadDataGrid("api/budget/mainlist", typeof(MainListGetDto));
    }
  } // Wczytaj dane

  // Kliknięcie myszą w row w gridzie
  protected override async Task FrmRowClick(Type pType, Object pRow) {
    // Navigation happens only for rows of that type while the DATA_MONTH_REPORT node is selected.
    if (pType == typeof(MainListGetDto))  {
      MainListGetDto myRow = (MainListGetDto)pRow;

      if (_TreeSelectedValueCode == "DATA_MONTH_REPORT") {
        // The tree suffix is read per user context and defaults to empty; the view defaults to rw1
        // when nothing is stored.
        string myFilter = "Filter_UserContext_" + AppDataService.UserContextId.ToString() + "_roczne_treeViewMenu";
        string myTreeViewMenu = await _gfBase.LSGet(myFilter,"");

        string myView = await _gfBase.LSGet("Filter_selectReportWidok", "rw1");
        
        // przejscie do raportów 
        string myUrl = $"/report/id/{myRow.MAIN_ID}/code/g_{myRow.MAIN_ID}{myTreeViewMenu}/view/{myView}/month/{DateTime.Now.Month.ToString()}";

        // Example: MAIN_ID 7, empty suffix and view rw1 in March give
        // /report/id/7/code/g_7/view/rw1/month/3. The month is not zero-padded, and navigation is
        // client-side with a new history entry.
        _navigationManager.NavigateTo(myUrl,false,false);
      }
    }
  } // Kliknięcie myszą w row w gridzie


} // class
