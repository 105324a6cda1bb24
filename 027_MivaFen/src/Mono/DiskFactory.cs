/*
 * Extends the default table so that a code can map to several characters. One-character values go
 * into the inherited string, and longer ones go into a dictionary that FindPlugin checks first.
 * Example: mapping 5 to "ff" makes FindPlugin(5) return {'f','f'}.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class DiskFactory : DatabaseSerializer
    {
        private Dictionary<int, char[]> childWrapper;

        internal DiskFactory()
        {
            childWrapper = new Dictionary<int, char[]>();
            name = ClientSettings.CloneDirectory(621362);
        }

        internal override void CloneReference(int syncObjectHandle, string firstNode)
        {
            if (firstNode.Length == 1)
            {
                base.CloneReference(syncObjectHandle, firstNode);
                return;
            }

            childWrapper[syncObjectHandle] = firstNode.ToCharArray();
        }

        internal override char[] FindPlugin(int syncObjectHandle)
        {
            if (childWrapper.ContainsKey(syncObjectHandle))
                return childWrapper[syncObjectHandle];

            return base.FindPlugin(syncObjectHandle);
        }
    }
}
