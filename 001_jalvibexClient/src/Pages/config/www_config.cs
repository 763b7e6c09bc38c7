/*
 * Shows a configuration page: a tree of configuration sections, a data grid loaded from a config
 * API endpoint for the selected section, and handlers that send row clicks, copies, deletes and
 * adds either to editor routes or to the copy and delete endpoints. Menu fills the tree and turns
 * the optional numeric route value into a tree code to select. FrmTreeChange receives a tree code,
 * rewrites the address with that code's number and declares the grid's columns and operations.
 * FrmLoadData picks the endpoint and row type for the same code, and the row and grid handlers
 * then branch on that row type. The selected tree code and menuId are the shared state, and the
 * number table in Menu and the switch in UpdateUrlBasedOnTreeSelection must stay inverse so
 * addresses round-trip.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Shared.RequestResponse;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Charts;
using System.Collections.Generic;
using System.Dynamic;
using System.Net.Http.Json;


namespace jalvibex.Client.Pages.config
{
    /// <summary>
    /// The optional long constraint lets a bare /config match with a null menuId, which Menu turns
    /// into COMPANY_GROUP. A segment that is not a number does not match this route at all.
    /// </summary>
    [Route("/config/{menuId:long?}")]
    public class WWW_config : FrmDoc
    {
        /// <summary>
        /// Rendering is handed to the base form. BaseContent wraps base.BuildRenderTree in a
        /// RenderFragment, so this override emits exactly what FrmDoc draws, placed at sequence 0,
        /// with the tree and grid that the methods below configure.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddContent(0, BaseContent);
        }

        /// <summary>
        /// Filled from the route segment and then overwritten by UpdateUrlBasedOnTreeSelection on
        /// every tree change. The editor, add and copy routes below embed its current value, so it
        /// follows the last selected node. Values 1 to 20 each name one node, and any other value
        /// falls back to COMPANY_GROUP in Menu.
        /// </summary>
        [Parameter]
        public long? menuId { get; set; }

        /// <summary>
        /// Each render calls the base class's tree builder with whatever builder Blazor passes to
        /// the fragment, so the base layout is nested inside this page's own render output.
        /// </summary>
        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        [Inject] IAppDataService? AppDataService  { get; set; }
        /// <summary>
        /// Used by the copy, delete and extended-operation handlers for server warnings, connection
        /// errors and operation notices.
        /// </summary>
        [Inject] ISnackbar? Snackbar { get; set; }
        /// <summary>
        /// Used only by UpdateUrlBasedOnTreeSelection. The row and grid handlers navigate through
        /// _navigationManager instead.
        /// </summary>
        [Inject] NavigationManager? Navigation { get; set; }

        /// <summary>
        /// Building the menu is the only start-up step, and it runs synchronously inside this
        /// override.
        /// </summary>
        protected override async Task FrmInitialized()
        {
            Menu();
        }

        /// <summary>
        /// Fills the tree and then selects one node. The first argument is empty for top-level
        /// nodes. Otherwise it repeats a code added on an earlier line, which nests the new node
        /// under that code. For example, NOTIFICATIONS_TYPE sits under NOTIFICATIONS, which sits
        /// under SYSTEM. Parents are always listed before their children here.
        /// </summary>
        void Menu()
        {
            // The second argument is the node code used as the key in FrmTreeChange, FrmLoadData,
            // FrmRowClick and UpdateUrlBasedOnTreeSelection. Those string comparisons are exact,
            // so a code renamed here must be renamed in all of them.
            FrmAddTreeItem("","COMPANY_GROUP", "Grupa kapitałowa");
            FrmAddTreeItem("","COMPANY", "Spółki");
            FrmAddTreeItem("","DATA_SOURCE_CATEGORY", "Kategorie danych");
            FrmAddTreeItem("","YEARS", "Lata");
            FrmAddTreeItem("","CONTAINERS", "Kontenery dziennika");
            FrmAddTreeItem("CONTAINERS", "CONTAINER_BRANCH_TAGS", "Tagi elementów dziennika");
            FrmAddTreeItem("", "BUDGET_CONTAINERS", "Kontenery budżetowe");
            FrmAddTreeItem("BUDGET_CONTAINERS", "BUDGET_CONTAINERS_TAGS", "Tagi elementów budżetowych");
            FrmAddTreeItem("BUDGET_CONTAINERS", "ACCOUNT_TYPE", "Typy kont");
            FrmAddTreeItem("", "SYSTEM", "System");
            FrmAddTreeItem("SYSTEM", "NOTIFICATIONS", "Powiadomienia");
            FrmAddTreeItem("NOTIFICATIONS", "NOTIFICATIONS_TYPE", "Typy");
            FrmAddTreeItem("NOTIFICATIONS", "NOTIFICATIONS_BODY", "Treść");
            FrmAddTreeItem("NOTIFICATIONS", "NOTIFICATIONS_TASK", "Zadania");
            FrmAddTreeItem("NOTIFICATIONS", "NOTIFICATIONS_SEND", "Wysłane");
            FrmAddTreeItem("NOTIFICATIONS", "NOTIFICATIONS_SLOGAN", "Slogany");
            FrmAddTreeItem("SYSTEM", "GATE", "Brama dostępowa");
            FrmAddTreeItem("GATE", "GATE_TASK", "Wzorce zadań");
            FrmAddTreeItem("SYSTEM", "USERS", "Użytkownicy");
            FrmAddTreeItem("SYSTEM", "USER_ROLE", "Role");

            // Default used when the route carries no number, as with a bare /config.
            string myLink = "COMPANY_GROUP";
            // Each number from 1 to 20 picks one node. A number outside that range, such as 0 or
            // 21, matches no line and leaves COMPANY_GROUP. For example, /config/12 selects
            // NOTIFICATIONS_TYPE. These numbers mirror UpdateUrlBasedOnTreeSelection, so
            // renumbering a node here means renumbering it there too.
            if (menuId != null)
            {
                if (menuId == 1) myLink = "COMPANY_GROUP";
                if (menuId == 2) myLink = "COMPANY";
                if (menuId == 3) myLink = "DATA_SOURCE_CATEGORY";
                if (menuId == 4) myLink = "YEARS";
                if (menuId == 5) myLink = "CONTAINERS";
                if (menuId == 6) myLink = "CONTAINER_BRANCH_TAGS";
                if (menuId == 7) myLink = "BUDGET_CONTAINERS";
                if (menuId == 8) myLink = "BUDGET_CONTAINERS_TAGS";
                if (menuId == 9) myLink = "ACCOUNT_TYPE";
                if (menuId == 10) myLink = "SYSTEM";
                if (menuId == 11) myLink = "NOTIFICATIONS";
                if (menuId == 12) myLink = "NOTIFICATIONS_TYPE";
                if (menuId == 13) myLink = "NOTIFICATIONS_BODY";
                if (menuId == 14) myLink = "NOTIFICATIONS_TASK";
                if (menuId == 15) myLink = "NOTIFICATIONS_SEND";
                if (menuId == 16) myLink = "NOTIFICATIONS_SLOGAN";
                if (menuId == 17) myLink = "GATE";
                if (menuId == 18) myLink = "GATE_TASK";
                if (menuId == 19) myLink = "USERS";
                if (menuId == 20) myLink = "USER_ROLE";
            }
            // Called only after every FrmAddTreeItem above, so the code being selected already
            // exists in the tree.
            TreeViewSelect(myLink);
        }

        /// <summary>
        /// First rewrites the address, then declares the grid for the given code through the base
        /// Frm calls. SYSTEM, NOTIFICATIONS, NOTIFICATIONS_TASK and NOTIFICATIONS_SEND declare no
        /// columns, and an unknown code matches no branch either. Operations added with
        /// FrmAddGridColumnRowExtOperation use the enum that FrmRowExtOperation handles. Those
        /// added with FrmAddGridColumnRowOperation use the enum that FrmRowOperation handles. Both
        /// paths end in the same copy and delete helpers.
        /// </summary>
        protected override async Task FrmTreeChange(string pTreeCode)
        {
            // Runs before the column setup, so menuId already holds the new node's number when the
            // grid is declared. For an unknown code, the switch default sets menuId to 1.
            UpdateUrlBasedOnTreeSelection(pTreeCode); // Call the helper method here

            if (pTreeCode == "COMPANY_GROUP")
            {
                // COMPANY_GROUP registers only the extended delete, with no copy, plus a
                // grid-level add. FrmDataGridOperation turns that add into navigation to an editor
                // route with an empty id.
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
                // A grid-level add is registered only for COMPANY_GROUP, COMPANY,
                // NOTIFICATIONS_TYPE, NOTIFICATIONS_BODY and NOTIFICATIONS_SLOGAN. These are
                // exactly the five row types that FrmDataGridOperation has branches for, so adding
                // eAdd to another node also needs a matching branch there.
                FrmAddDataGridOperation(enumDataGridOperations.eAdd);
                FrmAddGridSetings(true, false, true, true);
            }
            else if(pTreeCode== "COMPANY")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("NameS", "Pełna Nazwa", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("Adress", "Adres", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("Nip", "NIP", enumFieldStyle.eText, false, null, true);
                FrmAddGridColumn("CodeC", "Kod", enumFieldStyle.eText, false, null, true);
                // COMPANY gets both extended copy and extended delete, and its copy is the only
                // one that navigates through the menuId plus menu/1 route.
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
                FrmAddDataGridOperation(enumDataGridOperations.eAdd);
                FrmAddGridSetings(true, false, true, true);
            }
            else if (pTreeCode == "DATA_SOURCE_CATEGORY")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("Code", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("Type", "Typ", enumFieldStyle.eText, false, null, false);
                // Plain row operations, unlike the extended ones above. This node registers no
                // grid-level add and calls no FrmAddGridSetings.
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "YEARS")
            {
                FrmAddGridColumn("DateYear", "Rok", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
                // YEARS is the only node using plain row operations that also calls
                // FrmAddGridSetings, and it passes a different flag pattern from the add-capable
                // nodes.
                FrmAddGridSetings(true, false, false, false);
            }
            else if (pTreeCode == "CONTAINERS")
            {
                FrmAddGridColumn("Nr", "Lp", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("Code", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("ValType", "Typ", enumFieldStyle.eText, false, null, false);
                // Checkbox-style columns are used for the flag fields, here and in the budget
                // nodes below.
                FrmAddGridColumn("FUncollapsed", "Rozwiń element budżetowy", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "CONTAINER_BRANCH_TAGS")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("CodeS", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "BUDGET_CONTAINERS")
            {
                FrmAddGridColumn("Nr", "Numer", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("Code", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("ValType", "Typ", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("FKpiSum", "Suma KPI", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("FSumAvrType", "Sumy jako średnia", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumn("FUncollapsed", "Rozwiń elementy budżetowe", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "BUDGET_CONTAINERS_TAGS")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("CodeS", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("FBranch", "Sumuj w ramach jednostki", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumn("FCompany", "Sumuj w ramach spółki", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumn("FDataSourceTypeOnly", "Kontenery", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "ACCOUNT_TYPE")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("CodeF", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "SYSTEM")
            {

            }

            else if (pTreeCode == "NOTIFICATIONS")
            {

            }

            else if (pTreeCode == "NOTIFICATIONS_TYPE")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("CodeF", "Kod", enumFieldStyle.eText, false, null, false);
                // The notification type, body and slogan nodes share one pattern: extended copy
                // and delete, a grid-level add, and the same settings flags as COMPANY.
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
                FrmAddDataGridOperation(enumDataGridOperations.eAdd);
                FrmAddGridSetings(true, false, true, true);
            }
            else if (pTreeCode == "NOTIFICATIONS_BODY")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("CodeF", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
                FrmAddDataGridOperation(enumDataGridOperations.eAdd);
                FrmAddGridSetings(true, false, true, true);
            }
            else if (pTreeCode == "NOTIFICATIONS_TASK")
            {

            }
            else if (pTreeCode == "NOTIFICATIONS_SEND")
            {

            }
            else if (pTreeCode == "NOTIFICATIONS_SLOGAN")
            {
                // The slogan id is shown as a column. It is also the id used by the click, copy,
                // delete and add routes for slogans.
                FrmAddGridColumn("EmailSloganId", "Lp", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("BodyF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
                FrmAddDataGridOperation(enumDataGridOperations.eAdd);
                FrmAddGridSetings(true, false, true, true);
            }
            else if (pTreeCode == "GATE")
            {
                FrmAddGridColumn("AppName", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("DescF", "Opis", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("JobType", "Typ", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("CompanyId", "Spółka", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("FRecountBudget", "Przelicz budżet", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumn("FRecountContainer", "Przelicz dziennik", enumFieldStyle.eCheckbox, false, null, false);
                // GATE and GATE_TASK use plain row operations, so copy and delete reach the
                // helpers through FrmRowOperation rather than FrmRowExtOperation.
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "GATE_TASK")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("DescF", "Opis", enumFieldStyle.eText, false, null, false);
                // UpdateDate is the only column on this page declared with date style.
                FrmAddGridColumn("UpdateDate", "Aktualizowano", enumFieldStyle.eDate, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }
            else if (pTreeCode == "USERS")
            {
                // USERS binds the V1 to V4 properties of AppConfigDto. Its rows are identified by
                // I1 in the click, copy and delete handlers.
                FrmAddGridColumn("V1", "Login", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("V2", "Imię nazwisko", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("V3", "Inicjały", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("V4", "Konteksty", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }

            else if (pTreeCode == "USER_ROLE")
            {
                FrmAddGridColumn("Code", "Kod", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumn("NameF", "Type", enumFieldStyle.eText, false, null, false);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eCopy);
                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eDelete);
            }


        }

        /// <summary>
        /// Maps a tree code back to its number and moves the address to it. For example, selecting
        /// GATE sets menuId to 17 and navigates to /config/17, and Menu maps 17 back to GATE. Any
        /// code not listed, including an empty one, maps to 1.
        /// </summary>
        private void UpdateUrlBasedOnTreeSelection(string pTreeCode)
        {
            menuId = pTreeCode switch
            {
                "COMPANY_GROUP" => 1,
                "COMPANY" => 2,
                "DATA_SOURCE_CATEGORY" => 3,
                "YEARS" => 4,
                "CONTAINERS" => 5,
                "CONTAINER_BRANCH_TAGS" => 6,
                "BUDGET_CONTAINERS" => 7,
                "BUDGET_CONTAINERS_TAGS" => 8,
                "ACCOUNT_TYPE" => 9,
                "SYSTEM" => 10,
                "NOTIFICATIONS" => 11,
                "NOTIFICATIONS_TYPE" => 12,
                "NOTIFICATIONS_BODY" => 13,
                "NOTIFICATIONS_TASK" => 14,
                "NOTIFICATIONS_SEND" => 15,
                "NOTIFICATIONS_SLOGAN" => 16,
                "GATE" => 17,
                "GATE_TASK" => 18,
                "USERS" => 19,
                "USER_ROLE" => 20,

                _ => 1
            };
            // forceLoad: false keeps this a client-side navigation inside the running app rather
            // than a full reload from the server.
            Navigation.NavigateTo($"/config/{menuId}", forceLoad: false);
        }

        /// <summary>
        /// Maps each code to one list endpoint and the DTO type of its rows. The row click, copy
        /// and delete handlers test that same type with typeof, so a node with a new type needs
        /// branches there too. SYSTEM and NOTIFICATIONS have no case, so selecting them loads
        /// nothing. Adding a node takes entries in Menu, FrmTreeChange,
        /// UpdateUrlBasedOnTreeSelection and here.
        /// </summary>
        protected override async Task FrmLoadData(string pTreeCode)
        {
            switch (pTreeCode)
            {
                case "COMPANY_GROUP":
                    await FrmLoadDataGrid("api/config/companygrouplist", typeof(CompanyGroupDto));
                    break;

                case "COMPANY":
                    await FrmLoadDataGrid("api/config/companylist", typeof(CompanyDto));
                    break;

                case "DATA_SOURCE_CATEGORY":
                    await FrmLoadDataGrid("api/config/datasourcecategorylist", typeof(DataSourceCategoryDto));
                    break;

                case "YEARS":
                    await FrmLoadDataGrid("api/config/datayearslist", typeof(DataYearDto));
                    break;

                case "CONTAINERS":
                    await FrmLoadDataGrid("api/config/containerslist", typeof(DataMonthTypeDto));
                    break;

                case "CONTAINER_BRANCH_TAGS":
                    await FrmLoadDataGrid("api/config/containerelementtagslist", typeof(DataMonthTypePosTagDto));
                    break;

                case "BUDGET_CONTAINERS":
                    await FrmLoadDataGrid("api/config/budgetcontainerslist", typeof(DataSourceTypeDto));
                    break;

                case "BUDGET_CONTAINERS_TAGS":
                    await FrmLoadDataGrid("api/config/budgetcontainerstagslist", typeof(DataSourceTypePosTagsDto));
                    break;

                case "ACCOUNT_TYPE":
                    await FrmLoadDataGrid("api/config/accounttypelist", typeof(AccountTypeDto));
                    break;

                case "NOTIFICATIONS_TYPE":
                    await FrmLoadDataGrid("api/config/emailtypelist", typeof(EmailTypeDto));
                    break;
                case "NOTIFICATIONS_BODY":
                    await FrmLoadDataGrid("api/config/emailbodylist", typeof(EmailBodyDto));
                    break;
                case "NOTIFICATIONS_TASK":
                    await FrmLoadDataGrid("api/config/accounttypelist", typeof(AccountTypeDto));
                    break;
                case "NOTIFICATIONS_SEND":
                    await FrmLoadDataGrid("api/config/accounttypelist", typeof(AccountTypeDto));
                    break;
                case "NOTIFICATIONS_SLOGAN":
                    await FrmLoadDataGrid("api/config/emailsloganlist", typeof(EmailSloganDto));
                    break;
                case "GATE":
                    await FrmLoadDataGrid("api/config/gatelist", typeof(GateDto));
                    break;
                case "GATE_TASK":
                    await FrmLoadDataGrid("api/config/gatetasklist", typeof(GateTaskDto));
                    break;
                case "USERS":
                    await FrmLoadDataGrid("api/config/userslist", typeof(AppConfigDto));
                    break;
                case "USER_ROLE":
                    await FrmLoadDataGrid("api/config/userrolelist", typeof(UsersRoleDto));
                    break;
            }
        }


        /// <summary>
        /// Each branch casts the row to the type it tested, checks that the selected tree code is
        /// the node that shows that type, stores the row in _gfBase._myGlobalObject and navigates
        /// to that type's editor route with the row id. The tree-code check stops a click from
        /// navigating when the same row type is listed under a different node. Route shapes differ:
        /// some carry menuId, some carry menuId plus menu/1, and some carry neither.
        /// </summary>
        protected override async Task FrmRowClick(Type pType, object pRow)
        {
            if (pType == typeof(CompanyGroupDto))
            {
                CompanyGroupDto myRow = (CompanyGroupDto)pRow;
                if (_TreeSelectedValueCode == "COMPANY_GROUP")
                {
                    // The row is stored before NavigateTo is called, so it is already set when the
                    // navigation runs.
                    _gfBase._myGlobalObject = myRow;
                    // The detail address is the editor's route. For example, menuId 1 with
                    // CompanyGroupId 7 gives config/1/companygroup/7.
                    _navigationManager.NavigateTo($"config/{menuId}/companygroup/{myRow.CompanyGroupId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(CompanyDto))
            {
                CompanyDto myRow = (CompanyDto)pRow;
                if (_TreeSelectedValueCode == "COMPANY")
                {
                    _gfBase._myGlobalObject = myRow;
                    // For example, menuId 2 with CompanyId 15 gives /config/2/menu/1/company/15.
                    // The leading slash makes this path root-based, while routes without one are
                    // resolved against the app's base URI.
                    _navigationManager.NavigateTo($"/config/{menuId}/menu/1/company/{myRow.CompanyId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(DataSourceCategoryDto))
            {
                DataSourceCategoryDto myRow = (DataSourceCategoryDto)pRow;
                if (_TreeSelectedValueCode == "DATA_SOURCE_CATEGORY")
                {
                    _gfBase._myGlobalObject = myRow;
                    // This route carries no menuId, so DataSourceCategoryId 3 gives
                    // config/datasourcecategory/3 whatever node number the address held.
                    _navigationManager.NavigateTo($"config/datasourcecategory/{myRow.DataSourceCategoryId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(DataYearDto))
            {
                DataYearDto myRow = (DataYearDto)pRow;
                if (_TreeSelectedValueCode == "YEARS")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/datayears/{myRow.DataYearsId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(DataMonthTypeDto))
            {
                DataMonthTypeDto myRow = (DataMonthTypeDto)pRow;
                if (_TreeSelectedValueCode == "CONTAINERS")
                {
                    _gfBase._myGlobalObject = myRow;
                    // Container and budget-container rows are identified by their Id property, not
                    // by a type-named id.
                    _navigationManager.NavigateTo($"config/datamonthtype/{myRow.Id}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(DataMonthTypePosTagDto))
            {
                DataMonthTypePosTagDto myRow = (DataMonthTypePosTagDto)pRow;
                if (_TreeSelectedValueCode == "CONTAINER_BRANCH_TAGS")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/datamonthtypepostag/{myRow.DataMonthTypePosTagId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(DataSourceTypeDto))
            {
                DataSourceTypeDto myRow = (DataSourceTypeDto)pRow;
                if (_TreeSelectedValueCode == "BUDGET_CONTAINERS")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/datasourcetype/{myRow.Id}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(DataSourceTypePosTagsDto))
            {
                DataSourceTypePosTagsDto myRow = (DataSourceTypePosTagsDto)pRow;
                if (_TreeSelectedValueCode == "BUDGET_CONTAINERS_TAGS")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/datasourcetypepostag/{myRow.DataSourceTypePosTagId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(AccountTypeDto))
            {
                AccountTypeDto myRow = (AccountTypeDto)pRow;
                if (_TreeSelectedValueCode == "ACCOUNT_TYPE")
                {
                    _gfBase._myGlobalObject = myRow;
                    // For example, menuId 9 with AccountPlanTypeId 4 gives config/9/accounttype/4.
                    _navigationManager.NavigateTo($"config/{menuId}/accounttype/{myRow.AccountPlanTypeId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(GateDto))
            {
                GateDto myRow = (GateDto)pRow;
                if (_TreeSelectedValueCode == "GATE")
                {
                    _gfBase._myGlobalObject = myRow;
                    // For example, menuId 17 with GateId 5 gives config/17/menu/1/gatelist/5.
                    _navigationManager.NavigateTo($"config/{menuId}/menu/1/gatelist/{myRow.GateId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(GateTaskDto))
            {
                GateTaskDto myRow = (GateTaskDto)pRow;
                if (_TreeSelectedValueCode == "GATE_TASK")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/{menuId}/menu/1/gatetasklist/{myRow.GateTaskId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(AppConfigDto))
            {
                AppConfigDto myRow = (AppConfigDto)pRow;
                if (_TreeSelectedValueCode == "USERS")
                {
                    _gfBase._myGlobalObject = myRow;
                    // I1 is nullable here, as the GetValueOrDefault calls below show, and
                    // interpolating a null value writes nothing, so such a row would give
                    // config/users/.
                    _navigationManager.NavigateTo($"config/users/{myRow.I1}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(UsersRoleDto))
            {
                UsersRoleDto myRow = (UsersRoleDto)pRow;
                if (_TreeSelectedValueCode == "USER_ROLE")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/usersrole/{myRow.UsersRoleId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(EmailBodyDto))
            {
                EmailBodyDto myRow = (EmailBodyDto)pRow;
                if (_TreeSelectedValueCode == "NOTIFICATIONS_BODY")
                {
                    _gfBase._myGlobalObject = myRow;
                    // Notification body rows are routed by EmailSchemaBodyId. For example, menuId
                    // 13 with id 2 gives config/13/menu/1/emailbody/2.
                    _navigationManager.NavigateTo($"config/{menuId}/menu/1/emailbody/{myRow.EmailSchemaBodyId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(EmailTypeDto))
            {
                EmailTypeDto myRow = (EmailTypeDto)pRow;
                if (_TreeSelectedValueCode == "NOTIFICATIONS_TYPE")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/{menuId}/menu/1/emailtype/{myRow.EmailTypeId}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(EmailSloganDto))
            {
                EmailSloganDto myRow = (EmailSloganDto)pRow;
                if (_TreeSelectedValueCode == "NOTIFICATIONS_SLOGAN")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"config/{menuId}/menu/1/emailslogan/{myRow.EmailSloganId}", forceLoad: false, replace: false);
                }
            }
        }

        /// <summary>
        /// Copy and delete go to the shared helpers. Any other extended operation only shows a
        /// success snackbar with the enum value's name appended to the label.
        /// </summary>
        protected override async Task FrmRowExtOperation(Type pType, enumDataGridRowExtOperations pRowOperation, object pRow)
        {
            if (pRowOperation == enumDataGridRowExtOperations.eCopy)
            {
                await FrmRowOperationCopy(pType, pRow);
            }
            else if (pRowOperation == enumDataGridRowExtOperations.eDelete)
            {
                await FrmRowOperationDelete(pType, pRow);
            }
            else
            {
                Snackbar.Add("Operacja: " + pRowOperation.ToString(), Severity.Success);
            }
        }

        /// <summary>
        /// The two ifs test different values, so at most one helper runs for a call. Any other
        /// value does nothing and, unlike the extended path, shows no message.
        /// </summary>
        protected override async Task FrmRowOperation(Type pType, enumDataGridRowOperations pRowOperation, object pRow)
        {
            if (pRowOperation == enumDataGridRowOperations.eCopy)
            {
                await FrmRowOperationCopy(pType, pRow);
            }
            if (pRowOperation == enumDataGridRowOperations.eDelete)
            {
                await FrmRowOperationDelete(pType, pRow);
            }
        }

        /// <summary>
        /// Only eAdd is handled, and only for five row types. Interpolating {null} writes an empty
        /// string, so the address ends in a slash and the editor opens with no id. For example,
        /// menuId 12 gives /config/12/menu/1/emailtype/. Any other type or operation does nothing.
        /// </summary>
        protected override async Task FrmDataGridOperation(Type pType, enumDataGridOperations pRowOperation, HashSet<object> pRows)
        {
            if(pType== typeof(CompanyGroupDto))
            {
                if (pRowOperation == enumDataGridOperations.eAdd)
                {
                    _navigationManager.NavigateTo($"/config/{menuId}/companygroup/{null}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(CompanyDto))
            {
                if (pRowOperation == enumDataGridOperations.eAdd)
                {
                    _navigationManager.NavigateTo($"/config/{menuId}/menu/1/company/{null}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(EmailTypeDto))
            {
                if (pRowOperation == enumDataGridOperations.eAdd)
                {
                    _navigationManager.NavigateTo($"/config/{menuId}/menu/1/emailtype/{null}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(EmailBodyDto))
            {
                if (pRowOperation == enumDataGridOperations.eAdd)
                {
                    _navigationManager.NavigateTo($"/config/{menuId}/menu/1/emailbody/{null}", forceLoad: false, replace: false);
                }
            }
            else if (pType == typeof(EmailSloganDto))
            {
                if (pRowOperation == enumDataGridOperations.eAdd)
                {
                    _navigationManager.NavigateTo($"/config/{menuId}/menu/1/emailslogan/{null}", forceLoad: false, replace: false);
                }
            }
        }

        /// <summary>
        /// Builds a CopyInConfiguration with the row type's name and a one-element id list, and
        /// posts it. It then opens the editor of the record named by the first id in the reply's
        /// ValueListLong. myNavigate holds the route part that goes between config/ and that new
        /// id.
        /// </summary>
        private async Task FrmRowOperationCopy(Type pType, object pRow)
        {
            try
            {
                // The server receives the type name, for example "GateDto", so renaming a DTO
                // class changes the code sent here and in the delete helper.
                string myCode = pType.Name;
                List<long> myIds = new List<long>();
                string myNavigate = "";

                if (pType == typeof(CompanyGroupDto))
                {
                    CompanyGroupDto myRow = (CompanyGroupDto)pRow;
                    myIds.Add(myRow.CompanyGroupId);
                    // The fixed 1 is COMPANY_GROUP's number in UpdateUrlBasedOnTreeSelection, so
                    // the copy opens config/1/companygroup/{id} whatever menuId currently holds.
                    myNavigate = "1/companygroup";
                }
                else if (pType == typeof(CompanyDto))
                {
                    CompanyDto myRow = (CompanyDto)pRow;
                    myIds.Add(myRow.CompanyId);
                    // The only segment without a number. The navigation branch below adds menuId
                    // and menu/1 for it.
                    myNavigate = "company";
                }
                else if (pType == typeof(DataSourceCategoryDto))
                {
                    DataSourceCategoryDto myRow = (DataSourceCategoryDto)pRow;
                    myIds.Add(myRow.DataSourceCategoryId);
                    myNavigate = "datasourcecategory";
                }
                else if (pType == typeof(DataYearDto))
                {
                    DataYearDto myRow = (DataYearDto)pRow;
                    myIds.Add(myRow.DataYearsId);
                    myNavigate = "datayears";
                }
                else if (pType == typeof(DataMonthTypeDto))
                {
                    DataMonthTypeDto myRow = (DataMonthTypeDto)pRow;
                    myIds.Add(myRow.Id);
                    myNavigate = "datamonthtype";
                }
                else if (pType == typeof(DataMonthTypePosTagDto))
                {
                    DataMonthTypePosTagDto myRow = (DataMonthTypePosTagDto)pRow;
                    // GetValueOrDefault turns a null id into 0, so a row without an id still posts
                    // one entry, 0. The same holds for the other nullable ids in both helpers.
                    myIds.Add(myRow.DataMonthTypePosTagId.GetValueOrDefault());
                    myNavigate = "datamonthtypepostag";
                }
                else if (pType == typeof(DataSourceTypeDto))
                {
                    DataSourceTypeDto myRow = (DataSourceTypeDto)pRow;
                    myIds.Add(myRow.Id);
                    myNavigate = "datasourcetype";
                }
                else if (pType == typeof(DataSourceTypePosTagsDto))
                {
                    DataSourceTypePosTagsDto myRow = (DataSourceTypePosTagsDto)pRow;
                    myIds.Add(myRow.DataSourceTypePosTagId.GetValueOrDefault());
                    myNavigate = "datasourcetypepostag";
                }
                else if (pType == typeof(AccountTypeDto))
                {
                    AccountTypeDto myRow = (AccountTypeDto)pRow;
                    myIds.Add(myRow.AccountPlanTypeId);
                    // 9 is ACCOUNT_TYPE's number, so the copy opens config/9/accounttype/{id}, the
                    // same shape the row click builds.
                    myNavigate = "9/accounttype";
                }
                else if (pType == typeof(GateDto))
                {
                    GateDto myRow = (GateDto)pRow;
                    myIds.Add(myRow.GateId);
                    // Gate and gate-task copies go to config/gate/{id} and config/gatetask/{id}, a
                    // shape without menuId or menu/1.
                    myNavigate = "gate";
                }
                else if (pType == typeof(GateTaskDto))
                {
                    GateTaskDto myRow = (GateTaskDto)pRow;
                    myIds.Add(myRow.GateTaskId);
                    myNavigate = "gatetask";
                }
                else if(pType==typeof(AppConfigDto))
                {
                    AppConfigDto myRow = (AppConfigDto)pRow;
                    myIds.Add(myRow.I1.GetValueOrDefault());
                    myNavigate = "users";
                }
                else if(pType == typeof(UsersRoleDto))
                {
                    UsersRoleDto myRow = (UsersRoleDto)pRow;
                    myIds.Add(myRow.UsersRoleId);
                    myNavigate = "usersrole";
                }
                else if (pType == typeof(EmailTypeDto))
                {
                    EmailTypeDto myRow = (EmailTypeDto)pRow;
                    myIds.Add(myRow.EmailTypeId);
                    // 12, 13 and 16 are the numbers of NOTIFICATIONS_TYPE, NOTIFICATIONS_BODY and
                    // NOTIFICATIONS_SLOGAN. The copy routes therefore match what the row click
                    // builds when those nodes are selected.
                    myNavigate = "12/menu/1/emailtype";
                }
                else if (pType == typeof(EmailBodyDto))
                {
                    EmailBodyDto myRow = (EmailBodyDto)pRow;
                    myIds.Add(myRow.EmailSchemaBodyId);
                    myNavigate = "13/menu/1/emailbody";
                }
                else if (pType == typeof(EmailSloganDto))
                {
                    EmailSloganDto myRow = (EmailSloganDto)pRow;
                    myIds.Add(myRow.EmailSloganId);
                    myNavigate = "16/menu/1/emailslogan";
                }

                CopyInConfiguration model = new CopyInConfiguration()
                {
                    Code = myCode,
                    Ids = myIds
                };

                // PostAsJsonAsync serialises the model to JSON with System.Net.Http.Json.
                HttpResponseMessage httpResponseMessage = await _httpClient.PostAsJsonAsync("api/config/copyinconfiguration", model);

                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    jalvibex.Shared.RequestResponse.BaseResponse myJson = await httpResponseMessage.Content.ReadFromJsonAsync<jalvibex.Shared.RequestResponse.BaseResponse>();
                    // A non-empty Msg is shown as a warning but does not stop the navigation to
                    // the new copy below.
                    if (myJson.Msg != "")
                    {
                        Snackbar.Add(myJson.Msg, Severity.Warning);
                    }
                    // Navigation happens only when the reply carries at least one id, and only the
                    // first one is used. A null or empty list leaves the user on the current grid.
                    if(myJson.ValueListLong!=null)
                    {
                        if (myJson.ValueListLong.Count > 0)
                        {
                            // Only the company copy goes through the menu/1 segment. For example,
                            // menuId 2 with new id 42 gives config/2/menu/1/company/42. Every
                            // other type goes to config/{segment}/{id}, the segment holding the
                            // node number where the route has one (e.g. 9/accounttype).
                            if (myNavigate == "company")
                            {
                                _navigationManager.NavigateTo($"config/{menuId}/menu/1/{myNavigate}/{myJson.ValueListLong[0]}", forceLoad: false, replace: false);
                            }
                            else
                            {
                                _navigationManager.NavigateTo($"config/{myNavigate}/{myJson.ValueListLong[0]}", forceLoad: false, replace: false);
                            }
                        }
                    }
                }
                else
                {
                    // A non-success status and any exception caught below both show this same
                    // message.
                    Snackbar.Add("Brak połączenia...", Severity.Error);
                }

            }
            catch (Exception)
            {
                // Covers failures in the post, in reading the JSON reply, and in the casts above
                // when the row does not match its type.
                Snackbar.Add("Brak połączenia...", Severity.Error);
            }
        }

        /// <summary>
        /// Extracts ids with the same type branches as the copy helper, but without route parts,
        /// then posts a DeleteInConfiguration to the delete endpoint. Exceptions from the casts,
        /// the post or the JSON read are not caught in this method and reach the awaiting caller.
        /// </summary>
        private async Task FrmRowOperationDelete(Type pType, object pRow)
        {
            string myCode = pType.Name;
            List<long> myIds = new List<long>();

            if (pType == typeof(CompanyGroupDto))
            {
                CompanyGroupDto myRow = (CompanyGroupDto)pRow;
                myIds.Add(myRow.CompanyGroupId);
            }
            else if (pType == typeof(CompanyDto))
            {
                CompanyDto myRow = (CompanyDto)pRow;
                myIds.Add(myRow.CompanyId);
            }else if(pType == typeof(DataSourceCategoryDto))
            {
                DataSourceCategoryDto myRow = (DataSourceCategoryDto)pRow;
                myIds.Add(myRow.DataSourceCategoryId);
            }
            else if (pType == typeof(DataYearDto))
            {
                DataYearDto myRow = (DataYearDto)pRow;
                myIds.Add(myRow.DataYearsId);
            }
            else if (pType == typeof(DataMonthTypeDto))
            {
                DataMonthTypeDto myRow = (DataMonthTypeDto)pRow;
                myIds.Add(myRow.Id);
            }
            else if (pType == typeof(DataMonthTypePosTagDto))
            {
                DataMonthTypePosTagDto myRow = (DataMonthTypePosTagDto)pRow;
                myIds.Add(myRow.DataMonthTypePosTagId.GetValueOrDefault());
            }
            else if (pType == typeof(DataSourceTypeDto))
            {
                DataSourceTypeDto myRow = (DataSourceTypeDto)pRow;
                myIds.Add(myRow.Id);
            }
            else if (pType == typeof(DataSourceTypePosTagsDto))
            {
                DataSourceTypePosTagsDto myRow = (DataSourceTypePosTagsDto)pRow;
                myIds.Add(myRow.DataSourceTypePosTagId.GetValueOrDefault());
            }
            else if (pType == typeof(AccountTypeDto))
            {
                AccountTypeDto myRow = (AccountTypeDto)pRow;
                myIds.Add(myRow.AccountPlanTypeId);
            }
            else if (pType == typeof(GateDto))
            {
                GateDto myRow = (GateDto)pRow;
                myIds.Add(myRow.GateId);
            }
            else if (pType == typeof(GateTaskDto))
            {
                GateTaskDto myRow = (GateTaskDto)pRow;
                myIds.Add(myRow.GateTaskId);
            }
            else if(pType == typeof(AppConfigDto))
            {
                AppConfigDto myRow = (AppConfigDto)pRow;
                myIds.Add(myRow.I1.GetValueOrDefault());
            }
            else if (pType == typeof(UsersRoleDto))
            {
                UsersRoleDto myRow = (UsersRoleDto)pRow;
                myIds.Add(myRow.UsersRoleId);
            }
            else if (pType == typeof(EmailTypeDto))
            {
                EmailTypeDto myRow = (EmailTypeDto)pRow;
                myIds.Add(myRow.EmailTypeId);
            }
            else if (pType == typeof(EmailBodyDto))
            {
                EmailBodyDto myRow = (EmailBodyDto)pRow;
                myIds.Add(myRow.EmailSchemaBodyId);
            }
            else if (pType == typeof(EmailSloganDto))
            {
                EmailSloganDto myRow = (EmailSloganDto)pRow;
                myIds.Add(myRow.EmailSloganId);
            }
            
            // Same Code and Ids shape as the copy model: the type name and a one-element list.
            DeleteInConfiguration model = new DeleteInConfiguration()
            {
                Code = myCode,
                Ids = myIds
            };

            HttpResponseMessage httpResponseMessage = await _httpClient.PostAsJsonAsync("api/config/deleteinconfiguration", model);

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                jalvibex.Shared.RequestResponse.BaseResponse myJson = await httpResponseMessage.Content.ReadFromJsonAsync<jalvibex.Shared.RequestResponse.BaseResponse>();
                // A non-empty Msg is shown as a warning, and the reload below still runs.
                if (myJson.Msg != "")
                {
                    Snackbar.Add(myJson.Msg, Severity.Warning);
                }
                // Reloads the grid for the node that is still selected, using the same endpoint
                // choice as the initial load, so the deleted row drops out of the list.
                await FrmLoadData(_TreeSelectedValueCode);
                // This asks Blazor to re-render after the reload has finished.
                StateHasChanged();
            }
            else
            {
                // On a non-success status the grid is not reloaded and keeps showing the row.
                Snackbar.Add("Brak połączenia...", Severity.Error);
            }
        }

    }
}
