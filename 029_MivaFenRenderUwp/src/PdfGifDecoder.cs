namespace MivaFen.Render.Uwp
{
    internal class MenuService
    {
        protected double activeCategory;
        internal double IncreaseFunction => activeCategory;

        internal virtual double LoadDrive(double x)
        {
            return x;
        }
    }


    internal class PackageSite : MenuService
    {
        internal PackageSite()
        {
            activeCategory = 1.0;
        }

        internal override double LoadDrive(double x)
        {
            return 1.0 - x;
        }
    }


    internal class LineType : MenuService
    {
        internal LineType()
        {
            activeCategory = 2.0;
        }

        internal override double LoadDrive(double x)
        {
            return (double)1 / (double)6 * (DisconnectProject(x + 2) - 4 * DisconnectProject(x + 1) + 6 * DisconnectProject(x) - 4 * DisconnectProject(x - 1));
        }

        private double DisconnectProject(double x)
        {
            return (x <= 0) ? (0) : (x * x * x);
        }

    }
}
