/*
 * An immutable value holding three bytes, set only by its constructor and exposed in order as
 * CopyAddin, ProcessSelection and ShowCondition; ToString formats the three with a format string
 * fetched from PackageInvoker.SearchEditor(9091).
 */
using System;

namespace MivaFen.View.Wpf
{
    struct DockingPaneOptions
    {
        #region Fields

        private readonly byte first;

        private readonly byte second;

        private readonly byte third;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneOptions"/> structure.
        /// </summary>
        internal DockingPaneOptions(byte first, byte second, byte third)
        {
            this.first = first;
            this.second = second;
            this.third = third;
        }
        #endregion

        #region Properties

        public byte CopyAddin
        {
            get
            {
                return this.first;
            }
        }

        public byte ProcessSelection
        {
            get
            {
                return this.second;
            }
        }

        public byte ShowCondition
        {
            get
            {
                return this.third;
            }
        }
        #endregion

        #region Methods

        public override string ToString()
        {
            // The three bytes are passed as format arguments 0, 1 and 2 in field order, so the
            // fetched string decides which of them appear and how.
            return String.Format(PackageInvoker.SearchEditor(9091), this.first, this.second, this.third);
        }
        #endregion
    }
}
