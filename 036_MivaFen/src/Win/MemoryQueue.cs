/*
 * Reads one entry made of an optional leading ushort and up to two PageSerializer items. All of
 * them are read one after another from the current position, with no seeking. The caller decides
 * which parts are present: RegistryInfo passes true and its two signed header values, so a zero
 * value leaves out the matching item and its property stays null.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class MemoryQueue : OtfTable
    {
        #region Private Instance Fields
        private ushort activeLog;
        private PageSerializer childAddress;
        private PageSerializer userDataID;
        #endregion Private Instance Fields
 
        #region Constructors
        public MemoryQueue()
        {
        }
        #endregion Constructors

        #region Internal Instance Properties
        internal ushort CloseAssistant
        {
            get { return this.activeLog; }
        }

        internal PageSerializer InsertAssembly
        {
            get { return this.childAddress; }
        }

        internal PageSerializer SortOutline
        {
            get { return this.userDataID; }
        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        /// <summary>
        /// When wrapperSet is false, CloseAssistant stays 0. queryID and containerHeader go to
        /// ConnectFunction as its second argument, and their order matters because each read
        /// advances the stream.
        /// </summary>
        internal static MemoryQueue EnableConfig(Stream reasonSet, bool wrapperSet, short queryID, short containerHeader)
        {
            MemoryQueue ruleTable = new MemoryQueue();


            if (wrapperSet)
            {
                ruleTable.activeLog = OtfTable.SortAspect(reasonSet, ref ruleTable.isValid);
            }

            if (queryID != 0)
            {
                ruleTable.childAddress = PageSerializer.ConnectFunction(reasonSet, queryID);
            }

            if (containerHeader != 0)
            {
                ruleTable.userDataID = PageSerializer.ConnectFunction(reasonSet, containerHeader);
            }

            return ruleTable;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods
    }
}
