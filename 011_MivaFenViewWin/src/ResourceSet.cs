/*
 * A log entry that adds an object id, written on its own line after the common fields.
 */
using System.IO;

namespace MivaFen.View.Win
{
    internal class ResourceSet : PageTree
    {
        private int objectId;

        internal ResourceSet()
            : base()
        {
        }

        internal ResourceSet(int objectId, ServerDictionary entryType, string message)
            : base(entryType, message)
        {
            ObjectID = objectId;
        }

        internal int ObjectID
        {
            get
            {
                return objectId;
            }
            set
            {
                objectId = value;
            }
        }

        /// <summary>
        /// Calls the base first, then ends the previous line and writes a prefix plus the id
        /// without a newline, for ReplaceMenuItem to close.
        /// </summary>
        internal override void ReplaceEmulator(StreamWriter writer)
        {
            base.ReplaceEmulator(writer);
            writer.WriteLine(EditorProvider.JoinLine(6673));

            writer.Write(EditorProvider.JoinLine(6730) + ObjectID.ToString());
        }
    }
}
