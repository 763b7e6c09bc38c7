/*
 * Hosts the page for one tag entry of a POS data source type within a branch. It offers a single
 * tree item, "W1". When W1 is loaded, it places the BranchDataSourceTypePosTags_w1 form, passing
 * the company, branch, data source type and tag ids from the route. Choosing a tree item rewrites
 * the URL without reloading the page.
 */
using dto;
using jalvibex.Shared.RequestResponse;
using MudBlazor;
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Forms;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using jalvibex.Client.Pages.config;


namespace jalvibex.Client.Pages.config;

/// <summary>
/// Menu 2.1 konfiguracji firmy - Typy źródeł sprzedaży POS
/// </summary>

[Route("/config/2/menu/2/company/{companyId:long}/menu/2/branch/{branchId:long}/menu/2/datasourcetypepos/{datasourcetypeposId:long}/datasourcetypepostags/{mId:long?}")]

public class BranchDataSourceTypePosTags_edit : FrmDoc
{
    /// <summary>
    /// Null when the route ends at "datasourcetypepostags/", which the w1 form treats as a new tag;
    /// otherwise it is the id of the tag record being edited.
    /// </summary>
    [Parameter] public long? mId { get; set; }
    /// <summary>
    /// The route template has no menuId segment, so on this page it is changed only by
    /// UpdateUrlBasedOnTreeSelection.
    /// </summary>
    [Parameter] public long menuId { get; set; }
    [Parameter] public long companyId { get; set; }
    [Parameter] public long branchId { get; set; }
    [Parameter] public long datasourcetypeposId { get; set; }

    [Inject] private IAppDataService AppDataService { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }

    private DataSourceTypePosTagsDto mData = new();
    private bool mReadOnly = false;

    /// <summary>
    /// Wraps the base class render as a fragment so that the override below can emit it as content.
    /// </summary>
    private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, BaseContent);
    }

    protected override async Task FrmInitialized()
    {
        Menu();
        StateHasChanged();
    }

    private void Menu()
    {
        FrmAddTreeItem("", "W1", "Nagłówek");
        var myMenuId = "W1";
        // Both paths pick "W1", so W1 is selected whether or not mId is set.
        if (mId != null)
        {
            if (menuId == 1) { myMenuId = "W1"; }
        }

        TreeViewSelect(myMenuId);
    }

    protected override async Task FrmTreeChange(string pTreeCode)
    {
        // Update the URL based on the selected tree item
        UpdateUrlBasedOnTreeSelection(pTreeCode);
    }

    private void UpdateUrlBasedOnTreeSelection(string pTreeCode)
    {
        // Update menuId based on the selected tree item
        switch (pTreeCode)
        {
            case "W1":
                menuId = 1;
                break;
            // Every tree code maps to menuId 1, and menuId does not appear in the URL built below,
            // so the resulting URL is always the same.
            default:
                menuId = 1; // Default to W1
                break;
        }

        // Navigate to the updated URL without reloading the page
        Navigation.NavigateTo(
            $"/config/2/menu/2/company/{companyId}/menu/2/branch/{branchId}/menu/2/datasourcetypepos/{datasourcetypeposId}/datasourcetypepostags/{mId}",
            forceLoad: false);
    }

    protected override async Task FrmLoadData(string pTreeCode)
    {
        // The order of these arguments matters: the w1 form builds its URLs with mObject1,
        // mObject2 and mObject3 in the company, branch and data source type positions, and the tag
        // id is passed in the last slot.
        if (pTreeCode == "W1") await FrmLoadCpf<BranchDataSourceTypePosTags_w1>(null, companyId, branchId, datasourcetypeposId, null, null, mId);
    }

}
