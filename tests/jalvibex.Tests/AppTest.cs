using System.Collections.Concurrent;
using Bunit;
using jalvibex.Client;
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Server;

// One test at a time: each starts its own stand-in and renders the whole client, which a busy machine slows down.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace jalvibex.Tests;

/// <summary>
/// Each test gets a fresh server stand-in on 127.0.0.1 (free port) and the client's own services
/// (Program.AddServices), whose HttpClient goes through AddHeadersDelegatingHandler to it.
/// </summary>
public abstract class AppTest : BunitContext, IAsyncLifetime
{
    protected WebApplication Server = default!;
    protected Store Store => Server.Services.GetRequiredService<Store>();
    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();
    protected IAppDataService AppData => Services.GetRequiredService<IAppDataService>();
    protected HttpClient Http => Services.GetRequiredService<HttpClient>();
    /// <summary>The browser's localStorage, as Blazored.LocalStorage reaches it.</summary>
    protected readonly Dictionary<string, string?> Storage = new();
    /// <summary>Reads of Storage answer later, as the browser's do, so the caller awaits and other components go on meanwhile.</summary>
    protected bool StorageAnswersLater;
    /// <summary>Each request the stand-in received: its path and its Usercontext header.</summary>
    protected readonly ConcurrentQueue<(string Path, string Context)> Requests = new();

    public async Task InitializeAsync()
    {
        Server = ServerHost.Create(new[] { "--urls", "http://127.0.0.1:0" });
        Server.Use((ctx, next) => { Requests.Enqueue((ctx.Request.Path, ctx.Request.Headers["Usercontext"].ToString())); return next(); });
        await Server.StartAsync();
        JSInterop.Mode = JSRuntimeMode.Loose;
        JSInterop.AddInvocationHandler(new JsCall<string?>("localStorage.getItem", a => Storage.GetValueOrDefault((string)a[0]!), () => StorageAnswersLater));
        JSInterop.AddInvocationHandler(new JsCall<bool>("localStorage.hasOwnProperty", a => Storage.ContainsKey((string)a[0]!)));
        JSInterop.AddInvocationHandler(new JsCall<Microsoft.JSInterop.Infrastructure.IJSVoidResult>("localStorage.setItem", a => Storage[(string)a[0]!] = (string?)a[1]));
        JSInterop.AddInvocationHandler(new JsCall<Microsoft.JSInterop.Infrastructure.IJSVoidResult>("localStorage.removeItem", a => Storage.Remove((string)a[0]!)));
        JSInterop.AddInvocationHandler(new JsCall<int>("getWindowHeight", a => 900));
        jalvibex.Client.Program.AddServices(Services, Server.Urls.First() + "/");
    }

    async Task IAsyncLifetime.DisposeAsync()
    {
        await base.DisposeAsync();
        await Server.DisposeAsync();
    }

    /// <summary>The whole client (router, layouts, pages) opened at an address.</summary>
    protected IRenderedComponent<App> Open(string pUri)
    {
        Navigation.NavigateTo(pUri);
        return Render<App>();
    }

    /// <summary>Signs in through the login page as a user would, then opens pUri.</summary>
    protected IRenderedComponent<App> SignedIn(string pUri, string pEmail = "admin@jalvibex.pl", string pPassword = "Admin123!")
    {
        var app = Open("/login");
        SignIn(app, pEmail, pPassword);
        Navigation.NavigateTo(pUri);
        return app;
    }

    /// <summary>Fills in and sends the login page that pApp shows, and waits for the home page.</summary>
    protected void SignIn(IRenderedComponent<App> pApp, string pEmail, string pPassword)
    {
        pApp.WaitForElement("input[type=password]");
        pApp.Find("input[type=text]").Change(pEmail);
        pApp.Find("input[type=password]").Change(pPassword);
        pApp.Find("form").Submit();
        pApp.WaitForAssertion(() => Assert.Equal("http://localhost/", Navigation.Uri), TimeSpan.FromSeconds(10));
    }

    /// <summary>Checks pAssertion until it passes (10 s at most): for what the stand-in holds, which no render announces.</summary>
    protected static void Eventually(Action pAssertion)
    {
        for (var start = DateTime.UtcNow; ; Thread.Sleep(100))
        {
            try { pAssertion(); return; }
            catch (Exception) when (DateTime.UtcNow - start < TimeSpan.FromSeconds(10)) { }
        }
    }

    sealed class JsCall<T>(string pIdentifier, Func<object?[], object?> pAnswer, Func<bool>? pLater = null)
        : JSRuntimeInvocationHandlerBase<T>(i => i.Identifier == pIdentifier, false)
    {
        protected override async Task<T> HandleAsync(JSRuntimeInvocation pInvocation)
        {
            if (pLater?.Invoke() == true) await Task.Yield();
            return (T)(pAnswer(pInvocation.Arguments.ToArray()) is T v ? v : default!);
        }
    }
}
