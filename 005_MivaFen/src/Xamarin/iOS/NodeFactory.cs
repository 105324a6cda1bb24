/*
 * Pairs an array of Unicode code points with a DockingPaneEditor, and can rebuild the text and
 * split it into words.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class NodeFactory
    {
        private int[]               codePoints;

        private DockingPaneEditor    codePointsInfo;

        internal NodeFactory (int[] cps, DockingPaneEditor cpsInfo)
        {
            codePoints = cps;
            codePointsInfo = cpsInfo;
        }

        internal int[] DisconnectForm
        {
            get { return codePoints; }
        }

        internal DockingPaneEditor ResolveServer
        {
            get { return codePointsInfo; }
        }

        /// <summary>
        /// Each code point becomes a string (a surrogate pair above 0xFFFF), and ConvertFromUtf32
        /// throws for an invalid value. The joined text is split at spaces and newlines with empty
        /// pieces dropped, so "a  b\n" gives "a" and "b".
        /// </summary>
        internal string[] EditAspect ()
        {
            StringBuilder str = new StringBuilder ();

            for (int i = 0; i < codePoints.Length; i++)
                str.Append (char.ConvertFromUtf32 (codePoints [i]));

            return str.ToString ().Split (new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
