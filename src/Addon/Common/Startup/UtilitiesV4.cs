/*
 * Starts the V4 parameter agent as a static field, with the shared ParameterAgentBody and no
 * cancellation token; Addon.Common.UtilitiesV4.ParameterStateV4 returns it.
 */
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using LoadParameterMsgsV4 = global::Addon.Common.UtilitiesV4.LoadParameterMsgsV4;

namespace Addon.Common.Startup
{
    internal static class UtilitiesV4
    {
        internal static readonly FSharpMailboxProcessor<LoadParameterMsgsV4> ParameterMessageAgent =
            FSharpMailboxProcessor<LoadParameterMsgsV4>.Start(
                new global::Addon.Common.ParameterAgentBody<LoadParameterMsgsV4, global::Addon.Interfaces.V4.LoadParametersV4>(),
                FSharpOption<CancellationToken>.None);
    }
}
