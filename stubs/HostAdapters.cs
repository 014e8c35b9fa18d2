// Stands in for the adapters that the host program hands to the add-on in LoadParametersV4: an
// app-state store kept in a small JSON file, an event data store that reads system alerts from a
// JSON file, a locale of a fixed language, and a logger and telemetry that write to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using AddOn.Interfaces.V1;
using IEventDataStoreAdapter.V2;
using IReaverAdapter.V1;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace HostStubs
{
    public sealed class FileAppStateStore : IAppStateDataStoreAdapterV1
    {
        private readonly string path;

        public FileAppStateStore(string path) { this.path = path; }

        private Dictionary<string, string> Read()
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        private void Write(Dictionary<string, string> entries)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(entries));
        }

        public FSharpOption<string> RequestEntry(string key)
        {
            return Read().TryGetValue(key, out string value) ? FSharpOption<string>.Some(value) : FSharpOption<string>.None;
        }

        public void AddEntry(string key, string value)
        {
            Dictionary<string, string> entries = Read();
            entries[key] = value;
            Write(entries);
        }

        public void RemoveEntry(string key)
        {
            Dictionary<string, string> entries = Read();
            if (entries.Remove(key))
            {
                Write(entries);
            }
        }
    }

    /// <summary>
    /// The file holds a JSON array of system alerts:
    /// [{"Alert": {"Type", "Title", "Guid", "TimeStamp"}, "AlertKeyValues": [{"Key", "Value"}]}].
    /// </summary>
    public sealed class FileEventDataStore : IEventDataStoreAdapterV2
    {
        private readonly string path;

        public FileEventDataStore(string path) { this.path = path; }

        public IEnumerable<SystemAlertV2> GetSystemEvents(DateTime since)
        {
            return JsonSerializer.Deserialize<List<SystemAlertV2>>(File.ReadAllText(path)).Where(a => a.Alert.TimeStamp >= since).ToList();
        }
    }

    public sealed class FixedLocale : IReaverAdapterV1
    {
        private readonly string language;

        public FixedLocale(string language) { this.language = language; }

        public LocaleV1 GetLocale() { return new LocaleV1(language); }
    }

    public sealed class ConsoleLogger : ILoggerAdapterV1
    {
        public void Info(string id, int version, string message) { Console.WriteLine($"info {id} {version} {message}"); }
        public void Warn(string id, int version, string message) { Console.WriteLine($"warn {id} {version} {message}"); }
        public void Error(string id, int version, string message) { Console.WriteLine($"error {id} {version} {message}"); }
    }

    public sealed class ConsoleTelemetry : ITelemetryAdapterV1
    {
        public void TrackAddonAction(string id, int version, string action, FSharpOption<string> details, FSharpOption<FSharpMap<string, string>> properties)
        {
            Console.WriteLine($"track action {id} {version} {action}: {details?.Value} {properties?.Value}");
        }

        public void TrackException(Exception exception, string message)
        {
            Console.WriteLine($"track exception {message}: {exception.Message}");
        }

        public void TrackClick(string element, string page, FSharpOption<string> id, FSharpOption<int> version, string action, FSharpOption<string> target, FSharpOption<FSharpMap<string, string>> properties)
        {
            Console.WriteLine($"track click {id?.Value} {version?.Value} {element} on {page}: {action} to {target?.Value} {properties?.Value}");
        }
    }
}
