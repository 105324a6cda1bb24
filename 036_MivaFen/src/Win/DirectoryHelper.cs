/*
 * Mutable record of font metrics: names, weight, italic angle, fixed pitch, character set,
 * bounding box, underline, heights, stem width, per-character widths, average and maximum widths,
 * first and last character, and encoding scheme. Each internal property reads and writes one
 * field, except CleanDialog, which only exposes the width dictionary, and InsertComponent, which
 * derives a bit-flag integer from several of the other properties. The constructor fills in
 * default metrics, so an instance is usable before any property is set.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class DirectoryHelper
    {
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
        double capHeight;
        double xHeight;
        double ascender;
        double descender;
        double leading;
        double stemV;
        /// <summary>
        /// Maps character codes to widths. It starts empty and is filled by callers through
        /// CleanDialog.
        /// </summary>
        Dictionary<int, double> charWidths;
        /// <summary>
        /// averageWidth, maxWidth, firstChar and lastChar are not set by the constructor and start
        /// at 0.
        /// </summary>
        double averageWidth;
        double maxWidth;
        int firstChar;
        int lastChar;
        string encodingScheme = ActivatorEditor.ConnectActivity(74386);

        internal DirectoryHelper()
        {
            fontName = "";
            fullName = "";
            familyName = "";
            weight = "";
            italicAngle = 0;
            isFixedPitch = false;
            characterSet = "";
            // Default bounding box as four numbers: -50, -200, 1000 and 900.
            fontBBox = new double[] { -50, -200, 1000, 900 };
            underlinePosition = -100;
            underlineThickness = 50;
            encodingScheme = ActivatorEditor.ConnectActivity(74386);
            capHeight = 700;
            xHeight = 480;
            ascender = 800;
            descender = -200;
            leading = 0;
            stemV = 80;

            // Created once and never replaced, so every caller of CleanDialog sees the same
            // dictionary.
            charWidths = new Dictionary<int, double>();
        }

        internal string FindSolution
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

        internal string RemoveAssistant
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

        internal string RegisterGroup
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

        internal string PrintToolbar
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

        internal double SortSolution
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

        internal bool AttachStream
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

        internal string SortControl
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

        /// <summary>
        /// Returns the stored array itself, so changing its elements changes this object's bounding
        /// box.
        /// </summary>
        internal double[] ListComponent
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

        internal double AttachSolution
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

        internal double ReplaceStream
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

        internal string EnableTemplate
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

        internal double DisconnectPartition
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

        internal double LoadOptions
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

        internal double GenerateSelection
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

        internal double SearchMenu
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

        internal double DeployEmulator
        {
            get
            {
                return leading;
            }
            set
            {
                leading = value;
            }
        }

        internal double DeleteOptions
        {
            get
            {
                return stemV;
            }
            set
            {
                stemV = value;
            }
        }

        /// <summary>
        /// No setter: callers add or change entries in the existing dictionary.
        /// </summary>
        internal Dictionary<int, double> CleanDialog
        {
            get
            {
                return charWidths;
            }
        }

        /// <summary>
        /// Builds the flags by OR-ing bits. 1 is set when AttachStream is true. Exactly one of 32
        /// or 4 is set, depending on whether EnableTemplate equals either of two fixed strings. 64
        /// is set for a negative SortSolution. 131072 is set when FindSolution contains one fixed
        /// string or ends with another. 262144 is set when PrintToolbar equals a fixed string.
        /// Example: AttachStream true, EnableTemplate matching neither string, SortSolution -12 and
        /// no name or weight match give 1 | 4 | 64 = 69.
        /// </summary>
        internal int InsertComponent
        {
            get
            {
                int retVal = 0;

                if (AttachStream)
                {
                    retVal |= 1;
                }

                // String == compares ordinally and is case-sensitive, so an encoding scheme that
                // differs only in letter case falls into the 4 branch.
                if (EnableTemplate == ActivatorEditor.ConnectActivity(74301) || EnableTemplate == ActivatorEditor.ConnectActivity(74344))
                {
                    retVal |= 32;
                }
                else
                {
                    retVal |= 4;
                }

                // Only strictly negative values set 64; an angle of 0 or above leaves it clear.
                if (SortSolution < 0)
                {
                    retVal |= 64;
                }

                // IndexOf with a string argument uses culture-sensitive comparison, while the
                // EndsWith test checks only the end of FindSolution.
                if (FindSolution.IndexOf(ActivatorEditor.ConnectActivity(74377)) >= 0 || FindSolution.EndsWith(ActivatorEditor.ConnectActivity(35472)))
                {
                    retVal |= 131072;
                }

                if (PrintToolbar == ActivatorEditor.ConnectActivity(71878))
                {
                    retVal |= 262144;
                }

                return retVal;
            }
        }

        internal double AllocateAssistant
        {
            get
            {
                return averageWidth;
            }
            set
            {
                averageWidth = value;
            }
        }

        internal double ToggleAssistant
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

        internal int OrderTemplate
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

        internal int FreeFile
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
    }
}
