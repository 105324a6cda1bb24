/*
 * Holds the metrics of one font as get/set properties, with defaults filled in by the constructor,
 * and derives a bit-flag word from a few of them. Most properties just read and write their own
 * backing field. The width table is exposed only through a getter, so callers fill the dictionary
 * it returns instead of replacing it. UpdateXmlFile is recomputed on every read from the current
 * fixed-pitch setting, encoding scheme, italic angle, font name and weight, so it reflects
 * whatever was assigned last.
 */
using System;
using System.Collections.Generic;


namespace MivaFen.Xamarin.iOS
{
    internal class DatabaseOptions
    {
        private string encodingScheme       = SolutionQueue.TestLine(69015);
        private string fontName;
        private string fullName;
        private string familyName;
        private string weight;
        private double italicAngle;
        private bool isFixedPitch;
        private string characterSet;
        /// <summary>
        /// Holds four numbers, which the constructor sets to -50, -200, 1000, 900. DeleteBookmark
        /// hands out this same array instance, so edits made through it change the stored box.
        /// </summary>
        private double[] fontBBox;
        private double underlinePosition;
        private double underlineThickness;
        private double capHeight;
        private double xHeight;
        private double ascender;
        private double descender;
        private double stemH;
        private double stemV;
        /// <summary>
        /// Maps an integer key to a width. It starts empty and is filled through DetachXmlFile.
        /// </summary>
        private Dictionary < int, double > charWidths;
        /// <summary>
        /// averageWidth, maxWidth, firstChar and lastChar are not set by the constructor, so they
        /// stay 0 until assigned.
        /// </summary>
        private double averageWidth;
        private double maxWidth;
        private int firstChar;
        private int lastChar;
        /// <summary>
        /// The name fields and the character set start as empty strings rather than null, so the
        /// string checks in UpdateXmlFile can run on a fresh instance. The numeric defaults are
        /// ascender 800, cap height 700, x-height 480, descender -200, underline position -100 with
        /// thickness 50, stemV 80 and stemH 0.
        /// </summary>
        internal DatabaseOptions()
        {
            fontName                             = "";
            fullName                     = "";
            familyName                 = "";
            weight = "";
            italicAngle              = 0D;
            isFixedPitch             = false;
            characterSet                 = "";
            fontBBox          = new double[]
            {
                    -50D,
                    -200D,
                    1000D,
                    900D
            };
            underlinePosition                  = -100D;
            underlineThickness                  = 50D;
            encodingScheme       = SolutionQueue.TestLine(69015);
            capHeight       = 700D;
            xHeight          = 480D;
            ascender            = 800D;
            descender             = -200D;
            stemH             = 0D;
            stemV             = 80D;
            charWidths               = new Dictionary < int, double >();
        }
        internal string HideServer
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
        internal string ClearConfig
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
        internal string ListAddin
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
        internal string RemoveTemplate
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
        internal double RegisterImage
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
        internal bool InsertOutline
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
        internal string GeneratePlugin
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
        internal double[] DeleteBookmark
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
        internal double GenerateDeployment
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
        internal double AllocateTreeNode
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
        internal string ClearPane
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
        internal double NavigateStore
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
        internal double ExitDrive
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
        internal double ReplaceReference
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
        internal double BuildAction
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
        internal double UpdateMethod
        {
            get
            {
                return stemH;
            }
            set
            {
                stemH = value;
            }
        }
        internal double ChangePane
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
        /// Getter only: the dictionary instance is fixed for the object's lifetime, and callers add
        /// widths to it directly.
        /// </summary>
        internal Dictionary < int, double > DetachXmlFile
        {
            get
            {
                return charWidths;
            }
        }
        /// <summary>
        /// Built bit by bit on each read. Example: fixed pitch on, an encoding that matches neither
        /// compared name, italic angle -12, and a name and weight that match nothing give 0x1 | 0x4
        /// | 0x40 = 0x45, which is 69.
        /// </summary>
        internal int UpdateXmlFile
        {
            get
            {
                int flags      = 0;
                if (InsertOutline)
                {
                    flags |= 0x1;
                }
                // Exactly one of 0x20 and 0x4 is set. 0x20 is set when the encoding scheme equals
                // either looked-up name; 0x4 is set otherwise, including when the scheme is null.
                if (ClearPane == SolutionQueue.TestLine(68925) || ClearPane == SolutionQueue.TestLine(68968))
                {
                    flags |= 0x20;
                }
                else
                {
                    flags |= 0x4;
                }
                // Only a strictly negative angle sets 0x40; an angle of 0 or a positive angle
                // leaves it clear.
                if (RegisterImage < 0D)
                {
                    flags |= 0x40;
                }
                // HideServer must be non-null here because IndexOf and EndsWith are called on it;
                // the constructor's empty-string default satisfies that.
                if (HideServer.IndexOf(SolutionQueue.TestLine(69001)) >= 0 || HideServer.EndsWith(SolutionQueue.TestLine(69010)))
                {
                    flags |= 0x20000;
                }
                // Uses exact, case-sensitive string equality.
                if (RemoveTemplate == SolutionQueue.TestLine(68814))
                {
                    flags |= 0x40000;
                }
                return flags;
            }
        }
        internal double SaveResource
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
        internal double DisposeImage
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
        internal int PrintBookmark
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
        internal int DisconnectPlugin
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
