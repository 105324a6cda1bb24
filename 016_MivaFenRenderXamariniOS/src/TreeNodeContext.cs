/*
 * Builds a point list and drops points that coincide with their predecessor. Each distance check
 * also stores the segment length in the earlier point's childCaption.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TreeNodeContext
    {
        internal List<BitmapHelper> parentReason;

        internal TreeNodeContext()
        {
            parentReason = new List<BitmapHelper>();
        }

        /// <summary>
        /// Добавляет узел в конец списка
        /// </summary>
        internal void UpdateCommand(BitmapHelper point)
        {
            int count = this.parentReason.Count;
            if (count > 1)
            {
                // This checks the existing last segment, not the new point: a last point within
                // parentReason of the one before it is dropped before appending.
                if (!this.parentReason[count - 2].FormatEditor(this.parentReason[count - 1]))
                {
                    this.parentReason.RemoveAt(count - 1);
                }
            }

            this.parentReason.Add(point);
        }

        internal void RemoveAddin(BitmapHelper point)
        {
            if (this.parentReason.Count > 0)
            {
                // Overwrites the last point; an empty list gets the point appended instead.
                this.parentReason[this.parentReason.Count - 1] = point;
            }
            else
            {
                this.parentReason.Add(point);
            }
        }

        internal void UpdateEmulator(bool closed)
        {
            int count = this.parentReason.Count;

            while (count > 1)
            {
                if (this.parentReason[count - 2].FormatEditor(this.parentReason[count - 1]))
                {
                    break;
                }

                // The last point is kept and the point before it is removed, so [A, B, C] with B
                // on C becomes [A, C].
                BitmapHelper tmp = this.parentReason[count - 1];
                this.parentReason.RemoveAt(count - 1);
                count = this.parentReason.Count;
                this.parentReason[count - 1] = tmp;
            }

            if (closed)
            {
                while (count > 1)
                {
                    // For closed paths, trailing points that lie on the first point are removed,
                    // because the closing segment would have no length.
                    if (this.parentReason[count - 1].FormatEditor(this.parentReason[0]))
                    {
                        break;
                    }

                    this.parentReason.RemoveAt(count - 1);
                    count = this.parentReason.Count;
                }
            }
        }
    }
}
