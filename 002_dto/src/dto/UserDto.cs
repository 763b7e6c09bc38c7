/*
 * Holds a user's names, login, context, email, password and salt strings, photo bytes and an int
 * active flag.
 */
namespace dto;

public class UserDto
{
    public long UsersId { get; set; }
    public string NameF { get; set; }

    public string NameS { get; set; }

    public string Login { get; set; }

    public string Context { get; set; }

    public string Password { get; set; }

    public byte[] Photo { get; set; }

    /// <summary>
    /// FActive is an int?, so it can be null or any integer, not only 0 and 1.
    /// </summary>
    public int? FActive { get; set; }

    public string PasswordSalt { get; set; }

    public string Email { get; set; }
}
