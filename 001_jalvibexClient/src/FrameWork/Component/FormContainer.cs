/*
 * Defines two MudContainer subclasses that differ only in the CSS class they assign during
 * initialization: custom-config-form or custom-config-form-small. Both add ml-0 to remove the left
 * margin. Any Class a caller passes is replaced.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class FormContainerMedium : MudContainer
    {
        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            Class = "custom-config-form ml-0";
        }
    }


    /// <summary>
    /// Same as FormContainerMedium except for the -small class name.
    /// </summary>
    public class FormContainerSmall : MudContainer
    {
        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            Class = "custom-config-form-small ml-0";
        }
    }

}
