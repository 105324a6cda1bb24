/*
 * Adds the markup fields shared by annotation subclasses to a PdfAnnotation: opacity in /CA,
 * author in /T, subject in /Subj, a creation date, and a reply link in /IRT and /RT. All values
 * live in the UpdateQueue dictionary. Opacity changes call CleanContext(true), so a subclass can
 * rebuild its appearance. The same fields are written to XFDF attributes and read back from them,
 * and the base class is called first in both directions.
 */
using System;
using System.Globalization;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Xml;
using MivaFen.Uwp;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    public class PdfMarkupAnnotation : PdfAnnotation
    {
        private PdfAnnotation inReplyTo;

        /// <summary>
        /// A new annotation gets a creation date from WindowTree.RemoveProject and a subject equal
        /// to its runtime class name. For example, a new PdfPolygonAnnotation starts with the
        /// subject "PdfPolygonAnnotation".
        /// </summary>
        protected PdfMarkupAnnotation()
        {
            this.UpdateQueue[PdfNames.CreationDate] = new PdfCosString(WindowTree.RemoveProject(DateTime.Now));
            this.Subject = this.GetType().Name;
        }

        internal PdfMarkupAnnotation(PdfCosDictionary dictionary) : base(dictionary, true)
        {
        }

        public virtual double Opacity
        {
            // A missing /CA reads as 1.0, and stored values outside 0 to 1 are clamped, so a
            // stored 1.4 reads as 1.0.
            get
            {
                double opacity = this.UpdateQueue.CleanContext("/CA", 1.0);
                if (opacity > 1.0)
                {
                    opacity = 1.0;
                }
                if (opacity < 0.0)
                {
                    opacity = 0.0;
                }
                return opacity;
            }
            set
            {
                // The change check compares against the clamped current value. The new value is
                // clamped before it is stored, so setting 1.5 stores 1.0. CleanContext(true) then
                // rebuilds the appearance with the new opacity.
                if (this.Opacity != value)
                {
                    if (value > 1.0)
                    {
                        value = 1.0;
                    }
                    if (value < 0.0)
                    {
                        value = 0.0;
                    }
                    this.UpdateQueue[PdfNames.CA] = new PdfCosNumber(value);
                    this.CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Reads /T and gives an empty string when it is absent. The setter writes only when the
        /// value differs; Subject behaves the same way with /Subj.
        /// </summary>
        public string Author
        {
            get
            {
                return this.UpdateQueue.JoinForm("/T", "");
            }
            set
            {
                if (value != this.Author)
                {
                    this.UpdateQueue[PdfNames.T] = new PdfCosString(value);
                }
            }
        }

        public string Subject
        {
            get
            {
                return this.UpdateQueue.JoinForm("/Subj", "");
            }
            set
            {
                if (value != this.Subject)
                {
                    this.UpdateQueue[PdfNames.Subj] = new PdfCosString(value);
                }
            }
        }

        public PdfAnnotation InReplyTo
        {
            get
            {
                return this.inReplyTo;
            }
            set
            {
                // Clearing the reply removes both /IRT and /RT. Linking stores the target's
                // dictionary under /IRT, sets /RT to /R only when no reply type exists yet, and
                // copies the target's /Rect only when this annotation has none.
                if (value != this.inReplyTo)
                {
                    this.inReplyTo = value;
                    if (this.inReplyTo == null)
                    {
                        this.UpdateQueue[PdfNames.IRT] = null;
                        this.UpdateQueue[PdfNames.RT] = null;
                        return;
                    }
                    this.UpdateQueue[PdfNames.IRT] = value.UpdateQueue;
                    if (this.UpdateQueue[PdfNames.RT] == null)
                    {
                        this.UpdateQueue[PdfNames.RT] = PdfNames.R;
                    }
                    if (this.UpdateQueue[PdfNames.Rect] == null)
                    {
                        this.UpdateQueue[PdfNames.Rect] = this.inReplyTo.UpdateQueue[PdfNames.Rect];
                    }
                }
            }
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // Opacity is written only when it differs from the default 1.0, formatted invariantly
            // with up to six decimals, so 0.25 becomes "0.25".
            if (this.Opacity != 1.0)
            {
                xtw.WriteAttributeString("opacity", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", this.Opacity));
            }
            if (!string.IsNullOrEmpty(this.Subject))
            {
                xtw.WriteAttributeString("subject", this.Subject);
            }
            if (this.InReplyTo != null)
            {
                xtw.WriteAttributeString("inreplyto", this.InReplyTo.ID);
            }
        }

        internal override void AddConfig(XmlNode node, XmlNameCache nameCache)
        {
            base.AddConfig(node, nameCache);
            string opacityText;
            if (node.Attributes.TryGetValue(nameCache.GetName("opacity"), out opacityText))
            {
                double opacity;
                // Opacity text that does not parse is ignored. A parsed value goes through the
                // setter and is clamped to 0..1.
                if (double.TryParse(opacityText, NumberStyles.Number, CultureInfo.InvariantCulture, out opacity))
                {
                    this.Opacity = opacity;
                }
            }
            string subject;
            if (node.Attributes.TryGetValue(nameCache.GetName("subject"), out subject))
            {
                this.Subject = subject;
            }
            string inReplyToId;
            // The reply target is kept only as its ID string under /InReplyTo. The InReplyTo
            // property and /IRT are not set here.
            if (node.Attributes.TryGetValue(nameCache.GetName("inreplyto"), out inReplyToId))
            {
                this.UpdateQueue["/InReplyTo"] = new PdfCosString(inReplyToId);
            }
        }
    }
}
