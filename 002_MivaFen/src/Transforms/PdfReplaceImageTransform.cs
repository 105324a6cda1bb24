/*
 * Lets an event handler replace or drop each image drawn on a page as its content-stream operators
 * are transformed. It also records which device color spaces (RGB, CMYK, gray) a content stream
 * and its nested forms use, and defines PDF/A exceptions that carry an error code, with the
 * aggregate form holding a read-only list of inner exceptions. For each image-display operator,
 * the transform finds the image in the Resources' XObject dictionary and can decode it first. It
 * then raises ReplaceImage and either keeps the operator, rewrites it to a new image ID, or drops
 * it and clears the old resource entry. The color-space parser descends into form XObjects with a
 * fresh parser. That parser is given a copy of the chain of forms being parsed, so a form that
 * draws itself is skipped rather than parsed again.
 */
namespace MivaFen.Transforms
{
    using System;
    using MivaFen;
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Imaging;

    public class PdfReplaceImageEventArgs : EventArgs
    {
        internal PdfReplaceImageEventArgs(PdfVisualImage oldImage, PdfCosName oldImageID)
        {
            this.oldImage = oldImage;
            this.oldImageID = oldImageID;
            // NewImageID starts as the old ID, so a handler that only sets NewImage stores the new
            // image under the same resource name, overwriting the old entry.
            newImageID = oldImageID;

            makeNewImage = false;
        }

        public PdfVisualImage OldImage { get { return oldImage; } }

        public PdfCosName OldImageID { get { return oldImageID; } }

        /// <summary>
        /// Only the NewImage and NewImageID setters turn this on, so if a handler assigns neither,
        /// the transform keeps the original operator untouched.
        /// </summary>
        internal bool MakeNewImage { get { return makeNewImage; } set { makeNewImage = value; } }

        public PdfImage NewImage
        {
            get { return newImage; }
            set
            {
                newImage = value;
                // Assigning null here still counts as a change: the transform then drops the
                // operator and clears the old XObject entry.
                makeNewImage = true;
            }
        }

        public PdfCosName NewImageID
        {
            get { return newImageID; }
            set
            {
                // Null is refused because the ID becomes both a dictionary key and the operand of
                // the rewritten operator.
                if (value == null)
                {
                    throw new ArgumentNullException("NewImageID");
                }

                newImageID = value;
                makeNewImage = true;
            }
        }

        private PdfVisualImage oldImage;
        private PdfCosName oldImageID;
        private PdfCosName newImageID;
        private bool makeNewImage;
        private PdfImage newImage;
    }
}

namespace MivaFen.Transforms
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Content;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics.Operators;
    using MivaFen.Imaging;

    public class PdfReplaceImageTransform : PdfPageTransform
    {
        public PdfReplaceImageTransform()
        {
            retainOldImage = false;
        }

        public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage;

        /// <summary>
        /// Backed by retainOldImage; while false, handlers receive null in OldImage and no image is
        /// decoded.
        /// </summary>
        public bool DecodeOldImage { get { return retainOldImage; } set { retainOldImage = value; } }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            PdfDisplayImageXObjectOperator dio = input as PdfDisplayImageXObjectOperator;

            if (dio != null)
            {
                // The Resources come from the container of the content stream being transformed.
                // If it or its XObject dictionary is missing, the operator passes through
                // unchanged and no event is raised.
                PdfCosDictionary res = Context.ContentStreamContainer[Core.PdfNames.Resources] as PdfCosDictionary;

                if (res != null)
                {
                    PdfCosDictionary xobjects = res[Core.PdfNames.XObject] as PdfCosDictionary;

                    if (xobjects != null)
                    {
                        PdfCosStream imageStream;
                        imageStream = xobjects[dio.ImageID] as PdfCosStream;

                        // An ID that does not resolve to a stream drops the operator, unless a
                        // handler below supplies a new image, which restores one.
                        if (imageStream == null)
                        {
                            input = null;
                        }

                        // Decoding happens only when DecodeOldImage is set and the stream exists;
                        // the image is decoded without its mask.
                        PdfVisualImage oldImage = imageStream != null && retainOldImage ? PdfImageDecoder.DecodeWithoutMask(imageStream) : null;

                        if (ReplaceImage != null)
                        {
                            PdfReplaceImageEventArgs e = new PdfReplaceImageEventArgs(oldImage, dio.ImageID);

                            ReplaceImage(this, e);

                            if (e.MakeNewImage)
                            {
                                if (e.NewImage != null)
                                {
                                    // When NewImageID differs from the old ID, the old entry is
                                    // left in the dictionary and only the new name is added or
                                    // overwritten.
                                    xobjects[e.NewImageID] = e.NewImage.ImageStream;

                                    input = new PdfDisplayImageXObjectOperator(e.NewImageID);
                                }
                                else
                                {
                                    input = null;
                                    // With no new image, the operator is removed and the old ID's
                                    // entry is assigned null.
                                    xobjects[dio.ImageID] = null;
                                }
                            }
                        }
                    }
                }
            }

            // Each input yields zero or one output operator, so non-image operators are copied in
            // order.
            if (input != null)
            {
                output.Add(input);
            }
        }

        private bool retainOldImage;
    }
}

namespace MivaFen.Standards
{
    using System.Collections.Generic;

    /// <summary>
    /// Groups several PDF/A exceptions under one error code and message.
    /// </summary>
    public class PdfAAggregateException : PdfAException
    {
        internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> innerExceptions)
            : base(errorCode, message)
        {
            // ReadOnlyCollection wraps the given list rather than copying it, so later changes to
            // that list show through InnerExceptions.
            this.innerExceptions = new PdfAExceptionCollection(innerExceptions);
        }

        public PdfAExceptionCollection InnerExceptions { get { return innerExceptions; } }

        private PdfAExceptionCollection innerExceptions;
    }
}

namespace MivaFen.NetCore
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Content;
    using MivaFen.Graphics.Operators;

    /// <summary>
    /// The three flags only ever go from false to true, so after parsing they say whether any
    /// matching operator was seen anywhere in the stream or its nested forms.
    /// </summary>
    internal class PdfColorSpaceContentParser : PdfContentParser
    {
        internal PdfColorSpaceContentParser()
        {
        }

        internal bool UsesRgb { get { return rgb; } }

        internal bool UsesCmyk { get { return cmyk; } }

        internal bool UsesGray { get { return gray; } }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xobjectID = objectOperands[0] as PdfCosName;

                PdfCosStream xobject = FindXObjectInResources(context as PdfCosDictionary, xobjectID);

                if (xobject != null)
                {
                    // Only forms are descended into; image XObjects add nothing. The open-form
                    // check stops endless recursion when a form draws itself directly or through
                    // another form.
                    if ((xobject.GetKeyValueAsString("/Subtype", "") == "/Form") && !IsOpenForm(xobject))
                    {
                        PdfColorSpaceContentParser pci = new PdfColorSpaceContentParser();
                        // The child gets the ancestor chain plus this form, not a shared list, so
                        // a form drawn twice in sequence is parsed both times.
                        pci.openForms.AddRange(openForms);
                        pci.openForms.Add(xobject);

                        // store parent
                        xobject[PdfNames.Parent] = context as PdfCosDictionary;
                        pci.Context = xobject;

                        pci.ParseContent(xobject.DecodedStream, false, true);

                        xobject[PdfNames.Parent] = null;

                        // Results of the nested form are OR-ed into this parser's flags.
                        rgb = rgb || pci.rgb;
                        cmyk = cmyk || pci.cmyk;
                        gray = gray || pci.gray;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // skip over the binary image data

                tokenReader.ParseDictionary(workBuffer, 0, 0);

                // One byte separates the inline image dictionary from its data, and a CR LF pair
                // is consumed together as that separator.
                int c = tokenReader.Stream.ReadByte();

                if (c == 0x0D && tokenReader.Stream.Peek() == 0x0A)
                {
                    c = tokenReader.Stream.ReadByte();
                }

                // p holds the byte before the current one and starts at 0.
                int p = 0;

                while (c != -1)
                {
                    // The scan stops at "EI" followed by whitespace and preceded by an accepted
                    // byte. For example, bytes 0A 45 49 20 give p = 0A, then 'E', then 'I', and a
                    // peek at 20 breaks. After an 'E' not followed by 'I', p becomes that
                    // following byte.
                    if (c == 'E')
                    {
                        c = tokenReader.Stream.ReadByte();

                        if (c == 'I')
                        {
                            int n = tokenReader.Stream.Peek();

                            if (PdfSyntaxHelper.IsWhiteSpace(n))
                            {
                                // The byte before "EI" must satisfy IsWhiteSpace or be '>' or
                                // '~', so data ending in a filter terminator is also accepted.
                                if (PdfSyntaxHelper.IsWhiteSpace(p) || p == '>' || p == '~')
                                {
                                    // found end of inline image data
                                    break;
                                }
                            }
                        }
                    }

                    p = c;

                    c = tokenReader.Stream.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Only the named device color spaces set a flag; any other name, such as a
                // resource name, leaves all flags unchanged.
                PdfCosName cs = objectOperands[0] as PdfCosName;

                // default type checking
                rgb = rgb || (cs.Value == "/DeviceRGB");
                cmyk = cmyk || (cs.Value == "/DeviceCMYK");
                gray = gray || (cs.Value == "/DeviceGray");
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName cs = objectOperands[0] as PdfCosName;

                // default type checking
                rgb = rgb || (cs.Value == "/DeviceRGB");
                cmyk = cmyk || (cs.Value == "/DeviceCMYK");
                gray = gray || (cs.Value == "/DeviceGray");
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke ||
                        op == PdfContentStreamOperatorType.SetRgbFill)
            {
                // The rg and RG operators set colour components directly, so they imply RGB
                // without any color space operator.
                rgb = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke ||
                        op == PdfContentStreamOperatorType.SetCmykFill)
            {
                cmyk = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke ||
                        op == PdfContentStreamOperatorType.SetGrayFill)
            {
                gray = true;
            }
        }

        /// <summary>
        /// Compares by reference, so two distinct stream objects with equal content are treated as
        /// different forms.
        /// </summary>
        private bool IsOpenForm(PdfCosStream xobject)
        {
            foreach (PdfCosStream form in openForms)
            {
                if (object.ReferenceEquals(form, xobject))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Forms currently being parsed, from the outermost down to this parser's own context.
        /// </summary>
        private readonly List<PdfCosStream> openForms = new List<PdfCosStream>();
        private bool rgb;
        private bool cmyk;
        private bool gray;
    }
}

namespace MivaFen.Standards
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using MivaFen.Core.Exceptions;

    /// <summary>
    /// Pairs a PDF/A error code with the message passed to the base exception.
    /// </summary>
    public class PdfAException : PdfException
    {
        public PdfAException(PdfAError errorCode, string message)
            : base(message)
        {
            this.errorCode = errorCode;
        }

        public PdfAError ErrorCode { get { return errorCode; } }

        private PdfAError errorCode;
    }

    public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
    {
        /// <summary>
        /// Built only inside the library, so callers get a read-only view of the list.
        /// </summary>
        internal PdfAExceptionCollection(List<PdfAException> list) : base(list) { }
    }
}
