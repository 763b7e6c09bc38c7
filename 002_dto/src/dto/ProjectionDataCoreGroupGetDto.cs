/*
 * Carries one grouped projection row with the same leading columns as ProjectionDataCoreGetDto,
 * but every figure is nullable and the figure block is repeated five times as named members.
 */
namespace dto;

public class ProjectionDataCoreGroupGetDto
{
    public long IDENT_ID { get; set; }
    public long SORT_ID { get; set; }
    public long MAIN_ID { get; set; }
    public int F_DONE { get; set; }
    public int F_SEPARATOR { get; set; }
    public bool? F_ALLOW_EDIT { get; set; }

    /// <summary>
    /// Unlike ProjectionDataCoreGetDto, the type id here is nullable, so a row can arrive with no
    /// data source type at all, while DATA_SOURCE_TYPE_NR stays a plain int that defaults to 0.
    /// </summary>
    public long? DATA_SOURCE_TYPE_ID { get; set; }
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
    /// All figures are nullable decimals, so a column with no value stays null instead of 0; sums
    /// built from them must handle null, since adding a null decimal? to any value gives null.
    /// </summary>
    public decimal? PY { get; set; }
    public decimal? PY4 { get; set; }
    public decimal? PY12 { get; set; }
    public decimal? PY12N { get; set; }
    public decimal? PY12NP { get; set; }

    /// <summary>
    /// Each block n from 1 to 5 has PQn_1 to PQn_4 and then PMn_1 to PMn_12, sixteen columns,
    /// giving eighty block columns on top of the five PY columns; block 3, for example, runs from
    /// PQ3_1 to PM3_12.
    /// </summary>
    public decimal? PQ1_1 { get; set; }
    public decimal? PQ1_2 { get; set; }
    public decimal? PQ1_3 { get; set; }
    public decimal? PQ1_4 { get; set; }

    /// <summary>
    /// The number after the underscore runs 1 to 12, the same count as PM1 to PM12 in
    /// ProjectionDataCoreGetDto, while the number before it names the block.
    /// </summary>
    public decimal? PM1_1 { get; set; }
    public decimal? PM1_2 { get; set; }
    public decimal? PM1_3 { get; set; }
    public decimal? PM1_4 { get; set; }
    public decimal? PM1_5 { get; set; }
    public decimal? PM1_6 { get; set; }
    public decimal? PM1_7 { get; set; }
    public decimal? PM1_8 { get; set; }
    public decimal? PM1_9 { get; set; }
    public decimal? PM1_10 { get; set; }
    public decimal? PM1_11 { get; set; }
    public decimal? PM1_12 { get; set; }



    /// <summary>
    /// Block 2 repeats block 1 column for column; code that reaches these members by name builds
    /// the name from the block and the position, so block 2 position 7 is PM2_7.
    /// </summary>
    public decimal? PQ2_1 { get; set; }
    public decimal? PQ2_2 { get; set; }
    public decimal? PQ2_3 { get; set; }
    public decimal? PQ2_4 { get; set; }

    public decimal? PM2_1 { get; set; }
    public decimal? PM2_2 { get; set; }
    public decimal? PM2_3 { get; set; }
    public decimal? PM2_4 { get; set; }
    public decimal? PM2_5 { get; set; }
    public decimal? PM2_6 { get; set; }
    public decimal? PM2_7 { get; set; }
    public decimal? PM2_8 { get; set; }
    public decimal? PM2_9 { get; set; }
    public decimal? PM2_10 { get; set; }
    public decimal? PM2_11 { get; set; }
    public decimal? PM2_12 { get; set; }



    /// <summary>
    /// Block 3 keeps the same sixteen-column layout, four PQ3 members followed by twelve PM3
    /// members.
    /// </summary>
    public decimal? PQ3_1 { get; set; }
    public decimal? PQ3_2 { get; set; }
    public decimal? PQ3_3 { get; set; }
    public decimal? PQ3_4 { get; set; }

    public decimal? PM3_1 { get; set; }
    public decimal? PM3_2 { get; set; }
    public decimal? PM3_3 { get; set; }
    public decimal? PM3_4 { get; set; }
    public decimal? PM3_5 { get; set; }
    public decimal? PM3_6 { get; set; }
    public decimal? PM3_7 { get; set; }
    public decimal? PM3_8 { get; set; }
    public decimal? PM3_9 { get; set; }
    public decimal? PM3_10 { get; set; }
    public decimal? PM3_11 { get; set; }
    public decimal? PM3_12 { get; set; }



    /// <summary>
    /// Block 4 keeps the same layout; each of its members starts null, like those of every other
    /// block.
    /// </summary>
    public decimal? PQ4_1 { get; set; }
    public decimal? PQ4_2 { get; set; }
    public decimal? PQ4_3 { get; set; }
    public decimal? PQ4_4 { get; set; }

    public decimal? PM4_1 { get; set; }
    public decimal? PM4_2 { get; set; }
    public decimal? PM4_3 { get; set; }
    public decimal? PM4_4 { get; set; }
    public decimal? PM4_5 { get; set; }
    public decimal? PM4_6 { get; set; }
    public decimal? PM4_7 { get; set; }
    public decimal? PM4_8 { get; set; }
    public decimal? PM4_9 { get; set; }
    public decimal? PM4_10 { get; set; }
    public decimal? PM4_11 { get; set; }
    public decimal? PM4_12 { get; set; }



    /// <summary>
    /// Block 5 is the last; a sixth block would need sixteen new properties, since the class holds
    /// its blocks as named members rather than as a collection.
    /// </summary>
    public decimal? PQ5_1 { get; set; }
    public decimal? PQ5_2 { get; set; }
    public decimal? PQ5_3 { get; set; }
    public decimal? PQ5_4 { get; set; }

    public decimal? PM5_1 { get; set; }
    public decimal? PM5_2 { get; set; }
    public decimal? PM5_3 { get; set; }
    public decimal? PM5_4 { get; set; }
    public decimal? PM5_5 { get; set; }
    public decimal? PM5_6 { get; set; }
    public decimal? PM5_7 { get; set; }
    public decimal? PM5_8 { get; set; }
    public decimal? PM5_9 { get; set; }
    public decimal? PM5_10 { get; set; }
    public decimal? PM5_11 { get; set; }
    public decimal? PM5_12 { get; set; }
}
