/*
 * Generic MudSelect subclass that sets the Outlined variant and Dense margin during
 * initialization, before the base runs, overriding the same parameters if they are given in
 * markup.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnSelect<T> : MudSelect<T>
    {
        protected override async Task OnInitializedAsync()
        {
            SetPreference();
            await base.OnInitializedAsync();
        }

        private void SetPreference()
        {
            Variant = Variant.Outlined;

            Margin = Margin.Dense;


        }
    }
}
