/*
 * Reply of six nullable strings, ValueString through ValueString5; it does not extend
 * BaseResponse, so it has no Success flag.
 */
namespace jalvibex.Shared.RequestResponse
{
    public class SimpleResponse
    {
        public string? ValueString {get; set;}
        public string? ValueString1 {get; set;}
        public string? ValueString2 {get; set;}
        public string? ValueString3 {get; set;}
        public string? ValueString4 {get; set;}
        public string? ValueString5 {get; set;}
    }
}
