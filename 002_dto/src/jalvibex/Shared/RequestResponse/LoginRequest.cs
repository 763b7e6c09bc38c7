/*
 * Login form: the email is required and must be well formed, the password is required, and Type is
 * an optional string with no validation.
 */
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared.RequestResponse
{

    public class LoginRequest
    {

        [Required(ErrorMessage = "Pole jest wymagane")]
        [EmailAddress(ErrorMessage = "Nieprawidłowy adres email")]
        public string? Email { get; set; }


        [Required(ErrorMessage = "Pole jest wymagane")]
        public string? Password { get; set; }

        public string? Type { get; set; }


    }
}
