/*
 * Tag with a nullable id, so it can hold no id, plus a code and a name.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataMonthTypePosTagDto
    {
        public long? DataMonthTypePosTagId { get; set; }
        public string CodeS { get; set; }
        public string NameF { get; set; }
    }
}
