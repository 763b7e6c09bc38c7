/*
 * Generic MudTextField subclass that sets the Text variant and Dense margin during initialization,
 * before the base runs, overriding the same parameters if they are given in markup.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnTextField<T> : MudTextField<T>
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
