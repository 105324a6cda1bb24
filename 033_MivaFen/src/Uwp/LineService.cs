/*
 * Holds one shared lookup table of PaneCollection triples together with the PaneCollection type
 * itself. LineService instances carry no state of their own. The table has seven rows of six
 * entries. Each entry holds two bytes and a short that are set in its constructor and exposed only
 * through getters.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class LineService
    {
        #region Constructors

        public LineService()
        {
        }

        #endregion Constructors

        #region fields

        /// <summary>
        /// Static, so every caller shares this single table, which is built when the class is
        /// initialized. It is read as keywordsSet[row][column]. A row outside 0..6 or a column
        /// outside 0..5 throws IndexOutOfRangeException.
        /// </summary>
        internal static PaneCollection[][] keywordsSet = new PaneCollection[7][] {
				new PaneCollection[6]{new PaneCollection((byte) 7, (byte) 7, (short) 0), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 7, (byte) 0, (short) 1), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 7, (byte) 0, (short) 1), new PaneCollection((byte) 7, (byte) 0, (short) 6)},
				new PaneCollection[6]{new PaneCollection((byte) 7, (byte) 7, (short) 0), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 7, (byte) 0, (short) 1), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 7, (byte) 2, (short) 5), new PaneCollection((byte) 7, (byte) 0, (short) 6)},
				new PaneCollection[6]{new PaneCollection((byte) 7, (byte) 7, (short) 0), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 6, (byte) 1, (short) 1), new PaneCollection((byte) 6, (byte) 1, (short) 3), new PaneCollection((byte) 6, (byte) 1, (short) 4), new PaneCollection((byte) 6, (byte) 1, (short) 6)},
				new PaneCollection[6]{new PaneCollection((byte) 7, (byte) 7, (short) 0), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 4, (byte) 1, (short) 1), new PaneCollection((byte) 4, (byte) 1, (short) 3), new PaneCollection((byte) 4, (byte) 1, (short) 4), new PaneCollection((byte) 4, (byte) 1, (short) 6)},
				new PaneCollection[6]{new PaneCollection((byte) 7, (byte) 7, (short) 0), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 5, (byte) 0, (short) 1), new PaneCollection((byte) 5, (byte) 0, (short) 2), new PaneCollection((byte) 5, (byte) 2, (short) 5), new PaneCollection((byte) 5, (byte) 0, (short) 6)},
				new PaneCollection[6]{new PaneCollection((byte) 7, (byte) 7, (short) 0), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 0, (byte) 0, (short) 1), new PaneCollection((byte) 0, (byte) 0, (short) 2), new PaneCollection((byte) 0, (byte) 2, (short) 5), new PaneCollection((byte) 0, (byte) 0, (short) 6)},
				new PaneCollection[6]{new PaneCollection((byte) 7, (byte) 7, (short) 0), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 7, (byte) 0, (short) 1), new PaneCollection((byte) 7, (byte) 0, (short) 2), new PaneCollection((byte) 7, (byte) 3, (short) 5), new PaneCollection((byte) 7, (byte) 0, (short) 6)}
		};

        #endregion fields

        #region classes

        /// <summary>
        /// Unchangeable after construction. The three constructor values are read back through
        /// CloseConfig, DisconnectBitmap and CleanAspect, in that order.
        /// </summary>
        internal class PaneCollection
        {
            private byte keywordsSet;
            private byte handlerInstance;
            private short wrapperCollection;

            /// <summary>
            /// The explicit casts in the table exist because the argument types must be byte, byte
            /// and short to match this signature.
            /// </summary>
            internal PaneCollection(byte keywordsSet, byte handlerInstance, short wrapperCollection)
            {
                this.keywordsSet = keywordsSet;
                this.handlerInstance = handlerInstance;
                this.wrapperCollection = wrapperCollection;
            }
            internal byte CloseConfig
            {
                get { return keywordsSet; }
            }
            internal byte DisconnectBitmap
            {
                get { return handlerInstance; }
            }
            internal short CleanAspect
            {
                get { return wrapperCollection; }
            }
        }

        #endregion classes
    }
}
