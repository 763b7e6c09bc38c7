/*
 * Pairs a user id with a context string.
 */
namespace dto;

public class UserContextGetDto
{
    public long USERS_ID { get; set; }
    public string CONTEXT { get; set; }
}
