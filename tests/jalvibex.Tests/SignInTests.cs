/*
 * Checks sign-in, the user-context select and the context id the client sends, by rendering the
 * app through the AppTest base and inspecting its navigation, stored values and recorded requests.
 * Most tests start from SignedIn or Open and poll with a ten-second limit, since each step waits
 * on the test server. Choose opens the context select and clicks the wanted item, retrying each
 * step until the popover has rendered.
 */
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Bunit;
using jalvibex.Client;
using jalvibex.Shared.RequestResponse;
using Microsoft.Extensions.DependencyInjection;

namespace jalvibex.Tests;

public class SignInTests : AppTest
{
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void Anonymous_visit_goes_to_the_login_page()
    {
        var app = Open("/");
        app.WaitForAssertion(() => Assert.EndsWith("/login", Navigation.Uri), TimeSpan.FromSeconds(10));
        app.WaitForElement("input[type=password]");
        // The root address of the anonymous visit is kept in AppData.UriBeforeLogging.
        Assert.Equal("http://localhost/", AppData.UriBeforeLogging);
    }

    [Fact]
    public void Home_shows_in_the_layout_and_each_context_sends_its_own_id_and_reads_its_own_stored_level()
    {
        var app = SignedIn("/");
        app.WaitForAssertion(() => Assert.Contains("Wybierz zakładkę", app.Markup), Wait);
        Assert.Contains("Sprawozdania", app.Find(".mud-drawer").TextContent);
        Assert.Equal(1, AppData.UserId);
        app.WaitForAssertion(() => Assert.Equal("Firma Alfa", app.Find(".context-select input").GetAttribute("value")), Wait);
        // Written before switching, under a key that holds context 1, so the level read for
        // context 1001 must not pick it up; the route checked below therefore ends at the bare
        // group code.
        Storage["Filter_UserContext_1_roczne_treeViewMenu"] = "_c_1"; // the level stored in "Firma Alfa"
        Choose(app, "Grupa");
        Assert.Equal(1001, AppData.UserContextId);
        Navigation.NavigateTo("/frmBudgetMainList");
        // Retries the click until the list has a matching cell, and clicks on the renderer's
        // thread.
        app.WaitForAssertion(() => app.InvokeAsync(() => app.FindAll(".mud-table-body td").First(e => e.TextContent == "Budżet 2026").Click()).GetAwaiter().GetResult(), Wait);
        app.WaitForAssertion(() => Assert.EndsWith("/app/roczne/id/51/code/g_51", Navigation.Uri), Wait);
        // The last request carries the chosen context's id.
        Assert.Equal("1001", Requests.Last().Context);
    }

    [Fact]
    public void A_second_sign_in_in_the_same_tab_offers_the_second_users_contexts()
    {
        var app = SignedIn("/");
        app.WaitForAssertion(() => Assert.Equal("Firma Alfa", app.Find(".context-select input").GetAttribute("value")), Wait);
        Navigation.NavigateTo("/login");
        SignIn(app, "anna.nowak@jalvibex.pl", "Anna123!");
        Choose(app, "Firma Beta");
        // The popover lists only the second user's contexts.
        Assert.DoesNotContain("Grupa", app.Find(".mud-popover-provider").TextContent);
        Assert.Equal(1002, AppData.UserContextId);
    }

    [Fact]
    public async Task A_restarted_client_with_a_stored_sign_in_sends_the_users_id_from_the_first_request()
    {
        // Signs in over HTTP and stores the response locally, so the app rendered below starts
        // with a stored sign-in as a restarted client would.
        var login = await (await Http.PostAsJsonAsync("api/user/login", new LoginRequest { Email = "admin@jalvibex.pl", Password = "Admin123!" })).Content.ReadFromJsonAsync<LoginResponse>();
        await Services.GetRequiredService<ILocalStorageService>().SetItemAsync("loginResponse", login);
        Requests.Clear();
        StorageAnswersLater = true;
        var app = Open("/frmBudgetMainList");
        app.WaitForAssertion(() => Assert.Contains("Budżet 2026", app.Markup), Wait);
        // Requests were cleared first, so every request the restarted app made must carry context
        // 1.
        Assert.All(Requests, r => Assert.Equal("1", r.Context));
    }

    static void Choose(IRenderedComponent<App> pApp, string pContext)
    {
        // WaitForAssertion retries each click until Find or First stops throwing, because the
        // select and its popover render after earlier steps.
        pApp.WaitForAssertion(() => pApp.Find(".context-select").Click(), Wait);
        pApp.WaitForAssertion(() => pApp.FindAll(".mud-popover-open .mud-list-item").First(e => e.TextContent.Contains(pContext)).Click(), Wait);
        pApp.WaitForAssertion(() => Assert.Equal(pContext, pApp.Find(".context-select input").GetAttribute("value")));
    }

    [Fact]
    public void Wrong_password_stays_on_login_with_the_server_message()
    {
        var app = Open("/login");
        app.WaitForElement("input[type=password]");
        app.Find("input[type=text]").Change("admin@jalvibex.pl");
        app.Find("input[type=password]").Change("zle-haslo");
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Nieprawidłowy login lub hasło", app.Markup), TimeSpan.FromSeconds(10));
        Assert.EndsWith("/login", Navigation.Uri);
    }

    [Fact]
    public void Malformed_or_empty_fields_show_the_validation_messages()
    {
        var app = Open("/login");
        app.WaitForElement("input[type=password]");
        app.Find("input[type=text]").Change("nie-email");
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Nieprawidłowy adres email", app.Markup));
        Assert.Contains("Pole jest wymagane", app.Markup);
        // No log row is stored after a submit with invalid fields.
        Assert.Empty(Store.UsersLogs);
    }
}
