// Stands in for the host program's add-on SDK, which is not to be had here: only the types and
// members that the add-on calls, in the shape that its callers use them.
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Addon.Interfaces.V3
{
    public enum ToolboxNotificationLevelV3 { Info }

    public enum ToolboxNotificationStatusV3 { Unread, Read, Dismissed, Other }
}

namespace AddOn.Interfaces.V1
{
    public interface IAppStateDataStoreAdapterV1
    {
        FSharpOption<string> RequestEntry(string key);
        void AddEntry(string key, string value);
        void RemoveEntry(string key);
    }

    public interface ILoggerAdapterV1
    {
        void Info(string id, int version, string message);
        void Warn(string id, int version, string message);
        void Error(string id, int version, string message);
    }

    public interface ITelemetryAdapterV1
    {
        void TrackAddonAction(string id, int version, string action, FSharpOption<string> details, FSharpOption<FSharpMap<string, string>> properties);
        void TrackException(Exception exception, string message);
        void TrackClick(string element, string page, FSharpOption<string> id, FSharpOption<int> version, string action, FSharpOption<string> target, FSharpOption<FSharpMap<string, string>> properties);
    }

    public class LoadParametersV1
    {
        public LoadParametersV1(ILoggerAdapterV1 loggerAdapter) { this.loggerAdapter = loggerAdapter; }
        public ILoggerAdapterV1 loggerAdapter { get; }
    }
}

namespace IReaverAdapter.V1
{
    public class LocaleV1
    {
        public LocaleV1(string language) { this.language = language; }
        public string language { get; }
    }

    public interface IReaverAdapterV1
    {
        LocaleV1 GetLocale();
    }
}

namespace IEventDataStoreAdapter.V2
{
    public class AlertV2
    {
        public AlertV2(string type, string title, string guid, DateTime timeStamp) { Type = type; Title = title; Guid = guid; TimeStamp = timeStamp; }
        public string Type { get; }
        public string Title { get; }
        public string Guid { get; }
        public DateTime TimeStamp { get; }
    }

    public class AlertKeyValuesV2
    {
        public AlertKeyValuesV2(string key, string value) { Key = key; Value = value; }
        public string Key { get; }
        public string Value { get; }
    }

    public class SystemAlertV2
    {
        public SystemAlertV2(AlertV2 alert, IEnumerable<AlertKeyValuesV2> alertKeyValues) { Alert = alert; AlertKeyValues = alertKeyValues; }
        public AlertV2 Alert { get; }
        public IEnumerable<AlertKeyValuesV2> AlertKeyValues { get; }
    }

    public interface IEventDataStoreAdapterV2
    {
        IEnumerable<SystemAlertV2> GetSystemEvents(DateTime since);
    }
}

namespace Addon.Interfaces.V4
{
    public enum ToolboxNotificationCategoryV4 { Warning }

    public class LoadParametersV4
    {
        public LoadParametersV4(IReaverAdapter.V1.IReaverAdapterV1 reaverAdapter, FSharpOption<AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1> appStateDataStoreAdapter, FSharpOption<IEventDataStoreAdapter.V2.IEventDataStoreAdapterV2> eventDataStoreAdapter, AddOn.Interfaces.V1.ITelemetryAdapterV1 telemetryAdapter, AddOn.Interfaces.V1.ILoggerAdapterV1 loggerAdapter)
        {
            this.reaverAdapter = reaverAdapter;
            this.appStateDataStoreAdapter = appStateDataStoreAdapter;
            this.eventDataStoreAdapter = eventDataStoreAdapter;
            this.telemetryAdapter = telemetryAdapter;
            this.loggerAdapter = loggerAdapter;
        }
        public IReaverAdapter.V1.IReaverAdapterV1 reaverAdapter { get; }
        public FSharpOption<AddOn.Interfaces.V1.IAppStateDataStoreAdapterV1> appStateDataStoreAdapter { get; }
        public FSharpOption<IEventDataStoreAdapter.V2.IEventDataStoreAdapterV2> eventDataStoreAdapter { get; }
        public AddOn.Interfaces.V1.ITelemetryAdapterV1 telemetryAdapter { get; }
        public AddOn.Interfaces.V1.ILoggerAdapterV1 loggerAdapter { get; }
    }

    public interface IToolboxCustomNotificationV4 : IDisposable
    {
        string Id { get; }
        int Version { get; }
        int Rank { get; }
        DateTime DisplayDate { get; }
        string Title { get; }
        string ShortDescription { get; }
        string ToastDescription { get; }
        string ToastTitle { get; }
        Addon.Interfaces.V3.ToolboxNotificationLevelV3 Level { get; }
        ToolboxNotificationCategoryV4 Category { get; }
        Addon.Interfaces.V3.ToolboxNotificationStatusV3 Status { get; }
        string HTML { get; }
        Tuple<bool, string> Load(LoadParametersV4 loadParameters);
        FSharpAsync<Unit> HandleCallbackAsync(string notificationEvent, IEnumerable<Tuple<string, string>> arguments);
    }
}

namespace Addon.Interfaces.V5
{
    public class LoadParametersV5
    {
    }
}
