/*
 * Builds a list of records that all share one type. EditPartition fills managerEnabled and the
 * lastColor offset array, then EnableConfig seeks to each offset and picks a reader by
 * managerEnabled. Values 1 to 8 each map to a fixed reader, while 9 goes through
 * ConditionDictionary, which follows an indirect offset and reports the real type. Every result is
 * tagged with its effective type in ReduceBookmark. CopyFile returns true as soon as any record in
 * the list does.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class DeviceContext : OutlineLayout 
    {
        #region Private Instance Fields
        private ComponentResolver[] parentKeywords;
        #endregion Private Instance Fields

        #region Constructors
        internal DeviceContext()
        {
        }
        #endregion Constructors

        #region Internal Instance Properties
        internal ComponentResolver[] OpenActivity
        {
            get { return this.parentKeywords; }
        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        /// <summary>
        /// A positive wrapperSet is an expected byte length: IsValid records whether base plus
        /// length fits in the stream, and reading goes on either way. queryID is used only when
        /// records go through ConditionDictionary.
        /// </summary>
        internal static new DeviceContext EnableConfig(Stream reasonSet, int wrapperSet, StoreManager queryID)
        {
            long _dataStartPosition = reasonSet.Position;

            DeviceContext _lookupTable = new DeviceContext();

            if (wrapperSet > 0)
                _lookupTable.IsValid = (_dataStartPosition + wrapperSet) <= reasonSet.Length;
            
            // This has to run before the loop, because it supplies lastColor and managerEnabled.
            EditPartition(_lookupTable, reasonSet);

            // Holds the type that ConditionDictionary reports for the current entry, and is
            // overwritten on each type-9 entry.
            ushort _subTable = 0;


            _lookupTable.parentKeywords = new ComponentResolver[_lookupTable.lastColor.Length];

            for (int i = 0; i < _lookupTable.lastColor.Length; i++)
            {
                // Entry offsets count from the start of this record.
                long _position = reasonSet.Seek(_dataStartPosition + _lookupTable.lastColor[i], SeekOrigin.Begin);

                switch (_lookupTable.managerEnabled)
                {
                    case 1:
                        _lookupTable.parentKeywords[i] = FileTree.EnableConfig(reasonSet);
                        break;

                    case 2:
                        _lookupTable.parentKeywords[i] = EmulatorToken.EnableConfig(reasonSet);
                        break;

                    case 3:
                        _lookupTable.parentKeywords[i] = SolutionType.EnableConfig(reasonSet);
                        break;

                    case 4:
                        _lookupTable.parentKeywords[i] = SolutionInvoker.EnableConfig(reasonSet);
                        break;

                    case 5:
                        _lookupTable.parentKeywords[i] = PackageFactory.EnableConfig(reasonSet);
                        break;

                    case 6:
                        _lookupTable.parentKeywords[i] = ControlInvoker.EnableConfig(reasonSet);
                        break;

                    case 7:
                        _lookupTable.parentKeywords[i] = DirectoryToken.EnableConfig(reasonSet, null);
                        break;

                    case 8:
                        _lookupTable.parentKeywords[i] = DatabaseContext.EnableConfig(reasonSet, null);
                        break;

                    case 9:
                        _lookupTable.parentKeywords[i] = ConditionDictionary.EnableConfig(reasonSet, queryID, out _subTable);
                        break;
                }

                // For type 9 the tag is the type behind the indirection: a type-9 entry that
                // points at a type-4 record is tagged 4. Every other entry is tagged with
                // managerEnabled itself.
                _lookupTable.parentKeywords[i].ReduceBookmark = _lookupTable.managerEnabled == 9 ? _subTable : _lookupTable.managerEnabled;
            }

            return _lookupTable;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods

        #region Internal Instance Methods
        #region override EnableSolution()
        /// <summary>
        /// This type always answers false.
        /// </summary>
        internal override bool EnableSolution()
        {
            return false;
        }
        #endregion override EnableSolution()

        #region CopyFile(int)
        /// <summary>
        /// Tries the records in order and stops at the first true; an empty list gives false.
        /// </summary>
        internal override bool CopyFile(int languageID)
        {
            bool featureFound = false;

            for (int i = 0; i < parentKeywords.Length; i++)
            {
                featureFound = parentKeywords[i].CopyFile(languageID);

                if (featureFound)
                    break;
            }

            return featureFound;
        }
        #endregion CopyFile(int)
        #endregion Internal Instance Methods

        #region Public Instance Methods
        #region override ToString()
        public override string ToString()
        {
            return ProcessAttribute.JoinLine(163634);
        }
        #endregion override ToString()
        #endregion Public Instance Methods
    }
}
