/*
 * Empty class with no members, so it serializes to an empty object.
 */
namespace dto
{
    public class CompanyBranchHeaderGetDto
    {

    }
}
