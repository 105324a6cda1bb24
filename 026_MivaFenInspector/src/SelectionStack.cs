/*
 * Holds an ActionEventArgs value next to the inherited method and operation names. Assigning Value
 * stores it and, once a tree node is bound, writes its ToString text into that node's column 1.
 */
namespace MivaFen.Inspector
{
    internal class SelectionStack : MemoryCollection
    {
        private ActionEventArgs value;

        internal SelectionStack(string method, string operation, ActionEventArgs value) : base(method, operation)
        {
            this.value = value;
        }

        internal ActionEventArgs Value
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
