/*
 * An entry that also records an object ID. Its SplitSolution writes the base fields, then a
 * fetched line text, then the ID after its own prefix.
 */
using System.IO;

namespace MivaFen.View.Win
{
    internal class MethodProvider : BitmapAttribute
    {
        #region Constructors

        /// <summary>
        /// Still runs the base constructor, so the entry gets an ID, timestamp and thread ID.
        /// Message stays null.
        /// </summary>
        internal MethodProvider()
        {

        }

        internal MethodProvider(int objectID, NetworkToken entryType, string message) : base(entryType, message) => ObjectID = objectID;

        #endregion Constructors

        #region Properties

        internal int ObjectID { get; set; }

        #endregion Properties

        #region Methods

        internal override void SplitSolution(StreamWriter writer)
        {
            base.SplitSolution(writer);
            writer.WriteLine(AssistantEditor.ListMethod(5560));
            writer.Write(AssistantEditor.ListMethod(5617) + ObjectID.ToString());
        }

        #endregion Methods
    }
}
