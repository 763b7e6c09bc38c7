/*
 * Lists budget records in a grid whose layout depends on the selected item of a fixed navigation
 * tree. Menu builds the tree and selects a starting item chosen from the optional route Id.
 * FrmTreeChange registers the columns, filters and grid settings for the selected code, and
 * FrmLoadData fetches the rows from one endpoint. FrmRowClick sends a clicked row to a target page
 * chosen by the selected tree code. All rendering is handed to the base form.
 */
using jalvibex.Client.FrameWork;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace jalvibex.Client.Pages
{
    [Route("/frmBudgetMainList/{Id:int?}")]
    public class FrmBudgetMainList: FrmDoc
    {

        [Parameter] public int? Id { get; set; }

        [Inject] private IAppDataService AppDataService { get; set; }

        /// <summary>
        /// Wraps the base class render so that the override below can emit it as a single content
        /// frame.
        /// </summary>
        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, BaseContent);
        }

        #region INIT
        /// <summary>
        /// Only builds the menu and selects the starting tree item.
        /// </summary>
        protected override async Task FrmInitialized()
        {
            Menu();
        }

        private void Menu()
        {
            // Items with an empty parent are roots. DATA_CORE groups three children, and in
            // FrmTreeChange only those children have a grid layout, not DATA_CORE itself.
            FrmAddTreeItem("", "PROJECTION", "Plany budżetowe");
            FrmAddTreeItem("", "DATA_CORE", "Dane");
            FrmAddTreeItem("DATA_CORE", "DATA_CORE_JPK_KR", "Dane z JPK_KR");
            FrmAddTreeItem("DATA_CORE", "DATA_CORE_WYKONANIE", "Wykonanie");
            FrmAddTreeItem("DATA_CORE", "DATA_CORE_POPRZEDNI", "Wykonanie poprzedni rok");
            FrmAddTreeItem("", "PROJECTION_DATA_CORE", "Sprawozdania roczne");
            FrmAddTreeItem("", "GROUP_PROJECTION", "Sprawozdania okresowe");

            // Id 1 selects PROJECTION and Id 2 selects DATA_CORE. Id 3, any other value and a
            // missing Id all select PROJECTION_DATA_CORE.
            string myCode = "PROJECTION_DATA_CORE";
            if(Id == 1) { myCode = "PROJECTION"; }
            if (Id == 2) { myCode = "DATA_CORE"; }
            if (Id == 3) { myCode = "PROJECTION_DATA_CORE"; }
            TreeViewSelect(myCode);
        }
        /// <summary>
        /// Each branch describes one grid layout; the DATA_CORE parent and unknown codes add
        /// nothing. The PROJECTION_DATA_CORE and GROUP_PROJECTION layouts also add filters for the
        /// active flag, with default true, and for the year, with the current year from the local
        /// clock as default.
        /// </summary>
        protected override async Task FrmTreeChange(string pTreeCode)
        {
            if (pTreeCode == "PROJECTION")
            {
                FrmAddGridColumn("DATE_YEAR", "Rok", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("DATE_YEAR_VER", "Wersja", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("NAME_F", "Nazwa", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("F_ACTIVE", "Aktywny", enumFieldStyle.eCheckbox);
                FrmAddGridColumn("DATE_ADD", "Utworzono", enumFieldStyle.eDate);
                FrmAddGridFilter("Nazwa1", "Nazwa1", enumFilterType.eTextContains, false, "PROJECTION");

                FrmAddGridSetings(true, false, false);
            }
            // The three data source children share one layout with only the year column, and the
            // selected child code is passed on to the grid settings.
            if(pTreeCode == "DATA_CORE_JPK_KR" || pTreeCode == "DATA_CORE_WYKONANIE" || pTreeCode == "DATA_CORE_POPRZEDNI")
            {
                FrmAddGridColumn("DATE_YEAR", "Rok", enumFieldStyle.eText, false, null, true);
                FrmAddGridFilter("Nazwa1", "Nazwa1", enumFilterType.eTextContains, false, "DATA_CORE");
                FrmAddGridSetings(true, false, false, false, pTreeCode);
            }
            if(pTreeCode == "PROJECTION_DATA_CORE")
            {
                FrmAddGridColumn("DATE_YEAR", "Rok", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("DATE_YEAR_VER", "Wersja", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("NAME_F", "Nazwa", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("F_ACTIVE", "Aktywny", enumFieldStyle.eCheckbox);
                FrmAddGridFilter("Nazwa1", "Nazwa1", enumFilterType.eTextContains, false, "PROJECTION_DATA_CORE");
                FrmAddGridFilter("Aktywny", "F_ACTIVE", enumFilterType.eBool, true, true.ToString());
                FrmAddGridFilter("Rok", "DataYears", enumFilterType.eParam2, true, DateTime.Now.Year.ToString());
                FrmAddGridSetings(true, false, false, false, pTreeCode);

            }
            if (pTreeCode == "GROUP_PROJECTION")
            {
                FrmAddGridColumn("DATE_START_YEAR", "od roku", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("DATE_START_YEAR_MONTH", "od miesiąca", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("DATE_END_YEAR", "do roku", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("DATE_END_YEAR_MONTH", "do miesiąca", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("DATE_MONTHS", "Miesięcy", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("DATE_YEAR_VER", "Wersja", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("NAME_F", "Nazwa", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("F_ACTIVE", "Aktywny", enumFieldStyle.eCheckbox);
                FrmAddGridColumn("DATE_ADD", "Utworzono", enumFieldStyle.eDate);
                FrmAddGridFilter("Nazwa1", "Nazwa1", enumFilterType.eTextContains, false, "GROUP_PROJECTION");
                FrmAddGridFilter("Aktywny", "F_ACTIVE", enumFilterType.eBool, true, true.ToString());
                FrmAddGridFilter("Rok", "DataYears", enumFilterType.eParam2, true, DateTime.Now.Year.ToString());
                FrmAddGridSetings(true, false, false, false, pTreeCode);

            }
        }
        /// <summary>
        /// All six layouts read the same endpoint into MainListGetDto rows. The requests differ in
        /// the filters sent, such as Nazwa1, whose value is PROJECTION, DATA_CORE,
        /// PROJECTION_DATA_CORE or GROUP_PROJECTION.
        /// </summary>
        protected override async Task FrmLoadData(string pTreeCode)
        {
            switch (pTreeCode)
            {
                case "PROJECTION":
                case "DATA_CORE_JPK_KR":
                case "DATA_CORE_WYKONANIE":
                case "DATA_CORE_POPRZEDNI":
                case "PROJECTION_DATA_CORE":
                case "GROUP_PROJECTION":
                    await FrmLoadDataGrid("api/budget/mainlist", typeof(MainListGetDto));
                    break;
            }
        }
        /// <summary>
        /// Rows of any other type are ignored. The target is chosen by the tree code that is
        /// selected when the row is clicked.
        /// </summary>
        protected override async Task FrmRowClick(System.Type pType, object pRow)
        {
            if (pType == typeof(MainListGetDto))
            {
                MainListGetDto myRow = (MainListGetDto)pRow;
                if (_TreeSelectedValueCode == "PROJECTION")
                {
                    _navigationManager.NavigateTo($"frmProjectionEdit/{myRow.MAIN_ID}", false);
                }
                if (_TreeSelectedValueCode == "DATA_CORE_JPK_KR")
                {

                    // The row is stored in the shared global object so the next page can read it.
                    // FrmDataCoreEdit casts it back to MainListGetDto and goes to the root path
                    // when it is null.
                    _gfBase._myGlobalObject = myRow;
                    // For example, MAIN_ID 42 gives code g_42 and the URL
                    // /app/datacorejpkkr/id/42/code/g_42.
                    string myCode = "g_" + myRow.MAIN_ID;
                    
                    _navigationManager.NavigateTo($"/app/datacorejpkkr/id/{myRow.MAIN_ID}/code/{myCode}", false);
                }
                if (_TreeSelectedValueCode == "DATA_CORE_WYKONANIE" || _TreeSelectedValueCode == "DATA_CORE_POPRZEDNI")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"frmDataCoreEdit/{myRow.MAIN_ID}", false);
                }
                string myUrl;
                if (_TreeSelectedValueCode == "PROJECTION_DATA_CORE")
                {

                    // The key depends on the user context. With UserContextId 7 it reads
                    // Filter_UserContext_7_roczne_treeViewMenu, passing "" as the default.
                    string myFilter = "Filter_UserContext_" + AppDataService.UserContextId + "_roczne_treeViewMenu";
                    string myTreeViewMenu = await _gfBase.LSGet(myFilter, "");
                    // The stored text is appended directly after g_{MAIN_ID}. With MAIN_ID 42 and
                    // an empty stored value, the URL is /app/roczne/id/42/code/g_42.
                    myUrl = $"/app/roczne/id/{myRow.MAIN_ID}/code/g_{myRow.MAIN_ID}{myTreeViewMenu}";
                    _navigationManager.NavigateTo(myUrl, false);
                }
                if (_TreeSelectedValueCode == "GROUP_PROJECTION")
                {

                    // Reads the same stored key as the annual branch above, so both routes share
                    // one remembered suffix.
                    string myFilter = "Filter_UserContext_" + AppDataService.UserContextId + "_roczne_treeViewMenu";
                    string myTreeViewMenu = await _gfBase.LSGet(myFilter, "");
                    myUrl = $"/app/group/id/{myRow.MAIN_ID}/code/g_{myRow.MAIN_ID}{myTreeViewMenu}";
                    _navigationManager.NavigateTo(myUrl, false);
                }
            }
        }




        #endregion
    }
}
