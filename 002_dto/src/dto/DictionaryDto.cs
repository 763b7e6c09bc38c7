/*
 * Pairs a nullable key with its display text.
 */
namespace dto;

public class DictionaryDto
{
    public long? Key { get; set; }
    public string? Value { get; set; }

    /// <summary>
    /// The text is Value alone, so a null Value yields null and Key never shows in it.
    /// </summary>
    public override string ToString()
    {
        return Value;
    }
}
