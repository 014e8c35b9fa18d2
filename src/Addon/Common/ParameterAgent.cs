/*
 * Runs a mailbox agent that holds the latest parameters of one kind and hands them out on request.
 * Invoke starts Loop with null, which is F#'s None. Loop delays a ParameterAgentReceive, which
 * binds the next received message to a ParameterAgentStep. The step either takes the message's
 * parameters or replies with the held ones, then calls Loop again with the result. The held value
 * is never mutated but passed from step to step, and since the mailbox handles one message at a
 * time, a reply reflects every Load processed before it.
 */
using System;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Addon.Common
{
    /// <summary>
    /// A message to a parameter agent: Load carries new parameters (replyChannel is null),
    /// GetAdapters a reply channel for the last loaded ones.
    /// </summary>
    [Serializable]
    public abstract class ParameterMsgs<T>
    {
        /// <summary>
        /// Null (None) in a GetAdapters message, where only the reply channel is set.
        /// </summary>
        internal readonly FSharpOption<T> parameters;
        internal readonly FSharpAsyncReplyChannel<FSharpOption<T>> replyChannel;
        internal ParameterMsgs(FSharpOption<T> parameters, FSharpAsyncReplyChannel<FSharpOption<T>> replyChannel)
        {
            this.parameters = parameters;
            this.replyChannel = replyChannel;
        }
    }

    /// <summary>
    /// The body that the V1, V4 and V5 parameter agents share. It starts with no parameters (None),
    /// keeps those of the last Load and answers GetAdapters with them.
    /// </summary>
    [Serializable]
    public class ParameterAgentBody<TMsg, T> : FSharpFunc<FSharpMailboxProcessor<TMsg>, FSharpAsync<Unit>> where TMsg : ParameterMsgs<T>
    {
        public override FSharpAsync<Unit> Invoke(FSharpMailboxProcessor<TMsg> inbox)
        {
            return ParameterAgentBody<TMsg, T>.Loop(inbox, null);
        }
        internal static FSharpAsync<Unit> Loop(FSharpMailboxProcessor<TMsg> inbox, FSharpOption<T> parameters)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new ParameterAgentReceive<TMsg, T>(inbox, parameters));
        }
    }

    [Serializable]
    internal sealed class ParameterAgentReceive<TMsg, T> : FSharpFunc<Unit, FSharpAsync<Unit>> where TMsg : ParameterMsgs<T>
    {
        public FSharpMailboxProcessor<TMsg> inbox;
        public FSharpOption<T> parameters;
        internal ParameterAgentReceive(FSharpMailboxProcessor<TMsg> inbox, FSharpOption<T> parameters)
        {
            this.inbox = inbox;
            this.parameters = parameters;
        }
        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<TMsg, Unit>(this.inbox.Receive(null), new ParameterAgentStep<TMsg, T>(this.inbox, this.parameters));
        }
    }

    [Serializable]
    internal sealed class ParameterAgentStep<TMsg, T> : FSharpFunc<TMsg, FSharpAsync<Unit>> where TMsg : ParameterMsgs<T>
    {
        public FSharpMailboxProcessor<TMsg> inbox;
        public FSharpOption<T> parameters;
        internal ParameterAgentStep(FSharpMailboxProcessor<TMsg> inbox, FSharpOption<T> parameters)
        {
            this.inbox = inbox;
            this.parameters = parameters;
        }
        public override FSharpAsync<Unit> Invoke(TMsg message)
        {
            FSharpOption<T> next;
            // A null reply channel marks a Load, whose parameters replace the held ones outright.
            if (message.replyChannel == null)
            {
                next = message.parameters;
            }
            else
            {
                // Answers with the held value, which is None before the first Load, and keeps that
                // value unchanged for the next message.
                message.replyChannel.Reply(this.parameters);
                next = this.parameters;
            }
            return ParameterAgentBody<TMsg, T>.Loop(this.inbox, next);
        }
    }
}
