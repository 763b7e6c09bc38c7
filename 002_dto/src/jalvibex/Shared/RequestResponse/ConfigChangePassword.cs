/*
 * Password change form: the old password is required, the new one must be 5 to 50 characters and
 * the repeat must equal it.
 */
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared.RequestResponse
{

    public class ConfigChangePassword
    {
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string PasswordOld { get; set; }

        /// <summary>
        /// StringLength fills {2} with MinimumLength, so the message shows 5, and a 4-character
        /// password fails.
        /// </summary>
        [Required(ErrorMessage = "Pole jest wymagane")]
        [StringLength(50, ErrorMessage = "Hasło musi mieć co najmniej {2} znaków.", MinimumLength = 5)]
        public string PasswordNew1 { get; set; }
       
        [Required(ErrorMessage = "Pole jest wymagane")]
        [Compare("PasswordNew1", ErrorMessage = "Nowe hasła nie pasują do siebie.")]
        public string PasswordNew2 { get; set; }
    }
}
