/*
 * Hosts the e-mail body editor as a document page with a single tree entry. Selecting that entry
 * loads the EmailBody_w1 form for the optional record id taken from the route.
 */
using dto;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Net.Http.Json;
using jalvibex.Shared.RequestResponse;
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using jalvibex.Client.FrameWork.Component;

namespace jalvibex.Client.Pages.config;

/// <summary>
/// The id segment is optional; without it, mId stays null and is passed on as a null model id.
/// </summary>
[Route("/config/13/menu/1/emailbody/{mId:long?}")]
public class EmailBody_edit : FrmDoc
{
    [Parameter]
    public long? mId { get; set; }
    [Inject]
    private IAppDataService AppDataService { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    private EmailBodyDto mData = new EmailBodyDto();
    private bool mReadOnly = false;

    /// <summary>
    /// Renders the FrmDoc layout through this fragment, so the tree and content area come entirely
    /// from the base class.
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
        FrmAddTreeItem("", $"HEAD", "Nagłówek");

        string pTreeCode = "HEAD";
        TreeViewSelect(pTreeCode);
    }

    protected override async Task FrmLoadData(string pTreeCode)
    {
        // Any other tree code loads nothing.
        if (pTreeCode == $"HEAD")
        {
            await FrmLoadCpf<EmailBody_w1>(pModelId: mId);
        }
    }
}
