/*
 * Holds per-view rendering state: a WindowQueue, four flags, a coordinate array, bounding boxes
 * and integers, all exposed as plain get/set properties. AddStub builds an instance from a stream,
 * and IncreaseNode maps the stored coordinates through a PdfMatrix.
 */
using System.IO;
using System.Security;
using System.Resources;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using RectangleF=System.Drawing.RectangleF;
using Rectangle=System.Drawing.Rectangle;
namespace MivaFen.Render.Win
{
	internal class ViewLayout
	{
		private WindowQueue userDataEnabled;
		private bool currentGenerator;
		private bool lockHandle;
		private bool childPath;
		/// <summary>
		/// Coordinates used by IncreaseNode; it must be non-null before that call, since cloning
		/// null throws.
		/// </summary>
		private double[] lastMessage;
		private bool validateUninstall;
		private BoundingBox[] rootQuery;
		private int[] sessionCount;
		internal WindowQueue ClearBitmap
		{
			get
			{
				return userDataEnabled;
			}
			set
			{
				userDataEnabled = value;
			}
		}
		internal bool ResolveStream
		{
			get
			{
				return currentGenerator;
			}
			set
			{
				currentGenerator = value;
			}
		}
		internal bool PrintPlugin
		{
			get
			{
				return lockHandle;
			}
			set
			{
				lockHandle = value;
			}
		}
		internal bool PrintPath
		{
			get
			{
				return childPath;
			}
			set
			{
				childPath = value;
			}
		}
		internal double[] DetachRegistry
		{
			get
			{
				return lastMessage;
			}
			set
			{
				lastMessage = value;
			}
		}
		internal bool CopyStream
		{
			get
			{
				return validateUninstall;
			}
			set
			{
				validateUninstall = value;
			}
		}
		internal BoundingBox[] UpdateForm {
			get {
				return rootQuery;
			}
			set {
				rootQuery = value;
			}
		}
		internal int[] RegisterCommand {
			get {
				return sessionCount;
			}
			set {
				sessionCount = value;
			}
		}
		/// <summary>
		/// Clones the stored coordinates so TransformPoints writes into the copy and leaves
		/// DetachRegistry's array unchanged; the incoming array argument is replaced before it is
		/// read.
		/// </summary>
		internal double[] IncreaseNode(int requestUri, PdfMatrix currentGenerator, double[] childPath)
		{
			childPath = (double[])lastMessage.Clone();
			currentGenerator.TransformPoints(childPath);
			return childPath;
		}
		/// <summary>
		/// Any exception from SearchStub is discarded, leaving ClearBitmap null, yet the layout is
		/// still returned with CopyStream set.
		/// </summary>
		internal static ViewLayout AddStub(Stream userDataEnabled, string currentGenerator, string lockHandle, int childPath, bool lastMessage, bool validateUninstall, bool rootQuery)
		{
			ViewLayout viewLayout = new ViewLayout();
			try
			{
				viewLayout.ClearBitmap = WindowQueue.SearchStub(userDataEnabled, currentGenerator, lockHandle, childPath, validateUninstall, rootQuery);
			}
			catch
			{
			}
			viewLayout.CopyStream = lastMessage;
			return viewLayout;
		}
	}
}
