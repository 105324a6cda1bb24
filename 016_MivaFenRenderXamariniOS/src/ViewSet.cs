/*
 * Builds a view over an opened stream. DetachQueue tries to fill FindClient through
 * ControlEditor.SplitPane and swallows any exception, so FindClient stays null when opening fails.
 * ResolveReference returns CheckActivator's points mapped through a matrix.
 */
using System.IO;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ViewSet
	{

		internal ControlEditor FindClient
		{
			get;
			set;
		}

		internal bool OpenAddin
		{
			get;
			set;
		}

		internal bool EnableForm
		{
			get;
			set;
		}

		internal bool NavigateNode
		{
			get;
			set;
		}

		internal double[] CheckActivator
		{
			get;
			set;
		}

		internal bool ReduceMenu
		{
			get;
			set;
		}

		internal BoundingBox[] NavigateEditor
		{
			get;
			set;
		}

		internal int[] NavigateAction
		{
			get;
			set;
		}

		internal double[] ResolveReference(int instance, PdfMatrix matrix, double[] transformedPoints)
		{
			// Cloning leaves CheckActivator unchanged, because the transformed values are written
			// into the array that is passed on and returned.
			transformedPoints = (double[])CheckActivator.Clone();
			matrix.TransformPoints(transformedPoints);
			return transformedPoints;
		}

		internal static ViewSet DetachQueue(Stream stream, string ownerPassword, string userPassword, int memStreamLength, bool ownerAccessPermitted, bool userAccessPermitted, bool metadataAccessPermitted)
		{
			ViewSet view = new ViewSet();

			try
			{
				view.FindClient = MivaFen.Render.Xamarin.iOS.ControlEditor.SplitPane(stream, ownerPassword, userPassword, memStreamLength, userAccessPermitted, metadataAccessPermitted);
			}
			catch
			{
				//something went wrong
			}

			// Set whether or not the open succeeded; ownerAccessPermitted is stored here rather
			// than passed to SplitPane.
			view.ReduceMenu = ownerAccessPermitted;

			return view;
		}
	}
}
