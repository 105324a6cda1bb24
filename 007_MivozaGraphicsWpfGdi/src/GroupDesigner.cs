/*
 * Defines three version strings as constants: one with four parts and two with three parts.
 */
using System.IO.Compression;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class GroupDesigner
    {
        internal const string timerID = "15.4.1.0";
        private const string shortVersion = "15.4.1";
        internal const string uriMap = "15.4.1";

        public GroupDesigner()
        {
        }
    }
}
