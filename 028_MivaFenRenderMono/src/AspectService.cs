/*
 * Declares the blend entry points that ConnectionCollection and ConnectionFactory override. Each
 * name has a seven-argument shape, which takes a per-pixel source array and a per-pixel mask byte
 * array, each with an offset. It also has a six-argument shape, which takes one packed color and
 * the mask array. Base methods throw NotSupportedException, apart from the six-argument
 * DeployDatabase, which returns without effect.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class AspectService
    {
        public AspectService()
        {

        }

        /// <summary>
        /// The destination array comes first, with its start offset and pixel count. In this shape
        /// handlerID and nodeID are the source array and its offset, and lastCaption and
        /// optionsLength are the mask array and its offset.
        /// </summary>
        internal virtual void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// In the six-argument shape handlerID is one packed color used for every pixel, and nodeID
        /// and lastCaption are the mask array and its offset.
        /// </summary>
        internal virtual void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            throw new NotSupportedException();
        }

        internal virtual void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            throw new NotSupportedException();
        }

        internal virtual void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            throw new NotSupportedException();
        }

        internal virtual void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            throw new NotSupportedException();
        }

        internal virtual void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            throw new NotSupportedException();
        }

        internal virtual void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            throw new NotSupportedException();
        }

        internal virtual void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            throw new NotSupportedException();
        }

        internal virtual void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other base methods, this one does nothing when a subclass leaves it alone.
        /// </summary>
        internal virtual void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
        }
    }
}
