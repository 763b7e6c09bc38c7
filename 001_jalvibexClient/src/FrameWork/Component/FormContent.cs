
/*
 * Data holder for one form field: its key, label, helper text, an optional string value and an
 * enumFormContentType saying how it is shown.
 */
namespace jalvibex.Client.FrameWork.Component
{
    public class FormContent
    {
        public FormContent() { }
        public string Field { get; set; }
        public string Label { get; set; }
        public string HelperText { get; set; }
        public string? Value { get; set; }
        public enumFormContentType ContentType { get; set; } 
    }
}
