/*
 * Branch form model: CompanyId and the Name, NameF and CodeF strings must be given, while
 * BranchId, group and Lp are unchecked.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class BranchDto
    {
        public long BranchId { get; set; }
        /// <summary>
        /// Because this long is nullable, a missing value is null and fails Required; a plain long
        /// would always pass.
        /// </summary>
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? CompanyId { get; set; }
        public long? BranchGroupId { get; set; }
        public int? Lp { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string Name { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string NameF { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string CodeF { get; set; }
    }
}
