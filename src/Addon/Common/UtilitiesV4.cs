/*
 * Declares the V4 parameter message and exposes the V4 agent that Startup.UtilitiesV4 holds.
 * NewLoad sends parameters for the agent to keep, and NewGetAdapters sends a reply channel for it
 * to answer with what it kept.
 */
using System;
using Addon.Interfaces.V4;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Addon.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class UtilitiesV4
    {
        [Serializable]
        public sealed class LoadParameterMsgsV4 : ParameterMsgs<LoadParametersV4>
        {
            internal LoadParameterMsgsV4(FSharpOption<LoadParametersV4> parameters, FSharpAsyncReplyChannel<FSharpOption<LoadParametersV4>> replyChannel) : base(parameters, replyChannel)
            {
            }
            public static LoadParameterMsgsV4 NewLoad(LoadParametersV4 item)
            {
                // Wrapping in Some and leaving the channel null makes the agent replace its held
                // parameters with these.
                return new LoadParameterMsgsV4(FSharpOption<LoadParametersV4>.Some(item), null);
            }
            public static LoadParameterMsgsV4 NewGetAdapters(FSharpAsyncReplyChannel<FSharpOption<LoadParametersV4>> item)
            {
                // Null parameters with a reply channel make the agent answer instead of replace.
                return new LoadParameterMsgsV4(null, item);
            }
        }

        /// <summary>
        /// The one V4 parameter agent of the process, started by Startup.UtilitiesV4.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpMailboxProcessor<LoadParameterMsgsV4> ParameterStateV4
        {
            get
            {
                // Every read returns the same static agent, so all callers share one held
                // LoadParametersV4.
                return Startup.UtilitiesV4.ParameterMessageAgent;
            }
        }
    }
}
