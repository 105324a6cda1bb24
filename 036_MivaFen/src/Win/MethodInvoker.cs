/*
 * Plain data record of two ints, a PdfTextDirection and an int array, without behaviour.
 */
using MivaFen.Graphics.Text;
using System.Security.Cryptography;

namespace MivaFen.Win
{
    internal class MethodInvoker
    {
        internal int activeMessage;
        internal int nextReason;
        internal PdfTextDirection activeLock;
        internal int[] caption;
    }
}
