/*
 * Builds laid-out text lines out of ViewContext items and writes them to a content stream.
 * EmulatorContext holds the items of one line and measures its width, leaving out items flagged
 * ToggleForm at the line ends. It also draws the items, with optional justification. PageEventArgs
 * and AssemblyManager decide where each new item goes according to its AllocateResource direction,
 * and how Text reads the list back. StreamService.ProcessLine fills lines through DisconnectPlugin
 * and calls DisconnectCommand to get a fresh empty line of the same kind when it wraps.
 * previousItem and insertIndex carry state from one DisconnectPlugin call to the next, so the
 * order in which items are added decides the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Left-to-right line: left-to-right items are appended, and each consecutive run of
    /// right-to-left items is reversed in place. For example, adding A (LTR), then r1, r2, r3 (RTL)
    /// gives A, r3, r2, r1.
    /// </summary>
    internal class PageEventArgs : EmulatorContext
    {
        internal PageEventArgs()
        {
        }

        public override string Text
        {
            get
            {
                StringBuilder result = new StringBuilder();
                for (int index = 0; index < itemList.Count; index++)
                {
                    // Reads the items first to last, joining each item's AllocateReference.
                    result.Append(itemList[index].AllocateReference);
                }
                return result.ToString();
            }
        }

        internal override bool ProcessLine
        {
            get
            {
                // True when the last item's TestStub is ConditionEditor.queryHeader, the value
                // after which StreamService.ProcessLine closes a line; an empty line gives false.
                if (itemList.Count > 0)
                {
                    return itemList[itemList.Count - 1].TestStub == ConditionEditor.queryHeader;
                }
                else
                {
                    return false;
                }
            }
        }

        internal override EmulatorContext DisconnectCommand()
        {
            // StreamService.ProcessLine calls this when it wraps, so the new line keeps this
            // line's direction.
            return new PageEventArgs();
        }

        internal override void DisconnectPlugin(ViewContext ts)
        {
            if (ts.AllocateResource == Graphics.Text.PdfTextDirection.LeftToRight)
            {
                itemList.Add(ts);
            }
            else
            {
                // The first right-to-left item after a left-to-right one, or at the start, is
                // appended and its slot is stored in insertIndex. Each following right-to-left
                // item is inserted at that slot, in front of the one before it. Insert is reached
                // only after this branch has set insertIndex, so its initial -1 is never used.
                if ((previousItem == null) || (previousItem.AllocateResource == Graphics.Text.PdfTextDirection.LeftToRight))
                {
                    itemList.Add(ts);
                    insertIndex = itemList.Count - 1;
                }
                else
                {
                    itemList.Insert(insertIndex, ts);
                }
            }
            // The next call reads this to tell whether a run of one direction continues.
            previousItem = ts;
        }
    }

    /// <summary>
    /// Right-to-left line: right-to-left items go to the front, while a run of left-to-right items
    /// keeps its order. For example, adding r1, r2 (RTL), then L1, L2 (LTR) gives L1, L2, r2, r1.
    /// </summary>
    internal class AssemblyManager : EmulatorContext
    {
        internal AssemblyManager()
        {
        }

        public override string Text
        {
            get
            {
                StringBuilder result = new StringBuilder();
                // Reads the list last to first, so the list L1, L2, r2, r1 yields r1, r2, L2, L1.
                for (int index = itemList.Count - 1; index >= 0; index--)
                {
                    result.Append(itemList[index].AllocateReference);
                }
                return result.ToString();
            }
        }

        internal override bool ProcessLine
        {
            get
            {
                // Same test as in PageEventArgs, but on the first item, which Text reads last.
                if (itemList.Count > 0)
                {
                    return itemList[0].TestStub == ConditionEditor.queryHeader;
                }
                else
                {
                    return false;
                }
            }
        }

        internal override int ListDatabase
        {
            get
            {
                int startIndex = 0;
                // Skips leading ToggleForm items. When every item is flagged this returns Count,
                // which is past PrintActivity, so loops over that range run zero times.
                while ((startIndex < itemList.Count) && itemList[startIndex].ToggleForm)
                {
                    startIndex++;
                }
                return startIndex;
            }
        }

        internal override int PrintActivity
        {
            get
            {
                int lastIndex = itemList.Count - 1;
                while ((lastIndex >= 0) && itemList[lastIndex].ToggleForm)
                {
                    lastIndex--;
                }

                return lastIndex;
            }
        }

        internal override EmulatorContext DisconnectCommand()
        {
            return new AssemblyManager();
        }

        internal override double ConnectActivity
        {
            get
            {
                double width = 0;

                int lastIndex = PrintActivity;
                
                // Only items between the trimmed ends count, so flagged items at either end add no
                // width.
                for (int index = ListDatabase; index <= lastIndex; index++)
                {
                    width += itemList[index].DisconnectCommand(false);
                }

                return width;
            }
        }

        internal override void DisconnectPlugin(ViewContext ts)
        {
            if (ts.AllocateResource == Graphics.Text.PdfTextDirection.RightToLeft)
            {
                itemList.Insert(0, ts);
            }
            else
            {
                if ((previousItem == null) || (previousItem.AllocateResource == Graphics.Text.PdfTextDirection.RightToLeft))
                {
                    // Inserting at 0 and then setting insertIndex to 1 puts the next left-to-right
                    // item after this one. The increment at each later insert keeps the run in the
                    // order it was added.
                    itemList.Insert(0, ts);
                    insertIndex = 1;
                }
                else
                {
                    itemList.Insert(insertIndex, ts);
                    insertIndex++;
                }
            }
            previousItem = ts;
        }
    }

    internal class EmulatorContext : Graphics.Text.PdfTextLine
    {
        /// <summary>
        /// Items in the order BuildActivity draws them.
        /// </summary>
        protected List<ViewContext> itemList;
        protected ViewContext previousItem;
        /// <summary>
        /// Slot for the next item of a run that is still continuing; -1 until DisconnectPlugin sets
        /// it.
        /// </summary>
        protected int insertIndex;

        internal EmulatorContext()
            : base(null) // Note rectangle will not be used.
        {
            itemList = new List<ViewContext>();
            previousItem = null;
            insertIndex = -1;
        }

        internal override double ChangeNode
        {
            get
            {
                // Sums every item's width without advance, including flagged items at the ends.
                double width = 0;
                for (int index = 0; index < itemList.Count; index++)
                {
                    width += itemList[index].DisconnectCommand(false);
                }
                return width;
            }
        }

        /// <summary>
        /// True when a ToggleForm item lies inside the trimmed range, which means the line has an
        /// inner gap that justification can widen.
        /// </summary>
        internal override bool PrintServer
        {
            get
            {
                int lastIndex = PrintActivity;
                
                for (int index = ListDatabase; index <= lastIndex; index++)
                {
                    if (itemList[index].ToggleForm)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal virtual int ListDatabase
        {
            get
            {
                return 0;
            }
        }

        internal virtual int PrintActivity
        {
            get
            {
                // Index of the last item not flagged ToggleForm, or -1 if there is none. Trailing
                // gaps left by wrapping are thus kept out of the width and of drawing.
                int lastIndex = itemList.Count - 1;
                while ((lastIndex >= 0) && itemList[lastIndex].ToggleForm)
                {
                    lastIndex--;
                }

                return lastIndex;
            }
        }

        internal override double ConnectActivity
        {
            get
            {
                int lastIndex = PrintActivity;
                while ((lastIndex >= 0) && itemList[lastIndex].ToggleForm)
                {
                    lastIndex--;
                }

                double width = 0;
                // Leading flagged items still count here; AssemblyManager overrides this to trim
                // them.
                for (int index = 0; index <= lastIndex; index++)
                {
                    width += itemList[index].DisconnectCommand(false);
                }

                return width;
            }
        }

        internal virtual EmulatorContext DisconnectCommand()
        {
            // Returns null, so a plain EmulatorContext can only be filled and drawn, not wrapped.
            return null;
        }

        internal virtual void DisconnectPlugin(ViewContext ts)
        {
            itemList.Add(ts);
        }

        internal override void BuildActivity(Stream stream, byte[] buffer, byte[] numberBuffer, double justifyWidth)
        {
            double adjust = 0;
            int startIndex = ListDatabase;
            int lastIndex = PrintActivity;
            // Justification: the free space is split evenly over the non-queryHeader ToggleForm
            // items in range. For example, justifyWidth 200, measured width 180 and 4 flagged
            // items give adjust 5.
            if (justifyWidth > 0)
            {
                double space = 0;
                double width = 0;
                for (int index = startIndex; index <= lastIndex; index++)
                {
                    if (itemList[index].TestStub != ConditionEditor.queryHeader)
                    {
                        if (itemList[index].ToggleForm)
                        {
                            space++;
                        }

                        width += itemList[index].DisconnectCommand(true);
                    }
                }

                // With no flagged items, justifyWidth is left as given and passed on to each
                // item's ListDatabase. Otherwise it is zeroed so items don't stretch a second
                // time.
                if (space > 0)
                {
                    adjust = (justifyWidth - width) / space;
                    justifyWidth = 0;
                }
            }

            double advanceWidth = 0;
            for (int index = startIndex; index <= lastIndex; index++)
            {
                if (itemList[index].TestStub != ConditionEditor.queryHeader)
                {
                    bool ret = itemList[index].ListDatabase(stream, buffer, numberBuffer, justifyWidth);
                    advanceWidth += itemList[index].DisconnectCommand(true);

                    // Only a positive adjust is written, after each flagged item, and it is added
                    // to the running advance.
                    if (itemList[index].ToggleForm && (adjust > 0))
                    {
                        DirectoryDictionary.FreeDialog(stream, adjust, 0);
                        advanceWidth += adjust;
                    }
                }
            }

            // The negated total advance cancels every offset written for this line.
            DirectoryDictionary.FreeDialog(stream, -advanceWidth, 0);
        }
    }
}
