/*
 * Holds an integer, a CommandContext and a flag behind plain get/set properties with no checks or
 * side effects.
 */
namespace MivaFen.Uwp
{
    internal class ConnectionStack
    {
        private int intValue;

        private CommandContext commandContext;

        private bool boolValue;

        /// <summary>
        /// A new instance starts with 0, null and false until callers assign the properties.
        /// </summary>
        public ConnectionStack()
        {
        }

        internal int NavigateMethod
        {
            get
            {
                return this.intValue;
            }

            set
            {
                this.intValue = value;
            }
        }

        internal CommandContext PrintStore
        {
            get
            {
                return this.commandContext;
            }

            set
            {
                this.commandContext = value;
            }
        }

        internal bool ReplaceProject
        {
            get
            {
                return this.boolValue;
            }

            set
            {
                this.boolValue = value;
            }
        }
    }
}
