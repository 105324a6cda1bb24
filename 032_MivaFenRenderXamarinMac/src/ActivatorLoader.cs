/*
 * Keeps an ordered list of EditorQueue items and trims its tail by asking an item's
 * ReplaceDockingPane about the item after it. A false answer removes or moves the later item.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActivatorLoader
    {
        internal List<EditorQueue> firstGenerator;

        internal ActivatorLoader()
        {
            firstGenerator = new List<EditorQueue>();
        }
        
        /// <summary>
        /// If the earlier item of the last pair returns false, the last item is dropped before the
        /// new one is appended.
        /// </summary>
        internal void RegisterOutline(EditorQueue item)
        {
            int count = this.firstGenerator.Count;

            if (count > 1)
            {
                if (!this.firstGenerator[count - 2].ReplaceDockingPane(this.firstGenerator[count - 1]))
                    this.firstGenerator.RemoveAt(count - 1);
            }

            this.firstGenerator.Add(item);
        }

        /// <summary>
        /// Overwrites the tail without any pair check, or appends when the list is empty.
        /// </summary>
        internal void PrintTextFile(EditorQueue item)
        {
            if (this.firstGenerator.Count > 0)
            {
                this.firstGenerator[this.firstGenerator.Count - 1] = item;
                return;
            }
            
            this.firstGenerator.Add(item);
        }

        internal void OpenDrive(bool close)
        {
            int count = this.firstGenerator.Count;
            while (count > 1)
            {
                if (this.firstGenerator[count - 2].ReplaceDockingPane(this.firstGenerator[count - 1]))
                    break;
                // On false the last item takes its predecessor's slot, so [A,B,C] with B rejecting
                // C becomes [A,C], and then A is tested against C.
                var tmp = this.firstGenerator[count - 1];
                this.firstGenerator.RemoveAt(count - 1);
                count = this.firstGenerator.Count;
                this.firstGenerator[count - 1] = tmp;
            }

            if (close)
            {
                // Each remaining tail is then tested against the first item and removed until one
                // returns true.
                while (count > 1)
                {
                    if (this.firstGenerator[count - 1].ReplaceDockingPane(this.firstGenerator[0]))
                        break;
                    this.firstGenerator.RemoveAt(count - 1);
                    count = this.firstGenerator.Count;
                }
            }
        }
    }
}
