using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace jalvibex.Client.FrameWork.Component
{
    public partial class CpfTreeView
    {

        public bool AllowMultiSelection = false;

        // Lista reprezentująca hierarchiczne dane wyświetlane w drzewie
        [Parameter]
        public List<MudBlazor.TreeItemData<TreeValue>> Items { get; set; } = [];

        [Parameter]
        public EventCallback<TreeValue> OnClick { get; set; }

        [Parameter]
        public bool TreeViewDense { get; set; }

        private TreeValue? SelectedValue { get; set; }

        string _TreeViewSelectCode = "";
        [Parameter]
        public string TreeViewSelectCode
        {
            get
            {
                return _TreeViewSelectCode;
            }
            set
            {
                // Only a new code selects, so a parent that re-renders with the same code does not
                // raise OnClick again. Selecting is started without awaiting, so OnClick may still
                // be running when the setter returns.
                if (value != _TreeViewSelectCode)
                {
                    _TreeViewSelectCode = value;
                    SelectItemByCode(value);
                }
            }
        }

        protected override void OnInitialized()
        {
         

        }

        //ustaw zaznaczenie oraz przejdź do zaznaczonego elementu
        public async Task SelectItemByCode(string code)
        {
            // An unknown code changes nothing; the previous selection stays.
            var item = FindItemByCode(Items, code);
            if (item != null)
            {
                SelectedValue = item.Value; // Zaznacz odpowiedni węzeł w drzewie
                // The parent is told through OnClick just as if the user had clicked the node.
                await HandleItemClick(item);   // Wymuś kliknięcie na elemencie i przejdź do niego
            }
        }

        // Funkcja pomocnicza rekurencyjnie do znajdowania węzła na podstawie Code
        private TreeItemData<TreeValue>? FindItemByCode(IEnumerable<TreeItemData<TreeValue>>? items, string code)
        {
            // The search is depth-first in list order, so the first node with a matching code wins
            // when codes repeat.
            foreach (var item in items)
            {
                // Every item must have a Value, since Code is read from it directly.
                if (item.Value.Code == code)
                {
                    return item;
                }

                if (item.Children != null && item.Children.Any())
                {
                    var foundItem = FindItemByCode(item.Children, code);
                    if (foundItem != null)
                        return foundItem;
                }
            }

            return null;
        }

        private async Task HandleItemClick(TreeItemData<TreeValue> item)
        {
            SelectedValue = item.Value;

            await this.OnClick.InvokeAsync(item.Value);
        }

    }



}
