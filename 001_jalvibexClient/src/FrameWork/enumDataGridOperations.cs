/*
 * Declares four grid operations, numbered 0 (eAdd) through 3 (eDelete).
 */
namespace jalvibex.Client.FrameWork
{
    public enum enumDataGridOperations { eAdd, eEdit, eCopy, eDelete}

}
