using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.IO;

namespace MivaFen.Annotations
{
    /// <summary>
    /// A stream of 3D data.
    /// </summary>
    public class Pdf3DStream
    {
        PdfCosDictionary m_Dict;
        PdfJavaScriptBlock m_OnInstantiate;
        Pdf3DViewCollection m_Views;
        Pdf3DView m_DefaultView;
        Pdf3DAnimation m_Animation;

        /// <summary>
        /// Initializes a new instance of Pdf3DStream class.
        /// </summary>
        public Pdf3DStream()
        {
            // A stream object is created because Content casts the dictionary to PdfCosStream.
            m_Dict = new PdfCosStream();
            m_Dict[PdfNames.Type] = PdfNames._3D;
            m_Dict[PdfNames.Subtype] = PdfNames.U3D;
            PdfCosArray cosViewArray = new PdfCosArray();
            // The VA array is created up front and shared with the view collection, so changes to
            // Views are written straight into the dictionary.
            m_Dict[PdfNames.VA] = cosViewArray;
            m_Views = new Pdf3DViewCollection(cosViewArray);
        }

        /// <summary>
        /// Wraps an existing stream dictionary and adds an empty VA array if one is missing, so
        /// Views is never null.
        /// </summary>
        internal Pdf3DStream(PdfCosDictionary dict)
        {
            this.m_Dict = dict;
            PdfCosArray vaArray = m_Dict[PdfNames.VA] as PdfCosArray;
            if (vaArray == null)
            {
                vaArray = new PdfCosArray();
                m_Dict[PdfNames.VA] = vaArray;
            }
            m_Views = new Pdf3DViewCollection(vaArray);

            // The animation is wrapped only when AN is a dictionary; the default view and
            // OnInstantiate are not read back here and stay null.
            PdfCosDictionary animationDict = m_Dict[PdfNames.AN] as PdfCosDictionary;
            if (animationDict != null)
            {
                m_Animation = new Pdf3DAnimation(animationDict);
            }
        }

        internal PdfCosDictionary Dictionary
        {
            get { return m_Dict; }
            set { m_Dict = value; }
        }

        /// <summary>
        /// Gets the format of the Stream content.
        /// </summary>
        public Pdf3DStreamFormat Format
        {
            get
            {
                Pdf3DStreamFormat format = Pdf3DStreamFormat.Unknown;
                // A missing Subtype, or any value other than U3D or PRC, reads as Unknown.
                string subtype = m_Dict.GetKeyValueAsString(PdfNames.Subtype, "");
                switch (subtype)
                {
                    case "U3D":
                        format = Pdf3DStreamFormat.U3D;
                        break;
                    case "PRC":
                        format = Pdf3DStreamFormat.PRC;
                        break;
                }
                return format;
            }
            set
            {
                switch (value)
                {
                    case Pdf3DStreamFormat.U3D: m_Dict[PdfNames.Subtype] = new PdfCosName("U3D"); break;
                    case Pdf3DStreamFormat.PRC: m_Dict[PdfNames.Subtype] = new PdfCosName("PRC"); break;
                    // Only U3D and PRC can be written; any other value, including Unknown, throws.
                    default: throw new ArgumentException("Format not supported");
                }
            }
        }

        /// <summary>
        /// Gets or sets the content of the Stream.
        /// </summary>
        public byte[] Content
        {
            get
            {
                // Assumes the dictionary is a PdfCosStream whose decoded stream is a
                // PdfBlockStream; any other object causes the casts to fail.
                return ((m_Dict as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();
            }
            set
            {
                // Null is rejected, while an empty array is accepted.
                if (value == null) throw new ArgumentNullException("Content", "Content cannot be null");
                (m_Dict as PdfCosStream).InternalStream = Filter.BatchBuildTreeNode(new MemoryStream(value));
                // The Filter entry is set to FlateDecode to match the encoding applied to the data
                // above.
                m_Dict[PdfNames.Filter] = PdfNames.FlateDecode;
            }
        }

        #region Properties
        /// <summary>
        /// Gets or sets the JavaScript action to be performed when the 3D sream is activated.
        /// </summary>
        public PdfJavaScriptBlock OnInstantiate
        {
            get
            {
                return m_OnInstantiate;
            }
            set
            {
                m_OnInstantiate = value;
                if (m_OnInstantiate != null)
                {
                    // Only the JS entry of the block is stored, and only when it is a dictionary;
                    // otherwise OnInstantiate is written as null.
                    PdfCosDictionary cosJsDict = m_OnInstantiate.Dictionary[PdfNames.JS] as PdfCosDictionary;
                    m_Dict[PdfNames.OnInstantiate] = cosJsDict;
                }
                else
                {
                    m_Dict[PdfNames.OnInstantiate] = null;
                }
            }
        }
        /// <summary>
        /// Gets a collection of the 3D named views.
        /// </summary>
        public Pdf3DViewCollection Views
        {
            get
            {
                return m_Views;
            }
        }
        /// <summary>
        /// Gets or sets the 3D view to be active when the stream is first instantiated.
        /// </summary>
        public Pdf3DView DefaultView
        {
            get
            {
                return m_DefaultView;
            }
            set
            {
                // DefaultView, DefaultViewIndex and DefaultViewName all write the same DV key, so
                // whichever is set last wins, and this cached view is not updated by the other
                // two.
                m_DefaultView = value;
                if (m_DefaultView != null)
                {
                    m_Dict[PdfNames.DV] = m_DefaultView.Dictionary;
                }
                else
                {
                    m_Dict[PdfNames.DV] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a zero-base index of the 3D view to be active when the stream is first instantiated.
        /// 
        /// Set this property to the -1 and set <seealso cref="MivaFen.Annotations.Pdf3DStream.DefaultView"/> to the default 3D view.
        /// </summary>
        public int DefaultViewIndex
        {
            get
            {
                // Returns -1 when DV is absent.
                return m_Dict.GetKeyValueAsInt(PdfNames.DV, -1);
            }
            set
            {
                m_Dict[PdfNames.DV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets a name of the 3D view to be active when the stream is first instantiated.
        /// 
        /// If the named view is not found then the first view in <seealso cref="MivaFen.Annotations.Pdf3DStream.Views"/> will be used.
        /// </summary>
        public string DefaultViewName
        {
            get
            {
                return m_Dict.GetKeyValueAsString(PdfNames.DV);
            }
            set
            {
                // Setting null removes DV, which also clears a default set through DefaultView or
                // DefaultViewIndex.
                if (value != null) m_Dict[PdfNames.DV] = new PdfCosString(value);
                else m_Dict[PdfNames.DV] = null;
            }
        }

        /// <summary>
        /// Gets or sets the animation settings encapsulated in a <seealso cref="MivaFen.Annotations.Pdf3DAnimation"/> object.
        /// </summary>
        public Pdf3DAnimation Animation
        {
            get
            {
                return m_Animation;
            }
            set
            {
                // The cached object and the AN entry are kept in step; null removes AN.
                m_Animation = value;
                if (m_Animation != null)
                {
                    m_Dict[PdfNames.AN] = m_Animation.Dictionary;
                }
                else
                {
                    m_Dict[PdfNames.AN] = null;
                }
            }
        }

        #endregion
    }
}
