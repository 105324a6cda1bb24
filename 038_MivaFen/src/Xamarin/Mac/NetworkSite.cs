/*
 * Reads a table from a font stream: a header of six UInt16 values, three optional subtables found
 * at offsets from the table start, and a three-level grid of TreeNodeCollection entries. An offset
 * of zero means absent and leaves its field null. CloneDirectory looks up the grid by three
 * indices and returns null instead of failing when any level is missing or out of range.
 */
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class NetworkSite : MemorySerializer
	{
		public NetworkSite()
		{
		}

		protected UInt16 nodeInstance;

		internal UInt16 ExitDevice
		{
			get { return nodeInstance; }
			set { nodeInstance = value; }
		}

		protected Int32 captionInstance;

		internal Int32 JoinTreeNode
		{
			get { return captionInstance; }
			set { captionInstance = value; }
		}

		ActivatorOptions managerHandle;

		internal ActivatorOptions JoinOptions
		{
			get { return managerHandle; }
		}

		ActivatorOptions containerHeader;

		internal ActivatorOptions SelectDatabase
		{
			get { return containerHeader; }
		}

		ToolbarTree[] generatorEnabled;

		internal ToolbarTree[] ToggleWindow
		{
			get { return generatorEnabled; }
		}

		TreeNodeCollection[][][] currentManager;

		internal TreeNodeCollection[][][] Allocate
		{
			get { return currentManager; }
		}

		internal static NetworkSite AddClient(Stream fontHeader)
		{
			Int64 startPosition = fontHeader.Position;

			NetworkSite packHandler = new NetworkSite();

			packHandler.nodeInstance = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);

			// Header order is fixed: a value, two offsets, a row width, and two more offsets;
			// reading out of order would misassign every field.
			UInt16 serviceManager = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);
			UInt16 urlPosition = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);
			packHandler.captionInstance = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);
			UInt16 windowDevice = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);
			UInt16 imageEditor = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);

			if (serviceManager > 0)
			{
				Int64 newPosition = fontHeader.Seek(startPosition + serviceManager, SeekOrigin.Begin);
				packHandler.managerHandle = ActivatorOptions.AddClient(fontHeader);
			}

			if (urlPosition > 0)
			{
				fontHeader.Seek(startPosition + urlPosition, SeekOrigin.Begin);
				packHandler.containerHeader = ActivatorOptions.AddClient(fontHeader);
			}

			if (windowDevice > 0)
			{
				Int64 newPosition = fontHeader.Seek(startPosition + windowDevice, SeekOrigin.Begin);
				packHandler.generatorEnabled = BookmarkOptions.AddClient(fontHeader);
			}

			if (imageEditor > 0)
			{
				fontHeader.Seek(startPosition + imageEditor, SeekOrigin.Begin);

				// Before each allocation the count is checked against the bytes left, so a corrupt
				// count marks the table invalid instead of allocating a huge array.
				UInt16 widgetReport = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);

				if (!FitsInStream(fontHeader, widgetReport))
				{
					packHandler.isValid = false;
					return packHandler;
				}

				UInt16[] managerType = new UInt16[widgetReport];

				OtfTable.SortAspect(fontHeader, managerType, ref packHandler.isValid);

				packHandler.currentManager = new TreeNodeCollection[widgetReport][][];

				for (int i = 0; i < widgetReport; i++)
				{
					// Each set's offset is relative to the start of the imageEditor block, not to
					// the table start.
					fontHeader.Seek(startPosition + imageEditor + managerType[i], SeekOrigin.Begin);

					UInt16 urlInstance = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);

					// The product is taken in Int64 so two large UInt16 counts cannot overflow
					// before the check.
					if (!FitsInStream(fontHeader, (Int64)urlInstance * packHandler.captionInstance))
					{
						packHandler.isValid = false;
						// Dropping the partial grid makes CloneDirectory return null for every
						// lookup.
						packHandler.currentManager = null;
						return packHandler;
					}

					packHandler.currentManager[i] = new TreeNodeCollection[urlInstance][];

					// Entries are stored row by row, captionInstance per row: with 3 per row, j =
					// 1 and k = 2 is index 5.
					UInt16[] pageCollection = new UInt16[urlInstance * packHandler.captionInstance];
					OtfTable.SortAspect(fontHeader, pageCollection, ref packHandler.isValid);

					for (int j = 0; j < urlInstance; j++)
					{
						packHandler.currentManager[i][j] = new TreeNodeCollection[packHandler.captionInstance];

						for (int k = 0; k < packHandler.captionInstance; k++)
						{
							if (pageCollection[j * packHandler.captionInstance + k] != 0)
							{
								// An entry offset adds to the set offset: block at 40, set at 10,
								// entry at 6 seeks to start + 56; zero entries stay null.
								fontHeader.Seek(startPosition + imageEditor + managerType[i] + pageCollection[j * packHandler.captionInstance + k], SeekOrigin.Begin);
								packHandler.currentManager[i][j][k] = TreeNodeCollection.AddClient(fontHeader);
							}
						}
					}
				}
			}

			return packHandler;
		}

		private static Boolean FitsInStream(Stream stream, Int64 count)
		{
			// Each value is two bytes, so 10 values need 20 bytes between the current position and
			// the end.
			return count * 2 <= stream.Length - stream.Position;
		}

		internal TreeNodeCollection CloneDirectory(Int32 fontHeader, Int32 reasonPosition, Int32 messageToken)
		{
			TreeNodeCollection e = null;

			if (currentManager != null && fontHeader < currentManager.Length)
			{
				if (reasonPosition < currentManager[fontHeader].Length && currentManager[fontHeader][reasonPosition] != null)
				{
					if (messageToken < currentManager[fontHeader][reasonPosition].Length)
					{
						e = currentManager[fontHeader][reasonPosition][messageToken];
					}
				}
			}

			return e;
		}

		internal override Boolean CloseBitmap(Int32 fontHeader)
		{
			return managerHandle.CloseBitmap(fontHeader);
		}

		public override string ToString()
		{
			return PaneInfo.ReplaceView(131719);
		}
	}
}
