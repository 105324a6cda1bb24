/*
 * Flattens a linked list of GraphicPathItem commands into a list of points with flag words, then
 * serves them back one at a time. QuoteDialog transforms each coordinate through a PdfMatrix
 * first, while ChangeComponent uses them as given. Both append points drawn from pointPool,
 * flatten curves with ConnectionContext at the current tolerance, and append a 79 record to close.
 * QuoteAction then reads from the position set by DisconnectBookmark and returns 0 once the list
 * is used up.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TreeNodeHelper : ServerSet
	{
		private PathLoader pointPool;

		private double tolerance;

		/// <summary>
		/// Entries come from the shared PathLoader, so rewinding that pool lets later paths
		/// overwrite them.
		/// </summary>
		internal List<ActivatorHelper> nextData;

		private int readIndex;

		internal TreeNodeHelper(double tolerance, PathLoader pointPool)
		{
			nextData = new List<ActivatorHelper>();
			this.tolerance = tolerance;
			this.pointPool = pointPool;
		}

		private int ReadPoint(int index, ref double x, ref double y)
		{
			x = nextData[index].fontAvailable;
			y = nextData[index].captionMap;
			return nextData[index].lastManager;
		}

		private int GetFlags(int index)
		{
			return nextData[index].lastManager;
		}

		/// <summary>
		/// Returns only the 0x80 bit, which TemplateTree's tests mask out.
		/// </summary>
		private int GetMarkerFlag(int index)
		{
			return nextData[index].lastManager & 0x80;
		}

		/// <summary>
		/// Empties the list for a new path and sets the tolerance used for curves flattened
		/// afterwards.
		/// </summary>
		internal void CleanTeltanex(double tolerance)
		{
			nextData.Clear();
			this.tolerance = tolerance;
		}

		internal override int QuoteAction(ref double x, ref double y)
		{
			// Returns 0 at the end, the same command value that ends AddCurve's loop.
			if (readIndex >= nextData.Count)
			{
				return 0;
			}
			return ReadPoint(readIndex++, ref x, ref y);
		}

		internal int QuoteBuilder(ref double x, ref double y)
		{
			// A second-to-last point needs at least two entries; otherwise 0 is returned.
			if (nextData.Count > 1)
			{
				return ReadPoint(nextData.Count - 2, ref x, ref y);
			}
			return 0;
		}

		internal int UpdateSelection(ref double x, ref double y)
		{
			if (nextData.Count > 0)
			{
				return ReadPoint(nextData.Count - 1, ref x, ref y);
			}
			return 0;
		}

		internal void JoinAction(double x, double y, int flags)
		{
			nextData.Add(pointPool.EnableTemplate(x, y, flags));
		}

		internal void ToggleDomain(double x, double y)
		{
			JoinAction(x, y, 1);
		}

		internal void CloseNode(double x, double y)
		{
			JoinAction(x, y, 2);
		}

		internal override void DisconnectBookmark(int index)
		{
			readIndex = index;
		}

		private void AddCurve(ConnectionContext curve, int depth = 0, bool joinMoves = true)
		{
			double x = 0.0;
			double y = 0.0;
			int command;
			int flags = 0;
			curve.AttachEmulator();
			// Pulls flattened points until a command that is 0 once 0x80 is cleared.
			while (!TemplateTree.CleanTeltanex(command = curve.DisconnectBookmark(ref x, ref y, ref flags)))
			{
				// When joinMoves is set and points already exist, a command 1 from the curve is
				// rewritten as 2 plus the curve's flags. The curve then extends the existing
				// points instead of adding a command 1 record.
				if ((TemplateTree.QuoteBuilder(command) & joinMoves) && nextData.Count > 0)
				{
					command = 2 | flags;
				}
				JoinAction(x, y, command | flags);
			}
		}

		internal void AttachSymbol()
		{
			// Closes only when the last point's command is 1 to 14, so an empty list, or one
			// already ending in a 79 record, gets no second close.
			if (nextData.Count > 0 && TemplateTree.DeleteAssembly(GetFlags(nextData.Count - 1)))
			{
				JoinAction(0.0, 0.0, 79);
			}
		}

		internal void QuoteDialog(GraphicPathItem item, PdfMatrix matrix, bool close, ReferenceStream stream)
		{
			double x = 0.0;
			double y = 0.0;
			// x and y hold the current point, already transformed, so each curve starts where the
			// previous item ended; a curve before any command 1 or 2 starts at (0, 0).
			for (; item != null; item = item.Next)
			{
				double x1;
				double y1;
				double x2;
				double y2;
				double x3;
				double y3;
				switch (item.ItemCommand)
				{
				case 1:
					x = (double)item.Points[0];
					y = (double)item.Points[1];
					matrix.TransformPoint(ref x, ref y);
					ToggleDomain(x, y);
					break;
				case 2:
					x = (double)item.Points[0];
					y = (double)item.Points[1];
					matrix.TransformPoint(ref x, ref y);
					CloseNode(x, y);
					break;
				case 3:
				{
					x1 = (double)item.Points[0];
					y1 = (double)item.Points[1];
					x2 = (double)item.Points[2];
					y2 = (double)item.Points[3];
					x3 = (double)item.Points[4];
					y3 = (double)item.Points[5];
					matrix.TransformPoint(ref x1, ref y1);
					matrix.TransformPoint(ref x2, ref y2);
					matrix.TransformPoint(ref x3, ref y3);
					ConnectionContext curve = new ConnectionContext(x, y, x1, y1, x2, y2, x3, y3, tolerance, stream);
					AddCurve(curve);
					x = x3;
					y = y3;
					break;
				}
				case 4:
				{
					x2 = (double)item.Points[0];
					y2 = (double)item.Points[1];
					x3 = (double)item.Points[2];
					y3 = (double)item.Points[3];
					matrix.TransformPoint(ref x2, ref y2);
					matrix.TransformPoint(ref x3, ref y3);
					// Command 4 reuses the current point as the first control point; command 5
					// below repeats the end point as the second control point.
					ConnectionContext curve = new ConnectionContext(x, y, x, y, x2, y2, x3, y3, tolerance, stream);
					AddCurve(curve);
					x = x3;
					y = y3;
					break;
				}
				case 5:
				{
					x1 = (double)item.Points[0];
					y1 = (double)item.Points[1];
					x3 = (double)item.Points[2];
					y3 = (double)item.Points[3];
					matrix.TransformPoint(ref x1, ref y1);
					matrix.TransformPoint(ref x3, ref y3);
					ConnectionContext curve = new ConnectionContext(x, y, x1, y1, x3, y3, x3, y3, tolerance, stream);
					AddCurve(curve);
					x = x3;
					y = y3;
					break;
				}
				case 6:
					AttachSymbol();
					break;
				}
			}
			// close appends a final close after any close items; AttachSymbol skips it if the list
			// already ends closed.
			if (close)
			{
				AttachSymbol();
			}
		}

		/// <summary>
		/// Same walk as QuoteDialog, but coordinates are taken untransformed.
		/// </summary>
		internal void ChangeComponent(GraphicPathItem item, bool close, ReferenceStream stream)
		{
			double x = 0.0;
			double y = 0.0;
			while (item != null)
			{
				double x1;
				double y1;
				double x2;
				double y2;
				double x3;
				double y3;
				switch (item.ItemCommand)
				{
				case 1:
					x = (double)item.Points[0];
					y = (double)item.Points[1];
					ToggleDomain(x, y);
					break;
				case 2:
					x = (double)item.Points[0];
					y = (double)item.Points[1];
					CloseNode(x, y);
					break;
				case 3:
				{
					x1 = (double)item.Points[0];
					y1 = (double)item.Points[1];
					x2 = (double)item.Points[2];
					y2 = (double)item.Points[3];
					x3 = (double)item.Points[4];
					y3 = (double)item.Points[5];
					ConnectionContext curve = new ConnectionContext(x, y, x1, y1, x2, y2, x3, y3, tolerance, stream);
					AddCurve(curve);
					x = x3;
					y = y3;
					break;
				}
				case 4:
				{
					x2 = (double)item.Points[0];
					y2 = (double)item.Points[1];
					x3 = (double)item.Points[2];
					y3 = (double)item.Points[3];
					ConnectionContext curve = new ConnectionContext(x, y, x, y, x2, y2, x3, y3, tolerance, stream);
					AddCurve(curve);
					x = x3;
					y = y3;
					break;
				}
				case 5:
				{
					x1 = (double)item.Points[0];
					y1 = (double)item.Points[1];
					x3 = (double)item.Points[2];
					y3 = (double)item.Points[3];
					ConnectionContext curve = new ConnectionContext(x, y, x1, y1, x3, y3, x3, y3, tolerance, stream);
					AddCurve(curve);
					x = x3;
					y = y3;
					break;
				}
				case 6:
					AttachSymbol();
					break;
				}
				item = item.Next;
			}
			if (close)
			{
				AttachSymbol();
			}
		}
	}
}
