/*
 * Password change request holding a well-formed email and non-empty old and new passwords, with no
 * length rule.
 */
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared
{
    public class ChangePassRequest
    {
        [Required]
        [EmailAddress]
        public string? Email { get; set; }
        [Required]
        public string? OldPassword { get; set; }
        [Required]
        public string? NewPassword { get; set; }
    }
}
