/*
 * Base type for the span blenders. Each virtual method takes a destination array, its start index
 * and a pixel count. It then takes either a source array with its start index plus a coverage byte
 * array with its start index, or one packed color plus a coverage array and start index. SortPane
 * covers packed-int and four-byte pixels, EditComponent one byte, ClearPlugin two bytes and
 * OpenPackage three. All but one base body throw NotSupportedException, so a subclass must
 * override each form it is called with.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using MivaFen.Graphics;

    class ServerTable
    {
        public ServerTable()
        {
        }

        internal virtual void SortPane(Int32[] activeUserData, int generatorHandle, int filterList, Int32[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortPane(Int32[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, int rootVersion)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortPane(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortPane(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, int rootVersion)
        {
            throw new NotSupportedException();
        }

        internal virtual void EditComponent(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void EditComponent(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, int rootVersion)
        {
            throw new NotSupportedException();
        }

        internal virtual void ClearPlugin(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void ClearPlugin(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, int rootVersion)
        {
            throw new NotSupportedException();
        }

        internal virtual void OpenPackage(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other base members, this one returns without touching the destination.
        /// </summary>
        internal virtual void OpenPackage(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, int rootVersion)
        {
        }
    }
}
