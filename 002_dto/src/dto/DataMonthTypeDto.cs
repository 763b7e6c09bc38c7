/*
 * Month type carrying names, code and number, with ValType and FUncollapsed left null when unset.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataMonthTypeDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string NameF { get; set; }
        public int Nr { get; set; }
        public string? ValType { get; set; }
        public bool? FUncollapsed { get; set; }
    }
}
