/*
 * Tree node holding a byte buffer, a window into that buffer and a list of child nodes; the window
 * is copied out on demand.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Win
{
    internal class DriveFactory
    {
        private int nodeDisposed;
        private int rootVariable;
        private int lockEnabled;
        private byte[] nextLog;
        private List<DriveFactory> childGenerator;
        internal DriveFactory(int nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog)
        {
            // Constructor arguments are not stored in name order: the first becomes SaveNetwork,
            // the second the window length and the third the window start.
            this.lockEnabled = nodeDisposed;
            this.nodeDisposed = rootVariable;
            this.rootVariable = lockEnabled;
            this.nextLog = nextLog;
            this.childGenerator = new List<DriveFactory>();
        }
        internal int SaveNetwork
        {
            get
            {
                return lockEnabled;
            }
        }
        internal byte[] HideTreeNode
        {
            get
            {
                return nextLog;
            }
        }
        internal byte[] DisconnectSolution
        {
            get
            {
                // Copies the window's length in bytes from the start offset; for example, new
                // DriveFactory(t, 4, 10, buf) returns buf[10] through buf[13]. A window that runs
                // past the buffer's end makes Array.Copy throw.
                byte[] result = new byte[this.nodeDisposed];
                Array.Copy(nextLog, this.rootVariable, result, 0, this.nodeDisposed);
                return result;
            }
        }
        internal List<DriveFactory> EnableNetwork
        {
            get
            {
                return childGenerator;
            }
        }
    }
}
