/*
 * BaseResponse extended with a Login string.
 */
using jalvibex.Shared.RequestResponse;
using System.Text.Json.Serialization;

namespace jalvibex.Shared
{
    public class SignupResponse : BaseResponse
    {
        public string Login { get; set; }
    }
}
