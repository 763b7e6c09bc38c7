/*
 * Toolbar buttons whose labels and cancel behaviour depend on mModel: a null mModel gets save and
 * cancel labels and always asks before abandoning, while a set mModel gets update and close
 * labels. Cancelling with a set mModel asks only when flag is true. OnCancel is raised only after
 * a yes answer, or straight away when no question is asked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public partial class FormPaperButtons : CpnBase
    {
        [Parameter]
        public long? mModel { get; set; }

        string SaveButtonText = "";
        string CancelButtonText = "";

        [Inject]
        private IDialogService DialogService { get; set; }


        [Parameter]
        public bool Value { get; set; }
        [Parameter]
        public EventCallback OnCancel { get; set; }

        [Parameter]
        public bool flag { get; set; }
      
        /// <summary>
        /// Labels are recomputed on every parameter set, so they follow mModel when the parent
        /// switches it between null and a value.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {

            if (!mModel.HasValue)
            {
                SaveButtonText = "Zapisz";
                CancelButtonText = "Anuluj";
            }
            else
            {
                SaveButtonText = "Aktualizuj";
                CancelButtonText = "Zamknij";
            }

        }

    
        private async Task OnCancelClick(MouseEventArgs e)
        {

            if (!mModel.HasValue)
            {
                bool? result = await DialogService.ShowMessageBox(
                "Wyjście",
                "Porzucić dodawanie nowego elementu?",
                yesText: "Tak", cancelText: "Nie");

                // A null dialog result counts as no, so only an explicit yes reaches OnCancel.
                if (result.GetValueOrDefault())
                {
                    if (OnCancel.HasDelegate)
                    {
                        await OnCancel.InvokeAsync();
                    }
                }
            }
            else
            {
                // With flag false the close happens without a question.
                if (flag)
                {
                    bool? result = await DialogService.ShowMessageBox(
                  "Wyjście",
                  "Porzucić edycję elementu?",
                  yesText: "Tak", cancelText: "Nie");

                    if (result.GetValueOrDefault())
                    {
                        if (OnCancel.HasDelegate)
                        {
                            await OnCancel.InvokeAsync();
                        }
                    }
                }
                else
                {
                    if (OnCancel.HasDelegate)
                    {
                        await OnCancel.InvokeAsync();
                    }
                }
            }
        }
    }
}
