namespace dto;

/// <summary>
/// Holds one tag with its id, two codes and three nullable flags, so a flag that is null stays
/// distinct from false.
/// </summary>
public class DataSourceTypePosTagsDto
{
    public long? DataSourceTypePosTagId { get; set; }
    public string? CodeS { get; set; }
    public string? NameF { get; set; }
    public bool? FBranch { get; set; }
    public bool? FCompany { get; set; }
    public bool? FDataSourceTypeOnly { get; set; }
}
