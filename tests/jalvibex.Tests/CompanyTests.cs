/*
 * Drives the rendered App through bUnit, clicking MudBlazor trees, grids, selects and forms by
 * their visible labels, then checks both the address and the rows in Store. Each test starts from
 * SignedIn at an address. Nearly every step waits with WaitForAssertion up to Wait, because the
 * page updates asynchronously after each click, navigation or submit. The static helpers at the
 * end find elements by label or text and take the first match, so the expected ids and row lists
 * are fixed values that the data in Store must produce.
 */
using AngleSharp.Dom;
using Bunit;
using jalvibex.Client;

namespace jalvibex.Tests;

/// <summary>Companies, their budget units and charts of accounts, the units' elements and the elements' tags.</summary>
public class CompanyTests : AppTest
{
    /// <summary>
    /// Upper bound for every WaitForAssertion here. A failing assertion is retried until it passes
    /// or ten seconds run out, so a broken page fails after the timeout rather than at once.
    /// </summary>
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void Company_is_added_from_the_list_and_opens_with_its_units_and_accounts()
    {
        // Node 2 of the configuration tree lists companies. Waiting for a known company in the
        // grid makes sure the list has loaded before Add is clicked.
        var app = SignedIn("/config/2");
        app.WaitForAssertion(() => Assert.Contains("Beta Usługi S.A.", Grid(app)), Wait);
        Button(app, ".grid-operation", "Dodaj");
        // Add opens the company editor with an empty id; the trailing slash marks a new record.
        app.WaitForAssertion(() => Assert.EndsWith("/config/2/menu/1/company/", Navigation.Uri), Wait);
        Pick(app, "Grupa Kapitałowa", "Grupa Kapitałowa Alfa");
        // Type sets each input by its label through Change, so these fields must already be
        // rendered; the Pick above has already waited for the form's select.
        Type(app, ("Nazwa:", "Gamma"), ("Nazwa Pełna:", "Gamma Sp. z o.o."), ("NIP:", "1234563218"), ("Kod:", "GAM"));
        app.Find("form").Submit();
        // After the insert the address gains the new id, 3, and the editor reloads that record.
        // The name value is waited for so the save message is checked on the reloaded form.
        app.WaitForAssertion(() => Assert.EndsWith("/config/2/menu/1/company/3", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Equal("Gamma", Input(app, "Nazwa:").GetAttribute("value")), Wait);
        Assert.Contains("Dane zostały zapisane", app.Markup);
        var c = Store.Companies.Single(x => x.CompanyId == 3);
        // Comparing the stored fields as one tuple reports all three on a mismatch; the group
        // picked above must have id 1.
        Assert.Equal(("Gamma Sp. z o.o.", "GAM", 1L), (c.NameF, c.CodeC, c.CompanyGroupId));

        Navigation.NavigateTo("/config/2");
        // Row clicks the first cell of the matching row, which fills the detail form; the code
        // value confirms which company loaded.
        app.WaitForAssertion(() => Row(app, "Alfa Handel Sp. z o.o."), Wait);
        app.WaitForAssertion(() => Assert.Equal("ALFA", Input(app, "Kod:").GetAttribute("value")), Wait);
        Assert.DoesNotContain(nameof(jalvibex.Client.FrameWork.Component.TreeValue), app.Find(".mud-treeview").TextContent); // the node shows its name
        // Tree clicks a node by its exact text, and the grid and the address both change: menu/2
        // for units, menu/3 for the chart of accounts.
        Tree(app, "Jednostki budżetowe");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Warszawa", "Kraków" }, Column(app, 1)), Wait);
        Assert.EndsWith("/config/2/menu/2/company/1", Navigation.Uri);
        Tree(app, "Plan kont");
        app.WaitForAssertion(() => Assert.Contains("Kasa krajowych środków pieniężnych", Grid(app)), Wait);
        Assert.EndsWith("/config/2/menu/3/company/1", Navigation.Uri);
    }

    [Fact]
    public void Budget_unit_is_saved_and_gets_a_journal_element_it_then_opens()
    {
        // Starts directly at company 1's units. Clicking the row of the second unit extends the
        // address with menu/1 and branch id 2.
        var app = SignedIn("/config/2/menu/2/company/1");
        app.WaitForAssertion(() => Row(app, "Oddział Kraków"), Wait);
        app.WaitForAssertion(() => Assert.Equal("Kraków", Input(app, "Nazwa:").GetAttribute("value")), Wait);
        Assert.EndsWith("/config/2/menu/2/company/1/menu/1/branch/2", Navigation.Uri);
        Type(app, ("Nazwa:", "Kraków Centrum"));
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Dane zostały zapisane", app.Markup), Wait);
        // The store is read right after the save message, so the update must be stored before that
        // message renders.
        Assert.Equal("Kraków Centrum", Store.Branches.Single(b => b.BranchId == 2).Name);

        Tree(app, "Elementy budżetowe");
        // Column 5 of the element grid holds codes, expected in exactly this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "PRZ_TOW", "PRZ_USL", "KOS_WYN" }, Column(app, 5)), Wait);
        Tree(app, "Elementy dziennika");
        app.WaitForAssertion(() => Assert.Contains("Utarg kartą", Grid(app)), Wait);
        Button(app, ".grid-operation", "Dodaj");
        // The new journal element form opens with an empty id under branch 2.
        app.WaitForAssertion(() => Assert.EndsWith("/menu/3/branch/2/menu/1/datamonthtypepos/", Navigation.Uri), Wait);
        // Each Pick first opens the select, then clicks the item in the open popover; both steps
        // wait, since the popover renders only after the click.
        Pick(app, "Rok:", "2026");
        Pick(app, "Jednostka budżetowa:", "Oddział Kraków");
        Pick(app, "Kontener dziennika:", "Liczba klientów");
        Pick(app, "Kategoria danych:", "Wskaźniki");
        Type(app, ("Lp:", "1"), ("Kod:", "KLI_DZ"), ("Nazwa:", "Klienci dziennie"));
        app.Find("form").Submit();
        // B3.5: the new journal element opens under menu/3 (its route), not menu/2.
        app.WaitForAssertion(() => Assert.EndsWith("/config/2/menu/2/company/1/menu/3/branch/2/menu/1/datamonthtypepos/13", Navigation.Uri), Wait);
        app.WaitForAssertion(() => Assert.Equal("KLI_DZ", Input(app, "Kod:").GetAttribute("value")), Wait);
        // Id 13 and the four keys show the picks were stored: branch 2 and company 1 from the
        // address, the picked container as id 3, and year 2026.
        var p = Store.DataMonthTypePos.Single(x => x.DataMonthTypePosId == 13);
        Assert.Equal((2L, 1L, 3L, 2026), (p.BranchId!.Value, p.CompanyId!.Value, p.DataMonthTypeId!.Value, p.DateYear!.Value));
    }

    [Fact]
    public void Budget_element_gets_a_tag_names_every_level_and_loses_a_tag()
    {
        // Opens branch 1's budget elements; its first element must load into the detail form
        // before Tagi is clicked.
        var app = SignedIn("/config/2/menu/2/company/1/menu/2/branch/1");
        app.WaitForAssertion(() => Row(app, "PRZ_TOW"), Wait);
        app.WaitForAssertion(() => Assert.Equal("Sprzedaż towarów", Input(app, "Nazwa:").GetAttribute("value")), Wait);
        Tree(app, "Tagi");
        // Column 0 of the tag grid lists tag names; one tag is linked before the add.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Pozycja kluczowa" }, Column(app, 0)), Wait);
        Button(app, ".grid-operation", "Dodaj");
        app.WaitForAssertion(() => Assert.EndsWith("/datasourcetypepos/4/datasourcetypepostags/", Navigation.Uri), Wait);
        // The count is taken before the empty submit, so the refusal can be shown to add no link.
        var links = Store.DataSourceTypePosTagCons.Count;
        app.Find("form").Submit(); // no tag chosen: the server's refusal shows and nothing is added
        app.WaitForAssertion(() => Assert.Contains("Wybierz tag", app.Markup), Wait);
        Assert.Equal(links, Store.DataSourceTypePosTagCons.Count);
        Pick(app, "Tagi:", "Koszt stały");
        app.Find("form").Submit();
        // B3.6: no "//" in the redirect, so the new link opens.
        const string tagPage = "/config/2/menu/2/company/1/menu/2/branch/1/menu/2/datasourcetypepos/4/datasourcetypepostags/105";
        app.WaitForAssertion(() => Assert.EndsWith(tagPage, Navigation.Uri), Wait);
        // Exactly one link must exist with id 105, tag 2 and element 4.
        Assert.Single(Store.DataSourceTypePosTagCons, l => l.DataSourceTypePosTagConId == 105 && l.DataSourceTypePosTagId == 2 && l.DataSourceTypePosId == 4);
        // Each breadcrumb is read as its href plus its trimmed text. Hrefs carry no leading slash,
        // hence tagPage[1..]. Each crumb names its record and the page's section, down to the new
        // tag's header.
        app.WaitForAssertion(() => Assert.Equal(new[]
        {
            "/ Start", "config/2 Konfiguracja - Spółki", "config/2/menu/2/company/1 Alfa Handel Sp. z o.o. - Jednostki budżetowe",
            "config/2/menu/2/company/1/menu/2/branch/1 Warszawa - Elementy budżetowe",
            "config/2/menu/2/company/1/menu/2/branch/1/menu/2/datasourcetypepos/4 Sprzedaż towarów - Tagi", tagPage[1..] + " Koszt stały - Nagłówek"
        }, app.FindAll(".mud-breadcrumbs a").Select(a => a.GetAttribute("href") + " " + a.TextContent.Trim())), Wait);

        Navigation.NavigateTo("/config/2/menu/2/company/1/menu/2/branch/1/menu/2/datasourcetypepos/4");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Pozycja kluczowa", "Koszt stały" }, Column(app, 0)), Wait);
        // The row delete runs through InvokeAsync so the click is dispatched on the renderer. It
        // removes link 101, which is the first tag's link.
        app.InvokeAsync(() => Button(RowOf(app, "Pozycja kluczowa"), ".row-operation", "Usuń")).GetAwaiter().GetResult();
        app.WaitForAssertion(() => Assert.Equal(new[] { "Koszt stały" }, Column(app, 0)), Wait);
        Assert.DoesNotContain(Store.DataSourceTypePosTagCons, l => l.DataSourceTypePosTagConId == 101);
    }

    [Fact]
    public void Account_entry_is_added_to_the_company_of_its_address()
    {
        // Company 2's chart of accounts. The new entry must take company 2 from the address, since
        // no company field is filled.
        var app = SignedIn("/config/2/menu/3/company/2");
        app.WaitForAssertion(() => Assert.Contains("Wynagrodzenia", Grid(app)), Wait);
        Button(app, ".grid-operation", "Dodaj");
        app.WaitForAssertion(() => Assert.EndsWith("/config/2/menu/3/company/2/menu/1/accountplan/", Navigation.Uri), Wait);
        // This year select's label has no colon, and Pick compares labels exactly.
        Pick(app, "Rok", "2026");
        Type(app, ("Nazwa Pełna:", "Usługi obce"), ("Nazwa:", "Usługi"), ("Numer:", "402"), ("Kod:", "402"));
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.EndsWith("/config/2/menu/3/company/2/menu/1/accountplan/12", Navigation.Uri), Wait);
        var a = Store.AccountPlans.Single(x => x.AccountPlanId == 12);
        // CompanyId 2 comes from the address; the year and full name come from the form.
        Assert.Equal((2L, 2026, "Usługi obce"), (a.CompanyId, a.DateYear!.Value, a.NameF));
        app.WaitForAssertion(() => Assert.Equal("Usługi obce", Input(app, "Nazwa Pełna:").GetAttribute("value")), Wait);
        // The breadcrumb must name company 2 and the chart-of-accounts node.
        app.WaitForAssertion(() => Assert.Contains("Beta Usługi S.A. - Plan kont", app.Find(".mud-breadcrumbs").TextContent), Wait);
    }

    [Fact]
    public void Filters_narrow_the_chart_of_accounts_by_year_mapping_and_postings_and_the_elements_by_year()
    {
        var app = SignedIn("/config/2/menu/3/company/1");
        // Column 2 holds account numbers; with no filter on, all seven show in this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "100", "130", "401", "404", "700", "700-01", "700-02" }, Column(app, 2)), Wait);
        // Check toggles a toolbar checkbox found by its label text, and the filters combine. Both
        // on leaves only 401, which is unassigned and has a value.
        Check(app, "Tylko nieprzypisane", true);
        app.WaitForAssertion(() => Assert.Equal(new[] { "100", "130", "401", "700" }, Column(app, 2)), Wait);
        Check(app, "Tylko z wartością", true);
        app.WaitForAssertion(() => Assert.Equal(new[] { "401" }, Column(app, 2)), Wait);
        // With only the value filter on, 401, 404 and 700-01 remain, so 404 and 700-01 are
        // assigned entries with values.
        Check(app, "Tylko nieprzypisane", false);
        app.WaitForAssertion(() => Assert.Equal(new[] { "401", "404", "700-01" }, Column(app, 2)), Wait);
        // Scoping Pick to .mud-toolbar selects the year filter rather than a form select. With the
        // value filter still on, 2025 leaves only 700.
        Pick(app, "Rok", "2025", ".mud-toolbar");
        app.WaitForAssertion(() => Assert.Equal(new[] { "700" }, Column(app, 2)), Wait);

        // Element lists: the year filter keeps that year and later ones.
        Navigation.NavigateTo("/config/2/menu/2/company/1/menu/2/branch/1");
        // Column 0 of the element grid is the year; by default only 2026 rows show.
        app.WaitForAssertion(() => Assert.Equal(new[] { "2026", "2026", "2026" }, Column(app, 0)), Wait);
        Pick(app, "Rok", "2025", ".mud-toolbar");
        // Choosing 2025 adds its rows ahead of the 2026 ones, six in all.
        app.WaitForAssertion(() => Assert.Equal(new[] { "2025", "2025", "2025", "2026", "2026", "2026" }, Column(app, 0)), Wait);
    }

    [Fact]
    public void Copies_stay_under_their_parent_and_a_unit_with_elements_refuses_delete()
    {
        var app = SignedIn("/config/2/menu/2/company/1/menu/2/branch/1");
        // The checkbox change sits inside WaitForAssertion, so it retries until the grid has
        // rendered that row.
        app.WaitForAssertion(() => RowOf(app, "PRZ_TOW").QuerySelector("input[type=checkbox]")!.Change(true), Wait);
        Button(app, ".grid-operation", "Kopiuj"); // B4.5: the toolbar copy copies the selected rows
        // The copy gets id 19 and stays under branch 1. The next line shows its tag link to tag 1
        // is copied as well.
        app.WaitForAssertion(() => Assert.EndsWith("/menu/2/branch/1/menu/1/datasourcetypepos/19", Navigation.Uri), Wait);
        var p = Store.DataSourceTypePos.Single(x => x.DataSourceTypePosId == 19);
        Assert.Equal((1L, "Sprzedaż towarów (kopia)"), (p.BranchId!.Value, p.NameF));
        Assert.Single(Store.DataSourceTypePosTagCons, l => l.DataSourceTypePosId == 19 && l.DataSourceTypePosTagId == 1);

        Navigation.NavigateTo("/config/2/menu/2/company/1");
        // The click sits inside InvokeAsync and WaitForAssertion, so it retries until the units
        // grid has rendered after navigation.
        app.WaitForAssertion(() => app.InvokeAsync(() => Button(RowOf(app, "Oddział Kraków"), ".row-operation", "Kopiuj")).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.EndsWith("/config/2/menu/2/company/1/menu/1/branch/4", Navigation.Uri), Wait);
        // The copied unit, id 4, keeps company 1.
        Assert.Equal(1L, Store.Branches.Single(b => b.BranchId == 4).CompanyId);

        Navigation.NavigateTo("/config/2/menu/2/company/1");
        // The first unit still has elements, so its delete is refused and the reason appears in
        // the markup.
        app.WaitForAssertion(() => app.InvokeAsync(() => Button(RowOf(app, "Oddział Warszawa"), ".row-operation", "Usuń")).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Jednostka budżetowa ma elementy budżetowe lub dziennika", app.Markup), Wait);
        // The copy made above has no elements, so its delete goes through.
        app.InvokeAsync(() => Button(RowOf(app, "Oddział Kraków (kopia)"), ".row-operation", "Usuń")).GetAwaiter().GetResult();
        // B6.4: the list reloads without the deleted unit.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Warszawa", "Kraków" }, Column(app, 1)), Wait);
        Assert.DoesNotContain(Store.Branches, b => b.BranchId == 4);
    }

    /// <summary>
    /// The whole table's text, checked with Contains, so any cell can match.
    /// </summary>
    static string Grid(IRenderedComponent<App> pApp) => pApp.Find("table").TextContent;

    /// <summary>
    /// Returns the first body row whose text contains pText anywhere; First throws when none
    /// matches, which makes an enclosing WaitForAssertion retry.
    /// </summary>
    static IElement RowOf(IRenderedComponent<App> pApp, string pText) => pApp.FindAll("tbody tr").First(r => r.TextContent.Contains(pText));

    /// <summary>
    /// Clicks the row's first cell on the renderer. It returns nothing, so callers put it inside
    /// WaitForAssertion, where a missing row throws and is retried.
    /// </summary>
    static void Row(IRenderedComponent<App> pApp, string pText) => pApp.InvokeAsync(() => RowOf(pApp, pText).QuerySelector("td")!.Click()).GetAwaiter().GetResult();

    /// <summary>The text of column pIndex of each data row, the row-select column not counted.</summary>
    static IEnumerable<string> Column(IRenderedComponent<App> pApp, int pIndex) => pApp.FindAll("tbody tr")
        .Select(r => r.QuerySelectorAll("td").SkipWhile(td => td.QuerySelector(".mud-checkbox") != null && td.TextContent.Trim() == "" && td.PreviousElementSibling == null).ToList())
        .Where(td => td.Count > pIndex).Select(td => td[pIndex].TextContent.Trim()).ToList();

    /// <summary>
    /// The element overload serves row operations inside one row; it needs an exact trimmed text
    /// match and throws if there is none.
    /// </summary>
    static void Button(IElement pScope, string pCss, string pText) => pScope.QuerySelectorAll(pCss).First(b => b.TextContent.Trim() == pText).Click();

    /// <summary>
    /// The app overload searches the whole page, for example the grid toolbar's .grid-operation
    /// buttons.
    /// </summary>
    static void Button(IRenderedComponent<App> pApp, string pCss, string pText) => pApp.FindAll(pCss).First(b => b.TextContent.Trim() == pText).Click();

    /// <summary>
    /// Tree waits itself because tree nodes can render after navigation; it matches exact trimmed
    /// text.
    /// </summary>
    static void Tree(IRenderedComponent<App> pApp, string pNode) => pApp.WaitForAssertion(() =>
        pApp.FindAll(".mud-treeview .mud-typography").First(t => t.TextContent.Trim() == pNode).Click(), Wait);

    /// <summary>
    /// Matches the form control whose label equals pLabel; controls without a label are skipped
    /// through ?., and the inner input is returned.
    /// </summary>
    static IElement Input(IRenderedComponent<App> pApp, string pLabel) =>
        pApp.FindAll("form .mud-input-control").First(c => c.QuerySelector("label")?.TextContent.Trim() == pLabel).QuerySelector("input")!;

    static void Type(IRenderedComponent<App> pApp, params (string Label, string Value)[] pFields)
    {
        // Fields are changed in the order given, each Change raising that input's change handler.
        foreach (var (myLabel, myValue) in pFields) Input(pApp, myLabel).Change(myValue);
    }

    static void Pick(IRenderedComponent<App> pApp, string pLabel, string pItem, string pScope = "form")
    {
        // Opens the select by clicking its first descendant with a blazor:onclick attribute, which
        // is how bUnit exposes event handlers in markup; pScope defaults to the form.
        pApp.WaitForAssertion(() => pApp.FindAll(pScope + " .mud-select").First(s => s.QuerySelector("label")?.TextContent.Trim() == pLabel)
            .QuerySelectorAll("*").First(e => e.HasAttribute("blazor:onclick")).Click(), Wait);
        // Only items of an open popover are searched, so this step waits until the select's list
        // is shown.
        pApp.WaitForAssertion(() => pApp.FindAll(".mud-popover-open .mud-list-item").First(i => i.TextContent.Trim() == pItem).Click(), Wait);
    }

    /// <summary>
    /// Finds a toolbar checkbox whose text contains pLabel and sets it to pValue through its
    /// input's change event.
    /// </summary>
    static void Check(IRenderedComponent<App> pApp, string pLabel, bool pValue) =>
        pApp.FindAll(".mud-toolbar .mud-checkbox").First(l => l.TextContent.Contains(pLabel)).QuerySelector("input")!.Change(pValue);
}
