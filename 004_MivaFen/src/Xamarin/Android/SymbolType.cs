/*
 * Two numeric helpers: rounded multiplication of byte-range values divided by 255, and linear
 * interpolation between two points.
 */
namespace MivaFen.Xamarin.Android
{
    class SymbolType
    {
        internal static int UpdateTemplate(int first, int second)
        {
            int number = first*second +128;
            // Adding the high byte back before the shift divides by 255 with rounding, e.g.
            // 255*255+128 is 65153, plus 254 gives 65407, which shifts to 255.
            number = number + (number>>8);
            return number >>8;
        }

        // Linear interpolation
        internal static double DeployConfig(double x, double x0, double x1, double y0, double y1 )
        {
            // Equal x endpoints would divide by zero, so y0 is returned instead.
            if (x0 == x1 ){
                return y0;
            }

            if (y0 == y1) {
                return y0;
            }
            return (y0 + ((x - x0) * (y1 - y0)) / (x1 - x0));
        }

    }
}
