/*
 * Builds a closed rectangle path from a box given as x1, y1, x2, y2. It stores four corners in the
 * order (x1,y1), (x2,y1), (x2,y2), (x1,y2), traced by one MoveTo, three LineTo and a CloseSubpath;
 * JoinIcon does nothing.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	class ActionDesigner : ExtensibleGraphicPath
	{
		internal ActionDesigner(double[] bbox) : base(8)
		{
			this.points[0] = bbox[0];
			this.points[1] = bbox[1];

			this.points[2] = bbox[2];
			this.points[3] = bbox[1];

			this.points[4] = bbox[2];
			this.points[5] = bbox[3];

			this.points[6] = bbox[0];
			this.points[7] = bbox[3];

			// Eight coordinates make four corners; five operators follow, because CloseSubpath
			// takes no point of its own.
			this.pointsCount = this.points.Length;
			this.pointsStart = 0;

			this.operators[0] = (int)PathOperation.MoveTo;
			this.operators[1] = (int)PathOperation.LineTo;
			this.operators[2] = (int)PathOperation.LineTo;
			this.operators[3] = (int)PathOperation.LineTo;
			this.operators[4] = (int)PathOperation.CloseSubpath;
			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}

		internal override void JoinIcon()
		{
		}
	}
}
