/*
 * Row of three strings: account plan code, account plan name and data source type name.
 */
namespace dto
{
    public class DataCoreAccountPlanGetDto
    {
        public string ACCOUNT_PLAN_CODE_F { get; set; }
        public string ACCOUNT_PLAN_NAME_F { get; set; }
        public string DATA_SOURCE_TYPE_NAME_F { get; set; }
    }
}
