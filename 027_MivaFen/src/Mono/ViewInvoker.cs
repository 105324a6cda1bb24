/*
 * Holds a SelectionEditor in a protected field and exposes it through a getter without a setter.
 */
namespace MivaFen.Mono
{
    internal class ViewInvoker
    {
        protected SelectionEditor generatorHandle;

        public ViewInvoker()
        {
        }

        internal SelectionEditor SearchTemplate
        {
            get
            {
                return this.generatorHandle;
            }
        }
    }
}
