/*
 * Holds a PDF stream object: the dictionary inherited from the base container plus a PdfStream of
 * stored bytes. Content comes in through the Stream setter as given, or through SetStreamContent,
 * which encodes it and sets the Filter entry. It goes out unchanged through Stream, or decoded
 * through DecodedStream, which reads from a clone. When saving, OrderTemplate decides whether to
 * write and calls WriteNoCheck. WriteNoCheck may encrypt the bytes, puts their length in the
 * dictionary, records the output offset, then writes the header, dictionary, body and closing
 * bytes in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.ComponentModel;
using MivaFen.Core.Filters;
using MivaFen.Win;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents stream object, that consist of dictionary and block of bytes.
    /// </summary>
    public class PdfCosStream : PdfCosDictionaryContainer
    {
        private bool navigateConfig;
        private bool toggleAssembly;
        /// <summary>
        /// In DecodedStream, false means decoding starts at offset 0 and leaves internalStream
        /// untouched; true means decoding starts at internalStream.Position and moves that position
        /// forward. The flag is also passed on to Filter.ConnectActivity.
        /// </summary>
        private bool reduceToolbar;
        private long clonePackage;
        /// <summary>
        /// Stored bytes of the stream before any encryption. The Stream property exposes them, and
        /// WriteNoCheck writes them, or an encrypted copy, as the body.
        /// </summary>
        private PdfStream internalStream;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosStream"/> class.
        /// </summary>
        public PdfCosStream()
        {

        }

        internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> dictionary)
            : base(dictionary)
        {
        }

        internal bool NavigateConfig
        {
            get { return navigateConfig; }
            set { navigateConfig = value; }
        }

        internal bool ToggleAssembly
        {
            get { return toggleAssembly; }
            set { toggleAssembly = value; }
        }

        internal bool ReduceToolbar
        {
            get { return reduceToolbar; }
            set { reduceToolbar = value; }
        }

        internal long ClonePackage
        {
            get { return clonePackage; }
            set { clonePackage = value; }
        }

        /// <summary>
        /// Gets the value of the stream.
        /// </summary>
        /// <value>The stream.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream InternalStream
        {
            get
            {
                return internalStream;
            }
            set
            {
                internalStream = value;
            }
        }

        /// <summary>
        /// Gets faltet and decoded stream.
        /// </summary>
        /// <value>The decoded stream.</value>
        public PdfStream DecodedStream
        {
            get
            {
                if (internalStream == null)
                {
                    return null;
                }

                // Decoding reads from a clone, so internalStream keeps its own position unless
                // ReduceToolbar copies the clone's position back afterwards.
                var clonedStream = internalStream.Clone();
                if (!reduceToolbar)
                {
                    clonedStream.Position = 0L;
                }

                // Both arrays start empty and go to Filter.InsertMethod together with this object,
                // then to ConnectActivity with the clone.
                PdfCosArray filters = new PdfCosArray();
                PdfCosArray decodeParameters = new PdfCosArray();

                Filter.InsertMethod(this, filters, decodeParameters);

                // For example, if ReduceToolbar is set and internalStream.Position is 100, the
                // clone starts at 100 rather than 0.
                if (reduceToolbar)
                {
                    clonedStream.Position = internalStream.Position;
                }
                var decodedStream =  Filter.ConnectActivity(clonedStream, filters, decodeParameters, reduceToolbar);

                // Whatever position the clone reached during ConnectActivity becomes
                // internalStream's position, e.g. 100 moves to 250, so the next call continues
                // from there.
                if (reduceToolbar)
                {
                    internalStream.Position = clonedStream.Position;
                }

                return decodedStream;
            }
        }

        /// <summary>
        /// Gets the faltet stream.
        /// </summary>
        /// <value>The faltet stream.</value>
        public byte[] Stream
        {
            get
            {
                if (internalStream == null)
                {
                    return null;
                }

                // Expects internalStream to be a PdfBlockStream; any other PdfStream makes the
                // cast yield null and the ToArray call fail.
                return (internalStream as PdfBlockStream).ToArray();
            }

            set
            {
                // A non-null array replaces any earlier stream with a new PdfBlockStream holding
                // all of its bytes; null clears the content.
                if (value != null)
                {
                    internalStream = new PdfBlockStream();
                    internalStream.Write(value, 0, value.Length);
                }
                else
                {
                    internalStream = null;
                }
            }

        }

        /// <summary>
        /// Sets the stream content.
        /// </summary>
        /// <param name="sourceStream">The source stream.</param>
        /// <param name="pdfFilter">The PDF filter.</param>
        /// <exception cref="ArgumentNullException">sourceStream</exception>
        public void SetStreamContent(Stream sourceStream, PdfFilterType pdfFilter)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException("sourceStream");
            }

            // Only FlateDecode and LZWDecode are handled; any other value leaves both the Filter
            // entry and the stored bytes as they were.
            switch (pdfFilter)
            {

                case PdfFilterType.FlateDecode:
                    this[PdfNames.Filter] = PdfNames.FlateDecode;
                    InternalStream = Filter.FindComponent(sourceStream);
                    break;

                case PdfFilterType.LZWDecode:

                    this[PdfNames.Filter] = PdfNames.LZWDecode;

                    // The LZW encoder gets an empty parameter dictionary and writes its output
                    // into a fresh block stream, which then becomes the stored content.
                    var lzwFilter = new LzwFilter(new PdfCosDictionary());

                    var pdfBlockStream = new PdfBlockStream();
                    lzwFilter.Encode(sourceStream, pdfBlockStream);
                    InternalStream = pdfBlockStream;

                    break;
            }

        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Uses the invariant culture so the numbers print the same way whatever the current
            // locale is.
            return string.Format(CultureInfo.InvariantCulture,
                    "{0} {1} obj ={2}",
                    this.DisableSelection,
                    this.SequenceNumber,
                    base.ToString()
                );
        }

        internal override void OrderTemplate(MenuItemContext saveContext, long objectNumber)
        {
            // Writing goes ahead if QuoteDeployment is set, if the context's DisconnectFile is
            // false, or if GenerateDialog differs from DisableSelection.
            if (QuoteDeployment ||
                saveContext.DisconnectFile == false ||
                GenerateDialog != DisableSelection)
            {
                // WriteNoCheck stores the context's SelectDisk in saveContextID, so a second call
                // with the same context skips the write.
                if (saveContext.SelectDisk != saveContextID)
                {
                    WriteNoCheck(saveContext, objectNumber);
                }
            }
        }

        /// <summary>
        /// Write without save context validity check.
        /// </summary>
        /// <param name="saveContextObj">The save context.</param>
        /// <param name="objectNumber">The object number.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            // The argument must be a MenuItemContext; any other type gives null here, and the next
            // line then fails.
            var saveContext = saveContextObj as MenuItemContext;

            // Recorded first, so that OrderTemplate will not write this object again in the same
            // save context.
            saveContextID = saveContext.SelectDisk;

            PdfStream tempStream = internalStream;

            if (tempStream != null)
            {

                // Unless ReduceGroup is an AspectDictionary, the body is replaced by the result of
                // Encrypt, keyed by DisableSelection; internalStream itself stays unchanged.
                if (!(saveContext.ReduceGroup is AspectDictionary))
                {
                    tempStream = tempStream.Encrypt(saveContext.ReduceGroup, (int)DisableSelection, 0);
                }
                // The length is taken after encryption, so the dictionary entry matches the number
                // of bytes actually written as the body.
                this[ActivatorEditor.ConnectActivity(483436)] = new PdfCosNumber((double)tempStream.Length);
            }

            // The output position is stored under DisableSelection before any byte of this object
            // is written, so it is the object's starting offset.
            saveContext.BatchBuildDatabase[DisableSelection] = saveContext.FindComponent.Position;
            DirectoryInvoker.OrderDockingPane(saveContext.FindComponent, new long[] { DisableSelection });

            saveContext.FindComponent.Write(cancelList, 0, nextNames);

            // dict
            ExtractBookmark(saveContext, this.DisableSelection);

            // stream

            if (tempStream != null)
            {
                // The opening bytes come before the body; a zero-length body then steps back one
                // byte, so the closing bytes overwrite that byte's last position.
                saveContext.FindComponent.Write(PdfCosObject.url, 0, PdfCosObject.urlPosition);

                if (tempStream.Length > 0)
                {
                    tempStream.WriteTo(saveContext.FindComponent);
                }
                else
                {
                    saveContext.FindComponent.Seek(-1, SeekOrigin.Current);
                }

                saveContext.FindComponent.Write(namesCount, 0, childNames);
            }

            // Written whether or not there is a body, so every object ends with these bytes.
            saveContext.FindComponent.Write(userData, 0, outputAvailable);

        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            var otherStream = objectToMatch as PdfCosStream;

            if (otherStream == null)
            {
                return false;
            }

            // Both streams must be present: if either is null, even when both are, the result is
            // false. Here only their lengths are compared, and base.IsLogicalMatch decides the
            // rest.
            if (otherStream.InternalStream != null && InternalStream != null)
            {
                if (otherStream.InternalStream.Length != InternalStream.Length)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return base.IsLogicalMatch(objectToMatch);
        }

    }
}
