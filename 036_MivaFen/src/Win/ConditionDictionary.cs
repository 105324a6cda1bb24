/*
 * Reads an indirection record made of a format value, a type value and a 32-bit offset, then seeks
 * to base plus offset and dispatches on the type to the reader that DeviceContext also uses for
 * types 1 to 8. The type goes back through queryID so the caller can tag the result with the real
 * type. Type 9 and unknown types return null, so one indirection cannot point at another.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ConditionDictionary : ComponentResolver
    {
        #region Constructors
        public ConditionDictionary()
        {
        }
        #endregion Constructors

        #region Internal Static Methods
        #region EnableConfig
        internal static new ComponentResolver EnableConfig(Stream reasonSet, StoreManager wrapperSet, out ushort queryID)
        {
            long _dataStartPosition = reasonSet.Position;

            bool isValid = true;

            // The format value is read only to move past it; nothing here checks it.
            ushort _formatTag = OtfTable.SortAspect(reasonSet, ref isValid);
           
            queryID = OtfTable.SortAspect(reasonSet, ref isValid);

            uint _offset = OtfTable.TestDeployment(reasonSet, ref isValid);

            // The offset is a uint, so the target can lie further from the base than the 16-bit
            // offsets used elsewhere allow.
            long _position = reasonSet.Seek(_dataStartPosition + _offset, SeekOrigin.Begin);

            switch (queryID)
            {
                case 1: return FileTree.EnableConfig(reasonSet);
                case 2: return EmulatorToken.EnableConfig(reasonSet);
                case 3: return SolutionType.EnableConfig(reasonSet);
                case 4: return SolutionInvoker.EnableConfig(reasonSet);
                case 5: return PackageFactory.EnableConfig(reasonSet);
                case 6: return ControlInvoker.EnableConfig(reasonSet);
                case 7: return DirectoryToken.EnableConfig(reasonSet, null);
                case 8: return DatabaseContext.EnableConfig(reasonSet, null);
                case 9: default: return null;
            }

        }
        #endregion EnableConfig
        #endregion Internal Static Methods

        #region Public Instance Methods
        #region override ToString()
        public override string ToString()
        {
            return ProcessAttribute.JoinLine(163577);
        }
        #endregion override ToString()
        #endregion Public Instance Methods
    }
}
