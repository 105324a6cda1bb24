/*
 * Base class for the per-pixel blend hooks. Each hook is overloaded by buffer layout and by
 * whether the source is an array or one packed color. Every hook but one throws
 * NotSupportedException, so a subclass must override each form it is asked to handle. Calls
 * dispatch virtually, so the runtime type of the instance picks the blend.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    class StoreTable
    {
        /// <summary>
        /// Each overload takes the destination buffer, its start offset and a pixel count first.
        /// The seven-argument forms then take a source array with its offset and a mask array with
        /// its offset. The six-argument forms take a single packed color, a mask array and the mask
        /// offset.
        /// </summary>
        internal virtual void ConnectPlugin(Int32[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectPlugin(Int32[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectPlugin(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectPlugin(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            throw new NotSupportedException();
        }

        internal virtual void Disable(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            throw new NotSupportedException();
        }

        internal virtual void Disable(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            throw new NotSupportedException();
        }

        internal virtual void ResolveSymbol(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            throw new NotSupportedException();
        }

        internal virtual void ResolveSymbol(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            throw new NotSupportedException();
        }

        internal virtual void CheckLine(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This solid-color RGB hook is the only one with an empty body, so when a subclass does
        /// not override it the call does nothing instead of throwing.
        /// </summary>
        internal virtual void CheckLine(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
        }
    }
}
