/*
 * Carries one account plan entry: CompanyId is a plain long that defaults to 0, while its own id,
 * parent id, year and strings may be null and both flags default to false.
 */
namespace dto
{
    public class AccountPlanDto
    {
        public long? AccountPlanId { get; set; }
        public long CompanyId { get; set; }
        public long? AccountPlanParentId { get; set; }
        public int? DateYear { get; set; }
        public string? CodeF { get; set; }
        public string? CodeS { get; set; }
        public string? NameF { get; set; }
        public string? NameS { get; set; }
        public bool FSum { get; set; }
        public bool FNomaping { get; set; }
    }
}
