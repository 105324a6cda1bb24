/*
 * Collects path points into idEnabled, each a TemplateLoader made by
 * firstVariable.RegisterRegistry from x, y and a code: 1 from SaveRegistry, 2 from LoadSymbol, and
 * 79 for the marker DisposeTeltanex adds. EnablePartition and ListActivity walk a linked list of
 * GraphicPathItem commands, storing points directly and flattening curve commands through
 * ResourceSettings and FormatBuilder at the flatness in handlerToken. Consumers read points back
 * in order through AllocateDisk, whose cursor SaveTeltanex sets, or peek at the last two with
 * DeployRegistry and UncheckCondition.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class PageOptions : ConfigEditor
	{
		private PathDictionary firstVariable;     /* path definition callback procs */

		private double handlerToken;            /* global flatness value          */

		/// <summary>
		/// Stored points in insertion order. An entry's nodeCount is returned as its code, and its
		/// colorHeader and parentPropStore as its x and y.
		/// </summary>
		internal List<TemplateLoader> idEnabled;
		/// <summary>
		/// Read cursor into idEnabled, advanced by AllocateDisk after each read.
		/// </summary>
		private int cancelSet;

		internal PageOptions(double nodeCount, PathDictionary colorHeader)
		{
			idEnabled = new List<TemplateLoader>();
			handlerToken = nodeCount;
			firstVariable = colorHeader;
		}

		/// <summary>
		/// Copies entry nodeCount's coordinates into the refs and returns its code. The List
		/// indexer throws on an index outside 0..Count-1, so callers check the count first.
		/// </summary>
		private int AllocateDisk(int nodeCount, ref double colorHeader, ref double parentPropStore)
		{
			colorHeader = idEnabled[nodeCount].colorHeader;
			parentPropStore = idEnabled[nodeCount].parentPropStore;
			return idEnabled[nodeCount].nodeCount;
		}
		private int ConnectReference(int nodeCount)
		{
			return idEnabled[nodeCount].nodeCount;
		}
		private int TogglePartition(int nodeCount)
		{
			// Isolates bit 128 of the code; for example, 130 gives 128 and 2 gives 0.
			return idEnabled[nodeCount].nodeCount & (128);
		}

		/// <summary>
		/// Clears the points and sets a new flatness. The read cursor is left alone and is set
		/// separately by SaveTeltanex.
		/// </summary>
		internal void EnableImage(double nodeCount)
		{
			idEnabled.Clear();
			handlerToken = nodeCount;
		}

		/* ***************************************************** PopPt */

		internal override int AllocateDisk(ref double nodeCount, ref double colorHeader)
		{
			// A return of 0 means the cursor has passed the last point. Otherwise the point at the
			// cursor is returned and the cursor moves on, so each point is read once per pass.
			if (cancelSet >= idEnabled.Count)
				return 0;
			return AllocateDisk(cancelSet++, ref nodeCount, ref colorHeader);
		}

		/// <summary>
		/// Needs at least two points to return the second-to-last one, and returns 0 otherwise.
		/// </summary>
		internal int UncheckCondition(ref double nodeCount, ref double colorHeader)
		{
			if (idEnabled.Count > 1)
				return AllocateDisk(idEnabled.Count - 2, ref nodeCount, ref colorHeader);
			return 0;
		}

		internal int DeployRegistry(ref double nodeCount, ref double colorHeader)
		{
			// Returns the last point, or 0 on an empty list.
			if (idEnabled.Count > 0)
				return AllocateDisk(idEnabled.Count - 1, ref nodeCount, ref colorHeader);
			return 0;
		}

		/* ***************************************************** StoreLineTo */

		internal void ToggleDomain(double nodeCount, double colorHeader, int parentPropStore)
		{
			idEnabled.Add(firstVariable.RegisterRegistry(nodeCount, colorHeader, parentPropStore));
		}

		/* ***************************************************** StoreMove */

		internal void SaveRegistry(double nodeCount, double colorHeader)
		{
			ToggleDomain(nodeCount, colorHeader, 1);
		}

		/* ***************************************************** StoreCurve */

		internal void LoadSymbol(double nodeCount, double colorHeader)
		{
			ToggleDomain(nodeCount, colorHeader, 2);
		}

		/* ***************************************************** InitPt */

		internal override void SaveTeltanex(int nodeCount)
		{
			cancelSet = nodeCount;
		}

		/* ***************************************************** Curve Flattening Macro */

		void FormatBuilder(ResourceSettings nodeCount, int colorHeader = 0, bool parentPropStore = true)
		{
			// OrderStore readies the curve, then SaveTeltanex yields points with a status until
			// PaneType.EnableImage accepts that status, and the ending status is not stored. Each
			// point is stored with status | colorHeader. When parentPropStore is set,
			// PaneType.UncheckCondition holds for the status and points already exist, the status
			// becomes 2 | colorHeader, the code LoadSymbol stores. Callers here use both defaults.
			double lastX = 0.0;
			double lastY = 0.0;

			nodeCount.OrderStore();

			int status;
			while (!(
				PaneType.EnableImage(status = nodeCount.SaveTeltanex(ref lastX, ref lastY, ref colorHeader))
			))
			{
				if (PaneType.UncheckCondition(status) & parentPropStore)
				{
					if (idEnabled.Count > 0)
						status = 2 | colorHeader;
				}

				ToggleDomain(lastX, lastY, status | colorHeader);
			}
		}

		/// <summary>
		/// Appends a (0, 0) point with code 79 only when the list is non-empty and
		/// PaneType.ConnectReference accepts the last point's code.
		/// </summary>
		internal void DisposeTeltanex()
		{
			if (idEnabled.Count > 0)
			{
				if (PaneType.ConnectReference(ConnectReference(idEnabled.Count - 1)))
				{
					ToggleDomain(0, 0, 79);
				}
			}
		}

		/// <summary>
		/// Commands 1 and 2 store one transformed point with code 1 or 2. Commands 3, 4 and 5 build
		/// a curve from the current point, 6 calls DisposeTeltanex, and other commands are skipped.
		/// lastX and lastY hold the current point after transformation, so each curve starts in the
		/// same space as its control points. With parentPropStore true, DisposeTeltanex runs once
		/// more at the end.
		/// </summary>
		internal void EnablePartition(GraphicPathItem nodeCount, PdfMatrix colorHeader, bool parentPropStore, SolutionDictionary managerCount)
		{
			double lastX = 0.0;
			double lastY = 0.0;

			while (nodeCount != null)
			{
				switch (nodeCount.ItemCommand)
				{
					case 1:
						lastX = nodeCount.Points[0];
						lastY = nodeCount.Points[1];
						colorHeader.TransformPoint(ref lastX, ref lastY);
						SaveRegistry(lastX, lastY);
						break;
					case 2:
						lastX = nodeCount.Points[0];
						lastY = nodeCount.Points[1];
						colorHeader.TransformPoint(ref lastX, ref lastY);
						LoadSymbol(lastX, lastY);
						break;
					case 3:
						double x1 = nodeCount.Points[0];
						double y1 = nodeCount.Points[1];
						double x2 = nodeCount.Points[2];
						double y2 = nodeCount.Points[3];
						double x3 = nodeCount.Points[4];
						double y3 = nodeCount.Points[5];
						colorHeader.TransformPoint(ref x1, ref y1);
						colorHeader.TransformPoint(ref x2, ref y2);
						colorHeader.TransformPoint(ref x3, ref y3);
						ResourceSettings curve = new ResourceSettings(lastX, lastY, x1, y1, x2, y2, x3, y3, handlerToken, managerCount);
						FormatBuilder(curve);
						lastX = x3;
						lastY = y3;
						break;
					case 4:
						x2 = nodeCount.Points[0];
						y2 = nodeCount.Points[1];
						x3 = nodeCount.Points[2];
						y3 = nodeCount.Points[3];
						colorHeader.TransformPoint(ref x2, ref y2);
						colorHeader.TransformPoint(ref x3, ref y3);
						// Command 4 gives only the second control point and the end, so the first
						// control point repeats the current point.
						ResourceSettings startCurve = new ResourceSettings(lastX, lastY, lastX, lastY, x2, y2, x3, y3, handlerToken, managerCount);
						FormatBuilder(startCurve);
						lastX = x3;
						lastY = y3;
						break;
					case 5:
						x1 = nodeCount.Points[0];
						y1 = nodeCount.Points[1];
						x3 = nodeCount.Points[2];
						y3 = nodeCount.Points[3];
						colorHeader.TransformPoint(ref x1, ref y1);
						colorHeader.TransformPoint(ref x3, ref y3);
						// Command 5's second control point repeats the end point x3, y3.
						ResourceSettings endCurve = new ResourceSettings(lastX, lastY, x1, y1, x3, y3, x3, y3, handlerToken, managerCount);
						FormatBuilder(endCurve);
						lastX = x3;
						lastY = y3;
						break;
					case 6:
						DisposeTeltanex();
						break;
				}

				nodeCount = nodeCount.Next;
			}
			if (parentPropStore)
			{
				DisposeTeltanex();
			}
		}

		/// <summary>
		/// Same walk as EnablePartition but without a matrix: points are stored as given, and
		/// colorHeader decides the closing DisposeTeltanex call.
		/// </summary>
		internal void ListActivity(GraphicPathItem nodeCount, bool colorHeader, SolutionDictionary parentPropStore)
		{
			double lastX = 0.0;
			double lastY = 0.0;

			while (nodeCount != null)
			{
				switch (nodeCount.ItemCommand)
				{
					case 1:
						lastX = nodeCount.Points[0];
						lastY = nodeCount.Points[1];
						SaveRegistry(lastX, lastY);
						break;
					case 2:
						lastX = nodeCount.Points[0];
						lastY = nodeCount.Points[1];
						LoadSymbol(lastX, lastY);
						break;
					case 3:
						double x1 = nodeCount.Points[0];
						double y1 = nodeCount.Points[1];
						double x2 = nodeCount.Points[2];
						double y2 = nodeCount.Points[3];
						double x3 = nodeCount.Points[4];
						double y3 = nodeCount.Points[5];
						ResourceSettings curve = new ResourceSettings(lastX, lastY, x1, y1, x2, y2, x3, y3, handlerToken, parentPropStore);
						FormatBuilder(curve);
						lastX = x3;
						lastY = y3;
						break;
					case 4:
						x2 = nodeCount.Points[0];
						y2 = nodeCount.Points[1];
						x3 = nodeCount.Points[2];
						y3 = nodeCount.Points[3];
						ResourceSettings startCurve = new ResourceSettings(lastX, lastY, lastX, lastY, x2, y2, x3, y3, handlerToken, parentPropStore);
						FormatBuilder(startCurve);
						lastX = x3;
						lastY = y3;
						break;
					case 5:
						x1 = nodeCount.Points[0];
						y1 = nodeCount.Points[1];
						x3 = nodeCount.Points[2];
						y3 = nodeCount.Points[3];
						ResourceSettings endCurve = new ResourceSettings(lastX, lastY, x1, y1, x3, y3, x3, y3, handlerToken, parentPropStore);
						FormatBuilder(endCurve);
						lastX = x3;
						lastY = y3;
						break;
					case 6:
						DisposeTeltanex();
						break;
				}

				nodeCount = nodeCount.Next;
			}

			if (colorHeader)
			{
				DisposeTeltanex();
			}
		}
	}
}
