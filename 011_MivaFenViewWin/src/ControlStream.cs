/*
 * A SelectionScope entry that also carries an integer object ID. Its BuildReference writes the
 * base output, then a looked-up line, then a second looked-up text followed directly by the ID,
 * with no trailing line break.
 */
using System.IO;

namespace MivaFen.View.Win
{
    internal class ControlStream : SelectionScope
    {
        private int objectId;
        internal ControlStream() { }
        internal ControlStream(int objectId, DriveTree kind, string name) : base(kind, name) 
        {
            this.ObjectID = objectId;
        }

        internal int ObjectID
        {
            get { return objectId; }
            set { objectId = value; }
        }

        internal override void BuildReference(StreamWriter writer)
        {
            base.BuildReference(writer);
            writer.WriteLine(ProjectToken.UpdateGroup(5560));
            writer.Write(ProjectToken.UpdateGroup(5617) + this.ObjectID.ToString());
        }
    }
}
