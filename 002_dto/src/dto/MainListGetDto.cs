namespace dto;

public class MainListGetDto
{
    /// <summary>
    /// The upper-case names are the JSON keys, so renaming a property breaks the wire format. The
    /// period fields below are nullable and may be missing for a row.
    /// </summary>
    public long MAIN_ID { get; set; }
    public int DATE_YEAR { get; set; }
    public int? DATE_YEAR_VER { get; set; }
    public string? NAME_F { get; set; }
    public bool? F_ACTIVE { get; set; }
    public DateTime? DATE_ADD { get; set; }

    //CORE-ов ПЕРИОД НАЧАЛО_ГОД
    public int? DATE_START_YEAR { get; set; }
    //CORE-ов ПЕРИОД НАЧАЛО_МЕСЯЦ
    public int? DATE_START_YEAR_MONTH { get; set; }
    //CORE-ов ПЕРИОД КОНЕЦ_ГОД
    public int? DATE_END_YEAR { get; set; }
    //CORE-ов ПЕРИОД КОНЕЦ_МЕСЯЦ
    public int? DATE_END_YEAR_MONTH { get; set; }
    //CORE-ов ВСЕГО В ПЕРИОДЕ МЕСЯЦЕВ
    public int? DATE_MONTHS { get; set; }
}
