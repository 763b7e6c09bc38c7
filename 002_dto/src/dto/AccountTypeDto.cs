/*
 * Carries an account plan type's id with its optional name and code.
 */
namespace dto
{
    public class AccountTypeDto
    {
        public long AccountPlanTypeId { get; set; }
        public string? NameF { get; set; }
        public string? CodeF { get; set; }
    }
}
