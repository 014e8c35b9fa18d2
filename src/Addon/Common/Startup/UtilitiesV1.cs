/*
 * Starts the V1 parameter agent as a static field, with the shared ParameterAgentBody and no
 * cancellation token; Addon.Common.UtilitiesV1.ParameterStateV1 returns it.
 */
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using LoadParameterMsgs = global::Addon.Common.UtilitiesV1.LoadParameterMsgs;

namespace Addon.Common.Startup
{
    internal static class UtilitiesV1
    {
        internal static readonly FSharpMailboxProcessor<LoadParameterMsgs> ParameterMessageAgent =
            FSharpMailboxProcessor<LoadParameterMsgs>.Start(
                new global::Addon.Common.ParameterAgentBody<LoadParameterMsgs, global::AddOn.Interfaces.V1.LoadParametersV1>(),
                FSharpOption<CancellationToken>.None);
    }
}
