/*
 * MudButton subclass for forms: during initialization it sets the Text variant, Primary colour and
 * text-transform:none, replacing any Style, Variant or Color passed in markup.
 */
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormButton : MudButton
    {
        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            Style = "text-transform:none"; 
            Variant = Variant.Text;
            Color= Color.Primary;
        }
    }
}
