/*
 * Routable page for a data source type that puts a breadcrumb bar and a heading above the layout
 * produced by its FrmDoc base. On initialisation it stores the breadcrumb trail in the shared app
 * data service and then re-renders so the bar shows it.
 */
using jalvibex.Client.FrameWork;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace jalvibex.Client.Pages.config
{
    /// <summary>
    /// The long constraint means only numeric ids match this route.
    /// </summary>
    [Route("/config/datasourcetype/{mId:long}")]
    public class DataSourceType : FrmDoc
    {
        [Parameter]
        public long mId { get; set; }
        [Inject] IAppDataService AppDataService { get; set; }

        List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

        /// <summary>
        /// Wraps the base render so the inherited layout can be emitted as content after this
        /// page's own header instead of being replaced by it.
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
            builder.AddMarkupContent(8, "<h3>datasourcetype</h3>\n\n");
            builder.AddContent(9, BaseContent);
        }

        protected override async Task FrmInitialized()
        {
            await AppDataService.SetBreadcrumb("Kontenery budżetowe", "CONFIG", "7");

            StateHasChanged();
        }
    }
}
