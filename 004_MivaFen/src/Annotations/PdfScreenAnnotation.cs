/*
 * Models a PDF screen annotation that plays a movie: it either builds a fresh Screen annotation or
 * wraps one read from an existing dictionary. Media settings live in a nested object chain under
 * screenAction, whose COS form is stored under the A key, and the public properties read and write
 * fixed paths through that chain. The placeholder icon is kept both in a field and in the MK/I
 * entry, and changing it regenerates the appearance through PublishPartition. Every media property
 * first checks that screenAction exists, because a loaded annotation without an A dictionary has
 * none.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    public class PdfScreenAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Null only for a loaded annotation whose A entry is missing or not a dictionary; the
        /// media getters then return fallbacks (null, empty string, false, -1.0) and the setters do
        /// nothing.
        /// </summary>
        private OutlineDesigner screenAction;
        /// <summary>
        /// Mirrors the stream in MK/I; set on load and by the Placeholder setter.
        /// </summary>
        private PdfFormXObject placeholder;

        public PdfScreenAnnotation()
        {
            GenerateTreeNode[PdfNames.Subtype] = PdfNames.Screen;
            annotationType = PdfAnnotationType.Screen;
            // The whole nested chain is created at once, so the property accessors below can walk
            // it after checking only screenAction.
            screenAction = new OutlineDesigner();
            // Gives the action a back-reference to this annotation.
            screenAction.SplitTextFile = this;
            screenAction.RemoveStream = new DomainInfo();
            screenAction.RemoveStream.QuoteSolution = new DeviceDictionary();
            screenAction.RemoveStream.QuoteSolution.ExtractDisk = new ActionSet();
            screenAction.RemoveStream.QuoteSolution.ExtractDisk.ExtractDisk = new FileDesigner();
            screenAction.RemoveStream.QuoteSolution.ExtractDisk.ExtractDisk.OrderMenuItem = new DiskOptions();
            // Runs after the chain is complete, so A holds the COS object of the fully built
            // action.
            GenerateTreeNode[PdfNames.A] = screenAction.CosAction;
        }

        internal PdfScreenAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary, true)
        {
            // The as cast yields null both when A is absent and when it is not a dictionary, so
            // only a dictionary becomes an action.
            PdfCosDictionary actionDictionary = annotationDictionary[PdfNames.A] as PdfCosDictionary;

            if (actionDictionary != null)
            {
                screenAction = new OutlineDesigner(actionDictionary);
                screenAction.SplitTextFile = this;
            }

            PdfCosDictionary characteristics = annotationDictionary[PdfNames.MK] as PdfCosDictionary;

            if (characteristics != null)
            {
                // An icon is taken only when MK/I is a stream; any other value leaves placeholder
                // null.
                PdfCosStream iconStream = characteristics[PdfNames.I] as PdfCosStream;

                if (iconStream != null)
                {
                    placeholder = new PdfFormXObject(iconStream);
                }
            }

            // A loaded appearance is kept: with hasStandardAppearance false, PublishPartition only
            // updates its Matrix instead of redrawing it.
            if (appearance != null)
            {
                hasStandardAppearance = false;
            }
        }

        public string Title
        {
            get { return GenerateTreeNode.NavigateControl(FunctionResolver.OpenNode(23575), ""); }

            set
            {
                if (value != null)
                {
                    // The getter reads through NavigateControl with an empty-string default, so an
                    // unset title comes back as "".
                    GenerateTreeNode[PdfNames.T] = new PdfCosString(value);
                }
                else
                {
                    GenerateTreeNode[PdfNames.T] = null;
                }
            }
        }

        public byte[] MoviePayload
        {
            get
            {
                byte[] payload = null;

                if (screenAction != null)
                {
                    payload = screenAction.RemoveStream.QuoteSolution.ExtractDisk.ExtractDisk.OrderMenuItem.NavigateMenuItem;
                }

                return payload;
            }

            set
            {
                if (value == null)
                {
                    // Only null is rejected; an empty array is accepted and stored.
                    throw new ArgumentNullException(FunctionResolver.OpenNode(636880), FunctionResolver.OpenNode(636905));
                }

                if (screenAction != null)
                {
                    screenAction.RemoveStream.QuoteSolution.ExtractDisk.ExtractDisk.OrderMenuItem.NavigateMenuItem = value;
                }
            }
        }

        public string MovieFile
        {
            get
            {
                string result = "";

                if (screenAction != null)
                {
                    result = screenAction.RemoveStream.QuoteSolution.ExtractDisk.OrderMenuItem;
                }

                return result;
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Unlike the payload setter, an empty string is rejected here as well as null.
                    throw new ArgumentNullException(FunctionResolver.OpenNode(636962), FunctionResolver.OpenNode(636981));
                }

                if (screenAction != null)
                {
                    // Only the last path part is kept, for example "/sdcard/clips/intro.mp4"
                    // becomes "intro.mp4"; the same name is then written at three levels of the
                    // chain so they agree.
                    string fileName = Path.GetFileName(value);
                    screenAction.RemoveStream.QuoteSolution.ExtractDisk.OrderMenuItem = fileName;
                    screenAction.RemoveStream.OrderMenuItem = fileName;
                    screenAction.RemoveStream.QuoteSolution.OrderMenuItem = fileName;
                }
            }
        }

        public string MimeType
        {
            get
            {
                string mimeType = null;

                if (screenAction != null)
                {
                    mimeType = screenAction.RemoveStream.QuoteSolution.ExtractDisk.ExtractDisk.OrderMenuItem.OrderMenuItem;
                }

                return mimeType;
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(625437), FunctionResolver.OpenNode(625454));
                }

                if (screenAction != null)
                {
                    // The MIME type is written at two levels of the chain; the getter reads only
                    // the deeper one.
                    screenAction.RemoveStream.QuoteSolution.QuoteSolution = value;
                    screenAction.RemoveStream.QuoteSolution.ExtractDisk.ExtractDisk.OrderMenuItem.OrderMenuItem = value;
                }
            }
        }

        public PdfFormXObject Placeholder
        {
            get { return placeholder; }

            set
            {
                // The casts force a reference comparison, so assigning the same instance again is
                // a no-op and triggers no redraw.
                if ((object)placeholder != (object)value)
                {
                    placeholder = value;

                    if (placeholder != null)
                    {
                        PdfCosDictionary characteristics = GenerateTreeNode[PdfNames.MK] as PdfCosDictionary;

                        if (characteristics == null)
                        {
                            // MK is created on demand the first time an icon is set.
                            characteristics = new PdfCosDictionary();
                            GenerateTreeNode[PdfNames.MK] = characteristics;
                        }

                        characteristics[PdfNames.I] = placeholder.ContentStreamContainer;
                    }
                    else
                    {
                        PdfCosDictionary characteristics = GenerateTreeNode[PdfNames.MK] as PdfCosDictionary;

                        if (characteristics != null)
                        {
                            characteristics[PdfNames.I] = null;

                            if (characteristics.Count == 0)
                            {
                                GenerateTreeNode[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Any change, including clearing, switches to the generated appearance, so a
                    // loaded appearance stream is replaced on the next publish.
                    hasStandardAppearance = true;
                    PublishPartition(true);
                }
            }
        }

        public bool ShowMoviePlayerUserInterface
        {
            get
            {
                bool showUserInterface = false;

                if (screenAction != null)
                {
                    showUserInterface = screenAction.RemoveStream.ExtractDisk;
                }

                return showUserInterface;
            }

            set
            {
                if (screenAction != null)
                {
                    // Writes are ignored silently when there is no action, so reading back
                    // afterwards gives false.
                    screenAction.RemoveStream.ExtractDisk = value;
                }
            }
        }

        public double Duration
        {
            get
            {
                // -1.0 is what callers see when the annotation has no action.
                double duration = -1.0;

                if (screenAction != null)
                {
                    duration = screenAction.RemoveStream.EnableMenu;
                }

                return duration;
            }

            set
            {
                if (screenAction != null)
                {
                    screenAction.RemoveStream.EnableMenu = value;
                }
            }
        }

        /// <summary>
        /// Rebuilds or adjusts the normal appearance; the Placeholder setter calls it after every
        /// change.
        /// </summary>
        internal override void PublishPartition(bool refresh)
        {
            if (hasStandardAppearance)
            {
                if (placeholder != null)
                {
                    double width = 0;
                    double height = 0;

                    // The size comes from NavigateControl if present, else VisualRectangle, else
                    // stays 0 by 0, which produces a zero-sized appearance.
                    if (NavigateControl != null)
                    {
                        width = NavigateControl.Width;
                        height = NavigateControl.Height;
                    }
                    else if (VisualRectangle != null)
                    {
                        width = VisualRectangle.Width;
                        height = VisualRectangle.Height;
                    }

                    PdfAnnotationAppearance annotationAppearance = new PdfAnnotationAppearance(width, height);
                    // The icon is stretched to fill the whole appearance box starting at the
                    // origin, whatever its own aspect ratio.
                    annotationAppearance.Graphics.DrawFormXObject(placeholder, 0, 0, annotationAppearance.Width, annotationAppearance.Height);
                    NormalAppearance = annotationAppearance;
                }
                else
                {
                    // Without an icon there is nothing to draw, so the normal appearance is
                    // cleared.
                    NormalAppearance = null;
                }
            }
            else
            {
                // For a kept appearance, only its Matrix entry is replaced with the array from
                // PrintDevice; its content stream is left as loaded.
                PdfCosArray matrix = PrintDevice();
                appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            }
        }
    }
}
