/*
 * Base for the page steps; it keeps the title passed by each subclass and returns it from
 * ToString.
 */
namespace MivaFen.Inspector
{
    internal class PageStack : PageEventArgs
    {
        protected string managerInitialized;
        internal PageStack(string title)
        {
            managerInitialized = title;
        }
        public override string ToString()
        {
            return managerInitialized;
        }
    }
}
