/*
 * Exercises the report list, the monthly report and the JPK_KR page by rendering the app signed in
 * and reading the MudBlazor table markup. Small helpers turn the rendered table into header texts,
 * day numbers and decimals, and Stored computes the same figure straight from Store.JournalValues.
 * Most checks therefore compare a shown monthly target with the stored sum or with the sum of its
 * day columns. Other helpers open MudBlazor selects and the level menu and click their popover
 * items, waiting for each popover before clicking.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using Bunit;
using jalvibex.Client;
using Microsoft.AspNetCore.Components.Web;

namespace jalvibex.Tests;

/// <summary>The monthly report list, the monthly report with its day columns, and the JPK_KR page (journal plan header 1 and
/// JPK_KR run 11 over it hold daily values for 2026).</summary>
public class ReportTests : AppTest
{
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    IRenderedComponent<App> Report(string pCode, int pMonth, string pView = "rw1")
    {
        // Waits until the body has a row, so callers read a table whose rows have rendered.
        var app = SignedIn($"/report/id/1/code/{pCode}/view/{pView}/month/{pMonth}");
        app.WaitForAssertion(() => Assert.NotEmpty(Rows(app)), Wait);
        return app;
    }

    static List<IElement> Rows(IRenderedComponent<App> pApp) => pApp.FindAll(".mud-table-body tr.mud-table-row").ToList();
    static List<string> Heads(IRenderedComponent<App> pApp) => pApp.FindAll(".mud-table-head th").Select(e => e.TextContent.Trim()).ToList();
    /// <summary>
    /// Keeps only headers that begin with digits and a space and returns that leading number, so a
    /// header starting "5 " yields day 5, while columns such as the monthly target are skipped.
    /// </summary>
    static List<int> Days(IRenderedComponent<App> pApp) => Heads(pApp).Where(h => Regex.IsMatch(h, @"^\d+ ")).Select(h => int.Parse(h.Split(' ')[0])).ToList();
    /// <summary>
    /// Column indexes come from the header row, so this relies on every body row having one td per
    /// th.
    /// </summary>
    static string Text(IRenderedComponent<App> pApp, int pRow, int pColumn) => Rows(pApp)[pRow].QuerySelectorAll("td")[pColumn].TextContent.Trim();
    /// <summary>
    /// An empty cell counts as zero; other text is parsed in the current culture, with thousands
    /// separators and a sign allowed.
    /// </summary>
    static decimal Num(string pText) => pText == "" ? 0 : decimal.Parse(pText, NumberStyles.Number, CultureInfo.CurrentCulture);
    static decimal Pm(IRenderedComponent<App> pApp, int pRow) => Num(Text(pApp, pRow, Heads(pApp).IndexOf("Cel miesięczny")));

    static decimal DaySum(IRenderedComponent<App> pApp, int pRow)
    {
        var heads = Heads(pApp);
        return Enumerable.Range(0, heads.Count).Where(i => Regex.IsMatch(heads[i], @"^\d+ ")).Sum(i => Num(Text(pApp, pRow, i)));
    }

    /// <summary>
    /// Sums stored values for header 1 in the given month whose FDone, type, branch and day all
    /// match, giving the figure a cell should show; pDays lets a caller limit it to the current
    /// week.
    /// </summary>
    decimal Stored(int pMonth, int pFDone, long pType, IEnumerable<int> pDays, params long[] pBranches) => Store.JournalValues
        .Where(v => v.HeaderId == 1 && v.Date.Month == pMonth && v.FDone == pFDone && v.TypeId == pType && pBranches.Contains(v.BranchId) && pDays.Contains(v.Date.Day))
        .Sum(v => v.Value);

    static IEnumerable<int> Month(int pMonth) => Enumerable.Range(1, DateTime.DaysInMonth(2026, pMonth));

    // The days of the current week that fall in the current month, and a month's name in the month select.
    static List<int> Week()
    {
        // Steps back to Monday: DayOfWeek counts Sunday as 0, so a Sunday goes (0 + 6) % 7 = 6
        // days back and a Monday (1 + 6) % 7 = 0. The filter drops days outside the current month,
        // so on a Wednesday the 2nd the list is 1 to 6.
        var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        return Enumerable.Range(0, 7).Select(i => monday.AddDays(i)).Where(d => d.Month == DateTime.Today.Month).Select(d => d.Day).ToList();
    }

    static string Named(int pMonth)
    {
        // MonthNames is zero-based, so month 1 reads index 0; the first letter is raised to upper
        // case to match the item text in the month select.
        var name = CultureInfo.GetCultureInfo("pl-PL").DateTimeFormat.MonthNames[pMonth - 1];
        return char.ToUpper(name[0]) + name[1..];
    }

    // Clicks with the browser's click count; finding and clicking on the renderer's thread, so no render in between replaces the handler.
    static void Click(IRenderedComponent<App> pApp, Func<IElement> pFind, long pDetail = 0) =>
        pApp.InvokeAsync(() => pFind().Click(new MouseEventArgs { Detail = pDetail })).GetAwaiter().GetResult();

    static void Choose(IRenderedComponent<App> pApp, string pLabel, string pItem)
    {
        // Last picks the final select with the matching label when several share it, and the item
        // is awaited in the open popover before it is clicked, because the list renders only after
        // the select opens.
        Click(pApp, () => pApp.FindAll(".mud-select").Last(e => e.QuerySelector("label")?.TextContent == pLabel));
        pApp.WaitForAssertion(() => Assert.Contains(pApp.FindAll(".mud-popover-open .mud-list-item"), e => e.TextContent.Trim() == pItem), Wait);
        Click(pApp, () => pApp.FindAll(".mud-popover-open .mud-list-item").First(e => e.TextContent.Trim() == pItem));
    }

    static void Level(IRenderedComponent<App> pApp, string pName)
    {
        Click(pApp, () => pApp.Find(".mud-menu-activator"));
        pApp.WaitForAssertion(() => Assert.Contains(pApp.FindAll(".mud-popover-open p"), e => e.TextContent.Trim() == pName), Wait);
        Click(pApp, () => pApp.FindAll(".mud-popover-open p").First(e => e.TextContent.Trim() == pName));
    }

    [Fact]
    public void Report_list_filters_by_active_and_year_and_opens_a_report()
    {
        var app = SignedIn("/reports");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Plan dzienny 2026" }, Rows(app).Select(r => r.Children[2].TextContent)), Wait);

        // Unchecking the toolbar checkbox adds the inactive report; it is checked again so the
        // year filter below runs over active reports only.
        app.Find(".mud-toolbar input[type=checkbox]").Change(false);
        app.WaitForAssertion(() => Assert.Equal(new[] { "Plan dzienny 2026", "Plan dzienny 2026 - korekta" }, Rows(app).Select(r => r.Children[2].TextContent)), Wait);
        app.Find(".mud-toolbar input[type=checkbox]").Change(true);

        Choose(app, "Rok", "2025");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Plan dzienny 2025" }, Rows(app).Select(r => r.Children[2].TextContent)), Wait);
        Rows(app)[0].Children[2].Click();
        app.WaitForAssertion(() => Assert.EndsWith($"/report/id/3/code/g_3/view/rw1/month/{DateTime.Now.Month}", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Contains("PLAN DZIENNY 2025 - GRUPA KAPITAŁOWA", app.Markup), Wait);
    }

    [Fact]
    public void Branch_report_shows_titled_days_of_the_month_pairs_that_add_up_its_chart_and_the_name_dialog()
    {
        var app = Report("g_1_c_1_b_1", 2);
        app.WaitForAssertion(() => Assert.Contains("PLAN DZIENNY 2026 - ODDZIAŁ WARSZAWA", app.Markup), Wait);
        Assert.Equal(Enumerable.Range(1, 28), Days(app));
        Assert.Contains("Cel miesięczny", Heads(app));
        Assert.Equal(new[] { "Utarg dzienny", "Utarg dzienny", "Zakupy dzienne", "Zakupy dzienne", "Liczba klientów", "Liczba klientów" }, Rows(app).Select(r => r.Children[0].TextContent));
        Assert.Equal(new[] { "Wykonanie", "Plan" }, Rows(app).Take(2).Select(r => r.Children[1].TextContent));
        // Rows come in pairs, FDone 1 then 2, with types 1, 1, 2, 2, 3, 3: row 3 gives 1 + 3 % 2 =
        // 2 and 1 + 3 / 2 = 2, the second row of type 2. Each row's target must equal both its day
        // columns and the stored month for branch 1.
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(DaySum(app, i), Pm(app, i));
            Assert.Equal(Stored(2, 1 + i % 2, 1 + i / 2, Month(2), 1), Pm(app, i));
        }

        Assert.NotNull(app.Find(".mud-switch input").GetAttribute("checked"));
        // A single click on a cell of row 2, the first row of type 2, charts that row.
        Click(app, () => Rows(app)[2].Children[3], 1);
        app.WaitForAssertion(() => Assert.Equal("Zakupy dzienne", app.Find(".apexcharts-title").TextContent), Wait);
        // The chart exposes one table per series; index 4 is day 5, checked against stored FDone 1
        // for one series and FDone 2 for the other.
        var points = app.FindAll("table[data-series=Wykonanie] td").Select(e => Num(e.TextContent)).ToList();
        Assert.Equal(28, points.Count);
        Assert.Equal(Stored(2, 1, 2, new[] { 5 }, 1), points[4]);
        Assert.Equal(Stored(2, 2, 2, new[] { 5 }, 1), Num(app.FindAll("table[data-series=Prognoza] td")[4].TextContent));

        // A double click: the name cell records its column, then the row's second click opens the dialog.
        Click(app, () => Rows(app)[0].QuerySelector("td div")!, 1);
        Click(app, () => Rows(app)[0].Children[0], 2);
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll(".mud-dialog")), Wait);
    }

    [Fact]
    public void Group_report_sums_every_branch_and_the_level_tree_narrows_it_to_a_company()
    {
        var app = Report("g_1", 3);
        // The group code sums branches 1, 2 and 3; row 5 is the second row of the third pair,
        // FDone 2 and type 3.
        Assert.Equal(Stored(3, 1, 1, Month(3), 1, 2, 3), Pm(app, 0));
        Assert.Equal(Stored(3, 2, 3, Month(3), 1, 2, 3), Pm(app, 5));

        Level(app, "Alfa Handel Sp. z o.o.");
        // Picking a company in the level menu changes the route code, and the target then covers
        // branches 1 and 2 only.
        app.WaitForAssertion(() => Assert.EndsWith("/report/id/1/code/g_1_c_1/view/rw1/month/3", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Equal(Stored(3, 1, 1, Month(3), 1, 2), Pm(app, 0)), Wait);
    }

    [Fact]
    public void Jpk_kr_page_opens_the_run_on_this_week_and_changes_level_and_month_in_place()
    {
        // other is the next month with wrap-around: 12 % 12 + 1 = 1 and 3 % 12 + 1 = 4.
        int month = DateTime.Today.Month, other = month % 12 + 1;
        var app = SignedIn("/app/datacorejpkkr/id/11/code/g_1");
        // The group code given in the route is replaced by one built on run 11, and the page
        // starts on this month's days of the current week.
        app.WaitForAssertion(() => Assert.EndsWith("/app/datacorejpkkr/id/11/code/g_11", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Equal(Stored(month, 1, 1, Week(), 1, 2, 3), Pm(app, 0)), Wait);
        Assert.Equal(Week(), Days(app));
        Assert.Contains("DANE Z JPK_KR 2026 - GRUPA KAPITAŁOWA", app.Markup);

        Level(app, "Oddział Gdańsk");
        app.WaitForAssertion(() => Assert.EndsWith("/app/datacorejpkkr/id/11/code/g_11_c_2_b_3", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Equal(Stored(month, 1, 1, Week(), 3), Pm(app, 0)), Wait);

        Choose(app, "Miesiąc", Named(other));
        app.WaitForAssertion(() => Assert.Equal(Month(other), Days(app)), Wait);
        app.WaitForAssertion(() => Assert.Equal(Stored(other, 1, 1, Month(other), 3), Pm(app, 0)), Wait);
        // A month change here leaves the route as it was, unlike the report page, which rewrites
        // its month.
        Assert.EndsWith("/app/datacorejpkkr/id/11/code/g_11_c_2_b_3", Navigation.Uri);
    }

    [Fact]
    public void Jpk_kr_roots_keep_the_page_and_a_values_company_shows_its_figures()
    {
        var app = SignedIn("/app/datacorejpkkr/id/11/code/g_11");
        app.WaitForAssertion(() => Assert.Equal(Stored(DateTime.Today.Month, 1, 1, Week(), 1, 2, 3), Pm(app, 0)), Wait);
        Level(app, "Wartości z JPK_KR");
        Assert.EndsWith("/app/datacorejpkkr/id/11/code/g_11", Navigation.Uri);
        // the menu stays open: its first "Alfa Handel" is the company under "Wartości z JPK_KR"
        Click(app, () => app.FindAll(".mud-popover-open p").First(e => e.TextContent.Trim() == "Alfa Handel Sp. z o.o."));
        app.WaitForAssertion(() => Assert.EndsWith("/app/datacorejpkkr/id/11/code/g_11_c_1", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Equal(Stored(DateTime.Today.Month, 1, 1, Week(), 1, 2), Pm(app, 0)), Wait);
    }

    [Fact]
    public void Current_week_view_keeps_only_this_weeks_days_of_the_current_month()
    {
        var today = DateTime.Today;
        var week = Week();
        int other = today.Month % 12 + 1;
        var app = Report("g_1_c_1_b_1", other, "rw2");
        Assert.Equal(Month(other), Days(app));
        Assert.Equal(Stored(other, 1, 1, Month(other), 1), Pm(app, 0));

        Choose(app, "Miesiąc", Named(today.Month));
        // Choosing the current month rewrites the month in the route and narrows the columns to
        // this week's days within it.
        app.WaitForAssertion(() => Assert.EndsWith($"/view/rw2/month/{today.Month}", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Equal(week, Days(app)), Wait);
        app.WaitForAssertion(() => Assert.Equal(Stored(today.Month, 1, 1, week, 1), Pm(app, 0)), Wait);
        Assert.Equal(DaySum(app, 0), Pm(app, 0));
    }

    [Fact]
    public void Grouping_container_and_layer_choices_change_the_rows()
    {
        var app = Report("g_1_c_1", 4);
        Choose(app, "Grupowanie", "Kontenery + elementy");
        app.WaitForAssertion(() => Assert.Equal(12, Rows(app).Count), Wait);
        Assert.Equal(new[] { "Utarg dzienny", "Utarg gotówkowy", "Utarg kartą", "Zakupy dzienne", "Zakupy towarów", "Liczba klientów" },
            Rows(app).Where((r, i) => i % 2 == 0).Select(r => r.Children[0].TextContent));
        // The first container's target equals the sum of its two element rows at indexes 2 and 4.
        Assert.Equal(Pm(app, 0), Pm(app, 2) + Pm(app, 4));

        Choose(app, "Kontener", "Zakupy");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Zakupy dzienne", "Zakupy dzienne", "Zakupy towarów", "Zakupy towarów" }, Rows(app).Select(r => r.Children[0].TextContent)), Wait);
        Assert.Equal(Stored(4, 2, 2, Month(4), 1, 2), Pm(app, 1));

        Choose(app, "Warstwy", "Wykonanie");
        // The layer choice hides the second row of each pair by class, while the rows stay in the
        // markup.
        app.WaitForAssertion(() => Assert.Equal(new[] { false, true, false, true }, Rows(app).Select(r => r.ClassList.Contains("custom-data-grid-row-hidden"))), Wait);
    }
}
