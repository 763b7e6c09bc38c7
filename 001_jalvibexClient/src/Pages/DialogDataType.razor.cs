/*
 * Shows a small dialog whose title and body text come from the server for one data type. On
 * initialization the three parameters are copied into a filter and posted to the dictionary
 * endpoint. The reply sets the dialog title and the text shown in a paper block, and a circular
 * spinner is rendered while the request runs. Two flags, mIsVisible and mIsProgress, decide what
 * BuildRenderTree emits.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net;
using dto;

using jalvibex.Shared.RequestResponse;
using jalvibex.Client.FrameWork;

namespace jalvibex.Client.Pages
{
    public class DialogDataType : FrmDoc
    {

        #region PROPERTYS
        /// <summary>
        /// Comes from the enclosing MudBlazor dialog; LoadData calls SetTitle on it, so it must be
        /// present when this component is hosted.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        [Parameter] public string Code { get; set; }
        [Parameter] public long TypeId { get; set; }
        [Parameter] public long TypePosId { get; set; }

        #endregion    
        public RenderFragment mTitleContent { get; set; }
        #region INITIALIZED

        private bool mIsProgress = false;
        private bool mIsVisible = false;
        private string mNameInfo = "";
        private FilterDto mFiltr = new FilterDto();

        /// <summary>
        /// The paper appears only after a load attempt ends without an exception. The spinner
        /// appears only while mIsProgress is true.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (mIsVisible)
            {
                builder.OpenComponent<MudPaper>(0);
                builder.AddComponentParameter(1, "Class", "d-flex flex-wrap flex-grow-1 gap-4 pa-2 align-center");
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(3, mNameInfo)));
                builder.CloseComponent();
            }
            if (mIsProgress)
            {
                builder.OpenComponent<MudProgressCircular>(4);
                builder.AddComponentParameter(5, "Color", Color.Default);
                builder.AddComponentParameter(6, "Indeterminate", mIsProgress);
                builder.CloseComponent();
            }
        }

        protected override async Task FrmInitialized()
        {
            // The numeric ids are sent as decimal strings, so TypeId 12 becomes Param2 "12".
            mFiltr.Param1 = Code;
            mFiltr.Param2 = TypeId.ToString();
            mFiltr.Param3 = TypePosId.ToString();
            await LoadData("api/dictionary/datatype", mFiltr);

            StateHasChanged();
        }
        /// <summary>
        /// Hides the content, then posts the filter. On HTTP 200 the title is taken from
        /// ValueString1 and the body from ValueString2, with null becoming "". A 401 redirects to
        /// /login. Any other status still sets mIsVisible, so the paper shows whatever mNameInfo
        /// already held. An exception is logged with the URI and leaves the paper hidden. The
        /// spinner flag is cleared in every case.
        /// </summary>
        public async Task LoadData(string pRequestUri, FilterDto pFilter)
        {
            mIsVisible = false;
            try
            {
                mIsProgress = true;
                var response = await _httpClient.PostAsJsonAsync(pRequestUri, pFilter);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var myRes = await response.Content.ReadFromJsonAsync<SimpleResponse>();
                    if (myRes != null)
                    {
                        MudDialog.SetTitle(myRes.ValueString1);
                        mNameInfo = myRes.ValueString2 ?? "";
                    }
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        _navigationManager.NavigateTo("/login", false);
                    }
                }
                mIsVisible = true;
            }
            catch (Exception ex)
            {
                _gfBase.LogAdd(ex, "LoadData: " + pRequestUri);
            }
            mIsProgress = false;
        }
        #endregion
    }
    }
