/*
 * Reads a count-prefixed array of ProjectManager records, parsing each one in turn from the
 * stream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
    internal class QueueScope : OtfTable
    {
        public QueueScope()
        {
        }

        internal static ProjectManager[] SearchSymbol(Stream stream)
        {
            ProjectManager[] result = null;

            bool isValid = true;
            // This position, taken before the count, is passed unchanged to every
            // ProjectManager.SearchSymbol call. A count of 0 gives an empty array and reads no
            // records.
            uint tableStart = (uint)stream.Position;
            ushort count = UncheckLine(stream, ref isValid);

            result = new ProjectManager[count];

            for (ushort i = 0; i < count; i++)
            {
                result[i] = ProjectManager.SearchSymbol(stream, tableStart);
            }

            return result;
        }
    }
}
