/*
 * Wraps a stack of MethodContext entries. The two factory methods build entries, DisposeDomain
 * pushes with a depth limit, and CheckTemplate and CloneView pop and peek, returning null rather
 * than throwing when the stack is empty.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class SelectionStream
    {
        private Stack<MethodContext> rootPath;

        internal SelectionStream()
        {
            rootPath = new Stack<MethodContext>();
        }

        internal int FindBuilder
        {
            get { return rootPath.Count; }
        }

        internal MethodContext FindCommand(int rootPath, ResourceSite captionCollection)
        {
            // Same as the ProcessDrive method, but with the flag fixed to false.
            return new MethodContext() { ProcessDrive = rootPath, DisposeDomain = captionCollection, CheckTemplate = false };
        }

        internal MethodContext ProcessDrive(int rootPath, ResourceSite captionCollection, bool addressHeader)
        {
            return new MethodContext() { ProcessDrive = rootPath, DisposeDomain = captionCollection, CheckTemplate = addressHeader };
        }

        internal void DisposeDomain(DeviceStack rootPath, MethodContext captionCollection)
        {
            // A push is dropped once the stack holds DisconnectPartition + 2 entries. With
            // DisconnectPartition 3, five entries fit, and the sixth push and later ones are
            // ignored.
            if (this.rootPath.Count < rootPath.DisconnectPartition + 2)
            {
                this.rootPath.Push(captionCollection);
            }
        }

        internal MethodContext CheckTemplate()
        {
            MethodContext a = null;
            if (rootPath.Count > 0)
            {
                a = rootPath.Pop();
            }

            return a;
        }

        internal MethodContext CloneView()
        {
            MethodContext a = null;
            if (rootPath.Count > 0)
            {
                a = rootPath.Peek();
            }
            return a;
        }
    }
}
