namespace dto;

/// <summary>
/// Pairs a year row id with an int year; no range is enforced, and both default to 0.
/// </summary>
public class DataYearDto
{
    public long DataYearsId { get; set; }
    public int DateYear { get; set; }
}
