using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using Addon.Interfaces.V4;
using AddOn.Interfaces.V1;
using HostStubs;
using IEventDataStoreAdapter.V2;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part for one test, with the stand-ins in stubs/: an events file and an
/// app-state file in a folder of its own, and the console that the logger and telemetry write to.
/// </summary>
public sealed class Host : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly TextWriter console = Console.Out;
    private readonly CultureInfo culture = CultureInfo.CurrentCulture;
    public readonly StringWriter Output = new StringWriter();
    public readonly FileAppStateStore State;

    public Host()
    {
        State = new FileAppStateStore(Path.Combine(folder, "state.json"));
        Console.SetOut(Output);
    }

    public static SystemAlertV2 Alert(string type, string guid, double daysAgo, string appName)
    {
        return new SystemAlertV2(new AlertV2(type, "Crash of " + appName, guid, DateTime.UtcNow.AddDays(-daysAgo)), new[] { new AlertKeyValuesV2("ApplicationName", appName) });
    }

    public void Events(params SystemAlertV2[] alerts)
    {
        File.WriteAllText(Path.Combine(folder, "events.json"), JsonSerializer.Serialize(alerts));
    }

    public LoadParametersV4 Parameters(string language = "en", bool withAppState = true, bool withEvents = true)
    {
        return new LoadParametersV4(
            new FixedLocale(language),
            withAppState ? FSharpOption<IAppStateDataStoreAdapterV1>.Some(State) : null,
            withEvents ? FSharpOption<IEventDataStoreAdapterV2>.Some(new FileEventDataStore(Path.Combine(folder, "events.json"))) : null,
            new ConsoleTelemetry(),
            new ConsoleLogger());
    }

    /// <summary>
    /// A notification loaded with one crash of "Text Editor".
    /// </summary>
    public IToolboxCustomNotificationV4 Loaded(string language = "en")
    {
        Events(Alert("application_crash", "guid-1", 1, "Text Editor"));
        IToolboxCustomNotificationV4 notification = new NewAppCrash.l();
        Xunit.Assert.Equal(Tuple.Create(true, ""), notification.Load(Parameters(language)));
        return notification;
    }

    public static void Click(IToolboxCustomNotificationV4 notification, string notificationEvent)
    {
        FSharpAsync.RunSynchronously(notification.HandleCallbackAsync(notificationEvent, new Tuple<string, string>[0]), null, null);
    }

    /// <summary>
    /// The add-on's agents are static and shared by the process. This loads the add-on's assembly
    /// once more, with statics of its own, as a new host process would see it.
    /// </summary>
    public static IToolboxCustomNotificationV4 InNewProcess()
    {
        Assembly addon = new AssemblyLoadContext(null).LoadFromAssemblyPath(typeof(NewAppCrash).Assembly.Location);
        return (IToolboxCustomNotificationV4)Activator.CreateInstance(addon.GetType("NewAppCrash+l"));
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentCulture = culture;
        Directory.Delete(folder, true);
    }
}
