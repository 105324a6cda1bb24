/*
 * Declares the overloaded blend entry points and gives them defaults that throw
 * NotSupportedException, so an operation a subclass leaves out fails when called. Seven-argument
 * overloads take a source buffer with its offset, then a mask array with its offset. Six-argument
 * overloads take one packed color, then the mask array with its offset. DeploymentManager and
 * FunctionOptions write nodeList pixels into windowToken from childAddress on.
 */
using System;

namespace SeldaZo 
{
    internal class LineSerializer 
    {
        public LineSerializer() 
        {

        }



        internal virtual void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount) 
        {
            throw new NotSupportedException();
        }
        internal virtual void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            throw new NotSupportedException();
        }

        internal virtual void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            throw new NotSupportedException();
        }
        internal virtual void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader) 
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// DisposePane, ShowPage and ResolveView have no int[] forms; only CopyBookmark handles
        /// packed-int destinations.
        /// </summary>
        internal virtual void DisposePane(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            throw new NotSupportedException();
        }
        internal virtual void DisposePane(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader) 
        {
            throw new NotSupportedException();
        }



        internal virtual void ShowPage(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            throw new NotSupportedException();
        }
        internal virtual void ShowPage(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            throw new NotSupportedException();
        }



        internal virtual void ResolveView(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount) 
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Unlike every other default, this one returns without doing anything, so calling it on a
        /// subclass that doesn't override it leaves the destination unchanged instead of throwing.
        /// </summary>
        internal virtual void ResolveView(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader) 
        {

        }
    }
}
