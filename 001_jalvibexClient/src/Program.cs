/*
 * Starts the WebAssembly app by mounting App at #app and HeadOutlet after head, then registers the
 * services the components depend on. AddServices is static and takes the base address, so the
 * registration does not depend on the host.
 */
using Blazored.LocalStorage;
using jalvibex.Client.FrameWork;
using jalvibex.Extensions;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;

namespace jalvibex.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");
            AddServices(builder.Services, builder.HostEnvironment.BaseAddress);
            await builder.Build().RunAsync();
        }

        /// <summary>
        /// Registers everything the pages inject; every request goes through AddHeadersDelegatingHandler.
        /// </summary>
        public static void AddServices(IServiceCollection services, string pBaseAddress)
        {
            services.AddMudServices();
            services.AddBlazoredLocalStorage();
            // A singleton, so the handler and LoginStateProvider share the same instance.
            services.AddSingleton<IAppDataService, AppDataService>();
            // Each scope gets its own HttpClient aimed at the host's base address, with the
            // handler built around the shared app data.
            services.AddScoped(sp => new HttpClient(new AddHeadersDelegatingHandler(sp.GetRequiredService<IAppDataService>())) { BaseAddress = new Uri(pBaseAddress) });
            services.AddScoped<gfBase>();
            services.AddScoped<JavaScriptInterop>();
            services.AddAuthorizationCore();
            // To reach NotifyChanged, code that injects AuthenticationStateProvider has to cast it
            // to LoginStateProvider.
            services.AddScoped<AuthenticationStateProvider, LoginStateProvider>();
        }
    }
}
