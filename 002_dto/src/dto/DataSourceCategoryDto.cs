/*
 * Data source category with id, name, code and an optional Type string.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataSourceCategoryDto
    {
        public long DataSourceCategoryId { get; set; }
        public string NameF { get; set; }
        public string Code { get; set; }
        public string? Type { get; set; }
    }
}
