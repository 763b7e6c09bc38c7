/*
 * Password recovery request holding one email that must be present and well formed.
 */
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared.RequestResponse
{

    public class ConfigRecoverPasswordEmail
    {
        [Required(ErrorMessage = "Pole jest wymagane")]
        [EmailAddress(ErrorMessage = "Nieprawidłowy adres email")]
        public string Email { get; set; }
    }
}
