/*
 * Parses a table whose header holds offsets to sub-tables, then seeks to each sub-table that is
 * present and parses it, including a two-dimensional grid of OptionsFactory entries. All offsets
 * are measured from where the stream stood on entry to FreeComponent. AllocateImage and
 * SplitServer then answer lookups from the parsed data.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class PageQueue : StreamEditor
	{
		protected ushort lockHandle;
		ProcessStream optionsCollection;
		ProcessStream filterPosition;
		int generatorToken;
		StoreEditor[] previousUri;
		OptionsFactory[][] nextColor;

		public PageQueue()
		{
		}

		internal ushort SplitDockingPane
		{
			get { return lockHandle; }
			set { lockHandle = value; }
		}

		internal ProcessStream CleanActivator
		{
			get { return optionsCollection; }
		}

		internal ProcessStream AttachComponent
		{
			get { return filterPosition; }
		}

		internal int CopyNetwork
		{
			get { return generatorToken; }
		}

		internal StoreEditor[] OpenServer
		{
			get { return previousUri; }
		}

		internal OptionsFactory[][] CheckFunction
		{
			get { return nextColor; }
		}

		internal static PageQueue FreeComponent(Stream activeContainer)
		{
			// Start of the table, to which every header offset is added.
			long activeWrapper = activeContainer.Position;
			PageQueue pageQueue = new PageQueue();

			// The six header values are read in this order: lockHandle, two offsets, the grid's
			// column count, then two more offsets.
			pageQueue.lockHandle = FormatActivity(activeContainer, ref pageQueue.isValid);
			ushort keywordsLength = FormatActivity(activeContainer, ref pageQueue.isValid);
			ushort colorHandle = FormatActivity(activeContainer, ref pageQueue.isValid);
			pageQueue.generatorToken = FormatActivity(activeContainer, ref pageQueue.isValid);
			ushort rebuildSummary = FormatActivity(activeContainer, ref pageQueue.isValid);
			ushort optionsServer = FormatActivity(activeContainer, ref pageQueue.isValid);

			// An offset of zero means the sub-table is absent, and its field stays null.
			if (keywordsLength > 0)
			{
				long userDataInitialized = activeContainer.Seek(activeWrapper + keywordsLength, SeekOrigin.Begin);
				pageQueue.optionsCollection = ProcessStream.FreeComponent(activeContainer);
			}

			if (colorHandle > 0)
			{
				long windowInitialized = activeContainer.Seek(activeWrapper + colorHandle, SeekOrigin.Begin);
				pageQueue.filterPosition = ProcessStream.FreeComponent(activeContainer);
			}

			if (rebuildSummary > 0)
			{
				long namesOptions = activeContainer.Seek(activeWrapper + rebuildSummary, SeekOrigin.Begin);
				pageQueue.previousUri = SymbolOptions.FreeComponent(activeContainer);
			}

			if (optionsServer > 0)
			{
				long nextHigh = activeContainer.Seek(activeWrapper + optionsServer, SeekOrigin.Begin);

				ushort optionsUpdate = FormatActivity(activeContainer, ref pageQueue.isValid);
				// Rows times columns is computed as long because 65535 × 65535 exceeds the int
				// range.
				long pathCount = (long)optionsUpdate * pageQueue.generatorToken;
				// Each grid offset takes two bytes. For 3 rows and 4 columns, 24 bytes must
				// remain, otherwise the table is marked invalid and returned without the grid.
				if (pathCount * 2 > activeContainer.Length - activeContainer.Position)
				{
					pageQueue.isValid = false;
					return pageQueue;
				}
				ushort[] pathManager = new ushort[pathCount];
				DetachBuilder(activeContainer, pathManager, ref pageQueue.isValid);

				pageQueue.nextColor = new OptionsFactory[optionsUpdate][];

				for (int loadContent = 0; loadContent < optionsUpdate; loadContent++)
				{
					pageQueue.nextColor[loadContent] = new OptionsFactory[pageQueue.generatorToken];
					for (int loadIndex = 0; loadIndex < pageQueue.generatorToken; loadIndex++)
					{
						// The flat offset list is row-major, so row 1, column 2 with 4 columns
						// uses index 6. A zero leaves that cell null. Other values are relative to
						// the grid's own offset.
						if (pathManager[loadContent * pageQueue.generatorToken + loadIndex] != 0)
						{
							long difference = activeContainer.Seek(activeWrapper + optionsServer + pathManager[loadContent * pageQueue.generatorToken + loadIndex], SeekOrigin.Begin);
							pageQueue.nextColor[loadContent][loadIndex] = OptionsFactory.FreeComponent(activeContainer);
						}
					}
				}
			}

			return pageQueue;
		}

		internal OptionsFactory AllocateImage(int activeContainer, int versionToken)
		{
			OptionsFactory optionsFactory = null;

			// Returns null for a row index at or past the grid length, for a missing row, for a
			// column past the row, or for an empty cell.
			if (nextColor != null && activeContainer < nextColor.Length)
			{
				if (nextColor[activeContainer] != null)
				{
					if (versionToken < nextColor[activeContainer].Length)
					{
						optionsFactory = nextColor[activeContainer][versionToken];
					}
				}
			}

			return optionsFactory;
		}

		internal override bool SplitServer(int activeContainer)
		{
			// False when the first sub-table was absent, otherwise that sub-table decides.
			return optionsCollection != null && optionsCollection.SplitServer(activeContainer);
		}

		public override string ToString()
		{
			return ProcessTable.HideMenu(131320);
		}
	}
}
