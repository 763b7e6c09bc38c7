/*
 * Position of a data source type for a year and branch, validated by data annotations: year,
 * branch, type, category, name and code must be given.
 */
using System.ComponentModel.DataAnnotations;

namespace dto
{
    public class DataSourceTypePosDto
    {
        /// <summary>
        /// The position's own id is nullable and has no validation attribute, so it can be null.
        /// </summary>
        public long? DataSourceTypePosId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public int? DateYear { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? BranchId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? DataSourceTypeId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public long? DataSourceCategoryId { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string NameF { get; set; }
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string Code { get; set; }
        /// <summary>
        /// CodeExt, SourceDstpId and FKorp may be null, while PosNr and the other flags default to
        /// 0 and false.
        /// </summary>
        public string? CodeExt { get; set; }
        public int PosNr { get; set; }
        public long? SourceDstpId { get; set; }
        public string TagScript { get; set; }
        public bool FProcent { get; set; }
        public bool FComma2 { get; set; }
        public bool FSumAvr { get; set; }
        public bool? FKorp { get; set; }
    }
}
