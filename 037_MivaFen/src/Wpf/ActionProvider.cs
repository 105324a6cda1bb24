/*
 * Holds one font's metric values in mutable fields, each read and written through a property, and
 * starts them at fixed defaults so an instance is usable before anything is assigned. ShowMenu
 * reads several of those properties and packs their current state into an integer of bit flags, so
 * it reflects whatever values were set most recently.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

// ReSharper disable once CheckNamespace
namespace MivaFen.Wpf
{
    class ActionProvider
    {
        string fontName = string.Empty;
        string fullName = string.Empty;
        string familyName = string.Empty;
        string weight = string.Empty;

        double italicAngle;

        bool isFixedPitch;

        string characterSet = string.Empty;

        /// <summary>
        /// Default box of four numbers: -50, -200, 1000, 900. FreeAssistant returns this same
        /// array, so writing into the returned array changes the stored box.
        /// </summary>
        double[] fontBBox = new[] { -50d, -200d, 1000d, 900d };

        double underlinePosition = -100;

        double underlineThickness = 50;

        /// <summary>
        /// The default encoding scheme comes from the CommanselneNoer.TestPartition string table,
        /// the same table ShowMenu draws its comparison strings from.
        /// </summary>
        string encodingScheme = CommanselneNoer.TestPartition(73394);

        double capHeight = 700;

        double xHeight = 480;

        double ascender = 800;

        double descender = -200;

        double stdHW = 0;

        double stdVW = 80;

        /// <summary>
        /// Widths keyed by integer character code. The table starts empty and is never replaced,
        /// because ChangeBuilder has no setter and returns this dictionary itself.
        /// </summary>
        Dictionary<int, double> charWidths = new Dictionary<int, double>();

        double averageWidth;

        double maxWidth;

        int firstChar;

        int lastChar;

        internal string ResolveMemory { get { return fontName; } set { fontName = value; } }

        internal string ExtractPath { get { return fullName; } set { fullName = value; } }

        internal string OpenWindow { get { return familyName; } set { familyName = value; } }

        internal string ReplaceDirectory { get { return weight; } set { weight = value; } }

        internal double ClearTeltanex { get { return italicAngle; } set { italicAngle = value; } }

        internal bool DetachDevice { get { return isFixedPitch; } set { isFixedPitch = value; } }

        internal string ExtractPlugin { get { return characterSet; } set { characterSet = value; } }

        internal double[] FreeAssistant { get { return fontBBox; } set { fontBBox = value; } }

        internal double FormatStub { get { return underlinePosition; } set { underlinePosition = value; } }

        internal double UncheckTextFile { get { return underlineThickness; } set { underlineThickness = value; } }

        internal string IncreasePlugin { get { return encodingScheme; } set { encodingScheme = value; } }

        internal double DeployControl { get { return capHeight; } set { capHeight = value; } }

        internal double CloneDisk { get { return xHeight; } set { xHeight = value; } }

        internal double RemoveActivity { get { return ascender; } set { ascender = value; } }

        internal double SaveLine { get { return descender; } set { descender = value; } }

        internal double EnableFunction { get { return stdHW; } set { stdHW = value; } }

        internal double ViewBookmark { get { return stdVW; } set { stdVW = value; } }

        internal Dictionary<int, double> ChangeBuilder => charWidths;

        internal int ShowMenu
        {
            get
            {
                // Each flag value is a distinct power of two, so ORing them never collides. For a
                // fixed-pitch font with italic angle -12 whose name, encoding and weight match
                // none of the strings, the result is 1 | 4 | 64 = 69.
                int result = 0;
                if (DetachDevice)
                {
                    result |= 1;
                }
                // Exactly one of 32 or 4 is always set: 32 when the encoding scheme equals either
                // string, 4 otherwise.
                if (IncreasePlugin == CommanselneNoer.TestPartition(73309) || IncreasePlugin == CommanselneNoer.TestPartition(73352))
                {
                    result |= 32;
                }
                else
                {
                    result |= 4;
                }
                // Only a strictly negative angle sets 64; zero and positive angles leave it clear.
                if (ClearTeltanex < 0d)
                {
                    result |= 64;
                }
                // The first string may match anywhere in the font name, the second only as a
                // suffix.
                if (ResolveMemory.IndexOf(CommanselneNoer.TestPartition(73385)) >= 0
                    || ResolveMemory.EndsWith(CommanselneNoer.TestPartition(35256)))
                {
                    result |= 131072;
                }
                if (ReplaceDirectory == CommanselneNoer.TestPartition(73247))
                {
                    result |= 262144;
                }

                return result;
            }
        }

        internal double AttachActivator { get { return averageWidth; } set { averageWidth = value; } }

        internal double NavigateDomain { get { return maxWidth; } set { maxWidth = value; } }

        internal int ToggleCondition { get { return firstChar; } set { firstChar = value; } }

        internal int ClonePane { get { return lastChar; } set { lastChar = value; } }
    }
}
