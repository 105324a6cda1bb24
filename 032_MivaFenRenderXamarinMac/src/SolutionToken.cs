/*
 * Declares virtual hooks with empty bodies for subclasses to override; AddPackage leaves its ref
 * arguments as they were and returns 0.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
        internal class SolutionToken
        {
                // Summary:
                //     Initializes a new instance of the SolutionToken class.
                public SolutionToken()
                {
                }

                internal virtual void AddDockingPane(double x, double y, int flags)
                {
                }

                internal virtual void ListVector(int vector)
                {
                }

                internal virtual int AddPackage(ref double userX, ref double userY)
                {
                        return 0;
                }

                internal virtual void SplitToolbar()
                {
                }
        }
}
