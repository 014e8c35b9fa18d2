/*
 * Tests the notice that Load builds from the add-on's embedded resources. They cover the HTML with
 * its placeholders filled, the user's language with fallback to English, text direction and date
 * format. They also check the properties the host reads and the empty state before any load. Each
 * test uses a fresh Host, whose captured console output shows whether a callback logged anything.
 */
using System;
using System.Globalization;
using System.Reflection;
using Addon.Interfaces.V3;
using Addon.Interfaces.V4;
using Microsoft.FSharp.Core;
using Xunit;
using ChoiceMessage = Addon.Common.Utilities.ChoiceMessage;

public sealed class NoticeTests : IDisposable
{
    private readonly Host host = new Host();

    public void Dispose() { host.Dispose(); }

    [Fact]
    public void LoadBuildsTheNoticeFromTheAddonsResources()
    {
        IToolboxCustomNotificationV4 notification = host.Loaded();

        string html = notification.HTML;
        // A leftover double brace would be a template placeholder that was never filled.
        Assert.DoesNotContain("{{", html);
        Assert.Contains("dir=\"ltr\"", html);
        Assert.Contains("<h1>An application crashed</h1>", html);
        Assert.Contains("An application on this computer stopped working.", html);
        Assert.Contains(">Dismiss</button>", html);
        Assert.Contains(">View app crashes</a>", html);
        Assert.Contains("id: \"New.App.Crash\", version: \"1\"", html);
        Assert.Contains("<svg class=\"status_icon\"", html);
        // The date appears in local time in the en pattern, for example 3/5/2026 2:07 PM.
        Assert.Contains(notification.DisplayDate.ToLocalTime().ToString("M/d/yyyy h:mm tt"), html);
    }

    /// <summary>
    /// French has no translation, so title and buttons fall back to English while the date still
    /// takes the French d/M/yyyy order; Arabic falls back likewise but the page is right-to-left,
    /// and its date is checked with the thread culture's general "g" pattern.
    /// </summary>
    [Theory]
    [InlineData("de", "Eine Anwendung ist abgestürzt", ">Schließen</button>", "dir=\"ltr\"", "d.M.yyyy HH:mm")]
    [InlineData("fr", "An application crashed", ">Dismiss</button>", "dir=\"ltr\"", "d/M/yyyy HH:mm")]
    [InlineData("ar", "An application crashed", ">View app crashes</a>", "dir=\"rtl\"", "g")]
    public void TheNoticeFollowsTheUsersLanguageAndFallsBackToEnglish(string language, string title, string text, string direction, string dateFormat)
    {
        IToolboxCustomNotificationV4 notification = host.Loaded(language);

        Assert.Equal(title, notification.Title);
        Assert.Contains(text, notification.HTML);
        Assert.Contains(direction, notification.HTML);
        Assert.Contains(notification.DisplayDate.ToLocalTime().ToString(dateFormat), notification.HTML);
    }

    [Fact]
    public void AMissingResourceStopsLoadWithItsName()
    {
        host.Events(Host.Alert("application_crash", "guid-1", 1, "Text Editor"));
        // WithoutResources looks for the template in the test assembly, which does not embed
        // Notification.html, so Load returns a failure naming that resource.
        IToolboxCustomNotificationV4 notification = new WithoutResources();

        Assert.Equal(Tuple.Create(false, "failure_missing_resource: Notification.html"), notification.Load(host.Parameters()));
    }

    [Fact]
    public void TheHostIsShownTheLastLoadedNotice()
    {
        IToolboxCustomNotificationV4 notification = host.Loaded();

        Assert.Equal("New.App.Crash", notification.Id);
        Assert.Equal(1, notification.Version);
        Assert.Equal(201, notification.Rank);
        Assert.Equal(ToolboxNotificationLevelV3.Info, notification.Level);
        Assert.Equal(ToolboxNotificationCategoryV4.Warning, notification.Category);
        Assert.Equal("An application crashed", notification.Title);
        Assert.Equal("Text Editor", notification.ShortDescription);
        Assert.Equal("Text Editor", notification.ToastDescription);
        // The toast title is the alert's own title, "Crash of " plus the app name, while both
        // descriptions are the bare name.
        Assert.Equal("Crash of Text Editor", notification.ToastTitle);
        // DisplayDate matches the stored string to the second when formatted in the invariant
        // pattern.
        Assert.Equal(host.State.RequestEntry(TestInterfaces.displayDateKey).Value, notification.DisplayDate.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
    }

    [Fact]
    public void BeforeAnyLoadTheNoticeIsEmptyAndCallbacksAreDropped()
    {
        // A copy of the add-on loaded in its own load context, so no earlier test's Load has
        // filled its shared statics.
        IToolboxCustomNotificationV4 notification = Host.InNewProcess();

        Assert.Equal("", notification.Title);
        Assert.Equal("", notification.ShortDescription);
        Assert.Equal("", notification.HTML);
        // Before any load DisplayDate is about now; the range allows a minute either way.
        Assert.InRange(notification.DisplayDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        Assert.Equal(ToolboxNotificationStatusV3.Unread, notification.Status);
        // The logger and telemetry write to the console that Host captures, so empty output shows
        // the dismiss callback was dropped.
        Host.Click(notification, "dismiss");
        Assert.Equal("", host.Output.ToString());
    }
}

/// <summary>
/// The add-on's notification building its notice from an assembly that holds no resources.
/// </summary>
public sealed class WithoutResources : NewAppCrash.l
{
    /// <summary>
    /// Only the assembly searched for resources changes; the rest of buildHtml runs as in the
    /// add-on.
    /// </summary>
    public override FSharpChoice<string, ChoiceMessage> buildHtml(LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification, Assembly assembly, TestInterfaces.TriggerInfo triggerInfo)
    {
        return base.buildHtml(loadParameters, notification, typeof(WithoutResources).Assembly, triggerInfo);
    }
}
