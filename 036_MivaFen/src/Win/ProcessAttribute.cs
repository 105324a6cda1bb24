/*
 * Base handler whose two checks both return false, so a subclass that overrides only one still
 * answers false to the other.
 */
namespace MivaFen.Win
{
    internal class ProcessAttribute : IconProvider
    {
        public ProcessAttribute()
        {
        }

        public virtual bool SelectSolution(ResourceResolver loader)
        {
            return false;
        }

        public virtual bool DisconnectMemory(CommandAttribute loader)
        {
            return false;
        }
    }
}
