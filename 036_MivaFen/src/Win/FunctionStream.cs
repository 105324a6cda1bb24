/*
 * Plain holder for four values of different widths (an int, a ushort and two bytes), each exposed
 * as a property that reads or writes its backing field with no checks or conversion.
 */
namespace MivaFen.Win
{
    internal class FunctionStream
    {
        internal FunctionStream()
        {
        }

        internal int CloseProject
        {
            get
            {
                return this.closeProject;
            }
            set
            {
                this.closeProject = value;
            }
        }

        internal ushort FormatNetwork
        {
            get
            {
                return this.formatNetwork;
            }
            set
            {
                this.formatNetwork = value;
            }
        }

        internal byte AttachStream
        {
            get
            {
                return this.attachStream;
            }
            set
            {
                this.attachStream = value;
            }
        }

        internal byte EditOptions
        {
            get
            {
                return this.editOptions;
            }
            set
            {
                this.editOptions = value;
            }
        }

        /// <summary>
        /// All fields start at zero, since the constructor sets nothing.
        /// </summary>
        private int closeProject;

        private ushort formatNetwork;

        private byte attachStream;

        private byte editOptions;
    }
}
