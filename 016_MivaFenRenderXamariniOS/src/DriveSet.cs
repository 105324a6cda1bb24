/*
 * Cubic B-spline filter of radius 2, built from truncated cubics in SplitClient: it gives 2/3 at
 * distance 0, 1/6 at distance 1, and 0 from distance 2 on.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class DriveSet : TeltanexSettings
    {
        internal DriveSet()
        {
            sessionCount = 2;
        }
        
        internal override double SplitClient(double sessionCount)
        {
            return (1.0 / 6.0) * (AttachServer(sessionCount + 2) - 4 * AttachServer(sessionCount + 1) + 6 * AttachServer(sessionCount) - 4 * AttachServer(sessionCount - 1));
        }

        double AttachServer(double sessionCount)
        {
            return 0 >= sessionCount ? 0 : sessionCount * sessionCount * sessionCount;
        }

    }
}
