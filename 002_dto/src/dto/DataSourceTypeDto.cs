/*
 * Data source type with names, code, number, ValType and three flags; unlike DataMonthTypeDto,
 * ValType and FUncollapsed are not nullable here.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataSourceTypeDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string NameF { get; set; }
        public int Nr { get; set; }
        public string Code { get; set; }
        public string ValType { get; set; }
        public bool FKpiSum { get; set; }
        public bool FSumAvrType { get; set; }
        public bool FUncollapsed { get; set; }
    }
}
