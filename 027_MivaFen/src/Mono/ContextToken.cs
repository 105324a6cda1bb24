/*
 * Reads the table's leading 16-bit value without consuming it, then hands the stream, still at the
 * table start, to one of two parsers chosen by that value. The object built keeps a
 * ConditionResolver, and both the selection test and the index lookup here pass straight through
 * to it.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

#pragma warning disable
namespace MivaFen.Mono
{
    internal class ContextToken : Client
    {
        protected ushort dataCache;
        protected short addressPosition;
        protected short lastName;
        protected ConditionResolver currentFont;

        public ContextToken()
        {
        }

        internal ushort ListToolbox
        {
            get
            {
                return dataCache;
            }
            set
            {
                dataCache = value;
            }
        }

        internal static ContextToken RebuildGroup(Stream wrapper)
        {
            long
                pathResult = wrapper.Position;

            ContextToken
                listEntry = null;

            bool
                menuCollection = true;

            ushort
                bitLenght = OtfTable.AddContext(wrapper, ref menuCollection);

            if (menuCollection)
            {
                // Steps back over the two bytes just read, so the chosen parser starts at the
                // table's first byte and reads that value again itself.
                wrapper.Seek(-2L, SeekOrigin.Current);

                // A value other than 1 or 2, or a failed read, leaves listEntry null, and the
                // caller gets null.
                switch (bitLenght)
                {
                    case 1:
                        listEntry = TreeNodeQueue.ExtractWindow(wrapper);
                        break;
                    case 2:
                        listEntry = MethodInvoker.CloseFunction(wrapper);
                        break;
                }
            }

            return listEntry;
        }

        internal override bool TestSelection(int wrapper)
        {

            // currentFont must be set before this is called; there is no null check.
            return currentFont.TestSelection(wrapper);

        }

        internal int CloneContext(int wrapper)
        {
            return currentFont.BuildReference(wrapper);
        }
    }
}
