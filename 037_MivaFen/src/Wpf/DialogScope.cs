/*
 * Integer constants numbered 0 through 8, each named the same as the field names used in the other
 * classes, for use as shared index or selector values.
 */
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.Wpf
{
    internal class DialogScope
    {
        internal const int handlerHeader = 0;
        internal const int timerID = 1;
        internal const int uriMap = 2;
        /// <summary>
        /// reasonHeader and messageToken both hold 3, so a comparison against either one matches
        /// the same value.
        /// </summary>
        internal const int reasonHeader = 3;
        internal const int messageToken = 3;
        internal const int firstVersion = 4;
        internal const int outputInstance = 5;
        internal const int variableInstance = 6;
        internal const int currentLine = 7;
        internal const int rootLog = 8;
    }
}
