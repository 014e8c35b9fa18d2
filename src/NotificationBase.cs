/*
 * Builds a notification for a toolbox host on top of two message-driven agents. One is a parameter
 * mailbox that receives the load parameters and answers GetAdapters requests. The other is a state
 * agent that holds the rendered notification record. Load posts the parameters, then chains the
 * subclass's checkTriggering, a translated "CrashTitle" lookup with an English fallback, and
 * buildHtml, and on success posts a SetState record. The interface getters read that record back
 * with blocking PostAndReply calls, and HandleCallbackAsync fetches the adapters again to run
 * handleAction with error logging and telemetry. The many small FSharpFunc classes are the
 * functions these steps hand to F# Option, Choice and async combinators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Addon.Interfaces.V3;
using Addon.Interfaces.V4;
using IReaverAdapter.V1;
using AddOn.Interfaces.V1;
using ChoiceMessage = Addon.Common.Utilities.ChoiceMessage;
using AddonActionStrings = Addon.Common.Utilities.AddonActionStrings;
using LoadParameterMsgsV4 = Addon.Common.UtilitiesV4.LoadParameterMsgsV4;
using LoadParameterMsgs = Addon.Common.UtilitiesV1.LoadParameterMsgs;

public static partial class NotificationBase
{
    /// <summary>
    /// Record of everything a rendered notification shows: HTML body, title, short and toast texts,
    /// and display date. Fields are exposed only through getters. Equality, ordering and hashing
    /// each take all six fields into account.
    /// </summary>
    [Serializable]
    public sealed class AddonStateRecord : IEquatable<AddonStateRecord>, IStructuralEquatable, IComparable<AddonStateRecord>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Rendered notification body. It is the first key in CompareTo and the last value folded
        /// into the hash.
        /// </summary>
        internal string html;
        internal string title;
        internal string shortDescription;
        internal string toastDescription;
        internal string toastTitle;
        /// <summary>
        /// The only non-string field. It is compared and hashed through F# generic comparers rather
        /// than ordinal string rules, and it is the final tie-breaker in ordering.
        /// </summary>
        internal DateTime displayDate;
        public string Html
        {
            get
            {
                return this.html;
            }
        }
        public string Title
        {
            get
            {
                return this.title;
            }
        }
        public string ShortDescription
        {
            get
            {
                return this.shortDescription;
            }
        }
        public string ToastDescription
        {
            get
            {
                return this.toastDescription;
            }
        }
        public string ToastTitle
        {
            get
            {
                return this.toastTitle;
            }
        }
        public DateTime DisplayDate
        {
            get
            {
                return this.displayDate;
            }
        }
        /// <summary>
        /// Stores the arguments exactly as given, with no null checks. Null strings are tolerated
        /// everywhere below: CompareOrdinal sorts null before any string, string.Equals treats two
        /// nulls as equal, and the hash counts a null string as 0.
        /// </summary>
        public AddonStateRecord(string html, string title, string shortDescription, string toastDescription, string toastTitle, DateTime displayDate)
        {
            this.html = html;
            this.title = title;
            this.shortDescription = shortDescription;
            this.toastDescription = toastDescription;
            this.toastTitle = toastTitle;
            this.displayDate = displayDate;
        }
        /// <summary>
        /// Uses the "%+A" structured format, which prints the record with its field names and
        /// values.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AddonStateRecord, string>>(new PrintfFormat<FSharpFunc<AddonStateRecord, string>, Unit, string, string, AddonStateRecord>("%+A")).Invoke(this);
        }
        /// <summary>
        /// Orders by html using ordinal comparison, and only on a tie hands over to CompareRecords
        /// for title, shortDescription, toastDescription, toastTitle and displayDate. A null
        /// argument sorts before any record, so x.CompareTo(null) is 1. Example: html "a" against
        /// "b" returns a negative number without looking at any other field.
        /// </summary>
        public int CompareTo(AddonStateRecord obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num = string.CompareOrdinal(this.html, obj.html);
                    if (num < 0)
                    {
                        return num;
                    }
                    else
                    {
                        if (num > 0)
                        {
                            return num;
                        }
                        else
                        {
                            // Html tie: the remaining fields decide. The trailing null is the unit
                            // argument and carries no value.
                            return NotificationBase.CompareRecords(this, obj, null);
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (obj != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException for an object that is not an AddonStateRecord. A
        /// null argument casts to null and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((AddonStateRecord)obj);
        }
        /// <summary>
        /// Same ordering as the typed CompareTo, except that displayDate is compared with the
        /// supplied comparer. The five strings are always compared ordinally, whatever comp is.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            AddonStateRecord addonStateRecord = (AddonStateRecord)obj;
            if (this != null)
            {
                if (addonStateRecord != null)
                {
                    int num = string.CompareOrdinal(this.html, addonStateRecord.html);
                    if (num < 0)
                    {
                        return num;
                    }
                    else
                    {
                        if (num > 0)
                        {
                            return num;
                        }
                        else
                        {
                            return NotificationBase.CompareRecordsWithComparer(comp, this, addonStateRecord, null);
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (addonStateRecord != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Delegates to GetRecordHashCode. There, comp affects only the displayDate hash; each
        /// string uses its own GetHashCode.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                return NotificationBase.GetRecordHashCode(comp, this, null);
            }
            return 0;
        }
        /// <summary>
        /// Passes F#'s generic equality comparer as the comparer argument of the structural
        /// overload.
        /// </summary>
        public override sealed int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Structural equality. The five strings are compared with string.Equals (ordinal,
        /// case-sensitive), stopping at the first difference; only when all match is displayDate
        /// compared through comp. An obj that is null or not a record gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                AddonStateRecord addonStateRecord = obj as AddonStateRecord;
                if (addonStateRecord != null)
                {
                    bool fieldsEqual = string.Equals(this.html, addonStateRecord.html)
                        && string.Equals(this.title, addonStateRecord.title)
                        && string.Equals(this.shortDescription, addonStateRecord.shortDescription)
                        && string.Equals(this.toastDescription, addonStateRecord.toastDescription)
                        && string.Equals(this.toastTitle, addonStateRecord.toastTitle);
                    if (fieldsEqual)
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTime>(comp, this.displayDate, addonStateRecord.displayDate);
                    }
                    return false;
                }
                return false;
            }
            else
            {
                return obj == null;
            }
        }
        /// <summary>
        /// Typed equality used by IEquatable and by Equals(object). The string checks are the same
        /// as in the structural overload, and the date is compared with F#'s ER generic equality
        /// instead of a supplied comparer.
        /// </summary>
        public bool Equals(AddonStateRecord obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    bool fieldsEqual = string.Equals(this.html, obj.html)
                        && string.Equals(this.title, obj.title)
                        && string.Equals(this.shortDescription, obj.shortDescription)
                        && string.Equals(this.toastDescription, obj.toastDescription)
                        && string.Equals(this.toastTitle, obj.toastTitle);
                    if (fieldsEqual)
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTime>(this.displayDate, obj.displayDate);
                    }
                    return false;
                }
                return false;
            }
            else
            {
                return obj == null;
            }
        }
        /// <summary>
        /// Any argument that is not an AddonStateRecord, including null, is unequal. Otherwise the
        /// result is the typed Equals.
        /// </summary>
        public override sealed bool Equals(object obj)
        {
            AddonStateRecord addonStateRecord = obj as AddonStateRecord;
            if (addonStateRecord != null)
            {
                return this.Equals(addonStateRecord);
            }
            return false;
        }
    }
    /// <summary>
    /// Shared V4 parameter mailbox taken from NotificationAgents.AgentRegistry. Load posts to it,
    /// and Status and HandleCallbackWorkflow query it with GetAdapters messages. Being static, it
    /// is the same object for every notification instance.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpMailboxProcessor<LoadParameterMsgsV4> parameterState
    {
        get
        {
            return NotificationAgents.AgentRegistry.ParameterMailbox;
        }
    }
    /// <summary>
    /// Continues the ordering after an html tie. Title, shortDescription, toastDescription and
    /// toastTitle are compared ordinally in that order, each consulted only if all earlier ones are
    /// equal, then displayDate through the F# generic comparer. Both records must be non-null,
    /// which the CompareTo callers check. Example: equal titles with shortDescription "App" against
    /// "app" give a negative value, because ordinal order puts uppercase letters first.
    /// </summary>
    internal static int CompareRecords(NotificationBase.AddonStateRecord @this, NotificationBase.AddonStateRecord obj, Unit unitVar)
    {
        int num = string.CompareOrdinal(@this.title, obj.title);
        int result;
        if (num < 0)
        {
            result = num;
        }
        else
        {
            if (num > 0)
            {
                result = num;
            }
            else
            {
                int num2 = string.CompareOrdinal(@this.shortDescription, obj.shortDescription);
                if (num2 < 0)
                {
                    result = num2;
                }
                else
                {
                    if (num2 > 0)
                    {
                        result = num2;
                    }
                    else
                    {
                        int num3 = string.CompareOrdinal(@this.toastDescription, obj.toastDescription);
                        if (num3 < 0)
                        {
                            result = num3;
                        }
                        else
                        {
                            if (num3 > 0)
                            {
                                result = num3;
                            }
                            else
                            {
                                int num4 = string.CompareOrdinal(@this.toastTitle, obj.toastTitle);
                                if (num4 < 0)
                                {
                                    result = num4;
                                }
                                else
                                {
                                    if (num4 > 0)
                                    {
                                        result = num4;
                                    }
                                    else
                                    {
                                        // All four strings are equal, so the display dates decide
                                        // and the earlier date sorts first.
                                        result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTime>(LanguagePrimitives.GenericComparer, @this.displayDate, obj.displayDate);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Same chain as CompareRecords, except that displayDate is compared with the caller's
    /// comparer. This serves the IStructuralComparable overload of CompareTo.
    /// </summary>
    internal static int CompareRecordsWithComparer(IComparer comp, NotificationBase.AddonStateRecord @this, NotificationBase.AddonStateRecord obj, Unit unitVar)
    {
        int num = string.CompareOrdinal(@this.title, obj.title);
        int result;
        if (num < 0)
        {
            result = num;
        }
        else
        {
            if (num > 0)
            {
                result = num;
            }
            else
            {
                int num2 = string.CompareOrdinal(@this.shortDescription, obj.shortDescription);
                if (num2 < 0)
                {
                    result = num2;
                }
                else
                {
                    if (num2 > 0)
                    {
                        result = num2;
                    }
                    else
                    {
                        int num3 = string.CompareOrdinal(@this.toastDescription, obj.toastDescription);
                        if (num3 < 0)
                        {
                            result = num3;
                        }
                        else
                        {
                            if (num3 > 0)
                            {
                                result = num3;
                            }
                            else
                            {
                                int num4 = string.CompareOrdinal(@this.toastTitle, obj.toastTitle);
                                if (num4 < 0)
                                {
                                    result = num4;
                                }
                                else
                                {
                                    if (num4 > 0)
                                    {
                                        result = num4;
                                    }
                                    else
                                    {
                                        result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTime>(comp, @this.displayDate, obj.displayDate);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Folds the six fields into one hash, starting from 0 and taking displayDate, toastTitle,
    /// toastDescription, shortDescription, title and html in that order. Each step sets the
    /// accumulator to a fixed constant plus the field hash plus (acc &lt;&lt; 6) + (acc &gt;&gt;
    /// 2); overflow wraps in the default unchecked context. A null string contributes 0, and only
    /// the date hash goes through comp. Example: the first step, with acc 0, leaves the constant
    /// plus the date hash.
    /// </summary>
    internal static int GetRecordHashCode(IEqualityComparer comp, NotificationBase.AddonStateRecord @this, Unit unitVar)
    {
        int num = 0;
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTime>(comp, @this.displayDate) + ((num << 6) + (num >> 2)));
        string text = @this.toastTitle;
        int num2;
        if (text != null)
        {
            num2 = text.GetHashCode();
        }
        else
        {
            num2 = 0;
        }
        num = -1640531527 + (num2 + ((num << 6) + (num >> 2)));
        text = @this.toastDescription;
        int num3;
        if (text != null)
        {
            num3 = text.GetHashCode();
        }
        else
        {
            num3 = 0;
        }
        num = -1640531527 + (num3 + ((num << 6) + (num >> 2)));
        text = @this.shortDescription;
        int num4;
        if (text != null)
        {
            num4 = text.GetHashCode();
        }
        else
        {
            num4 = 0;
        }
        num = -1640531527 + (num4 + ((num << 6) + (num >> 2)));
        text = @this.title;
        int num5;
        if (text != null)
        {
            num5 = text.GetHashCode();
        }
        else
        {
            num5 = 0;
        }
        num = -1640531527 + (num5 + ((num << 6) + (num >> 2)));
        text = @this.html;
        int num6;
        if (text != null)
        {
            num6 = text.GetHashCode();
        }
        else
        {
            num6 = 0;
        }
        num = -1640531527 + (num6 + ((num << 6) + (num >> 2)));
        return num;
    }
    /// <summary>
    /// Message type for the state agent, with two cases. SetState carries a record to store, and
    /// GetState carries a reply channel that receives the stored record as an option. Constructors
    /// are internal, so values are created through NewSetState and NewGetState.
    /// </summary>
    [Serializable]
    public abstract class AddonState : IEquatable<AddonState>, IStructuralEquatable
    {
        [DebuggerNonUserCode]
        internal AddonState()
        {
        }
        [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AddonState NewSetState(AddonStateRecord item)
        {
            return new AddonState.SetState(item);
        }

        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSetState
        {
            [DebuggerNonUserCode]
            get
            {
                return this is AddonState.SetState;
            }
        }
        [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AddonState NewGetState(FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>> item)
        {
            return new AddonState.GetState(item);
        }
        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsGetState
        {
            [DebuggerNonUserCode]
            get
            {
                return this is AddonState.GetState;
            }
        }
        /// <summary>
        /// SetState is 0 and GetState is 1, matching the case numbers in the CompilationMapping
        /// attributes. Any instance that is not GetState reports 0.
        /// </summary>
        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                int result;
                if (this is AddonState.GetState)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
                return result;
            }
        }
        /// <summary>
        /// Text the debugger shows for either case through DebuggerDisplay. It uses the "%+0.8A"
        /// format rather than the "%+A" of ToString.
        /// </summary>
        [DebuggerNonUserCode, SpecialName]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AddonState, string>>(new PrintfFormat<FSharpFunc<AddonState, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AddonState, string>>(new PrintfFormat<FSharpFunc<AddonState, string>, Unit, string, string, AddonState>("%+A")).Invoke(this);
        }
        /// <summary>
        /// Seeds the accumulator with the case number and folds in the payload hash with the same
        /// shift-and-add step the record hash uses. For SetState the seed 0 adds nothing, so the
        /// result is the constant plus the record hash. For GetState the seed 1 adds (1 &lt;&lt; 6)
        /// + (1 &gt;&gt; 2) = 64 before the constant.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                if (this is AddonState.SetState)
                {
                    AddonState.SetState setState = (AddonState.SetState)this;

                    num = 0;
                    AddonStateRecord addonStateRecord = setState.item;

                    num = -1640531527 + (addonStateRecord.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                    return num;
                }

                // Not SetState, so the value is GetState, and its reply channel is hashed through
                // comp.
                AddonState.GetState getState = (AddonState.GetState)this;

                num = 1;
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>>>(comp, getState.item) + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }
        public override sealed int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Tags must match before payloads are compared. Two SetState values compare their records
        /// structurally with comp, and two GetState values compare their reply channels through F#
        /// generic equality with comp.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                AddonState addonState = obj as AddonState;
                if (addonState != null)
                {
                    if (this.Tag == addonState.Tag)
                    {
                        if (this is AddonState.SetState)
                        {
                            AddonState.SetState setState = (AddonState.SetState)this;

                            AddonState.SetState setState2 = (AddonState.SetState)addonState;

                            AddonStateRecord addonStateRecord = setState.item;
                            AddonStateRecord addonStateRecord2 = setState2.item;
                            return addonStateRecord.Equals(addonStateRecord2, comp);
                        }
                        AddonState.GetState getState = (AddonState.GetState)this;

                        AddonState.GetState getState2 = (AddonState.GetState)addonState;

                        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>>>(comp, getState.item, getState2.item);
                    }
                    return false;
                }
                return false;
            }
            return obj == null;
        }
        /// <summary>
        /// Same case-by-case equality as the structural overload. SetState records use their typed
        /// Equals, and reply channels use F# ER generic equality.
        /// </summary>
        public bool Equals(AddonState obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (this.Tag == obj.Tag)
                    {
                        if (this is AddonState.SetState)
                        {
                            AddonState.SetState setState = (AddonState.SetState)this;

                            AddonState.SetState setState2 = (AddonState.SetState)obj;

                            return setState.item.Equals(setState2.item);
                        }
                        AddonState.GetState getState = (AddonState.GetState)this;
                        AddonState.GetState getState2 = (AddonState.GetState)obj;
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>>>(getState.item, getState2.item);
                    }
                    return false;
                }
                return false;
            }
            return obj == null;
        }
        public override sealed bool Equals(object obj)
        {
            AddonState addonState = obj as AddonState;
            if (addonState != null)
            {
                return this.Equals(addonState);
            }
            return false;
        }
        /// <summary>
        /// Carries the record the agent keeps from now on. The agent sends no reply to this case.
        /// </summary>
        [Serializable, SpecialName, DebuggerTypeProxy(typeof(SetStateView)), DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class SetState : AddonState
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AddonStateRecord item;
            [DebuggerNonUserCode]
            internal SetState(AddonStateRecord item)
            {
                this.item = item;
            }
            [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public AddonStateRecord Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.item;
                }
            }
        }
        /// <summary>
        /// Carries the channel on which the agent answers with its current record option.
        /// </summary>
        [Serializable, SpecialName, DebuggerTypeProxy(typeof(GetStateView)), DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class GetState : AddonState
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>> item;
            [DebuggerNonUserCode]
            internal GetState(FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>> item)
            {
                this.item = item;
            }
            [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>> Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.item;
                }
            }
        }
        /// <summary>
        /// Debugger proxy named by SetState's DebuggerTypeProxy attribute. It shows the payload as
        /// Item instead of the hidden field.
        /// </summary>
        [SpecialName]
        internal class SetStateView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal AddonState.SetState _obj;
            [DebuggerNonUserCode]
            public SetStateView(AddonState.SetState obj)
            {
                this._obj = obj;
            }
            [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public AddonStateRecord Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this._obj.item;
                }
            }
        }
        /// <summary>
        /// Debugger proxy for GetState. It exposes the reply channel as Item.
        /// </summary>
        [SpecialName]
        internal class GetStateView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal AddonState.GetState _obj;
            [DebuggerNonUserCode]
            public GetStateView(AddonState.GetState obj)
            {
                this._obj = obj;
            }
            [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public FSharpAsyncReplyChannel<FSharpOption<AddonStateRecord>> Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this._obj.item;
                }
            }
        }
    }
    /// <summary>
    /// Agent body that receives the inbox and starts RunAgentLoop with null, which is F#'s None, so
    /// the loop begins with no stored record.
    /// </summary>
    [Serializable]
    internal sealed class AgentStartFunction : FSharpFunc<FSharpMailboxProcessor<NotificationBase.AddonState>, FSharpAsync<Unit>>
    {
        [DebuggerNonUserCode]
        internal AgentStartFunction()
        {
        }
        public override FSharpAsync<Unit> Invoke(FSharpMailboxProcessor<NotificationBase.AddonState> inbox)
        {
            return NotificationBase.RunAgentLoop<Unit>(inbox, null);
        }
    }
    /// <summary>
    /// Handles one received message and returns the next loop iteration. The stored record is
    /// carried forward in the strings field rather than in a mutable variable. SetState replaces it
    /// with Some(item) without replying, and GetState replies with the current value and keeps it.
    /// Both paths end in RunAgentLoop, so the loop keeps running after every message.
    /// </summary>
    [Serializable]
    internal sealed class AgentStepFunction<TResult> : FSharpFunc<NotificationBase.AddonState, FSharpAsync<TResult>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpMailboxProcessor<NotificationBase.AddonState> inbox;
        public FSharpOption<NotificationBase.AddonStateRecord> strings;
        [DebuggerNonUserCode]
        internal AgentStepFunction(FSharpMailboxProcessor<NotificationBase.AddonState> inbox, FSharpOption<NotificationBase.AddonStateRecord> strings)
        {
            this.inbox = inbox;
            this.strings = strings;
        }
        public override FSharpAsync<TResult> Invoke(NotificationBase.AddonState message)
        {
            FSharpOption<NotificationBase.AddonStateRecord> arg;
            // Anything that is not SetState is cast to GetState, since the union has only these
            // two cases.
            if (message is NotificationBase.AddonState.SetState)
            {
                NotificationBase.AddonState.SetState setState = (NotificationBase.AddonState.SetState)message;
                arg = FSharpOption<NotificationBase.AddonStateRecord>.Some(setState.item);
            }
            else
            {
                NotificationBase.AddonState.GetState getState = (NotificationBase.AddonState.GetState)message;

                FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>> replyChannel = getState.item;

                // The PostAndReply caller, such as a property getter, blocks until this Reply. The
                // value sent is null (None) while no record has been set.
                replyChannel.Reply(this.strings);
                arg = this.strings;
            }
            // Continues through a new delayed computation rather than a loop, so each iteration
            // waits asynchronously for the next message.
            return NotificationBase.RunAgentLoop<TResult>(this.inbox, arg);
        }
    }
    /// <summary>
    /// Delayed body of one loop iteration. It binds inbox.Receive to a fresh AgentStepFunction, so
    /// nothing is received until the async runs. The null timeout passed to Receive means it waits
    /// without limit.
    /// </summary>
    [Serializable]
    internal sealed class AgentReceiveFunction<TResult> : FSharpFunc<Unit, FSharpAsync<TResult>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpMailboxProcessor<NotificationBase.AddonState> inbox;
        public FSharpOption<NotificationBase.AddonStateRecord> strings;
        [DebuggerNonUserCode]
        internal AgentReceiveFunction(FSharpMailboxProcessor<NotificationBase.AddonState> inbox, FSharpOption<NotificationBase.AddonStateRecord> strings)
        {
            this.inbox = inbox;
            this.strings = strings;
        }
        public override FSharpAsync<TResult> Invoke(Unit unitVar)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<NotificationBase.AddonState, TResult>(this.inbox.Receive(null), new NotificationBase.AgentStepFunction<TResult>(this.inbox, this.strings));
        }
    }
    /// <summary>
    /// Last link of a curried string, int, string formatter. It forwards the final string argument
    /// to the wrapped function.
    /// </summary>
    [Serializable]
    internal sealed class StringResultWrapper : FSharpFunc<string, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> inner;
        [DebuggerNonUserCode]
        internal StringResultWrapper(FSharpFunc<string, string> inner)
        {
            this.inner = inner;
        }
        public override string Invoke(string arg30)
        {
            return this.inner.Invoke(arg30);
        }
    }
    /// <summary>
    /// Middle link of the curried formatter. It applies the int argument and wraps the partial
    /// result so the final string passes through StringResultWrapper.
    /// </summary>
    [Serializable]
    internal sealed class IntToStringFunctionWrapper : FSharpFunc<int, FSharpFunc<string, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<string, string>> inner;
        [DebuggerNonUserCode]
        internal IntToStringFunctionWrapper(FSharpFunc<int, FSharpFunc<string, string>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<string, string> Invoke(int arg20)
        {
            FSharpFunc<string, string> clo = this.inner.Invoke(arg20);
            return new NotificationBase.StringResultWrapper(clo);
        }
    }
    /// <summary>
    /// Outer link of the curried formatter. It applies the first string and wraps the returned
    /// function in IntToStringFunctionWrapper. Applying string, int and string in turn gives the
    /// same text as calling the wrapped function directly.
    /// </summary>
    [Serializable]
    internal sealed class StringToIntFunctionWrapper : FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, string>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, string>>> inner;
        [DebuggerNonUserCode]
        internal StringToIntFunctionWrapper(FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, string>>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<int, FSharpFunc<string, string>> Invoke(string arg10)
        {
            FSharpFunc<int, FSharpFunc<string, string>> clo = this.inner.Invoke(arg10);
            return new NotificationBase.IntToStringFunctionWrapper(clo);
        }
    }
    /// <summary>
    /// Captures the assembly so that loadResource can turn a found resource name into its content
    /// through readResource.
    /// </summary>
    [Serializable]
    internal sealed class ResourceReader : FSharpFunc<string, string>
    {
        public Assembly assembly;
        [DebuggerNonUserCode]
        internal ResourceReader(Assembly assembly)
        {
            this.assembly = assembly;
        }
        public override string Invoke(string r)
        {
            return NotificationBase.readResource(r, this.assembly);
        }
    }
    [Serializable]
    internal sealed partial class ResourceNameMatcher : FSharpFunc<string, bool>
    {
        /// <summary>
        /// Requested resource name, held by the predicate that loadResource passes to
        /// ArrayModule.TryFind.
        /// </summary>
        public string resourceName;
        [DebuggerNonUserCode]
        internal ResourceNameMatcher(string resourceName)
        {
            this.resourceName = resourceName;
        }
    }
    /// <summary>
    /// Looks up a manifest resource by name. It scans assembly.GetManifestResourceNames for the
    /// first name ResourceNameMatcher accepts and maps a found name to its content through
    /// ResourceReader. The resulting option goes to OptionToChoice together with a DoNotTrigger
    /// message built from the key "failure_missing_resource" and the requested name.
    /// </summary>
    [CompilationArgumentCounts(new int[]
    {
        1,
        1
    })]
    public static FSharpChoice<string, ChoiceMessage> loadResource(string resourceName, Assembly assembly)
    {
        return Addon.Common.Utilities.OptionToChoice<ChoiceMessage, string>(ChoiceMessage.NewDoNotTrigger(new Tuple<string, FSharpOption<string>>("failure_missing_resource", FSharpOption<string>.Some(resourceName))), OptionModule.Map<string, string>(new NotificationBase.ResourceReader(assembly), ArrayModule.TryFind<string>(new NotificationBase.ResourceNameMatcher(resourceName), assembly.GetManifestResourceNames())));
    }
    /// <summary>
    /// Reports a failed outcome of handleAction. The argument is cast straight to Choice2Of2, so
    /// callers must pass only failures, as HandleActionWorkflow does. Except goes to exception
    /// telemetry and is then logged. Action and DoNotTrigger are logged as their name alone, or
    /// with the detail appended, and are then tracked as actions with no properties.
    /// </summary>
    internal static void LogChoiceOutcome(FSharpFunc<string, Unit> logger, FSharpFunc<string, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<FSharpMap<string, string>>, Unit>>> telemetryAction, FSharpFunc<Exception, FSharpFunc<string, Unit>> telemetryException, FSharpChoice<Unit, ChoiceMessage> arg, Unit unitVar)
    {
        FSharpChoice<Unit, ChoiceMessage>.Choice2Of2 choice2Of = (FSharpChoice<Unit, ChoiceMessage>.Choice2Of2)arg;
        ChoiceMessage item = choice2Of.Item;
        if (!(item is ChoiceMessage.Except))
        {
            if (!(item is ChoiceMessage.Action))
            {
                ChoiceMessage.DoNotTrigger doNotTrigger = (ChoiceMessage.DoNotTrigger)item;

                string item2 = doNotTrigger.Item.Item1;
                FSharpOption<string> item3 = doNotTrigger.Item.Item2;
                // No detail, so the reason key alone is logged.
                if (item3 == null)
                {
                    logger.Invoke(item2);
                }
                else
                {
                    string value = item3.Value;
                    // This format has a space before the colon, unlike the Action and Except
                    // formats. Reason "r" with detail "d" logs "r : d".
                    FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s : %s"));
                    logger.Invoke(FSharpFunc<string, string>.InvokeFast<string>(new NotificationBase.OutcomeReasonFormat(format), item2, value));
                }
                // Telemetry receives the raw reason and detail option, not the formatted line. The
                // trailing null is None for the properties map.
                FSharpFunc<string, FSharpOption<string>>.InvokeFast<FSharpOption<FSharpMap<string, string>>, Unit>(telemetryAction, item2, item3, null);
            }
            else
            {
                ChoiceMessage.Action action = (ChoiceMessage.Action)item;

                // The action is identified in both the log line and telemetry by its ToString
                // text.
                FSharpOption<string> item4 = action.Item.Item2;
                AddonActionStrings item5 = action.Item.Item1;
                if (item4 == null)
                {
                    logger.Invoke(item5.ToString());
                }
                else
                {
                    string value2 = item4.Value;
                    // Action with detail: "a" and "d" give "a: d".
                    FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s: %s"));
                    logger.Invoke(FSharpFunc<string, string>.InvokeFast<string>(new NotificationBase.OutcomeActionFormat(format), item5.ToString(), value2));
                }
                FSharpFunc<string, FSharpOption<string>>.InvokeFast<FSharpOption<FSharpMap<string, string>>, Unit>(telemetryAction, item5.ToString(), item4, null);
            }
        }
        else
        {
            ChoiceMessage.Except except = (ChoiceMessage.Except)item;

            string item6 = except.Item.Item2;
            Exception item7 = except.Item.Item1;
            // Exception telemetry is sent first, with the message as its description, before the
            // log line is written.
            FSharpFunc<Exception, string>.InvokeFast<Unit>(telemetryException, item7, item6);
            FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s: %s"));
            // Logged as "message: exception text". Exception.ToString includes the exception type,
            // message and stack trace.
            logger.Invoke(FSharpFunc<string, string>.InvokeFast<string>(new NotificationBase.OutcomeExceptionFormat(format), item6, item7.ToString()));
        }
    }
    /// <summary>
    /// Builds one agent iteration as a delayed async. Nothing runs until it is started; it then
    /// waits for a message and hands it, with the current record option, to AgentStepFunction.
    /// </summary>
    internal static FSharpAsync<T> RunAgentLoop<T>(FSharpMailboxProcessor<NotificationBase.AddonState> inbox, FSharpOption<NotificationBase.AddonStateRecord> strings)
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<T>(new NotificationBase.AgentReceiveFunction<T>(inbox, strings));
    }
    /// <summary>
    /// Shared agent for AddonState messages, taken from NotificationAgents.AgentRegistry.
    /// BuildAddonStateFunction posts SetState to it, and each text and date getter queries it with
    /// PostAndReply.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpx.Control.AutoCancelAgent<NotificationBase.AddonState> addonState
    {
        get
        {
            return NotificationAgents.AgentRegistry.StateAgent;
        }
    }
    /// <summary>
    /// Returns "rtl" for the languages "ar" and "he" and "ltr" for every other code, after
    /// lowercasing the locale language with the invariant culture. The match is on the whole
    /// string, so "AR" gives "rtl" but a regional form such as "ar-SA" gives "ltr".
    /// </summary>
    public static string textDirection(LoadParametersV4 loadParameters)
    {
        LocaleV1 locale = loadParameters.reaverAdapter.GetLocale();
        string text = locale.language.ToLowerInvariant();
        string result;
        if (string.Equals(text, "ar"))
        {
            result = "rtl";
        }
        else
        {
            if (string.Equals(text, "he"))
            {
                result = "rtl";
            }
            else
            {
                result = "ltr";
            }
        }
        return result;
    }

    [Serializable]
    public abstract partial class ToolboxNotificationBase : IToolboxCustomNotificationV4
    {
        /// <summary>
        /// Identifier the interface's Id returns. It is also passed to the warning, info and error
        /// loggers and to action telemetry. Subclasses provide checkTriggering, handleAction and
        /// buildHtml, while this class drives loading, state lookup and callbacks.
        /// </summary>
        internal string notificationId;
        /// <summary>
        /// Version the interface's Version returns. It is passed alongside the Id to logging and
        /// action telemetry.
        /// </summary>
        internal int notificationVersion;
        string IToolboxCustomNotificationV4.Id
        {
            get
            {
                return this.notificationId;
            }
        }
        int IToolboxCustomNotificationV4.Version
        {
            get
            {
                return this.notificationVersion;
            }
        }
        /// <summary>
        /// Fixed rank for every notification derived from this class. No parameter or stored state
        /// changes it.
        /// </summary>
        int IToolboxCustomNotificationV4.Rank
        {
            get
            {
                return 201;
            }
        }
        /// <summary>
        /// First step of Load. A Choice1Of2 TriggerInfo lets loading continue to the title lookup
        /// and buildHtml. A Choice2Of2 message stops it and becomes Load's (false, text) result, or
        /// a NotificationException for Except.
        /// </summary>
        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        public abstract FSharpChoice<TestInterfaces.TriggerInfo, ChoiceMessage> checkTriggering(LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification);
        /// <summary>
        /// Run by HandleCallbackAsync inside an exception handler. A Choice1Of2 result is silent. A
        /// Choice2Of2 result is logged at error level and sent to telemetry by LogChoiceOutcome.
        /// </summary>
        [CompilationArgumentCounts(new int[]
        {
            1,
            1,
            1,
            1
        })]
        public abstract FSharpChoice<Unit, ChoiceMessage> handleAction(string notificationEvent, IEnumerable<Tuple<string, string>> arguments, LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification);
        /// <summary>
        /// Called with the executing assembly and the TriggerInfo from checkTriggering. Its HTML
        /// string becomes the html field of the record posted to the state agent, and a Choice2Of2
        /// result stops Load before any record is stored.
        /// </summary>
        [CompilationArgumentCounts(new int[]
        {
            1,
            1,
            1,
            1
        })]
        public abstract FSharpChoice<string, ChoiceMessage> buildHtml(LoadParametersV4 loadParameters, IToolboxCustomNotificationV4 notification, Assembly assembly, TestInterfaces.TriggerInfo triggerInfo);
        /// <summary>
        /// Asks the state agent for the stored record and blocks until it replies. With no record
        /// it returns DateTime.UtcNow, so the value differs on every call until a record is stored.
        /// </summary>
        DateTime IToolboxCustomNotificationV4.DisplayDate
        {
            get
            {
                FSharpOption<NotificationBase.AddonStateRecord> fSharpOption = NotificationBase.addonState.PostAndReply<FSharpOption<NotificationBase.AddonStateRecord>>(new NotificationBase.GetStateForDisplayDateRequest(), null);
                DateTime result;
                if (fSharpOption != null)
                {
                    result = fSharpOption.Value.displayDate;
                }
                else
                {
                    result = DateTime.UtcNow;
                }
                return result;
            }
        }
        /// <summary>
        /// Same blocking lookup as DisplayDate. Returns an empty string when the agent has no
        /// record.
        /// </summary>
        string IToolboxCustomNotificationV4.Title
        {
            get
            {
                FSharpOption<NotificationBase.AddonStateRecord> fSharpOption = NotificationBase.addonState.PostAndReply<FSharpOption<NotificationBase.AddonStateRecord>>(new NotificationBase.GetStateForTitleRequest(), null);
                string result;
                if (fSharpOption != null)
                {
                    result = fSharpOption.Value.title;
                }
                else
                {
                    result = string.Empty;
                }
                return result;
            }
        }
        /// <summary>
        /// shortDescription is filled from triggerInfo.appNameValue when Load builds the record.
        /// </summary>
        string IToolboxCustomNotificationV4.ShortDescription
        {
            get
            {
                FSharpOption<NotificationBase.AddonStateRecord> fSharpOption = NotificationBase.addonState.PostAndReply<FSharpOption<NotificationBase.AddonStateRecord>>(new NotificationBase.GetStateForShortDescriptionRequest(), null);
                string result;
                if (fSharpOption != null)
                {
                    result = fSharpOption.Value.shortDescription;
                }
                else
                {
                    result = string.Empty;
                }
                return result;
            }
        }
        /// <summary>
        /// toastDescription also comes from appNameValue, so for records built by Load it equals
        /// ShortDescription.
        /// </summary>
        string IToolboxCustomNotificationV4.ToastDescription
        {
            get
            {
                FSharpOption<NotificationBase.AddonStateRecord> fSharpOption = NotificationBase.addonState.PostAndReply<FSharpOption<NotificationBase.AddonStateRecord>>(new NotificationBase.GetStateForToastDescriptionRequest(), null);
                string result;
                if (fSharpOption != null)
                {
                    result = fSharpOption.Value.toastDescription;
                }
                else
                {
                    result = string.Empty;
                }
                return result;
            }
        }
        /// <summary>
        /// toastTitle comes from triggerInfo.titleValue, while Title holds the translated
        /// CrashTitle text.
        /// </summary>
        string IToolboxCustomNotificationV4.ToastTitle
        {
            get
            {
                FSharpOption<NotificationBase.AddonStateRecord> fSharpOption = NotificationBase.addonState.PostAndReply<FSharpOption<NotificationBase.AddonStateRecord>>(new NotificationBase.GetStateForToastTitleRequest(), null);
                string result;
                if (fSharpOption != null)
                {
                    result = fSharpOption.Value.toastTitle;
                }
                else
                {
                    result = string.Empty;
                }
                return result;
            }
        }
        /// <summary>
        /// Fixed level for every instance.
        /// </summary>
        ToolboxNotificationLevelV3 IToolboxCustomNotificationV4.Level
        {
            get
            {
                return ToolboxNotificationLevelV3.Info;
            }
        }
        /// <summary>
        /// Fixed category for every instance.
        /// </summary>
        ToolboxNotificationCategoryV4 IToolboxCustomNotificationV4.Category
        {
            get
            {
                return ToolboxNotificationCategoryV4.Warning;
            }
        }
        /// <summary>
        /// Reads the notification's status from the app-state store reached through the V4
        /// parameters. "unread", "read" and "dismissed" map to their enum values by exact,
        /// case-sensitive match, and any other stored text maps to Other. A missing parameter set,
        /// store or entry each gives Unread. Example: a stored "Read" gives Other, not Read.
        /// </summary>
        ToolboxNotificationStatusV3 IToolboxCustomNotificationV4.Status
        {
            get
            {
                // Blocks until the parameter mailbox answers the GetAdapters request.
                FSharpOption<LoadParametersV4> fSharpOption = NotificationBase.parameterState.PostAndReply<FSharpOption<LoadParametersV4>>(new NotificationBase.GetAdapterParametersForStatusRequest(), null);
                ToolboxNotificationStatusV3 result;
                if (fSharpOption != null)
                {
                    FSharpOption<IAppStateDataStoreAdapterV1> appState = fSharpOption.Value.appStateDataStoreAdapter;
                    if (appState != null)
                    {
                        // TestInterfaces.statusKey names the store entry that holds the status
                        // text.
                        FSharpOption<string> status = appState.Value.RequestEntry(TestInterfaces.statusKey);
                        if (status != null)
                        {
                            if (string.Equals(status.Value, "unread"))
                            {
                                return ToolboxNotificationStatusV3.Unread;
                            }
                            if (string.Equals(status.Value, "read"))
                            {
                                return ToolboxNotificationStatusV3.Read;
                            }
                            if (string.Equals(status.Value, "dismissed"))
                            {
                                return ToolboxNotificationStatusV3.Dismissed;
                            }
                            result = ToolboxNotificationStatusV3.Other;
                        }
                        else
                        {
                            result = ToolboxNotificationStatusV3.Unread;
                        }
                    }
                    else
                    {
                        result = ToolboxNotificationStatusV3.Unread;
                    }
                }
                else
                {
                    result = ToolboxNotificationStatusV3.Unread;
                }
                return result;
            }
        }
        /// <summary>
        /// Returns an empty string when the state agent has no record; otherwise it returns the
        /// stored html as is.
        /// </summary>
        string IToolboxCustomNotificationV4.HTML
        {
            get
            {
                FSharpOption<NotificationBase.AddonStateRecord> fSharpOption = NotificationBase.addonState.PostAndReply<FSharpOption<NotificationBase.AddonStateRecord>>(new NotificationBase.GetStateForHtmlRequest(), null);
                return (fSharpOption == null) ? string.Empty : fSharpOption.Value.html;
            }
        }
        /// <summary>
        /// Runs the whole trigger pipeline and reports whether the notification should show.
        /// checkTriggering, the CrashTitle translation and buildHtml are chained with Choice.bind,
        /// and success ends by posting the record to the state agent. The result is (true, "") on
        /// success and (false, text) for DoNotTrigger or Action. An Except message, or any other
        /// exception, leaves as a NotificationException.
        /// </summary>
        Tuple<bool, string> IToolboxCustomNotificationV4.Load(LoadParametersV4 loadParameters)
        {
            // Post does not wait, so the Load message is only queued on the parameter mailbox; it
            // is ahead of any GetAdapters request made after this call.
            NotificationBase.parameterState.Post(LoadParameterMsgsV4.NewLoad(loadParameters));
            IToolboxCustomNotificationV4 notification = this;
            try
            {
                // bind calls CheckTriggeringContinuation only when checkTriggering succeeds. A
                // failure from any step in the chain arrives unchanged at the match below.
                FSharpChoice<Unit, ChoiceMessage> fSharpChoice = FSharpx.Choice.bind<TestInterfaces.TriggerInfo, Unit, ChoiceMessage>(new NotificationBase.CheckTriggeringContinuation(this, loadParameters, notification), this.checkTriggering(loadParameters, notification));
                if (fSharpChoice is FSharpChoice<Unit, ChoiceMessage>.Choice2Of2)
                {
                    FSharpChoice<Unit, ChoiceMessage>.Choice2Of2 choice2Of = (FSharpChoice<Unit, ChoiceMessage>.Choice2Of2)fSharpChoice;
                    ChoiceMessage item = choice2Of.Item;
                    if (!(item is ChoiceMessage.Except))
                    {
                        if (!(item is ChoiceMessage.Action))
                        {
                            ChoiceMessage.DoNotTrigger doNotTrigger = (ChoiceMessage.DoNotTrigger)item;

                            string item2 = doNotTrigger.Item.Item1;
                            FSharpOption<string> item3 = doNotTrigger.Item.Item2;
                            // Without a detail, the reason key is returned alone.
                            if (item3 == null)
                            {
                                return new Tuple<bool, string>(false, item2);
                            }
                            string value = item3.Value;
                            // With a detail, the text becomes "reason: detail"; for example "r"
                            // and "d" give "r: d".
                            FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s: %s"));
                            return new Tuple<bool, string>(false, FSharpFunc<string, string>.InvokeFast<string>(new NotificationBase.LoadReasonFormat(format), item2, value));
                        }
                        else
                        {
                            ChoiceMessage.Action action = (ChoiceMessage.Action)item;

                            FSharpOption<string> item4 = action.Item.Item2;
                            AddonActionStrings item5 = action.Item.Item1;
                            // Action outcomes also report false, as the action's ToString text,
                            // with ": detail" appended when a detail is present.
                            if (item4 == null)
                            {
                                return new Tuple<bool, string>(false, item5.ToString());
                            }
                            string value2 = item4.Value;
                            FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s: %s"));
                            return new Tuple<bool, string>(false, FSharpFunc<string, string>.InvokeFast<string>(new NotificationBase.LoadActionFormat(format), item5.ToString(), value2));
                        }
                    }
                    else
                    {
                        ChoiceMessage.Except except = (ChoiceMessage.Except)item;

                        string item6 = except.Item.Item2;
                        Exception item7 = except.Item.Item1;
                        // Except becomes a NotificationException carrying its message and the
                        // original exception. The catch below lets it through unchanged.
                        throw new NotificationBase.NotificationException(notification, item6, FSharpOption<Exception>.Some(item7));
                    }
                }
                // Reached only when every step succeeded, which means the SetState record has
                // already been posted.
                return new Tuple<bool, string>(true, "");
            }
            catch (Exception ex)
            {
                // The exception raised for Except above is rethrown as is; a bare throw keeps its
                // stack trace rather than wrapping it a second time.
                if (ex is NotificationBase.NotificationException)
                {
                    throw;
                }
                // Any other exception, for example one thrown by checkTriggering, buildHtml or a
                // translation lookup, is wrapped with its message, and the original is kept as the
                // inner option.
                throw new NotificationBase.NotificationException(notification, ex.Message, FSharpOption<Exception>.Some(ex));
            }
        }
        /// <summary>
        /// Returns a delayed async. The parameter lookup and handleAction run only when the caller
        /// starts it, and again each time it is started.
        /// </summary>
        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        FSharpAsync<Unit> IToolboxCustomNotificationV4.HandleCallbackAsync(string notificationEvent, IEnumerable<Tuple<string, string>> arguments)
        {
            // The workflow captures this instance with the event and arguments, so the later run
            // reads them as they were at this call.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new NotificationBase.HandleCallbackWorkflow(this, notificationEvent, arguments));
        }
        /// <summary>
        /// Disposes the parameter mailbox reached through parameterState. The state agent behind
        /// addonState is not disposed here.
        /// </summary>
        void IDisposable.Dispose()
        {
            ((IDisposable)NotificationBase.parameterState).Dispose();
        }
    }
    /// <summary>
    /// Factory that PostAndReply calls with the reply channel it creates; it wraps that channel in
    /// a GetState message. The Title, ShortDescription, ToastDescription, ToastTitle and Html
    /// request classes build the same message and differ only in which getter uses them.
    /// </summary>
    [Serializable]
    internal sealed class GetStateForDisplayDateRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>>, NotificationBase.AddonState>
    {
        [DebuggerNonUserCode]
        internal GetStateForDisplayDateRequest()
        {
        }
        public override NotificationBase.AddonState Invoke(FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>> rc)
        {
            return NotificationBase.AddonState.NewGetState(rc);
        }
    }
    /// <summary>
    /// GetState factory used by the Title getter.
    /// </summary>
    [Serializable]
    internal sealed class GetStateForTitleRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>>, NotificationBase.AddonState>
    {
        [DebuggerNonUserCode]
        internal GetStateForTitleRequest()
        {
        }
        public override NotificationBase.AddonState Invoke(FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>> rc)
        {
            return NotificationBase.AddonState.NewGetState(rc);
        }
    }
    /// <summary>
    /// GetState factory used by the ShortDescription getter.
    /// </summary>
    [Serializable]
    internal sealed class GetStateForShortDescriptionRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>>, NotificationBase.AddonState>
    {
        [DebuggerNonUserCode]
        internal GetStateForShortDescriptionRequest()
        {
        }
        public override NotificationBase.AddonState Invoke(FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>> rc)
        {
            return NotificationBase.AddonState.NewGetState(rc);
        }
    }
    /// <summary>
    /// GetState factory used by the ToastDescription getter.
    /// </summary>
    [Serializable]
    internal sealed class GetStateForToastDescriptionRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>>, NotificationBase.AddonState>
    {
        [DebuggerNonUserCode]
        internal GetStateForToastDescriptionRequest()
        {
        }
        public override NotificationBase.AddonState Invoke(FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>> rc)
        {
            return NotificationBase.AddonState.NewGetState(rc);
        }
    }
    /// <summary>
    /// GetState factory used by the ToastTitle getter.
    /// </summary>
    [Serializable]
    internal sealed class GetStateForToastTitleRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>>, NotificationBase.AddonState>
    {
        [DebuggerNonUserCode]
        internal GetStateForToastTitleRequest()
        {
        }
        public override NotificationBase.AddonState Invoke(FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>> rc)
        {
            return NotificationBase.AddonState.NewGetState(rc);
        }
    }
    /// <summary>
    /// Message factory for the parameter mailbox that wraps the reply channel in a GetAdapters
    /// message. GetAdapterParametersForCallbackRequest is identical.
    /// </summary>
    [Serializable]
    internal sealed class GetAdapterParametersForStatusRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<LoadParametersV4>>, LoadParameterMsgsV4>
    {
        [DebuggerNonUserCode]
        internal GetAdapterParametersForStatusRequest()
        {
        }
        public override LoadParameterMsgsV4 Invoke(FSharpAsyncReplyChannel<FSharpOption<LoadParametersV4>> rc)
        {
            return LoadParameterMsgsV4.NewGetAdapters(rc);
        }
    }
    /// <summary>
    /// GetState factory used by the HTML getter.
    /// </summary>
    [Serializable]
    internal sealed class GetStateForHtmlRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>>, NotificationBase.AddonState>
    {
        [DebuggerNonUserCode]
        internal GetStateForHtmlRequest()
        {
        }
        public override NotificationBase.AddonState Invoke(FSharpAsyncReplyChannel<FSharpOption<NotificationBase.AddonStateRecord>> rc)
        {
            return NotificationBase.AddonState.NewGetState(rc);
        }
    }
    /// <summary>
    /// Final step of Load's chain. It receives the HTML from buildHtml, posts a SetState record to
    /// the state agent and returns success. The record takes html, the translated title,
    /// appNameValue for both shortDescription and toastDescription, titleValue as toastTitle and
    /// displayDateValue as the display date.
    /// </summary>
    [Serializable]
    internal sealed class BuildAddonStateFunction : FSharpFunc<string, FSharpChoice<Unit, ChoiceMessage>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public TestInterfaces.TriggerInfo triggerInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string title;
        [DebuggerNonUserCode]
        internal BuildAddonStateFunction(TestInterfaces.TriggerInfo triggerInfo, string title)
        {
            this.triggerInfo = triggerInfo;
            this.title = title;
        }
        public override FSharpChoice<Unit, ChoiceMessage> Invoke(string html)
        {
            // Post is fire-and-forget, so the record may still be queued when Load returns. A
            // GetState posted afterwards is queued behind it.
            NotificationBase.addonState.Post(NotificationBase.AddonState.NewSetState(new NotificationBase.AddonStateRecord(html, this.title, this.triggerInfo.appNameValue, this.triggerInfo.appNameValue, this.triggerInfo.titleValue, this.triggerInfo.displayDateValue)));
            // The null argument is the unit value, so this is Choice1Of2 ().
            return FSharpChoice<Unit, ChoiceMessage>.NewChoice1Of2(null);
        }
    }
    [Serializable]
    internal sealed partial class BuildHtmlContinuation : FSharpFunc<string, FSharpChoice<Unit, ChoiceMessage>>
    {
        /// <summary>
        /// Closure state for the buildHtml step. triggerInfo is what checkTriggering returned, and
        /// assembly is the one used for the title lookup.
        /// </summary>
        public NotificationBase.ToolboxNotificationBase @this;
        public LoadParametersV4 loadParameters;
        public IToolboxCustomNotificationV4 notification;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public TestInterfaces.TriggerInfo triggerInfo;
        public Assembly assembly;
        /// <summary>
        /// Receives the translated title and calls buildHtml. On success, bind passes the HTML with
        /// this title to BuildAddonStateFunction; a buildHtml failure is returned unchanged.
        /// </summary>
        public override FSharpChoice<Unit, ChoiceMessage> Invoke(string title)
        {
            return FSharpx.Choice.bind<string, Unit, ChoiceMessage>(new NotificationBase.BuildAddonStateFunction(this.triggerInfo, title), this.@this.buildHtml(this.loadParameters, this.notification, this.assembly, this.triggerInfo));
        }
    }
    /// <summary>
    /// Second link of the missing-title warning formatter. It forwards the final argument.
    /// </summary>
    [Serializable]
    internal sealed class TitleWarningFormatRest : FSharpFunc<string, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> inner;
        [DebuggerNonUserCode]
        internal TitleWarningFormatRest(FSharpFunc<string, string> inner)
        {
            this.inner = inner;
        }
        public override string Invoke(string arg20)
        {
            return this.inner.Invoke(arg20);
        }
    }
    /// <summary>
    /// Curried adapter over the "warning: %s_%s_missing" print function. The first argument is the
    /// language and the second the resource key. Example: language "fr" gives "warning:
    /// fr_CrashTitle_missing".
    /// </summary>
    [Serializable]
    internal sealed class TitleWarningFormat : FSharpFunc<string, FSharpFunc<string, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> inner;
        [DebuggerNonUserCode]
        internal TitleWarningFormat(FSharpFunc<string, FSharpFunc<string, string>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<string, string> Invoke(string arg10)
        {
            FSharpFunc<string, string> clo = this.inner.Invoke(arg10);
            return new NotificationBase.TitleWarningFormatRest(clo);
        }
    }
    /// <summary>
    /// Writes the captured message at warning level under the notification's Id and Version once
    /// OptionModule.Iterate supplies a logger. When no logger was found, nothing happens.
    /// </summary>
    [Serializable]
    internal sealed class WarnLogAction : FSharpFunc<ILoggerAdapterV1, Unit>
    {
        public IToolboxCustomNotificationV4 notification;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;
        [DebuggerNonUserCode]
        internal WarnLogAction(IToolboxCustomNotificationV4 notification, string msg)
        {
            this.notification = notification;
            this.msg = msg;
        }
        public override Unit Invoke(ILoggerAdapterV1 logger)
        {
            logger.Warn(this.notification.Id, this.notification.Version, this.msg);

            return null;
        }
    }
    /// <summary>
    /// Projects the logger adapter out of the V1 parameters for OptionModule.Map.
    /// </summary>
    [Serializable]
    internal sealed class WarnLoggerFromParameters : FSharpFunc<LoadParametersV1, ILoggerAdapterV1>
    {
        [DebuggerNonUserCode]
        internal WarnLoggerFromParameters()
        {
        }
        public override ILoggerAdapterV1 Invoke(LoadParametersV1 p)
        {
            return p.loggerAdapter;
        }
    }
    /// <summary>
    /// Factory for the V1 parameter agent, used only by the warning log in the title fallback.
    /// GetAdaptersMessageFactoryForInfo is the same for the info log.
    /// </summary>
    [Serializable]
    internal sealed class GetAdaptersMessageFactoryForWarn : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<LoadParametersV1>>, LoadParameterMsgs>
    {
        [DebuggerNonUserCode]
        internal GetAdaptersMessageFactoryForWarn()
        {
        }
        public override LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<LoadParametersV1>> rc)
        {
            return LoadParameterMsgs.NewGetAdapters(rc);
        }
    }
    /// <summary>
    /// Writes the captured message at info level under the notification's Id and Version when a
    /// logger is available.
    /// </summary>
    [Serializable]
    internal sealed class InfoLogAction : FSharpFunc<ILoggerAdapterV1, Unit>
    {
        public IToolboxCustomNotificationV4 notification;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string msg;
        [DebuggerNonUserCode]
        internal InfoLogAction(IToolboxCustomNotificationV4 notification, string msg)
        {
            this.notification = notification;
            this.msg = msg;
        }
        public override Unit Invoke(ILoggerAdapterV1 logger)
        {
            logger.Info(this.notification.Id, this.notification.Version, this.msg);

            return null;
        }
    }
    /// <summary>
    /// Projects the logger adapter out of the V1 parameters for the info log.
    /// </summary>
    [Serializable]
    internal sealed class InfoLoggerFromParameters : FSharpFunc<LoadParametersV1, ILoggerAdapterV1>
    {
        [DebuggerNonUserCode]
        internal InfoLoggerFromParameters()
        {
        }
        public override ILoggerAdapterV1 Invoke(LoadParametersV1 p)
        {
            return p.loggerAdapter;
        }
    }
    [Serializable]
    internal sealed class GetAdaptersMessageFactoryForInfo : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<LoadParametersV1>>, LoadParameterMsgs>
    {
        [DebuggerNonUserCode]
        internal GetAdaptersMessageFactoryForInfo()
        {
        }
        public override LoadParameterMsgs Invoke(FSharpAsyncReplyChannel<FSharpOption<LoadParametersV1>> rc)
        {
            return LoadParameterMsgs.NewGetAdapters(rc);
        }
    }
    [Serializable]
    internal sealed partial class CheckTriggeringContinuation : FSharpFunc<TestInterfaces.TriggerInfo, FSharpChoice<Unit, ChoiceMessage>>
    {
        /// <summary>
        /// Instance whose buildHtml runs later through BuildHtmlContinuation.
        /// </summary>
        public NotificationBase.ToolboxNotificationBase @this;
        public LoadParametersV4 loadParameters;
        public IToolboxCustomNotificationV4 notification;
        /// <summary>
        /// Second step of Load. It resolves the "CrashTitle" translation for the locale language
        /// and passes it to BuildHtmlContinuation. Only a DoNotTrigger failure leads to the
        /// fallback: a warning and an info line are logged through the V1 parameter agent, and the
        /// lookup is repeated with "en". Other outcomes, and whatever the English retry returns, go
        /// straight to bind.
        /// </summary>
        public override FSharpChoice<Unit, ChoiceMessage> Invoke(TestInterfaces.TriggerInfo triggerInfo)
        {
            // Translations are looked up in the assembly containing this code, whichever assembly
            // the subclass is defined in.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // The language is used as the locale reports it, without the lowercasing that
            // textDirection applies.
            string text = this.loadParameters.reaverAdapter.GetLocale().language;
            // Created before the lookup, so the direct result and the fallback result feed the
            // same continuation.
            NotificationBase.BuildHtmlContinuation buildHtmlContinuation = new NotificationBase.BuildHtmlContinuation(this.@this, this.loadParameters, this.notification, triggerInfo, executingAssembly);
            FSharpChoice<string, ChoiceMessage> fSharpChoice = Addon.Common.Utilities.GetTranslation("CrashTitle", text, executingAssembly);
            FSharpChoice<string, ChoiceMessage> choice;
            // An Except or Action failure from the lookup does not qualify for the fallback.
            if (fSharpChoice is FSharpChoice<string, ChoiceMessage>.Choice2Of2
                && ((FSharpChoice<string, ChoiceMessage>.Choice2Of2)fSharpChoice).Item is ChoiceMessage.DoNotTrigger)
            {
                FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("warning: %s_%s_missing"));
                string msg = FSharpFunc<string, string>.InvokeFast<string>(new NotificationBase.TitleWarningFormat(format), text, "CrashTitle");
                // The logger comes from the V1 parameter agent, not from the V4 parameters given
                // to Load. PostAndReply blocks until that agent answers, and a None reply skips
                // the warning.
                OptionModule.Iterate<ILoggerAdapterV1>(new NotificationBase.WarnLogAction(this.notification, msg), OptionModule.Map<LoadParametersV1, ILoggerAdapterV1>(new NotificationBase.WarnLoggerFromParameters(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<LoadParametersV1>>(new NotificationBase.GetAdaptersMessageFactoryForWarn(), null)));
                // The info line names the fallback language: "Attempting to retrieve default
                // language: en".
                string msg2 = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("Attempting to retrieve default language: %s")).Invoke("en");
                OptionModule.Iterate<ILoggerAdapterV1>(new NotificationBase.InfoLogAction(this.notification, msg2), OptionModule.Map<LoadParametersV1, ILoggerAdapterV1>(new NotificationBase.InfoLoggerFromParameters(), Addon.Common.UtilitiesV1.ParameterStateV1.PostAndReply<FSharpOption<LoadParametersV1>>(new NotificationBase.GetAdaptersMessageFactoryForInfo(), null)));
                // There is no further fallback. If the English lookup fails, Load ends with that
                // failure.
                choice = Addon.Common.Utilities.GetTranslation("CrashTitle", "en", executingAssembly);
            }
            else
            {
                choice = fSharpChoice;
            }
            return FSharpx.Choice.bind<string, Unit, ChoiceMessage>(buildHtmlContinuation, choice);
        }
    }
    /// <summary>
    /// Second link of the Load reason formatter. It forwards the detail string.
    /// </summary>
    [Serializable]
    internal sealed class LoadReasonFormatRest : FSharpFunc<string, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> inner;
        [DebuggerNonUserCode]
        internal LoadReasonFormatRest(FSharpFunc<string, string> inner)
        {
            this.inner = inner;
        }
        public override string Invoke(string arg20)
        {
            return this.inner.Invoke(arg20);
        }
    }
    /// <summary>
    /// Curried adapter over the "%s: %s" print function that Load uses for DoNotTrigger outcomes
    /// with a detail. The reason comes first and the detail second.
    /// </summary>
    [Serializable]
    internal sealed class LoadReasonFormat : FSharpFunc<string, FSharpFunc<string, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> inner;
        [DebuggerNonUserCode]
        internal LoadReasonFormat(FSharpFunc<string, FSharpFunc<string, string>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<string, string> Invoke(string arg10)
        {
            FSharpFunc<string, string> clo = this.inner.Invoke(arg10);
            return new NotificationBase.LoadReasonFormatRest(clo);
        }
    }
    /// <summary>
    /// Second link of the Load action formatter. It forwards the detail string.
    /// </summary>
    [Serializable]
    internal sealed class LoadActionFormatRest : FSharpFunc<string, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> inner;
        [DebuggerNonUserCode]
        internal LoadActionFormatRest(FSharpFunc<string, string> inner)
        {
            this.inner = inner;
        }
        public override string Invoke(string arg20)
        {
            return this.inner.Invoke(arg20);
        }
    }
    /// <summary>
    /// Curried adapter over "%s: %s" that Load uses for Action outcomes. It takes the action's
    /// ToString text, then the detail.
    /// </summary>
    [Serializable]
    internal sealed class LoadActionFormat : FSharpFunc<string, FSharpFunc<string, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> inner;
        [DebuggerNonUserCode]
        internal LoadActionFormat(FSharpFunc<string, FSharpFunc<string, string>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<string, string> Invoke(string arg10)
        {
            FSharpFunc<string, string> clo = this.inner.Invoke(arg10);
            return new NotificationBase.LoadActionFormatRest(clo);
        }
    }
    [Serializable]
    internal sealed class GetAdapterParametersForCallbackRequest : FSharpFunc<FSharpAsyncReplyChannel<FSharpOption<LoadParametersV4>>, LoadParameterMsgsV4>
    {
        [DebuggerNonUserCode]
        internal GetAdapterParametersForCallbackRequest()
        {
        }
        public override LoadParameterMsgsV4 Invoke(FSharpAsyncReplyChannel<FSharpOption<LoadParametersV4>> rc)
        {
            return LoadParameterMsgsV4.NewGetAdapters(rc);
        }
    }
    /// <summary>
    /// Logger that HandleCallbackWorkflow builds for callbacks. Every message, including
    /// DoNotTrigger reasons and action names that are not exceptions, is written at error level
    /// under the Id and Version read when the callback started.
    /// </summary>
    [Serializable]
    internal sealed class ErrorLogAction : FSharpFunc<string, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ILoggerAdapterV1 loggerAdapter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string notificationId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int notificationVersion;
        [DebuggerNonUserCode]
        internal ErrorLogAction(ILoggerAdapterV1 loggerAdapter, string notificationId, int notificationVersion)
        {
            this.loggerAdapter = loggerAdapter;
            this.notificationId = notificationId;
            this.notificationVersion = notificationVersion;
        }
        public override Unit Invoke(string message)
        {
            this.loggerAdapter.Error(this.notificationId, this.notificationVersion, message);

            return null;
        }
    }
    /// <summary>
    /// Three-argument action telemetry that tags each action with the captured Id and Version.
    /// Deriving from the optimized closure base lets InvokeFast in LogChoiceOutcome pass all three
    /// arguments in one call.
    /// </summary>
    [Serializable]
    internal sealed class TrackActionClosure : OptimizedClosures.FSharpFunc<string, FSharpOption<string>, FSharpOption<FSharpMap<string, string>>, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ITelemetryAdapterV1 telemetryAdapter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string notificationId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int notificationVersion;
        [DebuggerNonUserCode]
        internal TrackActionClosure(ITelemetryAdapterV1 telemetryAdapter, string notificationId, int notificationVersion)
        {
            this.telemetryAdapter = telemetryAdapter;
            this.notificationId = notificationId;
            this.notificationVersion = notificationVersion;
        }
        public override Unit Invoke(string actionName, FSharpOption<string> details, FSharpOption<FSharpMap<string, string>> properties)
        {
            this.telemetryAdapter.TrackAddonAction(this.notificationId, this.notificationVersion, actionName, details, properties);

            return null;
        }
    }
    /// <summary>
    /// Two-argument exception telemetry. Unlike TrackActionClosure, it passes no notification Id or
    /// Version.
    /// </summary>
    [Serializable]
    internal sealed class TrackExceptionClosure : OptimizedClosures.FSharpFunc<Exception, string, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ITelemetryAdapterV1 telemetryAdapter;
        [DebuggerNonUserCode]
        internal TrackExceptionClosure(ITelemetryAdapterV1 telemetryAdapter)
        {
            this.telemetryAdapter = telemetryAdapter;
        }
        public override Unit Invoke(Exception exception, string message)
        {
            this.telemetryAdapter.TrackException(exception, message);

            return null;
        }
    }
    [Serializable]
    internal sealed partial class HandleActionWorkflow : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public NotificationBase.ToolboxNotificationBase @this;
        public string notificationEvent;
        public IEnumerable<Tuple<string, string>> arguments;
        public IToolboxCustomNotificationV4 notification;
        public LoadParametersV4 loadParameters;
        public FSharpFunc<string, Unit> logger;
        public FSharpFunc<string, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<FSharpMap<string, string>>, Unit>>> telemetryAction;
        public FSharpFunc<Exception, FSharpFunc<string, Unit>> telemetryException;
        /// <summary>
        /// Body run inside TryWith. It calls handleAction synchronously and, only on a Choice2Of2
        /// outcome, logs and tracks it through LogChoiceOutcome. Success ends with an empty async
        /// and no log line.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            FSharpChoice<Unit, ChoiceMessage> fSharpChoice = this.@this.handleAction(this.notificationEvent, this.arguments, this.loadParameters, this.notification);
            if (fSharpChoice is FSharpChoice<Unit, ChoiceMessage>.Choice2Of2)
            {
                NotificationBase.LogChoiceOutcome(this.logger, this.telemetryAction, this.telemetryException, fSharpChoice, null);
            }
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }
    /// <summary>
    /// Handler for anything thrown while handleAction or LogChoiceOutcome runs. It logs
    /// "handlecallbackasync_exception: " followed by the exception text at error level, tracks the
    /// exception under that key, and completes normally so the returned async does not fault.
    /// </summary>
    [Serializable]
    internal sealed class CallbackExceptionHandler : FSharpFunc<Exception, FSharpAsync<Unit>>
    {
        public FSharpFunc<string, Unit> logger;
        public FSharpFunc<Exception, FSharpFunc<string, Unit>> telemetryException;
        [DebuggerNonUserCode]
        internal CallbackExceptionHandler(FSharpFunc<string, Unit> logger, FSharpFunc<Exception, FSharpFunc<string, Unit>> telemetryException)
        {
            this.logger = logger;
            this.telemetryException = telemetryException;
        }
        public override FSharpAsync<Unit> Invoke(Exception exception)
        {
            this.logger.Invoke(PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("handlecallbackasync_exception: %s")).Invoke(exception.ToString()));
            FSharpFunc<Exception, string>.InvokeFast<Unit>(this.telemetryException, exception, "handlecallbackasync_exception");

            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }
    [Serializable]
    internal sealed partial class HandleCallbackWorkflow : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public NotificationBase.ToolboxNotificationBase @this;
        public string notificationEvent;
        public IEnumerable<Tuple<string, string>> arguments;
        /// <summary>
        /// Runs when the callback async starts. It fetches the V4 parameters from the parameter
        /// mailbox, and if the mailbox replies None it completes without calling handleAction.
        /// Otherwise it builds the logger and telemetry functions from those adapters and runs
        /// HandleActionWorkflow under TryWith with CallbackExceptionHandler.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            IToolboxCustomNotificationV4 notification = this.@this;
            // Blocks the running thread until the parameter mailbox replies, instead of waiting
            // asynchronously.
            FSharpOption<LoadParametersV4> fSharpOption = NotificationBase.parameterState.PostAndReply<FSharpOption<LoadParametersV4>>(new NotificationBase.GetAdapterParametersForCallbackRequest(), null);
            FSharpAsync<Unit> result;
            if (fSharpOption != null)
            {
                LoadParametersV4 value = fSharpOption.Value;
                // The Id and Version are read here, once per callback, and captured by the logger
                // and action telemetry.
                FSharpFunc<string, Unit> logger = new NotificationBase.ErrorLogAction(value.loggerAdapter, notification.Id, notification.Version);
                FSharpFunc<string, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<FSharpMap<string, string>>, Unit>>> telemetryAction = new NotificationBase.TrackActionClosure(value.telemetryAdapter, notification.Id, notification.Version);
                FSharpFunc<Exception, FSharpFunc<string, Unit>> telemetryException = new NotificationBase.TrackExceptionClosure(value.telemetryAdapter);
                // Delay places the handleAction call inside the protected region, so exceptions
                // that handleAction throws synchronously are also caught by the handler.
                result = ExtraTopLevelOperators.DefaultAsyncBuilder.TryWith<Unit>(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new NotificationBase.HandleActionWorkflow(this.@this, this.notificationEvent, this.arguments, notification, value, logger, telemetryAction, telemetryException)), new NotificationBase.CallbackExceptionHandler(logger, telemetryException));
            }
            else
            {
                result = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
            return result;
        }
    }
    /// <summary>
    /// Second link of the DoNotTrigger outcome formatter. It forwards the detail string.
    /// </summary>
    [Serializable]
    internal sealed class OutcomeReasonFormatRest : FSharpFunc<string, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> inner;
        [DebuggerNonUserCode]
        internal OutcomeReasonFormatRest(FSharpFunc<string, string> inner)
        {
            this.inner = inner;
        }
        public override string Invoke(string arg20)
        {
            return this.inner.Invoke(arg20);
        }
    }
    /// <summary>
    /// Curried adapter over the "%s : %s" print function that LogChoiceOutcome uses for
    /// DoNotTrigger outcomes. The reason comes first and the detail second.
    /// </summary>
    [Serializable]
    internal sealed class OutcomeReasonFormat : FSharpFunc<string, FSharpFunc<string, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> inner;
        [DebuggerNonUserCode]
        internal OutcomeReasonFormat(FSharpFunc<string, FSharpFunc<string, string>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<string, string> Invoke(string arg10)
        {
            FSharpFunc<string, string> clo = this.inner.Invoke(arg10);
            return new NotificationBase.OutcomeReasonFormatRest(clo);
        }
    }
    /// <summary>
    /// Second link of the exception outcome formatter. It forwards the exception text.
    /// </summary>
    [Serializable]
    internal sealed class OutcomeExceptionFormatRest : FSharpFunc<string, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> inner;
        [DebuggerNonUserCode]
        internal OutcomeExceptionFormatRest(FSharpFunc<string, string> inner)
        {
            this.inner = inner;
        }
        public override string Invoke(string arg20)
        {
            return this.inner.Invoke(arg20);
        }
    }
    /// <summary>
    /// Curried adapter over "%s: %s" that LogChoiceOutcome uses for Except outcomes. It takes the
    /// message first and the exception's ToString second.
    /// </summary>
    [Serializable]
    internal sealed class OutcomeExceptionFormat : FSharpFunc<string, FSharpFunc<string, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> inner;
        [DebuggerNonUserCode]
        internal OutcomeExceptionFormat(FSharpFunc<string, FSharpFunc<string, string>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<string, string> Invoke(string arg10)
        {
            FSharpFunc<string, string> clo = this.inner.Invoke(arg10);
            return new NotificationBase.OutcomeExceptionFormatRest(clo);
        }
    }
    /// <summary>
    /// Second link of the action outcome formatter. It forwards the detail string.
    /// </summary>
    [Serializable]
    internal sealed class OutcomeActionFormatRest : FSharpFunc<string, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> inner;
        [DebuggerNonUserCode]
        internal OutcomeActionFormatRest(FSharpFunc<string, string> inner)
        {
            this.inner = inner;
        }
        public override string Invoke(string arg20)
        {
            return this.inner.Invoke(arg20);
        }
    }
    /// <summary>
    /// Curried adapter over "%s: %s" that LogChoiceOutcome uses for Action outcomes with a detail.
    /// It takes the action's ToString text, then the detail.
    /// </summary>
    [Serializable]
    internal sealed class OutcomeActionFormat : FSharpFunc<string, FSharpFunc<string, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> inner;
        [DebuggerNonUserCode]
        internal OutcomeActionFormat(FSharpFunc<string, FSharpFunc<string, string>> inner)
        {
            this.inner = inner;
        }
        public override FSharpFunc<string, string> Invoke(string arg10)
        {
            FSharpFunc<string, string> clo = this.inner.Invoke(arg10);
            return new NotificationBase.OutcomeActionFormatRest(clo);
        }
    }
}
