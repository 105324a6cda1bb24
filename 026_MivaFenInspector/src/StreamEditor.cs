/*
 * Keeps an enum value with method and operation names and copies it into column 1 of a bound node
 * when Value is set. The text is Enum.ToString: the member name, or the number if no member
 * matches.
 */
namespace MivaFen.Inspector
{
    internal class StreamEditor : MemoryCollection
    {
        private System.Enum value;

        internal StreamEditor(string method, string operation, System.Enum value) : base(method, operation)
        {
            this.value = value;
        }

        internal System.Enum Value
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
