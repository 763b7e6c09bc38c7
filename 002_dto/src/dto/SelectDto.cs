namespace dto;

/// <summary>
/// Holds one branch with an optional group id and licence, two names, an address and a code.
/// </summary>
public class SelectDto
{
    public long BranchId { get; set; }
    public long? BranchGroupId { get; set; }
    public string? Licence { get; set; }
    public string NameF { get; set; }
    public string NameS { get; set; }
    public string Adress { get; set; }
    public string Code { get; set; }
}
