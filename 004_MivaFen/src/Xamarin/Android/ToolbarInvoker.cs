/*
 * Walks the index ranges of a Bookmark's ViewStream array, as bounded by NavigateCommand, and sets
 * bit flags in each entry's JoinFile. ResolvePage runs ViewQueue, lets ClearProject handle each
 * range, then applies ToggleView and CloneLine in that order. Both of those read their settings
 * from the NetworkQueue's DeleteMenu, cast to TeltanexEditor. ToggleView ORs one pending flag into
 * the leading entries of each range. CloneLine swaps four mask bits per entry by where its range
 * sits in a run of neighbouring ranges, keyed on the SelectForm low nibble that ConnectStub packs.
 */
using System;
using System.Linq;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
    partial class ToolbarInvoker : LineDictionary
    {
        public ToolbarInvoker()
        { }

        public bool ResolvePage(NetworkQueue currentWindow, MivaFen.Graphics.Fonts.Otf.OtfFont managerLength, Bookmark currentMessage)
        {
            ViewQueue(currentMessage);
            int num_lines = currentMessage.ChangeDomain;
            int orders = 0;
            // Each range runs from orders up to, but not including, parameters, the next start
            // found by NavigateCommand. An empty ChangeDomain of 0 skips the loop entirely.
            int parameters = num_lines == 0 ? 0 : currentMessage.NavigateCommand(0);
            for (; orders < num_lines; orders = parameters, parameters = currentMessage.NavigateCommand(orders))
            {
                currentMessage.ClearProject(orders, parameters);
            }
            // ToggleView only ORs bits in, so CloneLine, which clears and rewrites its own four
            // masks, can follow it without undoing the pending flag.
            ToggleView(currentWindow, currentMessage);
            CloneLine(currentWindow, currentMessage);
            return false;
        }

        /// <summary>
        /// Tags entries from managerLength's ViewConnection.ResolvePage up to currentMessage's with
        /// caption in the high nibble and colorSet in the low nibble. It returns the next caption,
        /// cycling through 1 to 15.
        /// </summary>
        private int ConnectStub(ViewStream[] currentWindow, MenuItemSet managerLength, MenuItemSet currentMessage, int caption, int colorSet)
        {
            for (int targe = managerLength.ViewConnection.ResolvePage; targe < currentMessage.ViewConnection.ResolvePage; targe++)
            {
                // For example, caption 15 and colorSet 3 give 0xF3, which is 243.
                currentWindow[targe].SelectForm = (byte)((caption << 4) | colorSet);
            }
            caption++;
            // Zero is skipped on wrap, so the tag counter never produces a high nibble of 0.
            if (caption == 16)
            {
                caption = 1;
            }
            return caption;
        }

        private void ToggleView(NetworkQueue currentWindow, Bookmark managerLength)
        {
            TeltanexEditor cur_line_ctx = (TeltanexEditor)currentWindow.DeleteMenu;
            // Do nothing if no flag is pending.
            int joining_nature = cur_line_ctx.currentWindow;
            if (joining_nature == 0)
            {
                return;
            }
            ViewStream[] section_data = managerLength.SearchFile;
            int num_lines = managerLength.ChangeDomain;
            int orders = 0;
            int parameters = num_lines == 0 ? 0 : managerLength.NavigateCommand(0);
            for (; orders < num_lines; orders = parameters, parameters = managerLength.NavigateCommand(orders))
            {
                // Only the first entry of a range is flagged when its SearchFile is 18; otherwise
                // at most three are. A five-entry range flags three, and a two-entry range flags
                // two.
                int num_labels = section_data[orders].SearchFile == 18 ? 1 : Math.Min(3, parameters - orders);
                for (int managerData = orders; managerData < orders + num_labels; managerData++)
                {
                    section_data[managerData].JoinFile |= joining_nature;
                }
            }
        }

        /// <summary>
        /// Does nothing when the context's managerLength is set, or when none of the four looked-up
        /// masks is nonzero.
        /// </summary>
        private void CloneLine(NetworkQueue currentWindow, Bookmark managerLength)
        {
            TeltanexEditor cur_line_ctx = (TeltanexEditor)currentWindow.DeleteMenu;
            if (cur_line_ctx.managerLength != null)
            {
                return;
            }
            int[] unqueued_communicationCategory = new int[4];
            int total_marks = 0;
            for (int counter = 0; counter < 4; counter++)
            {
                unqueued_communicationCategory[counter] = currentWindow.OrderQueue.TestDisk((GroupSettings)IconScope.lastSyncObject[counter]);
                // A lookup equal to HideDockingPane counts as no mask, so it adds nothing to
                // total_marks.
                if (unqueued_communicationCategory[counter] == currentWindow.OrderQueue.HideDockingPane)
                {
                    unqueued_communicationCategory[counter] = 0;
                }
                total_marks |= unqueued_communicationCategory[counter];
            }
            // Bypass if nothing relevant.
            if (total_marks == 0)
            {
                return;
            }
            // ANDing with this complement clears all four mask bits before one mask is ORed back
            // in.
            int mem_chan = ~total_marks;
            int join_mark = 0;
            int rotation_mark = 4;
            ViewStream[] section_data = managerLength.SearchFile;
            int num_lines = managerLength.ChangeDomain;
            int orders = 0;
            int parameters = num_lines == 0 ? 0 : managerLength.NavigateCommand(0);
            for (; orders < num_lines; orders = parameters, parameters = managerLength.NavigateCommand(orders))
            {
                // The low nibble is the value ConnectStub stores as colorSet.
                int config = section_data[orders].SelectForm & 15;
                switch (config)
                {
                    // These values break any run. They write no masks, and since 4 is neither 0
                    // nor 3, the next range starts a fresh run.
                    case 6:
                    case 8:
                        rotation_mark = 4;
                        break;
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 7:
                        // A run continues when the previous range received mask 0 or 3. Tracing
                        // three joining ranges A, B and C: A gets 0; B rewrites A to 1 and takes
                        // 3; C rewrites B to 2 and takes 3. The result is A=1, B=2, C=3.
                        bool joined = rotation_mark == 3 || rotation_mark == 0;
                        if (joined)
                        {
                            rotation_mark = rotation_mark == 3 ? 2 : 1;
                            for (int managerData = join_mark; managerData < orders; managerData++)
                            {
                                section_data[managerData].JoinFile = (section_data[managerData].JoinFile & mem_chan) | unqueued_communicationCategory[rotation_mark];
                            }
                        }
                        rotation_mark = joined ? 3 : 0;
                        for (int managerData = orders; managerData < parameters; managerData++)
                        {
                            section_data[managerData].JoinFile = (section_data[managerData].JoinFile & mem_chan) | unqueued_communicationCategory[rotation_mark];
                        }
                        break;
                }
                // join_mark holds the start of the previous range, which is the span a joining
                // successor rewrites.
                join_mark = orders;
            }
        }
    }
}
