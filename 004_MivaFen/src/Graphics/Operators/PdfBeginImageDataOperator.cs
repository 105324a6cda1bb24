using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator which indicates begin image data.
    /// </summary>
    public class PdfBeginImageDataOperator : PdfContentStreamOperator
    {
        #region Fields

        private PdfCosDictionary m_imageDictionary;
        private PdfCosName m_originalColorSpaceID;
        private PdfCosObject m_originalColorSpace;
        private byte[] m_imageData;
        private PdfImageVisualObject m_imageVisualObject;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of PdfBeginImageDataOperator object.
        /// </summary>
        public PdfBeginImageDataOperator()
            : base(PdfContentStreamOperatorType.BeginImageData)
        {
        }

        /// <summary>
        /// Creates new instance of PdfBeginImageDataOperator object with values of image dictionary and data.
        /// </summary>
        /// <param name="imageDictionary">Describes image properties.</param>
        /// <param name="imageData">Image data.</param>
        public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData)
            : this(imageDictionary, imageData, null)
        {
        }
        /// <summary>
        /// viewObj is null when this is created through the public constructor. No argument is
        /// checked here, unlike in the ImageDictionary setter.
        /// </summary>
        internal PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData, PdfImageVisualObject viewObj)
            : base(PdfContentStreamOperatorType.BeginImageData)
        {
            m_imageDictionary = imageDictionary;
            m_imageData = imageData;
            m_imageVisualObject = viewObj;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets image dictionary.
        /// </summary>
        public PdfCosDictionary ImageDictionary
        {
            get
            {
                return m_imageDictionary;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(88602));
                }

                m_imageDictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets colorSpace name which will be set if source image dictionary has ColorSpace key set to other PdfCosObject type.
        /// </summary>
        public PdfCosName OriginalColorSpaceID
        {
            get
            {
                return m_originalColorSpaceID;
            }
            set
            {
                m_originalColorSpaceID = value;
            }
        }

        /// <summary>
        /// Gets or sets original colorSpace object which will be included to resources and its name will be assigned to set into ImageDictionary.
        /// </summary>
        public PdfCosObject OriginalColorSpace
        {
            get
            {
                return m_originalColorSpace;
            }
            set
            {
                m_originalColorSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets image data.
        /// </summary>
        public byte[] ImageData
        {
            get
            {
                return m_imageData;
            }
            set
            {
                m_imageData = value;
            }
        }
        /// <summary>
        /// Gets PdfImageVisualObject object.
        /// </summary>
        public PdfImageVisualObject ImageVisualObject
        {
            get
            {
                return m_imageVisualObject;
            }
        }
        #endregion

        /// <summary>
        /// Writes nothing when the image dictionary is null. Otherwise it writes the opening
        /// marker, one key and value per line, the data marker, the raw bytes, a newline and the
        /// closing marker.
        /// </summary>
        internal override void FindSolution(Stream stream)
        {
            if (m_imageDictionary != null)
            {
                // The object casts force a reference comparison. The name replaces the colour
                // space only while the entry still holds the same object as OriginalColorSpace,
                // and the replacement stays in the dictionary after writing.
                if ((object)m_imageDictionary[PdfNames.ColorSpace] == (object)m_originalColorSpace && m_originalColorSpaceID != null)
                {
                    m_imageDictionary[PdfNames.ColorSpace] = m_originalColorSpaceID;
                }

                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(88633));

                CommandConverter writer = new CommandConverter(0, stream, new ResourceProvider(), false);

                foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in m_imageDictionary.RebuildDatabase)
                {
                    ActionDictionary.OpenNode(stream, entry.Key.Value);

                    stream.WriteByte((byte)' ');

                    // Dictionary containers are written as their number from ReduceAction plus a
                    // fixed suffix, not inline.
                    PdfCosDictionaryContainer container = entry.Value as PdfCosDictionaryContainer;
                    if (container != null)
                    {
                        ActionDictionary.OrderMenuItem(stream, new long[] { container.ReduceAction });
                        ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(88640));
                    }
                    else
                    {
                        entry.Value.ResolveOutline(writer, 0L);
                    }

                    stream.WriteByte((byte)'\n');
                }

                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(88647));

                // ImageData must be set whenever the dictionary is. A null array throws here after
                // the header has already been written.
                stream.Write(m_imageData, 0, m_imageData.Length);

                stream.WriteByte((byte)'\n');

                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(88654));
            }
        }
    }
}
