/*
 * Maps a data source category id to a FrmDoc page that draws only the base layout. It builds a
 * tree menu with the single code W1. When FrmLoadData receives W1, it loads DataSourceCategory_w1
 * into the page.
 */
namespace jalvibex.Client.Pages.config
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using jalvibex.Client.FrameWork;
    using MudBlazor;

    [Route("/config/datasourcecategory/{mId:long}")]
    public class DataSourceCategory_edit : FrmDoc
    {
        List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

        [Parameter]
        public long mId { get; set; }

        [Inject] private IAppDataService AppDataService { get; set; }

        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The page adds nothing of its own; all of it is base class output.
            builder.AddContent(0, BaseContent);
        }

        protected override async Task FrmInitialized()
        {
            await AppDataService.SetBreadcrumb("Kategorie Danych", "CONFIG", "3");
            Menu();
            StateHasChanged();
        }

        private void Menu()
        {
            // Adds the only tree entry. Its code W1 is the one FrmLoadData handles.
            FrmAddTreeItem("", "W1", "Nagłówek");

            string lactiveTab = "W1";
            if (mId == 1) lactiveTab = "W1";

            TreeViewSelect(lactiveTab);
        }

        protected override async Task FrmLoadData(string pTreeCode)
        {
            // Any code other than W1 loads nothing.
            if (pTreeCode == "W1")
            {
                // The id is passed on as the W1 child form's model id, so it loads and updates that record.
                await FrmLoadCpf<DataSourceCategory_w1>(pModelId: mId);
            }
        }
    }
}
