/*
 * Holds a PDF name whose text must begin with a slash, and compares and hashes by that text so
 * names can serve as dictionary keys; the internal VerbatimCosName keeps the same checks but
 * writes the text as stored.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Cos
{
	public class PdfCosName : PdfCosObject
	{
		protected string value;

		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				// Null or empty is rejected first, then anything without a leading slash: "Type"
				// throws, "/Type" is stored.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("Value cannot be null or empty.");
				}
				if (!value.StartsWith("/"))
				{
					throw new ArgumentException("PDF names must start with /.");
				}
				this.value = value;
			}
		}

		public PdfCosName()
		{
			objectType = PdfCosObjectType.Name;
		}

		/// <summary>
		/// Assigning through the property applies the same validation, and DeepCopy goes through
		/// this constructor too.
		/// </summary>
		public PdfCosName(string value)
			: this()
		{
			Value = value;
		}

		public override string ToString()
		{
			return value;
		}

		internal override void Save(NetCore.SaveContext saveContext, long objectNumber)
		{
			// The name goes through PdfSyntaxHelper before writing, unlike VerbatimCosName below.
			NetCore.ContentStreamWriter.WriteText(saveContext.Stream, NetCore.PdfSyntaxHelper.EncodeName(value, true));
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosName pdfCosName = objectToMatch as PdfCosName;
			if (pdfCosName == null)
			{
				return false;
			}
			return pdfCosName.Value == Value;
		}

		internal override PdfCosObject DeepCopy()
		{
			return new PdfCosName(value);
		}

		public override bool Equals(object obj)
		{
			PdfCosName pdfCosName = obj as PdfCosName;
			if (pdfCosName == null)
			{
				return false;
			}
			return value.CompareTo(pdfCosName.Value) == 0;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
	}
}
namespace MivaFen.NetCore
{
	internal class VerbatimCosName : PdfCosName
	{
		public VerbatimCosName(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Because the text is written unencoded, it must already be valid name syntax; the slash
		/// check in the base setter still applies.
		/// </summary>
		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteText(saveContext.Stream, value);
		}
	}
}
