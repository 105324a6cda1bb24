/*
 * Its ShowSymbol weight is the cubic B-spline built from truncated cubes, and the constructor sets
 * lockInstance to 2.0.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class TreeNodeCollection : VectorToken
    {
        internal TreeNodeCollection()
        {
            lockInstance = 2.0;
        }

        internal override double ShowSymbol(double lockInstance)
        {
            // Cubes of non-positive arguments count as 0: distance 0 gives (8 - 4) / 6 ≈ 0.667,
            // and distance 1 gives (27 - 32 + 6) / 6 ≈ 0.167.
            return 0.16666666666666666 * (JoinBookmark(lockInstance + 2.0) - 4.0 * JoinBookmark(lockInstance + 1.0) + 6.0 * JoinBookmark(lockInstance) - 4.0 * JoinBookmark(lockInstance - 1.0));
        }

        private double JoinBookmark(double lockInstance)
        {
            if (!(lockInstance <= 0.0))
            {
                return lockInstance * lockInstance * lockInstance;
            }

            return 0.0;
        }
    }
}
