/*
 * Holds two doubles, blur and dilation; the parameterless constructor leaves both zero.
 */
namespace MivaFen.Render.Uwp
{
    internal class QueueProvider
    {
        private double blur;
        private double dilation;

        internal QueueProvider()
        {
        }

        /// <summary>
        /// distance becomes the value read through EditActivator, and shift the one read through
        /// UncheckProcess.
        /// </summary>
        internal QueueProvider(double distance, double shift)
        {
            blur = distance;
            dilation = shift;
        }

        internal double EditActivator
        {
            get
            {
                return blur;
            }
            set
            {
                blur = value;
            }
        }

        internal double UncheckProcess
        {
            get
            {
                return dilation;
            }
            set
            {
                dilation = value;
            }
        }
    }

}
