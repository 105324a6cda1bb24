/*
 * Defines six integer constants, 0 to 5, and a table type whose reader gets an entry count from
 * the stream and then reads that many entries.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class TeltanexInfo
    {
        #region Constructors
        public TeltanexInfo()
        {
        }
        #endregion
        internal const int messageAvailable = 0;
        internal const int fontAvailable = 1;
        internal const int rootPath = 2;
        internal const int nameSet = 3;
        internal const int handlerPosition = 4;
        internal const int variableCount = 5;
    }

    internal class ToolboxStack : OtfTable
    {
        #region Constructors
        public ToolboxStack()
        {
        }
        #endregion

        /// <summary>
        /// Records the stream position on entry as origin and passes it to each entry read, after
        /// getting the count through the inherited OpenNetwork. A count of zero gives an empty
        /// array.
        /// </summary>
        internal static ToolbarEditor[] DeleteServer(Stream stream)
        {
            ToolbarEditor[] entries = null;
            bool firstLocalization = true;
            uint origin = (uint) stream.Position;

            ushort count = OpenNetwork(stream, ref firstLocalization);

            entries = new ToolbarEditor[count];

            for (ushort index = 0; index < count; index++)
            {
                entries[index] = ToolbarEditor.DeleteServer(stream, origin);
            }

            return entries;
        }
    }
}
