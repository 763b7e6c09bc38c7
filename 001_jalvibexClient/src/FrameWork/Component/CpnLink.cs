/*
 * Subclasses MudLink so that a private preference method runs before base initialization; it
 * changes no parameters, so MudLink's defaults remain.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnLink: MudLink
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
