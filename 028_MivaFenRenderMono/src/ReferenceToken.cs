/*
 * Supplies DirectoryQueue records from a chain that hangs off a fixed head record. Each SplitImage
 * call hands out the next link and allocates only when the chain runs out. DirectoryQueue itself
 * only stores four ints and three links, with setters for pairs of them.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Pool of DirectoryQueue records linked through previousVersion; records are reused in place
	/// once PublishTeltanex rewinds the cursor.
	/// </summary>
	internal class ReferenceToken
    {
		/// <summary>
		/// This is the head of the chain, replaced only by DisposeSelection.
		/// </summary>
		private DirectoryQueue wrapper;
		/// <summary>
		/// This is the cursor: the record last handed out, or the head after a rewind.
		/// </summary>
		private DirectoryQueue pathEnabled;

		internal ReferenceToken()
		{
			DisposeSelection();
		}

		internal DirectoryQueue SplitImage(int wrapper, int pathEnabled, int sessionSet, int managerHeader)
		{
			// The record after the cursor is reused if it exists, so a chain built once serves
			// later passes.
			DirectoryQueue managerEmulator = this.pathEnabled.previousVersion;
			
			if(managerEmulator == null) 
			{
				managerEmulator = new DirectoryQueue(wrapper, pathEnabled, sessionSet, managerHeader);
				this.pathEnabled.previousVersion = managerEmulator;
			}
			else
			{
				managerEmulator.wrapper = wrapper;
				managerEmulator.pathEnabled = pathEnabled;
				managerEmulator.sessionSet = sessionSet;
				managerEmulator.managerHeader = managerHeader;
				// Only previousSession and urlList are cleared; previousVersion is kept because it
				// links to the rest of the pool.
				managerEmulator.previousSession = null;
				managerEmulator.urlList = null;
			}
			
			this.pathEnabled = this.pathEnabled.previousVersion;
			return managerEmulator;
		}
		
		internal void PublishTeltanex()
		{
			pathEnabled = wrapper;
		}

		internal void DisposeSelection()
		{
			// A new head drops the whole chain, so later SplitImage calls allocate again.
			wrapper = pathEnabled = new DirectoryQueue(32767, 32767, 0, 0);
		}
	}

	internal class DirectoryQueue
	{
		internal int wrapper, pathEnabled, sessionSet, managerHeader;
		internal DirectoryQueue previousSession, previousVersion, urlList;

		internal DirectoryQueue(int wrapper, int pathEnabled, int sessionSet, int managerHeader)
		{
			this.wrapper = wrapper;
			this.pathEnabled = pathEnabled;
			this.managerHeader = managerHeader;
			this.sessionSet = sessionSet;
		}

		internal void ListActivity(int wrapper, int pathEnabled, int sessionSet, int managerHeader)
		{
			this.wrapper = wrapper;
			this.pathEnabled = pathEnabled;
			this.managerHeader = managerHeader;
			this.sessionSet = sessionSet;
		}

		internal void SelectToolbox(int wrapper, int pathEnabled)
		{
			this.wrapper = wrapper;
			this.pathEnabled = pathEnabled;
		}

		/// <summary>
		/// The first argument sets sessionSet and the second sets managerHeader; SplitIcon adds in
		/// the same pairing.
		/// </summary>
		internal void FindConnection(int wrapper, int pathEnabled)
		{
			managerHeader = pathEnabled;
			sessionSet = wrapper;
		}

		internal void SplitIcon(int wrapper, int pathEnabled)
		{
			managerHeader += pathEnabled;
			sessionSet += wrapper;
		}
	}
}
