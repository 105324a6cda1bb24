/*
 * Turns a horizontal run of destination pixels into source coordinates with 8 fractional bits.
 * AttachView maps both the run's start and the point step pixels along it through the matrix. It
 * hands both ends of each axis to an AssistantStream. JoinDeployment reads the current values, and
 * SplitDirectory advances them; the samplers call it once per pixel.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ViewCollection
    {
        private const int precision = 8;
        private const int normaliser = 1 << precision;    //256
        private PdfMatrix matrix;
        private AssistantStream xAssistant;
        private AssistantStream yAssistant;
        internal ViewCollection(PdfMatrix m)
        {
            matrix = m;
        }
        private ViewCollection(PdfMatrix m, double nx, double ny, int step) : this(m)
        {
            AttachView(nx, ny, step);
        }
        internal PdfMatrix RebuildPackage
        {
            get
            {
                return matrix;
            }
        }
        internal void AttachView(double x, double y, int step)
        {
            //start
            double resultX = x;
            double resultY = y;
            matrix.TransformPoint(ref resultX, ref resultY);
            // Scaling by 256 and adding 0.5 before the cast rounds positive values to nearest, so
            // 3.25 becomes 832.
            int startX = (int)(resultX * normaliser + 0.5);
            int startY = (int)(resultY * normaliser + 0.5);
            //end
            resultX = x + step;
            resultY = y;
            matrix.TransformPoint(ref resultX, ref resultY);
            int stepX = (int)(resultX * normaliser + 0.5);
            int stepY = (int)(resultY * normaliser + 0.5);

            xAssistant = new AssistantStream(startX, stepX, step);
            yAssistant = new AssistantStream(startY, stepY, step);
        }

        internal void EditPage(double x, double y, int step)
        {
            matrix.TransformPoint(ref x, ref y);
            // Keeps the current value as the new start and replaces only the end point.
            xAssistant = new AssistantStream(xAssistant.SplitDirectory, (int)(x * normaliser + 0.5), step);
            yAssistant = new AssistantStream(yAssistant.SplitDirectory, (int)(y * normaliser + 0.5), step);
        }

        /// <summary>
        /// Changes and returns the same instance, so callers that still hold the old reference see
        /// the advance.
        /// </summary>
        public static ViewCollection SplitDirectory(ViewCollection a)
        {
            a.xAssistant = AssistantStream.JoinDeployment(a.xAssistant);
            a.yAssistant = AssistantStream.JoinDeployment(a.yAssistant);

            return a;
        }
        internal void JoinDeployment(ref int xi, ref int yi)
        {
            xi = xAssistant.SplitDirectory;
            yi = yAssistant.SplitDirectory;
        }
    }
}
