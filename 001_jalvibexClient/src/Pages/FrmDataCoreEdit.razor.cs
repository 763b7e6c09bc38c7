/*
 * Edits one data core record that arrives through the shared global object rather than being
 * loaded by Id. On initialization it goes to the root path when no record is stored. Otherwise it
 * builds a navigation tree of header items plus three sections: source J for the record's year, W
 * for that year and W for the year before. Each section repeats the company branch list fetched
 * from the server. A selected tree code is split on underscores: J items show an account plan
 * grid, and W items show a grid of yearly, quarterly and monthly amounts. Both grids are filtered
 * by a value combining Id and the tree code.
 */
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using dto;
namespace jalvibex.Client.Pages
{

    [Route("/frmDataCoreEdit/{Id:long}")]
    public class FrmDataCoreEdit : FrmDoc
    {
        [Parameter] public long Id { get; set; }
        private MainListGetDto mFrm = new MainListGetDto();

        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, BaseContent);
        }

        protected override async Task FrmInitialized()
        {
            // The cast is direct, so the global object must be a MainListGetDto or null, otherwise
            // an InvalidCastException is thrown. FrmBudgetMainList stores the clicked row there
            // before navigating to this page.
            mFrm = (MainListGetDto)_gfBase._myGlobalObject;
            if (mFrm == null)
            {
                _navigationManager.NavigateTo("", false);
                return;
            }
            await Menu();
            // Re-renders once the tree has been filled by the awaited menu build.
            StateHasChanged();
        }
        private async Task Menu()
        {
            // The branch list is fetched once and reused by all three sections below.
            List<CompanyBranchGetDto> myMenu = await PostAsync<List<CompanyBranchGetDto>>("api/budget/companybranch");
            FrmAddTreeItem("", "NAGLOWEK", "Nagłówek", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2h-8l-2-2z\"/>");
            FrmAddTreeItem("", "DANEJPKKR", "Dane z JPK_KR", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2h-8l-2-2z\"/>");
            // Separator items carry a single-space label and the distinct codes SEP1, SEP2 and
            // SEP3. Their codes start with neither J nor W, so selecting one shows no grid.
            FrmAddTreeItem("", "SEP1", " ", "<g><rect fill=\"none\" fill-rule=\"evenodd\" height=\"24\" width=\"24\"/><rect fill-rule=\"evenodd\" height=\"2\" width=\"16\" x=\"4\" y=\"11\"/></g>");
            await Execution("J", mFrm.DATE_YEAR, "Wartości z JPK_KR", myMenu);
            FrmAddTreeItem("", "SEP2", " ", "<g><rect fill=\"none\" fill-rule=\"evenodd\" height=\"24\" width=\"24\"/><rect fill-rule=\"evenodd\" height=\"2\" width=\"16\" x=\"4\" y=\"11\"/></g>");
            await Execution("W", mFrm.DATE_YEAR, "Wykonanie", myMenu);
            FrmAddTreeItem("", "SEP3", " ", "<g><rect fill=\"none\" fill-rule=\"evenodd\" height=\"24\" width=\"24\"/><rect fill-rule=\"evenodd\" height=\"2\" width=\"16\" x=\"4\" y=\"11\"/></g>");
            // The previous year reuses source W. The different year number in the prefix keeps its
            // item codes apart from the current year's W items.
            await Execution("W", mFrm.DATE_YEAR-1, "Wykonanie poprzedni rok", myMenu);

        }
        /// <summary>
        /// Adds a section root with code {source}_R_{year}, then one item per branch, coded with
        /// that prefix plus an underscore plus the branch CODE. For source W and year Y, a branch
        /// with CODE B2 and PARENT B1 gets code W_R_Y_B2 under W_R_Y_B1. A branch with an empty
        /// PARENT keeps "" as its parent, so it becomes a top-level item rather than a child of the
        /// section root.
        /// </summary>
        private async Task Execution(string pSource, int pYear, string pLbl, List<CompanyBranchGetDto> pMenu)
        {
            string myCode = pSource + "_R_" + pYear.ToString();
            FrmAddTreeItem("", myCode, pLbl, "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2h-8l-2-2z\"/>");
            myCode = pSource + "_R_" + pYear.ToString() + "_";
            string myParentCode;
            foreach (CompanyBranchGetDto myPos in pMenu)
            {
                myParentCode = myPos.PARENT;
                // A non-empty PARENT is prefixed the same way as CODE, so children attach to their
                // parent branch inside this section and not in the other sections.
                if (myParentCode != "")
                {
                    myParentCode = myCode + myPos.PARENT;
                }
                FrmAddTreeItem(myParentCode, myCode + myPos.CODE, myPos.NAME_F, "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2h-8l-2-2z\"/>", false);
            }
        }
        protected override async Task FrmTreeChange(string pTreeCode)
        {
            if (pTreeCode != "")
            {
                // Split always yields at least one element, so index 0 exists even for NAGLOWEK or
                // DANEJPKKR. Those codes match neither branch and add no grid.
                string[] myCode = pTreeCode.Split("_");
                if (myCode[0] == "J")
                {
                    FrmAddGridColumn("ACCOUNT_PLAN_CODE_F", "ACCOUNT_PLAN_CODE_F");
                    FrmAddGridColumn("ACCOUNT_PLAN_NAME_F", "ACCOUNT_PLAN_NAME_F");
                    FrmAddGridColumn("DATA_SOURCE_TYPE_NAME_F", "DATA_SOURCE_TYPE_NAME_F");
                    // For example, Id 42 and tree code J_R_Y_B2 give the filter value
                    // G_42_J_R_Y_B2, and the section root J_R_Y gives G_42_J_R_Y.
                    string myC = "G_" + Id + "_" + pTreeCode;
                    FrmAddGridFilter("TreeCode", "TreeCode", enumFilterType.eTextContains, false, myC);
                    // The account list's checkbox (CpfDataCoreAccountPlan shows visible "boolean" filters).
                    FrmAddGridFilter("Tylko konta bez przypisania", "NOMAPING", enumFilterType.boolean, true, "False");
                }
                if (myCode[0] == "W")
                {
                    // Divider columns with empty field names separate the yearly, quarterly and
                    // monthly groups.
                    FrmAddGridColumn("DATA_SOURCE_TYPE_NAME", "Kontener / element budżetowy");
                    FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);
                    FrmAddGridColumn("PY", "Rocznie", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PY12N", "Śr. rocznie", enumFieldStyle.eNumber);
                    FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);
                    FrmAddGridColumn("PQ1", "Kw. 1", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PQ2", "Kw. 2", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PQ3", "Kw. 3", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PQ4", "Kw. 4", enumFieldStyle.eNumber);
                     FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);
                    FrmAddGridColumn("PM1", "Styczeń", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM2", "Luty", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM3", "Marzec", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM4", "Kwiecień", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM5", "Maj", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM6", "Czerwiec", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM7", "Lipiec", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM8", "Sierpień", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM9", "Wrzesień", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM10", "Październik", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM11", "Listopad", enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM12", "Grudzień", enumFieldStyle.eNumber);


                    string myC = "G_" + Id + "_" + pTreeCode;
                    FrmAddGridFilter("TreeCode", "TreeCode", enumFilterType.eTextContains, false, myC);

                }

            }
        }
        /// <summary>
        /// Chooses the loader by the same first segment that FrmTreeChange uses. J loads
        /// CpfDataCoreAccountPlan rows with no extra arguments. W loads CpfDataGridBudget rows and
        /// passes Id, the constant SPR_ROCZNE and the full tree code. An empty code loads nothing.
        /// </summary>
        protected override async Task FrmLoadData(string pTreeCode)
        {
            if (pTreeCode != "")
            {
                string[] myCode = pTreeCode.Split("_");
                if (myCode[0] == "J")
                {
                    await FrmLoadCpf<CpfDataCoreAccountPlan>("api/budget/datacoreaccountplanlist");
                }
                if (myCode[0] == "W")
                {
                    await FrmLoadCpf<CpfDataGridBudget>("api/budget/datacorelist", Id, "SPR_ROCZNE", pTreeCode);
                }
            }
        }


    }
}
