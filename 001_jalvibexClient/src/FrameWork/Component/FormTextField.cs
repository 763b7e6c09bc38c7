/*
 * Generic MudTextField subclass that sets the Text variant and Dense margin during initialization,
 * replacing values passed in markup.
 */
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormTextField<T> : MudTextField<T>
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
