/*
 * Builds a flat list of pooled RegistryTable points from a GraphicPath, each carrying an integer
 * code, and serves it back as a PackageContext. gisProcessOperators and gisCreateOutline decode
 * the operator stream, with and without a matrix. Straight points are appended directly, and curve
 * operators go through the shared DriveTable with the current tolerance, whose vertices
 * _gisDrawOutline appends. ViewPartition sets the read cursor, and DeleteMemory returns one point
 * per call.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Uwp
{
	internal class ServerOptions
  : PackageContext
	{
		/// <summary>
		/// A single flattener is reused for every curve, and each VxgSetParameters call reloads it.
		/// </summary>
		private DriveTable _chordFlattener;
		private DeploymentResolver _sqnPolylineHeapPool;
		private double _hlvMaximalError;
		/// <summary>
		/// Its nodes come from the shared DeploymentResolver, so they stay valid only until that
		/// pool is rewound and reused.
		/// </summary>
		internal List<RegistryTable> _sqnPolyline;
		private int _retIterator;

		internal ServerOptions(double filterCollection,
							  DeploymentResolver iPolylineHeapPool)
		{
			this._sqnPolyline = new List<RegistryTable>();

			this._hlvMaximalError = filterCollection;
			this._sqnPolylineHeapPool = iPolylineHeapPool;

			this._chordFlattener = new DriveTable(0, 0, 0, 0, 0, 0, 0, 0, filterCollection, null);
		}

		private int OpenFunction(int index, ref double sourceWidth, ref double sourceHeight)
		{
			sourceWidth = _sqnPolyline[index].lastItem;
			sourceHeight = _sqnPolyline[index].sourceWidthItem;

			return _sqnPolyline[index].hlvSegment;
		}

		private int OpenFunction(int index)
		{
			return this._sqnPolyline[index].hlvSegment;
		}


		/// <summary>
		/// Clearing the list leaves the pool's cursor in place, so new points take further nodes
		/// unless the pool is rewound with gisReplace; the new tolerance reaches the flattener on
		/// the next curve, and the read cursor is not reset.
		/// </summary>
		internal void gisInitializePolyline(double filterCollection)
		{
			_sqnPolyline.Clear();

			this._hlvMaximalError = filterCollection;
		}

		/// <summary>
		/// Returns 0 with the coordinates untouched once the cursor passes the end; otherwise it
		/// returns the code and point at the cursor and advances it.
		/// </summary>
		internal override int DeleteMemory(ref double sourceWidth,
													   ref double sourceHeight)
		{
			if (_retIterator >= _sqnPolyline.Count)
				return 0;

			return OpenFunction(_retIterator++, ref sourceWidth, ref sourceHeight);
		}

		internal void gisSetNewSegment(double sourceWidth,
												 double sourceHeight,
												 int hlvSegment)
		{
			_sqnPolyline.Add(this._sqnPolylineHeapPool.UpdateImage(sourceWidth, sourceHeight, hlvSegment));
		}

		internal void gispSetNextElement(double sourceWidth,
												   double sourceHeight)
		{
			gisSetNewSegment(sourceWidth, sourceHeight, 1);
		}

		internal void gisSetNextPath(double sourceWidth,
												   double sourceHeight)
		{
			gisSetNewSegment(sourceWidth, sourceHeight, 2);
		}

		internal override void ViewPartition(int curve_id_polyline)
		{
			this._retIterator = curve_id_polyline;
		}

		/// <summary>
		/// Rewinds the flattener's vertex array and appends each popped vertex until
		/// DockingPaneSet.OpenFunction accepts the returned code. The depth value is ORed into
		/// every stored code.
		/// </summary>
		private void _gisDrawOutline(DriveTable gisPolylinePtr,
									int recurive = 0,
									bool noUpdatePoints = true)
		{
			double newX = 0;
			double newY = 0;
			int ret;
			int depthPoints = 0;

			gisPolylinePtr.vxReplaceVertexArray();

			while (!DockingPaneSet.OpenFunction(ret = gisPolylinePtr.vxSetPopVertex(ref newX,
													ref newY,
													ref depthPoints)))
			{
				// With the default noUpdatePoints, a vertex whose code passes SelectIcon is stored
				// with code 2 instead once the list already has points; on an empty list its own
				// code is kept.
				if (DockingPaneSet.SelectIcon(ret) && noUpdatePoints)
				{
					if (this._sqnPolyline.Count > 0)
					{
						ret = 2 | depthPoints;
					}
				}

				this.gisSetNewSegment(newX, newY, ret | depthPoints);
			}
		}

		/// <summary>
		/// Appends a marker point (0,0) with code 79 only when the last stored code passes
		/// DeleteFile; an empty list is left unchanged.
		/// </summary>
		internal void gisOutlineClose()
		{
			if (this._sqnPolyline.Count > 0)
			{
				if (DockingPaneSet.DeleteFile(this.OpenFunction(this._sqnPolyline.Count - 1)))
				{
					this.gisSetNewSegment(0, 0, 79);
				}
			}
		}

		/// <summary>
		/// Points are transformed before they are stored, and lastX/lastY hold the transformed end,
		/// so each curve starts from a point already in output space. Operators 0 and 1 read one
		/// point each and store it with code 1 or 2; 2 reads three points; 3 and 4 read two; 5
		/// reads none.
		/// </summary>
		internal void gisProcessOperators(GraphicPath gisPoolHandle,
														PdfMatrix lTransform, bool isClosed, ToolbarInfo initializePathPool)
		{
			double lastX = 0;
			double lastY = 0;

			int indexPoint = gisPoolHandle.PointsStart;

			int indexOperator = gisPoolHandle.OperatorsStart;
			// An operator value outside 0 to 5 is skipped without moving indexPoint, so later
			// operators read the points that value would have used.
			while (indexOperator < gisPoolHandle.OperatorsStart + gisPoolHandle.OperatorsCount)
			{
				switch (gisPoolHandle.Operators[indexOperator])
				{

					case 0:
						lastX = gisPoolHandle.Points[indexPoint++];
						lastY = gisPoolHandle.Points[indexPoint++];
						lTransform.TransformPoint(ref lastX, ref lastY);
						this.gispSetNextElement(lastX, lastY);
						break;

					case 1:
						lastX = gisPoolHandle.Points[indexPoint++];
						lastY = gisPoolHandle.Points[indexPoint++];
						lTransform.TransformPoint(ref lastX, ref lastY);
						this.gisSetNextPath(lastX, lastY);
						break;

					case 2:
						{
							var controlX1 = gisPoolHandle.Points[indexPoint++];
							var controlY1 = gisPoolHandle.Points[indexPoint++];
							var controlX2 = gisPoolHandle.Points[indexPoint++];
							var controlY2 = gisPoolHandle.Points[indexPoint++];
							var endX = gisPoolHandle.Points[indexPoint++];
							var endY = gisPoolHandle.Points[indexPoint++];
							lTransform.TransformPoint(ref controlX1, ref controlY1);
							lTransform.TransformPoint(ref controlX2, ref controlY2);
							lTransform.TransformPoint(ref endX, ref endY);

							this._chordFlattener.VxgSetParameters(lastX,
																  lastY,
																  controlX1,
																  controlY1,
																  controlX2,
																  controlY2,
																  endX,
																  endY,
																  this._hlvMaximalError,
																  initializePathPool);

							this._gisDrawOutline(this._chordFlattener);

							lastX = endX;
							lastY = endY;
						}
						break;

					case 3:
						{
							// The first control point is the current point itself.
							var controlX2 = gisPoolHandle.Points[indexPoint++];
							var controlY2 = gisPoolHandle.Points[indexPoint++];
							var endX = gisPoolHandle.Points[indexPoint++];
							var endY = gisPoolHandle.Points[indexPoint++];
							lTransform.TransformPoint(ref controlX2, ref controlY2);
							lTransform.TransformPoint(ref endX, ref endY);

							this._chordFlattener.VxgSetParameters(lastX,
																  lastY,
																  lastX,
																  lastY,
																  controlX2,
																  controlY2,
																  endX,
																  endY,
																  this._hlvMaximalError,
																  initializePathPool);

							this._gisDrawOutline(this._chordFlattener);

							lastX = endX;
							lastY = endY;
						}
						break;

					case 4:
						{
							// The end point is passed twice, as second control and as end.
							var controlX1 = gisPoolHandle.Points[indexPoint++];
							var controlY1 = gisPoolHandle.Points[indexPoint++];
							var endX1 = gisPoolHandle.Points[indexPoint++];
							var endY1 = gisPoolHandle.Points[indexPoint++];
							lTransform.TransformPoint(ref controlX1, ref controlY1);
							lTransform.TransformPoint(ref endX1, ref endY1);

							this._chordFlattener.VxgSetParameters(lastX,
																  lastY,
																  controlX1,
																  controlY1,
																  endX1,
																  endY1,
																  endX1,
																  endY1,
																  this._hlvMaximalError,
																  initializePathPool);

							this._gisDrawOutline(this._chordFlattener);

							lastX = endX1;
							lastY = endY1;
						}
						break;

					case 5:
						this.gisOutlineClose();
						break;
				}
				indexOperator++;
			}

			if (isClosed)
				this.gisOutlineClose();
		}

		/// <summary>
		/// Same decoding as gisProcessOperators, but the coordinates are used as stored, with no
		/// transform.
		/// </summary>
		internal void gisCreateOutline(GraphicPath hippool,
														bool isClosed, ToolbarInfo initializePathPool)
		{
			double lastX = 0;
			double lastY = 0;

			int indexPoint = hippool.PointsStart;

			int indexOperator = hippool.OperatorsStart;
			while (indexOperator < hippool.OperatorsStart + hippool.OperatorsCount)
			{
				switch (hippool.Operators[indexOperator])
				{

					case 0:
						lastX = hippool.Points[indexPoint++];
						lastY = hippool.Points[indexPoint++];

						this.gispSetNextElement(lastX, lastY);
						break;

					case 1:
						lastX = hippool.Points[indexPoint++];
						lastY = hippool.Points[indexPoint++];

						this.gisSetNextPath(lastX, lastY);
						break;

					case 2:
						{
							var controlX1 = hippool.Points[indexPoint++];
							var controlY1 = hippool.Points[indexPoint++];
							var controlX2 = hippool.Points[indexPoint++];
							var controlY2 = hippool.Points[indexPoint++];
							var endX = hippool.Points[indexPoint++];
							var endY = hippool.Points[indexPoint++];

							this._chordFlattener.VxgSetParameters(lastX,
																  lastY,
																  controlX1,
																  controlY1,
																  controlX2,
																  controlY2,
																  endX,
																  endY,
																  this._hlvMaximalError,
																  initializePathPool);

							this._gisDrawOutline(this._chordFlattener);

							lastX = endX;
							lastY = endY;
						}
						break;

					case 3:
						{
							var controlX2 = hippool.Points[indexPoint++];
							var controlY2 = hippool.Points[indexPoint++];
							var endX = hippool.Points[indexPoint++];
							var endY = hippool.Points[indexPoint++];

							this._chordFlattener.VxgSetParameters(lastX,
																  lastY,
																  lastX,
																  lastY,
																  controlX2,
																  controlY2,
																  endX,
																  endY,
																  this._hlvMaximalError,
																  initializePathPool);

							this._gisDrawOutline(this._chordFlattener);

							lastX = endX;
							lastY = endY;
						}
						break;

					case 4:
						{
							var controlX1 = hippool.Points[indexPoint++];
							var controlY1 = hippool.Points[indexPoint++];
							var endX1 = hippool.Points[indexPoint++];
							var endY1 = hippool.Points[indexPoint++];

							this._chordFlattener.VxgSetParameters(lastX,
																  lastY,
																  controlX1,
																  controlY1,
																  endX1,
																  endY1,
																  endX1,
																  endY1,
																  this._hlvMaximalError,
																  initializePathPool);

							this._gisDrawOutline(this._chordFlattener);

							lastX = endX1;
							lastY = endY1;
						}
						break;

					case 5:
						this.gisOutlineClose();
						break;
				}
				indexOperator++;
			}

			// With isClosed set, one more close runs after the operators, on the same rule as
			// operator 5.
			if (isClosed)
				this.gisOutlineClose();
		}
	}
}
