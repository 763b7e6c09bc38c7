/*
 * Holds an email body text with its type, a name, and a begin and an end point, each given as a
 * separate month number and day number.
 */
namespace dto;

public class EmailBodyDto
{
    public long EmailSchemaBodyId { get; set; }

    public long? EmailTypeId { get; set; }

    public string BodyF { get; set; }

    public string NameF { get; set; }

    /// <summary>
    /// Nothing here checks these numbers, so a month of 13 or day 31 in month 2 would be accepted.
    /// </summary>
    public int? DateBegMonth { get; set; }

    public int? DateBegDay { get; set; }

    public int? DateEndMonth { get; set; }

    public int? DateEndDay { get; set; }
}
