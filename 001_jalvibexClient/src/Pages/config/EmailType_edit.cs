/*
 * Routable page shell for one email type record. It renders the FrmDoc base content and, on
 * initialization, adds one tree entry HEAD and selects it. When data for HEAD is requested, it
 * loads the EmailType_w1 form with the optional route id mId.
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
/// The trailing id is optional; without it mId stays null.
/// </summary>
[Route("/config/12/menu/1/emailtype/{mId:long?}")]
public class EmailType_edit: FrmDoc
{
    [Parameter]
    public long? mId { get; set; }

    [Inject]
    private ISnackbar Snackbar {get;set;}

    private RenderFragment BaseContent => base.BuildRenderTree;

    private EmailTypeDto mData = new EmailTypeDto() ;
    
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
           // Any tree code other than HEAD loads nothing.
           case "HEAD":           
               await FrmLoadCpf<EmailType_w1>(pModelId: mId );
               break;
        }
    }
}
