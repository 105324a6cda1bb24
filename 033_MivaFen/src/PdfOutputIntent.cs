/*
 * Wraps one output intent dictionary and exposes its entries as typed properties that read and
 * write that dictionary on each access. A new intent starts from a fresh dictionary with /Type
 * /OutputIntent and the identifier "Custom". An intent read from a file wraps the dictionary it is
 * given. The destination profile is the exception to direct access. It is turned into an ICC color
 * space object when the intent is built or when the property is set, and the getter returns that
 * cached object.
 */
namespace MivaFen
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using System;
    using System.Text;

    /// <summary>
    /// Represents PDF document output intent.
    /// </summary>
    /// <preliminary/>
    public class PdfOutputIntent
    {
        private PdfCosDictionary m_cosDictionary;
        /// <summary>
        /// Set only by the internal constructor and the DestinationOutputProfile setter, so
        /// replacing CosDictionary does not refresh it.
        /// </summary>
        private PdfIccColorSpace m_destinationOutputProfile;

        /// <summary>
        /// Initializes a new instance of the PdfOutputIntent class.
        /// </summary>
        public PdfOutputIntent() : this(new PdfCosDictionaryContainer())
        {
            // The chained constructor has already run on the empty dictionary and found no
            // profile. Going through the OutputConditionIdentifier setter stores "Custom" as a PDF
            // string.
            m_cosDictionary[PdfNames.Type] = PdfNames.OutputIntent;
            this.OutputConditionIdentifier = "Custom";
        }

        internal PdfOutputIntent(PdfCosDictionary cosDictionary)
        {
            m_cosDictionary = cosDictionary;

            // A stored profile is wrapped as the array [/ICCBased profile], the shape a color
            // space has in PDF, so the shared color space factory can build it; a result that is
            // not an ICC color space leaves the cache null.
            PdfCosDictionary destOutputProfile = m_cosDictionary[PdfNames.DestOutputProfile] as PdfCosDictionary;
            if (destOutputProfile != null)
            {
                PdfCosArray csArr = new PdfCosArray();
                csArr.Add(PdfNames.ICCBased);
                csArr.Add(destOutputProfile);
                m_destinationOutputProfile = PdfColorSpace.CreateFromCosColorSpace(csArr, 1) as PdfIccColorSpace;
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
            set
            {
                m_cosDictionary = value;
            }
        }

        /// <summary>
        /// Specifies a output intent type for this output intent.
        /// </summary>
        public PdfOutputIntentType Type
        {
            get
            {
                PdfOutputIntentType type = PdfOutputIntentType.Unknown;
                // /S is matched as a name with its leading slash; a missing /S or any other name
                // gives Unknown.
                string s = m_cosDictionary.GetString("/S", "");
                switch (s)
                {
                    case "/GTS_PDFX":
                        {
                            type = PdfOutputIntentType.PdfX;
                            break;
                        }
                    case "/GTS_PDFA1":
                        {
                            type = PdfOutputIntentType.PdfA1;
                            break;
                        }
                }
                return type;
            }
            set
            {
                if (value == PdfOutputIntentType.Unknown)
                {
                    throw new ArgumentOutOfRangeException("Type", "Output intent type cannot be unknown.");
                }
                // Only PdfX and PdfA1 write /S; any other value besides Unknown leaves the
                // existing /S as it was.
                if (value == PdfOutputIntentType.PdfX)
                {
                    m_cosDictionary[PdfNames.S] = PdfNames.GTS_PDFX;
                }
                else if (value == PdfOutputIntentType.PdfA1)
                {
                    m_cosDictionary[PdfNames.S] = PdfNames.GTS_PDFA1;
                }
            }
        }

        /// <summary>
        /// Specifies a human-readable string identifying the intended output condition.
        /// </summary>
        public string OutputCondition
        {
            get
            {
                return m_cosDictionary.GetString("/OutputCondition", null);
            }
            set
            {
                // Null is passed on as null for the entry rather than stored as a string, so the
                // getter returns null again.
                if (value == null)
                {
                    m_cosDictionary[PdfNames.OutputCondition] = null;
                    return;
                }
                m_cosDictionary[PdfNames.OutputCondition] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Specifies a human-readable string identifying the intended output condition
        /// </summary>
        public string OutputConditionIdentifier
        {
            get
            {
                return m_cosDictionary.GetString("/OutputConditionIdentifier", null);
            }
            set
            {

                // An empty string is rejected along with null, both with ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("OutputConditionIdentified");
                }
                m_cosDictionary[PdfNames.OutputConditionIdentifier] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Specifies a URL from which the condition named by this output intent might be obtained.
        /// </summary>
        public string RegistryName
        {
            get
            {
                return m_cosDictionary.GetString("/RegistryName", null);
            }
            set
            {
                if (value == null)
                {
                    m_cosDictionary[PdfNames.RegistryName] = null;
                    return;
                }

                m_cosDictionary[PdfNames.RegistryName] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Specifies a human-readable string containing additional information or comments about the intended target device or production condition.
        /// </summary>
        public string Info
        {
            get
            {
                return m_cosDictionary.GetString("/Info", null);
            }
            set
            {
                if (value == null)
                {
                    m_cosDictionary[PdfNames.Info] = null;
                    return;
                }
                m_cosDictionary[PdfNames.Info] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Specifies an ICC profile stream defining the transformation from the PDF color space to the target output device color space
        /// </summary>
        public PdfIccColorSpace DestinationOutputProfile
        {
            get
            {
                return m_destinationOutputProfile;
            }
            set
            {
                m_destinationOutputProfile = value;
                // The entry receives element 1 of the color space array, the profile dictionary
                // that the constructor places after /ICCBased; null clears both the cache and the
                // entry.
                if (m_destinationOutputProfile == null)
                {
                    m_cosDictionary[PdfNames.DestOutputProfile] = null;
                    return;
                }
                m_cosDictionary[PdfNames.DestOutputProfile] = m_destinationOutputProfile.CosArray[1];
            }
        }
    }
}
