/*
 * Routable editor for years that renders only its FrmDoc base layout and drives that layout
 * through a one-node tree. Initialisation sets the breadcrumb, adds a W1 node labelled as the
 * header and selects it. When FrmLoadData is asked for W1, it loads the DataYears_w1 component
 * with the route id.
 */
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using dto;

namespace jalvibex.Client.Pages.config
{
    /// <summary>
    /// The id is optional, so the bare path also matches, leaving mId null; that null is then
    /// passed on as the model id.
    /// </summary>
    [Route("/config/datayears/{mId:long?}")]
    public class DataYears_edit : FrmDoc
    {
        [Parameter]
        public long? mId { get; set; }
        [Inject] IAppDataService AppDataService { get; set; }
        [Inject] ISnackbar Snackbar { get; set; }

        List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

        DataYearDto mData = new();
        bool mReadOnly = false;

        RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, BaseContent);
        }

        protected override async Task FrmInitialized()
        {
            await AppDataService.SetBreadcrumb("Lata", "CONFIG", "4");
            Menu();

            StateHasChanged();
        }


        void Menu()
        {
            FrmAddTreeItem("", "W1", "Nagłówek");
            // W1 is the same code that FrmLoadData checks for.
            TreeViewSelect("W1");
        }

        protected override async Task FrmLoadData(string pTreeCode)
        {
            if (pTreeCode == "W1")
            {
                await FrmLoadCpf<DataYears_w1>(pModelId: mId);
            }
        }

        async Task GetData()
        {
            try
            {
                // If this call throws, the exception is swallowed and mData keeps its previous
                // value.
                DataYearDto? myRes = await _httpClient.GetFromJsonAsync<DataYearDto>($"api/config/datayears/{mId}");
                mData = myRes;
            }
            catch (Exception)
            {

            }
        }
    }
}
