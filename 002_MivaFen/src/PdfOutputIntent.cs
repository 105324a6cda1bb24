/*
 * Wraps one output-intent dictionary and exposes its entries as typed properties that read from
 * and write into that dictionary directly. The one exception is the ICC profile, which is also
 * kept as a parsed color-space object. A new intent gets a fresh dictionary container holding its
 * type entry and a default identifier of Custom, while an intent read from a file wraps the
 * existing dictionary. The profile is parsed from /DestOutputProfile on construction, and its
 * setter writes the profile back so the field and the dictionary entry stay in step.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen
{
    /// <summary>
    /// Represents object that describes color properties of a document.
    ///
    /// <para>This class is NOT thread safe.</para>
    /// </summary>
    public class PdfOutputIntent
    {
        //dictionary
        private PdfCosDictionary cosDictionary;
        /// <summary>
        /// Parsed color space for /DestOutputProfile; stays null when that entry is not a
        /// dictionary.
        /// </summary>
        private PdfIccColorSpace iccColorSpace;

        /// <summary>
        /// Chains to the internal constructor first, so cosDictionary is set before the entries
        /// below are written; the new container has no profile, so iccColorSpace stays null.
        /// </summary>
        public PdfOutputIntent()
            : this(new PdfCosDictionaryContainer())
        {
            cosDictionary[PdfNames.Type] = PdfNames.OutputIntent;
            OutputConditionIdentifier = "Custom";
        }

        internal PdfOutputIntent(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;

            var cosObject = cosDictionary[PdfNames.DestOutputProfile] as PdfCosDictionary;
            if (cosObject != null)
            {
                // The profile dictionary is wrapped as [/ICCBased profile], the array form
                // PdfIccColorSpace is built from; the DestinationOutputProfile setter reads index
                // 1 of that array to get the profile back.
                var cosArray = new PdfCosArray();
                cosArray.Add(PdfNames.ICCBased);
                cosArray.Add(cosObject);
                iccColorSpace = new PdfIccColorSpace(cosArray);
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        public PdfOutputIntentType Type
        {
            get
            {
                var result = PdfOutputIntentType.Unknown;

                // Only /GTS_PDFX and /GTS_PDFA1 are recognized; a missing /S or any other subtype
                // reads as Unknown.
                var s = cosDictionary.GetKeyValueAsString("/S", string.Empty);
                switch (s)
                {
                    case "/GTS_PDFX":
                        result = PdfOutputIntentType.PdfX;
                        break;

                    case "/GTS_PDFA1":
                        result = PdfOutputIntentType.PdfA1;
                        break;
                }

                return result;
            }
            set
            {
                // Unknown is refused, and an enum value with no case below leaves /S unchanged.
                if (value == PdfOutputIntentType.Unknown)
                {
                    throw new ArgumentOutOfRangeException("Type", "Output intent type cannot be unknown.");
                }

                switch (value)
                {
                    case PdfOutputIntentType.PdfX:
                        cosDictionary[PdfNames.S] = PdfNames.GTS_PDFX;
                        break;

                    case PdfOutputIntentType.PdfA1:
                        cosDictionary[PdfNames.S] = PdfNames.GTS_PDFA1;
                        break;
                }
            }
        }

        public string OutputCondition
        {
            get { return cosDictionary.GetKeyValueAsString("/OutputCondition", null); }
            set
            {
                // Null goes to the dictionary indexer unwrapped, while non-null text is stored as
                // a PdfCosString; RegistryName and Info follow the same pattern.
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

        public string OutputConditionIdentifier
        {
            get { return cosDictionary.GetKeyValueAsString("/OutputConditionIdentifier", null); }
            set
            {
                // Empty text is rejected along with null, so this setter never writes an empty
                // identifier.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("OutputConditionIdentified");
                }

                cosDictionary[PdfNames.OutputConditionIdentifier] = new PdfCosString(value);
            }
        }

        public string RegistryName
        {
            get { return cosDictionary.GetKeyValueAsString("/RegistryName", null); }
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

        public string Info
        {
            get { return cosDictionary.GetKeyValueAsString("/Info", null); }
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

        public PdfIccColorSpace DestinationOutputProfile
        {
            get { return iccColorSpace; }
            set
            {
                // The field is updated first, so the getter returns the new object, while only
                // element 1 of its array, the profile itself, goes into /DestOutputProfile.
                iccColorSpace = value;
                if (iccColorSpace == null)
                {
                    cosDictionary[PdfNames.DestOutputProfile] = null;
                }
                else
                {
                    cosDictionary[PdfNames.DestOutputProfile] = iccColorSpace.CosArray[1];
                }
            }
        }
    }
}
