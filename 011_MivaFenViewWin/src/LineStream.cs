/*
 * Base record for token objects: the ConfigToken is fixed at construction and read through
 * CoreConnection, while Sender is a free slot any code may read or replace.
 */
namespace MivaFen.View.Win
{
    internal class LineStream
    {
        protected ConfigToken connection;
        protected object target;
        internal LineStream(ConfigToken connection)
        {
            this.connection = connection;
        }
        internal ConfigToken CoreConnection
        {
            get { return this.connection; }
        }
        internal object Sender
        {
            get { return this.target; }
            set { this.target = value; }
        }
    }
}
