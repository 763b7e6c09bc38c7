/*
 * Shows an edit page for the route's long id by placing a breadcrumb bar and a heading above
 * whatever the FrmDoc base class renders. The breadcrumb list is held in AppDataService.
 * FrmInitialized stores this page's entry there and then re-renders, so the bar picks up the new
 * list.
 */
namespace jalvibex.Client.Pages.config
{
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using jalvibex.Client.FrameWork;
    using static System.Net.WebRequestMethods;
    using MudBlazor;
    using jalvibex.Client.FrameWork.Component;

    [Route("/config/datamonthtypepostag/{mId:long}")]
    public class DataMonthTypePosTags_edit : FrmDoc
    {
        List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

        [Parameter]
        public long mId { get; set; }

        [Inject] private IAppDataService AppDataService { get; set; }

        /// <summary>
        /// Wraps the base render method in a fragment, because overriding BuildRenderTree replaces
        /// the base output. Adding it last puts the base form below the header.
        /// </summary>
        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", 12);
            builder.AddComponentParameter(2, "sm", 12);
            builder.AddComponentParameter(3, "Class", "custom-item-breadcrumbs");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudBreadcrumbs>(0);
                item.AddComponentParameter(1, "Class", "custom-breadcrumbs");
                // Read at every render, so it shows whatever SetBreadcrumb last stored in the
                // shared service.
                item.AddComponentParameter(2, "Items", (IReadOnlyList<BreadcrumbItem>)AppDataService.Breadcrumb);
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "<h3>datamonthtypepostag</h3>");
            builder.AddContent(6, BaseContent);
        }

        protected override async Task FrmInitialized()
        {
            // Awaited before re-rendering so the bar is drawn from the updated list.
            await AppDataService.SetBreadcrumb("Tagi elementów dziennika", "CONFIG", "6");
            StateHasChanged();
        }
    }
}
