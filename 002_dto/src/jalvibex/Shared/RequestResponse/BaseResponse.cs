/*
 * Common response shape plus two small request types that pair a code with a list of ids. A new
 * BaseResponse starts as successful with empty strings rather than nulls.
 */
using System.Text.Json.Serialization;

namespace jalvibex.Shared.RequestResponse
{
 
    public class BaseResponse
    {
        public BaseResponse()
        {
            Success = true;
            ErrorCode = "";
            Error = "";
            Code = "";
            Msg = "";
            SnackbarSuccessMsg = "";
            SnackbarWarningMsg = "";
        }
        /// <summary>
        /// Sent like the other fields: false tells the client that the server refused, with Msg saying why.
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// Omitted from JSON only when null; the constructor sets an empty string, so the field is
        /// sent unless a caller assigns null.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? ErrorCode { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? Error { get; set; }
        public string? Code { get; set; }
        public string? Msg { get; set; }
        public string? SnackbarSuccessMsg { get; set; }
        public string? SnackbarWarningMsg { get; set; }
        /// <summary>
        /// ValueString, ValueLong and ValueListLong start null; the list has neither a nullable
        /// mark nor an initializer.
        /// </summary>
        public string? ValueString { get; set; }
        public long? ValueLong { get; set; }
        public List<long> ValueListLong { get; set; }
    }

    public class DeleteInConfiguration
    {
        public string? Code { get; set; }
        public List<long>? Ids { get; set; }
    }
    public class CopyInConfiguration
    {
        public string? Code { get; set; }
        public List<long>? Ids { get; set; }
    }

}
