using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    /// <summary>
    /// MudDatePicker subclass that sets the Text variant and Dense margin during initialization,
    /// before the base runs, replacing values passed in markup.
    /// </summary>
    public class CpnDatePicker : MudDatePicker
    {
        protected override async Task OnInitializedAsync()
        {
            SetPreference();
            await base.OnInitializedAsync();
        }

        private void SetPreference()
        {
            Variant = Variant.Text;

            Margin = Margin.Dense;
        }
    }
}
