/*
 * Describes a gate with app and job names, a description, two recount flags that default to false,
 * and an owning company id that defaults to 0.
 */
namespace dto;

public class GateDto
{
    public long GateId { get; set; }

    public string? AppName { get; set; }
    public string? JobType { get; set; }
    public string DescF { get; set; }
    public bool FRecountBudget { get; set; }
    public bool FRecountContainer { get; set; }

    public long CompanyId { get; set; }
}
