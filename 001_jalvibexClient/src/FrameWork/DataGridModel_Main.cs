/*
 * Declares plain enumerations for grid column styles, form field kinds, row operations, layouts,
 * log levels, styles and window modes, with no logic.
 */
namespace jalvibex.Client.FrameWork
{
    public enum enumFieldStyle
    {
        /// <summary>
        /// Members number from zero in order, so eText is 0 and eCheckbox is 8; inserting one
        /// renumbers every later member.
        /// </summary>
        eText, eNumber, eNumber1, eNumber2, eNumber3, eNumber4, eNatural,
        eDate, eCheckbox,
        eRowOperations,
        eIcon,
        eDividerColumn, eEmptyColumn,
        eSelectColumn,
        eCellTemplate,
    }
    public enum enumFormContentType
    {
        eTextField, eSelect, eCheckBox
    }
    public enum enumDataGridRowOperations
    {
        eAdd, eEdit, eCopy, eDelete, eOperation, eRaport
    }
    /// <summary>
    /// Names overlap the row operations enum but values differ: eEdit is 0 here and 1 there.
    /// </summary>
    public enum enumDataGridRowExtOperations
    {
        eEdit, eCopy, eDelete, eHide
    }
    public enum enumLayout
    {
        eList, eEdit
    }
    public enum enumLogStatus
    {
        Info, Warning, Error
    }
    public enum enumStyle
    {
        eNone, eStyle1, eStyle2, eStyle3, eStyle4
    }
    public enum enumWinMode
    {
        eNormal, eSelection
    }
}
