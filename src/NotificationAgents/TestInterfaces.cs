/*
 * Holds shared static state for notification agents and helpers for app-crash notifications.
 * AgentRegistry keeps a parameter mailbox, a state agent and a counter, all set when the class is
 * first used. Three constant keys name the status, display date and latest guid settings.
 * getDateTimeFormat turns a language code into a date/time format pattern. TriggerInfo is an
 * immutable record of title, app name and display date, with value equality, hashing and ordering
 * over those three fields.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Addon.Common;
using FSharpx.Control;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace NotificationAgents
{
    /// <summary>
    /// The static fields are set in declaration order on first use of the class: the existing
    /// parameter mailbox is taken as is, and the state agent is started at that moment with a new
    /// start-function instance.
    /// </summary>
    internal static class AgentRegistry
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FSharpMailboxProcessor<UtilitiesV4.LoadParameterMsgsV4> ParameterMailbox = UtilitiesV4.ParameterStateV4;
        /// <summary>
        /// Started once per process; every reader of StateAgent shares this same running agent.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly AutoCancelAgent<NotificationBase.AddonState> StateAgent = AutoCancelAgent<NotificationBase.AddonState>.Start(new NotificationBase.AgentStartFunction());
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static int Counter;
    }
}

[CompilationMapping(SourceConstructFlags.Module)]
public static class TestInterfaces
{
    /// <summary>
    /// The three keys share one prefix, so the status, display date and latest guid settings are
    /// grouped under the same name family.
    /// </summary>
    [Literal]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public const string statusKey = "notification.New.App.Crash.status";

    [Literal]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public const string displayDateKey = "notification.New.App.Crash.display.date";

    [Literal]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public const string latestGuidKey = "notification.New.App.Crash.latest.guid";

    /// <summary>
    /// Returns a custom pattern only for the codes listed below, so a regional code such as "en-US"
    /// does not match "en" and gets the fallback.
    /// </summary>
    public static string getDateTimeFormat(string language)
    {
        // Lowering first makes the match case-insensitive, so "ZH-CN" becomes "zh-cn" and returns
        // "yyyy/M/d HH:mm". A null language throws here, before any comparison.
        string code = language.ToLowerInvariant();
        if (string.Equals(code, "de"))
        {
            return "d.M.yyyy HH:mm";
        }
        if (string.Equals(code, "en"))
        {
            return "M/d/yyyy h:mm tt";
        }
        if (string.Equals(code, "es"))
        {
            return "d/M/yyyy H:mm";
        }
        if (string.Equals(code, "ja"))
        {
            return "yyyy/MM/dd HH:mm";
        }
        if (string.Equals(code, "nl"))
        {
            return "d-M-yyyy HH:mm";
        }
        // French, Italian and Portuguese share one pattern. It differs from the Spanish one only
        // in using HH rather than H, so hours below ten keep a leading zero.
        if (string.Equals(code, "fr") || string.Equals(code, "it") || string.Equals(code, "pt"))
        {
            return "d/M/yyyy HH:mm";
        }
        if (string.Equals(code, "zh-cn") || string.Equals(code, "zh-tw"))
        {
            return "yyyy/M/d HH:mm";
        }
        // "g" is the standard general short date and time pattern, so unlisted languages are
        // formatted by the current culture rather than by a fixed layout.
        return "g";
    }
    /// <summary>
    /// Fields are only set in the constructor and exposed through read-only properties, so an
    /// instance never changes after creation. This keeps its hash code stable while it is used as a
    /// key.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TriggerInfo : IEquatable<TriggerInfo>, IStructuralEquatable, IComparable<TriggerInfo>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string titleValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string appNameValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DateTime displayDateValue;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Title
        {
            get { return titleValue; }
        }
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string AppName
        {
            get { return appNameValue; }
        }
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public DateTime DisplayDate
        {
            get { return displayDateValue; }
        }
        public TriggerInfo(string title, string appName, DateTime displayDate)
        {
            titleValue = title;
            appNameValue = appName;
            displayDateValue = displayDate;
        }
        /// <summary>
        /// "%+A" prints the record in structured form, showing each field with its name and value.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TriggerInfo, string>>(new PrintfFormat<FSharpFunc<TriggerInfo, string>, Unit, string, string, TriggerInfo>("%+A")).Invoke(this);
        }
        /// <summary>
        /// Orders by title, then app name, then display date, each a tiebreak for the one before.
        /// For example, titles "A" and "B" return a negative value at once and the later fields are
        /// never compared. A null argument sorts below this instance and gives 1.
        /// </summary>
        public int CompareTo(TriggerInfo obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    // Ordinal comparison uses raw character codes, so "Z" sorts before "a" and the
                    // culture plays no part.
                    int num = string.CompareOrdinal(titleValue, obj.titleValue);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    int num2 = string.CompareOrdinal(appNameValue, obj.appNameValue);
                    if (num2 < 0)
                    {
                        return num2;
                    }
                    if (num2 > 0)
                    {
                        return num2;
                    }
                    // The date decides only when both strings match exactly, and the generic
                    // comparer orders DateTime values by their ticks.
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTime>(LanguagePrimitives.GenericComparer, displayDateValue, obj.displayDateValue);
                }
                return 1;
            }
            if (obj != null)
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// The cast throws InvalidCastException for an object of another type.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((TriggerInfo)obj);
        }
        /// <summary>
        /// Same ordering as the typed overload, but the date comparison uses the supplied comparer.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            TriggerInfo other = (TriggerInfo)obj;
            if (this != null)
            {
                if (other != null)
                {
                    int num = string.CompareOrdinal(titleValue, other.titleValue);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    int num2 = string.CompareOrdinal(appNameValue, other.appNameValue);
                    if (num2 < 0)
                    {
                        return num2;
                    }
                    if (num2 > 0)
                    {
                        return num2;
                    }
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTime>(comp, displayDateValue, other.displayDateValue);
                }
                return 1;
            }
            if (other != null)
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Mixes the three fields in turn: date, then app name, then title. Each step adds a fixed
        /// constant, the field's hash and two shifted copies of the running value. A null string
        /// adds 0, so a null field and an empty-hash field can collide.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int result;
            if (this == null)
            {
                result = 0;
            }
            else
            {
                int num = 0;
                // The running value starts at 0, so both shifts add nothing for the first field.
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTime>(comp, displayDateValue) + ((num << 6) + (num >> 2)));
                int num3;
                if (appNameValue == null)
                {
                    num3 = 0;
                }
                else
                {
                    num3 = appNameValue.GetHashCode();
                }
                num = -1640531527 + (num3 + ((num << 6) + (num >> 2)));
                int num5;
                if (titleValue == null)
                {
                    num5 = 0;
                }
                else
                {
                    num5 = titleValue.GetHashCode();
                }
                num = -1640531527 + (num5 + ((num << 6) + (num >> 2)));
                result = num;
            }
            return result;
        }
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Equality here uses the supplied comparer only for the date; the two strings are compared
        /// with string.Equals, which is ordinal and case-sensitive.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                TriggerInfo other = obj as TriggerInfo;
                if (other != null)
                {
                    if (string.Equals(titleValue, other.titleValue))
                    {
                        if (string.Equals(appNameValue, other.appNameValue))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTime>(comp, displayDateValue, other.displayDateValue);
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return obj == null;
        }
        /// <summary>
        /// Two instances are equal only when all three fields match. A title that differs only in
        /// letter case makes them unequal.
        /// </summary>
        public bool Equals(TriggerInfo obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (string.Equals(titleValue, obj.titleValue))
                    {
                        if (string.Equals(appNameValue, obj.appNameValue))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTime>(displayDateValue, obj.displayDateValue);
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return obj == null;
        }
        /// <summary>
        /// The as-cast turns a null or a different type into false instead of throwing.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            TriggerInfo other = obj as TriggerInfo;
            if (other != null)
            {
                return Equals(other);
            }
            return false;
        }
    }
}
