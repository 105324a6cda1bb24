/*
 * Decodes a table of packed integers from the stream in namesToken and answers lookups into it.
 * ProcessImage runs once, during construction. A three-byte header gives the row and column
 * counts. One descriptor byte per column then sets that column's bit width and whether it is
 * signed, and each row is read column by column at one or two bytes per value. ViewPackage,
 * RegisterGroup and LoadStub interpret the descriptors, and EditPath reads the finished table.
 */
using System;
using System.Xml.XPath;

namespace MivaFen.Xamarin.Mac
{
    internal sealed class MenuItemDesigner : ConditionAttribute
    {
        /// <summary>
        /// Runs once before the type is first used and sets the static on ConditionAttribute, which
        /// every subclass shares.
        /// </summary>
        static MenuItemDesigner()
        {
            ConditionAttribute.nodeInstance = 1885564018;
        }
        /// <summary>
        /// One descriptor per column: bit 7 marks a signed column and the low seven bits hold the
        /// width minus one.
        /// </summary>
        private short[] containerPosition;
        /// <summary>
        /// Decoded values, indexed by row and then by column.
        /// </summary>
        private int[][] lineMap;
        private int currentHandler;

        private int timerList;

        internal MenuItemDesigner(ReferenceContext fontHeader, int reasonPosition) : base(fontHeader
            , reasonPosition)
        {
            // Runs after the base constructor, so the read uses namesToken and valuesEnabled as
            // that constructor leaves them.
            ProcessImage();
        }
        internal int FindDockingPane
        {
            get
            {
                return currentHandler;
            }
            private set
            {
                currentHandler = value;
            }
        }
        internal int UncheckAssistant
        {
            get
            {
                return timerList;
            }
            private set
            {
                timerList = value;
            }
        }
        internal void ProcessImage()
        {
            byte[] x = new byte[4];
            namesToken.AttachBuilder(valuesEnabled);
            namesToken.FreeSelection(x, 0, 3);
            FindDockingPane = SolutionProvider.IncreasePane(x, 0) & unchecked((int)(0xffff));
            // The column count comes from the third header byte alone, so it is 0 to 255.
            UncheckAssistant = x[2] & unchecked((int)(0xffff));
            containerPosition = new short[UncheckAssistant];
            x = new byte[UncheckAssistant];
            namesToken.FreeSelection(x, 0, UncheckAssistant);
            int i = 0;
            while (i < UncheckAssistant)
            {
                containerPosition[i] = (short)(x[i] & unchecked((int)(0xfff)));
                i++;
            }
            lineMap = new int[FindDockingPane][];
            x = new byte[2];
            i = 0;
            while (i < FindDockingPane)
            {
                lineMap[i] = new int[UncheckAssistant];
                int j = 0;
                while (j < UncheckAssistant)
                {
                    int fontHeader, reasonPosition;
                    int finalView = RegisterGroup(j);
                    bool padding = ViewPackage(j);
                    // LoadStub gives 1 byte for widths 1 to 8 and 2 bytes for widths 9 to 16; any
                    // wider column throws here.
                    switch (LoadStub(j))
                    {
                        case 1:
                            {
                                namesToken.FreeSelection(x, 0, 1);
                                fontHeader = x[0];
                                break;
                            }

                        case 2:
                            {
                                namesToken.FreeSelection(x, 0, 2);
                                fontHeader = SolutionProvider.IncreasePane(x, 0);
                                break;
                            }

                        default:
                            {
                                throw new System.Exception();
                            }
                    }
                    if (padding)
                    {
                        // The shift binds after the subtraction, so this tests bit width minus
                        // one, the sign bit. With width 5 and raw 28 (11100b), bit 4 is set, so
                        // the else branch ORs in -1 << 5 and stores -4.
                        if ((fontHeader & (1 << finalView - 1)) == 0)
                        {
                            reasonPosition = (1 << finalView) - 1;
                            lineMap[i][j] = reasonPosition & fontHeader;
                        }
                        else
                        {
                            reasonPosition = -1 << finalView;
                            lineMap[i][j] = reasonPosition | fontHeader;
                        }
                    }
                    else
                    {
                        // Unsigned columns keep only the low width bits: width 5 with raw 60 gives
                        // 60 & 31 = 28.
                        reasonPosition = (1 << finalView) - 1;
                        lineMap[i][j] = reasonPosition & fontHeader;
                    }
                    j++;
                }
                i++;
            }
        }

        internal bool ViewPackage(int fontHeader)
        {
            return (containerPosition[fontHeader] & 128) != 0;
        }

        /// <summary>
        /// This is not namesToken.FreeSelection; it returns true for unsigned columns.
        /// </summary>
        internal bool FreeSelection(int fontHeader)
        {
            return !ViewPackage(fontHeader);
        }

        internal short RegisterGroup(int fontHeader)
        {
            // The width ranges from 1 to 128 here.
            return unchecked((short)((containerPosition[fontHeader] & 127) + 1));
        }

        internal int EditPath(int fontHeader, int reasonPosition)
        {
            // An unusable row index falls back to row 0; the column index is only checked against
            // the upper bound of the requested row.
            if (reasonPosition < 0 || (reasonPosition >= lineMap.Length || lineMap[reasonPosition] == null || fontHeader >= lineMap
                [reasonPosition].Length))
            {
                reasonPosition = 0;
            }
            return lineMap[reasonPosition][fontHeader];
        }

        private int LoadStub(int fontHeader)
        {
            // Returns the width in bits rounded up to whole bytes, which is the number of bytes
            // read per value.
            int r = RegisterGroup(fontHeader);
            if ((r % 8) != 0)
            {
                return (r / 8) + 1;
            }
            return r / 8;
        }
    }
}
