/*
 * Builds and edits a media rendition dictionary, which nests its settings in a P dictionary
 * containing a BE dictionary. ShowControls and Duration read and write entries inside P/BE,
 * creating the intermediate dictionaries only when a setter actually changes the value.
 * MediaClipData links a PdfMediaClipData by storing its dictionary under C. The parameterless
 * constructor chains to the dictionary constructor first, so m_cosDictionary is set before the
 * default entries are written.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
    internal class PdfMediaRendition
    {
        #region var..
        PdfCosDictionaryContainer m_cosDictionary;
        PdfMediaClipData m_mediaClip;
        #endregion

        #region ..constructors..
        internal PdfMediaRendition() : this(new PdfCosDictionaryContainer())
        {
            m_cosDictionary[PdfNames.Type] = PdfNames.Rendition;
            m_cosDictionary[PdfNames.S] = PdfNames.MR;
            MediaClipData = new PdfMediaClipData();
            // The getter already returns false when P/BE is absent, so this assignment matches the
            // current value and the setter writes nothing. A new rendition therefore has no P
            // entry until a setter changes something.
            ShowControls = false;
        }

        internal PdfMediaRendition(PdfCosDictionaryContainer cosObject)
        {
            m_cosDictionary = cosObject;
        }
        #endregion

        #region ..properties..
        internal PdfCosDictionaryContainer CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
        }

        internal string Name
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString("/N", "");
            }
            set
            {
                // A null name writes null under N rather than a string object.
                if (value != null)
                {
                    m_cosDictionary[PdfNames.N] = new PdfCosString(value);
                }
                else
                {
                    m_cosDictionary[PdfNames.N] = null;
                }
            }
        }

        internal PdfMediaClipData MediaClipData
        {
            get
            {
                return m_mediaClip;
            }
            set
            {
                m_mediaClip = value;

                if (m_mediaClip != null)
                {
                    // Only the clip's dictionary is stored; m_mediaClip keeps the wrapper object
                    // for the getter.
                    m_cosDictionary[PdfNames.C] = m_mediaClip.CosDictionary;
                }
                else
                {
                    m_cosDictionary[PdfNames.C] = null;
                }
            }
        }

        internal bool ShowControls
        {
            get
            {
                // Follows P, then BE, then C. A missing step at any level, or a missing C entry,
                // gives false.
                var result = false;
                var pNode = m_cosDictionary[PdfNames.P] as PdfCosDictionary;

                if (pNode != null)
                {
                    var beNode = pNode[PdfNames.BE] as PdfCosDictionary;

                    if (beNode != null)
                    {
                        result = beNode.GetKeyValueAsBool("/C", false);
                    }
                }

                return result;
            }
            set
            {
                // Comparing with the current value first keeps an unchanged assignment from
                // creating empty P and BE dictionaries.
                if (value != ShowControls)
                {
                    var pNode = m_cosDictionary[PdfNames.P] as PdfCosDictionary;

                    if (pNode == null)
                    {
                        pNode = new PdfCosDictionary();
                        m_cosDictionary[PdfNames.P] = pNode;
                    }

                    var beNode = pNode[PdfNames.BE] as PdfCosDictionary;

                    if (beNode == null)
                    {
                        beNode = new PdfCosDictionary();
                        pNode[PdfNames.BE] = beNode;
                    }

                    beNode[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }

        internal double Duration
        {
            get
            {
                // -1 means no duration is recorded. The result is 0 when D has S equal to /F, and
                // the value of T/V when S is /T. Any other S value keeps -1, and a missing V under
                // /T also gives -1.
                double result = -1;

                var pNode = m_cosDictionary[PdfNames.P] as PdfCosDictionary;

                if (pNode != null)
                {
                    var beNode = pNode[PdfNames.BE] as PdfCosDictionary;

                    if (beNode != null)
                    {
                        var dNode = beNode[PdfNames.D] as PdfCosDictionary;

                        if (dNode != null)
                        {
                            string m = dNode.GetKeyValueAsString("/S", "");

                            if (m == "/T")
                            {
                                var tNode = dNode[PdfNames.T] as PdfCosDictionary;

                                if (tNode != null)
                                {
                                    result = tNode.GetKeyValueAsNumber("/V", -1d);
                                }
                            }
                            else if (m == "/F")
                            {
                                result = 0;
                            }
                        }
                    }
                }

                return result;
            }
            set
            {
                // -1 is the only negative value accepted, because it is the value that clears the
                // D entry.
                if (value < 0 && value != -1)
                {
                    throw new System.ArgumentOutOfRangeException("Duration", "Duration cannot be less than 0.");
                }

                // For example, setting 5 on a new rendition (current value -1) creates P, BE and
                // D, sets D/S to /T, creates T with its S entry, and writes 5 under T/V. Setting
                // -1 afterwards removes D from BE but keeps the now empty P and BE.
                if (value != Duration)
                {
                    var pNode = m_cosDictionary[PdfNames.P] as PdfCosDictionary;

                    if (pNode == null)
                    {
                        pNode = new PdfCosDictionary();
                        m_cosDictionary[PdfNames.P] = pNode;
                    }

                    var beNode = pNode[PdfNames.BE] as PdfCosDictionary;

                    if (beNode == null)
                    {
                        beNode = new PdfCosDictionary();
                        pNode[PdfNames.BE] = beNode;
                    }

                    var dNode = beNode[PdfNames.D] as PdfCosDictionary;

                    // With no D present, one is created only for a real duration. Clearing with -1
                    // then has nothing to remove.
                    if (dNode == null)
                    {
                        if (value != -1)
                        {
                            dNode = new PdfCosDictionary();
                            beNode[PdfNames.D] = dNode;
                        }
                    }
                    else if (value == -1)
                    {
                        dNode = null;
                        beNode.RemoveKey("/D");
                    }

                    if (dNode != null)
                    {
                        // Zero is stored as S = /F with no T dictionary, which the getter reads
                        // back as 0.
                        if (value == 0)
                        {
                            dNode[PdfNames.S] = PdfNames.F;
                            dNode[PdfNames.T] = null;
                        }
                        else
                        {
                            dNode[PdfNames.S] = PdfNames.T;

                            var tNode = dNode[PdfNames.T] as PdfCosDictionary;

                            // An existing T dictionary is reused, so only its V entry changes when
                            // the duration is updated.
                            if (tNode == null)
                            {
                                tNode = new PdfCosDictionary();
                                tNode[PdfNames.S] = PdfNames.S;
                                dNode[PdfNames.T] = tNode;
                            }

                            tNode[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
