/*
 * Holds font metrics that EmulatorContext fills in: names, weight, italic angle, pitch, character
 * set, bounding box, underline values, cap and x heights, ascender, descender, stem widths, a
 * width per character code, and summary values derived from those widths. The constructor supplies
 * defaults for anything the parsed stream leaves out. JoinWindow derives a bit-flag integer from
 * the name, weight, angle, pitch and encoding values.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    class NodeQueue
    {
        #region Fields and properties
        /// <summary>
        /// Single-bit values (bits 0, 2, 5, 6, 17 and 18), so JoinWindow can OR them without
        /// overlap. They match the FixedPitch, Symbolic, Nonsymbolic, Italic, SmallCap and
        /// ForceBold flags of a PDF font descriptor.
        /// </summary>
        const int FixedPitchFlag = 1;
        const int SymbolicFlag = 4;
        const int NonsymbolicFlag = 32;
        const int ItalicFlag = 64;
        const int SmallCapFlag = 131072;
        const int ForceBoldFlag = 262144;

        string fontName;
        string fullName;
        string familyName;
        string weight;
        double italicAngle;
        bool isFixedPitch;
        string characterSet;

        double[] fontBBox;
        double underlinePosition;
        double underlineThickness;
        /// <summary>
        /// The constructor assigns the same default again.
        /// </summary>
        string encodingScheme = BitmapSet.OpenNode(74070);
        double capHeight;
        double xHeight;
        double ascender;

        double descender;
        double stdHW;
        double stdVW;
        /// <summary>
        /// Keyed by character code. The dictionary is created in the constructor and has only a
        /// getter, so callers fill it in place.
        /// </summary>
        Dictionary<int, double> charWidths;

        /// <summary>
        /// EmulatorContext derives these from charWidths after it has read the character lines.
        /// </summary>
        double spaceWidth;
        double maxWidth;
        int firstChar;
        int lastChar;

        internal string HideConnection
        {
            get
            {
                return fontName;
            }
            set
            {
                fontName = value;
            }
        }

        internal string HideBuilder
        {
            get
            {
                return fullName;
            }
            set
            {
                fullName = value;
            }
        }

        internal string ListDisk
        {
            get
            {
                return familyName;
            }
            set
            {
                familyName = value;
            }
        }

        internal string OrderSymbol
        {
            get
            {
                return weight;
            }
            set
            {
                weight = value;
            }
        }

        internal double RegisterNetwork
        {
            get
            {
                return italicAngle;
            }
            set
            {
                italicAngle = value;
            }
        }

        internal bool RemoveIcon
        {
            get
            {
                return isFixedPitch;
            }
            set
            {
                isFixedPitch = value;
            }
        }

        internal string SelectPackage
        {
            get
            {
                return characterSet;
            }
            set
            {
                characterSet = value;
            }
        }

        internal double[] DetachMenu
        {
            get
            {
                return fontBBox;
            }
            set
            {
                fontBBox = value;
            }
        }

        internal double ToggleView
        {
            get
            {
                return underlinePosition;
            }
            set
            {
                underlinePosition = value;
            }
        }

        internal double QuoteLine
        {
            get
            {
                return underlineThickness;
            }
            set
            {
                underlineThickness = value;
            }
        }

        internal string CleanToolbox
        {
            get
            {
                return encodingScheme;
            }
            set
            {
                encodingScheme = value;
            }
        }

        internal double SplitNode
        {
            get
            {
                return capHeight;
            }
            set
            {
                capHeight = value;
            }
        }

        internal double ResolveClient
        {
            get
            {
                return xHeight;
            }
            set
            {
                xHeight = value;
            }
        }

        internal double RemoveLine
        {
            get
            {
                return ascender;
            }
            set
            {
                ascender = value;
            }
        }

        internal double DeleteRegistry
        {
            get
            {
                return descender;
            }
            set
            {
                descender = value;
            }
        }

        internal double SplitActivator
        {
            get
            {
                return stdHW;
            }
            set
            {
                stdHW = value;
            }
        }

        internal double DetachAssistant
        {
            get
            {
                return stdVW;
            }
            set
            {
                stdVW = value;
            }
        }

        /// <summary>
        /// There is no setter, so the instance stays the one the constructor made, and
        /// EmulatorContext adds widths to it directly.
        /// </summary>
        internal Dictionary<int, double> RebuildDrive
        {
            get
            {
                return charWidths;
            }
        }

        /// <summary>
        /// Combines flags from the other properties, and exactly one of Nonsymbolic and Symbolic is
        /// always set. E.g. fixed pitch, italic angle -12, an encoding equal to one of the two
        /// compared strings, and no name or weight match give 1 | 32 | 64 = 97.
        /// </summary>
        internal int JoinWindow
        {
            get
            {
                int retVal = 0;

                if (RemoveIcon)
                {
                    retVal |= FixedPitchFlag;
                }

                // The encoding is compared by exact string equality; any other value, including
                // null, falls through to Symbolic.
                if (CleanToolbox == BitmapSet.OpenNode(73985) || CleanToolbox == BitmapSet.OpenNode(74028))
                {
                    retVal |= NonsymbolicFlag;
                }
                else
                {
                    retVal |= SymbolicFlag;
                }

                // Zero, the constructor's default, leaves the italic bit clear, and so does any
                // positive angle.
                if (RegisterNetwork < 0.0)
                {
                    retVal |= ItalicFlag;
                }

                // Tested on the font name as a substring anywhere or as a suffix. HideConnection
                // must not be null here; the constructor and the parser both assign non-null
                // strings.
                if (HideConnection.IndexOf(BitmapSet.OpenNode(74061)) >= 0 || HideConnection.EndsWith(BitmapSet.OpenNode(35156)))
                {
                    retVal |= SmallCapFlag;
                }

                // Exact, case-sensitive match on the weight.
                if (OrderSymbol == BitmapSet.OpenNode(71562))
                {
                    retVal |= ForceBoldFlag;
                }

                return retVal;
            }

        }

        internal double RebuildDomain
        {
            get
            {
                return spaceWidth;
            }
            set
            {
                spaceWidth = value;
            }
        }

        internal double DeleteProcess
        {
            get
            {
                return maxWidth;
            }
            set
            {
                maxWidth = value;
            }
        }

        internal int DisposeSolution
        {
            get
            {
                return firstChar;
            }
            set
            {
                firstChar = value;
            }
        }

        internal int AllocateEditor
        {
            get
            {
                return lastChar;
            }
            set
            {
                lastChar = value;
            }
        }
        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Defaults used when the header lacks a key: empty name strings, zero italic angle,
        /// proportional pitch, and the numeric values below. Any parsed key replaces its default.
        /// </summary>
        internal NodeQueue()
        {
            fontName = "";
            fullName = "";
            familyName = "";
            weight = "";
            italicAngle = 0.0;
            isFixedPitch = false;
            characterSet = "";

            // Four entries, the same count EmulatorContext writes when it parses the box key.
            fontBBox = new double[] { -50.0, -200.0, 1000.0, 900.0 };
            underlinePosition = -100.0;
            underlineThickness = 50.0;
            encodingScheme = BitmapSet.OpenNode(74070);
            capHeight = 700.0;
            xHeight = 480.0;
            ascender = 800.0;

            descender = -200.0;
            stdHW = 0.0;
            stdVW = 80.0;
            // Created here so RebuildDrive is never null.
            charWidths = new Dictionary<int, double>();
        }
        #endregion
    }
}
