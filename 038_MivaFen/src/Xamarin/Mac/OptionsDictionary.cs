/*
 * A plain field holder with no logic of its own. It can link to another OptionsDictionary through
 * childData, and carries a byte array, lists of CommandSet and ActivityConverter, and integer
 * fields whose meaning is set by the code that fills them. Both lists stay null until assigned.
 */
using System.Collections.Generic;
namespace MivaFen.Xamarin.Mac
{
    internal class OptionsDictionary
    {
        internal EditorInvoker firstGenerator;
        internal OptionsDictionary childData;
        internal byte[] addressDisposed;
        internal int sessionList;
        internal uint nextOptions;
        internal uint currentNames;
        internal ProcessScope childManager;
        internal byte rootMessage;
        internal int nextVariable;
        internal int captionID;
        internal List<CommandSet> lineToken;
        internal int parentOutput;
        internal int address;
        internal int rootSession;
        internal int categoryAvailable;
        internal List<ActivityConverter> lineCount;

        public OptionsDictionary()
        {

        }
    }
}
