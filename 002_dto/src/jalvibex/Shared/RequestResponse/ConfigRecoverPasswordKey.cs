/*
 * Password reset by key: the key must be 5 to 100 characters and uses the default length message,
 * and the new password must be 5 to 50 characters and repeated exactly.
 */
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared.RequestResponse
{

    public class ConfigRecoverPasswordKey
    {
        [Required(ErrorMessage = "Pole jest wymagane")]
        [StringLength(100, MinimumLength = 5)]
        public string Key { get; set; }

        [Required(ErrorMessage = "Pole jest wymagane")]
        [StringLength(50, ErrorMessage = "Hasło musi mieć co najmniej {2} znaków.", MinimumLength = 5)]
        public string PasswordNew1 { get; set; }

        /// <summary>
        /// Compare tests plain equality with PasswordNew1, so any difference, including letter
        /// case, fails.
        /// </summary>
        [Required(ErrorMessage = "Pole jest wymagane")]
        [Compare("PasswordNew1", ErrorMessage = "Nowe hasła nie pasują do siebie.")]
        public string PasswordNew2 { get; set; }
    }
}
