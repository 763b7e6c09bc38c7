/*
 * Edit logic for an email slogan record; its markup lives in the other part of this partial class.
 * mModel holds the record and editContext wraps it. OnInitializedAsync wraps the initial empty
 * DTO, and CpnUpdate replaces both with the record fetched by id and routes field changes to
 * EditContext_OnFieldChanged. A valid submit posts mModel under mModelId, and OnExit goes back to
 * /config/16.
 */
using Microsoft.AspNetCore.Components;

namespace jalvibex.Client.Pages.config;
    using dto;
    using MudBlazor;
    using jalvibex.Client.FrameWork;
    using jalvibex.Client.FrameWork.Component;
    using Microsoft.AspNetCore.Components.Forms;
    using System.Collections.Generic;

    public partial class EmailSlogan_w1 : CpnBase
    {
        private EditContext editContext;

        [Inject]
        private IAppDataService AppDataService { get; set; }

        [Inject] IDialogService DialogService { get; set; } =  null;

        private  async Task OnExit()
        {
            _navigationManager.NavigateTo("/config/16", false, false);
        }

        protected override async Task OnInitializedAsync() 
        {
            editContext = new EditContext(mModel);
        }

        protected override async Task CpnInsert()
        {   }

        protected override async Task CpnUpdate(long pModelId)
        {
            mModel = await GetFromJsonAsync<EmailSloganDto>($"api/config/emailslogan/{pModelId}");                
            // The previous EditContext still wraps the discarded DTO, so a new one is built over
            // the fetched model; otherwise validation and change tracking would follow the wrong
            // object.
            editContext = new EditContext(mModel);            
            editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel,sender,e);            
        } 

        protected override async Task CpnInitialized()
        {
            StateHasChanged();
        }

 
        private async Task OnInvalidSubmit()
        {}

        private async Task OnValidSubmit()
        {
            try
            {
                // The third argument has no $ prefix, so {ValueLong} is passed on as literal text.
                await PostAsJsonAsync($"api/config/emailslogan/{mModelId}", mModel, "/config/16/menu/1/emailslogan/{ValueLong}");                
            }
            catch (Exception ex)
            {                
                // PostAsJsonAsync tells the user of a failed save; other errors are only written
                // to the console, and the form stays as it is.
                Console.WriteLine($"{ex.Message}");                
            }        
            StateHasChanged();          
        }

        private List<string> controls = new List<string>() ;
        private EmailSloganDto mModel = new EmailSloganDto();
    }
