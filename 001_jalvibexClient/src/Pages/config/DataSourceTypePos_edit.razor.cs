/*
 * Page for one POS data source type within a branch. Its tree always holds the "W1" header form
 * and, for an existing record, a "W2" tag list. Selecting a tree item sets menuId and writes it
 * into the URL. W1 loads BranchDataSourceTypePos_w1, while W2 configures and loads a grid of
 * AppConfigDto rows. Clicking a row or using Add opens the tag edit page, and Delete posts a
 * DeleteInConfiguration and then reloads the grid.
 */
using dto;
using jalvibex.Shared.RequestResponse;
using MudBlazor;
using System.Text.Json;
using System.Net.Http.Json;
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

[Route("/config/2/menu/2/company/{companyId:long}/menu/2/branch/{branchId:long}/menu/{menuId:long}/datasourcetypepos/{mId:long?}")]

public class BranchDataSourceTypePos_edit : FrmDoc
{
    [Parameter] public long? mId { get; set; }
    /// <summary>
    /// Read from the route: 1 selects W1 and 2 selects W2, as long as mId is set.
    /// </summary>
    [Parameter] public long menuId { get; set; }
    [Parameter] public long companyId { get; set; }
    [Parameter] public long branchId { get; set; }

    [Inject] private IAppDataService AppDataService { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }

    private DataSourceTypePosDto mData = new();
    private bool mReadOnly = false;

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
        // A new record (null mId) gets only W1. Example: menuId 2 with mId 5 selects W2, while
        // menuId 2 with a null mId stays on W1 because W2 was never added.
        if (mId != null)
        {
            FrmAddTreeItem("", "W2", "Tagi");
            if (menuId == 1) { myMenuId = "W1"; }
            if (menuId == 2) { myMenuId = "W2"; }
        }

        TreeViewSelect(myMenuId);
    }

    protected override async Task FrmTreeChange(string pTreeCode)
    {
        // Update the URL based on the selected tree item
        UpdateUrlBasedOnTreeSelection(pTreeCode);

        // Grid columns, operations and the filter are configured only when the tag list is chosen.
        if (pTreeCode == "W2")
        {
            FrmAddGridColumn("V1", "Nazwa", enumFieldStyle.eText);
            FrmAddGridColumn("V2", "Kod", enumFieldStyle.eText);

            FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations.eDelete);
            FrmAddDataGridOperation(enumDataGridOperations.eAdd);
            // Passes this page's mId as the value of the "Id" filter.
            FrmAddGridFilter("Id", "Id", enumFilterType.eEqualsNumeric, false, mId.ToString());
            FrmAddGridSetings(true, false, true, true);
        }

    }

    /// <summary>
    /// Keeping menuId in the URL lets a reload or a return link reopen the same tree item through
    /// Menu.
    /// </summary>
    private void UpdateUrlBasedOnTreeSelection(string pTreeCode)
    {
        // Update menuId based on the selected tree item
        switch (pTreeCode)
        {
            case "W1":
                menuId = 1;
                break;
            case "W2":
                menuId = 2;
                break;
            default:
                menuId = 1; // Default to W1
                break;
        }

        // Navigate to the updated URL without reloading the page
        Navigation.NavigateTo(
            $"/config/2/menu/2/company/{companyId}/menu/2/branch/{branchId}/menu/{menuId}/datasourcetypepos/{mId}",
            forceLoad: false);
    }

    protected override async Task FrmLoadData(string pTreeCode)
    {
        if (pTreeCode == "W1") await FrmLoadCpf<BranchDataSourceTypePos_w1>(null, companyId, branchId, null, null, null, mId);
        // AppConfigDto is the row type that FrmRowClick, FrmRowOperationDelete and
        // FrmDataGridOperation check before acting.
        if (pTreeCode == "W2") await FrmLoadDataGrid("api/config/branchdatasourcetypepostagslist", typeof(AppConfigDto));
    }

    protected override async Task FrmRowClick(Type pType, object pRow)
    {
        if (pType == typeof(AppConfigDto))
        {
            var myRow = (AppConfigDto)pRow;
            // A click navigates only while the W2 list is selected.
            if(_TreeSelectedValueCode == "W2")
            {
                _gfBase._myGlobalObject = myRow;
                // The clicked row's I1 becomes the tag page's mId.
                _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/2/branch/{branchId}/menu/2/datasourcetypepos/{mId}/datasourcetypepostags/{myRow.I1}", false);
            }
        }
    }

    protected override async Task FrmRowExtOperation(Type pType, enumDataGridRowExtOperations pRowOperation, object pRow)
    {
        if (pRowOperation == enumDataGridRowExtOperations.eDelete)
        {
            await FrmRowOperationDelete(pType, pRow);
        }
        else
        {
            // Any extended operation other than delete only shows its name as a success message.
            Snackbar.Add("Operacja: " + pRowOperation.ToString(), Severity.Success);
        }
    }

    protected override async Task FrmRowOperation(Type pType, enumDataGridRowOperations pRowOperation, object pRow)
    {
        //Remove row
        if (pRowOperation == enumDataGridRowOperations.eDelete)
        {
            await FrmRowOperationDelete(pType, pRow);
        }
    }

    private async Task FrmRowOperationDelete(Type pType, object pRow)
    {
        // myCode defaults to the row type name, and Ids stays empty unless the row is an
        // AppConfigDto and menuId is 2; only then are the tag code and id sent.
        var myCode = pType.Name;
        List<long> myIds = new();
        if (pType == typeof(AppConfigDto))
        {
            if(menuId == 2)
            {
                var myRow = (AppConfigDto)pRow;
                // A null I1 is sent as 0.
                myIds.Add(myRow.I1.GetValueOrDefault());
                myCode = "DataSourceTypePosTagsDto";
            }
        }

        var message = new DeleteInConfiguration()
        {
            Code = myCode,
            Ids = myIds
        };
        var response = await _httpClient.PostAsJsonAsync("api/config/deleteinconfiguration", message);
        if (response.IsSuccessStatusCode)
        {
            var myJson = await response.Content.ReadFromJsonAsync<BaseResponse>();
            // A non-empty Msg is shown as a warning, but the grid is still reloaded.
            if (myJson.Msg != "") Snackbar.Add(myJson.Msg, Severity.Warning);
            // The reload is awaited, so StateHasChanged runs after the refreshed data arrives.
            await FrmLoadData(_TreeSelectedValueCode);
            StateHasChanged();
        }
        else
        {
            // Any non-success status code is reported with this connection message.
            Snackbar.Add("Brak połączenia...", Severity.Error);
        }
    }


    protected override async Task FrmDataGridOperation(Type pType, enumDataGridOperations pRowOperation, HashSet<object> pRows)
    {
        if (pType == typeof(AppConfigDto))
        {
            if (menuId == 2)
            {
                //Add db row (form)
                if (pRowOperation == enumDataGridOperations.eAdd)
                {
                    // {null} interpolates to an empty string, so the URL ends in
                    // "datasourcetypepostags/", which matches the tag page's route with a null mId
                    // and opens it for a new tag.
                    _navigationManager.NavigateTo($"/config/2/menu/2/company/{companyId}/menu/2/branch/{branchId}/menu/2/datasourcetypepos/{mId}/datasourcetypepostags/{null}", false);
                }
            }
        }
    }

}
