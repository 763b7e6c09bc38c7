/*
 * Subclasses MudTreeView and adds an IsSelected flag stored in a private field. The setter returns
 * early when the value is unchanged. A private preference method runs before base initialization
 * and sets nothing.
 */
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnTreeView <TV> : MudTreeView<TV>
    {

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value == _isSelected)
                    return;

                _isSelected = value;
            }
        }

        protected override async Task OnInitializedAsync()
        {
            SetTreeViewPreference();
            await base.OnInitializedAsync();
        }

        private void SetTreeViewPreference()
        {
        }

    }
}
