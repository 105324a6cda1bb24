/*
 * Base type for substitution subtables; ReplaceResource carries the lookup type that FunctionQueue
 * assigns after parsing.
 */
namespace MivaFen.Wpf
{
    #pragma warning disable

    internal class DeviceSet : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        #region Private Fields
        private int lookupType;
        #endregion Private Fields

        #region Constructors

        public DeviceSet()
        {
        }

        #endregion Constructors

        #region Internal Properties

        internal int ReplaceResource
        {
            get
            {
                return lookupType;
            }
            set
            {
                lookupType = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// ConnectClient and CloneTextFile throw unless a subclass overrides them.
        /// </summary>
        internal virtual bool ConnectClient()
        {
            throw new System.NotImplementedException();
        }

        internal virtual bool CloneTextFile(int glyph)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Default for subtables that do not override ChangeStream: -1 instead of a glyph.
        /// </summary>
        internal virtual int ChangeStream(int glyph)
        {
            return -1;
        }

        /// <summary>
        /// The default QuoteToolbar returns null rather than the input array.
        /// </summary>
        internal virtual ushort[] QuoteToolbar(params ushort[] glyphs)
        {
            return null;
        }
        #endregion Internal Methods
    }
}
