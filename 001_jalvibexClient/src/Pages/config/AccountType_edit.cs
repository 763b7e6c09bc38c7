/*
 * Renders the account-type page for one id: a full-width breadcrumb bar and a heading above the
 * FrmDoc base content. The breadcrumb trail is set through the shared app data service when the
 * frame initializes.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Transactions;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using System.Text.Json;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using jalvibex.Client.FrameWork;
using MudBlazor;

namespace jalvibex.Client.Pages.config;

[Route("/config/9/accounttype/{mId:long}")]

public class AccountType_edit : FrmDoc {

    [Parameter] public long mId {get; set;}
    [Inject] IAppDataService AppDataService {get; set;}

    private List<BreadcrumbItem> mBreadcrumb = new(); // przechowuje okruszki

    private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "sm", 12);
        builder.AddComponentParameter(3, "Class", "custom-item-breadcrumbs");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(item => {
            item.OpenComponent<MudBreadcrumbs>(5);
            item.AddComponentParameter(6, "Class", "custom-breadcrumbs");
            // Items is read from AppDataService.Breadcrumb on each render, so the bar shows
            // whatever trail the service holds at that moment.
            item.AddComponentParameter(7, "Items", (IReadOnlyList<BreadcrumbItem>)AppDataService.Breadcrumb);
            item.CloseComponent();
        }));
        builder.CloseComponent();
        // Base content is added last, below the breadcrumbs and the heading.
        builder.AddMarkupContent(9, "<h3>accounttype</h3>");
        builder.AddContent(10, BaseContent);
    }

   protected override async Task FrmInitialized(){
       await AppDataService.SetBreadcrumb("Typy kont", "CONFIG", "9");
      // Re-rendering after the await lets the breadcrumb bar pick up the trail just stored by
      // SetBreadcrumb.
      StateHasChanged();

    }
} // class
