/*
 * Models a PDF sound annotation whose properties read and write entries of the annotation
 * dictionary (CosAnnotation) and of a separate sound stream stored under its Sound key. Both
 * constructors make sure that stream exists and carries Type Sound, so the sound properties can
 * use soundStream without null checks. Sampling rate, channels, bits per sample and encoding live
 * in that stream's dictionary, while the payload bytes are Flate-compressed into its body. The
 * icon and color setters call GenerateAppearance after changing the dictionary, whereas assigning
 * NormalAppearance installs a caller-supplied appearance and clears isStandardAppearance.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    public class PdfSoundAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Sound stream stored under the annotation's Sound key, shared by every sound property
        /// below.
        /// </summary>
        private PdfCosStream soundStream;

        /// <summary>
        /// Builds a new annotation with the Note icon, a 20 by 20 rectangle and a three-zero C
        /// array, which InteriorColor reads back as RGB black.
        /// </summary>
        public PdfSoundAnnotation()
        {
            CosAnnotation[PdfNames.Subtype] = PdfNames.Sound;
            CosAnnotation[PdfNames.Name] = PdfNames.Note;
            CosAnnotation[PdfNames.Rect] = new PdfCosArray(0d, 0d, 20d, 20d);
            CosAnnotation[PdfNames.C] = new PdfCosArray(new double[3]);

            // The sound stream is attached before GenerateAppearance runs, so the dictionary is
            // complete by the time the appearance is produced.
            soundStream = new PdfCosStream();
            CosAnnotation[PdfNames.Sound] = soundStream;
            soundStream[PdfNames.Type] = PdfNames.Sound;

            annotationType = PdfAnnotationType.Sound;
            NoZoom = true;
            NoRotate = true;
            Print = true;

            GenerateAppearance();
        }

        /// <summary>
        /// Wraps a dictionary loaded from a document; GenerateAppearance is not called, so any
        /// stored AP entry stays as it was.
        /// </summary>
        internal PdfSoundAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Sound;

            // Reuses an existing Sound stream; a missing entry, or one that is not a stream, is
            // replaced by a new empty stream.
            soundStream = (CosAnnotation[PdfNames.Sound] as PdfCosStream);
            if (soundStream == null)
            {
                soundStream = new PdfCosStream();
                CosAnnotation[PdfNames.Sound] = soundStream;
            }
            // Type is forced to Sound even on a loaded stream, overwriting any other value.
            soundStream[PdfNames.Type] = PdfNames.Sound;
        }

        public string IconName
        {
            get
            {
                // A missing Name entry yields the default "/", so Substring(1) returns an empty
                // string; a stored /Note becomes Note before DecodeName runs.
                return PdfSyntaxHelper.DecodeName(CosAnnotation.GetKeyValueAsString("/Name", "/").Substring(1));
            }

            set
            {
                // Empty strings are rejected with ArgumentNullException as well, not
                // ArgumentException.
                if (value == null || value == "")
                {
                    throw new ArgumentNullException("Name");
                }

                // Assigning the current name does nothing: no entry is written and
                // GenerateAppearance is not called.
                if (value != IconName)
                {
                    // Only a name accepted by PdfTextAnnotationName.ReducePage triggers a redraw;
                    // any other name is stored after passing through
                    // PdfSyntaxHelper.EncodeName, and no redraw happens.
                    if (PdfTextAnnotationName.IsStandardName(value))
                    {
                        CosAnnotation[PdfNames.Name] = new PdfCosName("/" + value);
                        GenerateAppearance();
                    }
                    else
                    {
                        // Other names go through EncodeName before being stored, matching the
                        // DecodeName call in the getter, and trigger no appearance update.
                        CosAnnotation[PdfNames.Name] = new PdfCosName("/" + PdfSyntaxHelper.EncodeName(value));
                    }
                }
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                // Stays null when C is missing, is not an array, or has a length other than 1, 3
                // or 4.
                PdfColor color = null;

                PdfCosArray iv = (CosAnnotation[PdfNames.C] as PdfCosArray);
                if (iv != null)
                {
                    double[] v = iv.ToDoubleArray();

                    switch (v.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(v[0]);
                            break;

                        case 3:
                            // Components in 0..1 are scaled to bytes with rounding: 0.5 gives
                            // (byte)(127.5 + 0.5) = 128, and 1.0 gives 255.
                            color = new PdfRgbColor((byte)((255d * v[0]) + 0.5), (byte)((255d * v[1]) + 0.5), (byte)((255d * v[2]) + 0.5));
                            break;

                        case 4:
                            color = new PdfCmykColor(v[0], v[1], v[2], v[3]);
                            break;
                    }
                }

                return color;
            }

            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK fit the 1, 3 and 4 element arrays the getter
                    // understands.
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                    }

                    double[] v = value.Components;
                    CosAnnotation[PdfNames.C] = new PdfCosArray(v);
                }
                else
                {
                    // Null assigns null to the C entry, and GenerateAppearance still runs
                    // afterwards.
                    CosAnnotation[PdfNames.C] = null;
                }
                // Unlike IconName, every assignment reaches GenerateAppearance, even when the
                // color is unchanged.
                GenerateAppearance();
            }
        }

        public PdfColor OutlineColor
        {
            get
            {
                // Defaults to RGB black, so this getter never returns null; the value is kept
                // under the custom /XFPDF:OC key.
                PdfColor color = new PdfRgbColor(0, 0, 0);
                PdfCosArray iv = (CosAnnotation["/XFPDF:OC"] as PdfCosArray);
                if (iv != null)
                {
                    double[] v = iv.ToDoubleArray();

                    switch (v.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(v[0]);
                            break;

                        case 3:
                            color = new PdfRgbColor((byte)((255d * v[0]) + 0.5), (byte)((255d * v[1]) + 0.5), (byte)((255d * v[2]) + 0.5));
                            break;

                        case 4:
                            color = new PdfCmykColor(v[0], v[1], v[2], v[3]);
                            break;
                    }
                }

                return color;
            }

            set
            {
                // Null is rejected, so unlike InteriorColor this entry cannot be cleared through
                // the property.
                if (value == null)
                {
                    throw new ArgumentNullException("OutlineColor");
                }

                if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                {
                    throw new ArgumentOutOfRangeException("OutlineColor", "OutlineColor must be Gray, RGB or CMYK.");
                }

                double[] v = value.Components;
                CosAnnotation["/XFPDF:OC"] = new PdfCosArray(v);
                GenerateAppearance();
            }
        }

        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return appearance;
            }

            set
            {
                // Assigning a value that does not differ from the current one under != does
                // nothing.
                if (appearance != value)
                {
                    appearance = value;

                    if (appearance != null)
                    {
                        PdfCosDictionary apDict = new PdfCosDictionary();
                        apDict[PdfNames.N] = appearance.ContentStreamContainer;
                        CosAnnotation[PdfNames.AP] = apDict;

                        // Cleared because this appearance was supplied by the caller rather than
                        // built by GenerateAppearance.
                        isStandardAppearance = false;

                        // The annotation's size follows the appearance: the visual rectangle takes
                        // its width and height, and when the annotation sits on a page, Rect is
                        // recomputed in user space through PageHelper.ViewToUserRectangle.
                        PdfVisualRectangle vr = VisualRectangle;
                        if (vr != null)
                        {
                            vr.Width = appearance.Width;
                            vr.Height = appearance.Height;

                            if (page != null)
                            {
                                PdfStandardRectangle r = PageHelper.ViewToUserRectangle(vr, page);
                                CosAnnotation[PdfNames.Rect] = r.Array;
                            }
                        }
                    }
                    else
                    {
                        // Null assigns null to AP and leaves Rect and isStandardAppearance
                        // unchanged.
                        CosAnnotation[PdfNames.AP] = null;
                    }
                }
            }
        }

        public double SamplingRate
        {
            get
            {
                // Returns 0 when R is absent, a value the setter also accepts.
                return soundStream.GetKeyValueAsNumber("/R", 0d);
            }

            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("SamplingRate", "SamplingRate cannot be less than zero.");
                }
                soundStream[PdfNames.R] = new PdfCosNumber(value);
            }
        }

        public int SoundChannels
        {
            get
            {
                // This C belongs to the sound stream, separate from the annotation's color C; 0
                // means it is absent, since the setter refuses values below 1.
                return soundStream.GetKeyValueAsInteger("/C", 0);
            }

            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("SoundChannels", "SoundChannels cannot be less than 1.");
                }
                soundStream[PdfNames.C] = new PdfCosNumber(value);
            }
        }

        public int BitsPerSample
        {
            get
            {
                // 0 signals a missing B entry, because the setter only writes values of 1 or more.
                return soundStream.GetKeyValueAsInteger("/B", 0);
            }

            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("BitsPerSample", "BitsPerSample cannot be less than 1.");
                }
                soundStream[PdfNames.B] = new PdfCosNumber(value);
            }
        }

        public PdfSoundAnnotationDataEncoding SoundEncoding
        {
            get
            {
                // A missing E entry, or any name other than the four listed, yields Raw.
                PdfSoundAnnotationDataEncoding enc = PdfSoundAnnotationDataEncoding.Raw;

                string s = soundStream.GetKeyValueAsString("/E", "");

                switch (s)
                {
                    case "/Raw":
                        enc = PdfSoundAnnotationDataEncoding.Raw;
                        break;

                    case "/Signed":
                        enc = PdfSoundAnnotationDataEncoding.Signed;
                        break;

                    // The names are case-sensitive: /muLaw begins with a lowercase mu, unlike
                    // /ALaw.
                    case "/muLaw":
                        enc = PdfSoundAnnotationDataEncoding.MuLaw;
                        break;

                    case "/ALaw":
                        enc = PdfSoundAnnotationDataEncoding.ALaw;
                        break;
                }

                return enc;
            }

            set
            {
                // Raw, and any value not named in the switch, is written as /Raw, so E is present
                // after every assignment.
                string s = "/Raw";

                switch (value)
                {
                    case PdfSoundAnnotationDataEncoding.ALaw:
                        s = "/ALaw";
                        break;

                    case PdfSoundAnnotationDataEncoding.Signed:
                        s = "/Signed";
                        break;

                    case PdfSoundAnnotationDataEncoding.MuLaw:
                        s = "/muLaw";
                        break;
                }

                soundStream[PdfNames.E] = new PdfCosName(s);
            }
        }

        public byte[] SoundPayload
        {
            get
            {
                // Returns the decompressed bytes, taken from DecodedStream as a PdfBlockStream.
                return (soundStream.DecodedStream as PdfBlockStream).ToArray();
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("SoundPayload", "SoundPayload cannot be null.");
                }

                // The bytes are Flate-compressed into the stream body and Filter is set to
                // FlateDecode so readers inflate them; an empty array is accepted.
                MemoryStream cosMemoryStream = new MemoryStream(value);
                soundStream.InternalStream = StreamFilters.FlateEncode(cosMemoryStream);
                soundStream[PdfNames.Filter] = PdfNames.FlateDecode;
                // The temporary MemoryStream is disposed only after FlateEncode has consumed it.
                cosMemoryStream.Dispose();
                cosMemoryStream = null;
            }
        }
    }
}
