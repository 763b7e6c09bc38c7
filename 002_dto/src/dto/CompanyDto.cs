/*
 * Company form model: group, both names, Nip and CodeC must be given, Adress is optional and
 * CompanyId is not checked.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class CompanyDto
    {
        public long CompanyId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? CompanyGroupId { get; set; }
        /// <summary>
        /// Required still rejects null, empty or whitespace text here; the nullable mark affects
        /// only compiler warnings.
        /// </summary>
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string? NameF { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string NameS { get; set; }

        public string? Adress { get; set; }

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string Nip { get; set; }

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string CodeC { get; set; }
    }
}
