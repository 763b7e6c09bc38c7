namespace jalvibex.Client.Pages.config;

using dto;
using MudBlazor;
using System.Net.Http.Json;
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Components;
using jalvibex.Client.FrameWork.Component;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

/// <summary>
/// The id segment is required and must parse as a long for this route to match.
/// </summary>
[Route("/config/users/{mId:long}")]
public class Users_edit: FrmDoc
{
    [Parameter]
    public long mId { get; set; }

    [Inject]
    private IAppDataService AppDataService { get; set; }

    private RenderFragment BaseContent => base.BuildRenderTree;

    private List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

    /// <summary>
    /// Renders a full-width breadcrumb bar from the shared AppDataService, then a heading, then the
    /// FrmDoc base content. The breadcrumb items are read again on every render, so they show
    /// whatever trail was last set.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudItem>(0);
        __builder.AddComponentParameter(1, "xs", 12);
        __builder.AddComponentParameter(2, "sm", 12);
        __builder.AddComponentParameter(3, "Class", "custom-item-breadcrumbs");
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudBreadcrumbs>(5);
            __builder2.AddComponentParameter(6, "Class", "custom-breadcrumbs");
            // Cast to the list type that the MudBreadcrumbs Items parameter expects.
            __builder2.AddComponentParameter(7, "Items", (IReadOnlyList<BreadcrumbItem>)AppDataService.Breadcrumb);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(8, "\n\n");
        __builder.AddMarkupContent(9, "<h3>users</h3>\n\n");
        __builder.AddContent(10, BaseContent);
    }

    protected override async Task FrmInitialized()
    {
        // The trail is set first and the re-render requested afterwards, so the bar built in
        // BuildRenderTree shows the new items instead of the previous page's.
        await AppDataService.SetBreadcrumb("Użytkownicy", "CONFIG", "19");
        StateHasChanged();
    }
}
