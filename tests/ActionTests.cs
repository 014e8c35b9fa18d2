/*
 * Tests the New.App.Crash notification's status and callbacks through a Host helper that builds
 * load parameters, captures console output and loads a notification. xUnit makes a fresh Host for
 * each test and disposes it after through Dispose. The tests check the status mapped from the
 * stored app-state value and the click, log and telemetry lines each event writes. They also check
 * that a callback's exception is logged and tracked rather than thrown, that Dispose leaves Status
 * unanswered, and that Condition.condition is one shared object.
 */
using System;
using System.Threading.Tasks;
using Addon.Interfaces.V3;
using Addon.Interfaces.V4;
using Microsoft.FSharp.Core;
using Xunit;
using ChoiceMessage = Addon.Common.Utilities.ChoiceMessage;

public sealed class ActionTests : IDisposable
{
    private readonly Host host = new Host();

    public void Dispose() { host.Dispose(); }

    [Fact]
    public void StatusMapsTheStoredValue()
    {
        IToolboxCustomNotificationV4 notification = host.Loaded();

        Assert.Equal(ToolboxNotificationStatusV3.Unread, notification.Status);
        // "archived" and the capitalised "Read" both give Other, so the mapping is case-sensitive
        // and knows only unread, read and dismissed.
        foreach (Tuple<string, ToolboxNotificationStatusV3> stored in new[] { Tuple.Create("unread", ToolboxNotificationStatusV3.Unread), Tuple.Create("read", ToolboxNotificationStatusV3.Read), Tuple.Create("dismissed", ToolboxNotificationStatusV3.Dismissed), Tuple.Create("archived", ToolboxNotificationStatusV3.Other), Tuple.Create("Read", ToolboxNotificationStatusV3.Other) })
        {
            // Writing through the store after Load changes Status, so Status reads app state on
            // each access rather than caching it.
            host.State.AddEntry(TestInterfaces.statusKey, stored.Item1);
            Assert.Equal(stored.Item2, notification.Status);
        }
    }

    [Fact]
    public void DismissTracksTheClickLogsAndStoresDismissed()
    {
        IToolboxCustomNotificationV4 notification = host.Loaded();
        Host.Click(notification, "dismiss");

        Assert.Equal(ToolboxNotificationStatusV3.Dismissed, notification.Status);
        // Dismiss writes three lines in order: the click on button_dismiss navigating to the
        // overview page, the info log of SetAppstateValue, then its telemetry. The trailing spaces
        // come from None values, which ConsoleTelemetry prints as empty text.
        Assert.Equal(
            "track click New.App.Crash 1 button_dismiss on /notifications/details: navigate to /notifications/overview \n" +
            "info New.App.Crash 1 SetAppstateValue: dismissed\n" +
            "track action New.App.Crash 1 SetAppstateValue: dismissed \n", host.Output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void ArchiveReadAppCrashAndOtherEventsDoTheirOwnPart()
    {
        IToolboxCustomNotificationV4 notification = host.Loaded();

        Host.Click(notification, "archive");
        // Archive has no Status of its own, so the raw stored text is checked instead.
        Assert.Equal("archived", host.State.RequestEntry(TestInterfaces.statusKey).Value);
        Assert.Contains("info New.App.Crash 1 SetAppstateValue: archived\ntrack action New.App.Crash 1 SetAppstateValue: archived", host.Output.ToString().Replace("\r", ""));

        Host.Click(notification, "read");
        Assert.Equal(ToolboxNotificationStatusV3.Read, notification.Status);
        Assert.Contains("info New.App.Crash 1 SetAppstateValue: read\ntrack action New.App.Crash 1 SetAppstateValue: read", host.Output.ToString().Replace("\r", ""));

        // Clearing the captured output leaves the next asserts only what app_crash writes.
        host.Output.GetStringBuilder().Clear();
        Host.Click(notification, "app_crash");
        // app_crash only tracks a click on link_app_crashes and stores nothing, so Status stays
        // Read.
        Assert.Equal("track click New.App.Crash 1 link_app_crashes on /notifications/details: navigate to /system_information/appcrashes ", host.Output.ToString().Trim('\r', '\n'));
        Assert.Equal(ToolboxNotificationStatusV3.Read, notification.Status);

        host.Output.GetStringBuilder().Clear();
        // Event names match case-sensitively: "Dismiss" writes nothing and leaves the status as it
        // was.
        Host.Click(notification, "Dismiss");
        Assert.Equal("", host.Output.ToString());
        Assert.Equal(ToolboxNotificationStatusV3.Read, notification.Status);
    }

    [Fact]
    public void AnExceptionInACallbackIsLoggedAndTrackedNotThrown()
    {
        // The outcome makes Load return (false, "quiet"), the reason of the DoNotTrigger, and
        // thrown is raised once a click reaches the action.
        IToolboxCustomNotificationV4 notification = new HookedNotification { outcome = FSharpChoice<TestInterfaces.TriggerInfo, ChoiceMessage>.NewChoice2Of2(ChoiceMessage.NewDoNotTrigger(Tuple.Create("quiet", (FSharpOption<string>)null))), thrown = new InvalidOperationException("action failed") };
        Assert.Equal(Tuple.Create(false, "quiet"), notification.Load(host.Parameters()));

        // The click must finish without throwing; the failure shows only as an error log line and
        // a TrackException line, both under "handlecallbackasync_exception".
        Host.Click(notification, "dismiss");
        Assert.Contains("error New.App.Crash 1 handlecallbackasync_exception: System.InvalidOperationException: action failed", host.Output.ToString());
        Assert.Contains("track exception handlecallbackasync_exception: action failed", host.Output.ToString());
    }

    [Fact]
    public async Task DisposeReleasesTheSharedParameterMailbox()
    {
        IToolboxCustomNotificationV4 notification = Host.InNewProcess();
        Assert.Equal(ToolboxNotificationStatusV3.Unread, notification.Status);
        notification.Dispose();

        // After Dispose, reading Status is expected to block. The test passes when WhenAny returns
        // the 2000 ms delay, meaning the read had not finished by then.
        Task<ToolboxNotificationStatusV3> status = Task.Run(() => notification.Status);
        Assert.NotSame(status, await Task.WhenAny(status, Task.Delay(2000)));
    }

    [Fact]
    public void EveryReadOfConditionSharesOneBuilder()
    {
        Assert.NotNull(Addon.Common.Condition.condition);
        // Two reads must return the very same object, not a new builder each time.
        Assert.Same(Addon.Common.Condition.condition, Addon.Common.Condition.condition);
    }
}
