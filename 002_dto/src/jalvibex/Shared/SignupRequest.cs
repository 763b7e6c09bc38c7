/*
 * Sign-up form where all six fields are required and the email must be well formed;
 * ConfirmPassword has only Required, unlike ConfigChangePassword's Compare.
 */
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared
{
    public class SignupRequest
    {
        [Required]
        [EmailAddress]
        public string Email { get; set; }
        [Required]
        public string Login { get; set; }
        [Required]
        public string Password { get; set; }
        [Required]
        public string ConfirmPassword { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
    }
}
