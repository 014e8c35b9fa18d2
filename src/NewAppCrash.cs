/*
 * Decides whether to show a crash notification for the newest application-crash alert of the past
 * 30 days, renders its HTML, and records what the user did with it. Each step is a small
 * FSharpFunc object chained with FSharpx Choice.bind, so the first Choice2Of2 (a ChoiceMessage
 * such as DoNotTrigger) stops the chain and is returned unchanged. Triggering and event handling
 * share an app-state store holding the last seen crash guid, its display date and a status entry.
 * Rendering loads three embedded resources, then four translations with an English fallback, and
 * substitutes them all into the HTML template in one final pass.
 */
using AddOn.Interfaces.V1;
using FSharpx;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using static FSharpx.Choice;

/// <summary>
/// Container for the notification type and the function objects it chains; each helper class wraps
/// one step as an FSharpFunc so it can be handed to bind or to the Option and Seq combinators.
/// </summary>
static public class NewAppCrash {

    /// <summary>
    /// The notification the host instantiates; its three overrides each start a bind chain whose
    /// later steps live in the helper classes below.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class l : NotificationBase.ToolboxNotificationBase {

        /// <summary>
        /// The host creates the notification without arguments. Its id is the one that the stored
        /// "notification.New.App.Crash.*" keys name.
        /// </summary>
        public l() : base("New.App.Crash", 1) {
        }

        /// <summary>
        /// Produces the finished HTML or the first failure met along the way; the chain runs
        /// WithHtml, WithScript, WithCss, WithTitle, WithDismiss, WithAppCrashes and finally
        /// WithCrashMessage.
        /// </summary>
        [CompilationArgumentCounts(new int[] {1, 1, 1, 1})]
        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> buildHtml(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, System.Reflection.Assembly assembly, TestInterfaces.TriggerInfo triggerInfo) {
            // The HTML template is loaded first; if loadResource fails, WithHtml is never invoked
            // and that failure is the result.
            return bind<string, string, Addon.Common.Utilities.ChoiceMessage>(new WithHtml(loadParameters, notification, assembly, triggerInfo), NotificationBase.loadResource("Notification.html", assembly));
        }

        /// <summary>
        /// Succeeds with a TriggerInfo only when an app-state store, an event store, a recent crash
        /// and a non-blank application name are all available; otherwise returns the first
        /// DoNotTrigger or other failure.
        /// </summary>
        [CompilationArgumentCounts(new int[] {1, 1})]
        public override FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage> checkTriggering(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification) {
            // getAppstate yields the app-state store that CheckWithAppState and TriggerForCrash
            // read and write.
            return bind<AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1, TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>(new CheckWithAppState(loadParameters), NotificationBase.getAppstate(loadParameters));
        }

        /// <summary>
        /// Reacts to a user event on the rendered notification; the arguments sequence is not used
        /// by HandleEvent.
        /// </summary>
        [CompilationArgumentCounts(new int[] {1, 1, 1, 1})]
        public override FSharpChoice<Microsoft.FSharp.Core.Unit, Addon.Common.Utilities.ChoiceMessage> handleAction(string notificationEvent, IEnumerable<Tuple<string, string>> arguments, Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification) {
            // If getAppstate fails, no telemetry, logging or status write happens and its failure
            // is returned.
            return bind<AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1, Microsoft.FSharp.Core.Unit, Addon.Common.Utilities.ChoiceMessage>(new HandleEvent(notificationEvent, loadParameters, notification), NotificationBase.getAppstate(loadParameters));
        }

    }

    /// <summary>
    /// Last rendering step: holds every piece gathered by the earlier steps and receives the crash
    /// message translation as its argument.
    /// </summary>
    [Serializable]
    internal sealed class WithCrashMessage : FSharpFunc<string, FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>> {

        /// <summary>
        /// Used only for its text direction value when filling the {{RTL}} placeholder.
        /// </summary>
        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        /// <summary>
        /// Supplies the display date shown in the notification.
        /// </summary>
        public TestInterfaces.TriggerInfo triggerInfo;

        /// <summary>
        /// The raw template from Notification.html, still containing all placeholders.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string html;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string css;

        /// <summary>
        /// The script from Notification.js with {{id}} and {{version}} already filled in by
        /// WithCss.
        /// </summary>
        public string js;

        /// <summary>
        /// Locale language code that picks the date format for {{Display_Date}}.
        /// </summary>
        public string language;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string title;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string dismiss;

        /// <summary>
        /// Translated text for the AppCrashes key, resolved by WithDismiss.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string appCrashes;

        [DebuggerNonUserCode]
        internal WithCrashMessage(Addon.Interfaces.V4.LoadParametersV4 loadParameters, TestInterfaces.TriggerInfo triggerInfo, string html, string css, string js, string language, string title, string dismiss, string appCrashes) {
            this.loadParameters = loadParameters;
            this.triggerInfo = triggerInfo;
            this.html = html;
            this.css = css;
            this.js = js;
            this.language = language;
            this.title = title;
            this.dismiss = dismiss;
            this.appCrashes = appCrashes;
        }

        /// <summary>
        /// Performs every substitution with string.Replace, which replaces all occurrences and
        /// leaves a missing placeholder untouched, so the result is always Choice1Of2.
        /// </summary>
        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> Invoke(string crashMessage) {
            // Script and stylesheet go in first, so any later placeholder text inside them, such
            // as {{Title}}, is substituted as well.
            string withAssets = html.Replace("/*{{javascript}}*/", js).Replace("/*{{css}}*/", css);
            // textDirection derives the direction value from the load parameters.
            withAssets = withAssets.Replace("{{RTL}}", NotificationBase.textDirection(loadParameters));
            string withText = withAssets.Replace("{{Title}}", title);
            // The translated crash message becomes the body text.
            withText = withText.Replace("{{Body}}", crashMessage);
            // The status icon is a fixed inline SVG block, identical on every render.
            string withIcon = withText.Replace("{{Status_Icon}}", "<svg class=\"status_icon\" version=\"1.1\" id=\"Layer_1\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" x=\"0px\" y=\"0px\"\r\n            viewBox=\"0 0 48 48\" style=\"enable-background:new 0 0 48 48;\" xml:space=\"preserve\">\r\n            <style type=\"text/css\">\r\n            .st0{fill:#FFFFFF;}\r\n            .st1{fill-rule:evenodd;clip-rule:evenodd;fill:#FF9900;}\r\n            </style>\r\n            <circle class=\"st0\" cx=\"24\" cy=\"24\" r=\"23\"/>\r\n            <path id=\"warning-1\" class=\"st1\" d=\"M24,38.5c-1.4,0-2.5-1.1-2.5-2.5s1.1-2.5,2.5-2.5s2.5,1.1,2.5,2.5S25.4,38.5,24,38.5z M22,10h4\r\n            v20h-4V10z M24,0C10.7,0,0,10.7,0,24s10.7,24,24,24s24-10.7,24-24S37.3,0,24,0z\"/>\r\n            </svg>\r\n            ");
            // The stored date is converted to local time and formatted with the pattern returned
            // for the current language.
            string withDate = withIcon.Replace("{{Display_Date}}", triggerInfo.displayDateValue.ToLocalTime().ToString(TestInterfaces.getDateTimeFormat(language)));
            // Dismiss and AppCrashes are replaced last; the joined replacements produce the final
            // page.
            return FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.NewChoice1Of2(withDate.Replace("{{Dismiss}}", dismiss).Replace("{{AppCrashes}}", appCrashes));
        }

    }

    /// <summary>
    /// Last link of the two-argument curried formatter used for the missing CrashMessage warning;
    /// it just forwards the second string.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageWarningFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal CrashMessageWarningFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Takes the first formatter argument and returns the wrapper that accepts the second, so
    /// InvokeFast can apply both strings in turn.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageWarningFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal CrashMessageWarningFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new CrashMessageWarningFormatRest(rest);
        }

    }

    /// <summary>
    /// Writes a warning for the notification's id and version when a logger is available.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageWarnLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal CrashMessageWarnLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Warn(notification.Id, notification.Version, msg);
            // Returning null is the F# unit value.
            return null;
        }

    }

    /// <summary>
    /// Picks the logger out of the load parameters returned by the shared V1 parameter state.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageWarnLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal CrashMessageWarnLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// Builds the GetAdapters message that carries the reply channel for the parameter state's
    /// answer.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageWarnParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal CrashMessageWarnParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Writes an informational line for the notification's id and version when a logger is
    /// available.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageInfoLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal CrashMessageInfoLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Info(notification.Id, notification.Version, msg);
            return null;
        }

    }

    /// <summary>
    /// Same projection to the logger as the warning path, used for the info message.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageInfoLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal CrashMessageInfoLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// Request message for the info log; the state is asked again rather than reusing the earlier
    /// reply.
    /// </summary>
    [Serializable]
    internal sealed class CrashMessageInfoParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal CrashMessageInfoParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Receives the Dismiss translation, then resolves the CrashMessage translation before handing
    /// off to WithCrashMessage.
    /// </summary>
    [Serializable]
    internal sealed class WithAppCrashes : FSharpFunc<string, FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>> {

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        public System.Reflection.Assembly assembly;

        public TestInterfaces.TriggerInfo triggerInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string html;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string css;

        public string js;

        public string language;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string title;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string dismiss;

        [DebuggerNonUserCode]
        internal WithAppCrashes(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, System.Reflection.Assembly assembly, TestInterfaces.TriggerInfo triggerInfo, string html, string css, string js, string language, string title, string dismiss) {
            this.loadParameters = loadParameters;
            this.notification = notification;
            this.assembly = assembly;
            this.triggerInfo = triggerInfo;
            this.html = html;
            this.css = css;
            this.js = js;
            this.language = language;
            this.title = title;
            this.dismiss = dismiss;
        }

        /// <summary>
        /// Gets its result by looking up CrashMessage in the current language and binding the
        /// outcome into WithCrashMessage.
        /// </summary>
        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> Invoke(string appCrashes) {
            // The next step is built first so it captures the appCrashes text received here.
            WithCrashMessage next = new WithCrashMessage(loadParameters, triggerInfo, html, css, js, language, title, dismiss, appCrashes);
            // Translations are read from resources in the given assembly.
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> translation = Addon.Common.Utilities.GetTranslation("CrashMessage", language, assembly);
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2 failure = translation as FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2;
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> crashMessage;
            // Only a DoNotTrigger failure triggers the English retry; any other failure is passed
            // on unchanged and stops the chain.
            if (failure != null && failure.Item is Addon.Common.Utilities.ChoiceMessage.DoNotTrigger) {
                // A curried sprintf formatter with two %s slots.
                FSharpFunc<string, FSharpFunc<string, string>> warningFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("warning: %s_%s_missing"));
                // With language "de" this yields "warning: de_CrashMessage_missing".
                string message = FSharpFunc<string, string>.InvokeFast<string>(new CrashMessageWarningFormat(warningFormat), language, "CrashMessage");
                // The logger comes from the shared V1 parameter state; if it replies with no
                // parameters, nothing is logged and the flow continues.
                OptionModule.Iterate<ILoggerAdapterV1>(new CrashMessageWarnLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new CrashMessageWarnLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new CrashMessageWarnParametersRequest(), null)));
                // Produces "Attempting to retrieve default language: en".
                message = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Attempting to retrieve default language: %s")).Invoke("en");
                OptionModule.Iterate<ILoggerAdapterV1>(new CrashMessageInfoLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new CrashMessageInfoLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new CrashMessageInfoParametersRequest(), null)));
                // The English lookup result is used as is; if it also fails, bind propagates that
                // failure.
                crashMessage = Addon.Common.Utilities.GetTranslation("CrashMessage", "en", assembly);
            } else {
                crashMessage = translation;
            }
            // On success the crash message text flows into WithCrashMessage; on failure the chain
            // ends here.
            return bind<string, string, Addon.Common.Utilities.ChoiceMessage>(next, crashMessage);
        }

    }

    /// <summary>
    /// Forwarding tail of the formatter used for the missing AppCrashes warning.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesWarningFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal AppCrashesWarningFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the language to the warning formatter and wraps the remainder for the key argument.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesWarningFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal AppCrashesWarningFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new AppCrashesWarningFormatRest(rest);
        }

    }

    /// <summary>
    /// Emits the AppCrashes warning through the logger, if one was obtained.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesWarnLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal AppCrashesWarnLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Warn(notification.Id, notification.Version, msg);
            return null;
        }

    }

    /// <summary>
    /// Extracts the logger adapter for the AppCrashes warning.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesWarnLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal AppCrashesWarnLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// GetAdapters request used for the AppCrashes warning.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesWarnParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal AppCrashesWarnParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Emits the AppCrashes English-fallback info line.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesInfoLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal AppCrashesInfoLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Info(notification.Id, notification.Version, msg);
            return null;
        }

    }

    /// <summary>
    /// Extracts the logger adapter for the AppCrashes info line.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesInfoLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal AppCrashesInfoLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// GetAdapters request used for the AppCrashes info line.
    /// </summary>
    [Serializable]
    internal sealed class AppCrashesInfoParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal AppCrashesInfoParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Receives the Dismiss translation's predecessor (the title) chain state and adds the dismiss
    /// text before resolving AppCrashes.
    /// </summary>
    [Serializable]
    internal sealed class WithDismiss : FSharpFunc<string, FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>> {

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        public System.Reflection.Assembly assembly;

        public TestInterfaces.TriggerInfo triggerInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string html;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string css;

        public string js;

        public string language;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string title;

        [DebuggerNonUserCode]
        internal WithDismiss(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, System.Reflection.Assembly assembly, TestInterfaces.TriggerInfo triggerInfo, string html, string css, string js, string language, string title) {
            this.loadParameters = loadParameters;
            this.notification = notification;
            this.assembly = assembly;
            this.triggerInfo = triggerInfo;
            this.html = html;
            this.css = css;
            this.js = js;
            this.language = language;
            this.title = title;
        }

        /// <summary>
        /// Looks up AppCrashes in the current language, falling back to English on DoNotTrigger,
        /// then binds into WithAppCrashes.
        /// </summary>
        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> Invoke(string dismiss) {
            // Captures the dismiss text passed in so the later steps can place it in {{Dismiss}}.
            WithAppCrashes next = new WithAppCrashes(loadParameters, notification, assembly, triggerInfo, html, css, js, language, title, dismiss);
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> translation = Addon.Common.Utilities.GetTranslation("AppCrashes", language, assembly);
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2 failure = translation as FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2;
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> appCrashes;
            // The English retry happens only for DoNotTrigger; other failures go through
            // untouched.
            if (failure != null && failure.Item is Addon.Common.Utilities.ChoiceMessage.DoNotTrigger) {
                FSharpFunc<string, FSharpFunc<string, string>> warningFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("warning: %s_%s_missing"));
                // With language "fr" this yields "warning: fr_AppCrashes_missing".
                string message = FSharpFunc<string, string>.InvokeFast<string>(new AppCrashesWarningFormat(warningFormat), language, "AppCrashes");
                OptionModule.Iterate<ILoggerAdapterV1>(new AppCrashesWarnLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new AppCrashesWarnLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new AppCrashesWarnParametersRequest(), null)));
                message = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Attempting to retrieve default language: %s")).Invoke("en");
                OptionModule.Iterate<ILoggerAdapterV1>(new AppCrashesInfoLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new AppCrashesInfoLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new AppCrashesInfoParametersRequest(), null)));
                // English result is used without a further check; its failure ends the chain.
                appCrashes = Addon.Common.Utilities.GetTranslation("AppCrashes", "en", assembly);
            } else {
                appCrashes = translation;
            }
            // Success passes the AppCrashes text on; failure is returned from buildHtml.
            return bind<string, string, Addon.Common.Utilities.ChoiceMessage>(next, appCrashes);
        }

    }

    /// <summary>
    /// Forwarding tail of the formatter used for the missing Dismiss warning.
    /// </summary>
    [Serializable]
    internal sealed class DismissWarningFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal DismissWarningFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the language and returns the wrapper awaiting the key name.
    /// </summary>
    [Serializable]
    internal sealed class DismissWarningFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal DismissWarningFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new DismissWarningFormatRest(rest);
        }

    }

    /// <summary>
    /// Emits the Dismiss warning through the logger when one exists.
    /// </summary>
    [Serializable]
    internal sealed class DismissWarnLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal DismissWarnLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Warn(notification.Id, notification.Version, msg);
            return null;
        }

    }

    /// <summary>
    /// Extracts the logger adapter for the Dismiss warning.
    /// </summary>
    [Serializable]
    internal sealed class DismissWarnLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal DismissWarnLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// GetAdapters request used for the Dismiss warning.
    /// </summary>
    [Serializable]
    internal sealed class DismissWarnParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal DismissWarnParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Emits the Dismiss English-fallback info line.
    /// </summary>
    [Serializable]
    internal sealed class DismissInfoLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal DismissInfoLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Info(notification.Id, notification.Version, msg);
            return null;
        }

    }

    /// <summary>
    /// Extracts the logger adapter for the Dismiss info line.
    /// </summary>
    [Serializable]
    internal sealed class DismissInfoLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal DismissInfoLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// GetAdapters request used for the Dismiss info line.
    /// </summary>
    [Serializable]
    internal sealed class DismissInfoParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal DismissInfoParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Receives the resolved title and resolves the Dismiss translation before passing on to
    /// WithDismiss.
    /// </summary>
    [Serializable]
    internal sealed class WithTitle : FSharpFunc<string, FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>> {

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        public System.Reflection.Assembly assembly;

        public TestInterfaces.TriggerInfo triggerInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string html;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string css;

        public string js;

        public string language;

        [DebuggerNonUserCode]
        internal WithTitle(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, System.Reflection.Assembly assembly, TestInterfaces.TriggerInfo triggerInfo, string html, string css, string js, string language) {
            this.loadParameters = loadParameters;
            this.notification = notification;
            this.assembly = assembly;
            this.triggerInfo = triggerInfo;
            this.html = html;
            this.css = css;
            this.js = js;
            this.language = language;
        }

        /// <summary>
        /// Note the shift by one: the argument is the title, while the lookup here is for Dismiss.
        /// </summary>
        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> Invoke(string title) {
            WithDismiss next = new WithDismiss(loadParameters, notification, assembly, triggerInfo, html, css, js, language, title);
            // Dismiss text is looked up in the language chosen by WithCss.
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> translation = Addon.Common.Utilities.GetTranslation("Dismiss", language, assembly);
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2 failure = translation as FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2;
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> dismiss;
            // Only DoNotTrigger leads to the English retry and its two log lines.
            if (failure != null && failure.Item is Addon.Common.Utilities.ChoiceMessage.DoNotTrigger) {
                FSharpFunc<string, FSharpFunc<string, string>> warningFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("warning: %s_%s_missing"));
                // With language "es" this yields "warning: es_Dismiss_missing".
                string message = FSharpFunc<string, string>.InvokeFast<string>(new DismissWarningFormat(warningFormat), language, "Dismiss");
                OptionModule.Iterate<ILoggerAdapterV1>(new DismissWarnLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new DismissWarnLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new DismissWarnParametersRequest(), null)));
                message = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Attempting to retrieve default language: %s")).Invoke("en");
                OptionModule.Iterate<ILoggerAdapterV1>(new DismissInfoLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new DismissInfoLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new DismissInfoParametersRequest(), null)));
                // The English lookup is not rechecked; its failure propagates.
                dismiss = Addon.Common.Utilities.GetTranslation("Dismiss", "en", assembly);
            } else {
                dismiss = translation;
            }
            // On success the dismiss text reaches WithDismiss.
            return bind<string, string, Addon.Common.Utilities.ChoiceMessage>(next, dismiss);
        }

    }

    /// <summary>
    /// Forwarding tail of the formatter used for the missing CrashTitle warning.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleWarningFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal CrashTitleWarningFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the language and returns the wrapper awaiting the key name.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleWarningFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal CrashTitleWarningFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new CrashTitleWarningFormatRest(rest);
        }

    }

    /// <summary>
    /// Emits the CrashTitle warning through the logger when one exists.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleWarnLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal CrashTitleWarnLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Warn(notification.Id, notification.Version, msg);
            return null;
        }

    }

    /// <summary>
    /// Extracts the logger adapter for the CrashTitle warning.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleWarnLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal CrashTitleWarnLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// GetAdapters request used for the CrashTitle warning.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleWarnParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal CrashTitleWarnParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Emits the CrashTitle English-fallback info line.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleInfoLogger : FSharpFunc<ILoggerAdapterV1, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;

        [DebuggerNonUserCode]
        internal CrashTitleInfoLogger(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, string msg) {
            this.notification = notification;
            this.msg = msg;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ILoggerAdapterV1 logger) {
            logger.Info(notification.Id, notification.Version, msg);
            return null;
        }

    }

    /// <summary>
    /// Extracts the logger adapter for the CrashTitle info line.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleInfoLoggerOf : FSharpFunc<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1> {

        [DebuggerNonUserCode]
        internal CrashTitleInfoLoggerOf() {
        }

        public override ILoggerAdapterV1 Invoke(AddOn.Interfaces.V1.LoadParametersV1 p) {
            return p.loggerAdapter;
        }

    }

    /// <summary>
    /// GetAdapters request used for the CrashTitle info line.
    /// </summary>
    [Serializable]
    internal sealed class CrashTitleInfoParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>, Addon.Common.UtilitiesV1.LoadParameterMsgs> {

        [DebuggerNonUserCode]
        internal CrashTitleInfoParametersRequest() {
        }

        public override Addon.Common.UtilitiesV1.LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>> rc) {
            return Addon.Common.UtilitiesV1.LoadParameterMsgs.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Receives the stylesheet, finishes the script, fixes the language for all later lookups, and
    /// resolves the CrashTitle translation.
    /// </summary>
    [Serializable]
    internal sealed class WithCss : FSharpFunc<string, FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>> {

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        public System.Reflection.Assembly assembly;

        public TestInterfaces.TriggerInfo triggerInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string html;

        /// <summary>
        /// Notification.js as loaded, before its {{id}} and {{version}} placeholders are filled.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string script;

        [DebuggerNonUserCode]
        internal WithCss(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, System.Reflection.Assembly assembly, TestInterfaces.TriggerInfo triggerInfo, string html, string script) {
            this.loadParameters = loadParameters;
            this.notification = notification;
            this.assembly = assembly;
            this.triggerInfo = triggerInfo;
            this.html = html;
            this.script = script;
        }

        /// <summary>
        /// Gets its result by preparing the script and language, then binding the CrashTitle lookup
        /// into WithTitle.
        /// </summary>
        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> Invoke(string css) {
            // Every {{id}} in the script becomes the notification id.
            string withId = script.Replace("{{id}}", notification.Id);
            // The integer version is written in decimal, so version 1 becomes "1".
            string js = withId.Replace("{{version}}", notification.Version.ToString());
            // The language is read once here and reused by every later translation lookup and by
            // the date format.
            string language = loadParameters.reaverAdapter.GetLocale().language;
            // The next step carries the finished script and the language forward.
            WithTitle next = new WithTitle(loadParameters, notification, assembly, triggerInfo, html, css, js, language);
            // The first of four translation lookups, in order CrashTitle, Dismiss, AppCrashes,
            // CrashMessage.
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> translation = Addon.Common.Utilities.GetTranslation("CrashTitle", language, assembly);
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2 failure = translation as FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>.Choice2Of2;
            FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> title;
            // Only DoNotTrigger triggers the English retry; other failures pass through and stop
            // rendering.
            if (failure != null && failure.Item is Addon.Common.Utilities.ChoiceMessage.DoNotTrigger) {
                FSharpFunc<string, FSharpFunc<string, string>> warningFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("warning: %s_%s_missing"));
                // With language "it" this yields "warning: it_CrashTitle_missing".
                string message = FSharpFunc<string, string>.InvokeFast<string>(new CrashTitleWarningFormat(warningFormat), language, "CrashTitle");
                OptionModule.Iterate<ILoggerAdapterV1>(new CrashTitleWarnLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new CrashTitleWarnLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new CrashTitleWarnParametersRequest(), null)));
                message = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Attempting to retrieve default language: %s")).Invoke("en");
                OptionModule.Iterate<ILoggerAdapterV1>(new CrashTitleInfoLogger(notification, message), OptionModule.Map<AddOn.Interfaces.V1.LoadParametersV1, ILoggerAdapterV1>(new CrashTitleInfoLoggerOf(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<AddOn.Interfaces.V1.LoadParametersV1>>(new CrashTitleInfoParametersRequest(), null)));
                // English result is used as is; if missing too, the failure is the buildHtml
                // result.
                title = Addon.Common.Utilities.GetTranslation("CrashTitle", "en", assembly);
            } else {
                title = translation;
            }
            // On success the title text reaches WithTitle.
            return bind<string, string, Addon.Common.Utilities.ChoiceMessage>(next, title);
        }

    }

    /// <summary>
    /// Receives the script text and loads the stylesheet next.
    /// </summary>
    [Serializable]
    internal sealed class WithScript : FSharpFunc<string, FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>> {

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        public System.Reflection.Assembly assembly;

        public TestInterfaces.TriggerInfo triggerInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string html;

        [DebuggerNonUserCode]
        internal WithScript(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, System.Reflection.Assembly assembly, TestInterfaces.TriggerInfo triggerInfo, string html) {
            this.loadParameters = loadParameters;
            this.notification = notification;
            this.assembly = assembly;
            this.triggerInfo = triggerInfo;
            this.html = html;
        }

        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> Invoke(string script) {
            // If Notification.css cannot be loaded, WithCss never runs and that failure is
            // returned.
            return bind<string, string, Addon.Common.Utilities.ChoiceMessage>(new WithCss(loadParameters, notification, assembly, triggerInfo, html, script), NotificationBase.loadResource("Notification.css", assembly));
        }

    }

    /// <summary>
    /// Receives the HTML template and loads the script next.
    /// </summary>
    [Serializable]
    internal sealed class WithHtml : FSharpFunc<string, FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage>> {

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        public System.Reflection.Assembly assembly;

        public TestInterfaces.TriggerInfo triggerInfo;

        [DebuggerNonUserCode]
        internal WithHtml(Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, System.Reflection.Assembly assembly, TestInterfaces.TriggerInfo triggerInfo) {
            this.loadParameters = loadParameters;
            this.notification = notification;
            this.assembly = assembly;
            this.triggerInfo = triggerInfo;
        }

        public override FSharpChoice<string, Addon.Common.Utilities.ChoiceMessage> Invoke(string html) {
            // If Notification.js cannot be loaded, WithScript never runs and that failure is
            // returned.
            return bind<string, string, Addon.Common.Utilities.ChoiceMessage>(new WithScript(loadParameters, notification, assembly, triggerInfo, html), NotificationBase.loadResource("Notification.js", assembly));
        }

    }

    /// <summary>
    /// Filter predicate that keeps only application-crash alerts.
    /// </summary>
    [Serializable]
    internal sealed class IsApplicationCrash : FSharpFunc<IEventDataStoreAdapter.V2.SystemAlertV2, bool> {

        [DebuggerNonUserCode]
        internal IsApplicationCrash() {
        }

        public override bool Invoke(IEventDataStoreAdapter.V2.SystemAlertV2 x) {
            // The type is lower-cased and trimmed before an ordinal comparison, so "
            // Application_Crash " matches as well.
            return string.Equals(x.Alert.Type.ToLowerInvariant().Trim(), "application_crash");
        }

    }

    /// <summary>
    /// Comparer that orders alerts by timestamp from newest to oldest.
    /// </summary>
    [Serializable]
    internal sealed class NewestFirst : OptimizedClosures.FSharpFunc<IEventDataStoreAdapter.V2.SystemAlertV2, IEventDataStoreAdapter.V2.SystemAlertV2, int> {

        [DebuggerNonUserCode]
        internal NewestFirst() {
        }

        /// <summary>
        /// Gets its result by comparing tick counts in reverse, so a later timestamp sorts first.
        /// </summary>
        public override int Invoke(IEventDataStoreAdapter.V2.SystemAlertV2 first, IEventDataStoreAdapter.V2.SystemAlertV2 second) {
            long secondTicks = second.Alert.TimeStamp.Ticks;
            long firstTicks = first.Alert.TimeStamp.Ticks;
            int order;
            // With first at 200 ticks and second at 100, secondTicks is smaller and -1 puts first
            // ahead; equal ticks give 0.
            if (secondTicks < firstTicks) {
                order = -1;
            } else {
                order = secondTicks > firstTicks ? 1 : 0;
            }
            return order;
        }

    }

    /// <summary>
    /// Last triggering step: pairs the found application name with the alert and its chosen display
    /// date.
    /// </summary>
    [Serializable]
    internal sealed class BuildTriggerInfo : FSharpFunc<string, FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IEventDataStoreAdapter.V2.SystemAlertV2 alert;

        public DateTime displayDate;

        [DebuggerNonUserCode]
        internal BuildTriggerInfo(IEventDataStoreAdapter.V2.SystemAlertV2 alert, DateTime displayDate) {
            this.alert = alert;
            this.displayDate = displayDate;
        }

        public override FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage> Invoke(string appName) {
            // The TriggerInfo takes the alert title, the application name and the display date,
            // and is always a success.
            return FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>.NewChoice1Of2(new TestInterfaces.TriggerInfo(alert.Alert.Title, appName, displayDate));
        }

    }

    /// <summary>
    /// Option filter that turns a null, empty or whitespace-only application name into None.
    /// </summary>
    [Serializable]
    internal sealed class IsNotBlank : FSharpFunc<string, bool> {

        [DebuggerNonUserCode]
        internal IsNotBlank() {
        }

        public override bool Invoke(string x) {
            return !String.IsNullOrWhiteSpace(x);
        }

    }

    /// <summary>
    /// Projects an alert key/value pair to its value.
    /// </summary>
    [Serializable]
    internal sealed class AlertValue : FSharpFunc<IEventDataStoreAdapter.V2.AlertKeyValuesV2, string> {

        [DebuggerNonUserCode]
        internal AlertValue() {
        }

        public override string Invoke(IEventDataStoreAdapter.V2.AlertKeyValuesV2 x) {
            return x.Value;
        }

    }

    /// <summary>
    /// Predicate that finds the application name entry among an alert's key/value pairs.
    /// </summary>
    [Serializable]
    internal sealed class IsApplicationNameKey : FSharpFunc<IEventDataStoreAdapter.V2.AlertKeyValuesV2, bool> {

        [DebuggerNonUserCode]
        internal IsApplicationNameKey() {
        }

        public override bool Invoke(IEventDataStoreAdapter.V2.AlertKeyValuesV2 x) {
            // The key is lower-cased and trimmed, so "ApplicationName" and " applicationname" both
            // match.
            return string.Equals(x.Key.ToLowerInvariant().Trim(), "applicationname");
        }

    }

    /// <summary>
    /// Decides whether the newest crash is new to this store, sets or reuses the display date, and
    /// then requires an application name.
    /// </summary>
    [Serializable]
    internal sealed class TriggerForCrash : FSharpFunc<IEventDataStoreAdapter.V2.SystemAlertV2, FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1 appState;

        [DebuggerNonUserCode]
        internal TriggerForCrash(AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1 appState) {
            this.appState = appState;
        }

        /// <summary>
        /// All app-state writes happen before the application name check, so a crash without a name
        /// still updates the stored guid and date.
        /// </summary>
        public override FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage> Invoke(IEventDataStoreAdapter.V2.SystemAlertV2 alert) {
            bool isNewCrash;
            // None is represented as null, so a null result means no guid has been stored yet.
            FSharpOption<string> latestGuid = appState.RequestEntry(TestInterfaces.latestGuidKey);
            // A crash counts as already seen only when its guid equals the stored one exactly.
            if (latestGuid != null && string.Equals(alert.Alert.Guid, latestGuid.Value)) {
                isNewCrash = false;
            } else {
                // Recording the guid now makes the next check treat this same crash as already
                // seen.
                appState.AddEntry(TestInterfaces.latestGuidKey, alert.Alert.Guid);
                isNewCrash = true;
            }
            DateTime displayDate;
            // Branch that picks the date shown in the notification.
            if (isNewCrash) {
                DateTime now = DateTime.UtcNow;
                // The date is stored as UTC with seconds precision and a trailing Z, using the
                // invariant culture so the separators do not depend on the machine.
                appState.AddEntry(TestInterfaces.displayDateKey, now.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture));
                // Removing the status lets a new crash show again even if the previous one was
                // dismissed, read or archived.
                appState.RemoveEntry(TestInterfaces.statusKey);
                displayDate = now;
            } else {
                // For a crash already seen, the first display date is reused so the shown time
                // stays stable across checks.
                FSharpOption<string> storedDate = appState.RequestEntry(TestInterfaces.displayDateKey);
                if (storedDate != null) {
                    // ParseISO8601 returns a success flag and the parsed value; the stored text
                    // drops fractions of a second, so the reused date can differ slightly from the
                    // first one.
                    Tuple<bool, DateTime> parsed = Addon.Common.Utilities.ParseISO8601(storedDate.Value);
                    // A readable stored date is taken as the display date.
                    if (parsed.Item1) {
                        displayDate = parsed.Item2;
                    } else {
                        // An unreadable stored date is overwritten with the current time.
                        DateTime now = DateTime.UtcNow;
                        appState.AddEntry(TestInterfaces.displayDateKey, now.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture));
                        displayDate = now;
                    }
                } else {
                    // A missing stored date for a known crash is also replaced by the current
                    // time.
                    DateTime now = DateTime.UtcNow;
                    appState.AddEntry(TestInterfaces.displayDateKey, now.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture));
                    displayDate = now;
                }
            }
            // The first matching application name key is used; if there is none or its value is
            // blank, the result is DoNotTrigger with "app_name_missing".
            return bind<string, TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>(new BuildTriggerInfo(alert, displayDate), Addon.Common.Utilities.OptionToChoice<Addon.Common.Utilities.ChoiceMessage, string>(Addon.Common.Utilities.ChoiceMessage.NewDoNotTrigger(new Tuple<string, FSharpOption<string>>("app_name_missing", null)), OptionModule.Filter<string>(new IsNotBlank(), OptionModule.Map<IEventDataStoreAdapter.V2.AlertKeyValuesV2, string>(new AlertValue(), SeqModule.TryFind<IEventDataStoreAdapter.V2.AlertKeyValuesV2>(new IsApplicationNameKey(), alert.AlertKeyValues)))));
        }

    }

    /// <summary>
    /// Finds the newest application crash in the event store and hands it to TriggerForCrash.
    /// </summary>
    [Serializable]
    internal sealed class FindLatestCrash : FSharpFunc<IEventDataStoreAdapter.V2.IEventDataStoreAdapterV2, FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1 appState;

        [DebuggerNonUserCode]
        internal FindLatestCrash(AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1 appState) {
            this.appState = appState;
        }

        public override FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage> Invoke(IEventDataStoreAdapter.V2.IEventDataStoreAdapterV2 eventStore) {
            // Only events from the last 30 days, counted back from the current UTC time, are
            // requested.
            IEnumerable<IEventDataStoreAdapter.V2.SystemAlertV2> events = eventStore.GetSystemEvents(DateTime.UtcNow.Subtract(new TimeSpan(30, 0, 0, 0, 0)));
            // Crashes are filtered, sorted newest first, and the head taken; Seq.sortWith is
            // stable, so equal timestamps keep the store's order.
            FSharpOption<IEventDataStoreAdapter.V2.SystemAlertV2> latestCrash = SeqModule.TryHead<IEventDataStoreAdapter.V2.SystemAlertV2>(SeqModule.SortWith<IEventDataStoreAdapter.V2.SystemAlertV2>(new NewestFirst(), SeqModule.Filter<IEventDataStoreAdapter.V2.SystemAlertV2>(new IsApplicationCrash(), events)));
            // With no crash in the window the result is DoNotTrigger with "appcrash_not_found" and
            // no app-state entry is touched.
            return bind<IEventDataStoreAdapter.V2.SystemAlertV2, TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>(new TriggerForCrash(appState), Addon.Common.Utilities.OptionToChoice<Addon.Common.Utilities.ChoiceMessage, IEventDataStoreAdapter.V2.SystemAlertV2>(Addon.Common.Utilities.ChoiceMessage.NewDoNotTrigger(new Tuple<string, FSharpOption<string>>("appcrash_not_found", null)), latestCrash));
        }

    }

    /// <summary>
    /// Entry of the triggering chain once the app-state store is available.
    /// </summary>
    [Serializable]
    internal sealed class CheckWithAppState : FSharpFunc<AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1, FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>> {

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        [DebuggerNonUserCode]
        internal CheckWithAppState(Addon.Interfaces.V4.LoadParametersV4 loadParameters) {
            this.loadParameters = loadParameters;
        }

        public override FSharpChoice<TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage> Invoke(AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1 appState) {
            // The event store is optional on the load parameters; when absent the result is
            // DoNotTrigger with "event_datastore_missing".
            return bind<IEventDataStoreAdapter.V2.IEventDataStoreAdapterV2, TestInterfaces.TriggerInfo, Addon.Common.Utilities.ChoiceMessage>(new FindLatestCrash(appState), Addon.Common.Utilities.OptionToChoice<Addon.Common.Utilities.ChoiceMessage, IEventDataStoreAdapter.V2.IEventDataStoreAdapterV2>(Addon.Common.Utilities.ChoiceMessage.NewDoNotTrigger(new Tuple<string, FSharpOption<string>>("event_datastore_missing", null)), loadParameters.eventDataStoreAdapter));
        }

    }

    /// <summary>
    /// Forwarding tail of the key/value formatter used for dismissed metadata.
    /// </summary>
    [Serializable]
    internal sealed class DismissedEntryFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal DismissedEntryFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the key and returns the wrapper awaiting the value.
    /// </summary>
    [Serializable]
    internal sealed class DismissedEntryFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal DismissedEntryFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new DismissedEntryFormatRest(rest);
        }

    }

    /// <summary>
    /// Formats one metadata pair as "key: value".
    /// </summary>
    [Serializable]
    internal sealed class DismissedEntryText : FSharpFunc<KeyValuePair<string, string>, string> {

        [DebuggerNonUserCode]
        internal DismissedEntryText() {
        }

        public override string Invoke(KeyValuePair<string, string> kvp) {
            // A two-slot sprintf formatter; key "a" with value "1" gives "a: 1".
            FSharpFunc<string, FSharpFunc<string, string>> entryFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("%s: %s"));
            return FSharpFunc<string, string>.InvokeFast<string>(new DismissedEntryFormat(entryFormat), kvp.Key, kvp.Value);
        }

    }

    /// <summary>
    /// Joins all metadata pairs with ";"; an F# map enumerates by key order, so keys a and b give
    /// "a: 1;b: 2".
    /// </summary>
    [Serializable]
    internal sealed class DismissedMetaDataText : FSharpFunc<FSharpMap<string, string>, string> {

        [DebuggerNonUserCode]
        internal DismissedMetaDataText() {
        }

        public override string Invoke(FSharpMap<string, string> meta) {
            return string.Join(";", SeqModule.Map<KeyValuePair<string, string>, string>(new DismissedEntryText(), meta));
        }

    }

    /// <summary>
    /// Innermost forwarding step of the three-argument dismissed details formatter.
    /// </summary>
    [Serializable]
    internal sealed class DismissedDetailsFormatRest2 : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal DismissedDetailsFormatRest2(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Middle step: applies the second argument and wraps the rest.
    /// </summary>
    [Serializable]
    internal sealed class DismissedDetailsFormatRest : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal DismissedDetailsFormatRest(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new DismissedDetailsFormatRest2(rest);
        }

    }

    /// <summary>
    /// Outer step: applies the first argument of the "%s: %s - %s" formatter.
    /// </summary>
    [Serializable]
    internal sealed class DismissedDetailsFormat : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format;

        [DebuggerNonUserCode]
        internal DismissedDetailsFormat(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string value) {
            FSharpFunc<string, FSharpFunc<string, string>> rest = format.Invoke(value);
            return new DismissedDetailsFormatRest(rest);
        }

    }

    /// <summary>
    /// Forwarding tail of the two-argument dismissed plain formatter.
    /// </summary>
    [Serializable]
    internal sealed class DismissedPlainFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal DismissedPlainFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the first argument of the plain formatter.
    /// </summary>
    [Serializable]
    internal sealed class DismissedPlainFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal DismissedPlainFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new DismissedPlainFormatRest(rest);
        }

    }

    /// <summary>
    /// Logs and tracks the dismiss action once telemetry and logger adapters are available.
    /// </summary>
    [Serializable]
    internal sealed class LogDismissed : FSharpFunc<Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Addon.Common.Utilities.AddonActionStrings action;

        /// <summary>
        /// Telemetry details text, set by HandleEvent to "dismissed".
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<string> details;

        /// <summary>
        /// Optional metadata; HandleEvent passes None, so the plain log form is the one reached
        /// from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<FSharpMap<string, string>> metaData;

        [DebuggerNonUserCode]
        internal LogDismissed(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, Addon.Common.Utilities.AddonActionStrings action, FSharpOption<string> details, FSharpOption<FSharpMap<string, string>> metaData) {
            this.notification = notification;
            this.action = action;
            this.details = details;
            this.metaData = metaData;
        }

        /// <summary>
        /// Gets both adapters from the tuple built by DismissedAdaptersOf and writes one info line
        /// plus one telemetry action.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1> adapters) {
            AddOn.Interfaces.V1.ITelemetryAdapterV1 telemetry = adapters.Item1;
            AddOn.Interfaces.V1.ILoggerAdapterV1 logger = adapters.Item2;
            string id = notification.Id;
            int version = notification.Version;
            // Turns metadata into text only when it is present; None stays None.
            FSharpOption<string> metaText = OptionModule.Map<FSharpMap<string, string>, string>(new DismissedMetaDataText(), metaData);
            // The log line includes the metadata text only when metadata was supplied.
            if (metaText != null) {
                FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> detailsFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string, string>>("%s: %s - %s"));
                // Produces the action text, "dismissed", and the metadata; for metadata a: 1 the
                // tail reads "dismissed - a: 1".
                logger.Info(id, version, FSharpFunc<string, string>.InvokeFast<string, string>(new DismissedDetailsFormat(detailsFormat), action.ToString(), "dismissed", metaText.Value));
            } else {
                FSharpFunc<string, FSharpFunc<string, string>> plainFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("%s: %s"));
                // Without metadata the line is the action's ToString text followed by ":
                // dismissed".
                logger.Info(id, version, FSharpFunc<string, string>.InvokeFast<string>(new DismissedPlainFormat(plainFormat), action.ToString(), "dismissed"));
            }
            // Telemetry receives the raw details and metadata options, not the formatted log text.
            telemetry.TrackAddonAction(id, version, action.ToString(), details, metaData);
            return null;
        }

    }

    /// <summary>
    /// Picks the telemetry and logger adapters from the V4 load parameters as a pair.
    /// </summary>
    [Serializable]
    internal sealed class DismissedAdaptersOf : FSharpFunc<Addon.Interfaces.V4.LoadParametersV4, Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>> {

        [DebuggerNonUserCode]
        internal DismissedAdaptersOf() {
        }

        public override Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1> Invoke(Addon.Interfaces.V4.LoadParametersV4 p) {
            return new Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>(p.telemetryAdapter, p.loggerAdapter);
        }

    }

    /// <summary>
    /// GetAdapters request for the shared V4 parameter state, whose reply feeds
    /// DismissedAdaptersOf.
    /// </summary>
    [Serializable]
    internal sealed class DismissedParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>>, Addon.Common.UtilitiesV4.LoadParameterMsgsV4> {

        [DebuggerNonUserCode]
        internal DismissedParametersRequest() {
        }

        public override Addon.Common.UtilitiesV4.LoadParameterMsgsV4 Invoke(FSharpAsyncReplyChannel<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>> rc) {
            return Addon.Common.UtilitiesV4.LoadParameterMsgsV4.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Forwarding tail of the key/value formatter used for archived metadata.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedEntryFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal ArchivedEntryFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the key and returns the wrapper awaiting the value.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedEntryFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal ArchivedEntryFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new ArchivedEntryFormatRest(rest);
        }

    }

    /// <summary>
    /// Formats one archived metadata pair as "key: value".
    /// </summary>
    [Serializable]
    internal sealed class ArchivedEntryText : FSharpFunc<KeyValuePair<string, string>, string> {

        [DebuggerNonUserCode]
        internal ArchivedEntryText() {
        }

        public override string Invoke(KeyValuePair<string, string> kvp) {
            FSharpFunc<string, FSharpFunc<string, string>> entryFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("%s: %s"));
            return FSharpFunc<string, string>.InvokeFast<string>(new ArchivedEntryFormat(entryFormat), kvp.Key, kvp.Value);
        }

    }

    /// <summary>
    /// Joins archived metadata pairs with ";" in key order.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedMetaDataText : FSharpFunc<FSharpMap<string, string>, string> {

        [DebuggerNonUserCode]
        internal ArchivedMetaDataText() {
        }

        public override string Invoke(FSharpMap<string, string> meta) {
            return string.Join(";", SeqModule.Map<KeyValuePair<string, string>, string>(new ArchivedEntryText(), meta));
        }

    }

    /// <summary>
    /// Innermost forwarding step of the three-argument archived details formatter.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedDetailsFormatRest2 : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal ArchivedDetailsFormatRest2(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Middle step of the archived details formatter.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedDetailsFormatRest : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal ArchivedDetailsFormatRest(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new ArchivedDetailsFormatRest2(rest);
        }

    }

    /// <summary>
    /// Outer step of the archived "%s: %s - %s" formatter.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedDetailsFormat : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format;

        [DebuggerNonUserCode]
        internal ArchivedDetailsFormat(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string value) {
            FSharpFunc<string, FSharpFunc<string, string>> rest = format.Invoke(value);
            return new ArchivedDetailsFormatRest(rest);
        }

    }

    /// <summary>
    /// Forwarding tail of the two-argument archived plain formatter.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedPlainFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal ArchivedPlainFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the first argument of the archived plain formatter.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedPlainFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal ArchivedPlainFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new ArchivedPlainFormatRest(rest);
        }

    }

    /// <summary>
    /// Logs and tracks the archive action; same shape as LogDismissed with "archived" in the text.
    /// </summary>
    [Serializable]
    internal sealed class LogArchived : FSharpFunc<Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Addon.Common.Utilities.AddonActionStrings action;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<string> details;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<FSharpMap<string, string>> metaData;

        [DebuggerNonUserCode]
        internal LogArchived(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, Addon.Common.Utilities.AddonActionStrings action, FSharpOption<string> details, FSharpOption<FSharpMap<string, string>> metaData) {
            this.notification = notification;
            this.action = action;
            this.details = details;
            this.metaData = metaData;
        }

        /// <summary>
        /// Writes one info line and then one telemetry action with the details and metadata
        /// options.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1> adapters) {
            AddOn.Interfaces.V1.ITelemetryAdapterV1 telemetry = adapters.Item1;
            AddOn.Interfaces.V1.ILoggerAdapterV1 logger = adapters.Item2;
            string id = notification.Id;
            int version = notification.Version;
            FSharpOption<string> metaText = OptionModule.Map<FSharpMap<string, string>, string>(new ArchivedMetaDataText(), metaData);
            // With metadata present the line also carries the joined pairs after a dash.
            if (metaText != null) {
                FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> detailsFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string, string>>("%s: %s - %s"));
                logger.Info(id, version, FSharpFunc<string, string>.InvokeFast<string, string>(new ArchivedDetailsFormat(detailsFormat), action.ToString(), "archived", metaText.Value));
            } else {
                FSharpFunc<string, FSharpFunc<string, string>> plainFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("%s: %s"));
                // Without metadata the line is the action's ToString text followed by ":
                // archived".
                logger.Info(id, version, FSharpFunc<string, string>.InvokeFast<string>(new ArchivedPlainFormat(plainFormat), action.ToString(), "archived"));
            }
            // Telemetry is recorded after the log line, using the same id and version.
            telemetry.TrackAddonAction(id, version, action.ToString(), details, metaData);
            return null;
        }

    }

    /// <summary>
    /// Picks the telemetry and logger adapters for the archive log.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedAdaptersOf : FSharpFunc<Addon.Interfaces.V4.LoadParametersV4, Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>> {

        [DebuggerNonUserCode]
        internal ArchivedAdaptersOf() {
        }

        public override Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1> Invoke(Addon.Interfaces.V4.LoadParametersV4 p) {
            return new Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>(p.telemetryAdapter, p.loggerAdapter);
        }

    }

    /// <summary>
    /// GetAdapters request used for the archive log.
    /// </summary>
    [Serializable]
    internal sealed class ArchivedParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>>, Addon.Common.UtilitiesV4.LoadParameterMsgsV4> {

        [DebuggerNonUserCode]
        internal ArchivedParametersRequest() {
        }

        public override Addon.Common.UtilitiesV4.LoadParameterMsgsV4 Invoke(FSharpAsyncReplyChannel<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>> rc) {
            return Addon.Common.UtilitiesV4.LoadParameterMsgsV4.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Forwarding tail of the key/value formatter used for read metadata.
    /// </summary>
    [Serializable]
    internal sealed class ReadEntryFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal ReadEntryFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the key and returns the wrapper awaiting the value.
    /// </summary>
    [Serializable]
    internal sealed class ReadEntryFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal ReadEntryFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new ReadEntryFormatRest(rest);
        }

    }

    /// <summary>
    /// Formats one read metadata pair as "key: value".
    /// </summary>
    [Serializable]
    internal sealed class ReadEntryText : FSharpFunc<KeyValuePair<string, string>, string> {

        [DebuggerNonUserCode]
        internal ReadEntryText() {
        }

        public override string Invoke(KeyValuePair<string, string> kvp) {
            FSharpFunc<string, FSharpFunc<string, string>> entryFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("%s: %s"));
            return FSharpFunc<string, string>.InvokeFast<string>(new ReadEntryFormat(entryFormat), kvp.Key, kvp.Value);
        }

    }

    /// <summary>
    /// Joins read metadata pairs with ";" in key order.
    /// </summary>
    [Serializable]
    internal sealed class ReadMetaDataText : FSharpFunc<FSharpMap<string, string>, string> {

        [DebuggerNonUserCode]
        internal ReadMetaDataText() {
        }

        public override string Invoke(FSharpMap<string, string> meta) {
            return string.Join(";", SeqModule.Map<KeyValuePair<string, string>, string>(new ReadEntryText(), meta));
        }

    }

    /// <summary>
    /// Innermost forwarding step of the three-argument read details formatter.
    /// </summary>
    [Serializable]
    internal sealed class ReadDetailsFormatRest2 : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal ReadDetailsFormatRest2(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Middle step of the read details formatter.
    /// </summary>
    [Serializable]
    internal sealed class ReadDetailsFormatRest : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal ReadDetailsFormatRest(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new ReadDetailsFormatRest2(rest);
        }

    }

    /// <summary>
    /// Outer step of the read "%s: %s - %s" formatter.
    /// </summary>
    [Serializable]
    internal sealed class ReadDetailsFormat : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format;

        [DebuggerNonUserCode]
        internal ReadDetailsFormat(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string value) {
            FSharpFunc<string, FSharpFunc<string, string>> rest = format.Invoke(value);
            return new ReadDetailsFormatRest(rest);
        }

    }

    /// <summary>
    /// Forwarding tail of the two-argument read plain formatter.
    /// </summary>
    [Serializable]
    internal sealed class ReadPlainFormatRest : FSharpFunc<string, string> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> format;

        [DebuggerNonUserCode]
        internal ReadPlainFormatRest(FSharpFunc<string, string> format) {
            this.format = format;
        }

        public override string Invoke(string value) {
            return format.Invoke(value);
        }

    }

    /// <summary>
    /// Applies the first argument of the read plain formatter.
    /// </summary>
    [Serializable]
    internal sealed class ReadPlainFormat : FSharpFunc<string, FSharpFunc<string, string>> {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> format;

        [DebuggerNonUserCode]
        internal ReadPlainFormat(FSharpFunc<string, FSharpFunc<string, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<string, string> Invoke(string value) {
            FSharpFunc<string, string> rest = format.Invoke(value);
            return new ReadPlainFormatRest(rest);
        }

    }

    /// <summary>
    /// Logs and tracks the read action; same shape as LogDismissed with "read" in the text.
    /// </summary>
    [Serializable]
    internal sealed class LogRead : FSharpFunc<Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>, Microsoft.FSharp.Core.Unit> {

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Addon.Common.Utilities.AddonActionStrings action;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<string> details;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<FSharpMap<string, string>> metaData;

        [DebuggerNonUserCode]
        internal LogRead(Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification, Addon.Common.Utilities.AddonActionStrings action, FSharpOption<string> details, FSharpOption<FSharpMap<string, string>> metaData) {
            this.notification = notification;
            this.action = action;
            this.details = details;
            this.metaData = metaData;
        }

        /// <summary>
        /// Writes one info line and then one telemetry action with the details and metadata
        /// options.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1> adapters) {
            AddOn.Interfaces.V1.ITelemetryAdapterV1 telemetry = adapters.Item1;
            AddOn.Interfaces.V1.ILoggerAdapterV1 logger = adapters.Item2;
            string id = notification.Id;
            int version = notification.Version;
            FSharpOption<string> metaText = OptionModule.Map<FSharpMap<string, string>, string>(new ReadMetaDataText(), metaData);
            // With metadata present the joined pairs follow a dash.
            if (metaText != null) {
                FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> detailsFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string, string>>("%s: %s - %s"));
                logger.Info(id, version, FSharpFunc<string, string>.InvokeFast<string, string>(new ReadDetailsFormat(detailsFormat), action.ToString(), "read", metaText.Value));
            } else {
                FSharpFunc<string, FSharpFunc<string, string>> plainFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<string, string>>("%s: %s"));
                // Without metadata the line is the action's ToString text followed by ": read".
                logger.Info(id, version, FSharpFunc<string, string>.InvokeFast<string>(new ReadPlainFormat(plainFormat), action.ToString(), "read"));
            }
            // Telemetry is recorded after the log line with the unformatted options.
            telemetry.TrackAddonAction(id, version, action.ToString(), details, metaData);
            return null;
        }

    }

    /// <summary>
    /// Picks the telemetry and logger adapters for the read log.
    /// </summary>
    [Serializable]
    internal sealed class ReadAdaptersOf : FSharpFunc<Addon.Interfaces.V4.LoadParametersV4, Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>> {

        [DebuggerNonUserCode]
        internal ReadAdaptersOf() {
        }

        public override Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1> Invoke(Addon.Interfaces.V4.LoadParametersV4 p) {
            return new Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>(p.telemetryAdapter, p.loggerAdapter);
        }

    }

    /// <summary>
    /// GetAdapters request used for the read log.
    /// </summary>
    [Serializable]
    internal sealed class ReadParametersRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>>, Addon.Common.UtilitiesV4.LoadParameterMsgsV4> {

        [DebuggerNonUserCode]
        internal ReadParametersRequest() {
        }

        public override Addon.Common.UtilitiesV4.LoadParameterMsgsV4 Invoke(FSharpAsyncReplyChannel<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>> rc) {
            return Addon.Common.UtilitiesV4.LoadParameterMsgsV4.NewGetAdapters(rc);
        }

    }

    /// <summary>
    /// Applies a user event to the app-state store and telemetry; every branch ends in a success
    /// value.
    /// </summary>
    [Serializable]
    internal sealed class HandleEvent : FSharpFunc<AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1, FSharpChoice<Microsoft.FSharp.Core.Unit, Addon.Common.Utilities.ChoiceMessage>> {

        public string notificationEvent;

        public Addon.Interfaces.V4.LoadParametersV4 loadParameters;

        public Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification;

        [DebuggerNonUserCode]
        internal HandleEvent(string notificationEvent, Addon.Interfaces.V4.LoadParametersV4 loadParameters, Addon.Interfaces.V4.IToolboxCustomNotificationV4 notification) {
            this.notificationEvent = notificationEvent;
            this.loadParameters = loadParameters;
            this.notification = notification;
        }

        /// <summary>
        /// Event names are compared ordinally and case-sensitively, so "Dismiss" falls through to
        /// the no-op branch.
        /// </summary>
        public override FSharpChoice<Microsoft.FSharp.Core.Unit, Addon.Common.Utilities.ChoiceMessage> Invoke(AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1 appState) {
            AddOn.Interfaces.V1.ITelemetryAdapterV1 telemetry;
            string notificationId;
            FSharpOption<string> text;
            int version;
            Addon.Common.Utilities.AddonActionStrings action;
            FSharpOption<FSharpMap<string, string>> metaData;
            Microsoft.FSharp.Core.Unit result;
            // Dismiss tracks the button click, logs the action, and stores the "dismissed" status.
            if (string.Equals(notificationEvent, "dismiss")) {
                telemetry = loadParameters.telemetryAdapter;
                notificationId = notification.Id;
                // The notification id is passed as the click's optional text.
                text = FSharpOption<string>.Some(notificationId);
                version = notification.Version;
                // The click uses the telemetry adapter on the passed load parameters, while the
                // action log below uses the adapters from the shared parameter state.
                telemetry.TrackClick("button_dismiss", "/notifications/details", text, FSharpOption<int>.Some(version), "navigate", FSharpOption<string>.Some("/notifications/overview"), null);
                action = Addon.Common.Utilities.AddonActionStrings.SetAppstateValue;
                // The text variable is reused: from here it is the telemetry details, no longer
                // the id.
                text = FSharpOption<string>.Some("dismissed");
                metaData = null;
                // If the shared V4 state replies with no parameters, no log line or action
                // telemetry is written, but the status is still stored.
                OptionModule.Iterate<Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>>(new LogDismissed(notification, action, text, metaData), OptionModule.Map<Addon.Interfaces.V4.LoadParametersV4, Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>>(new DismissedAdaptersOf(), Addon.Common.UtilitiesV4.ParameterStateV4.PostAndReply<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>>(new DismissedParametersRequest(), null)));
                // Stored status stays until TriggerForCrash removes it for a new crash guid.
                appState.AddEntry(TestInterfaces.statusKey, "dismissed");
                result = null;
            } else if (string.Equals(notificationEvent, "archive")) {
                action = Addon.Common.Utilities.AddonActionStrings.SetAppstateValue;
                text = FSharpOption<string>.Some("archived");
                metaData = null;
                OptionModule.Iterate<Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>>(new LogArchived(notification, action, text, metaData), OptionModule.Map<Addon.Interfaces.V4.LoadParametersV4, Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>>(new ArchivedAdaptersOf(), Addon.Common.UtilitiesV4.ParameterStateV4.PostAndReply<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>>(new ArchivedParametersRequest(), null)));
                // Overwrites any earlier status, so the last event handled wins.
                appState.AddEntry(TestInterfaces.statusKey, "archived");
                result = null;
            } else if (string.Equals(notificationEvent, "read")) {
                action = Addon.Common.Utilities.AddonActionStrings.SetAppstateValue;
                text = FSharpOption<string>.Some("read");
                metaData = null;
                OptionModule.Iterate<Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>>(new LogRead(notification, action, text, metaData), OptionModule.Map<Addon.Interfaces.V4.LoadParametersV4, Tuple<AddOn.Interfaces.V1.ITelemetryAdapterV1, AddOn.Interfaces.V1.ILoggerAdapterV1>>(new ReadAdaptersOf(), Addon.Common.UtilitiesV4.ParameterStateV4.PostAndReply<FSharpOption<Addon.Interfaces.V4.LoadParametersV4>>(new ReadParametersRequest(), null)));
                // A read status replaces dismissed or archived in the same key.
                appState.AddEntry(TestInterfaces.statusKey, "read");
                result = null;
            } else if (string.Equals(notificationEvent, "app_crash")) {
                telemetry = loadParameters.telemetryAdapter;
                notificationId = notification.Id;
                text = FSharpOption<string>.Some(notificationId);
                version = notification.Version;
                // The target route points to the application crash list.
                telemetry.TrackClick("link_app_crashes", "/notifications/details", text, FSharpOption<int>.Some(version), "navigate", FSharpOption<string>.Some("/system_information/appcrashes"), null);
                result = null;
            } else {
                result = null;
            }
            // Null is the F# unit value, so the result is always a success carrying unit.
            return FSharpChoice<Microsoft.FSharp.Core.Unit, Addon.Common.Utilities.ChoiceMessage>.NewChoice1Of2(result);
        }

    }

}
