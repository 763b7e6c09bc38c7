/*
 * MudPaper subclass for toolbars: outlined, with no elevation, laid out as a wrapping flex row
 * with gaps, start-justified and vertically centred items. Class is overwritten, so classes
 * supplied by a caller are lost.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnToolbarPaper: MudPaper
    {
        protected override async Task OnInitializedAsync()
        {
            SetPreference();
            await base.OnInitializedAsync();
        }

        private void SetPreference()
        {
            Outlined = true;
            Elevation = 0;
            Class = "d-flex flex-wrap gap-3 pa-1 flex-grow-1 mt-2 justify-start align-center";
        }

    }
}
