/*
 * Describes one node of a tree: a number, a window into a shared byte array given by an offset and
 * a length, and a list of child nodes that callers fill in.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using MivaFen.Core.Security.Container;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
    internal class NetworkSet
    {
        private int nextWrapper;
        private int lockList;
        private int optionsHandle;
        private byte[] wrapperDisposed;
        private List<NetworkSet> currentAddress;
        internal NetworkSet(int nextWrapper, int lockList, int optionsHandle, byte[] wrapperDisposed)
        {
            // The arguments are stored crosswise: the first is what EditResource returns, the
            // second is the window length and the third is its start offset.
            this.optionsHandle = nextWrapper;
            this.nextWrapper = lockList;
            this.lockList = optionsHandle;
            this.wrapperDisposed = wrapperDisposed;
            currentAddress = new List<NetworkSet>();
        }
        internal int EditResource
        {
            get { return optionsHandle; }
        }
        internal byte[] DeploySelection
        {
            get { return wrapperDisposed; }
        }
        internal byte[] GenerateConfig
        {
            get
            {
                // Every access makes a new copy: arguments (t, 3, 5, data) yield data[5] to
                // data[7], while DeploySelection returns the shared array itself.
                byte[] filterHeader = new byte[nextWrapper];
                Array.Copy(wrapperDisposed, lockList, filterHeader, 0, nextWrapper);
                return filterHeader;
            }
        }
        internal List<NetworkSet> AddView
        {
            get { return currentAddress; }
        }
    }
}
