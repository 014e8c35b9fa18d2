/*
 * Tests that loading the add-on's crash notification picks the newest application crash from the
 * events store. They check that the crash's guid and display date are recorded in the app-state
 * store, and that Load returns a reason when it does not trigger. Each test gets a fresh Host. Its
 * events file, state file and console capture are created with the test and removed by Dispose, so
 * a CurrentCulture set inside a test is restored afterward. Events must be written before Load,
 * which reads them through the stores in the parameters Host builds.
 */
using System;
using System.Globalization;
using Addon.Interfaces.V4;
using Microsoft.FSharp.Core;
using Xunit;
using ChoiceMessage = Addon.Common.Utilities.ChoiceMessage;

public sealed class CrashDetectionTests : IDisposable
{
    private readonly Host host = new Host();

    public void Dispose() { host.Dispose(); }

    [Fact]
    public void LoadTakesTheNewestApplicationCrashOfAnyCase()
    {
        // The crash one day old beats those three and five days old, though its type differs from
        // theirs in case and surrounding spaces; the disk alert, newer still at half a day, is not
        // a crash and is passed over.
        host.Events(Host.Alert("application_crash", "old", 3, "Photo Viewer"), Host.Alert(" Application_CRASH ", "new", 1, "Text Editor"), Host.Alert("APPLICATION_CRASH", "older", 5, "Mail"), Host.Alert("disk_space_low", "disk", 0.5, "Disk"));
        IToolboxCustomNotificationV4 notification = new NewAppCrash.l();

        Assert.Equal(Tuple.Create(true, ""), notification.Load(host.Parameters()));
        Assert.Equal("Text Editor", notification.ShortDescription);
        // The stored guid is the winning alert's guid, which later loads compare against to tell a
        // repeat of this crash from a new one.
        Assert.Equal("new", host.State.RequestEntry(TestInterfaces.latestGuidKey).Value);
    }

    [Fact]
    public void ANewCrashStoresItsGuidAndDateAndClearsTheStatus()
    {
        // Thai culture uses the Buddhist calendar by default, so a date written or read with the
        // current culture would carry a different year; the stored date has to stay
        // culture-invariant.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // A different stored guid makes the crash guid-1 that Host.Loaded writes count as new.
        host.State.AddEntry(TestInterfaces.latestGuidKey, "previous");
        host.State.AddEntry(TestInterfaces.displayDateKey, "2020-01-01T00:00:00Z");
        host.State.AddEntry(TestInterfaces.statusKey, "dismissed");
        IToolboxCustomNotificationV4 notification = host.Loaded();

        Assert.Equal("guid-1", host.State.RequestEntry(TestInterfaces.latestGuidKey).Value);
        // A new crash removes the stored status instead of keeping the earlier "dismissed".
        Assert.Null(host.State.RequestEntry(TestInterfaces.statusKey));
        Assert.Equal(notification.DisplayDate.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), host.State.RequestEntry(TestInterfaces.displayDateKey).Value);
        // The display date is the moment of Load, not the alert's own time, which is a day
        // earlier.
        Assert.InRange(notification.DisplayDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
    }

    [Fact]
    public void TheSameCrashKeepsItsStoredDate()
    {
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // Same guid as Host.Loaded's alert, so the stored date and status must be kept.
        host.State.AddEntry(TestInterfaces.latestGuidKey, "guid-1");
        host.State.AddEntry(TestInterfaces.displayDateKey, "2026-01-02T03:04:05Z");
        host.State.AddEntry(TestInterfaces.statusKey, "read");
        IToolboxCustomNotificationV4 notification = host.Loaded();

        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), notification.DisplayDate);
        // DateTime equality ignores Kind, so the UTC kind of the parsed date is checked on its
        // own.
        Assert.Equal(DateTimeKind.Utc, notification.DisplayDate.Kind);
        Assert.Equal("2026-01-02T03:04:05Z", host.State.RequestEntry(TestInterfaces.displayDateKey).Value);
        Assert.Equal("read", host.State.RequestEntry(TestInterfaces.statusKey).Value);
    }

    [Fact]
    public void AnUnreadableStoredDateIsReplacedByNow()
    {
        host.State.AddEntry(TestInterfaces.latestGuidKey, "guid-1");
        // Not in the yyyy-MM-ddTHH:mm:ssZ form, so it cannot be parsed and is overwritten with the
        // current time, just as for a new crash.
        host.State.AddEntry(TestInterfaces.displayDateKey, "13/12/2026 noon");
        IToolboxCustomNotificationV4 notification = host.Loaded();

        Assert.Equal(notification.DisplayDate.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), host.State.RequestEntry(TestInterfaces.displayDateKey).Value);
        Assert.InRange(notification.DisplayDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
    }

    [Fact]
    public void LoadGivesTheReasonWhenNothingTriggers()
    {
        IToolboxCustomNotificationV4 notification = new NewAppCrash.l();
        // The only crash is 31 days old, too old to be counted, and the disk alert is not a crash.
        host.Events(Host.Alert("application_crash", "too-old", 31, "Photo Viewer"), Host.Alert("disk_space_low", "disk", 1, "Disk"));
        Assert.Equal(Tuple.Create(false, "appcrash_not_found"), notification.Load(host.Parameters()));
        Assert.Equal(Tuple.Create(false, "event_datastore_missing"), notification.Load(host.Parameters(withEvents: false)));
        // The events still hold no usable crash, yet the missing app-state store is what gets
        // reported, so that check comes before the crash search.
        Assert.Equal(Tuple.Create(false, "appstate_datastore_missing"), notification.Load(host.Parameters(withAppState: false)));

        // An application name of only a space counts as missing.
        host.Events(Host.Alert("application_crash", "no-name", 1, " "));
        Assert.Equal(Tuple.Create(false, "app_name_missing"), notification.Load(host.Parameters()));
    }

    [Fact]
    public void AnExceptOutcomeOrAThrownExceptionSurfacesAsNotificationException()
    {
        Exception cause = new InvalidOperationException("store locked");
        // An Except outcome carries an exception and a message; Load raises NotificationException
        // with that message and with the exception as inner.
        HookedNotification notification = new HookedNotification { outcome = FSharpChoice<TestInterfaces.TriggerInfo, ChoiceMessage>.NewChoice2Of2(ChoiceMessage.NewExcept(Tuple.Create(cause, "check failed"))) };
        NotificationBase.NotificationException excepted = Assert.Throws<NotificationBase.NotificationException>(() => ((IToolboxCustomNotificationV4)notification).Load(host.Parameters()));
        Assert.Equal("check failed", excepted.Message);
        Assert.Same(cause, excepted.InnerException);

        // With outcome left null the hook throws the cause itself, and Load wraps it, taking the
        // message from the cause.
        notification = new HookedNotification { thrown = cause };
        NotificationBase.NotificationException wrapped = Assert.Throws<NotificationBase.NotificationException>(() => ((IToolboxCustomNotificationV4)notification).Load(host.Parameters()));
        Assert.Equal("store locked", wrapped.Message);
        Assert.Same(cause, wrapped.InnerException);
    }
}

/// <summary>
/// The add-on's notification with its hooks answering as a test sets them.
/// </summary>
public sealed class HookedNotification : NewAppCrash.l
{
    /// <summary>
    /// Returned by checkTriggering when set; when null, the hook throws thrown instead.
    /// </summary>
    public FSharpChoice<TestInterfaces.TriggerInfo, ChoiceMessage> outcome;
    public Exception thrown;

    public override FSharpChoice<TestInterfaces.TriggerInfo, ChoiceMessage> checkTriggering(LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification)
    {
        if (outcome == null)
        {
            throw thrown;
        }
        return outcome;
    }

    public override FSharpChoice<Unit, ChoiceMessage> handleAction(string notificationEvent, System.Collections.Generic.IEnumerable<Tuple<string, string>> arguments, LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification)
    {
        // Every action callback throws thrown without consulting outcome.
        throw thrown;
    }
}
