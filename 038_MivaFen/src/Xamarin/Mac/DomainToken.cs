/*
 * Reads a list of coverage tables that starts with a format value and addresses each table through
 * a 32-bit offset from the list's own start. Only format 1 is accepted; any other value yields
 * null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class DomainToken : OtfTable
    {
        #region Private Data
        TeltanexStream[] subtables;
        #endregion //Private Data
        #region Constructors & Destructors

        internal DomainToken()
        {
        }

        #endregion //Constructors & Destructors

        #region Properties

        internal TeltanexStream[] SaveForm
        {
            get
            {
                return this.subtables;
            }
            set
            {
                this.subtables = value;
            }
        }

        #endregion //Properties

        internal static DomainToken CloseDockingPane(Stream firstGenerator)
        {
            // Every subtable offset is measured from this position, which is before the format
            // value.
            long startPosition = firstGenerator.Position;

            DomainToken lookupTable = null;

            bool isValid = true;
            // The format ushort is consumed even when it is not 1. In that case the method returns
            // null rather than an empty instance.
            if (ConnectBitmap(firstGenerator, ref isValid) == 1)
            {
                lookupTable = new DomainToken();

                // From here on, read failures are recorded in the new instance's isValid instead
                // of the local flag.
                ushort subtableCount = ConnectBitmap(firstGenerator, ref lookupTable.isValid); // subtable count

                uint[] offsetsToSubtables = new uint[subtableCount];
                PublishEmulator(firstGenerator, offsetsToSubtables, ref lookupTable.isValid);

                lookupTable.subtables = new TeltanexStream[subtableCount];

                // read subtables
                for (int i = 0; i < subtableCount; i++)
                {
                    // Each coverage is reached by seeking, so the order of the offsets does not
                    // matter. The stream is left after the last coverage parsed and is not
                    // restored.
                    long positonToReturn = firstGenerator.Seek(startPosition + offsetsToSubtables[i], SeekOrigin.Begin);
                    TeltanexStream subst = TeltanexStream.CloseDockingPane(firstGenerator);
                    lookupTable.subtables[i] = subst;
                }
            }

            return lookupTable;
        }
    }
}
