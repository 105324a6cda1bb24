/*
 * Log entry tied to one object id. HideGroup writes the base entry's fields first, then a
 * separator line, then the id, so the id always follows the message.
 */
using System.IO;

namespace MivaFen.View.Win
{
	internal class BookmarkEditor : DirectoryToken
	{
		private int objectId;

		internal BookmarkEditor() : base()
		{
		}

		/// <param name="objectId"></param>
		/// <param name="entryType"></param>
		/// <param name="message"></param>
		internal BookmarkEditor(int objectId, PartitionTable entryType, string message)
			: base(entryType, message)
		{
			this.ObjectID = objectId;
		}


		internal int ObjectID
		{
			get { return this.objectId; }
			set { this.objectId = value; }
		}


		/// <param name="writer"></param>
		internal override void HideGroup(StreamWriter writer)
		{
			// The base fields must be written first; the id is appended after them with Write,
			// leaving the line open for ResolveMenu's closing text.
			base.HideGroup(writer);
			writer.WriteLine(DirectoryTable.SplitSolution(5638));
			writer.Write(DirectoryTable.SplitSolution(5695) + this.ObjectID.ToString());
		}
	}
}
