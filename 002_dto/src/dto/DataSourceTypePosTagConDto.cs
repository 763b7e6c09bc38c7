using System.ComponentModel.DataAnnotations;

namespace dto
{
    /// <summary>
    /// Link row joining a tag to a source type position by their ids.
    /// </summary>
    public class DataSourceTypePosTagConDto
    {
        public long DataSourceTypePosTagConId { get; set; }
        public long DataSourceTypePosTagId { get; set; }
        public long DataSourceTypePosId { get; set; }
    }
}
