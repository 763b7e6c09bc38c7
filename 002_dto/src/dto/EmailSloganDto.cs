/*
 * Holds a slogan text keyed by id, with an optional, unchecked day number.
 */
namespace dto;

public class EmailSloganDto
{
    public long EmailSloganId { get; set; }

    public int? DayF { get; set; }

    public string? BodyF { get; set; }
}
