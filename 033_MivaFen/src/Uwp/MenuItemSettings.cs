using MivaFen.Core;
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Defines characteristics for play back of a multimedia content item.
    /// This is PDF 1.5 class.
    /// </summary>
    internal class MenuItemSettings
    {
        private PdfCosDictionaryContainer m_dictionary;
        private LineCollection m_colorSpaces;

        /// <summary>
        /// Gets the Cos dictionary.
        /// </summary>
        internal PdfCosDictionaryContainer IncreaseFunction
        {
            get { return m_dictionary; }
        }

        /// <summary>
        /// Gets or sets the human-readable name of the content item that may be used by a viewer application when presenting a choice among content items.
        /// Set to null to remove this property from the rendition dictionary.
        /// </summary>
        internal string DisconnectProject
        {
            // A missing /N reads as an empty string, not null, so the getter cannot tell an absent
            // name from an empty one.
            get { return m_dictionary.ExitReference("/N", ""); }
            set
            {
                if (value != null)
                {
                    m_dictionary[PdfNames.N] = new PdfCosString(value);
                }
                else
                {
                    m_dictionary[PdfNames.N] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of color spaces that a rendition may select for its playback space.
        /// Set to null to remove this property from the rendition dictionary.
        /// </summary>
        internal LineCollection SaveIcon
        {
            get { return m_colorSpaces; }
            set
            {
                // Unlike the other setters there is no equality check, so /C is rewritten on every
                // assignment.
                m_colorSpaces = value;

                if (m_colorSpaces != null)
                {
                    m_dictionary[PdfNames.C] = m_colorSpaces.IncreaseFunction;
                }
                else
                {
                    m_dictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether the multimedia player should preserve its existing background color as the playback space
        /// is filled by the content item. 
        /// </summary>
        internal bool DeleteNetwork
        {
            get
            {
                // Reads /P, then /BE, then /C. A missing level at any point gives false.
                bool uiMode = false;

                var presentationDictionary = m_dictionary[PdfNames.P] as PdfCosDictionary;

                if (presentationDictionary != null)
                {
                    var renditionParametersDictionary = presentationDictionary[PdfNames.BE] as PdfCosDictionary;

                    if (renditionParametersDictionary != null)
                    {
                        uiMode = renditionParametersDictionary.CheckView("/C", false);
                    }
                }

                return uiMode;
            }
            set
            {
                // An unchanged value returns before anything is created, so assigning false to a
                // rendition without /P adds no dictionaries.
                if (value != DeleteNetwork)
                {
                    var presentationDictionary = m_dictionary[PdfNames.P] as PdfCosDictionary;
                    if (presentationDictionary == null)
                    {
                        presentationDictionary = new PdfCosDictionary();
                        m_dictionary[PdfNames.P] = presentationDictionary;

                    }

                    var renditionParametersDictionary = presentationDictionary[PdfNames.BE] as PdfCosDictionary;
                    if (renditionParametersDictionary == null)
                    {
                        renditionParametersDictionary = new PdfCosDictionary();
                        presentationDictionary[PdfNames.BE] = renditionParametersDictionary;
                    }

                    // Stored as an explicit boolean, even when the value is false.
                    renditionParametersDictionary[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the duration in seconds for which the rendition's multimedia content should play.
        /// A value of -1 indicates that the multimedia content should play indefinitely. 
        /// A value of 0 can be used to specify that only post-play actions should be executed.
        /// </summary>
        internal double NavigateEditor
        {
            get
            {
                // -1 is the result when /P, /BE or /D is missing, when /S is neither /T nor /F,
                // when /T has no dictionary, or when /V is absent.
                double postPlayDuration = -1;

                var presentationDictionary = m_dictionary[PdfNames.P] as PdfCosDictionary;

                if (presentationDictionary != null)
                {
                    var renditionParametersDictionary = presentationDictionary[PdfNames.BE] as PdfCosDictionary;

                    if (renditionParametersDictionary != null)
                    {
                        var durationDictionary = renditionParametersDictionary[PdfNames.D] as PdfCosDictionary;

                        if (durationDictionary != null)
                        {
                            switch (durationDictionary.ExitReference("/S", ""))
                            {
                                case "/T":
                                    var timeDictionary = durationDictionary[PdfNames.T] as PdfCosDictionary;
                                    if (timeDictionary != null)
                                    {
                                        postPlayDuration = timeDictionary.DisposeDevice("/V", -1d);
                                    }
                                    break;
                                case "/F":
                                    postPlayDuration = 0;
                                    break;
                            }
                        }
                    }
                }

                return postPlayDuration;
            }
            set
            {
                // -1 is the only negative value accepted, so -0.5 throws and 0 is allowed.
                if (value < 0 && value != -1)
                {
                    throw new ArgumentOutOfRangeException("Duration", "Duration cannot be less than 0.");
                }

                // Equal values write nothing.
                if (value != NavigateEditor)
                {
                    var presentationDictionary = m_dictionary[PdfNames.P] as PdfCosDictionary;
                    if (presentationDictionary == null)
                    {
                        presentationDictionary = new PdfCosDictionary();
                        m_dictionary[PdfNames.P] = presentationDictionary;
                    }

                    var renditionParametersDictionary = presentationDictionary[PdfNames.BE] as PdfCosDictionary;
                    if (renditionParametersDictionary == null)
                    {
                        renditionParametersDictionary = new PdfCosDictionary();
                        presentationDictionary[PdfNames.BE] = renditionParametersDictionary;
                    }

                    var durationDictionary = renditionParametersDictionary[PdfNames.D] as PdfCosDictionary;
                    if (durationDictionary == null)
                    {
                        // -1 is represented by the absence of /D, so /D is created only for other
                        // values.
                        if (value != -1)
                        {
                            durationDictionary = new PdfCosDictionary();
                            renditionParametersDictionary[PdfNames.D] = durationDictionary;
                        }
                    }
                    else if (value == -1)
                    {
                        // Removes /D for -1. Any /P or /BE dictionaries created above are kept.
                        durationDictionary = null;
                        renditionParametersDictionary.BatchBuildNetwork("/D");
                    }

                    if (durationDictionary != null)
                    {
                        // 0 is stored as /S /F with /T removed. A value of 5 is stored as /S /T
                        // with /T << /S /S /V 5 >>.
                        if (value == 0)
                        {
                            durationDictionary[PdfNames.S] = PdfNames.F;
                            durationDictionary[PdfNames.T] = null;
                        }
                        else
                        {
                            durationDictionary[PdfNames.S] = PdfNames.T;
                            var timeDictionary = durationDictionary[PdfNames.T] as PdfCosDictionary;
                            if (timeDictionary == null)
                            {
                                timeDictionary = new PdfCosDictionary();
                                // Only a newly created time dictionary gets /S. An existing one
                                // keeps its entries, and only /V is replaced.
                                timeDictionary[PdfNames.S] = PdfNames.S;
                                durationDictionary[PdfNames.T] = timeDictionary;
                            }

                            timeDictionary[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        internal MenuItemSettings() : this(new PdfCosDictionaryContainer())
        {
            // A new rendition always gets /Type /Rendition and /S /MR.
            m_dictionary[PdfNames.Type] = PdfNames.Rendition;
            m_dictionary[PdfNames.S] = PdfNames.MR;
            // Goes through the setter, so /C is written with an empty list.
            SaveIcon = new LineCollection();
            // Has no effect on a new dictionary. The getter already reads false, so the setter
            // returns without creating /P or /BE.
            DeleteNetwork = false;
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        /// <param name="dictionary">Rendition dictionary.</param>
        internal MenuItemSettings(PdfCosDictionaryContainer dictionary)
        {
            // Wraps the dictionary as it is; nothing is added or checked.
            m_dictionary = dictionary;
        }
    }
}
