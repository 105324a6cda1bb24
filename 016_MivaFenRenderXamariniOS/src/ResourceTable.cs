/*
 * Builds a four-corner rectangular path from a bounds array, and its PrintXmlFile override does
 * nothing.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ResourceTable : ExtensibleGraphicPath
    {
        
        internal ResourceTable(double[] bounds) : base(8)
        {
            // bounds is read as x1, y1, x2, y2, which gives the corners (x1,y1), (x2,y1), (x2,y2),
            // (x1,y2) in that order. The array needs at least four elements.
            this.points[0] = bounds[0];
            this.points[1] = bounds[1];
            this.points[2] = bounds[2];
            this.points[3] = bounds[1];
            this.points[4] = bounds[2];
            this.points[5] = bounds[3];
            this.points[6] = bounds[0];
            this.points[7] = bounds[3];
            base.pointsCount = this.points.Length;
            base.pointsStart = 0;
            // The operator codes 0, 1, 1, 1, 5 follow the four points, and both the point and
            // operator counts start at index 0.
            this.operators[0] = 0;
            this.operators[1] = 1;
            this.operators[2] = 1;
            this.operators[3] = 1;
            this.operators[4] = 5;
            base.operatorsCount = 5;
            base.operatorsStart = 0;
        }
        
        internal override void PrintXmlFile()
        {
        }
    }
}
