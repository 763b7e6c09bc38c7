/*
 * Records one user log entry with two timestamps, the user's id, login and names, an optional
 * ConId, and description, status and context text.
 */
namespace dto;

public class UsersLogDto
{
    public long UsersLogId { get; set; }

    /// <summary>
    /// Both dates are non-nullable, so an unset one reads as DateTime.MinValue.
    /// </summary>
    public DateTime UserDate { get; set; }

    public DateTime SysDate { get; set; }

    public long UsersId { get; set; }

    public string Login { get; set; }

    public string NameF { get; set; }

    public string NameS { get; set; }

    public long? ConId { get; set; }

    public string Descrition { get; set; }

    public string Status { get; set; }

    public string Context { get; set; }
}
