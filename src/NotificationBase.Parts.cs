/*
 * Holds parts of the NotificationBase module: the exception for failed loads, the app-state lookup
 * as a Choice, resource reading, and the constructors of the classes that carry a notification's
 * state into its workflows. Each of those constructors only copies its arguments into fields. The
 * check, HTML and callback steps then read the base notification (@this), its load parameters and
 * the notification as the host interface sees it from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Addon.Interfaces.V4;
using AddOn.Interfaces.V1;
using ChoiceMessage = Addon.Common.Utilities.ChoiceMessage;

public static partial class NotificationBase
{
    /// <summary>
    /// Thrown by Load for an Except outcome or an exception from a subclass hook. The notification
    /// is the one that failed; the inner exception is the one that caused it.
    /// </summary>
    [Serializable]
    public sealed class NotificationException : Exception
    {
        /// <summary>
        /// The failing notification, public so a catcher can tell which one threw.
        /// </summary>
        public IToolboxCustomNotificationV4 notification;
        /// <summary>
        /// A null option (None) gives no inner exception and Some gives its value, so a failure
        /// without a cause passes null.
        /// </summary>
        public NotificationException(IToolboxCustomNotificationV4 notification, string message, FSharpOption<Exception> innerException) : base(message, (innerException == null) ? null : innerException.Value)
        {
            this.notification = notification;
        }
    }
    /// <summary>
    /// The app-state adapter from the load parameters, or DoNotTrigger("appstate_datastore_missing")
    /// when they hold none.
    /// </summary>
    public static FSharpChoice<IAppStateDataStoreAdapterV1, ChoiceMessage> getAppstate(LoadParametersV4 loadParameters)
    {
        // OptionToChoice makes Some adapter Choice1Of2 and None, held as null, Choice2Of2. The
        // DoNotTrigger carries no detail and is built on every call, even when the adapter is
        // there.
        return Addon.Common.Utilities.OptionToChoice<ChoiceMessage, IAppStateDataStoreAdapterV1>(ChoiceMessage.NewDoNotTrigger(new Tuple<string, FSharpOption<string>>("appstate_datastore_missing", null)), loadParameters.appStateDataStoreAdapter);
    }
    /// <summary>
    /// The whole text of the named manifest resource.
    /// </summary>
    [CompilationArgumentCounts(new int[]
    {
        1,
        1
    })]
    public static string readResource(string name, Assembly assembly)
    {
        // GetManifestResourceStream gives null for a name the assembly lacks, and the StreamReader
        // constructor then throws ArgumentNullException. The name must therefore be a full
        // resource name, such as one accepted by ResourceNameMatcher.
        using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(name)))
        {
            return reader.ReadToEnd();
        }
    }
    internal sealed partial class ResourceNameMatcher
    {
        /// <summary>
        /// Accepts the manifest resource name that ends with the asked name.
        /// </summary>
        public override bool Invoke(string name)
        {
            // An ordinal, case-sensitive match on the tail: "app.html" accepts
            // "Addon.Resources.app.html" but not "Addon.Resources.App.html". Several resource
            // names can end the same way.
            return name.EndsWith(this.resourceName, StringComparison.Ordinal);
        }
    }
    public abstract partial class ToolboxNotificationBase
    {
        /// <summary>
        /// Subclasses pass the id and version that the tests' log and telemetry lines show after
        /// each message kind, as in "New.App.Crash 1".
        /// </summary>
        protected ToolboxNotificationBase(string notificationId, int notificationVersion)
        {
            this.notificationId = notificationId;
            this.notificationVersion = notificationVersion;
        }
    }
    internal sealed partial class BuildHtmlContinuation
    {
        /// <summary>
        /// The trigger info is the successful result of the triggering check, kept here alongside
        /// the assembly for the step that builds the HTML.
        /// </summary>
        internal BuildHtmlContinuation(NotificationBase.ToolboxNotificationBase @this, LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification, TestInterfaces.TriggerInfo triggerInfo, Assembly assembly)
        {
            this.@this = @this;
            this.loadParameters = loadParameters;
            this.notification = notification;
            this.triggerInfo = triggerInfo;
            this.assembly = assembly;
        }
    }
    internal sealed partial class CheckTriggeringContinuation
    {
        internal CheckTriggeringContinuation(NotificationBase.ToolboxNotificationBase @this, LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification)
        {
            this.@this = @this;
            this.loadParameters = loadParameters;
            this.notification = notification;
        }
    }
    internal sealed partial class HandleActionWorkflow
    {
        /// <summary>
        /// The logger and telemetry calls arrive as curried F# functions. telemetryAction takes the
        /// action name, optional details and optional property map in that order, the same order as
        /// TrackAddonAction after its id and version. telemetryException takes the exception, then
        /// the message.
        /// </summary>
        internal HandleActionWorkflow(NotificationBase.ToolboxNotificationBase @this, string notificationEvent, IEnumerable<Tuple<string, string>> arguments, IToolboxCustomNotificationV4 notification, LoadParametersV4 loadParameters, FSharpFunc<string, Unit> logger, FSharpFunc<string, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<FSharpMap<string, string>>, Unit>>> telemetryAction, FSharpFunc<Exception, FSharpFunc<string, Unit>> telemetryException)
        {
            this.@this = @this;
            this.notificationEvent = notificationEvent;
            this.arguments = arguments;
            this.notification = notification;
            this.loadParameters = loadParameters;
            this.logger = logger;
            this.telemetryAction = telemetryAction;
            this.telemetryException = telemetryException;
        }
    }
    internal sealed partial class HandleCallbackWorkflow
    {
        /// <summary>
        /// The callback workflow keeps only the event and its arguments; the action workflow gets
        /// the rest.
        /// </summary>
        internal HandleCallbackWorkflow(NotificationBase.ToolboxNotificationBase @this, string notificationEvent, IEnumerable<Tuple<string, string>> arguments)
        {
            this.@this = @this;
            this.notificationEvent = notificationEvent;
            this.arguments = arguments;
        }
    }
}
