/*
 * Carries one projection row: ordering and identity ids, done and separator markers, the data
 * source type and position it belongs to with their display flags, and the numeric columns PY
 * through PM12.
 */
namespace dto;

public class ProjectionDataCoreGetDto
{
    public long IDENT_ID { get; set; }
    public long SORT_ID { get; set; }
    public long MAIN_ID { get; set; }
    /// <summary>
    /// Being ints rather than bools, F_DONE and F_SEPARATOR can hold any integer, not only 0 and 1.
    /// </summary>
    public int F_DONE { get; set; }
    public int F_SEPARATOR { get; set; }
    public bool? F_ALLOW_EDIT { get; set; }

    /// <summary>
    /// The type id is a plain long while the position id is nullable, so a row can name a type
    /// without naming a position.
    /// </summary>
    public long DATA_SOURCE_TYPE_ID { get; set; }
    public long? DATA_SOURCE_TYPE_POS_ID { get; set; }
    public string? DATA_SOURCE_TYPE { get; set; }
    public string? DATA_SOURCE_TYPE_NAME { get; set; }
    public string? DATA_SOURCE_TYPE_NAME_DONE { get; set; }
    public int? DATA_SOURCE_TYPE_SIGN_F { get; set; }
    public int DATA_SOURCE_TYPE_NR { get; set; }
    public int? DATA_SOURCE_TYPE_POS_NR { get; set; }
    public string? DATA_SOURCE_TYPE_POS_CODE { get; set; }
    public bool? DATA_SOURCE_TYPE_POS_F_PROCENT { get; set; }
    public bool? DATA_SOURCE_TYPE_POS_F_COMMA2 { get; set; }
    public bool? DATA_SOURCE_TYPE_F_KPI_SUM { get; set; }
    public bool? DATA_SOURCE_TYPE_POS_F_KORP { get; set; }



    public long? COMPANY_ID { get; set; }
    /// <summary>
    /// The non-nullable decimals read 0 when no value was set, so a missing figure and a real zero
    /// look the same; only PY12N and PY12NP keep null apart from 0.
    /// </summary>
    public decimal PY { get; set; }
    public decimal PY4 { get; set; }
    public decimal PY12 { get; set; }
    public decimal? PY12N { get; set; }
    public decimal? PY12NP { get; set; }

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
