/*
 * Payload types for data grid events: a row paired with the basic or extended operation applied to
 * it, or a grid-wide operation paired with the selected items.
 */
using jalvibex.Client.FrameWork;
using System.Collections.Generic;

namespace jalvibex.Client
{
    public class RowOperationEventArgs<T>
    {
        public enumDataGridRowOperations RowOperation { get; set; }
        public T Row { get; set; }
    }

    public class RowExtOperationEventArgs<T>
    {
        public enumDataGridRowExtOperations RowExtOperation { get; set; }
        public T Row { get; set; }
    }

    public class DataGridOperationEventArgs<T>
    {
        public enumDataGridOperations DataGridOperation { get; set; }
        public HashSet<T> SelectedItems { get; set; }
    }
}
