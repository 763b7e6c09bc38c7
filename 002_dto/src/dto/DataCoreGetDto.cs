/*
 * Result row for one data source type or type position, with ordering keys, labels and decimal
 * columns PY, PY4, PY12, PQ1 to PQ4 and PM1 to PM12. The decimals are non-nullable, so an absent
 * value becomes 0 and cannot be told apart from a real zero.
 */
namespace dto
{
    public class DataCoreGetDto
    {
        public long SORT_ID { get; set; }
        public long MAIN_ID { get; set; }
        public long DATA_SOURCE_TYPE_ID { get; set; }
        /// <summary>
        /// The position id is nullable while the type id is not, so a row can carry a type with no
        /// position id.
        /// </summary>
        public long? DATA_SOURCE_TYPE_POS_ID { get; set; }
        public string DATA_SOURCE_TYPE { get; set; }
        public string DATA_SOURCE_TYPE_NAME { get; set; }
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

        /// <summary>
        /// F_SEPARATOR is an int, not a bool, and F_ALLOW_EDIT can also be null.
        /// </summary>
        public int F_SEPARATOR { get; set; }
        public bool? F_ALLOW_EDIT { get; set; }


        public int? DATA_SOURCE_TYPE_SIGN_F { get; set; }
        public int? DATA_SOURCE_TYPE_POS_NR { get; set; }
        public int DATA_SOURCE_TYPE_NR { get; set; }
        public string DATA_SOURCE_TYPE_POS_CODE { get; set; }
    }
}
