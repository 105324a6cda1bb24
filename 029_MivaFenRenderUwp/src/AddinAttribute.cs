/*
 * Holds two doubles: the constructor with arguments stores f and l, DeleteSelection reads and
 * writes the first and SaveBuilder the second, and both start at 0 otherwise.
 */
namespace MivaFen.Render.Uwp
{
    internal class AddinAttribute
    {
        private double ff;
        private double ll;

        internal AddinAttribute()
        {
        }

        internal AddinAttribute(double f, double l)
        {
            this.ff = f;
            this.ll = l;
        }

        internal double DeleteSelection
        {
            get { return ff; }
            set { ff = value; }
        }

        internal double SaveBuilder
        {
            get { return ll; }
            set { ll = value; }
        }
    }
}
