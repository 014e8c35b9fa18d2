/*
 * Starts one F# mailbox agent for load-parameter messages when this class first initializes, and
 * keeps a shared message counter beside it.
 */
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using LoadParameterMsgsV5 = global::Addon.Common.UtilitiesV5.LoadParameterMsgsV5;

namespace Addon.Common.Startup
{
    internal static class UtilitiesV5
    {
        /// <summary>
        /// Start runs the agent at once, and passing None supplies no cancellation token to stop
        /// it.
        /// </summary>
        internal static readonly FSharpMailboxProcessor<LoadParameterMsgsV5> ParameterMessageAgent =
            FSharpMailboxProcessor<LoadParameterMsgsV5>.Start(
                new global::Addon.Common.ParameterAgentBody<LoadParameterMsgsV5, global::Addon.Interfaces.V5.LoadParametersV5>(),
                FSharpOption<CancellationToken>.None);

        /// <summary>
        /// Plain static field, starting at zero.
        /// </summary>
        internal static int ParameterMessageCount;
    }
}
