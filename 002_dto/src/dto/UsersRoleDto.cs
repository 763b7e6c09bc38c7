/*
 * Names a user role by id, name and code.
 */
namespace dto;

public class UsersRoleDto
{
    public long UsersRoleId { get; set; }
    public string NameF { get; set; }
    public string Code { get; set; }
}
