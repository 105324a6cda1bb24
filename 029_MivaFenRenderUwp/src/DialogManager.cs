/*
 * Declares the virtual blend routines that ServerToken and ToolbarType override, each writing into
 * a destination array (nameMap from offset currentHandler, containerInstance pixels) under a
 * per-pixel byte mask. Every routine name has a variant taking a source array with its offset and
 * one taking a single packed int colour. The base bodies throw NotSupportedException, so a caller
 * depends on the subclass chosen.
 */
namespace MivaFen.Render.Uwp
{
    using System;

    internal class DialogManager
    {
        public DialogManager()
        {
        }

        /// <summary>
        /// Variants with an int[] destination hold one packed pixel per element; byte[] variants
        /// spread a pixel over consecutive bytes.
        /// </summary>
        internal virtual void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            throw new NotSupportedException();
        }

        internal virtual void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            throw new NotSupportedException();
        }

        internal virtual void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            throw new NotSupportedException();
        }

        internal virtual void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            throw new NotSupportedException();
        }

        internal virtual void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            throw new NotSupportedException();
        }

        internal virtual void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            throw new NotSupportedException();
        }

        internal virtual void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike every other base routine here, this variant returns without touching nameMap
        /// instead of throwing.
        /// </summary>
        internal virtual void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
        }
    }
}
