#if WINDOWS_UWP
namespace MivaFen.Render.Uwp
#elif PDF_RENDER_WPF
namespace SeldaZo
#else
namespace MivaFen.Render.Desktop
#endif
{
    internal class FileCollection
    {
        private double URX;
        private double URY;
        internal FileCollection()
        {
        }



        internal FileCollection(double urx, double ury)
        {
            this.URX = urx;
            this.URY = ury;
        }



        internal double IncreaseFunction
        {
            set { URX = value; }
            get { return URX; }
        }

        internal double DisconnectProject
        {
            set { URY = value; }
            get { return URY; }
        }
    }



}
