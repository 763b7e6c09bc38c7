/*
 * MudPaper subclass that, during initialization, makes the paper outlined with no elevation and
 * replaces Class with padding and top-margin utility classes. A Class set by the caller is
 * discarded.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnPaper: MudPaper
    {
        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            Outlined = true;
            Elevation = 0;
            Class = "pa-1  mt-2";
        }

    }
}
