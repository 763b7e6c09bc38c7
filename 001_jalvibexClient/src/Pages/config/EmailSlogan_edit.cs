/*
 * Routable page shell for one email slogan record. It renders whatever the FrmDoc base renders. On
 * initialization it registers a single tree entry with code HEAD and selects it. When asked to
 * load data for HEAD, it loads the EmailSlogan_w1 form with the optional route id mId.
 */
namespace jalvibex.Client.Pages.config;

using dto;
using MudBlazor;
using System.Net.Http.Json;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

/// <summary>
/// The id segment is optional, so mId is null when the URL ends at emailslogan.
/// </summary>
[Route("/config/16/menu/1/emailslogan/{mId:long?}")]
public class EmailSlogan_edit: FrmDoc
{
    [Parameter]
    public long? mId { get; set; }

    [Inject]
    private IAppDataService AppDataService { get; set; }

    [Inject]
    private ISnackbar Snackbar {get;set;}

    private RenderFragment BaseContent => base.BuildRenderTree;

    private EmailSloganDto mData = new EmailSloganDto() ;
    
    private bool mReadOnly = false ;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.AddContent(0, BaseContent);
    }

    protected override async Task FrmInitialized()
    {
        Menu();
        StateHasChanged();
    }

    private void Menu()
    {
        FrmAddTreeItem("","HEAD","Nagłówek");
        string code = "HEAD";
        TreeViewSelect(code) ;  
    }

    protected override async Task FrmLoadData(string pTreeCode)
    {
        switch (pTreeCode)
        {
           // Only HEAD is handled; any other tree code loads nothing.
           case "HEAD":           
               await FrmLoadCpf<EmailSlogan_w1>(pModelId: mId );
               break;
        }
    }
}
