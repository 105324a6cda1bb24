/*
 * Describes one node of a parsed byte buffer: the whole buffer, where this node's value starts and
 * how long it is, where its subtree ends, and a child list that starts empty and is filled through
 * Items.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    internal class DockingPaneInvoker
    {
        int length;

        int valueOffset;

        int subtreeEnd;

        byte[] contents;

        List<DockingPaneInvoker> items;

        internal DockingPaneInvoker(int subtreeEnd, int length, int valueOffset, byte[] contents)
        {
            this.subtreeEnd = subtreeEnd;
            this.length = length;
            this.valueOffset = valueOffset;
            this.contents = contents;

            items = new List<DockingPaneInvoker>();
        }

        internal int SubtreeEnd
        {

            get { return subtreeEnd; }
        }

        internal byte[] Contents
        {
            get { return contents; }
        }

        internal byte[] Value
        {

            get
            {
                // Each call copies length bytes from valueOffset into a new array, so changing the
                // result leaves contents untouched; Array.Copy throws if that range runs past the
                // buffer.
                byte[] retVal = new byte[length];

                Array.Copy(contents, valueOffset, retVal, 0, length);

                return retVal;
            }
        }

        internal List<DockingPaneInvoker> Items
        {
            get { return items; }
        }
    }
}
