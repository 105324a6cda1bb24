/*
 * Base class of no-op virtual hooks. Its ResolveAspect returns 0 and leaves both ref arguments
 * unchanged.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ProjectResolver
    {
        public ProjectResolver()
        {
        }

        internal virtual void ReduceResource(double ACos, double ASin, int ANewLength)
        {
        }

        internal virtual void Enable(int ANewLength)
        {
        }

        internal virtual int ResolveAspect(ref double AI, ref double AJ)
        {
            return 0;
        }

        internal virtual void AttachConfig()
        {
        }
    }
}
