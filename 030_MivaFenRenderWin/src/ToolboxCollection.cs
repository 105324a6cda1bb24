/*
 * Declares the blend operations: InsertMethod with four overloads, and ConnectActivity,
 * RegisterClient and OrderDockingPane with two each. Each operation has an overload that takes a
 * source array with an offset plus a per-pixel weight array with an offset. The other overload
 * takes one packed int color plus the weight array. ContextHelper and ActivityStack override these
 * to blend into the destination array in place.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class ToolboxCollection
    {
        public ToolboxCollection()
        {
        }

        /// <summary>
        /// Most base bodies throw NotSupportedException, so a subclass must override every overload
        /// that callers use. ContextHelper and ActivityStack override all ten.
        /// </summary>
        internal virtual void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The int[] overloads treat each int as one packed pixel. The byte[] overloads index
        /// several bytes per pixel.
        /// </summary>
        internal virtual void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            throw new NotSupportedException();
        }
        internal virtual void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            throw new NotSupportedException();
        }

        internal virtual void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            throw new NotSupportedException();
        }

        internal virtual void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            throw new NotSupportedException();
        }

        internal virtual void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            
        }
    }
}
