using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents define marked content property list operator.
	/// </summary>
	public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
	{
		#region private fields

		private PdfCosName tag;
		private PdfCosObject properties;

		#endregion

		/// <summary>
		/// Creates an instance of PdfDefineMarkedContentPropertyListOperator class.
		/// </summary>
		public PdfDefineMarkedContentPropertyListOperator()
			: base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
		{
		}

		/// <summary>
		/// Creates an instance of PdfDefineMarkedContentPropertyListOperator class.
		/// </summary>
		/// <param name="tag">Tag (Name).</param>
		/// <param name="properties">Properties (Name or Dictionary).</param>
		public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
			: base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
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

				if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary)
				{
					throw new ArgumentOutOfRangeException("Properties", "Properties must be either a COS name or a COS dictionary.");
				}

				properties = value;
			}
		}

		/// <summary>
		/// Emits "tag properties DP" with a space after each present operand, so the opcode is
		/// never glued to a preceding token.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			if (tag != null)
			{
				ContentStreamWriter.WriteText(output, tag.Value);
				output.WriteByte(0x20); //SAVE_SPACE
			}

			if (properties != null)
			{
				var context = new SaveContext(0, output, new PassThroughSecurityHandler(), false);
				properties.Save(context, 0);
				output.WriteByte(0x20); //SAVE_SPACE
			}

			base.Write(output);
		}
	}
}
