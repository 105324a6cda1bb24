/*
 * Maps glyph keys to index numbers. The map is built either from an array or from a stream record
 * in one of two layouts, and it answers lookups, membership tests and removals.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class PathList : OtfTable
    {
        /// <summary>
        /// Glyph key to index. Keys are unique, so a repeated key keeps the last index written.
        /// </summary>
        private Dictionary<int, int> containerEnabled;

        internal PathList()
        {
            containerEnabled = new Dictionary<int, int>();
        }

        /// <summary>
        /// Maps the first optionsCollection entries of valuesEnabled to their positions. With {7,
        /// 9, 7} and 3, key 7 ends at 2 and key 9 at 1.
        /// </summary>
        internal PathList(int[] valuesEnabled, int optionsCollection)
            : this()
        {
            for (int createSymbol = 0; createSymbol < optionsCollection; createSymbol++)
            {
                containerEnabled[valuesEnabled[createSymbol]] = createSymbol;
            }
        }

        internal static PathList EnableFunction(Stream valuesEnabled)
        {
            bool validNode = true;
            PathList registerReset = new PathList();

            ushort typeFunction = ExtractLine(valuesEnabled, ref validNode);
            ushort parentContainer = ExtractLine(valuesEnabled, ref validNode);

            // Number of ushorts to read: one per key for layout 1, three per range for layout 2.
            // Any other layout leaves it zero, so nothing more is read and the map stays empty.
            int startAdapter = 0;
            switch (typeFunction)
            {
                case 1:
                    {
                        startAdapter = parentContainer;
                        break;
                    }

                case 2:
                    {
                        startAdapter = parentContainer * 3;
                        break;
                    }

                default:
                    {
                        validNode = false;
                        break;
                    }
            }

            if (startAdapter != 0)
            {
                ushort[] item = new ushort[startAdapter];
                GenerateComponent(valuesEnabled, item, ref validNode);

                switch (typeFunction)
                {
                    case 1:
                        {
                            for (int createSymbol = 0; createSymbol < item.Length; createSymbol++)
                            {
                                //glyph key
                                //coverage index
                                registerReset.containerEnabled[item[createSymbol]] = createSymbol;
                            }
                            break;
                        }

                    case 2:
                        {
                            // Each triple is first key, last key, first index, and the keys in the
                            // range get successive indexes. For example, (10, 12, 5) gives 10→5,
                            // 11→6, 12→7. A first key above the last adds nothing.
                            for (int createSymbol = 0; createSymbol < item.Length; createSymbol += 3)
                            {
                                ushort num0 = item[createSymbol];
                                int num2 = item[createSymbol + 1];

                                int glyph;
                                int coverageIndex = item[createSymbol + 2];
                                for (glyph = num0; glyph <= num2; glyph++)
                                {
                                    registerReset.containerEnabled[glyph] = coverageIndex++;
                                }
                            }
                            break;
                        }
                }
            }

            return registerReset;
        }

        /// <summary>
        /// Returns the mapped index, or -1 when the key is absent.
        /// </summary>
        internal int BatchBuildWindow(int valuesEnabled)
        {
            if (containerEnabled.ContainsKey(valuesEnabled))
            {
                return containerEnabled[valuesEnabled];
            }

            return -1;
        }

        internal bool CleanNetwork(int valuesEnabled)
        {
            return containerEnabled.ContainsKey(valuesEnabled);
        }

        /// <summary>
        /// Removing a key that is absent does nothing.
        /// </summary>
        internal void CloseNode(int valuesEnabled)
        {
            containerEnabled.Remove(valuesEnabled);
        }
    }
}
