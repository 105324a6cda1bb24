/*
 * Keeps an ordered list of WindowProvider items, where each adjacent pair is checked by calling
 * GenerateToolbar on the earlier item. Items the one before them rejects are dropped from the
 * tail. ConnectActivity appends, RegisterClient overwrites the tail, and OrderDockingPane trims
 * the tail.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Text;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Win
{
    internal class PartitionTable
    {
        internal List<WindowProvider> lastFont;

        internal PartitionTable()
        {
            lastFont = new List<WindowProvider>();
        }

        /// <summary>
        /// Only the current tail is checked against its predecessor before the new item is
        /// appended; the new item is checked on a later call. For example, [A,B] where A rejects B
        /// becomes [A,new].
        /// </summary>
        internal void ConnectActivity(WindowProvider lastFont)
        {
            int count = this.lastFont.Count;
            if (count > 1)
            {
                if (!this.lastFont[count - 2].GenerateToolbar(this.lastFont[count - 1]))
                {
                    this.lastFont.RemoveAt(count - 1);
                }
            }
            this.lastFont.Add(lastFont);
        }

        internal void RegisterClient(WindowProvider lastFont)
        {
            if (this.lastFont.Count > 0)
            {
                this.lastFont[this.lastFont.Count - 1] = lastFont;
            }
            else
            {
                this.lastFont.Add(lastFont);
            }
        }

        /// <summary>
        /// Example: in [A,B,C], if B rejects C the list becomes [A,C], and if A accepts C the first
        /// loop stops. With the flag set, trailing items are then removed until the last one
        /// accepts the first item. Neither loop reduces the list below one item.
        /// </summary>
        internal void OrderDockingPane(bool lastFont)
        {
            int count = this.lastFont.Count;
            int newCount;
            while (count > 1)
            {
                if (this.lastFont[count - 2].GenerateToolbar(this.lastFont[count - 1]))
                {
                    break;
                }
                else
                {
                    WindowProvider lastPath = this.lastFont[count - 1];
                    this.lastFont.RemoveAt(count - 1);
                    count = this.lastFont.Count;
                    this.lastFont[count - 1] = lastPath;
                }
            }
            if (lastFont)
            {
                while (count > 1)
                {
                    if (this.lastFont[count - 1].GenerateToolbar(this.lastFont[0]))
                    {
                        break;
                    }
                    else
                    {
                        this.lastFont.RemoveAt(count - 1);
                        newCount = this.lastFont.Count;
                        count = newCount;
                    }
                }
            }
        }
    }
}
