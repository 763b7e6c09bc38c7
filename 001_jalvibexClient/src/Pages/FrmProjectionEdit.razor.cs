/*
 * Builds a projection-plan edit page for a numeric Id. It is laid out like the projection-data
 * edit page but has a "Plan budżetowy" group node and a shorter grid. The tree holds a header
 * node, the group node and one node per company branch from the server, and the header node is
 * selected on start. Selecting the header shows a header card. Any other node adds plan columns
 * and a TreeCode filter built from Id and the node code, then loads rows through FrmLoadDataGrid.
 */
using jalvibex.Client.FrameWork;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Text.Json;

namespace jalvibex.Client.Pages
{
    [Route("/frmProjectionEdit/{Id:long}")]
    public class FrmProjectionEdit : FrmDoc
    {
        /// <summary>
        /// Delegates all rendering to the base form via BaseContent.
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

            // Awaits the tree build, then re-renders so the added items show.
            await Menu();
            StateHasChanged();
        }

        private async Task Menu()
        {
            var myMenu = await this.PostAsync<List<CompanyBranchGetDto>>("api/budget/companybranch");

            FrmAddTreeItem("", "1", "Nagłówek");
            FrmAddTreeItem("", "G", "Plan budżetowy");
            // Each branch row becomes a tree item under the PARENT code it reports.
            foreach (var myPos in myMenu)
            {
                FrmAddTreeItem(myPos.PARENT, myPos.CODE, myPos.NAME_F);
            }

            TreeViewSelect("1");
        }

        protected override async Task FrmTreeChange(string pTreeCode)
        {
            // The header or an empty code adds no columns, because FrmLoadData shows a header card
            // there.
            if (pTreeCode == "" || pTreeCode == "1")
            {
            }
            else
            {
                FrmAddGridColumn("DATA_SOURCE_TYPE_NAME", "Kontener / element budżetowy", enumFieldStyle.eText);
                FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);

                // The two yearly columns, quarters PQ1–PQ4 and months PM1–PM12 are separated into
                // groups by divider columns.
                FrmAddGridColumn("PY", "Plan roczny", enumFieldStyle.eNumber);
                FrmAddGridColumn("PY12", "Plan śr. roczny", enumFieldStyle.eNumber);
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

                // With Id 51, a node code X gives "G_51_X" and the "G" node itself gives "G_51".
                string myCode = "G_" + Id.ToString() + "_" + pTreeCode;
                if (pTreeCode == "G") myCode = "G_" + Id.ToString();
                FrmAddGridFilter("TreeCode", "TreeCode", enumFilterType.eBig, false, myCode);
            }
        }

        /// <summary>
        /// The header node loads the header card; the other nodes load the plan rows for the columns
        /// and tree-code filter set up in FrmTreeChange.
        /// </summary>
        protected override async Task FrmLoadData(string pTreeCode)
        {
            if (pTreeCode == "" || pTreeCode == "1")
            {
                await this.FrmLoadCpf<CptBudgetHeader>(Id.ToString());
            }
            else
            {
                // Rows are typed as ProjectionDataCoreGetDto and come from the same endpoint the
                // projection-data page uses.
                await FrmLoadDataGrid("api/budget/projectiondatacorelist", typeof(ProjectionDataCoreGetDto));
            }
        }
    }
}
