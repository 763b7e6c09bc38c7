using System.Net.Http.Json;
using AngleSharp.Dom;
using Bunit;
using dto;
using jalvibex.Client;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace jalvibex.Tests;

public class BudgetTests : AppTest
{
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    // The grid row with this name and layer, and the text of one of its cells.
    static IElement Row(IRenderedComponent<App> pApp, string pName, string pLayer) =>
        pApp.FindAll(".mud-table-body tr").First(r => r.QuerySelectorAll("td").Select(c => c.TextContent.Trim()).Take(2).SequenceEqual(new[] { pName, pLayer }));

    static string Cell(IRenderedComponent<App> pApp, string pName, string pLayer, int pIndex) => Row(pApp, pName, pLayer).QuerySelectorAll("td")[pIndex].TextContent.Trim();

    // A double click: the cell's own click picks the column, then the row's click with the click count 2 (bUnit does not bubble it).
    static void DoubleClick(IRenderedComponent<App> pApp, string pName, string pLayer, int pIndex) => pApp.WaitForAssertion(() =>
    {
        Row(pApp, pName, pLayer).QuerySelectorAll("td")[pIndex].QuerySelector("div")!.Click();
        Row(pApp, pName, pLayer).Click(new MouseEventArgs { Detail = 2 });
    }, Wait);

    static void Choose(IRenderedComponent<App> pApp, string pSelect, string pItem)
    {
        pApp.WaitForAssertion(() => pApp.FindAll(".mud-input-control.mud-select").First(e => e.TextContent.Contains(pSelect)).Click(), Wait);
        pApp.WaitForAssertion(() => pApp.FindAll(".mud-popover-open .mud-list-item").First(e => e.TextContent.Trim() == pItem).Click(), Wait);
    }

    // Revenue actuals (credit less debit of the 70x accounts) of a year over branches, from the stand-in's JPK_KR postings.
    decimal Revenue(int pYear, params long[] pBranches) => Store.JpkRecords
        .Where(r => r.R.DATE_YEAR == pYear && pBranches.Contains(r.BranchId) && r.R.ACCOUNT_PLAN_CODE_F.StartsWith("70")).Sum(r => r.R.VAL_MA - r.R.VAL_WINNIEN);

    async Task<List<T>> Report<T>(string pUri, string pCode, string pGrouping = "True", string pContainer = "0", string pView = "W1", string pLayers = "L1") =>
        (await (await Http.PostAsJsonAsync(pUri, new FilterDto { Param1 = pCode, Param2 = pGrouping, Param3 = pContainer, Param4 = pView, Param5 = pLayers }))
            .Content.ReadFromJsonAsync<List<T>>())!;

    Task<List<ProjectionDataCoreGetDto>> Annual(string pCode, string pGrouping = "True", string pContainer = "0", string pView = "W1", string pLayers = "L1") =>
        Report<ProjectionDataCoreGetDto>("api/budget/projectiondatacorelist", pCode, pGrouping, pContainer, pView, pLayers);

    [Fact]
    public void Budget_list_shows_the_reports_of_the_chosen_year_and_activity_and_opens_one()
    {
        var app = SignedIn("/frmBudgetMainList");
        app.WaitForAssertion(() => Assert.Contains("Wykonanie poprzedni rok", app.Markup), Wait);
        Assert.Contains("Plany budżetowe", app.Markup);
        Assert.Contains("Dane z JPK_KR", app.Markup);
        Choose(app, "Rok", "2026");
        app.WaitForAssertion(() => Assert.Contains("Budżet 2026 - korekta Warszawa", app.Markup), Wait);
        Assert.DoesNotContain("Budżet 2025", app.Markup);
        app.FindAll(".mud-toolbar input[type=checkbox]").Single().Change(true);
        app.WaitForAssertion(() => Assert.DoesNotContain("korekta Warszawa", app.Markup), Wait);
        Choose(app, "Rok", "2025");
        app.WaitForAssertion(() => Assert.Contains("Budżet 2025", app.Markup), Wait);
        app.FindAll(".mud-table-body td").First(e => e.TextContent == "Budżet 2025").Click();
        app.WaitForAssertion(() => Assert.EndsWith("/app/roczne/id/50/code/g_50", Navigation.Uri), Wait);
    }

    [Fact]
    public void Budget_list_with_an_id_opens_the_budget_runs_and_the_periodic_reports()
    {
        var app = SignedIn("/frmBudgetMainList/1");
        app.WaitForAssertion(() => Assert.Contains("Budżet 2025", app.Markup), Wait);
        Assert.Contains("Budżet 2026 - korekta Warszawa", app.Markup);
        app.FindAll("p").First(e => e.TextContent == "Sprawozdania okresowe").Click();
        app.WaitForAssertion(() => Assert.Contains("Rok obrotowy 2025/2026", app.Markup), Wait);
        app.FindAll(".mud-table-body td").First(e => e.TextContent == "Okres 2025-2026").Click();
        app.WaitForAssertion(() => Assert.EndsWith("/app/group/id/1/code/g_1", Navigation.Uri), Wait);
    }

    [Fact]
    public void Annual_report_of_a_company_sums_its_branches_and_shows_elements_when_chosen()
    {
        var app = SignedIn("/app/roczne/id/51/code/g_51_c_1");
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 1, 2).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 3)), Wait);
        var forecast = Store.ProjectionForecasts.Where(f => f.H == 51 && Store.DataSourceTypePos.Any(p => p.DataSourceTypePosId == f.P && p.DataSourceTypeId == 2 && p.BranchId <= 2)).Sum(f => f.M.Sum());
        Assert.Equal(forecast.ToString("N0"), Cell(app, "Koszty bezpośrednie", "Prognoza", 3));
        Assert.DoesNotContain("Sprzedaż usług", app.Markup);
        Choose(app, "Grupowanie", "Kontenery + elementy");
        app.WaitForAssertion(() => Assert.Contains("Sprzedaż usług", app.Markup), Wait);
        Assert.Contains("ALFA HANDEL SP. Z O.O.", app.Markup);
    }

    [Fact]
    public void Annual_report_of_a_branch_draws_the_chart_of_a_clicked_row()
    {
        var app = SignedIn("/app/roczne/id/51/code/g_51_c_1_b_1");
        app.WaitForAssertion(() => Assert.Equal(Revenue(2026, 1).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 3)), Wait);
        var january = Store.JpkRecords.Where(r => r.BranchId == 1 && r.R.DATE_YEAR == 2026 && r.R.DATE_MONTH == 1 && r.R.ACCOUNT_PLAN_CODE_F.StartsWith("70")).Sum(r => r.R.VAL_MA - r.R.VAL_WINNIEN);
        app.WaitForAssertion(() => Row(app, "Przychody ze sprzedaży", "Poprzednio").Click(new MouseEventArgs { Detail = 1 }), Wait);
        app.WaitForAssertion(() => Assert.Contains(january.ToString("N0"), app.Find("table[data-series=Wykonanie]").TextContent), Wait);
        Assert.Contains("Przychody ze sprzedaży", app.Find(".apexcharts-title").TextContent);
        Assert.True(app.Find(".mud-switch input").HasAttribute("checked"));
    }

    [Fact]
    public void Periodic_report_spans_its_months_with_each_years_figures()
    {
        var app = SignedIn("/app/group/id/1/code/g_1_c_1_b_1");
        app.WaitForAssertion(() => Assert.Contains("OKRES 2025-2026 - ODDZIAŁ WARSZAWA", app.Markup), Wait);
        app.WaitForAssertion(() => app.Find(".mud-table-row-expander").Click(), Wait);
        app.WaitForAssertion(() => Assert.Equal((Revenue(2025, 1) + Revenue(2026, 1)).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 3)), Wait);
    }

    [Fact]
    public void Double_click_on_a_name_shows_the_container_description()
    {
        var app = SignedIn("/app/roczne/id/51/code/g_51");
        DoubleClick(app, "Koszty bezpośrednie", "Prognoza", 0);
        app.WaitForAssertion(() => Assert.Contains("kontener typu koszty. Elementy: Wynagrodzenia.", app.Find(".mud-dialog").TextContent), Wait);
        Assert.Contains("Koszty bezpośrednie", app.Find(".mud-dialog-title").TextContent);
    }

    [Fact]
    public void Double_click_on_a_month_of_a_branch_lists_its_postings_and_downloads_them()
    {
        string csv = "";
        JSInterop.SetupVoid(i => i.Identifier == "downloadFileFromStream" && (csv += new StreamReader(((DotNetStreamReference)i.Arguments[1]!).Stream).ReadToEnd()) != null).SetVoidResult();
        var app = SignedIn("/app/roczne/id/51/code/g_51_c_1_b_2");
        var march = Store.JpkRecords.Where(r => r.BranchId == 2 && r.R.DATE_YEAR == 2026 && r.R.DATE_MONTH == 3 && r.R.ACCOUNT_PLAN_CODE_F.StartsWith("70")).Select(r => r.R).ToList();
        app.WaitForAssertion(() => Assert.Equal((march.Sum(r => r.VAL_MA) - march.Sum(r => r.VAL_WINNIEN)).ToString("N0"), Cell(app, "Przychody ze sprzedaży", "Wykonanie", 18)), Wait);
        DoubleClick(app, "Przychody ze sprzedaży", "Wykonanie", 18);
        app.WaitForAssertion(() => Assert.Contains("KS/03/2026/2", app.Find(".mud-dialog").TextContent), Wait);
        var dialog = app.Find(".mud-dialog").TextContent;
        Assert.Contains($"Winien {march.Sum(r => r.VAL_WINNIEN):#,##0.00}", dialog);
        Assert.Contains($"Ma {march.Sum(r => r.VAL_MA):#,##0.00}", dialog);
        Assert.Equal(3, march.Count);
        app.FindAll(".mud-dialog button").First(e => e.TextContent.Contains("Plik CSV")).Click();
        app.WaitForAssertion(() => Assert.Equal("DataCoreAccountPlanRecord.csv", JSInterop.Invocations["downloadFileFromStream"].Single().Arguments[0]), Wait);
        Assert.Equal(4, csv.Trim().Split('\n').Length);
        Assert.Contains("702-01;Przychody ze sprzedaży usług;RU/03/2026/2;0.00;", csv);
    }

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
        var margin = group.Where(r => r.DATA_SOURCE_TYPE == "M").ToList();
        Assert.Equal(3, margin.Count);
        foreach (var m in margin)
            Assert.Equal(m.PY, group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == m.F_DONE).PY - group.Single(r => r.DATA_SOURCE_TYPE == "K" && r.F_DONE == m.F_DONE).PY);
        var prior = group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == 0);
        Assert.Equal(Revenue(2025, 1, 2, 3), prior.PY);
        Assert.Equal(Math.Round(group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == 2).PY / prior.PY, 4), group.Single(r => r.DATA_SOURCE_TYPE == "P" && r.F_DONE == 2).PY4);
        var elements = await Annual("g_51_c_1", "False");
        var revenue = elements.Where(r => r.DATA_SOURCE_TYPE_ID == 1 && r.F_DONE == 1).ToList();
        Assert.Equal(3, revenue.Count);
        Assert.Null(revenue[0].DATA_SOURCE_TYPE_POS_ID);
        Assert.Equal(revenue[0].PY, revenue[1].PY + revenue[2].PY);
    }

    [Fact]
    public async Task Container_view_and_layer_choices_pick_the_rows()
    {
        Assert.All(await Annual("g_51", "True", "2"), r => Assert.Equal(2, r.DATA_SOURCE_TYPE_ID));
        Assert.All(await Annual("g_51", pView: "W4"), r => Assert.Equal("W", r.DATA_SOURCE_TYPE));
        Assert.All(await Annual("g_51", pView: "W5"), r => Assert.Equal("M", r.DATA_SOURCE_TYPE));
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
        Assert.Equal((await Annual("g_50_c_2")).Single(r => r.DATA_SOURCE_TYPE_ID == 1 && r.F_DONE == 2).PM5, forecast.PM1_5);
        Assert.Equal((await Annual("g_51_c_2")).Single(r => r.DATA_SOURCE_TYPE_ID == 1 && r.F_DONE == 2).PM5, forecast.PM2_5);
    }
}
