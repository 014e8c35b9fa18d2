// Does the host program's part: builds the load parameters from the stand-ins in stubs/, loads
// the notification, shows what the host would display and forwards the user's clicks.
// Usage: dotnet run --project example -- <events.json> <state-file> <language> [event ...]
using System;
using System.Linq;
using Addon.Interfaces.V4;
using AddOn.Interfaces.V1;
using HostStubs;
using IEventDataStoreAdapter.V2;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

IToolboxCustomNotificationV4 notification = new NewAppCrash.l();
LoadParametersV4 parameters = new LoadParametersV4(
    new FixedLocale(args[2]),
    FSharpOption<IAppStateDataStoreAdapterV1>.Some(new FileAppStateStore(args[1])),
    FSharpOption<IEventDataStoreAdapterV2>.Some(new FileEventDataStore(args[0])),
    new ConsoleTelemetry(),
    new ConsoleLogger());

Console.WriteLine($"Load: {notification.Load(parameters)}");
Console.WriteLine($"Id: {notification.Id}");
Console.WriteLine($"Version: {notification.Version}");
Console.WriteLine($"Rank: {notification.Rank}");
Console.WriteLine($"Level: {notification.Level}");
Console.WriteLine($"Category: {notification.Category}");
Console.WriteLine($"Title: {notification.Title}");
Console.WriteLine($"ShortDescription: {notification.ShortDescription}");
Console.WriteLine($"ToastTitle: {notification.ToastTitle}");
Console.WriteLine($"ToastDescription: {notification.ToastDescription}");
Console.WriteLine($"DisplayDate: {notification.DisplayDate:u}");
Console.WriteLine($"Status: {notification.Status}");
foreach (string notificationEvent in args.Skip(3))
{
    FSharpAsync.RunSynchronously(notification.HandleCallbackAsync(notificationEvent, new Tuple<string, string>[0]), null, null);
    Console.WriteLine($"Status after {notificationEvent}: {notification.Status}");
}
Console.WriteLine(notification.HTML);
notification.Dispose();
