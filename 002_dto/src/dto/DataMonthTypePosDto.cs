/*
 * Position of a month type for a year, company and branch, validated by data annotations: type,
 * branch, category, name, code and year must be given, and CompanyId stays optional.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataMonthTypePosDto
    {
        public long DataMonthTypePosId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? DataMonthTypeId { get; set; }
        public long? CompanyId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? BranchId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? DataSourceCategoryId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string NameF { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string Code { get; set; }
        /// <summary>
        /// PosNr, FProcent and FComma2 have no attribute and default to 0 and false, while
        /// FTargetDay stays null when unset.
        /// </summary>
        public int PosNr { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public int? DateYear { get; set; }
        /// <summary>
        /// TagScript has no validation attribute and may be null.
        /// </summary>
        public string TagScript { get; set; }
        public bool FProcent { get; set; }
        public bool FComma2 { get; set; }
        public bool? FTargetDay { get; set; }
    }
}
