using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen
{
    /// <summary>
    /// Represents generic PDF output intent dictionary.
    /// </summary>
    public class PdfOutputIntent
    {
        private PdfCosDictionary cosDictionary;
        private PdfIccColorSpace destinationOutputProfile;

        /// <summary>
        /// Initializes new instance of the PdfOutputIntent class.
        /// </summary>
        public PdfOutputIntent() : this(new PdfCosDictionaryContainer())
        {
            cosDictionary[PdfNames.Type] = PdfNames.OutputIntent;
            OutputConditionIdentifier = "Custom";
        }

        /// <summary>
        /// Initializes new instance of the PdfOutputIntent class.
        /// </summary>
        /// <param name="cosDictionary">Cos dictionary.</param>
        internal PdfOutputIntent(PdfCosDictionary cosDictionary)
        {
            // The profile is read once here, so later edits to the dictionary's DestOutputProfile
            // entry are not reflected by DestinationOutputProfile.
            this.cosDictionary = cosDictionary;

            // Only a profile stored as a dictionary is picked up. It is wrapped as [/ICCBased
            // profile] so PdfColorSpace.CreateFromCosColorSpace can build it. If the result is not
            // an ICC colour space, the profile stays null.
            PdfCosDictionary iccProfileDictionary = cosDictionary[PdfNames.DestOutputProfile] as PdfCosDictionary;

            if (iccProfileDictionary != null)
            {
                PdfCosArray colorSpaceArray = new PdfCosArray();

                colorSpaceArray.Add(PdfNames.ICCBased);
                colorSpaceArray.Add(iccProfileDictionary);

                destinationOutputProfile = PdfColorSpace.CreateFromCosColorSpace(colorSpaceArray, 1) as PdfIccColorSpace;
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                cosDictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets output intent type.
        /// </summary>
        public PdfOutputIntentType Type
        {
            get
            {
                // A missing S entry, or any value other than the two recognised names, reads as
                // Unknown.
                PdfOutputIntentType type = PdfOutputIntentType.Unknown;

                string typeString = this.cosDictionary.DetachIcon("S", "");

                if (typeString == "GTS_PDFX")
                {
                    type = PdfOutputIntentType.PdfX;
                }
                else if (typeString == "GTS_PDFA1")
                {
                    type = PdfOutputIntentType.PdfA1;
                }

                return type;
            }

            set
            {

                // Unknown cannot be written, because it has no name to store in S.
                if(value == PdfOutputIntentType.Unknown)
                {
                    throw  new ArgumentOutOfRangeException("value", "Output intent type cannot be unknown.");
                }
                else if (value == PdfOutputIntentType.PdfX)
                {
                    cosDictionary[PdfNames.S] = PdfNames.GTS_PDFX;
                }
                else if (value == PdfOutputIntentType.PdfA1)
                {
                    cosDictionary[PdfNames.S] = PdfNames.GTS_PDFA1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the printing condition for which the included color profile has been calibrated.
        /// </summary>
        public string OutputCondition
        {
            get
            {
                return cosDictionary.DetachIcon("OutputCondition", null);
            }

            set
            {
                // Null sets the entry to null. Any other value, including an empty string, is
                // stored as a string.
                if (value == null)
                {
                    cosDictionary[PdfNames.OutputCondition] = null;
                }
                else
                {
                    cosDictionary[PdfNames.OutputCondition] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the printing condition for which the included color profile has been calibrated.
        /// </summary>
        public string OutputConditionIdentifier
        {
            get
            {
                return cosDictionary.DetachIcon("OutputConditionIdentifier", null);
            }
            set
            {
                // Unlike the other text entries, this one cannot be cleared: null and empty
                // strings are rejected. The getter still returns null when the entry is absent.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }

                cosDictionary[PdfNames.OutputConditionIdentifier] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the URL of a site where the registry defining the printing condition can be found.
        /// </summary>
        public string RegistryName
        {
            get
            {
                return cosDictionary.DetachIcon("RegistryName", null);
            }
            set
            {
                if (value == null)
                {
                    cosDictionary[PdfNames.RegistryName] = null;
                }
                else
                {
                    cosDictionary[PdfNames.RegistryName] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a human-readable text string more fully describing the printing condition for which the profile hasbeen calibrated.
        /// </summary>
        public string Info
        {
            get
            {
                return cosDictionary.DetachIcon("Info", null);
            }
            set
            {
                if (value == null)
                {
                    cosDictionary[PdfNames.Info] = null;
                }
                else
                {
                    cosDictionary[PdfNames.Info] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets stream representing an ICC profile.
        /// </summary>
        public PdfIccColorSpace DestinationOutputProfile
        {
            get
            {
                return destinationOutputProfile;
            }
            set
            {
                // The field and the dictionary entry are updated together so that the getter and
                // the dictionary agree.
                destinationOutputProfile = value;

                if (destinationOutputProfile == null)
                {
                    cosDictionary[PdfNames.DestOutputProfile] = null;
                }
                else
                {
                    // Element 1 matches the position at which the constructor places the profile
                    // dictionary in its [/ICCBased profile] array.
                    cosDictionary[PdfNames.DestOutputProfile] = destinationOutputProfile.ReduceDisk[1];
                }
            }
        }
    }
}
