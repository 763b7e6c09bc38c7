/*
 * Builds a budget-data edit page for a numeric Id. The page has a tree with a header node, a
 * capital-group node and one node per company branch fetched from the server, and the selected
 * node decides what is shown. The header node (code "1" or empty) loads a header card keyed by Id.
 * Any other node gets a grid of yearly, quarterly and monthly columns plus a TreeCode filter
 * derived from Id and the node code, then loads rows from the projection-data endpoint.
 * CpfFilterEvent stores a chosen quarter value through _gfBase.LSSet and rebuilds the view by
 * calling DeleteCpf, FrmTreeChange and FrmLoadData in that order.
 */
using jalvibex.Client.FrameWork;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Text.Json;

namespace jalvibex.Client.Pages
{
    [Route("/frmProjectionDataCoreEdit/{Id:long}")]
    public class FrmProjectionDataCoreEdit : FrmDoc
    {
        /// <summary>
        /// Adds no markup of its own and renders the base form's tree through BaseContent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, BaseContent);
        }

        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        [Parameter]
        public long Id { get; set; }

        protected override async Task FrmInitialized()
        {
            // Menu awaits a server call before adding tree items, so StateHasChanged is needed
            // afterwards to make Blazor re-render with those items.
            await Menu();
            StateHasChanged();
        }

        private async Task Menu()
        {
            var myMenu = await this.PostAsync<List<CompanyBranchGetDto>>("api/budget/companybranch");

            // The two fixed root nodes are added first, then each branch row is added with its own
            // PARENT code, so the server list decides where branches nest.
            FrmAddTreeItem("", "1", "Nagłówek");
            FrmAddTreeItem("", "G", "Grupa kapitałowa");
            foreach (var myPos in myMenu)
            {
                FrmAddTreeItem(myPos.PARENT, myPos.CODE, myPos.NAME_F);
            }

            // Selecting the header node makes the page open on the header card.
            TreeViewSelect("1");
        }

        protected override async Task FrmTreeChange(string pTreeCode)
        {
            // The header node, and an empty code treated the same way, needs no grid columns
            // because FrmLoadData shows a header card for it.
            if (pTreeCode == "" || pTreeCode == "1")
            {
            }
            else
            {
                FrmAddGridColumn("DATA_SOURCE_TYPE_NAME", "Kontener / element budżetowy", enumFieldStyle.eText);
                FrmAddGridColumn("DATA_SOURCE_TYPE_NAME_DONE", "Warstwa", enumFieldStyle.eText);

                FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);

                FrmAddGridColumn("PY", "Cel roczny", enumFieldStyle.eNumber);
                FrmAddGridColumn("", "", enumFieldStyle.eIcon, pCode: "PY4_ICON");
                // Eight non-breaking spaces give this column a blank header whose width HTML will
                // not collapse.
                FrmAddGridColumn("PY4", "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0", enumFieldStyle.eNumber4);

                FrmAddGridColumn("PY12", "Cel narastająco", enumFieldStyle.eNumber);
                FrmAddGridColumn("", "", enumFieldStyle.eIcon, pCode: "PY12NP_ICON");
                FrmAddGridColumn("PY12NP", "", enumFieldStyle.eNumber4);
                FrmAddGridColumn("PY12N", "Narastająco średnia", enumFieldStyle.eNumber);

                FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);

                FrmAddGridColumn("PQ1", "Kwartał 1", enumFieldStyle.eNumber);
                FrmAddGridColumn("PQ2", "Kwartał 2", enumFieldStyle.eNumber);
                FrmAddGridColumn("PQ3", "Kwartał 3", enumFieldStyle.eNumber);
                FrmAddGridColumn("PQ4", "Kwartał 4", enumFieldStyle.eNumber);

                FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);

                FrmAddGridColumn("PM1", "Sty", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM2", "Lut", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM3", "Mar", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM4", "Kwi", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM5", "Maj", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM6", "Cze", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM7", "Lip", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM8", "Sie", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM9", "Wrz", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM10", "Paź", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM11", "Lis", enumFieldStyle.eNumber);
                FrmAddGridColumn("PM12", "Gru", enumFieldStyle.eNumber);

                // With Id 51, the "G" node yields "G_51" and a node code X yields "G_51_X". The
                // result becomes the TreeCode filter value.
                string myCode = "G_" + Id.ToString() + "_" + pTreeCode;
                if (pTreeCode == "G")   myCode = "G_" + Id.ToString();
                FrmAddGridFilter("TreeCode", "TreeCode", enumFilterType.eBig, false, myCode);

            }
        }

        protected override async Task FrmLoadData(string pTreeCode)
        {
            if (pTreeCode == "" || pTreeCode == "1")
            {
                await this.FrmLoadCpf<CptBudgetHeader>(Id.ToString());
            }
            else
            {
                // Non-header nodes load grid rows from this endpoint, passing Id, the fixed
                // "SPR_ROCZNE" argument and the node code.
                await this.FrmLoadCpf<CpfDataGridBudget>("api/budget/projectiondatacorelist", Id, "SPR_ROCZNE", pTreeCode);
            }
        }


        protected override async Task CpfFilterEvent(string pCodeValue)
        {
            // Only values starting with "KW" are handled, in a form like "KW3__abc": the third
            // character gives the key "filter_KW3" and the text after "__" ("abc") is stored. A
            // value without "__" makes myCodeValue[1] throw, and one shorter than two characters
            // makes Substring throw.
            if (pCodeValue.Substring(0, 2) == "KW")
            {
                string[] myCodeValue = pCodeValue.Split("__");
                string myLsCode = "filter_KW" + pCodeValue.Substring(2, 1);

                await _gfBase.LSSet(myLsCode, myCodeValue[1]);

                // Rebuilds in the same order as a fresh load: clear the current content, re-add
                // the columns and filter for the selected node, then reload its data.
                DeleteCpf(); await FrmTreeChange(_TreeSelectedValueCode); await FrmLoadData(_TreeSelectedValueCode);
            }
        }

    }

}
