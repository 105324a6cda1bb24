using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;


namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents begin marked content property list operator.
	/// </summary>
	public class PdfBeginMarkedContentPropertyListOperator : PdfContentStreamOperator
	{
		#region private fields

		private PdfCosName tag;
		private PdfCosObject properties;

		#endregion

		/// <summary>
		/// Creates an instance of PdfBeginMarkedContentPropertyListOperator class.
		/// </summary>
		public PdfBeginMarkedContentPropertyListOperator()
			: base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
		{
		}

		/// <summary>
		/// Creates an instance of PdfBeginMarkedContentPropertyListOperator class.
		/// </summary>
		/// <param name="tag">Tag (Name).</param>
		/// <param name="properties">Properties (Name or Dictionary).</param>
		public PdfBeginMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
			: base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
		{
			this.tag = tag;
			this.properties = properties;
		}

		/// <summary>
		/// Gets and sets the tag with which marked content sequences will be identified (PdfCosName).
		/// </summary>
		public PdfCosName Tag
		{
			get { return tag; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Tag");
				}

				tag = value;
			}
		}

		/// <summary>
		/// Gets and sets the dictionary containing the marked content properties (PdfCosName or PdfCosDictionary).
		/// </summary>
		/// <seealso cref="PdfCosDictionary"/>
		/// <seealso cref="PdfCosName"/>
		/// <seealso cref="PdfCosObject"/>
		public PdfCosObject Properties
		{
			get { return properties; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Properties");
				}

				// Only a name, which refers to the Properties resource, or an inline dictionary is
				// accepted here. The constructor does not apply this check.
				if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary)
				{
					throw new ArgumentOutOfRangeException("Properties", "Properties must be either a COS name or a COS dictionary.");
				}

				properties = value;
			}
		}

		/// <summary>
		/// Emits "tag properties BDC". Each operand is serialized through Save, and whatever
		/// separator follows it is left to Save. The opcode comes last because content-stream
		/// operators are postfix.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			var context = new SaveContext(0, output, new PassThroughSecurityHandler(), false);

			if (tag != null)
			{
				tag.Save(context, 0);
			}

			if (properties != null)
			{
				// The same save context is shared with the tag, so both operands go to the same
				// output.
				properties.Save(context, 0);
			}

			base.Write(output);
		}
	}
}
