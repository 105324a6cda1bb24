/*
 * Keeps an ordered list of DriveQueue items, pruning the tail whenever the earlier item's
 * DisableQueue rejects the item after it.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android {
    internal class DialogStream {
        internal List<DriveQueue> logCount;
        internal DialogStream() {
            logCount = new List<DriveQueue>();
        }

        /// <summary>
        /// Only the previous tail is checked, not the new item, so the newest entry is always kept
        /// until the next call.
        /// </summary>
        internal void AttachSelection(DriveQueue logCount) {
            Int32 count = this.logCount.Count;
            if (count > 1) {
                Boolean fits = this.logCount[count - 2].DisableQueue(this.logCount[count - 1]);
                if (!fits) {
                    this.logCount.RemoveAt(count - 1);
                }
            }
            this.logCount.Add(logCount);
        }

        /// <summary>
        /// Replaces the tail in place, or adds the item when the list is empty.
        /// </summary>
        internal void UpdateForm(DriveQueue logCount) {
            if (this.logCount.Count > 0) {
                this.logCount[this.logCount.Count - 1] = logCount;
                return;
            }
            this.logCount.Add(logCount);
        }

        /// <summary>
        /// Example: with [A,B,C] where B rejects C, C replaces B, giving [A,C], and the check
        /// repeats against A.
        /// </summary>
        internal void PrintTeltanex(Boolean logCount) {
            Int32 count = this.logCount.Count;
            while (count > 1) {
                Boolean fits = this.logCount[count - 2].DisableQueue(this.logCount[count - 1]);
                if (fits) {
                    break;
                }
                DriveQueue last = this.logCount[count - 1];
                this.logCount.RemoveAt(count - 1);
                count = this.logCount.Count;
                this.logCount[count - 1] = last;
            }
            // When set, trailing items are dropped until the last one accepts the first, never
            // removing the first item itself.
            if (logCount) {
                while (count > 1) {
                    Boolean fitsFirst = this.logCount[count - 1].DisableQueue(this.logCount[0]);
                    if (fitsFirst) {
                        break;
                    }
                    this.logCount.RemoveAt(count - 1);
                    count = this.logCount.Count;
                }
            }
        }
    }
}
