using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Flattens one cubic Bézier into pooled points, read back in curve order through vxPopVertex
    /// or vxSetPopVertex.
    /// </summary>
    internal class DriveTable
    {
		/// <summary>
		/// Cross products at or below this count as a control point lying on the chord.
		/// </summary>
		private const double ScalingError = 1E-30f;

		private double _hlvInitialError;
		private double _hlvMaximalError;
		private int _numberOfPadVertices;
		private List<PointNode> _sqnGlobalPathList;
		private PointNodePool _pickPool;

		internal DriveTable(double sourceWidth,
						   double sourceHeight,
						   double destinationWidth,
						   double destinationHeight,
						   double ida,
						   double idb,
						   double idc,
						   double idd,
						   double hlvInitialError,
						   PointNodePool pickPool)
		{
			_sqnGlobalPathList = new List<PointNode>();
		}

		internal void VxgInitializePath()
		{
			_sqnGlobalPathList.Clear();
			_numberOfPadVertices = 0;
		}

		internal void VxgSetParameters(double sourceWidth,
									  double sourceHeight,
									  double destinationWidth,
									  double destinationHeight,
									  double ida,
									  double idb,
									  double idc,
									  double idd,
									  double hlvInitialError,
									  PointNodePool hipPool)
		{
			this._pickPool = hipPool;
			_sqnGlobalPathList.Clear();

			// Fixed tolerances. 0.25 caps the squared distance of a control point from the chord,
			// which means 0.5 units. 4.0 caps the collinear case.
			_hlvInitialError = 0.25;
			_hlvMaximalError = 4.0;

			// All eight coordinates are multiplied by hlvInitialError. The fixed tolerances then
			// act in that scaled space, so a larger factor yields more, shorter segments.
			hlvTransformPoint(sourceWidth * hlvInitialError,
							  sourceHeight * hlvInitialError,
						      destinationWidth * hlvInitialError,
						      destinationHeight * hlvInitialError,
						      ida * hlvInitialError,
						      idb * hlvInitialError,
							  idc * hlvInitialError,
							  idd * hlvInitialError);

			// Points are divided back to input scale for any factor but 0.
			if (hlvInitialError != 0.0f)
			{
				int sqnIndex = 0;

				while (sqnIndex < _sqnGlobalPathList.Count)
				{
					_sqnGlobalPathList[sqnIndex].x1 = _sqnGlobalPathList[sqnIndex].x1 / hlvInitialError;
					_sqnGlobalPathList[sqnIndex].y1 = _sqnGlobalPathList[sqnIndex].y1 / hlvInitialError;
					sqnIndex++;
				}
			}
			this._numberOfPadVertices = 0;
		}

		internal void vxReplaceVertexArray()
		{
			_numberOfPadVertices = 0;
		}

		internal int vxPopVertex(ref double sourceWidth,
								ref double sourceHeight)
		{
			// Returns 0 once every point is read, 1 for the first point and 2 for later ones.
			if (_numberOfPadVertices >= _sqnGlobalPathList.Count)
				return 0;
			PointNode localPathItem = _sqnGlobalPathList[_numberOfPadVertices++];
			sourceWidth = localPathItem.x1;
			sourceHeight = localPathItem.y1;
			if (_numberOfPadVertices == 1)
				return 1;
			return 2;
		}

		/// <summary>
		/// Also returns the stored flag: 0 at both curve ends, 128 for interior points.
		/// </summary>
		internal int vxSetPopVertex(ref double sourceWidth,
									ref double sourceHeight,
									ref int sized)
		{
			if (_numberOfPadVertices >= _sqnGlobalPathList.Count)
				return 0;
			PointNode localPathItem = _sqnGlobalPathList[_numberOfPadVertices++];
			sourceWidth = localPathItem.x1;
			sourceHeight = localPathItem.y1;
			sized = localPathItem.operatorFlag;
			if (_numberOfPadVertices == 1)
				return 1;
			return 2;
		}

		internal int vxPopPathInformation()
		{
			return _sqnGlobalPathList.Count;
		}

		internal void hlvTransformPoint(double sourceWidth,
									   double sourceHeight,
									   double destinationWidth,
									   double destenationHeight,
									   double ida,
									   double idb,
									   double idc,
									   double idd)
		{
			_sqnGlobalPathList.Add(_pickPool.Acquire(sourceWidth, sourceHeight, 0));

			hlvTransformPoint(sourceWidth,
							  sourceHeight,
							  destinationWidth,
							  destenationHeight,
							  ida,
							  idb,
							  idc,
							  idd,
							  0);

			_sqnGlobalPathList.Add(_pickPool.Acquire(idc,
																 idd,
																 0));
		}

		internal void hlvTransformPoint(double sourceWidth,
									   double sourceHeight,
									   double destinationWidth,
									   double destenationHeight,
									   double ida,
									   double idb,
									   double idc,
									   double idd,
									   int depth)
		{
			// A piece reached at depth 13 adds no point, so recursion stops even if the tolerance
			// is never met.
			if (depth > 12)
				return;

			// This is a de Casteljau split at t = 0.5, and hlvAdd is the point on the curve. For
			// example, (0,0), (0,4), (4,4), (4,0) gives (2,3).
			double hlvDestination = (sourceWidth + destinationWidth) / 2.0;
			double hlvDestinationC = (sourceHeight + destenationHeight) / 2.0;
			double hlvSource = (destinationWidth + ida) / 2.0;
			double hlvSourceC = (destenationHeight + idb) / 2.0;
			double hlvRecipient = (ida + idc) / 2.0;
			double hlvRecipientC = (idb + idd) / 2.0;
			double hlvPushingDown = (hlvDestination + hlvSource) / 2.0;
			double hlvPushingDownC = (hlvDestinationC + hlvSourceC) / 2.0;
			double hlvFrame = (hlvSource + hlvRecipient) / 2.0;
			double hlvFrameC = (hlvSourceC + hlvRecipientC) / 2.0;
			double hlvAdd = (hlvPushingDown + hlvFrame) / 2.0;
			double hlvAddC = (hlvPushingDownC + hlvFrameC) / 2.0;

			double dx = idc - sourceWidth;
			double dy = idd - sourceHeight;

			// Cross products with the chord start-end. d3 is for the first control point and d2
			// for the second. Each equals that point's distance from the chord times the chord
			// length.
			double d3 = Math.Abs((destinationWidth - idc) * dy - (destenationHeight - idd) * dx);
			double d2 = Math.Abs((ida - idc) * dy - (idb - idd) * dx);

			switch ((d3 > ScalingError ? 2 : 0) + (d2 > ScalingError ? 1 : 0))
			{
				case 0:
					// Sum of second differences. It is 0 when the control points are evenly spaced
					// along a line.
					double hlvAddD = Math.Abs(sourceWidth + ida - destinationWidth - destinationWidth) +
					  Math.Abs(sourceHeight + idb - destenationHeight - destenationHeight) +
					  Math.Abs(destinationWidth + idc - ida - ida) +
					  Math.Abs(destenationHeight + idd - idb - idb);

					if (hlvAddD <= _hlvMaximalError)
					{
						_sqnGlobalPathList.Add(_pickPool.Acquire(hlvAdd, hlvAddC, 128));
						return;
					}

					break;

				case 1:
					// This holds when the control point lies within 0.5 of the chord. The midpoint
					// of the two control points is stored, not the curve point.
					if (d2 * d2 <= _hlvInitialError * (dx * dx + dy * dy))
					{
						_sqnGlobalPathList.Add(_pickPool.Acquire(hlvSource, hlvSourceC, 128));
						return;
					}

					break;

				case 2:
					if (d3 * d3 <= _hlvInitialError * (dx * dx + dy * dy))
					{
						_sqnGlobalPathList.Add(_pickPool.Acquire(hlvSource, hlvSourceC, 128));
						return;
					}

					break;

				case 3:
					if ((d3 + d2) * (d3 + d2) <= _hlvInitialError * (dx * dx + dy * dy))
					{
						_sqnGlobalPathList.Add(_pickPool.Acquire(hlvSource, hlvSourceC, 128));
						return;
					}

					break;
			}

			// The first half is flattened before the second so points stay in order along the
			// curve.
			hlvTransformPoint(sourceWidth, sourceHeight, hlvDestination, hlvDestinationC, hlvPushingDown, hlvPushingDownC, hlvAdd,
				hlvAddC, depth + 1);

			hlvTransformPoint(hlvAdd, hlvAddC, hlvFrame, hlvFrameC, hlvRecipient, hlvRecipientC, idc, idd,
				depth + 1);
		}
	}
}
