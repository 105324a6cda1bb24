/*
 * Holds an inline image's dictionary and raw bytes and serialises them: each dictionary entry on
 * its own line, then the image bytes, with each section set off by strings from
 * FileCollection.DetachQueue. Before writing, a ColorSpace entry that is still the recorded
 * original object is replaced by the recorded name. Unlike the other operators, ClearOutline here
 * never calls the base class, so the operator code for Type is not written by this method.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;
using MivaFen.Content;
using System;
using System.Collections.Generic;

namespace MivaFen.Graphics.Operators
{
    public class PdfBeginImageDataOperator : PdfContentStreamOperator
    {
        private PdfCosDictionary imageDictionary;
        private PdfCosName originalColorSpaceId;
        /// <summary>
        /// Compared by reference in ClearOutline; while the dictionary's ColorSpace entry is this
        /// exact object, OriginalColorSpaceID is written in its place.
        /// </summary>
        private PdfCosObject originalColorSpace;
        private byte[] imageData;
        private PdfImageVisualObject imageVisualObject;

        public PdfBeginImageDataOperator() 
            : base(PdfContentStreamOperatorType.BeginImageData)
        {
        }

        /// <summary>
        /// Leaves ImageVisualObject null; only the internal constructor can set it, because the
        /// property has no setter.
        /// </summary>
        public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData) 
            : this(imageDictionary, imageData, null)
        {
        }

        internal PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData, PdfImageVisualObject imageVisualObject)
            : base(PdfContentStreamOperatorType.BeginImageData)
        {
            this.imageDictionary = imageDictionary;
            this.imageData = imageData;
            this.imageVisualObject = imageVisualObject;
        }

        public PdfCosDictionary ImageDictionary
        {
            get
            {
                return imageDictionary;
            }
            set
            {
                // Null is refused only here; the parameterless constructor leaves the dictionary
                // null, and ClearOutline then writes nothing at all.
                if (value == null)
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(81522));
                }

                imageDictionary = value;
            }
        }

        public PdfCosName OriginalColorSpaceID
        {
            get
            {
                return originalColorSpaceId;
            }
            set
            {
                originalColorSpaceId = value;
            }
        }

        public PdfCosObject OriginalColorSpace
        {
            get
            {
                return originalColorSpace;
            }
            set
            {
                originalColorSpace = value;
            }
        }

        public byte[] ImageData
        {
            get
            {
                return imageData;
            }
            set
            {
                imageData = value;
            }
        }

        public PdfImageVisualObject ImageVisualObject
        {
            get
            {
                return imageVisualObject;
            }
        }

        internal override void ClearOutline(System.IO.Stream stream)
        {
            if (imageDictionary != null)
            {
                // The casts to object force a reference comparison. The swap changes
                // imageDictionary itself, so the name stays in the entry after writing.
                if (((object)imageDictionary[PdfNames.ColorSpace] == (object)originalColorSpace) && (originalColorSpaceId != null))
                {
                    imageDictionary[PdfNames.ColorSpace] = originalColorSpaceId;
                }

                Resource.DetachQueue(stream, FileCollection.DetachQueue(81553));

                // One QueueInvoker is shared by every non-container value written in the loop
                // below.
                QueueInvoker updateValues = new QueueInvoker(0, stream, new BuilderLayout(), false);
                foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in imageDictionary.DeployConnection)
                {
                    //write key
                    Resource.DetachQueue(stream, pair.Key.Value);

                    // write separator
                    stream.WriteByte(32); // " "

                    // write value
                    PdfCosDictionaryContainer dictionaryContainer = pair.Value as PdfCosDictionaryContainer;

                    // Dictionary containers are not written inline: their ResolveControl number
                    // goes through Resource.JoinPlugin, followed by a fixed string.
                    if (dictionaryContainer != null)
                    {
                        Resource.JoinPlugin(stream, new long[] { dictionaryContainer.ResolveControl });
                        Resource.DetachQueue(stream, FileCollection.DetachQueue(81560));
                    }
                    else
                    {
                        pair.Value.UpdateDisk(updateValues, 0);
                    }

                    //end pair
                    stream.WriteByte(10); // \n
                }

                // Ends the dictionary section; the raw image bytes follow unencoded. A null
                // imageData throws NullReferenceException on the next line, after the dictionary
                // part has already reached the stream.
                Resource.DetachQueue(stream, FileCollection.DetachQueue(81567));

                // write data
                stream.Write(imageData, 0, imageData.Length);

                stream.WriteByte(10); //\n
                Resource.DetachQueue(stream, FileCollection.DetachQueue(81574));
            }
        }
    }
}
