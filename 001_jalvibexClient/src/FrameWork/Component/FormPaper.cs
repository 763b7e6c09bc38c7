/*
 * MudPaper subclass for form sections: outlined, with no elevation, a wrapping start-justified
 * flex row with gaps, padding, top margin and bottom margin. Class is replaced.
 */
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormPaper : MudPaper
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
            Class = "d-flex flex-wrap gap-3 pa-2 mt-2 flex-grow-1 justify-start align-center mb-3";
        }

    }
}
