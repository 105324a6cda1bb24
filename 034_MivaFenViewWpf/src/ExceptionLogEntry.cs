/*
 * Log entry that adds an object id to the base entry fields. Its CloseConnection override writes
 * the base field block first and then appends the id, so the id appears inside the same entry.
 */
using System;
using System.IO;

namespace MivaFen.View.Wpf
{
	//Used to record exceptions.
	internal class ExceptionLogEntry : ViewerLogEntry
	{
		private int objectId;

		//Constructor.
		internal ExceptionLogEntry() { }

		//Constructor.
		internal ExceptionLogEntry(int objectId, ViewerLogEntryType entryType, String message)
			: base(entryType, message)
		{
			this.ObjectID = objectId;
		}

		internal int ObjectID
		{
			get { return objectId; }
			set { objectId = value; }
		}

		//Appends additional information about the exception. 
		internal override void CloseConnection(StreamWriter writer)
		{
			base.CloseConnection(writer);
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(10025));
			// This uses Write rather than WriteLine because the base SelectAssistant step supplies
			// the line break.
			writer.Write(DockingPaneScope.BatchBuildMethod(10082) + ObjectID.ToString());
		}
	}
}
