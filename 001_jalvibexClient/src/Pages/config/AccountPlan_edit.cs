/*
 * Shows the account-plan edit page for one company inside the FrmDoc frame. On start it builds a
 * one-node tree menu and selects that node. When the frame asks for that node's data, it loads the
 * AccountPlan_w1 form with the company and the optional record id from the route.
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

[Route("/config/2/menu/3/company/{companyId:long}/menu/{menuId:long}/accountplan/{mId:long?}")]

public class AccountPlan_edit : FrmDoc {
    
    [Parameter] public long? mId {get; set;}
    [Parameter] public long? companyId {get; set;}
    [Parameter] public long menuId {get; set;}

    [Inject] IAppDataService AppDataService {get; set;}
    [Inject] ISnackbar Snackbar {get; set;}

    private  List<BreadcrumbItem> mBreadcrumb = new(); // przechowuje okruszki

    private AccountPlanDto mData = new(); // przechowuje dane

    private bool mReadOnly = false;

    private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        // Renders nothing of its own, so all layout comes from the FrmDoc base render.
        builder.AddContent(0, BaseContent);
    }

    protected override async Task FrmInitialized(){
        Menu();
        StateHasChanged();
    } 
    
    #region Menu strony

    private void Menu() {

        // dodaj menu
        FrmAddTreeItem("", "W1", "Nagłówek");

        string myValue = "W1";

        // Every branch leaves W1 selected, so the single header node is shown whether or not a
        // record id was given.
        if (mId.HasValue) {
            if (menuId == 1) myValue = "W1";

        }
        
        TreeViewSelect(myValue);

    } // Menu

    #endregion

    
    /// <summary>
    /// Only the W1 code loads anything. companyId and mId go in the second and last positional
    /// slots, with null in the rest, and mId is null when the route has no id.
    /// </summary>
    protected override async Task FrmLoadData(string pTreeCode) {
    if (pTreeCode == "W1") {
        await FrmLoadCpf<AccountPlan_w1>(
            null,
            companyId,
            null,
            null,
            null,
            null,
            mId
        );
    }
  } // Wczytaj dane

  
} // class
