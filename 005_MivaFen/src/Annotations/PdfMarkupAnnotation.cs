/*
 * Markup annotation behaviour shared by subclasses: opacity, author, subject and reply links are
 * stored in and read from the annotation's COS dictionary. The same values round-trip through
 * XFDF: WriteXFDFAttributes emits them as attributes, and OnXFDFElementFound reads them back
 * through the property setters. The reply link also keeps the target object in a field.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Colors;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Drawing;
namespace MivaFen.Annotations
{
	public class PdfMarkupAnnotation : PdfAnnotation
	{
		#region Constructors

		protected PdfMarkupAnnotation()
		{
			// Only newly created annotations get a creation date (current local time) and a
			// Subject defaulting to the runtime class name.
			this.Dictionary[PdfNames.CreationDate] = new PdfCosString (DateTime.Now.PdfFormatDateAndTime());
		    this.Subject = this.GetType().Name;
			
		}

		/// <summary>
		/// Wraps an existing dictionary without adding a creation date or subject.
		/// </summary>
		internal PdfMarkupAnnotation (PdfCosDictionary dictionary)
			: base(dictionary, true)
		{
		}

		#endregion

		public virtual double Opacity
		{
			get
			{
				// A missing CA entry reads as fully opaque, and stored values are clamped, e.g.
				// 1.4 reads as 1 and -0.2 as 0.
				double opacity = this.Dictionary.GetNumber(PdfNames.CA, 1);

				if (opacity > 1)
					opacity = 1;

				if (opacity < 0)
					opacity = 0;

				return opacity;
			}
			set
			{
				// Compares against the clamped current value, so assigning the same opacity skips
				// both the write and the redraw.
				if (this.Opacity != value)
				{
					if (value > 1)
						value = 1;

					if (value < 0)
						value = 0;
					
					this.Dictionary[PdfNames.CA] = new PdfCosNumber (value);
					this.Invalidate(true);
				}
			}
		}

		public string Author
		{
			get
			{
				return this.Dictionary.GetString(PdfNames.T, string.Empty);
			}
			set
			{
				if (value != this.Author)
				{
                    this.Dictionary[PdfNames.T] = new PdfCosString(value);
				}
			}
		}

		public string Subject
		{
			get
			{
				return this.Dictionary.GetString(PdfNames.Subj, string.Empty);
			}
			set
			{
				if (value != this.Subject)
				{
                    this.Dictionary[PdfNames.Subj] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Set only by the InReplyTo setter, so the getter returns what was assigned rather than
		/// reading IRT back.
		/// </summary>
		private PdfAnnotation _inReplyTo = null;

		public PdfAnnotation InReplyTo
		{
			get
			{
				return _inReplyTo;
			}
			set
			{
				if (value != this.InReplyTo)
				{
					_inReplyTo = value;
					if (_inReplyTo == null)
					{
						// Clearing the link removes both the target and the reply type.
						this.Dictionary[PdfNames.IRT] = null;
						this.Dictionary[PdfNames.RT] = null;
					}
					else
					{
						this.Dictionary[PdfNames.IRT] = value.Dictionary;
                        // A reply is hidden; an existing RT is kept, and Rect is copied from the
                        // parent only when absent.
                        this.Hidden = true;
						if (this.Dictionary[PdfNames.RT] == null)
						{
                            this.Dictionary[PdfNames.RT] = PdfNames.R;
						}
                        if (this.Dictionary[PdfNames.Rect] == null)
                        {
                            this.Dictionary[PdfNames.Rect] = _inReplyTo.Dictionary[PdfNames.Rect];
                        }
					}
				}
			}
		}


		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			if (this.Opacity != 1)
			{
                // Written only when not 1, with invariant formatting, e.g. 0.5 becomes "0.5".
                xtw.WriteAttributeString("opacity", String.Format(CultureInfo.InvariantCulture, "{0}", this.Opacity));
			}

			if (!String.IsNullOrEmpty(this.Subject))
			{
                xtw.WriteAttributeString("subject", this.Subject);
			}
			if ((this.InReplyTo != null))
			{
                xtw.WriteAttributeString("inreplyto", this.InReplyTo.ID);
			}

		}

		internal override void OnXFDFElementFound(XmlNode node, XmlNameCache nameCache)
		{
			base.OnXFDFElementFound(node, nameCache);

			string opacity;

			if(node.Attributes.TryGetValue(nameCache.GetName("opacity"), out opacity))
			{
				double opac;

				// An unparseable value is ignored and the current opacity stays.
				if (double.TryParse(opacity, NumberStyles.Number, CultureInfo.InvariantCulture, out opac))
				{
					this.Opacity = opac;
				}
			}

			string subj;

			if (node.Attributes.TryGetValue(nameCache.GetName("subject"), out subj))
			{
				this.Subject = subj;
			}

			string inreplyto;

			if (node.Attributes.TryGetValue(nameCache.GetName("inreplyto"), out inreplyto))
			{
				// Only the target's ID string is stored under IRTID; InReplyTo itself is not set
				// here.
				this.Dictionary["IRTID"] = new PdfCosString(inreplyto);
			}

        }
	}
}
