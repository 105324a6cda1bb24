/*
 * Groups two integers, a PdfTextDirection and an int array as mutable fields.
 */
using MivaFen.Graphics.Text;
namespace MivaFen.Wpf
{
    internal class PartitionLoader
    {
        internal int logPosition;
        internal int managerInitialized;
        internal PdfTextDirection pathHeader;
        internal int[] firstWindow;
    }
}
