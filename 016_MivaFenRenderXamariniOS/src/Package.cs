/*
 * A point with a direction flag and a next link, forming ClientSite's reusable node chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class Package : ToolboxFactory
    {
        internal int dirFlag;
        internal Package next;

        internal Package(double ix,
                      double iy, int dir)
            : base(ix, iy)
        {
            this.dirFlag = dir;
        }
    }
}
