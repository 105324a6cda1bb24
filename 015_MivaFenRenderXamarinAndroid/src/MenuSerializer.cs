/*
 * Builds a fixed path from a rectangle array read as [x1, y1, x2, y2], with eight coordinates for
 * its four corners and five operator codes.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class MenuSerializer : MivaFen.Rendering.Core.ExtensibleGraphicPath
    {
        #region Constructors
         
        internal MenuSerializer(double[] rectangle)
            : base(8)
        {
            // Example: {0, 0, 10, 5} yields corners (0,0), (10,0), (10,5), (0,5) in that order.
            // rectangle needs at least four entries.
            points[0] = rectangle[0];
            points[1] = rectangle[1];
            points[2] = rectangle[2];
            points[3] = rectangle[1];
            points[4] = rectangle[2];
            points[5] = rectangle[3];
            points[6] = rectangle[0];
            points[7] = rectangle[3];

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

        #endregion
         
        #region Methods
         
        internal override void ConnectStub() { }    // nothing to do

        #endregion
    }
}
