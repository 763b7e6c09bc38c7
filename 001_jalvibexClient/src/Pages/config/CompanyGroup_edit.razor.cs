/*
 * Serves the company group editor page, whose route takes an optional numeric id, as a tree frame
 * built by FrmDoc with a single Nagłówek (HEAD) item. FrmInitialized adds and selects that item.
 * FrmLoadData answers the HEAD code by loading CompanyGroup_head with the route id as its model
 * id.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Runtime.CompilerServices;

namespace jalvibex.Client.Pages.config
{
    [Route("/config/1/companygroup/{mId:long?}")]
    public class CompanyGroup_edit : FrmDoc
    {
        [Parameter] public long? mId { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        private dto.CompanyGroupDto mData = new();
        private bool mReadOnly = false;

        /// <summary>
        /// Wraps the inherited frame render so the override below can emit it as one content node.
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
            FrmAddTreeItem("", "HEAD", "Nagłówek");

            string myTreeViewItemSelect = "HEAD";

            TreeViewSelect(myTreeViewItemSelect);
        }
        protected override async Task FrmLoadData(string pTreeCode)
        {
            if (pTreeCode == "HEAD")
            {
                await FrmLoadCpf<CompanyGroup_head>(pModelId: mId);
            }
        }
    }
}
