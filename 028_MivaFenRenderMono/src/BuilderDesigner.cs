/*
 * Keeps an ordered list of CommandProvider items and prunes it by calling ConnectConnection
 * between neighbours. FreeNetwork appends an item after checking the pair already at the end.
 * DisablePage replaces the tail, and ListResource trims the tail and can also check it against the
 * first item.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal class BuilderDesigner
    {
        internal List<CommandProvider> idHeader;

        internal BuilderDesigner () {
            idHeader = new List<CommandProvider> ();
        }

        internal void FreeNetwork (CommandProvider idHeader)
        {
            // The pair checked is the two items already at the end. A newly added item is
            // therefore checked only when the next one arrives, and it is dropped if that check
            // fails.
            int num = this.idHeader.Count;
            if (num > 1) {
                if (!this.idHeader [num - 2].ConnectConnection (this.idHeader [num - 1])) {
                    this.idHeader.RemoveAt (num - 1);
                }
            }
            this.idHeader.Add (idHeader);
        }

        internal void DisablePage (CommandProvider idHeader)
        {
            if (this.idHeader.Count > 0) {
                this.idHeader [this.idHeader.Count - 1] = idHeader;
            } else {
                this.idHeader.Add (idHeader);
            }
        }

        internal void ListResource (bool idHeader)
        {
            int num = this.idHeader.Count;
            while (num > 1) {
                if (this.idHeader [num - 2].ConnectConnection (this.idHeader [num - 1])) {
                    break;
                }
                // When the last pair fails, the second-to-last item is removed and the last item
                // moves into its slot. This repeats until a pair passes or one item remains.
                CommandProvider value = this.idHeader [num - 1];
                this.idHeader.RemoveAt (num - 1);
                num = this.idHeader.Count;
                this.idHeader [num - 1] = value;
            }
            if (!idHeader) {
                return;
            }
            // Drops tail items until the last one passes ConnectConnection against the first item.
            // The loop stops at one item, so the first item is never removed.
            while (num > 1) {
                if (this.idHeader [num - 1].ConnectConnection (this.idHeader [0])) {
                    break;
                }
                this.idHeader.RemoveAt (num - 1);
                num = this.idHeader.Count;
            }
        }
    }
}
