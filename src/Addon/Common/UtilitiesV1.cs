/*
 * Declares the V1 parameter message and exposes the V1 agent. NewGetAdapters builds a message
 * whose reply channel the agent answers with its held LoadParametersV1, and ParameterStateV1
 * returns the agent that Startup.UtilitiesV1 holds.
 */
using System;
using AddOn.Interfaces.V1;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Addon.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class UtilitiesV1
    {
        [Serializable]
        public sealed class LoadParameterMsgs : ParameterMsgs<LoadParametersV1>
        {
            internal LoadParameterMsgs(FSharpOption<LoadParametersV1> parameters, FSharpAsyncReplyChannel<FSharpOption<LoadParametersV1>> replyChannel) : base(parameters, replyChannel)
            {
            }
            public static LoadParameterMsgs NewGetAdapters(FSharpAsyncReplyChannel<FSharpOption<LoadParametersV1>> item)
            {
                // No parameters and a non-null channel make the agent reply instead of replacing
                // what it holds.
                return new LoadParameterMsgs(null, item);
            }
        }

        /// <summary>
        /// The one V1 parameter agent of the process, started by Startup.UtilitiesV1.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpMailboxProcessor<LoadParameterMsgs> ParameterStateV1
        {
            get
            {
                // Every read returns the same static agent, so all callers share one held value.
                return Startup.UtilitiesV1.ParameterMessageAgent;
            }
        }
    }
}
