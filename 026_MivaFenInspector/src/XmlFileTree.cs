/*
 * Keeps a double with method and operation names, and setting Value rewrites column 1 of a bound
 * node. string.Format uses the current culture, so 1.5 may display as 1,5.
 */
namespace MivaFen.Inspector
{
    internal class XmlFileTree : MemoryCollection
    {
        private double value;

        internal XmlFileTree(string method, string operation, double value) : base(method, operation)
        {
            this.value = value;
        }

        internal double Value
        {
            get { return value; }
            set
            {
                this.value = value;

                if (Node != null)
                {
                    Node.SetValue(1, string.Format("{0}", this.value));
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0}", value);
        }
    }
}
