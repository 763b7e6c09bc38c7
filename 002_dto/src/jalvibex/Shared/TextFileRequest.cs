/*
 * Text file request with a name, its lines in Body, a header flag, and Part and EndPart counters
 * that default to 0.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace jalvibex.Shared
{
    public class TextFileRequest
    {
        [Required]
        public string Name { get; set; }
        /// <summary>
        /// DefaultValue only describes a default and does not assign one, so Type stays null unless
        /// set.
        /// </summary>
        [DefaultValue("CSV")]
        public string Type { get; set; }


        public string Code { get; set; }
        public bool IsHeader { get; set; }
        public long Part { get; set; }
        public long EndPart { get; set; }

        /// <summary>
        /// Required fails only on a null list; an empty list passes.
        /// </summary>
        [Required]
        public List<string> Body { get; set; }
    }
}
