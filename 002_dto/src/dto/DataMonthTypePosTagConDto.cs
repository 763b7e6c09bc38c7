/*
 * Links one month type position tag to one month type position by their two ids.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataMonthTypePosTagConDto
    {
        public long DataMonthTypePosTagConId { get; set; }
        public long DataMonthTypePosTagId { get; set; }
        public long DataMonthTypePosId { get; set; }
    }
}
