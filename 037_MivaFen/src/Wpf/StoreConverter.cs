/*
 * Holds one parsed element: its tag, its full encoding, the offset where content starts in that
 * encoding, and the child nodes that AspectStream.OrderMemory fills for constructed elements
 * within the depth limit.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class StoreConverter
    {
        private int length;

        private int offset;

        private int tag;

        private byte[] data;

        private List<StoreConverter> children;

        internal StoreConverter(int tag, int length, int offset, byte[] data)
        {
            this.tag = tag;
            this.length = length;
            this.offset = offset;
            this.data = data;
            this.children = new List<StoreConverter>();
        }

        internal int ChangeGroup { get { return this.tag; }}

        internal byte[] CloneXmlFile { get { return this.data; } }

        /// <summary>
        /// Returns a new copy of the content bytes on every call.
        /// </summary>
        internal byte[] HideActivity
        {
            get
            {
                byte[] content = new byte[this.length];
                System.Array.Copy(this.data, this.offset, content, default(int), this.length);
                return content;
            }
        }

        internal List<StoreConverter> BatchBuildForm { get { return this.children; } }
    }
}
