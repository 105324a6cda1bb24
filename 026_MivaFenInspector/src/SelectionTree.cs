/*
 * Pairs a bool value with method and operation names. Setting Value refreshes column 1 of the
 * bound node, if any, with True or False, the text that bool.ToString gives.
 */
namespace MivaFen.Inspector
{
    internal class SelectionTree : MemoryCollection
    {
        private bool value;

        internal SelectionTree(string method, string operation, bool value) : base(method, operation)
        {
            this.value = value;
        }

        internal bool Value
        {
            get { return value; }
            set
            {
                this.value = value;

                if (Node != null)
                {
                    Node.SetValue(1, value.ToString());
                }
            }
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
