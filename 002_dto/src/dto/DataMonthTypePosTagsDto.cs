/*
 * Same fields as DataMonthTypePosTagDto, except the tag id is a plain long that defaults to 0.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataMonthTypePosTagsDto
    {
        public long DataMonthTypePosTagId { get; set; }
        public string CodeS { get; set; }
        public string NameF { get; set; }
    }
}
