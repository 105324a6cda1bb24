/*
 * Data holder with no behaviour: it groups double arrays, doubles, ints and one uint as
 * assembly-visible fields that callers read and write directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal class FileConverter
	{
		internal double[] firstFont;

		internal double[] categoryMap;

		internal double[] fontInstance;

		internal double[] childNode;

		internal double rootFilter;

		internal int activeFont;

		internal int namesDisposed;

		internal int outputDisposed;

		internal int cancelToken;

		internal double[] pathInstance;

		internal double[] nextId;

		internal double childValues;

		internal double variableID;

		internal int fontCount;

		internal int activeSyncObject;

		internal double propStore;

		internal int currentVersion;

		internal uint pathDisposed;

		internal int parentPropStore;

		internal int handlerID;

		/// <summary>
		/// Nothing is initialised here, so the arrays stay null and the numbers zero until a caller
		/// assigns them.
		/// </summary>
		internal FileConverter()
		{
		}
	}
}
