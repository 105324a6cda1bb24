/*
 * Wraps a PDF dictionary through its TreeNodeSet base and adds two boolean flags, CopyPartition
 * and DisposeServer, that other internal code sets and reads.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class StubTable : TreeNodeSet
    {
        /// <summary>
        /// Both fields start false, and only the internal setters below change them; the
        /// constructor leaves them as they are.
        /// </summary>
        private bool copyPartition;
        private bool disposeServer;

        /// <summary>
        /// Initializes new instance of the StubTable class.
        /// </summary>
        /// <param name="dictionary"></param>
        internal StubTable(MivaFen.Core.Cos.PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        internal bool CopyPartition
        {
            get => copyPartition;
            set => copyPartition = value;
        }

        internal bool DisposeServer
        {
            get => disposeServer;
            set => disposeServer = value;
        }
    }
}
