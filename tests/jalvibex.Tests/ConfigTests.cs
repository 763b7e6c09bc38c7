/*
 * Walks the configuration pages of the rendered App through bUnit. Each numbered tree node at
 * /config/{n} shows a grid whose rows open editor pages, and the tests add, copy, edit and delete
 * through that grid, then check Store. UI steps wait with WaitForAssertion up to Wait, and clicks
 * that must follow a render go through InvokeAsync. Row and Node take the first match by text, so
 * expected names must be distinctive. The last test stops Server to see the error a save shows.
 */
using AngleSharp.Dom;
using Bunit;
using jalvibex.Client;

namespace jalvibex.Tests;

/// <summary>The configuration at /config: the tree's lists, add, open, copy and delete, and the small editors.</summary>
public class ConfigTests : AppTest
{
    /// <summary>
    /// Upper bound for each WaitForAssertion; failing checks retry until then.
    /// </summary>
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Matches by substring; First throws when no row contains the text, so an enclosing wait
    /// retries.
    /// </summary>
    IElement Row(IRenderedComponent<App> pApp, string pText) =>
        pApp.FindAll("tbody tr").First(r => r.TextContent.Contains(pText));

    // The tree node a user clicks (the address of the same page changes with it).
    void Node(IRenderedComponent<App> pApp, string pName) =>
        pApp.FindAll(".custom-tree-view .mud-typography").First(e => e.TextContent == pName).Click();

    /// <summary>
    /// Waits for the save confirmation in the markup.
    /// </summary>
    void Saved(IRenderedComponent<App> pApp) =>
        pApp.WaitForAssertion(() => Assert.Contains("Dane zostały zapisane", pApp.Markup), Wait);

    [Fact]
    public void Every_node_lists_its_rows_and_a_row_opens_its_page()
    {
        // node, a row of its list, the page its row opens, what that page shows
        var nodes = new (int Node, string Row, string Page, string Shows)[]
        {
            (1, "Grupa Kapitałowa Alfa", "/config/1/companygroup/1", "Nazwa Pełna"),
            (3, "Koszty operacyjne", "/config/datasourcecategory/2", "value=\"KOSZT\""),
            (4, "2026", "/config/datayears/2", "value=\"2026\""),
            (5, "Zakupy dzienne", "/config/datamonthtype/2", "<h3>datamonthtype</h3>"),
            (6, "Karta płatnicza", "/config/datamonthtypepostag/2", "<h3>datamonthtypepostag</h3>"),
            (7, "Koszty bezpośrednie", "/config/datasourcetype/2", "<h3>datasourcetype</h3>"),
            (8, "Koszt stały", "/config/datasourcetypepostag/2", "<h3>datasourcetypepostag</h3>"),
            (9, "Pasywa", "/config/9/accounttype/2", "<h3>accounttype</h3>"),
            (12, "Raport dzienny", "/config/12/menu/1/emailtype/2", "value=\"RAPORT\""),
            (13, "Raport dzienny sprzedaży", "/config/13/menu/1/emailbody/2", "W załączniku raport"),
            (16, "Budżet to plan", "/config/16/menu/1/emailslogan/2", "value=\"2\""),
            (19, "anowak", "/config/users/2", "href=\"config/19\""),
            (20, "Superużytkownik", "/config/usersrole/2", "href=\"config/20\""),
        };
        // One rendered App is reused for every entry. Each click retries inside WaitForAssertion
        // until the new node's list has rendered.
        var app = SignedIn("/config/1");
        foreach (var n in nodes)
        {
            Navigation.NavigateTo($"/config/{n.Node}");
            app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, n.Row).QuerySelector("td")!.Click()).GetAwaiter().GetResult(), Wait);
            // The full address is compared, localhost base included, so the path must match
            // exactly, trailing segment and all.
            app.WaitForAssertion(() => Assert.Equal("http://localhost" + n.Page, Navigation.Uri), Wait);
            // Shows is a markup fragment: an input's value, the page heading, or a link back to
            // the node.
            app.WaitForAssertion(() => Assert.Contains(n.Shows, app.Markup), Wait);
        }
        // The gates have no page of their own: their lists only.
        Navigation.NavigateTo("/config/17");
        // Nodes 17 and the next one only list rows; no row is opened.
        app.WaitForAssertion(() => Assert.Contains("Import dziennika", app.Find("tbody").TextContent), Wait);
        // Node compares the untrimmed text exactly.
        Node(app, "Wzorce zadań");
        app.WaitForAssertion(() => Assert.Contains("Przeliczenie wykonania", app.Find("tbody").TextContent), Wait);
    }

    [Fact]
    public void Add_creates_a_record_that_goes_to_its_page_and_shows_in_the_list()
    {
        var app = SignedIn("/config/12");
        // The first .grid-operation on this page must be Add.
        app.WaitForAssertion(() => app.InvokeAsync(() => app.Find(".grid-operation").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal("http://localhost/config/12/menu/1/emailtype/", Navigation.Uri), Wait);
        // Inputs are addressed by position: 0 takes the code, 1 the name. The first change waits
        // for the form to render.
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll("form input")[0].Change("ALARM")).GetAwaiter().GetResult(), Wait);
        app.FindAll("form input")[1].Change("Alarm budżetowy");
        app.Find("form").Submit();
        Saved(app);
        app.WaitForAssertion(() => Assert.Equal("http://localhost/config/12/menu/1/emailtype/3", Navigation.Uri), Wait);
        // The new type has id 3 and its code is stored in CodeF.
        Assert.Equal("ALARM", Store.EmailTypes.Single(t => t.EmailTypeId == 3).CodeF);
        Navigation.NavigateTo("/config/12");
        app.WaitForAssertion(() => Assert.Contains("Alarm budżetowy", app.Find("tbody").TextContent), Wait);
    }

    [Fact]
    public void Copy_adds_a_copy_and_opens_it_and_its_editor_updates_the_copy()
    {
        var app = SignedIn("/config/3");
        // The copy of the category opens at id 4 and keeps its code.
        app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, "Wskaźniki").QuerySelectorAll(".row-operation").First(b => b.TextContent == "Kopiuj").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal("http://localhost/config/datasourcecategory/4", Navigation.Uri), Wait);
        Assert.Equal("WSK", Store.DataSourceCategories.Single(c => c.DataSourceCategoryId == 4).Code);
        // The editor loads the copy and its save updates it (no new category).
        app.WaitForAssertion(() => Assert.Contains("value=\"WSK\"", app.Markup), Wait);
        // Input 1 is the name.
        app.FindAll("form input")[1].Change("Wskaźniki 2");
        app.Find("form").Submit();
        Saved(app);
        // A count of 4, with the renamed row at index 3, shows the save updated the copy rather
        // than adding a fifth.
        Assert.Equal(4, Store.DataSourceCategories.Count);
        Assert.Equal("Wskaźniki 2", Store.DataSourceCategories[3].NameF);
    }

    [Fact]
    public void Copy_and_delete_of_email_and_user_rows_send_their_ids()
    {
        var app = SignedIn("/config/16");
        app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, "Dobre dane").QuerySelectorAll(".row-operation").First(b => b.TextContent == "Kopiuj").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal("http://localhost/config/16/menu/1/emailslogan/4", Navigation.Uri), Wait);
        // The slogan copy gets id 4 and the same body.
        Assert.Equal("Dobre dane to dobre decyzje.", Store.EmailSlogans.Single(s => s.EmailSloganId == 4).BodyF);

        Navigation.NavigateTo("/config/19");
        app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, "anowak").QuerySelectorAll(".row-operation").First(b => b.TextContent == "Kopiuj").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Equal("http://localhost/config/users/4", Navigation.Uri), Wait);
        // The user copy gets id 4 and carries two context rows.
        Assert.Equal(2, Store.UserContexts.Count(c => c.UsersId == 4));
        Navigation.NavigateTo("/config/19");
        app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, "pwisniewski").QuerySelectorAll(".row-operation").First(b => b.TextContent == "Usuń").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.DoesNotContain("pwisniewski", app.Find("tbody").TextContent), Wait);
        // Deleting user 3 also removes its role links.
        Assert.DoesNotContain(Store.Users, u => u.UsersId == 3);
        Assert.DoesNotContain(Store.UserRoles, l => l.UsersId == 3);
    }

    [Fact]
    public void Delete_removes_the_row_and_a_record_in_use_stays_with_the_reason()
    {
        var app = SignedIn("/config/13");
        app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, "Raport dzienny sprzedaży").QuerySelectorAll(".row-operation").First(b => b.TextContent == "Usuń").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.DoesNotContain("Raport dzienny sprzedaży", app.Find("tbody").TextContent), Wait);
        // One email body remains after the delete.
        Assert.Single(Store.EmailBodies);

        // A type that still has a body is refused, with the reason, and its row stays.
        Node(app, "Typy");
        app.WaitForAssertion(() => app.InvokeAsync(() => Row(app, "Przypomnienie").QuerySelectorAll(".row-operation").First(b => b.TextContent == "Usuń").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Typ ma treści wiadomości", app.Markup), Wait);
        Assert.Contains("Przypomnienie", app.Find("tbody").TextContent);
        // Both types remain after the refusal.
        Assert.Equal(2, Store.EmailTypes.Count);
    }

    [Fact]
    public void Editor_updates_by_its_id_inserts_without_one_and_refuses_an_empty_name()
    {
        var app = SignedIn("/config/1/companygroup/1");
        app.WaitForAssertion(() => Assert.Contains("value=\"Grupa Kapitałowa Alfa\"", app.Markup), Wait);
        app.Find("form input").Change("Grupa Alfa Holding");
        app.Find("form").Submit();
        Saved(app);
        // Single() proves the update added no second group.
        Assert.Equal("Grupa Alfa Holding", Store.CompanyGroups.Single().NameF);
        Assert.Equal("http://localhost/config/1/companygroup/1", Navigation.Uri);

        // Without an id (Add): an empty name is refused by the form; Cancel asks before leaving.
        Navigation.NavigateTo("/config/1");
        app.WaitForAssertion(() => app.InvokeAsync(() => app.Find(".grid-operation").Click()).GetAwaiter().GetResult(), Wait);
        // The submit retries until the empty Add form has rendered.
        app.WaitForAssertion(() => app.Find("form").Submit(), Wait);
        app.WaitForAssertion(() => Assert.Contains("Pole jest wymagane", app.Markup), Wait);
        // The refused form inserts nothing.
        Assert.Single(Store.CompanyGroups);
        app.FindAll("button").First(b => b.TextContent.Trim() == "Anuluj").Click();
        app.WaitForAssertion(() => Assert.Contains("Porzucić dodawanie nowego elementu?", app.Markup), Wait);
        app.FindAll("button").First(b => b.TextContent.Trim() == "Nie").Click();
        // Answering "Nie" keeps the page at the empty editor address.
        Assert.Equal("http://localhost/config/1/companygroup/", Navigation.Uri);

        // A name given: the group is inserted and the page goes to it.
        app.Find("form input").Change("Grupa Beta");
        app.Find("form").Submit();
        // The insert gets id 2, and the address moves to it.
        app.WaitForAssertion(() => Assert.Equal("http://localhost/config/1/companygroup/2", Navigation.Uri), Wait);
        Assert.Equal("Grupa Beta", Store.CompanyGroups.Single(g => g.CompanyGroupId == 2).NameF);
        app.WaitForAssertion(() => Assert.Contains("value=\"Grupa Beta\"", app.Markup), Wait);

        // The stand-in gone: the save says that it failed.
        Server.StopAsync().GetAwaiter().GetResult();
        // With Server stopped, this save cannot complete and the page shows the connection error.
        app.Find("form input").Change("Grupa Gamma");
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Brak połączenia...", app.Markup), Wait);
    }
}
