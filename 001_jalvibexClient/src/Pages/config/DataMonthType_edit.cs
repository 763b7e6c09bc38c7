/*
 * Shows an edit page for the route's long id with the same layout as the other config pages: a
 * breadcrumb bar from AppDataService and a heading, followed by the FrmDoc base output. Once the
 * base reports initialization, the page registers its own breadcrumb entry and re-renders to show
 * it.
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

    [Route("/config/datamonthtype/{mId:long}")]
    public class DataMonthType_edit : FrmDoc
    {
        List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

        [Parameter]
        public long mId { get; set; }

        [Inject] private IAppDataService AppDataService { get; set; }

        /// <summary>
        /// Calling base.BuildRenderTree through this fragment keeps the base form, which the
        /// override below would otherwise hide.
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
                // Cast to the read-only list type MudBreadcrumbs takes. The list belongs to the
                // shared service, not to this page.
                item.AddComponentParameter(2, "Items", (IReadOnlyList<BreadcrumbItem>)AppDataService.Breadcrumb);
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "<h3>datamonthtype</h3>");
            builder.AddContent(6, BaseContent);
        }

        protected override async Task FrmInitialized()
        {
            await AppDataService.SetBreadcrumb("Kontenery dziennika", "CONFIG", "5");
            // Needed because the breadcrumb change happens after an await and is not tracked by
            // the component on its own.
            StateHasChanged();
        }
    }
}
