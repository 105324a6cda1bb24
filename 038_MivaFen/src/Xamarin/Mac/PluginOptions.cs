/*
 * Parses a table whose header holds a format value, two ImageLayout offsets, a column count, an
 * offset to a list read by SolutionList, and an offset to a grid of LineDesigner records. Header
 * offsets are relative to the stream position at entry, and zero means absent. FreeSolution then
 * reads one grid cell by row and column, and RegisterDatabase asks the first ImageLayout.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class PluginOptions: SolutionScope
	{
		internal ushort ProcessTeltanex
		{ 
			get { return pathCollection; }
			set { pathCollection = value; }
		}
		protected ushort pathCollection;

		internal ImageLayout DisconnectDirectory
		{ get { return propStorePosition; } }
		private ImageLayout propStorePosition;

		internal ImageLayout FreeBookmark
		{ get { return rootValues; } }
		private ImageLayout rootValues;

		internal ActionOptions[] ConnectPackage
		{ get { return nameInitialized; } }
		private ActionOptions[] nameInitialized;

		internal LineDesigner[][] ReplaceComponent
		{ get { return lastQuery; } }
		private LineDesigner[][] lastQuery;

		internal static PluginOptions FreeDrive (Stream optionsDisposed)
		{
			// Taken before reading the header, since every header offset is measured from this
			// position.
			long tableStart = optionsDisposed.Position;
			PluginOptions pluginProperties = new PluginOptions ();
			pluginProperties.pathCollection = OtfTable.UncheckAssistant (optionsDisposed, ref pluginProperties.isValid);
			ushort firstCoverageOffset = OtfTable.UncheckAssistant (optionsDisposed, ref pluginProperties.isValid);
			ushort secondCoverageOffset = OtfTable.UncheckAssistant (optionsDisposed, ref pluginProperties.isValid);
			// The column count comes from the header, while the row count is stored at the start
			// of the grid itself.
			ushort columnCount = OtfTable.UncheckAssistant (optionsDisposed, ref pluginProperties.isValid);
			ushort listOffset = OtfTable.UncheckAssistant (optionsDisposed, ref pluginProperties.isValid);
			ushort arrayOffset = OtfTable.UncheckAssistant (optionsDisposed, ref pluginProperties.isValid);
			if (firstCoverageOffset > 0) {
				long offset = optionsDisposed.Seek (tableStart + firstCoverageOffset, SeekOrigin.Begin);
				pluginProperties.propStorePosition = ImageLayout.FreeDrive (optionsDisposed);
			}
			if (secondCoverageOffset > 0) {
				long offset2 = optionsDisposed.Seek (tableStart + secondCoverageOffset, SeekOrigin.Begin);
				pluginProperties.rootValues = ImageLayout.FreeDrive (optionsDisposed);
			}
			if (listOffset > 0) {
				long offset3 = optionsDisposed.Seek (tableStart + listOffset, SeekOrigin.Begin);
				pluginProperties.nameInitialized = SolutionList.FreeDrive (optionsDisposed);
			}
			if (arrayOffset > 0) {
				long offset4 = optionsDisposed.Seek (tableStart + arrayOffset, SeekOrigin.Begin);
				ushort rowCount = OtfTable.UncheckAssistant (optionsDisposed, ref pluginProperties.isValid);
				// Entries are stored row by row; with columnCount 4, row 2 column 1 is entry 9.
				ushort[] array = new ushort[rowCount * columnCount];
				OtfTable.DeleteMemory (optionsDisposed, array, ref pluginProperties.isValid);
				pluginProperties.lastQuery = new LineDesigner[rowCount][];
				for (ushort rowIndex = 0; rowIndex < rowCount; rowIndex += 1) {
					pluginProperties.lastQuery[rowIndex] = new LineDesigner[columnCount];
					for (ushort columnIndex = 0; columnIndex < columnCount; columnIndex += 1) {
						// A zero entry leaves the cell null; other entries are offsets from the
						// grid start, not the table start.
						if (array[rowIndex * columnCount + columnIndex] != 0) {
							long offset5 = optionsDisposed.Seek (tableStart + arrayOffset + array[rowIndex * columnCount + columnIndex], SeekOrigin.Begin);
							pluginProperties.lastQuery[rowIndex][columnIndex] = LineDesigner.FreeDrive (optionsDisposed);
						}
					}
				}
			}
			// The stream position after return is wherever the last read stopped.
			return pluginProperties;
		}

		internal LineDesigner FreeSolution (int optionsDisposed, int nextOptions)
		{
			LineDesigner result = null;
			// A row or column past the end, or a cell whose offset was zero, gives null.
			if (optionsDisposed < lastQuery.Length) {
				if (lastQuery[optionsDisposed] != null && nextOptions < lastQuery[optionsDisposed].Length) {
					result = lastQuery[optionsDisposed][nextOptions];
				}
			}
			return result;
		}

		internal override bool RegisterDatabase (int optionsDisposed)
		{
			// Only the first ImageLayout is consulted; the second plays no part here.
			return propStorePosition.RegisterDatabase(optionsDisposed);
		}

		public override string ToString()
		{
			return ActionProvider.InsertToolbox (131494);
		}

		public PluginOptions()
		{
		}
	}
}
