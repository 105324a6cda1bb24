/*
 * Base for glyph subtables with default behaviour: ExtractCommand and JoinActivator throw
 * NotSupportedException, CopyNetwork returns -1 and InsertOptions returns null. Callers therefore
 * rely on a subclass overriding the member they use.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class TeltanexStack : OtfTable
    {
        private int _IS_VALID;

        public TeltanexStack()
            : base()
        { }

        internal int Uncheck
        {
            get
            {
                return _IS_VALID;
            }
            set
            {
                _IS_VALID = value;
            }
        }

        internal virtual bool ExtractCommand()
        {
            throw new NotSupportedException();
        }

        internal virtual bool JoinActivator(int glyphIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Here -1 means there is no mapping.
        /// </summary>
        internal virtual int CopyNetwork(int glyphIndex)
        {
            return -1;
        }

        internal virtual ushort[] InsertOptions(params ushort[] glyphs)
        {
            return null;
        }

    }
}
