/*
 * Routable page for data source type position tags that renders a breadcrumb bar and a heading,
 * then the FrmDoc base layout beneath them. Initialisation writes the breadcrumb trail into the
 * shared service before forcing a re-render.
 */
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace jalvibex.Client.Pages.config
{
    [Route("/config/datasourcetypepostag/{mId:long}")]
    public class DataSourceTypePosTags_edit : FrmDoc
    {
        [Parameter]
        public long mId { get; set; }
        [Inject] IAppDataService AppDataService { get; set; }

        List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

        /// <summary>
        /// Calling base.BuildRenderTree inside this fragment places the inherited form below the
        /// header rather than replacing it.
        /// </summary>
        RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", 12);
            builder.AddComponentParameter(2, "sm", 12);
            builder.AddComponentParameter(3, "Class", "custom-item-breadcrumbs");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudBreadcrumbs>(5);
                item.AddComponentParameter(6, "Class", "custom-breadcrumbs");
                item.AddComponentParameter(7, "Items", AppDataService.Breadcrumb);
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(8, "<h3>datasourcetypepostag</h3>\n\n");
            builder.AddContent(9, BaseContent);
        }

        protected override async Task FrmInitialized()
        {
            // Awaited before StateHasChanged so the re-render sees the updated trail.
            await AppDataService.SetBreadcrumb("Tagi elementów budżetowych", "CONFIG", "8");

            StateHasChanged();
        }
    }
}
