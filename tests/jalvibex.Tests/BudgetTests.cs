/*
 * Budget pages are tested end to end: each test signs in through the client, drives the budget
 * list, annual and periodic reports, the ledger page and the test page with bUnit clicks on
 * MudBlazor markup, and compares the figures shown with sums taken directly from the server's
 * Store (JpkRecords, ProjectionForecasts). Row and Cell find grid rows by the text of their first
 * two cells, Choose works a select by its label, and Revenue gives the expected revenue actuals.
 * The last three tests skip the UI and post FilterDto filters to the budget endpoints through
 * Report and Annual, checking how figures add up across levels, quarters, layers and years. Almost
 * every UI step sits inside WaitForAssertion, because the client loads its data over HTTP and the
 * markup changes only after later renders.
 */
using System.Net.Http.Json;
using AngleSharp.Dom;
using Bunit;
using dto;
using jalvibex.Client;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace jalvibex.Tests;

/// <summary>
/// Store is the same singleton the server's handlers read, so a sum taken from it is the figure the
/// page should show; each test gets a fresh server, so no test sees another test's changes.
/// </summary>
public class BudgetTests : AppTest
{
    /// <summary>
    /// Upper bound for each WaitForAssertion here; a step that throws is retried as the markup
    /// changes until this runs out.
    /// </summary>
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    // The grid row with this name and layer, and the text of one of its cells.
    static IElement Row(IRenderedComponent<App> pApp, string pName, string pLayer) =>
        pApp.FindAll(".mud-table-body tr").First(r => r.QuerySelectorAll("td").Select(c => c.TextContent.Trim()).Take(2).SequenceEqual(new[] { pName, pLayer }));

    /// <summary>
    /// pIndex counts every td of the row from 0, with the name at 0 and the layer at 1, so index 3
    /// is the second cell after them. Row uses First, so it throws while no matching row has
    /// rendered, which makes the surrounding wait try again.
    /// </summary>
    static string Cell(IRenderedComponent<App> pApp, string pName, string pLayer, int pIndex) => Row(pApp, pName, pLayer).QuerySelectorAll("td")[pIndex].TextContent.Trim();

    // A double click: the cell's own click picks the column, then the row's click with the click count 2 (bUnit does not bubble it).
    static void DoubleClick(IRenderedComponent<App> pApp, string pName, string pLayer, int pIndex) => pApp.WaitForAssertion(() =>
    {
        // Both cells are looked up again on each click, so the second click acts on the current
        // markup even if the first click re-rendered the table; both clicks are retried together.
        Row(pApp, pName, pLayer).QuerySelectorAll("td")[pIndex].QuerySelector("div")!.Click();
        Row(pApp, pName, pLayer).Click(new MouseEventArgs { Detail = 2 });
    }, Wait);

    /// <summary>
    /// pSelect only has to appear somewhere in a select control's text (its label or current
    /// value), and the first such control is opened; pItem must equal the trimmed text of an item
    /// in the open popover.
    /// </summary>
    static void Choose(IRenderedComponent<App> pApp, string pSelect, string pItem)
    {
        pApp.WaitForAssertion(() => pApp.FindAll(".mud-input-control.mud-select").First(e => e.TextContent.Contains(pSelect)).Click(), Wait);
        pApp.WaitForAssertion(() => pApp.FindAll(".mud-popover-open .mud-list-item").First(e => e.TextContent.Trim() == pItem).Click(), Wait);
    }

    // Revenue actuals (credit less debit of the 70x accounts) of a year over branches, from the stand-in's JPK_KR postings.
    decimal Revenue(int pYear, params long[] pBranches) => Store.JpkRecords
        .Where(r => r.R.DATE_YEAR == pYear && pBranches.Contains(r.BranchId) && r.R.ACCOUNT_PLAN_CODE_F.StartsWith("70")).Sum(r => r.R.VAL_MA - r.R.VAL_WINNIEN);

    /// <summary>
    /// The five arguments fill Param1 to Param5 of FilterDto in order (tree code, then the page's
    /// further options); the response status is not checked and the body is read as a JSON array of
    /// T.
    /// </summary>
    async Task<List<T>> Report<T>(string pUri, string pCode, string pGrouping = "True", string pContainer = "0", string pView = "W1", string pLayers = "L1") =>
        (await (await Http.PostAsJsonAsync(pUri, new FilterDto { Param1 = pCode, Param2 = pGrouping, Param3 = pContainer, Param4 = pView, Param5 = pLayers }))
            .Content.ReadFromJsonAsync<List<T>>())!;

    /// <summary>
    /// Annual-report rows for a tree code, using the same defaults as Report unless a test
    /// overrides them.
    /// </summary>
    Task<List<ProjectionDataCoreGetDto>> Annual(string pCode, string pGrouping = "True", string pContainer = "0", string pView = "W1", string pLayers = "L1") =>
        Report<ProjectionDataCoreGetDto>("api/budget/projectiondatacorelist", pCode, pGrouping, pContainer, pView, pLayers);

    /// <summary>
    /// Budget list: the year select filters the headers, the toolbar checkbox brings back or hides
    /// the "korekta Warszawa" header, and clicking a header opens its annual report under its id
    /// and tree code (50 and g_50 for Budżet 2025).
    /// </summary>
    [Fact]
    public void Budget_list_shows_the_reports_of_the_chosen_year_and_activity_and_opens_one()
    {
        var app = SignedIn("/frmBudgetMainList");
        app.WaitForAssertion(() => Assert.Contains("Wykonanie poprzedni rok", app.Markup), Wait);
        Assert.Contains("Plany budżetowe", app.Markup);
        Assert.Contains("Dane z JPK_KR", app.Markup);
        Choose(app, "Rok", "2026");
        app.WaitForAssertion(() => Assert.Contains("Budżet 2026", app.Markup), Wait);
        // These checks do not wait: the 2026 header in the markup shows the list has already been
        // reloaded for that year.
        Assert.DoesNotContain("korekta Warszawa", app.Markup);
        Assert.DoesNotContain("Budżet 2025", app.Markup);
        // Change runs inside InvokeAsync on the renderer's dispatcher, and GetResult brings any
        // exception back to the test thread; Single throws until exactly one toolbar checkbox
        // exists, so the wait retries until then.
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-toolbar input[type=checkbox]").Single().Change(false)).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Budżet 2026 - korekta Warszawa", app.Markup), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-toolbar input[type=checkbox]").Single().Change(true)).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.DoesNotContain("korekta Warszawa", app.Markup), Wait);
        Choose(app, "Rok", "2025");
        app.WaitForAssertion(() => Assert.Contains("Budżet 2025", app.Markup), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-table-body td").First(e => e.TextContent == "Budżet 2025").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.EndsWith("/app/roczne/id/50/code/g_50", Navigation.Uri), Wait);
    }

    /// <summary>
    /// With the route parameter 1, clicking the 2026 header opens the projection edit page for
    /// header 51 instead of the annual report.
    /// </summary>
    [Fact]
    public void Budget_run_from_the_list_shows_its_header_and_a_branchs_plan()
    {
        var app = SignedIn("/frmBudgetMainList/1");
        app.WaitForAssertion(() => Assert.Contains("Budżet 2025", app.Markup), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-table-body td").First(e => e.TextContent == "Budżet 2026").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Sprawozdanie budżetowe: Budżet 2026 wersja 1", app.Find(".mud-breadcrumbs").TextContent), Wait);
        // The checked state of the page's three checkboxes, in markup order.
        Assert.Equal(new[] { true, false, true }, app.FindAll(".mud-checkbox input").Select(e => e.HasAttribute("checked")));
        Assert.EndsWith("/frmProjectionEdit/51", Navigation.Uri);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Oddział Warszawa").Click()).GetAwaiter().GetResult(), Wait);
        // Expected plan of Warsaw's "Sprzedaż usług": all monthly values M of header 51's
        // forecasts for the branch 1 element with code PRZ_USL; it is compared with the row's
        // third cell, formatted N0.
        var plan = Store.ProjectionForecasts.Where(f => f.H == 51 && Store.DataSourceTypePos.Any(p => p.DataSourceTypePosId == f.P && p.BranchId == 1 && p.Code == "PRZ_USL")).Sum(f => f.M.Sum());
        app.WaitForAssertion(() => Assert.Equal(plan.ToString("N0"), app.FindAll(".mud-table-body tr").First(r => r.TextContent.StartsWith("Sprzedaż usług")).QuerySelectorAll("td")[2].TextContent), Wait);
        // This plan grid shows no actuals layer.
        Assert.DoesNotContain("Wykonanie", app.Find(".mud-table-body").TextContent);
    }

    /// <summary>
    /// Company report g_51_c_1: actuals cover branches 1 and 2, and element rows stay hidden until
    /// the grouping shows containers with elements.
    /// </summary>
    [Fact]
    public void Annual_report_of_a_company_sums_its_branches_and_shows_elements_when_chosen()
    {
        var app = SignedIn("/app/roczne/id/51/code/g_51_c_1");
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 1, 2).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 3)), Wait);
        // Forecast of container type 2 ("Koszty bezpośrednie") over branch ids up to 2, the
        // branches of company 1 in this data.
        var forecast = Store.ProjectionForecasts.Where(f => f.H == 51 && Store.DataSourceTypePos.Any(p => p.DataSourceTypePosId == f.P && p.DataSourceTypeId == 2 && p.BranchId <= 2)).Sum(f => f.M.Sum());
        Assert.Equal(forecast.ToString("N0"), Cell(app, "Koszty bezpośrednie", "Prognoza", 3));
        Assert.DoesNotContain("Sprzedaż usług", app.Markup);
        Choose(app, "Grupowanie", "Kontenery + elementy");
        app.WaitForAssertion(() => Assert.Contains("Sprzedaż usług", app.Markup), Wait);
        Assert.Contains("ALFA HANDEL SP. Z O.O.", app.Markup);
    }

    /// <summary>
    /// At branch level, a single click (Detail 1) on a row draws its chart; the chart's Wykonanie
    /// series holds the January actuals even though the clicked row is the "Poprzednio" layer.
    /// </summary>
    [Fact]
    public void Annual_report_of_a_branch_draws_the_chart_of_a_clicked_row()
    {
        var app = SignedIn("/app/roczne/id/51/code/g_51_c_1_b_1");
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 1).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 3)), Wait);
        var january = Store.JpkRecords.Where(r => r.BranchId == 1 && r.R.DATE_YEAR == 2026 && r.R.DATE_MONTH == 1 && r.R.ACCOUNT_PLAN_CODE_F.StartsWith("70")).Sum(r => r.R.VAL_MA - r.R.VAL_WINNIEN);
        app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, "Przychody ze sprzedaży", "Poprzednio").Click(new MouseEventArgs { Detail = 1 })).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains(january.ToString("N0"), app.Find("table[data-series=Wykonanie]").TextContent), Wait);
        Assert.Contains("Przychody ze sprzedaży", app.Find(".apexcharts-title").TextContent);
        // The chart switch starts checked.
        Assert.True(app.Find(".mud-switch input").HasAttribute("checked"));
    }

    /// <summary>
    /// Periodic report: the tab and row open group 1's report, and once expanded the cell at index
    /// 3 holds revenue actuals of both 2025 and 2026 over branches 1 to 3.
    /// </summary>
    [Fact]
    public void Periodic_report_spans_its_months_with_each_years_figures()
    {
        var app = SignedIn("/frmBudgetMainList");
        // Waiting for the year select first means the list page has rendered before its tab is
        // clicked.
        app.WaitForAssertion(() => Assert.Contains(app.FindAll(".mud-input-control.mud-select"), e => e.TextContent.Contains("Rok")), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Sprawozdania okresowe").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-table-body td").First(e => e.TextContent == "Okres 2025-2026").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("OKRES 2025-2026 - GRUPA KAPITAŁOWA", app.Markup), Wait);
        Assert.EndsWith("/app/group/id/1/code/g_1", Navigation.Uri);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.Find(".mud-table-row-expander").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal((Revenue(2025, 1, 2, 3) + Revenue(2026, 1, 2, 3)).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 3)), Wait);
    }

    /// <summary>
    /// A double click on the name cell (index 0) of a container row opens its description dialog,
    /// and the app bar title keeps the report's title.
    /// </summary>
    [Fact]
    public void Double_click_on_a_name_shows_the_container_description_and_the_page_keeps_its_title()
    {
        var app = SignedIn("/app/roczne/id/51/code/g_51");
        app.WaitForAssertion(() => Assert.StartsWith("BUDŻET 2026 - ", app.Find(".app-bar-text").TextContent), Wait);
        DoubleClick(app, "Koszty bezpośrednie", "Prognoza", 0);
        app.WaitForAssertion(() => Assert.Contains("kontener typu koszty. Elementy: Wynagrodzenia.", app.Find(".mud-dialog").TextContent), Wait);
        Assert.Contains("Koszty bezpośrednie", app.Find(".mud-dialog-title").TextContent);
        Assert.StartsWith("BUDŻET 2026 - ", app.Find(".app-bar-text").TextContent);
    }

    /// <summary>
    /// The periodic report's March 2026 column at branch 1 shows the 70x postings net (Ma less
    /// Winien), and a double click on it lists them with their Ma and Winien totals.
    /// </summary>
    [Fact]
    public void Periodic_report_month_double_click_at_branch_level_lists_the_postings()
    {
        var app = SignedIn("/app/group/id/1/code/g_1_c_1_b_1");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.Find(".mud-table-row-expander").Click()).GetAwaiter().GetResult(), Wait);
        var march = Store.JpkRecords.Where(r => r.BranchId == 1 && r.R.DATE_YEAR == 2026 && r.R.DATE_MONTH == 3 && r.R.ACCOUNT_PLAN_CODE_F.StartsWith("70")).Select(r => r.R).ToList();
        // The column is found by its header text, so the test follows the grid's column layout;
        // header and body cells are taken to line up one to one.
        int column = app.FindAll(".mud-table-head th").Select(e => e.TextContent.Trim()).ToList().IndexOf("Mar 26");
        app.WaitForAssertion(() => Assert.Equal((march.Sum(r => r.VAL_MA) - march.Sum(r => r.VAL_WINNIEN)).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", column)), Wait);
        DoubleClick(app, "Przychody ze sprzedaży", "Wykonanie", column);
        app.WaitForAssertion(() => Assert.Contains($"Ma {march.Sum(r => r.VAL_MA):#,##0.00}", app.Find(".mud-dialog").TextContent), Wait);
        Assert.Contains($"Winien {march.Sum(r => r.VAL_WINNIEN):#,##0.00}", app.Find(".mud-dialog").TextContent);
    }

    /// <summary>
    /// At branch 2, cell index 18 of the annual report holds March; its double click lists the
    /// three March postings and the dialog's CSV button downloads them.
    /// </summary>
    [Fact]
    public void Double_click_on_a_month_of_a_branch_lists_its_postings_and_downloads_them()
    {
        string csv = "";
        // The matcher reads the DotNetStreamReference's stream (the second argument) into csv as a
        // side effect; a concatenated string is never null, so every downloadFileFromStream call
        // matches.
        JSInterop.SetupVoid(i => i.Identifier == "downloadFileFromStream" && (csv += new StreamReader(((DotNetStreamReference)i.Arguments[1]!).Stream).ReadToEnd()) != null).SetVoidResult();
        var app = SignedIn("/app/roczne/id/51/code/g_51_c_1_b_2");
        var march = Store.JpkRecords.Where(r => r.BranchId == 2 && r.R.DATE_YEAR == 2026 && r.R.DATE_MONTH == 3 && r.R.ACCOUNT_PLAN_CODE_F.StartsWith("70")).Select(r => r.R).ToList();
        app.WaitForAssertion(() => Assert.Equal((march.Sum(r => r.VAL_MA) - march.Sum(r => r.VAL_WINNIEN)).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 18)), Wait);
        DoubleClick(app, "Przychody ze sprzedaży", "Wykonanie", 18);
        app.WaitForAssertion(() => Assert.Contains("KS/03/2026/2", app.Find(".mud-dialog").TextContent), Wait);
        var dialog = app.Find(".mud-dialog").TextContent;
        Assert.Contains($"Winien {march.Sum(r => r.VAL_WINNIEN):#,##0.00}", dialog);
        Assert.Contains($"Ma {march.Sum(r => r.VAL_MA):#,##0.00}", dialog);
        // Three postings give a CSV of four lines, one more than the postings.
        Assert.Equal(3, march.Count);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-dialog button").First(e => e.TextContent.Contains("Plik CSV")).Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal("DataCoreAccountPlanRecord.csv", JSInterop.Invocations["downloadFileFromStream"].Single().Arguments[0]), Wait);
        Assert.Equal(4, csv.Trim().Split('\n').Length);
        // Fields are separated by semicolons and amounts use a decimal point.
        Assert.Contains("702-01;Przychody ze sprzedaży usług;RU/03/2026/2;0.00;", csv);
    }

    /// <summary>
    /// Turning the chart switch off carries over to the projection frame page opened afterwards in
    /// the same app: it shows "Pokaż wykres" and no chart. Cell index 16, two columns left of March
    /// in the previous test, opens the direct costs' postings.
    /// </summary>
    [Fact]
    public void Annual_report_in_the_frame_keeps_the_chart_choice_and_opens_the_postings()
    {
        var app = SignedIn("/app/roczne/id/51/code/g_51");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.Find(".mud-switch input").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".apexcharts-stub")), Wait);
        Navigation.NavigateTo("/frmProjectionDataCoreEdit/51");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Oddział Kraków").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 2).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 3)), Wait);
        Assert.Contains("Pokaż wykres", app.Markup);
        Assert.Empty(app.FindAll(".apexcharts-stub"));
        DoubleClick(app, "Koszty bezpośrednie", "Wykonanie", 16);
        app.WaitForAssertion(() => Assert.Contains("LP/01/2026/2", app.Find(".mud-dialog").TextContent), Wait);
    }

    /// <summary>
    /// Ledger page for run 7: the JPK_KR tab lists accounts with their container and element
    /// mapping, its checkbox narrows the list (402-01 stays, 701-01 goes), and the actuals tabs
    /// show revenue of 2025 and 2026 over branches 1 to 3 in cell index 2, whose layer cell is
    /// empty.
    /// </summary>
    [Fact]
    public void Ledger_page_lists_the_accounts_with_their_filter_and_the_actuals_of_both_years()
    {
        // the JPK_KR row the budget list's click leaves for the page
        Services.GetRequiredService<jalvibex.Client.FrameWork.gfBase>()._myGlobalObject = new MainListGetDto { MAIN_ID = 7, DATE_YEAR = 2026 };
        var app = SignedIn("/frmDataCoreEdit/7");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Wartości z JPK_KR").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Przychody ze sprzedaży - Sprzedaż usług", app.Markup), Wait);
        Assert.Contains("130-01", app.Markup);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.Find(".mud-checkbox input").Change(true)).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("402-01", app.Markup), Wait);
        Assert.DoesNotContain("701-01", app.Markup);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Wykonanie poprzedni rok").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal(Revenue(2025, 1, 2, 3).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "", 2)), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Wykonanie").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 1, 2, 3).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "", 2)), Wait);
    }

    /// <summary>
    /// The "Wykonanie" tab of the list holds no budget headers; its 2026 row opens the ledger page
    /// for id 11 with the JPK_KR tab.
    /// </summary>
    [Fact]
    public void Actuals_row_of_the_budget_list_opens_the_ledger_page_with_its_tree()
    {
        var app = SignedIn("/frmBudgetMainList");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Wykonanie").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.DoesNotContain("Budżet", app.Find(".mud-table-body").TextContent), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-table-body td").First(e => e.TextContent == "2026").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.EndsWith("/frmDataCoreEdit/11", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Contains(app.FindAll("p"), e => e.TextContent == "Wartości z JPK_KR"), Wait);
    }

    /// <summary>
    /// On the ledger page, single clicks on rows neither draw a chart nor change the grid's
    /// figures.
    /// </summary>
    [Fact]
    public void Actuals_row_click_on_the_ledger_page_draws_no_chart_and_keeps_the_grid()
    {
        Services.GetRequiredService<jalvibex.Client.FrameWork.gfBase>()._myGlobalObject = new MainListGetDto { MAIN_ID = 7, DATE_YEAR = 2026 };
        var app = SignedIn("/frmDataCoreEdit/7");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Wykonanie").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 1, 2, 3).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "", 2)), Wait);
        // No waiting here: the previous step already waited for the grid with both rows.
        foreach (var name in new[] { "Przychody ze sprzedaży", "Koszty bezpośrednie" })
            app.InvokeAsync(() => Row(app, name, "").Click(new MouseEventArgs { Detail = 1 })).GetAwaiter().GetResult();
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 1, 2, 3).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "", 2)), Wait);
        Assert.Empty(app.FindAll(".apexcharts-stub"));
    }

    /// <summary>
    /// Test page for header 51: the Prognoza chart series is labelled by month names, and with
    /// element grouping the single checkbox unchecked shows element rows while checked keeps only
    /// containers.
    /// </summary>
    [Fact]
    public void Test_page_shows_its_chart_and_a_grid_whose_checkbox_keeps_containers_only()
    {
        var app = SignedIn("/test/51");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("p").First(e => e.TextContent == "Oddział Kraków").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Styczeń", app.Find("table[data-series=Prognoza]").TextContent), Wait);
        Choose(app, "Grupowanie", "Z elementami budżetowymi");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-checkbox input").Single().Change(false)).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Sprzedaż usług", app.Markup), Wait);
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-checkbox input").Single().Change(true)).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => { Assert.DoesNotContain("Sprzedaż usług", app.Markup); Assert.Contains("Przychody ze sprzedaży", app.Markup); }, Wait);
    }

    /// <summary>
    /// Upper-case tree codes work on the budget endpoints; the filter arguments each page sends are
    /// replayed here directly.
    /// </summary>
    [Fact]
    public async Task Upper_case_codes_of_the_frame_pages_and_their_layouts()
    {
        // the plan grid sends the tree code only: the forecast, with elements
        var plan = await Annual("G_51_C_1_B_1", null!, null!, null!, null!);
        Assert.All(plan, r => Assert.Equal(2, r.F_DONE));
        // Only rows with a position id (elements) are summed, so container rows, which repeat
        // their elements' totals, are not counted twice.
        Assert.Equal(Store.ProjectionForecasts.Where(f => f.H == 51 && Store.DataSourceTypePos.Any(p => p.DataSourceTypePosId == f.P && p.BranchId == 1)).Sum(f => f.M.Sum()),
            plan.Where(r => r.DATA_SOURCE_TYPE_POS_ID != null).Sum(r => r.PY));
        // the frame's grid: its filters (here a "containers only" checkbox), then grouping, container and view, and no layers
        var frame = await Report<ProjectionDataCoreGetDto>("api/budget/projectiondatacorelist", "G_51_C_1", "False", "False", "1", "W1");
        // Three layers per row, in F_DONE order 0, 1, 2: nine rows without the containers-only
        // filter, three with it.
        Assert.Equal(9, frame.Count);
        Assert.Equal(new[] { 0, 1, 2 }, frame.Take(3).Select(r => r.F_DONE));
        var containers = await Report<ProjectionDataCoreGetDto>("api/budget/projectiondatacorelist", "G_51_C_1", "True", "False", "1", "W1");
        Assert.Equal(3, containers.Count);
        // actuals of a run's year and of the year before, and the accounts with their mapping
        var actuals = await Report<ProjectionDataCoreGetDto>("api/budget/datacorelist", "G_7_W_R_2025_C_2", "True", "0", "W1", null!);
        Assert.All(actuals, r => Assert.Equal(1, r.F_DONE));
        // The result equals branch 3's 2025 revenue, so these rows cover branch 3 only; the "P"
        // row is revenue.
        Assert.Equal(Revenue(2025, 3), actuals.Single(r => r.DATA_SOURCE_TYPE == "P").PY);
        // With this filter off, the branch 3 list has six accounts, each named by container and
        // element.
        var accounts = await Report<DataCoreAccountPlanGetDto>("api/budget/datacoreaccountplanlist", "G_7_J_R_2026_C_2_B_3", "False", null!, null!, null!);
        Assert.Equal(6, accounts.Count);
        Assert.Equal("Koszty bezpośrednie - Wynagrodzenia", accounts.Single(a => a.ACCOUNT_PLAN_CODE_F == "404-01").DATA_SOURCE_TYPE_NAME_F);
        // With the filter on and no branch in the code, only 130-01 and 402-01 remain, in that
        // order.
        Assert.Equal(new[] { "130-01", "402-01" }, (await Report<DataCoreAccountPlanGetDto>("api/budget/datacoreaccountplanlist", "G_7_J_R_2026_C_2", "True", null!, null!, null!)).Select(a => a.ACCOUNT_PLAN_CODE_F));
    }

    /// <summary>
    /// Rows are compared by index, so each level must return the same rows in the same order;
    /// company 1's figures equal the sum of branches 1 and 2, and the group's equal the sum of both
    /// companies.
    /// </summary>
    [Fact]
    public async Task Figures_add_up_over_levels_quarters_elements_and_the_year()
    {
        var group = await Annual("g_51");
        var companies = new[] { await Annual("g_51_c_1"), await Annual("g_51_c_2") };
        var branches = new[] { await Annual("G_51_C_1_B_1"), await Annual("g_51_c_1_b_2") };
        for (int i = 0; i < group.Count; i++)
        {
            var r = group[i];
            Assert.Equal(r.PY, companies.Sum(c => c[i].PY));
            Assert.Equal(r.PM7, companies.Sum(c => c[i].PM7));
            Assert.Equal(companies[0][i].PY, branches.Sum(b => b[i].PY));
            Assert.Equal(r.PY, r.PQ1 + r.PQ2 + r.PQ3 + r.PQ4);
            Assert.Equal(r.PQ2, r.PM4 + r.PM5 + r.PM6);
            // no postings in December yet: cumulative figures run to November
            Assert.Equal(r.PY12, r.PY - r.PM12);
        }
        // Margin rows, one per layer, equal revenue less costs of the same layer.
        var margin = group.Where(r => r.DATA_SOURCE_TYPE == "M").ToList();
        Assert.Equal(3, margin.Count);
        foreach (var m in margin)
            Assert.Equal(m.PY, group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == m.F_DONE).PY - group.Single(r => r.DATA_SOURCE_TYPE == "K" && r.F_DONE == m.F_DONE).PY);
        var prior = group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == 0);
        Assert.Equal(Revenue(2025, 1, 2, 3), prior.PY);
        // PY4 is forecast revenue divided by last year's revenue, rounded to 4 places: 1,200,000
        // over 1,000,000 gives 1.2000.
        Assert.Equal(Math.Round(group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == 2).PY / prior.PY, 4), group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == 2).PY4);
        // With grouping "False", company 1's revenue actuals come as a container row (no position
        // id) followed by its two element rows, which add up to it.
        var elements = await Annual("g_51_c_1", "False");
        var revenue = elements.Where(r => r.DATA_SOURCE_TYPE_ID == 1 && r.F_DONE == 1).ToList();
        Assert.Equal(3, revenue.Count);
        Assert.Null(revenue[0].DATA_SOURCE_TYPE_POS_ID);
        Assert.Equal(revenue[0].PY, revenue[1].PY + revenue[2].PY);
    }

    [Fact]
    public async Task Container_view_and_layer_choices_pick_the_rows()
    {
        // Container "2" keeps type 2 rows only, view W4 keeps "W" rows and W5 keeps "M" rows.
        Assert.All(await Annual("g_51", "True", "2"), r => Assert.Equal(2, r.DATA_SOURCE_TYPE_ID));
        Assert.All(await Annual("g_51", pView: "W4"), r => Assert.Equal("W", r.DATA_SOURCE_TYPE));
        Assert.All(await Annual("g_51", pView: "W5"), r => Assert.Equal("M", r.DATA_SOURCE_TYPE));
        // With elements, layer choice L1 starts with MAIN_ID 10, 12, 14, and under L2 the first
        // two rows are layers 1 and 2 of the same step of 2; L3 returns a third as many rows as
        // L1.
        var l1 = await Annual("g_51", "False");
        Assert.Equal(new long[] { 10, 12, 14 }, l1.Take(3).Select(r => r.MAIN_ID));
        var l2 = await Annual("g_51", "False", pLayers: "L2");
        Assert.Equal(new[] { 1, 2 }, l2.Take(2).Select(r => r.F_DONE));
        Assert.Equal(l2[0].MAIN_ID + 2, l2[1].MAIN_ID);
        Assert.Equal(l1.Count / 3, (await Annual("g_51", "False", pLayers: "L3")).Count);
        // the periodic report: each year from its own active budget, and container rows numbered 0
        var periodic = await Report<ProjectionDataCoreGroupGetDto>("api/budget/projectiondatacoregrouplist", "g_1_c_2");
        var forecast = periodic.Single(r => r.DATA_SOURCE_TYPE_ID == 1 && r.F_DONE == 2);
        Assert.Equal(0, forecast.DATA_SOURCE_TYPE_POS_NR);
        // In the periodic rows, PM1_5 is May of the first year (from budget 50) and PM2_5 is May
        // of the second year (from budget 51).
        Assert.Equal((await Annual("g_50_c_2")).Single(r => r.DATA_SOURCE_TYPE_ID == 1 && r.F_DONE == 2).PM5, forecast.PM1_5);
        Assert.Equal((await Annual("g_51_c_2")).Single(r => r.DATA_SOURCE_TYPE_ID == 1 && r.F_DONE == 2).PM5, forecast.PM2_5);
    }
}
