/*
 * Holds an OptionsConverter value next to the inherited method and operation names. Setting Value
 * also rewrites column 1 of the bound tree node, if there is one. A null value displays as an
 * empty string.
 */
namespace MivaFen.Inspector
{
    internal class BuilderSettings : MemoryCollection
    {
        private OptionsConverter value;

        internal BuilderSettings(string method, string operation, OptionsConverter value) : base(method, operation)
        {
            this.value = value;
        }

        internal OptionsConverter Value
        {
            get { return value; }
            set
            {
                this.value = value;

                if (Node != null)
                {
                    Node.SetValue(1, ToString());
                }
            }
        }

        public override string ToString()
        {
            return value != null ? value.ToString() : "";
        }
    }
}
