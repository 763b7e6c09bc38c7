using Bunit;

namespace jalvibex.Tests;

public class SignInTests : AppTest
{
    [Fact]
    public void Anonymous_visit_goes_to_the_login_page()
    {
        var app = Open("/");
        app.WaitForAssertion(() => Assert.EndsWith("/login", Navigation.Uri), TimeSpan.FromSeconds(10));
        app.WaitForElement("input[type=password]");
        Assert.Equal("http://localhost/", AppData.UriBeforeLogging);
    }

    [Fact]
    public void Home_shows_in_the_layout_and_the_context_choice_sets_the_context()
    {
        var app = SignedIn("/");
        app.WaitForAssertion(() => Assert.Contains("Wybierz zakładkę", app.Markup), TimeSpan.FromSeconds(10));
        Assert.Contains("Sprawozdania", app.Find(".mud-drawer").TextContent);
        Assert.Equal(1, AppData.UserId);
        app.Find(".context-select").Click();
        app.WaitForAssertion(() => Assert.Contains("Grupa", app.Find(".mud-popover-open").TextContent), TimeSpan.FromSeconds(10));
        app.FindAll(".mud-popover-open .mud-list-item").First(e => e.TextContent.Contains("Grupa")).Click();
        app.WaitForAssertion(() => Assert.Equal("Grupa", AppData.UserContextName));
        Assert.Equal(1, AppData.UserContextId);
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
        Assert.Empty(Store.UsersLogs);
    }
}
