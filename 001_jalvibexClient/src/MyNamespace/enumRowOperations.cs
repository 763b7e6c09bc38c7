namespace MyNamespace
{
    /// <summary>
    /// Definicje operacji globalnych.
    /// </summary>
    public enum enumRowOperations
    {
        /// <summary>
        /// Members carry implicit values in declaration order, so reordering or inserting one
        /// renumbers the rest.
        /// </summary>
        eCopy,
        eDelete,
        eMore
    }
}
