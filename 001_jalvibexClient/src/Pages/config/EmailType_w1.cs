/*
 * Edit logic for an email type record, paired with the render tree in the other part of this
 * partial class. editContext starts out wrapping the empty mModel created with the field.
 * CpnUpdate fetches the record for the given id, rebuilds editContext over it and forwards each
 * field change, together with mModel, to EditContext_OnFieldChanged. A valid submit posts mModel
 * under mModelId, and OnExit navigates to /config/12.
 */
using Microsoft.AspNetCore.Components;

namespace jalvibex.Client.Pages.config;
    using dto;
    using MudBlazor;
    using jalvibex.Client.FrameWork;
    using jalvibex.Client.FrameWork.Component;
    using Microsoft.AspNetCore.Components.Forms;
    using System.Collections.Generic;

    public partial class EmailType_w1 : CpnBase
    {
        private EditContext editContext;

        [Inject]
        private IAppDataService AppDataService { get; set; }

        [Inject] IDialogService DialogService { get; set; } =  null;

        private  async Task OnExit()
        {
            _navigationManager.NavigateTo("/config/12", false, false);
        }

        protected override async Task OnInitializedAsync() 
        {
            editContext = new EditContext(mModel);
        }

        /// <summary>
        /// A new record needs no preparation; the form keeps the empty DTO created with the field.
        /// </summary>
        protected override async Task CpnInsert()
        {   }

        protected override async Task CpnUpdate(long pModelId)
        {
            mModel = await GetFromJsonAsync<EmailTypeDto>($"api/config/emailtype/{pModelId}");                
            // Rebuilt because the old EditContext still tracks the DTO that was just replaced; its
            // field-change handler would otherwise never see the fetched record.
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
                // No $ prefix here, so {ValueLong} reaches PostAsJsonAsync as literal text.
                await PostAsJsonAsync($"api/config/emailtype/{mModelId}", mModel, "/config/12/menu/1/emailtype/{ValueLong}");                
            }
            catch (Exception ex)
            {                
                // PostAsJsonAsync tells the user of a failed save; other errors are only logged to
                // the console, and StateHasChanged still runs.
                Console.WriteLine($"{ex.Message}");                
            }        
            StateHasChanged();          
        }

        private List<string> controls = new List<string>() ;
        private EmailTypeDto mModel = new EmailTypeDto();
    }
