/*
 * MudSelectItem subclass that runs a private preference method before base initialization; that
 * method sets nothing.
 */
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormSelectItem<T> : MudSelectItem<T>
    {

        protected override async Task OnInitializedAsync()
        {
            SetPreference();
            await base.OnInitializedAsync();
        }

        private void SetPreference()
        {

        }
    }
}
