/*
 * Serves the company editor at /config/2/menu/{menuId}/company/{mId}, a tree frame with a header
 * item and, once a company id exists, Jednostki budżetowe (BRANCH) and Plan kont (ACCOUNT_PLAN)
 * lists. menuId in the route chooses the first selected item, and each tree change writes the
 * matching menuId back into the address. FrmTreeChange sets up grid columns and filters for the
 * chosen list, and FrmLoadData then loads either the Company_head form or an AppConfigDto grid.
 * Row clicks, copy, delete and add act on branch or account plan records depending on menuId (2 or
 * 3) and move to nested edit pages under this company.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using jalvibex.Shared.RequestResponse;
using Blazored.LocalStorage;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;


namespace jalvibex.Client.Pages.config
{

    [Route("/config/2/menu/{menuId:long}/company/{mId:long?}")]
    public class Company_edit : FrmDoc
    {
        [Parameter] public long? mId { get; set; }
        [Parameter] public long? menuId { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private NavigationManager Navigation { get; set; }
        private dto.CompanyDto mData = new();
        private bool mReadOnly = false;
        public string pTreeCode = "";

        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, BaseContent);
        }
        protected override async Task FrmInitialized()
        {
            Menu();
            StateHasChanged();
        }
        private void Menu()
        {
            FrmAddTreeItem("", "HEAD", "Nagłówek");

            string myTreeViewItemSelect = "HEAD";
            // Without a company id only the header is offered, since both lists are filtered by
            // mId; the selection stays HEAD.
            if (mId != null)
            {
                FrmAddTreeItem("", "BRANCH", "Jednostki budżetowe");
                FrmAddTreeItem("", "ACCOUNT_PLAN", "Plan kont");

                // menuId maps to the tree item: 1 HEAD, 2 BRANCH, 3 ACCOUNT_PLAN; any other value
                // keeps HEAD. For example /config/2/menu/3/company/5 opens on Plan kont.
                if (menuId == 1)
                {
                    myTreeViewItemSelect = "HEAD";
                }
                if (menuId == 2)
                {
                    myTreeViewItemSelect = "BRANCH";
                }
                if (menuId == 3)
                {
                    myTreeViewItemSelect = "ACCOUNT_PLAN";
                }
            }
            TreeViewSelect(myTreeViewItemSelect);
        }
        protected override async Task FrmTreeChange(string pTreeCode)
        {
            // Runs before the grid setup so menuId already matches the new item, which the copy,
            // delete and add handlers test.
            UpdateUrlBasedOnTreeSelection(pTreeCode);
            if (pTreeCode == "BRANCH")
            {
                // Columns bind to AppConfigDto property names such as I2 and V2, the generic
                // fields both lists are read into.
                FrmAddGridColumn("I2", "Lp", enumFieldStyle.eNumber);
                FrmAddGridColumn("V2", "Nazwa", enumFieldStyle.eText);
                FrmAddGridColumn("V1", "Nazwa pełna", enumFieldStyle.eText);
                FrmAddGridColumn("V4", "Kod", enumFieldStyle.eText);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
                FrmAddDataGridOperation(enumDataGridOperations.eAdd);
                // Passes mId as the Id filter value, tying the list to the current company.
                FrmAddGridFilter("Id", "Id", enumFilterType.eRangeLong, false, mId.ToString());
                FrmAddGridSetings(true, false, true, true);
            }
            else if (pTreeCode == "ACCOUNT_PLAN")
            {
                FrmAddGridColumn("V1", "Rok", enumFieldStyle.eText);
                FrmAddGridColumn("V2", "Numer", enumFieldStyle.eText);
                FrmAddGridColumn("V3", "Kod", enumFieldStyle.eText);
                FrmAddGridColumn("V4", "Nazwa pełna", enumFieldStyle.eText);
                FrmAddGridColumn("V5", "Nazwa", enumFieldStyle.eText);
                FrmAddGridColumn("I2", "Suma podrzędnych", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumn("I3", "Niemapowane", enumFieldStyle.eCheckbox, false, null, false);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eCopy);
                FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);

                FrmAddGridFilter("Id", "Id", enumFilterType.eRangeLong, false, mId.ToString());
                // The year filter starts at the current calendar year, and the two yes/no filters
                // start at false.
                FrmAddGridFilter("Rok", "DataYears", enumFilterType.eList, true, DateTime.Now.Year.ToString());
                FrmAddGridFilter("Tylko nieprzypisane", "NIEPRZYPISANE", enumFilterType.eBool, true, false.ToString());
                FrmAddGridFilter("Tylko z wartością", "WARTOSC", enumFilterType.eBool, true, false.ToString());
                FrmAddDataGridOperation(enumDataGridOperations.eAdd);
                FrmAddGridSetings(true, true, true, true, "COMPANY");
            }
        }
        /// <summary>
        /// Maps the tree code to menuId, with unknown codes falling back to 1, and navigates to the
        /// same page with the new value; because Menu reads menuId, reloading that address reopens
        /// the same item. Example: BRANCH with mId 5 gives /config/2/menu/2/company/5.
        /// </summary>
        private async void UpdateUrlBasedOnTreeSelection(string pTreeCode)
        {
            switch (pTreeCode)
            {
                case "HEAD":
                    menuId = 1;
                    break;
                case "BRANCH":
                    menuId = 2;
                    break;
                case "ACCOUNT_PLAN":
                    menuId = 3;
                    break;
                default:
                    menuId = 1;
                    break;
            }
            Navigation.NavigateTo($"/config/2/menu/{menuId}/company/{mId}", forceLoad: false);
        }
        protected override async Task FrmLoadData(string pTreeCode)
        {
            if (pTreeCode == "HEAD")
            {
                await FrmLoadCpf<Company_head>(pModelId: mId);
            }
            else if (pTreeCode == "BRANCH")
            {
                // Both lists arrive as AppConfigDto, so the row handlers tell them apart by tree
                // code or menuId, not by type.
                await FrmLoadDataGrid("api/config/branchlist", typeof(AppConfigDto));
            }
            else if (pTreeCode == "ACCOUNT_PLAN")
            {
                await FrmLoadDataGrid("api/config/accountplanlist", typeof(AppConfigDto));
            }
        }
        protected override async Task FrmRowClick(Type pType, object pRow)
        {
            if (pType == typeof(AppConfigDto))
            {
                AppConfigDto myRow = (AppConfigDto)pRow;
                // The clicked row is kept in _gfBase._myGlobalObject, and its I1 value is the id
                // in the nested address, e.g. row I1 12 under company 5 gives
                // /config/2/menu/2/company/5/menu/1/branch/12.
                if (_TreeSelectedValueCode == "BRANCH")
                {
                    _gfBase._myGlobalObject = myRow;
                    _navigationManager.NavigateTo($"/config/2/menu/2/company/{mId}/menu/1/branch/{myRow.I1}", false, false);
                }
                if (_TreeSelectedValueCode == "ACCOUNT_PLAN")
                {
                    _gfBase._myGlobalObject = myRow;
                    string newUr = _navigationManager.Uri;
                    _navigationManager.NavigateTo($"/config/2/menu/3/company/{mId}/menu/1/accountplan/{myRow.I1}", false, false);
                }
            }
        }
        /// <summary>
        /// Copy and delete go to the shared helpers; any other per-row action only shows its name
        /// in a success message.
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
                Snackbar.Add($"Operacja: {pRowOperation}", Severity.Success);
            }

        }
        /// <summary>
        /// Same dispatch for the grid's own row operations; the two checks are independent but at
        /// most one matches.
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
        private async Task FrmRowOperationCopy(Type pType, object pRow)
        {
            try
            {
                // Starts as the type name and is replaced by BranchDto or AccountPlanDto when
                // menuId is 2 or 3; otherwise the request goes out with code AppConfigDto and no
                // ids.
                string myCode = pType.Name;
                List<long> myIds = new List<long>();
                string myNavigate = "";

                if (pType == typeof(AppConfigDto) && menuId == 2)
                {
                    //WYDZIAŁ
                    AppConfigDto myRow = (AppConfigDto)pRow;
                    // A row with no I1 is sent as id 0.
                    myIds.Add(myRow.I1 ?? 0);
                    myNavigate = "branch";
                    myCode = "BranchDto";
                }
                else if (pType == typeof(AppConfigDto) && menuId == 3)
                {
                    //PLAN KONT
                    AppConfigDto myRow = (AppConfigDto)pRow;
                    myIds.Add(myRow.I1 ?? 0);
                    myNavigate = "accountplan";
                    myCode = "AccountPlanDto";
                }
                CopyInConfiguration model = new CopyInConfiguration
                {
                    Code = myCode,
                    Ids = myIds
                };
                // Posts the code and id list to the copy endpoint and reads a BaseResponse from a
                // success reply.
                var httpResponseMessage = await _httpClient.PostAsJsonAsync("api/config/copyinconfiguration", model);
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    BaseResponse myJson = await httpResponseMessage.Content.ReadFromJsonAsync<BaseResponse>();
                    // A non-empty message is shown as a warning, but handling of the response
                    // continues.
                    if (myJson.Msg != "")
                    {
                        Snackbar.Add(myJson.Msg, Severity.Warning);
                    }
                    // Example: menuId 2, mId 5 and a reply list [42] lead to
                    // config/2/menu/2/company/5/menu/1/branch/42; an empty or missing list leaves
                    // the page where it is.
                    if (myJson.ValueListLong != null && myJson.ValueListLong.Count > 0)
                    {
                        //ponieważ jest tu kopiowane tylko raz to stąd pierwsza pozycja listy
                        if (myNavigate == "branch")
                        {
                            // Both branches build the same address; without a leading slash
                            // NavigationManager resolves it against the app base URI.
                            _navigationManager.NavigateTo($"config/2/menu/{menuId}/company/{mId}/menu/1/{myNavigate}/{myJson.ValueListLong[0]}", false, false);
                        }
                        else
                        {
                            _navigationManager.NavigateTo($"config/2/menu/{menuId}/company/{mId}/menu/1/{myNavigate}/{myJson.ValueListLong[0]}", false, false);
                        }
                    }
                }
                else
                {
                    // A non-success status and any thrown exception end in the same connection
                    // error message.
                    Snackbar.Add("Brak połączenia...", Severity.Error);
                }
            }
            catch (Exception)
            {
                Snackbar.Add("Brak połączenia...", Severity.Error);
            }

        }
        private async Task FrmRowOperationDelete(Type pType, object pRow)
        {
            // Chooses the code and id exactly as the copy helper does, with the same defaults for
            // other menuId values.
            string myCode = pType.Name;
            List<long> myIds = new List<long>();

            if (pType == typeof(AppConfigDto) && menuId == 2)
            {
                //WYDZIAŁ
                AppConfigDto myRow = (AppConfigDto)pRow;
                myIds.Add(myRow.I1 ?? 0);
                myCode = "BranchDto";
            }
            else if (pType == typeof(AppConfigDto) && menuId == 3)
            {
                //PLAN KONT
                AppConfigDto myRow = (AppConfigDto)pRow;
                myIds.Add(myRow.I1 ?? 0);
                myCode = "AccountPlanDto";
            }
            DeleteInConfiguration model = new DeleteInConfiguration
            {
                Code = myCode,
                Ids = myIds
            };
            var httpResponseMessage = await _httpClient.PostAsJsonAsync("api/config/deleteinconfiguration", model);
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                BaseResponse myJson = await httpResponseMessage.Content.ReadFromJsonAsync<BaseResponse>();
                if (myJson.Msg != "")
                {
                    Snackbar.Add(myJson.Msg, Severity.Warning);
                }
                // Reloads the currently selected list so the grid shows the server state after
                // deletion, then re-renders.
                await FrmLoadData(_TreeSelectedValueCode);
                StateHasChanged();
            }
            else
            {
                Snackbar.Add("Brak połączenia...", Severity.Error);
            }
        }
        /// <summary>
        /// Only the add action is handled, and only for the branch (menuId 2) and account plan
        /// (menuId 3) lists.
        /// </summary>
        protected override async Task FrmDataGridOperation(Type pType, enumDataGridOperations pRowOperation, HashSet<object> pRows)
        {
            if (pType == typeof(AppConfigDto))
            {
                if (menuId == 3)
                {
                    if (pRowOperation == enumDataGridOperations.eAdd)
                    {
                        // Interpolating null gives an empty string, so the address ends in a
                        // slash, e.g. /config/2/menu/3/company/5/menu/1/accountplan/, opening the
                        // nested page without a record id.
                        _navigationManager.NavigateTo($"/config/2/menu/{menuId}/company/{mId}/menu/1/accountplan/{null}", forceLoad: false);
                    }
                }
                if (menuId == 2)
                {
                    if (pRowOperation == enumDataGridOperations.eAdd)
                    {
                        _navigationManager.NavigateTo($"/config/2/menu/{menuId}/company/{mId}/menu/1/branch/{null}", forceLoad: false);
                    }
                }
            }
        }
    }
}
