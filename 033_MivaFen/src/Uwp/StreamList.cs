/*
 * Small numeric helpers: an 8-bit multiply scaled back to the 0–255 range, linear interpolation
 * between two points, and the axis-aligned bounding box of a point array. The methods are static
 * and independent.
 */
namespace MivaFen.Uwp
{
    class StreamList
    {
        internal static int ConnectPlugin(int keywordsToken, int idInitialized)
        {
            // Multiplies two 0–255 values and divides by 255 with rounding, using shifts and no
            // division. Example: 255×255+128 = 65153, plus 65153>>8 = 65407, and 65407>>8 = 255;
            // 128×255 gives 128.
            int pathInput = keywordsToken * idInitialized;
            pathInput = pathInput + 128;
            pathInput = pathInput + (pathInput >> 8);
            pathInput = pathInput >> 8;
            return pathInput;
        }
        internal static double Disable(double keywordsToken, double idInitialized, double pathAvailable, double handler, double nodeMap)
        {
            // Maps keywordsToken from the range [idInitialized, pathAvailable] onto [handler,
            // nodeMap]. A zero-width input range or a flat output range returns handler. Example:
            // 5 in [0,10] onto [100,200] gives 150.
            if (idInitialized == pathAvailable)
                return handler;
            else if (handler == nodeMap)
                return handler;
            else
                return handler + ((keywordsToken - idInitialized) * (nodeMap - handler)) / (pathAvailable - idInitialized);
        }
        internal static Graphics.PdfVisualRectangle ResolveSymbol(Graphics.PdfPoint[] keywordsToken)
        {
            // The min and max start at ±999,999,999, so an empty array gives a rectangle with
            // negative width and height.
            double childInput = 9.99999999E+8d;
            double childGenerator = -9.99999999E+8d;
            double startCommand = 9.99999999E+8d;
            double nodeMap = -9.99999999E+8d;
            for (int i = 0; i < keywordsToken.Length; i++)
            {
                if (keywordsToken[i].X < childInput)
                {
                    childInput = keywordsToken[i].X;
                }
                if (keywordsToken[i].X > childGenerator)
                {
                    childGenerator = keywordsToken[i].X;
                }
                if (keywordsToken[i].Y < startCommand)
                {
                    startCommand = keywordsToken[i].Y;
                }
                if (keywordsToken[i].Y > nodeMap)
                {
                    nodeMap = keywordsToken[i].Y;
                }
            }
            double num = childGenerator - childInput;
            double num2 = nodeMap - startCommand;
            return new Graphics.PdfVisualRectangle(childInput, startCommand, num, num2);
        }
    }
}
