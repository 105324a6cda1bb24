/*
 * Holds parsed text-file data and selection flags for one source. AddAspect builds an instance
 * from a stream, and ClearMenuItem returns a matrix-transformed copy of the stored coordinate
 * array.
 */
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SelectionInfo
	{
		internal TextFileEventArgs CloneDockingPane
		{
			get
			{
				return rootSyncObject;
			}
			set
			{
				rootSyncObject = value;
			}
		}

		internal bool AttachControl
		{
			get
			{
				return childReason;
			}
			set
			{
				childReason = value;
			}
		}

		internal bool ShowControl
		{
			get
			{
				return uriLength;
			}
			set
			{
				uriLength = value;
			}
		}

		internal bool FormatAssembly
		{
			get
			{
				return timerList;
			}
			set
			{
				timerList = value;
			}
		}

		/// <summary>
		/// Coordinate array that ClearMenuItem copies before transforming; it must be set before
		/// that call.
		/// </summary>
		internal double[] ReduceTreeNode
		{
			get
			{
				return colorToken;
			}
			set
			{
				colorToken = value;
			}
		}

		internal bool FreeXmlFile
		{
			get
			{
				return categoryID;
			}
			set
			{
				categoryID = value;
			}
		}

		internal MivaFen.Rendering.Core.BoundingBox[] DeleteEditor
		{
			get
			{
				return logDisposed;
			}
			set
			{
				logDisposed = value;
			}
		}

		internal int[] CloseEditor
		{
			get
			{
				return rootQuery;
			}
			set
			{
				rootQuery = value;
			}
		}

		/// <summary>
		/// The uriLength argument is replaced by a fresh clone of ReduceTreeNode, so the stored
		/// array is never the one passed to TransformPoints.
		/// </summary>
		internal double[] ClearMenuItem(int rootSyncObject, PdfMatrix childReason, double[] uriLength)
		{
			uriLength = (double[])colorToken.Clone();
			childReason.TransformPoints(uriLength);
			return uriLength;
		}

		/// <summary>
		/// Parse failures of any kind are swallowed, leaving CloneDockingPane null, which makes
		/// ContextSite.AllocateBookmark return keys unchanged. FreeXmlFile is set from colorToken
		/// either way.
		/// </summary>
		internal static SelectionInfo AddAspect(Stream rootSyncObject, string childReason, string uriLength, int timerList, bool colorToken, bool categoryID, bool logDisposed)
		{
			SelectionInfo selectionInfo = new SelectionInfo();
			try
			{
				selectionInfo.CloneDockingPane = TextFileEventArgs.FormatPlugin(rootSyncObject, childReason, uriLength, timerList, categoryID, logDisposed);
			}
			catch
			{
			}
			selectionInfo.FreeXmlFile = colorToken;
			return selectionInfo;
		}

		private TextFileEventArgs rootSyncObject;

		private bool childReason;

		private bool uriLength;

		private bool timerList;

		private double[] colorToken;

		private bool categoryID;

		private MivaFen.Rendering.Core.BoundingBox[] logDisposed;

		private int[] rootQuery;
	}
}
