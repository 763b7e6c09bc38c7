/*
 * Holds a flat record of ten nullable strings, F1 to F10, followed by thirty nullable decimals,
 * F11 to F40, and has no behaviour of its own.
 */
namespace dto;

public class ApiDataDto
{
    /// <summary>
    /// Every member is nullable, so a new instance has all forty values null, and a null stays
    /// distinct from an empty string or a zero.
    /// </summary>
    public string? F1 { get; set; }
    public string? F2 { get; set; }
    public string? F3 { get; set; }
    public string? F4 { get; set; }
    public string? F5 { get; set; }
    public string? F6 { get; set; }
    public string? F7 { get; set; }
    public string? F8 { get; set; }
    public string? F9 { get; set; }
    public string? F10 { get; set; }
    /// <summary>
    /// The member type switches from string to decimal here, so code that walks the members by
    /// position must treat F11 onward as numbers.
    /// </summary>
    public decimal? F11 { get; set; }
    public decimal? F12 { get; set; }
    public decimal? F13 { get; set; }
    public decimal? F14 { get; set; }
    public decimal? F15 { get; set; }
    public decimal? F16 { get; set; }
    public decimal? F17 { get; set; }
    public decimal? F18 { get; set; }
    public decimal? F19 { get; set; }
    public decimal? F20 { get; set; }
    public decimal? F21 { get; set; }
    public decimal? F22 { get; set; }
    public decimal? F23 { get; set; }
    public decimal? F24 { get; set; }
    public decimal? F25 { get; set; }
    public decimal? F26 { get; set; }
    public decimal? F27 { get; set; }
    public decimal? F28 { get; set; }
    public decimal? F29 { get; set; }
    public decimal? F30 { get; set; }
    public decimal? F31 { get; set; }
    public decimal? F32 { get; set; }
    public decimal? F33 { get; set; }
    public decimal? F34 { get; set; }
    public decimal? F35 { get; set; }
    public decimal? F36 { get; set; }
    public decimal? F37 { get; set; }
    public decimal? F38 { get; set; }
    public decimal? F39 { get; set; }
    public decimal? F40 { get; set; }
}
