/*
 * Page for a user role record that puts a breadcrumb bar and a heading above whatever the FrmDoc
 * base renders. The breadcrumb items are read from the shared AppDataService on every render.
 * FrmInitialized sets them and then requests a re-render so the bar shows the new trail.
 */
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
/// mId is not optional here, so the route matches only when a long id segment is present.
/// </summary>
[Route("/config/usersrole/{mId:long}")]
public class UsersRole_edit: FrmDoc
{
    [Parameter]
    public long mId { get; set; }

    [Inject]
    private IAppDataService AppDataService { get; set; }

    private RenderFragment BaseContent => base.BuildRenderTree;

    private List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudItem>(0);
        __builder.AddComponentParameter(1, "xs", 12);
        __builder.AddComponentParameter(2, "sm", 12);
        __builder.AddComponentParameter(3, "Class", "custom-item-breadcrumbs");
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudBreadcrumbs>(5);
            __builder2.AddComponentParameter(6, "Class", "custom-breadcrumbs");
            // Read from AppDataService at render time and cast to the list type MudBreadcrumbs
            // expects, so it reflects whatever trail was last set.
            __builder2.AddComponentParameter(7, "Items", (IReadOnlyList<BreadcrumbItem>)AppDataService.Breadcrumb);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(8, "\n\n");
        __builder.AddMarkupContent(9, "<h3>usersrole</h3>\n\n");
        __builder.AddContent(10, BaseContent);
    }

    protected override async Task FrmInitialized()
    {
        // Awaited before StateHasChanged so that the render sees the updated trail.
        await AppDataService.SetBreadcrumb("Role", "CONFIG", "20");
        StateHasChanged();
    }
}
