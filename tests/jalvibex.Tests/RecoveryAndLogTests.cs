/*
 * Drives the password-recovery page and the client's error logging through bUnit against the
 * server run by the AppTest base. RequestRecovery opens the recovery route, types an address into
 * the page's input and submits the form. Each test then polls the markup for up to ten seconds,
 * because the answer arrives over HTTP. The theory stops that server and either leaves its address
 * unanswered or binds a bare application there that returns 502 with no body, so the page gets a
 * failure that carries no server message. The last test calls LogAdd directly and checks the log
 * row the store received.
 */
using Bunit;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using jalvibex.Client.FrameWork;
using Microsoft.Extensions.DependencyInjection;

namespace jalvibex.Tests;

public class RecoveryAndLogTests : AppTest
{
    IRenderedComponent<jalvibex.Client.App> RequestRecovery(string pEmail)
    {
        var app = Open("/config/recover-password");
        // WaitForElement retries until an input exists, so the Find calls below, which throw when
        // nothing matches, get an element.
        app.WaitForElement("input");
        app.Find("input").Change(pEmail);
        app.Find("form").Submit();
        return app;
    }

    [Fact]
    public void Recovery_for_a_known_address_shows_the_sent_text()
    {
        var app = RequestRecovery("anna.nowak@jalvibex.pl");
        app.WaitForAssertion(() => Assert.Contains("otrzymasz na niego powiadomienie", app.Markup), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void Recovery_refuses_an_unknown_address_with_the_server_error_and_a_malformed_one_with_the_validation_message()
    {
        var app = RequestRecovery("nikt@jalvibex.pl");
        app.WaitForAssertion(() => Assert.Contains("Nie znaleziono użytkownika", app.Markup), TimeSpan.FromSeconds(10));
        // The same rendered page is reused: the malformed value must raise the validation message,
        // and the final check shows the success text appeared in neither round.
        app.Find("input").Change("to-nie-adres");
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Nieprawidłowy adres email", app.Markup));
        Assert.DoesNotContain("otrzymasz na niego powiadomienie", app.Markup);
    }

    [Theory]
    [InlineData(false)] // the server is unreachable
    [InlineData(true)]  // an error answer with an empty body (a gateway's) comes in the server's place
    public async Task Recovery_that_fails_without_a_server_answer_says_so_and_unlocks_the_form(bool pGatewayAnswers)
    {
        // The address is read before stopping so the 502 application can bind to it.
        var myUrl = Server.Urls.First();
        await Server.StopAsync();
        await using var gateway = WebApplication.Create(new[] { "--urls", myUrl });
        gateway.Run(c => { c.Response.StatusCode = 502; return Task.CompletedTask; });
        if (pGatewayAnswers) await gateway.StartAsync();
        var app = RequestRecovery("anna.nowak@jalvibex.pl");
        app.WaitForAssertion(() => Assert.Contains("Brak połączenia...", app.Markup), TimeSpan.FromSeconds(10));
        Assert.False(app.Find("input").HasAttribute("disabled"));
        Assert.Empty(app.FindAll(".mud-progress-circular"));
    }

    [Fact]
    public void After_sign_in_a_logged_error_reaches_the_server_with_the_user()
    {
        var app = SignedIn("/");
        // The layout has read the stored sign-in, which LogAdd sends, once it shows the user's context.
        app.WaitForAssertion(() => Assert.Equal("Firma Alfa", app.Find(".context-select input").GetAttribute("value")), TimeSpan.FromSeconds(10));
        app.InvokeAsync(() => Services.GetRequiredService<gfBase>().LogAdd(new InvalidOperationException("Błąd wczytania"), "LoadData: api/report/reportlist")).GetAwaiter().GetResult();
        Eventually(() => Assert.Contains(Store.UsersLogs, l => l.Login == "admin" && l.UsersId == 1 && l.Status == "Error" && l.Descrition == "Błąd wczytania"));
    }
}
