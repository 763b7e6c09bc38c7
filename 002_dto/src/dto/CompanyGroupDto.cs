/*
 * Company group form model where NameF must be non-empty text and the id is not checked.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class CompanyGroupDto
    {
        public long CompanyGroupId { get; set; }

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string? NameF { get; set; }
    }
}
