/*
 * Carries a projection row narrower than ProjectionDataCoreGetDto: no IDENT_ID, F_DONE, done name,
 * display flags, company id, PY12N or PY12NP, and only non-nullable figures.
 */
namespace dto;

public class ProjectionGetDto
{
    /// <summary>
    /// It shares no base type with the other projection classes, so moving a row between them means
    /// copying each member by name.
    /// </summary>
    public long SORT_ID { get; set; }
    public long MAIN_ID { get; set; }
    public int F_SEPARATOR { get; set; }
    public bool? F_ALLOW_EDIT { get; set; }

    public long DATA_SOURCE_TYPE_ID { get; set; }
    public long? DATA_SOURCE_TYPE_POS_ID { get; set; }
    public string? DATA_SOURCE_TYPE { get; set; }
    public string? DATA_SOURCE_TYPE_NAME { get; set; }
    public int?DATA_SOURCE_TYPE_SIGN_F { get; set; }
    public int DATA_SOURCE_TYPE_NR { get; set; }
    public int? DATA_SOURCE_TYPE_POS_NR { get; set; }
    public string? DATA_SOURCE_TYPE_POS_CODE { get; set; }

    /// <summary>
    /// Unset figures read 0, so this shape cannot tell a missing value from a zero.
    /// </summary>
    public decimal PY { get; set; }
    public decimal PY4 { get; set; }
    public decimal PY12 { get; set; }

    public decimal PQ1 { get; set; }
    public decimal PQ2 { get; set; }
    public decimal PQ3 { get; set; }
    public decimal PQ4 { get; set; }

    public decimal PM1 { get; set; }
    public decimal PM2 { get; set; }
    public decimal PM3 { get; set; }
    public decimal PM4 { get; set; }
    public decimal PM5 { get; set; }
    public decimal PM6 { get; set; }
    public decimal PM7 { get; set; }
    public decimal PM8 { get; set; }
    public decimal PM9 { get; set; }
    public decimal PM10 { get; set; }
    public decimal PM11 { get; set; }
    public decimal PM12 { get; set; }
}
