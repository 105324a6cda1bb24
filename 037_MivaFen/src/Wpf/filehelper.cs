/*
 * Named integer constants 0 to 9; variableInstance and currentLine share the value 7, so they
 * cannot be told apart by value.
 */
using System.Xml.Serialization;

namespace MivaFen.Wpf
{
    internal class FileHelper
    {
        internal const int handlerHeader = 0;
        internal const int timerID = 1;
        internal const int uriMap = 2;
        internal const int reasonHeader = 3;
        internal const int messageToken = 4;
        internal const int firstVersion = 5;
        internal const int outputInstance = 6;
        internal const int variableInstance = 7;
        internal const int currentLine = 7;
        internal const int rootLog = 8;
        internal const int lastOutput = 9;
    }
}
