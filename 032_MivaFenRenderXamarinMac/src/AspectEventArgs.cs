/*
 * Base type whose virtual hooks do nothing by default: ProcessMemory returns 0 and leaves both ref
 * arguments unchanged, and SelectPage ignores its argument.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class AspectEventArgs
    {
        /// <summary>
        /// creates the instance.
        /// </summary>
        public AspectEventArgs()
        {

        }

        internal virtual int ProcessMemory(ref double dataAvailable, ref double wrapperEnabled)
        {
            return 0;
        }

        internal virtual void SelectPage(int dataAvailable)
        {

        }
    }
}
