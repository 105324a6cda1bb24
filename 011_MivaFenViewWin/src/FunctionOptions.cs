/*
 * A ProjectLoader entry that adds an integer ObjectID. Its JoinBuilder writes the inherited fields
 * first, then a line from the 0x1606 string, then ObjectID appended to the 0x163F string without a
 * line break, leaving that break to ExtractMemory.
 */
using System.IO;

namespace MivaFen.View.Win
{
    internal class FunctionOptions : ProjectLoader
    {
        internal FunctionOptions()
        {

        }


        internal FunctionOptions(int objectID, ComponentLoader entryType, string message)
            : base(entryType, message)
        {
            ObjectID = objectID;
        }


        internal int ObjectID
        {
            get { return objectID; }
            set { objectID = value; }
        }


        internal override void JoinBuilder(StreamWriter torrentStreamWriter)
        {
            base.JoinBuilder(torrentStreamWriter);

            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1606));

            torrentStreamWriter.Write(DatabaseDesigner.NavigateActivity(0x163F) + ObjectID.ToString());
        }

        private int objectID;
    }
}
