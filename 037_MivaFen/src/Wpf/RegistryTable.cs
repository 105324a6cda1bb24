/*
 * Holds one font's metric values as settable properties, with defaults set in the constructor,
 * plus a per-code width table. DeployStub packs some of these values into a bit-flag integer. The
 * properties read and write their fields without checks. DeployStub is the only computed member
 * and reads the current values on every call.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class RegistryTable
    {
        string fontName;
        string fullName;
        string familyName;
        string weight;
        double italicAngle;
        bool isFixedPitch;
        string characterSet;
        double[] fontBoundingBox;
        double underlinePosition;
        double underlineThickness;
        string encodingScheme = MenuProvider.SearchPackage(72780);
        double capHeight;
        double xHeight;
        double ascender;
        double descender;
        double horizontalStemWidth;
        double verticalStemWidth;
        Dictionary<int, double> widths;
        /// <summary>
        /// These four fields are not set by the constructor and start at 0.
        /// </summary>
        double auxiliaryValue;
        double secondAuxiliaryValue;
        int auxiliaryCount;
        int secondAuxiliaryCount;

        /// <summary>
        /// Strings start empty rather than null; DeployStub depends on this because it calls
        /// IndexOf and EndsWith on the font name.
        /// </summary>
        internal RegistryTable()
        {
            this.fontName = "";
            this.fullName = "";
            this.familyName = "";
            this.weight = "";
            this.italicAngle = 0.0;
            this.isFixedPitch = false;
            this.characterSet = "";
            this.fontBoundingBox = new double[] { -50.0, -200.0, 1000.0, 900.0 };
            this.underlinePosition = -100.0;
            this.underlineThickness = 50.0;
            this.encodingScheme = MenuProvider.SearchPackage(72780);
            this.capHeight = 700.0;
            this.xHeight = 480.0;
            this.ascender = 800.0;
            this.descender = -200.0;
            this.horizontalStemWidth = 0.0;
            this.verticalStemWidth = 80.0;
            this.widths = new Dictionary<int, double>();
        }

        internal string CloneBuilder
        {
            get
            {
                return this.fontName;
            }

            set
            {
                this.fontName = value;
            }
        }

        internal string ReduceTreeNode
        {
            get
            {
                return this.fullName;
            }

            set
            {
                this.fullName = value;
            }
        }

        internal string ViewIcon
        {
            get
            {
                return this.familyName;
            }

            set
            {
                this.familyName = value;
            }
        }

        internal string FreeConfig
        {
            get
            {
                return this.weight;
            }

            set
            {
                this.weight = value;
            }
        }

        internal double ReplaceGroup
        {
            get
            {
                return this.italicAngle;
            }

            set
            {
                this.italicAngle = value;
            }
        }

        /// <summary>
        /// Feeds bit 0x1 of DeployStub.
        /// </summary>
        internal bool DeleteDirectory
        {
            get
            {
                return this.isFixedPitch;
            }

            set
            {
                this.isFixedPitch = value;
            }
        }

        internal string DetachOutline
        {
            get
            {
                return this.characterSet;
            }

            set
            {
                this.characterSet = value;
            }
        }

        /// <summary>
        /// The getter hands out the array itself, so changing its elements changes this object's
        /// bounding box.
        /// </summary>
        internal double[] DeleteClient
        {
            get
            {
                return this.fontBoundingBox;
            }

            set
            {
                this.fontBoundingBox = value;
            }
        }

        internal double DeleteNode
        {
            get
            {
                return this.underlinePosition;
            }

            set
            {
                this.underlinePosition = value;
            }
        }

        internal double HideDomain
        {
            get
            {
                return this.underlineThickness;
            }

            set
            {
                this.underlineThickness = value;
            }
        }

        /// <summary>
        /// DeployStub compares this value against two lookup strings.
        /// </summary>
        internal string PublishComponent
        {
            get
            {
                return this.encodingScheme;
            }

            set
            {
                this.encodingScheme = value;
            }
        }

        internal double UncheckStore
        {
            get
            {
                return this.capHeight;
            }

            set
            {
                this.capHeight = value;
            }
        }

        internal double SortAddin
        {
            get
            {
                return this.xHeight;
            }

            set
            {
                this.xHeight = value;
            }
        }

        internal double TestStore
        {
            get
            {
                return this.ascender;
            }

            set
            {
                this.ascender = value;
            }
        }

        internal double TestConnection
        {
            get
            {
                return this.descender;
            }

            set
            {
                this.descender = value;
            }
        }

        internal double ReplaceDisk
        {
            get
            {
                return this.horizontalStemWidth;
            }

            set
            {
                this.horizontalStemWidth = value;
            }
        }

        internal double DisposeImage
        {
            get
            {
                return this.verticalStemWidth;
            }

            set
            {
                this.verticalStemWidth = value;
            }
        }

        /// <summary>
        /// There is no setter, so callers fill the one dictionary created in the constructor, keyed
        /// by int code.
        /// </summary>
        internal Dictionary<int, double> IncreaseConfig
        {
            get
            {
                return this.widths;
            }
        }

        /// <summary>
        /// Builds the value from zero on each read by ORing in independent bits. Exactly one of
        /// 0x20 and 0x4 is always set.
        /// </summary>
        internal int DeployStub
        {
            get
            {
                int flags = 0;

                if (this.DeleteDirectory)
                {
                    flags |= 0x00001;
                }

                // Either of two lookup strings for the encoding scheme selects 0x20; any other
                // value selects 0x4.
                if (this.PublishComponent == MenuProvider.SearchPackage(72695) || this.PublishComponent == MenuProvider.SearchPackage(72738))
                {
                    flags |= 0x00020;
                }
                else
                {
                    flags |= 0x00004;
                }

                // Only a strictly negative angle sets 0x40; the default of 0 does not.
                if (this.ReplaceGroup < 0)
                {
                    flags |= 0x00040;
                }

                // A match anywhere in the font name, or one at its end, sets 0x20000. A null font
                // name throws here.
                if (this.CloneBuilder.IndexOf(MenuProvider.SearchPackage(72771)) >= 0 || this.CloneBuilder.EndsWith(MenuProvider.SearchPackage(34665)))
                {
                    flags |= 0x20000;
                }

                // The weight must equal the lookup string exactly, since string == is an ordinal,
                // case-sensitive comparison.
                if (this.FreeConfig == MenuProvider.SearchPackage(72633))
                {
                    flags |= 0x40000;
                }

                // Example: fixed pitch, an encoding matching neither string, an italic angle of
                // -12, and no name or weight match give 0x1 | 0x4 | 0x40 = 0x45 (69).
                return flags;
            }
        }

        internal double CheckDevice
        {
            get
            {
                return this.auxiliaryValue;
            }

            set
            {
                this.auxiliaryValue = value;
            }
        }

        internal double TestStream
        {
            get
            {
                return this.secondAuxiliaryValue;
            }

            set
            {
                this.secondAuxiliaryValue = value;
            }
        }

        internal int RemoveActivator
        {
            get
            {
                return this.auxiliaryCount;
            }

            set
            {
                this.auxiliaryCount = value;
            }
        }

        internal int HideMenu
        {
            get
            {
                return this.secondAuxiliaryCount;
            }

            set
            {
                this.secondAuxiliaryCount = value;
            }
        }
    }
}
