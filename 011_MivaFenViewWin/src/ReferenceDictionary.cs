/*
 * Tracks a set of integers per long ID, taking both from ConditionList entries: ExitContext
 * selects the set and ClearToolbox is the member. ReplaceReference adds, CopyEmulator tests
 * membership, FormatReference removes, and UnregisterPartition drops whole groups of IDs; Count is
 * the number of IDs that still hold at least one member.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class ReferenceDictionary
    {
        Dictionary<long, HashSet<int>> _messages;
        internal ReferenceDictionary()
        {
            this._messages = new Dictionary<long, HashSet<int>>();
        }
        internal int Count
        {
            get { return this._messages.Count; }
        }
        internal void ReplaceReference(ConditionList time)
        {
            if (!this._messages.ContainsKey(time.ExitContext))
            {
                this._messages[time.ExitContext] = new HashSet<int>();
            }
            // A duplicate add leaves the set unchanged, and the outcome is not reported to the
            // caller.
            bool success = this._messages[time.ExitContext].Add(time.ClearToolbox);
        }
        internal bool CopyEmulator(ConditionList time)
        {
            bool success = false;
            if (this._messages.ContainsKey(time.ExitContext))
            {
                success = this._messages[time.ExitContext].Contains(time.ClearToolbox);
            }
            return success;
        }
        internal bool FormatReference(ConditionList time)
        {
            bool success = false;
            if (this._messages.ContainsKey(time.ExitContext))
            {
                HashSet<int> messagesForProcess = this._messages[time.ExitContext];
                if (messagesForProcess.Contains(time.ClearToolbox))
                {
                    success = messagesForProcess.Remove(time.ClearToolbox);
                    // Dropping the emptied set keeps Count equal to the number of IDs still
                    // holding members.
                    if (messagesForProcess.Count == 0)
                    {
                        bool removed = this._messages.Remove(time.ExitContext);
                    }
                }
            }
            return success;
        }
        internal void FormatReference(IEnumerable<ConditionList> time)
        {
            foreach (ConditionList displayTimes in time)
            {
                bool success = this.FormatReference(displayTimes);
            }
        }
        internal void UnregisterPartition(int generationID)
        {
            if (this._messages.Count > 0)
            {
                // Keys are copied first because removing from the dictionary while enumerating its
                // key collection would throw.
                long[] processIDs = new long[this._messages.Count];
                this._messages.Keys.CopyTo(processIDs, 0);
                for (int i = 0; i < processIDs.Length; i++)
                {
                    // The arithmetic shift fills every bit with the sign bit, so the masked value
                    // is 1 for negative IDs and 0 otherwise; a generationID other than 0 or 1
                    // removes nothing.
                    if (((processIDs[i] >> 63) & 0x1) == generationID)
                    {
                        bool success = this._messages.Remove(processIDs[i]);
                    }
                }
            }
        }
    }
}
