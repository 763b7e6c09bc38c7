/*
 * Generic MudSelect subclass that, during initialization, ends with the Outlined variant, Dense
 * margin and Dense option list, overriding values given in markup.
 */
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormSelect<T> : MudSelect<T>
    {
        protected override async Task OnInitializedAsync()
        {
            SetPreference();
            await base.OnInitializedAsync();
        }

        private void SetPreference()
        {
            Variant = Variant.Text;

            Variant = Variant.Outlined;

            Margin = Margin.Dense;
            Dense = true;

        }
    }
}
