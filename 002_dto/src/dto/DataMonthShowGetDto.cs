/*
 * Result row for a monthly view, with identifiers and ordering, display flags for the type and its
 * position, and decimal columns from PMN to PM12NP plus PD1 to PD31. Only IDENT_ID is
 * non-nullable. Every other column can arrive as null, so a reader has to treat null and zero as
 * different values.
 */
namespace dto
{
    public class DataMonthShowGetDto
    {
        /// <summary>
        /// IDENT_ID is the one member that always has a value, 0 if the source gives none.
        /// </summary>
        public long IDENT_ID { get; set; }
        public long? SORT_ID { get; set; }
        public long? MAIN_ID { get; set; }
        /// <summary>
        /// F_DONE and F_SEPARATOR are nullable ints while the other flags are nullable bools, so
        /// every flag has a third, unset state.
        /// </summary>
        public int? F_DONE { get; set; }
        public int? F_SEPARATOR { get; set; }
        public bool? F_ALLOW_EDIT { get; set; }
        public long? DATA_MONTH_TYPE_ID { get; set; }
        public long? DATA_MONTH_TYPE_POS_ID { get; set; }
        public string DATA_MONTH_TYPE { get; set; }
        public string DATA_MONTH_TYPE_NAME { get; set; }
        public string DATA_MONTH_TYPE_NAME_DONE { get; set; }
        public int? DATA_MONTH_TYPE_SIGN_F { get; set; }
        public int? DATA_MONTH_TYPE_NR { get; set; }
        public int? DATA_MONTH_TYPE_POS_NR { get; set; }
        public string DATA_MONTH_TYPE_POS_CODE { get; set; }
        public bool? DATA_MONTH_TYPE_POS_F_PROCENT { get; set; }
        public bool? DATA_MONTH_TYPE_POS_F_COMMA2 { get; set; }
        public bool? DATA_MONTH_TYPE_POS_F_SUM_HIDE_POS { get; set; }
        public bool? DATA_MONTH_TYPE_F_KPI_SUM { get; set; }
        public bool? DATA_MONTH_TYPE_F_SUM_HIDE { get; set; }
        public bool? DATA_MONTH_TYPE_F_SUM_HIDE_DAYS { get; set; }
        public bool? DATA_MONTH_TYPE_POS_F_KORP { get; set; }

        /// <summary>
        /// Unlike DataCoreGetDto, this row carries a company id.
        /// </summary>
        public long? COMPANY_ID { get; set; }
        public decimal? PMN { get; set; }
        public decimal? PMNP { get; set; }
        public decimal? PME { get; set; }
        public decimal? PMRP { get; set; }
        public decimal? PM { get; set; }
        public decimal? PM4 { get; set; }
        public decimal? PM12 { get; set; }
        public decimal? PM12N { get; set; }
        public decimal? PM12NP { get; set; }
        /// <summary>
        /// PD1 to PD31 are 31 numbered nullable decimals; code that picks a column by number has to
        /// stay within 1 to 31.
        /// </summary>
        public decimal? PD1 { get; set; }
        public decimal? PD2 { get; set; }
        public decimal? PD3 { get; set; }
        public decimal? PD4 { get; set; }
        public decimal? PD5 { get; set; }
        public decimal? PD6 { get; set; }
        public decimal? PD7 { get; set; }
        public decimal? PD8 { get; set; }
        public decimal? PD9 { get; set; }
        public decimal? PD10 { get; set; }
        public decimal? PD11 { get; set; }
        public decimal? PD12 { get; set; }
        public decimal? PD13 { get; set; }
        public decimal? PD14 { get; set; }
        public decimal? PD15 { get; set; }
        public decimal? PD16 { get; set; }
        public decimal? PD17 { get; set; }
        public decimal? PD18 { get; set; }
        public decimal? PD19 { get; set; }
        public decimal? PD20 { get; set; }
        public decimal? PD21 { get; set; }
        public decimal? PD22 { get; set; }
        public decimal? PD23 { get; set; }
        public decimal? PD24 { get; set; }
        public decimal? PD25 { get; set; }
        public decimal? PD26 { get; set; }
        public decimal? PD27 { get; set; }
        public decimal? PD28 { get; set; }
        public decimal? PD29 { get; set; }
        public decimal? PD30 { get; set; }
        public decimal? PD31 { get; set; }


    }
}
