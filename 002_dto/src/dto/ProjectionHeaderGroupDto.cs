/*
 * Describes a grouped projection header spanning a start year and month to an end year and month,
 * with a month count and an optional core year and month.
 */
namespace dto;

public class ProjectionHeaderGroupDto
{
    public long ProjectionHeaderGroupId { get; set; }
    public bool FKsg { get; set; }
    public DateTime? DateKsg { get; set; }
    public bool FArchive { get; set; }
    public bool FActive { get; set; }
    public string? Code { get; set; }
    public string? NameF { get; set; }
    public int? DateYearVer { get; set; }
    /// <summary>
    /// Nothing here keeps DateMonths in step with the start and end fields; each one is set on its
    /// own.
    /// </summary>
    public int DateStartYear { get; set; }
    public int DateStartYearMonth { get; set; }
    public int DateEndYear { get; set; }
    public int DateEndYearMonth { get; set; }
    public int DateMonths { get; set; }
    /// <summary>
    /// DateAdd is not nullable here, unlike in ProjectionHeaderDto, so an unset value reads as
    /// DateTime.MinValue rather than null.
    /// </summary>
    public DateTime DateAdd { get; set; }
    public long AddUsersId { get; set; }
    public string Descript { get; set; }

    public int? DateCoreYear { get; set; }
    public int? DateCoreYearMonth { get; set; }
}
