/*
 * Carries up to nine string parameters and two optional long parameters as one object; every
 * member starts null, even the strings not marked nullable.
 */
namespace dto;

public class FilterDto
{
    public string Param1 { get; set; }
    public string Param2 { get; set; }
    public string Param3 { get; set; }
    public string Param4 { get; set; }
    public string Param5 { get; set; }
    public string Param6 { get; set; }
    public string Param7 { get; set; }
    public string Param8 { get; set; }
    public string Param9 { get; set; }
    public long? ParamLong1 { get; set; }
    public long? ParamLong2 { get; set; }
}
