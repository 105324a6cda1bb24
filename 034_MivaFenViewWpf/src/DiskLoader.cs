/*
 * Holds three bytes as an immutable value: the constructor stores them in order, each property
 * returns one of them unchanged, and ToString hands all three to a format string fetched at run
 * time.
 */
namespace MivaFen.View.Wpf
{
    using System;

    internal struct DiskLoader
    {
		private readonly byte first;
		private readonly byte second;
		private readonly byte third;

        internal DiskLoader(byte first, byte second, byte third)
        {
			this.first = first;
			this.second = second;
			this.third = third;
        }

        public byte PublishStub
        {
            get
            {
                return this.first;
            }
        }

        public byte NavigateServer
        {
            get
            {
                return this.second;
            }
        }

        public byte CheckProcess
        {
            get
            {
                return this.third;
            }
        }

        /// <summary>
        /// The three bytes fill format placeholders 0, 1 and 2 in constructor order.
        /// </summary>
        public override string ToString()
        {
            return String.Format(EmulatorDesigner.DisconnectOutline(7778), this.first, this.second, this.third);
        }
    }
}
