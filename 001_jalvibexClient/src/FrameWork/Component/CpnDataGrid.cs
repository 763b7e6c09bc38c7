/*
 * Defines a MudDataGrid subclass whose initialization forces a compact, borderless, unstriped,
 * hover-highlighted, elevation-free look with case-insensitive filtering. It also defines plain
 * data classes describing columns, per-row operations, extra row operations and grid-level
 * settings. Those classes hold data only and have no behaviour.
 */
using MudBlazor;
using static MudBlazor.DataGridFilterCaseSensitivity;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpnDataGrid<T> : MudDataGrid<T>
    {
        protected override async Task OnInitializedAsync()
        {
            SetDataGridPreference();
            await base.OnInitializedAsync();
        }

        private void SetDataGridPreference()
        {
            // These assignments run after Blazor has applied the markup parameters, so they
            // override Dense, Striped, Bordered, Hover and Elevation values given by a caller.
            Dense = true;
            Striped = false;
            Bordered = false;
            Hover = true;
            Elevation = 0;
            // With CaseInsensitive, a filter value of "abc" also matches a cell containing "ABC".
            FilterCaseSensitivity = CaseInsensitive;
        }
    }

    public class DataGridColumn
    {
        public DataGridColumn() { }
        public string Field { get; set; }
        public string Title { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// The list starts empty rather than null, so callers can Add operations without a null
        /// check.
        /// </summary>
        public List<DataGridRowOperation> RowOperationsList { get; set; } = new List<DataGridRowOperation>();
        public bool IsCellStyleFunc { get; set; }
        public enumFieldStyle Style { get; set; } 
        public bool Filterable { get; set; }
        public int? Width { get; set; }
    }

    public class DataGridRowOperation
    {
        public string Title { get; set; }
        public enumDataGridRowOperations enumRowOperation { get; set; }
    }

    public class RowExtOperation
    {
        public string Title { get; set; }
        public enumDataGridRowExtOperations enumRowExtOperation { get; set; }
    }


    public class DataGridSetings
    {
        public DataGridSetings()
        {

        }
        public bool IsVisibleDataGridToolBar { get; set; }
        public bool IsVisibleBreadcrumbs { get; set; }
        public bool IsVirtualize { get; set; }
        public bool IsBarHide { get; set; }
        public string DataGridCode { get; set; }
        /// <summary>
        /// This is a public field, not a property, and it starts as an empty list.
        /// </summary>
        public List<enumDataGridOperations> DataGridOperations = new List<enumDataGridOperations>();
        public List<RowExtOperation> RowExtOperations = new List<RowExtOperation>();
    }
}
