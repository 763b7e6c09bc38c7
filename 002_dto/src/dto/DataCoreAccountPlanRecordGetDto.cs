/*
 * Result row for one account plan record in a given year and month, carrying the record's values
 * and its plan's code and name. Every member is non-nullable, so absent numbers read as 0.
 */
namespace dto
{
    public class DataCoreAccountPlanRecordGetDto
    {
        public long DATA_CORE_ACCOUNT_PLAN_RECORDS_ID { get; set; }
        public int DATE_YEAR { get; set; }
        public int DATE_MONTH { get; set; }
        public long ACCOUNT_PLAN_ID { get; set; }
        public int ORDER_NR { get; set; }
        public string CODE_F { get; set; }
        public decimal VAL { get; set; }
        public string NAME_F { get; set; }
        public int SIGN_F { get; set; }
        public decimal VAL_S { get; set; }
        public decimal VAL_WINNIEN { get; set; }
        public decimal VAL_MA { get; set; }
        public string ACCOUNT_PLAN_CODE_F { get; set; }
        public string ACCOUNT_PLAN_NAME_F { get; set; }
    }
}
