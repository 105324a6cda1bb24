/*
 * Builds a table of size + 1 integers that samples a curve over [0, 1]: a straight line up to
 * breakPoint, then a scaled, offset power curve. Each entry is scaled by scale, rounded to the
 * nearest integer and shifted down by half of scale, so the values center near zero.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DialogService : PackageList
    {
        protected internal DialogService(int size, int scale, double breakPoint, double linearSlope, double powerScale, double exponent, double offset) : base(size + 1, scale)
        {
            int index;
            double step = 1.0 / size;
            // Indices 0 through floor(breakPoint * size) use the line. For example, size 100 and
            // breakPoint 0.25 make indices 0..25 linear and 26..100 follow the power curve.
            int linearEnd = (int)System.Math.Floor(breakPoint * size);
            linearSlope *= scale;
            // (scale + 1) / 2 rounds up. For example, scale 255 gives 128.
            int half = (scale + 1) / 2;
            for (index = 0; index <= linearEnd; index++)
            {
                this.captionList[index] = (int)(System.Math.Floor(linearSlope * (index * step) + 0.5) - half);
            }
            powerScale *= scale;
            offset *= scale;
            for (; index <= size; index++)
            {
                this.captionList[index] = (int)(System.Math.Floor(powerScale * System.Math.Pow(index * step, exponent) - offset + 0.5) - half);
            }
        }
        internal static DialogService SelectProcess(int size, int scale, double breakPoint, double linearSlope, double powerScale, double exponent, double offset)
        {
            return new DialogService(size, scale, breakPoint, linearSlope, powerScale, exponent, offset);
        }
    }
}
