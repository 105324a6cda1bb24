/*
 * Builds a four-corner path from p[0..3], storing the corners (p[0],p[1]), (p[2],p[1]),
 * (p[2],p[3]) and (p[0],p[3]) in that order, with five operator codes that start at index 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class AspectInvoker : MivaFen.Rendering.Core.ExtensibleGraphicPath
    {
        internal AspectInvoker(
            double[] p) : base(8)
        {
            // p needs at least four entries, because indices 0 to 3 are read directly and never
            // bounds-checked.
            points[0] = p[0];
            points[1] = p[1];
            points[2] = p[2];
            points[3] = p[1];
            
            points[4] = p[2];
            points[5] = p[3];
            points[6] = p[0];
            points[7] = p[3];

            pointsCount = points.Length;
            pointsStart = 0;

            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;
            operatorsCount = 5;
            operatorsStart = 0;
        }



        internal override void SaveReference()
        {

        }
    }
}
