/*
 * Declares the V5 parameter message on the shared ParameterMsgs base, which lets
 * ParameterAgentBody hold LoadParametersV5 as it does V1 and V4 parameters.
 */
using System;
using Addon.Interfaces.V5;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Addon.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class UtilitiesV5
    {
        [Serializable]
        public sealed class LoadParameterMsgsV5 : ParameterMsgs<LoadParametersV5>
        {
            internal LoadParameterMsgsV5(FSharpOption<LoadParametersV5> parameters, FSharpAsyncReplyChannel<FSharpOption<LoadParametersV5>> replyChannel) : base(parameters, replyChannel)
            {
            }
        }
    }
}
