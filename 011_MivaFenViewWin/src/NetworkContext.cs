/*
 * Holds a FunctionSet source fixed at construction and a freely settable object exposed as
 * AddOutline; AspectFactory and its subclasses build on it.
 */
namespace MivaFen.View.Win
{
    class NetworkContext
    {
        internal NetworkContext(FunctionSet source)
        {
            this.source = source;
        }

        internal FunctionSet LoadRegistry
        {
            get { return source; }
        }


        internal object AddOutline
        {
            get { return sender; }
            set { sender = value; }
        }

        protected FunctionSet source;
        protected object sender;
    }
}
