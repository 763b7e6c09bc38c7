/*
 * Generic MudCheckBox subclass that sets Size to Small during initialization, before the base
 * initialization, replacing any Size given in markup.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnCheckBox<T> : MudCheckBox<T>
    {
        protected override async Task OnInitializedAsync()
        {
            SetPreference();
            await base.OnInitializedAsync();
        }

        private void SetPreference()
        {
            base.Size = Size.Small;
        }
    }
}
