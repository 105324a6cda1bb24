using System;
using System.Globalization;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Base class for all annotations that
	/// have content or comments text and popup annotation support.
	/// </summary>
	public class PdfMarkupAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Only the InReplyTo setter assigns this. The dictionary constructor and ShowAspect leave
		/// it null.
		/// </summary>
		private PdfAnnotation m_inReplyToAnnot = null;

		#region Constructors

		/// <summary>
		/// Protected constructor used for subclasses (default annotation types)
		/// </summary>
		protected PdfMarkupAnnotation()
		{
			// New annotations are stamped with the local time of construction, and Subject
			// defaults to the runtime type name, so a PdfPolygonAnnotation gets
			// "PdfPolygonAnnotation".
			GenerateTreeNode[PdfNames.CreationDate] = new PdfCosString(DirectoryInvoker.SplitTextFile(DateTime.Now));
			this.Subject = this.GetType().Name;
		}

		internal PdfMarkupAnnotation(PdfCosDictionary dictionary)
			: base(dictionary, true)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the opacity for annotattion.
		/// </summary>
		public virtual double Opacity
		{
			get
			{
				// Falls back to 1.0 when the entry is absent, then clamps, so a stored 1.7 reads
				// as 1.0 and -0.2 as 0.0.
				double opacity = GenerateTreeNode.ListRegistry(FunctionResolver.OpenNode(16605), 1.0);

				if (opacity > 1.0)
				{
					opacity = 1.0; //valid values in 0.0 - 1.0 range
				}

				if (opacity < 0.0)
				{
					opacity = 0.0;
				}

				return opacity;
			}
			set
			{
				if (this.Opacity != value)
				{
					if (value > 1.0)
					{
						value = 1.0; //valid values in 0.0 - 1.0 range
					}

					if (value < 0.0)
					{
						value = 0.0;
					}

					GenerateTreeNode[PdfNames.CA] = new PdfCosNumber(value);
					PublishPartition(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets string that represent the name of the person who created this annotation.
		/// (Optional).
		/// </summary>
		public string Author
		{
			get
			{
				return GenerateTreeNode.NavigateControl(FunctionResolver.OpenNode(23575), "");
			}
			set
			{
				if (value != this.Author)
				{
					GenerateTreeNode[PdfNames.T] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets string that represents the subject of the annotation.
		/// (Optional; PDF1.5 and later).
		/// </summary>
		public string Subject
		{
			get
			{
				return GenerateTreeNode.NavigateControl(FunctionResolver.OpenNode(457238), "");
			}
			set
			{
				if (value != this.Subject)
				{
					GenerateTreeNode[PdfNames.Subj] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets annotation object that represent the annotation that this annotation is "in reply to".
		/// (Optional; PDF1.5 and later).
		/// </summary>
		public PdfAnnotation InReplyTo
		{
			get
			{
				return m_inReplyToAnnot;
			}
			set
			{
				// Reference comparison, so any overloaded equality on annotation types is
				// bypassed.
				if ((object)value != (object)this.InReplyTo)
				{
					m_inReplyToAnnot = value;

					if (m_inReplyToAnnot == null)
					{
						// Unlinking removes both the reply target and the reply type.
						GenerateTreeNode[PdfNames.IRT] = null;
						GenerateTreeNode[PdfNames.RT] = null;
					}
					else
					{
						GenerateTreeNode[PdfNames.IRT] = value.GenerateTreeNode;
						// Replies are always hidden once linked.
						this.Hidden = true;

						// An existing reply type is kept. R is only a default.
						if (GenerateTreeNode[PdfNames.RT] == null)
						{
							GenerateTreeNode[PdfNames.RT] = PdfNames.R;
						}

						// A reply with no Rect of its own borrows the parent's.
						if (GenerateTreeNode[PdfNames.Rect] == null)
						{
							GenerateTreeNode[PdfNames.Rect] = m_inReplyToAnnot.GenerateTreeNode[PdfNames.Rect];
						}
					}
				}
			}
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Method for overriding by subclasses used to write additional attributes used only for this annotation type.
		/// </summary>
		/// <param name="xtw">reference to XmlTextWriter object.</param>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			// Fully opaque is omitted, and reading back an absent value yields 1.0 through the
			// getter's default.
			if (this.Opacity != 1.0)
			{
				// Invariant culture keeps the decimal separator matching the parse in ShowAspect.
				xtw.WriteAttributeString(FunctionResolver.OpenNode(84518), string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(635290), this.Opacity));
			}

			if (!string.IsNullOrEmpty(this.Subject))
			{
				xtw.WriteAttributeString(FunctionResolver.OpenNode(635660), this.Subject);
			}

			if (this.InReplyTo != null)
			{
				xtw.WriteAttributeString(FunctionResolver.OpenNode(635675), this.InReplyTo.ID);
			}
		}

		#endregion

		#region Internal methods

		internal override void ShowAspect(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
		{
			base.ShowAspect(node, nameCache);
			string opacityText;
			string subj;
			string inReplyToId;

			if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(84518)), out opacityText))
			{
				double value;

				// Unparsable text leaves opacity unchanged. Parsed values are clamped by the
				// setter.
				if (double.TryParse(opacityText, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
				{
					this.Opacity = value;
				}
			}

			if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(635660)), out subj))
			{
				this.Subject = subj;
			}

			if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(635675)), out inReplyToId))
			{
				// Only the id text is stored. No annotation object is resolved here.
				GenerateTreeNode[FunctionResolver.OpenNode(635694)] = new PdfCosString(inReplyToId);
			}
		}

		#endregion
	}
}
