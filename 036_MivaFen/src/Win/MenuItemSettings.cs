/*
 * Plain mutable container of two integers, a PdfTextDirection and an integer array, with no
 * behaviour.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal class MenuItemSettings
    {
        internal int reasonSet;

        internal int wrapperSet;

        internal PdfTextDirection queryID;

        internal int[] containerHeader;
    }
}
