/*
 * MudCard subclass that sets elevation 3 and replaces Class with mb-8, a bottom margin, during
 * initialization and before the base initialization runs.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormCard : MudCard
    {

        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            Elevation = 3;
            Class = "mb-8";

        }
    }
}
