/*
 * Company group with an optional ExeRevision string and no validation attributes.
 */
namespace dto
{
    public class CompanyGroupDto1
    {
        public long CompanyGroupId { get; set; }
        public string? NameF { get; set; }
        public string? ExeRevision { get; set; }
    }
}
