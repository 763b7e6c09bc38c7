/*
 * Subclasses the ASP.NET Core EditForm so that a private preference method runs before the base
 * initialization; it sets no parameters, so EditForm behaves as usual.
 */
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnEditForm: EditForm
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
