/*
 * Describes one grid filter: a text value and a separate bool value, its kind, a visibility flag,
 * a list of key and text choices, and one extra DictionaryDto kept for binding.
 */
namespace dto;
public class DataGridFilter
{
    public string? Title { get; set; }
    public string? Code { get; set; }
    public string? Value { get; set; }
    public bool ValueBool { get; set; }
    public bool IsVisible { get; set; }
    public enumFilterType Type { get; set; }

    /// <summary>
    /// Both members start non-null, so callers can add to Dictionary or read DictionaryBindValue
    /// without a null check; the bound DictionaryDto begins with null Key and Value.
    /// </summary>
    public List<DictionaryDto> Dictionary { get; set; } = new List<DictionaryDto>();
    public DictionaryDto DictionaryBindValue { get; set; } = new DictionaryDto();
}

/// <summary>
/// Members without an explicit value count up from 0, so eText is 0 and fSelectInt is 10; a filter
/// whose Type is never set reads as eText.
/// </summary>
public enum enumFilterType
{
    eText,
    eCheckbox,
    eSelect,
    eTextContains,
    eParam2,
    eBig,
    eEqualsNumeric,
    eGreaterOrEqualNumeric,
    eRangeLong,
    eList,
    fSelectInt,
    // Other spellings of the checkbox kind, as the pages write it.
    Bool = eCheckbox,
    /// <summary>
    /// Because these aliases share the value 1, parsing any of these names gives eCheckbox, but
    /// ToString on that value may print any of the five names.
    /// </summary>
    boolean = eCheckbox,
    eBool = eCheckbox,
    /// <summary>
    /// A member added below this one without an explicit value would take 2, the same value as
    /// eSelect.
    /// </summary>
    fCheckBox = eCheckbox
}
