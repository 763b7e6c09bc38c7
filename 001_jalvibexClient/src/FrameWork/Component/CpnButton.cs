/*
 * Subclasses MudButton and, during initialization before the base runs, sets Style to
 * text-transform:none and the Outlined variant, overwriting any values passed in markup.
 */
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnButton: MudButton
    {

        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            Style = "text-transform:none"; 
            Variant = Variant.Outlined;

        }
    }
}
