/*
 * MudGrid subclass that replaces Class with d-flex flex-row during initialization, so grid items
 * are laid out as a flex row.
 */
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormGrid : MudGrid
    {

        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            Class = "d-flex flex-row";
        }
    }
}
