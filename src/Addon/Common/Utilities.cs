using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Microsoft.FSharp.Core;

namespace Addon.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Utilities
    {
        public enum AddonActionStrings
        {
            SetAppstateValue
        }

        /// <summary>
        /// The failure side of every step's Choice: DoNotTrigger stops with a reason and an optional
        /// detail, Action reports an action, Except carries an exception and its message.
        /// </summary>
        [Serializable]
        public abstract class ChoiceMessage
        {
            internal ChoiceMessage()
            {
            }
            public static ChoiceMessage NewDoNotTrigger(Tuple<string, FSharpOption<string>> item)
            {
                return new ChoiceMessage.DoNotTrigger(item);
            }
            public static ChoiceMessage NewExcept(Tuple<Exception, string> item)
            {
                return new ChoiceMessage.Except(item);
            }
            [Serializable]
            public sealed class DoNotTrigger : ChoiceMessage
            {
                internal readonly Tuple<string, FSharpOption<string>> item;
                internal DoNotTrigger(Tuple<string, FSharpOption<string>> item)
                {
                    this.item = item;
                }
                public Tuple<string, FSharpOption<string>> Item
                {
                    get
                    {
                        return this.item;
                    }
                }
            }
            [Serializable]
            public sealed class Action : ChoiceMessage
            {
                internal readonly Tuple<AddonActionStrings, FSharpOption<string>> item;
                internal Action(Tuple<AddonActionStrings, FSharpOption<string>> item)
                {
                    this.item = item;
                }
                public Tuple<AddonActionStrings, FSharpOption<string>> Item
                {
                    get
                    {
                        return this.item;
                    }
                }
            }
            [Serializable]
            public sealed class Except : ChoiceMessage
            {
                internal readonly Tuple<Exception, string> item;
                internal Except(Tuple<Exception, string> item)
                {
                    this.item = item;
                }
                public Tuple<Exception, string> Item
                {
                    get
                    {
                        return this.item;
                    }
                }
            }
        }

        /// <summary>
        /// Some value becomes Choice1Of2 of it, None becomes Choice2Of2 of the error.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static FSharpChoice<T, TError> OptionToChoice<TError, T>(TError error, FSharpOption<T> option)
        {
            if (option != null)
            {
                return FSharpChoice<T, TError>.NewChoice1Of2(option.Value);
            }
            return FSharpChoice<T, TError>.NewChoice2Of2(error);
        }

        /// <summary>
        /// Reads the key's text from the assembly's resource "Translations.&lt;language&gt;.json", a
        /// JSON object of key and text. A language without that resource, or a key it lacks, gives
        /// DoNotTrigger("failure_missing_translation", "&lt;language&gt;_&lt;key&gt;").
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
        public static FSharpChoice<string, ChoiceMessage> GetTranslation(string key, string language, Assembly assembly)
        {
            Stream stream = assembly.GetManifestResourceStream("Translations." + language.ToLowerInvariant() + ".json");
            if (stream != null)
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    string text;
                    if (JsonSerializer.Deserialize<Dictionary<string, string>>(reader.ReadToEnd()).TryGetValue(key, out text))
                    {
                        return FSharpChoice<string, ChoiceMessage>.NewChoice1Of2(text);
                    }
                }
            }
            return FSharpChoice<string, ChoiceMessage>.NewChoice2Of2(ChoiceMessage.NewDoNotTrigger(new Tuple<string, FSharpOption<string>>("failure_missing_translation", FSharpOption<string>.Some(language + "_" + key))));
        }

        /// <summary>
        /// Reads a date written as "yyyy-MM-ddTHH:mm:ssZ" back as a UTC DateTime. Item1 is false for
        /// text in any other form.
        /// </summary>
        public static Tuple<bool, DateTime> ParseISO8601(string text)
        {
            DateTime date;
            bool parsed = DateTime.TryParseExact(text, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date);
            return new Tuple<bool, DateTime>(parsed, date);
        }
    }
}
