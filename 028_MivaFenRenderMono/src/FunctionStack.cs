/*
 * Holds the state built for one font request: the loaded MenuItemSite, several flags, a coordinate
 * array, bounding boxes and an int array, all exposed through plain properties. SavePartition asks
 * MenuItemSite.FindReference to choose and load a font object from the stream or the name.
 * IncreasePartition later maps the stored coordinates through a PdfMatrix.
 */
using System.IO;

namespace MivaFen.Render.Mono
{
	class FunctionStack
	{
		private MenuItemSite processGroup;
		private bool splitWindow;
		private bool connectControl;
		private bool increaseDockingPane;
		private double[] orderClient;
		private bool unregisterAddin;
		private MivaFen.Rendering.Core.BoundingBox[] uncheckDatabase;
		private int[] insertTemplate;

		internal MenuItemSite ProcessGroup
		{
			get { return processGroup; }
			set { processGroup = value; }
		}

		internal bool SplitWindow
		{
			get { return splitWindow; }
			set { splitWindow = value; }
		}

		internal bool ConnectControl
		{
			get { return connectControl; }
			set { connectControl = value; }
		}

		internal bool IncreaseDockingPane
		{
			get { return increaseDockingPane; }
			set { increaseDockingPane = value; }
		}

		internal double[] OrderClient
		{
			get { return orderClient; }
			set { orderClient = value; }
		}

		internal bool UnregisterAddin
		{
			get { return unregisterAddin; }
			set { unregisterAddin = value; }
		}

		internal MivaFen.Rendering.Core.BoundingBox[] UncheckDatabase
		{
			get { return uncheckDatabase; }
			set { uncheckDatabase = value; }
		}

		internal int[] InsertTemplate
		{
			get { return insertTemplate; }
			set { insertTemplate = value; }
		}

		internal double[] IncreasePartition(int index, MivaFen.Graphics.PdfMatrix matrix, double[] points)
		{
			// Works on a copy of orderClient rather than on the passed points, so the stored
			// coordinates stay untransformed across calls; orderClient must be non-null here or
			// Clone throws.
			points = (double[])orderClient.Clone();
			matrix.TransformPoints(points);
			return points;
		}

		internal static FunctionStack SavePartition(Stream stream, string fontType, string fontName, int fontIndex, bool unregister, bool firstOption, bool secondOption)
		{
			FunctionStack result = new FunctionStack();
			// Any exception while loading is swallowed and ProcessGroup stays null, so a
			// FunctionStack is still returned and callers must check ProcessGroup before use.
			try
			{
				result.ProcessGroup = MenuItemSite.FindReference(stream, fontType, fontName, fontIndex, firstOption, secondOption);
			}
			catch
			{
			}
			result.UnregisterAddin = unregister;
			return result;
		}
	}
}
