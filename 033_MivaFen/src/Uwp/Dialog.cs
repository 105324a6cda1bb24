using System.IO;

namespace MivaFen.Uwp
{
    internal class Dialog : Graphics.Fonts.Otf.OtfTable
    {
        public Dialog() { }

        /// <summary>
        /// Reads the class records from the stream.
        /// </summary>
        /// <param name="activeCategory">The stream positioned at the start of the records.</param>
        /// <returns>The records that were read.</returns>
        internal static TreeNodeStream[] Join(Stream activeCategory)
        {
            TreeNodeStream[] handlers = null;
            bool isValid = true;

            // Record offsets are relative to the start of the record list, so capture it before
            // reading the count.
            long tableOffset = activeCategory.Position;

            ushort count = SortTemplate(activeCategory, ref isValid);

            // A count of zero yields an empty array, never null.
            handlers = new TreeNodeStream[count];
            for (ushort i = 0; i < count; i++)
            {
                // Every record gets the same list start as its base for resolving its own offsets.
                handlers[i] = TreeNodeStream.Join(activeCategory, (uint)tableOffset);
            }

            return handlers;
        }

    }
}
