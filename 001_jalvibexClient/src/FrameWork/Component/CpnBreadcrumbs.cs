/*
 * Subclasses MudBreadcrumbs so that a private preference method runs before the base
 * initialization; it sets no parameters, so MudBlazor's defaults stay in effect.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnBreadcrumbs: MudBreadcrumbs
    {
        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
        }

    }
}
