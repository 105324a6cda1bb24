/*
 * Cubic B-spline kernel: PrintGroup(0) is 4/6, PrintGroup(±1) is 1/6, and the value is 0 once |x|
 * reaches 2.
 */
namespace MivaFen.Render.Mono
{
    internal class RegistryList : SymbolProvider
    {
        internal RegistryList()
        {
            parentUserData = 2;
        }

        internal override double PrintGroup(double x)
        {
            return 1.0/6.0*(cube(x + 2) - 4*cube(x + 1) + 6*cube(x) - 4*cube(x - 1));
        }

        private double cube(double x)
        {
            if (x <= 0) return 0.0;
            return x*x*x;
        }
    }
}
