// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
namespace Server;

public static class ServerHost
{
    // Builds the app; every call gets its own Store loaded fresh from the data files.
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ApplicationName = typeof(ServerHost).Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory
        });
        builder.WebHost.UseStaticWebAssets(); // the client's files also outside Development (no-op without a manifest)
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSingleton(new Store(Path.Combine(AppContext.BaseDirectory, "data")));

        var app = builder.Build();
        app.UseBlazorFrameworkFiles();
        app.UseStaticFiles();
        UserApi.Map(app);
        ConfigApi.Map(app);
        CompanyApi.Map(app);
        BudgetApi.Map(app);
        ReportApi.Map(app);
        app.MapFallbackToFile("index.html");
        return app;
    }
}
