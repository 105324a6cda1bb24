/*
 * Builds a flat list of vertices from a graphics path and then hands them back one at a time.
 * ExitOutline and TestIcon walk the path's operators. Move and line vertices are appended
 * directly, each curve goes through the shared ControlConverter and AddFlattenedPoints copies its
 * output in, and close operators add a closing entry through RebuildContext. Each vertex is built
 * by the SelectionEventArgs factory and stored with its flags in urlAvailable. AddDatabase then
 * reads that list forward from readIndex, which UncheckPlugin repositions.
 */
using System;
using System.Collections.Generic;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS {
	internal class OptionsScope : ProjectDictionary {
		#region Private Fields

		/// <summary>
		/// Flag values stored with each vertex and returned by AddDatabase; RebuildContext stores
		/// CloseFlags as its own zero-coordinate entry.
		/// </summary>
		private const int MoveToFlag = 1;
		private const int LineToFlag = 2;
		private const int CloseFlags = 79;

		/// <summary>
		/// One flattener is reused for every curve; SortQueue reloads it before each
		/// AddFlattenedPoints call, so its state only matters between those two calls.
		/// </summary>
		ControlConverter curveFlattener;
		SelectionEventArgs pointFactory;
		double tolerance;

		/// <summary>
		/// Vertices in append order; as ReadPoint shows, each entry keeps x in firstColor, y in
		/// generatorList and flags in previousMessage.
		/// </summary>
		internal List<OptionsSet> urlAvailable;

		/// <summary>
		/// Position of the next vertex AddDatabase returns; only AddDatabase and UncheckPlugin
		/// change it.
		/// </summary>
		private int readIndex;

		#endregion Private Fields

		#region Internal Constructors

		/// <summary>
		/// The flattener starts with all-zero coordinates because each curve supplies its own
		/// through SortQueue.
		/// </summary>
		internal OptionsScope (double flatness, SelectionEventArgs factory) {
			urlAvailable = new List<OptionsSet>();

			tolerance = flatness;
			pointFactory = factory;

			curveFlattener = new ControlConverter (0, 0, 0, 0, 0, 0, 0, 0, flatness, null);
		}

		#endregion Internal Constructors

		#region Private Instance Methods

		private int ReadPoint (int index, ref double x, ref double y) {
			x = urlAvailable [index].firstColor;
			y = urlAvailable [index].generatorList;
			return urlAvailable [index].previousMessage;
		}

		private int GetPointFlags (int index) {
			return urlAvailable [index].previousMessage;
		}

		#endregion Private Instance Methods

		#region Internal Instance Methods

		/// <summary>
		/// Empties the vertex list and sets the tolerance used for later curves; readIndex is left
		/// as it is.
		/// </summary>
		internal void CleanQueue (double flatness) {
			urlAvailable.Clear ();
			tolerance = flatness;
		}

		#endregion Internal Instance Methods

		#region Internal Override Instance Methods

		/// <summary>
		/// Copies the vertex at readIndex into x and y, advances, and returns its flags; past the
		/// end it returns 0 and leaves x and y unchanged. With three vertices, successive calls
		/// return the flags of vertices 0, 1 and 2, then 0 until UncheckPlugin moves readIndex
		/// back.
		/// </summary>
		internal override int AddDatabase (ref double x, ref double y) {
			if (readIndex >= urlAvailable.Count) {
				return 0;
			}
			
			return ReadPoint (readIndex++, ref x, ref y);
		}

		#endregion Internal Override Instance Methods

		#region Internal Instance Methods

		/// <summary>
		/// Every vertex goes through here, so the factory decides what object holds the coordinates
		/// and flags.
		/// </summary>
		internal void RebuildSymbol (double x, double y, int flags) {
			urlAvailable.Add (pointFactory.ShowVector (x, y, flags));
		}

		internal void DisconnectDialog (double x, double y) {
			RebuildSymbol (x, y, MoveToFlag);
		}

		internal void FindMenuItem (double x, double y) {
			RebuildSymbol (x, y, LineToFlag);
		}

		#endregion Internal Instance Methods

		#region Internal Override And Private Instance Methods

		/// <summary>
		/// Sets where the next AddDatabase read starts; the index is not checked against the list
		/// length.
		/// </summary>
		internal override void UncheckPlugin (int index) {
			readIndex = index;
		}

		/// <summary>
		/// Restarts the flattener with AddConnection, then pulls points until
		/// ConnectionConverter.AddMethod accepts the returned flags.
		/// </summary>
		private void AddFlattenedPoints (ControlConverter flattener, int flags = 0, bool joinLines = true) {
			double closedA = 0, closedB = 0;
			int pointFlags;
			int extraFlags = 0;

			flattener.AddConnection ();

			while (!ConnectionConverter.AddMethod (pointFlags = flattener.FindView (ref closedA, ref closedB, ref extraFlags))) {
				// When ConnectionConverter.CleanQueue accepts the flags and a vertex already
				// exists, they are replaced by LineToFlag plus extraFlags; with extraFlags 0 the
				// stored flags are 2.
				if (ConnectionConverter.CleanQueue (pointFlags) && joinLines) {
					if (urlAvailable.Count > 0) {
						pointFlags = LineToFlag | extraFlags;
					}
				}
				
				RebuildSymbol (closedA, closedB, pointFlags | extraFlags);
			}
		}

		#endregion Internal Override And Private Instance Methods

		#region Internal Instance Methods

		/// <summary>
		/// Adds a closing entry only when the list is non-empty and ConnectionConverter.EditMethod
		/// accepts the last vertex's flags; an empty list gets nothing.
		/// </summary>
		internal void RebuildContext () {
			if (urlAvailable.Count > 0) {
				if (ConnectionConverter.EditMethod (GetPointFlags (urlAvailable.Count - 1))) {
					RebuildSymbol (0, 0, CloseFlags);
				}
			}
		}

		/// <summary>
		/// Same walk as TestIcon, but every point read is first mapped through matrix. Points are
		/// consumed in step with operators: MoveTo and LineTo take two values, Curve six, CurveV
		/// and CurveY four each, so the point array must match the operator list.
		/// </summary>
		internal void ExitOutline (Rendering.Core.GraphicPath path, Graphics.PdfMatrix matrix, bool closePath, PageManager page) {

			double lineX = 0, lineY = 0, finalX, finalY, controlOneX, controlOneY, controlTwoX, controlTwoY;

			var pointIndex = path.PointsStart;
			var operationsIndex = path.OperatorsStart;

			while (operationsIndex < path.OperatorsStart + path.OperatorsCount) {
				switch (path.Operators [operationsIndex]) {

					case GraphicPathOperatorType.MoveTo: {
							lineX = path.Points [pointIndex++];
							lineY = path.Points [pointIndex++];

							matrix.TransformPoint (ref lineX, ref lineY);

							DisconnectDialog (lineX, lineY);

							break;
						}
					case GraphicPathOperatorType.LineTo: {
							lineX = path.Points [pointIndex++];
							lineY = path.Points [pointIndex++];

							matrix.TransformPoint (ref lineX, ref lineY);

							FindMenuItem (lineX, lineY);

							break;
						}

					case GraphicPathOperatorType.Curve: {

							finalX = path.Points [pointIndex++];
							finalY = path.Points [pointIndex++];
							controlOneX = path.Points [pointIndex++];
							controlOneY = path.Points [pointIndex++];
							controlTwoX = path.Points [pointIndex++];
							controlTwoY = path.Points [pointIndex++];

							matrix.TransformPoint (ref finalX, ref finalY);
							matrix.TransformPoint (ref controlOneX, ref controlOneY);
							matrix.TransformPoint (ref controlTwoX, ref controlTwoY);

							// The start is the current point, already transformed; the three pairs
							// follow in the order they were read.
							curveFlattener.SortQueue (lineX, lineY, finalX, finalY, controlOneX, controlOneY, controlTwoX, controlTwoY, tolerance, page);	

							AddFlattenedPoints (curveFlattener);

							// The last pair read becomes the current point for any following
							// curve.
							lineX = controlTwoX;
							lineY = controlTwoY;

							break;
						}

					case GraphicPathOperatorType.CurveV: {

							controlOneX = path.Points [pointIndex++];
							controlOneY = path.Points [pointIndex++];
							controlTwoX = path.Points [pointIndex++];
							controlTwoY = path.Points [pointIndex++];

							matrix.TransformPoint (ref controlOneX, ref controlOneY);
							matrix.TransformPoint (ref controlTwoX, ref controlTwoY);

							// The current point is passed twice, filling the slot Curve fills with
							// its first pair read.
							curveFlattener.SortQueue (lineX, lineY, lineX, lineY, controlOneX, controlOneY, controlTwoX, controlTwoY, tolerance, page);

							AddFlattenedPoints (curveFlattener);

							lineX = controlTwoX;
							lineY = controlTwoY;

							break;
						}

					case GraphicPathOperatorType.CurveY: {

							finalX = path.Points [pointIndex++];
							finalY = path.Points [pointIndex++];
							controlTwoX = path.Points [pointIndex++];
							controlTwoY = path.Points [pointIndex++];

							matrix.TransformPoint (ref finalX, ref finalY);
							matrix.TransformPoint (ref controlTwoX, ref controlTwoY);

							// The last pair read is passed twice, filling the slot Curve fills
							// with its third pair.
							curveFlattener.SortQueue (lineX, lineY, finalX, finalY, controlTwoX, controlTwoY, controlTwoX, controlTwoY, tolerance, page);

							AddFlattenedPoints (curveFlattener);

							lineX = controlTwoX;
							lineY = controlTwoY;

							break;
						}

					// Close leaves lineX and lineY as they are, so a curve after it starts from
					// the last point read.
					case GraphicPathOperatorType.Close: {
							RebuildContext ();

							break;
						}
				}

				operationsIndex++;
			}

			// closePath asks for one more closing entry after the walk; RebuildContext's check on
			// the last flags decides whether one is added.
			if (closePath) {
				RebuildContext ();
			}
		}

		/// <summary>
		/// Same walk as ExitOutline without a matrix: coordinates are used as stored in the path.
		/// </summary>
		internal void TestIcon (Rendering.Core.GraphicPath path, bool closePath, PageManager page) {
			double lineX = 0, lineY = 0, finalX, finalY, controlOneX, controlOneY, controlTwoX, controlTwoY;

			var pointIndex = path.PointsStart;
			var operationsIndex = path.OperatorsStart;

			while (operationsIndex < path.OperatorsStart + path.OperatorsCount) {
				switch (path.Operators [operationsIndex]) {

					case GraphicPathOperatorType.MoveTo: {
							lineX = path.Points [pointIndex++];
							lineY = path.Points [pointIndex++];

							DisconnectDialog (lineX, lineY);							  
							break;
						}
					case GraphicPathOperatorType.LineTo: {
							lineX = path.Points [pointIndex++];
							lineY = path.Points [pointIndex++];

							FindMenuItem (lineX, lineY);

							break;
						}

					case GraphicPathOperatorType.Curve: {
							finalX = path.Points [pointIndex++];
							finalY = path.Points [pointIndex++];
							controlOneX = path.Points [pointIndex++];
							controlOneY = path.Points [pointIndex++];
							controlTwoX = path.Points [pointIndex++];
							controlTwoY = path.Points [pointIndex++];

							curveFlattener.SortQueue (lineX, lineY, finalX, finalY, controlOneX, controlOneY, controlTwoX, controlTwoY, tolerance, page);

							AddFlattenedPoints (curveFlattener);

							lineX = controlTwoX;
							lineY = controlTwoY;

							break;
						}
					case GraphicPathOperatorType.CurveV: {
							controlOneX = path.Points [pointIndex++];
							controlOneY = path.Points [pointIndex++];
							controlTwoX = path.Points [pointIndex++];
							controlTwoY = path.Points [pointIndex++];

							curveFlattener.SortQueue (lineX, lineY, lineX, lineY, controlOneX, controlOneY, controlTwoX, controlTwoY, tolerance, page);

							AddFlattenedPoints (curveFlattener);

							lineX = controlTwoX;
							lineY = controlTwoY;
							break;
						}
					case GraphicPathOperatorType.CurveY: {
							finalX = path.Points [pointIndex++];
							finalY = path.Points [pointIndex++];
							controlTwoX = path.Points [pointIndex++];
							controlTwoY = path.Points [pointIndex++];

							curveFlattener.SortQueue (lineX, lineY, finalX, finalY, controlTwoX, controlTwoY, controlTwoX, controlTwoY, tolerance, page);

							AddFlattenedPoints (curveFlattener);

							lineX = controlTwoX;
							lineY = controlTwoY;

							break;
						}
					case GraphicPathOperatorType.Close: {
							RebuildContext ();

							break;
						}
				}

				operationsIndex++;
			}

			if (closePath) {
				RebuildContext ();
			}
		}

		#endregion Internal Instance Methods
	}
}
