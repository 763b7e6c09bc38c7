/*
 * User details: Required on the non-nullable Id never fails, while the strings and the nullable
 * FActive must hold values when validated.
 */
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared
{
    public class UserResponse
    {
        [Required]
        public long Id { get; set; }
        [Required]
        public string NameF { get; set; }
        [Required]
        public string NameS { get; set; }
        [Required]
        public string Login { get; set; }
        [Required]
        public int? FActive { get; set; }
        [Required]
        public string Email { get; set; }
        /// <summary>
        /// Context has no attribute and may be null.
        /// </summary>
        public string Context { get; set; }
    }
}
