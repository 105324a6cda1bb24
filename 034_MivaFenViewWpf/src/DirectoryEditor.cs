/*
 * Tracks a left-button drag and reports each step as an offset. Pressing records the start point.
 * Each move passes the X and Y difference from the previous point to colorPosition.LoadForm.
 * Releasing any button ends tracking. EnableGroup accepts every point and button.
 */
using System.Windows.Input;//MouseButtonEventArgs
using System.Windows;// Point

namespace MivaFen.View.Wpf
{
	internal class DirectoryEditor : PackageTable
	{
		/// <summary>
		/// True from a left press until the next release; moves are ignored while it is false.
		/// </summary>
		private bool wrapperLength = false;
		private Point lockCollection;

		internal DirectoryEditor(PdfDocumentView userDataAvailable)
			: base(userDataAvailable)
		{
		}

		internal override bool EnableGroup(Point userDataAvailable, MouseButton userDataInitialized)
		{
			return true;
		}

		internal override void ClearQueue(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			if (colorHandle == MouseButton.Left)
			{
				wrapperLength = true;
				lockCollection = userDataInitialized;
			}
		}

		internal override void DetachReference(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			if (wrapperLength)
			{
				double horizontalOffset = userDataInitialized.X - lockCollection.X;
				double verticalOffset = userDataInitialized.Y - lockCollection.Y;
				colorPosition.LoadForm(horizontalOffset, verticalOffset);
				// Resetting the reference point makes offsets incremental: moving from (10,10) to
				// (13,14) and then to (15,14) sends (3,4) and then (2,0).
				lockCollection = userDataInitialized;
			}
		}

		internal override void UncheckToolbar(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			wrapperLength = false;
		}
	}
}
