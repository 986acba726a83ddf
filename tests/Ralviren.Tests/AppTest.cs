using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Ralviren.Host;
using Ralviren.ViewModels.Engagement;
using Ralviren.StubServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralviren.Tests;

/// <summary>
/// Starts the stub server on a free loopback port and the app on the host's phone against it, then
/// drives it as a user would: typed taps and fields through the host's screen, bound commands.
/// </summary>
public abstract class AppTest : IDisposable
{
    readonly WebApplication server;
    readonly string address;
    readonly string properties = Path.Combine(Path.GetTempPath(), $"ralviren-{Guid.NewGuid()}.json");
    protected readonly Store Store;
    protected Screen Screen;

    protected AppTest()
    {
        server = Server.Create(new[] { "--urls", "http://127.0.0.1:0" });
        server.StartAsync().Wait();
        Store = server.Services.GetRequiredService<Store>();
        address = server.Urls.First() + "/";
        Restart();
    }

    public void Dispose()
    {
        StopServer();
        File.Delete(properties);
    }

    /// <summary>Stops the server, so that the app's next requests fail as on a lost network.</summary>
    protected void StopServer() => server.DisposeAsync().AsTask().Wait();

    /// <summary>Starts the app again, as the phone would, with the properties it saved.</summary>
    protected void Restart()
    {
        Screen = new Screen(Phone.Start(address, properties));
        Screen.Show();
    }

    protected string Tap(string target) => Screen.Command("tap " + target);

    protected string Type(string field, string text) => Screen.Command($"type {field} {text}");

    protected string Alert => Screen.Phone.Alerts.FirstOrDefault()?.Message;

    protected T ViewModel<T>() => (T)Screen.Page.BindingContext;

    /// <summary>Logs in from the welcome page as a seeded user: manager, csuite, client or staff.</summary>
    protected void LogIn(string user, string password = null)
    {
        Tap("Login");
        Type("email@example.com", user + "@ralviren.example");
        Type("******", password ?? user + "1");
        Tap("Submit");
    }

    protected void Menu(string page)
    {
        Screen.Command("menu");
        Tap(page);
    }

    /// <summary>Fills the form for Acme Retail, None for future opportunities.</summary>
    protected void FillOverview()
    {
        Type("Search account", "Acme");
        Tap("Acme Retail");
        Type("Engagement Name", "Mobile Revamp");
        var form = ViewModel<EngagementViewModel>();
        Screen.Do(() =>
        {
            foreach (var choice in new[] { form.DeliveryGCommand, form.ScopeACommand, form.ResourceGCommand, form.CustomerGCommand,
                form.InfraACommand, form.QualityRCommand, form.ManagedCommand, form.NoneCommand, form.GoodCommand })
                choice.Execute(null);
        });
        Type("Client feedback", "Happy with the pilot");
        Type("Updates", "Pilot live");
        Type("Dependencies", "Store Wi-Fi");
        Type("Risks", "None so far");
    }
}
