/*
 * Names an email type by id, name and code; both strings start null.
 */
namespace dto;

public class EmailTypeDto
{
    public long EmailTypeId { get; set; }

    public string NameF { get; set; }
    public string CodeF { get; set; }
}
