/*
 * Provides shared state for markup annotations. Newly created ones get a creation date and a
 * subject equal to the runtime type name. It exposes opacity clamped to 0..1, author and subject
 * strings, and a reply link. Setting that link writes /IRT, hides this annotation and fills /RT
 * and /Rect from defaults when they are missing.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
	public class PdfMarkupAnnotation : PdfAnnotation
	{
		private PdfAnnotation replyTo = null;

		protected PdfMarkupAnnotation()
		{
			// The timestamp uses local time at construction.
			CosAnnotation[PdfNames.CreationDate] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(DateTime.Now));
			Subject = GetType().Name;
		}

		internal PdfMarkupAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
		}

		public virtual double Opacity
		{
			get
			{
				// Stored values outside the range are clamped on read, so a stored 1.5 reads as 1.
				double opacity = CosAnnotation.GetKeyValueAsNumber("/CA", 1.0);
				if (opacity > 1)
				{
					opacity = 1;
				}

				if (opacity < 0)
				{
					opacity = 0;
				}

				return opacity;
			}
			set
			{
				// The comparison uses the clamped current value, so setting 1 when /CA is absent
				// writes nothing and skips regeneration.
				if (Opacity != value)
				{
					if (value > 1)
					{
						value = 1;
					}

					if (value < 0)
					{
						value = 0;
					}

					CosAnnotation[PdfNames.CA] = new PdfCosNumber(value);

					// Regenerate appearance
					GenerateAppearance();
				}
			}
		}

		public string Author
		{
			get
			{
				return CosAnnotation.GetKeyValueAsString("/T", "");
			}
			set
			{
				if (value != Author)
				{
					CosAnnotation[PdfNames.T] = new PdfCosString(value);
				}
			}
		}

		public string Subject
		{
			get
			{
				return CosAnnotation.GetKeyValueAsString("/Subj", "");
			}
			set
			{
				if (value != Subject)
				{
					CosAnnotation[PdfNames.Subj] = new PdfCosString(value);
				}
			}
		}

		public PdfAnnotation InReplyTo
		{
			get
			{
				return replyTo;
			}
			set
			{
				// This is a reference comparison against the field.
				if (value != InReplyTo)
				{
					replyTo = value;

					if (replyTo == null)
					{
						CosAnnotation[PdfNames.IRT] = null;
						CosAnnotation[PdfNames.RT] = null;
					}
					else
					{
						CosAnnotation[PdfNames.IRT] = value.CosAnnotation;
						Hidden = true;
						// An existing reply type is kept; /R is written only when none is set.
						if (CosAnnotation[PdfNames.RT] == null)
						{
							// Reply - PdfNames.R
							CosAnnotation[PdfNames.RT] = PdfNames.R;
						}

						// A missing rectangle is borrowed from the parent's /Rect object.
						if (CosAnnotation[PdfNames.Rect] == null)
						{
							CosAnnotation[PdfNames.Rect] = replyTo.CosAnnotation[PdfNames.Rect];
						}
					}
				}
			}
		}
	}
}
