/*
 * Holds one record's fields as read from a stream. RebuildTextFile fills them in a fixed order,
 * and each read goes through XmlFileQueue.NavigateToolbar with the shared outputSet passed by ref.
 * The properties expose the fields directly.
 */
using System.IO;
namespace MivaFen.Inspector
{
    internal class BookmarkManager : XmlFileQueue
    {

        protected ushort variableAvailable;
        protected NodeCollection nodeHeader;
        protected ushort rootOptions;
        protected ushort[] timerInitialized;
        protected ushort versionCount;

        internal BookmarkManager()
        {
        }

        internal ushort BuildEditor
        {
            get => variableAvailable;
            set => variableAvailable = value;
        }

        internal NodeCollection OrderOptions
        {
            get => nodeHeader;
            set => nodeHeader = value;
        }

        internal ushort CloneXmlFile
        {
            get => rootOptions;
            set => rootOptions = value;
        }

        internal ushort[] DetachTemplate
        {
            get => timerInitialized;
            set => timerInitialized = value;
        }

        internal ushort BatchBuildConfig
        {
            get => versionCount;
            set => versionCount = value;
        }

        internal static void RebuildTextFile(BookmarkManager reasonMap, Stream childGenerator)
        {
            // The read order is the record layout. Moving any of these lines shifts every later
            // field onto the wrong bytes.
            reasonMap.variableAvailable = XmlFileQueue.NavigateToolbar(childGenerator, ref reasonMap.outputSet);
            reasonMap.nodeHeader = (NodeCollection) XmlFileQueue.NavigateToolbar(childGenerator, ref reasonMap.outputSet);
            reasonMap.rootOptions = XmlFileQueue.NavigateToolbar(childGenerator, ref reasonMap.outputSet);
            // The array length comes from the count read just before, so a count of zero gives an
            // empty array and UnregisterQueue fills nothing.
            reasonMap.timerInitialized = new ushort[reasonMap.rootOptions];
            XmlFileQueue.UnregisterQueue(childGenerator, reasonMap.timerInitialized, ref reasonMap.outputSet);
            // The trailing field is read only when the masked bits of OrderOptions equal the
            // expected value. Otherwise versionCount keeps its earlier value, which is zero on a
            // new instance because the constructor sets nothing.
            if (((int) reasonMap.OrderOptions & AssemblyTypePageScope.ToggleSolution(1400403)) == AssemblyTypePageScope.ToggleSolution(1400407))
                reasonMap.versionCount = XmlFileQueue.NavigateToolbar(childGenerator, ref reasonMap.outputSet);
        }
    }
}
