using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;


namespace MivaFen.Graphics.Operators 
{
	/// <summary>
	/// Represents begin marked content operator.
	/// </summary>
	public class PdfBeginMarkedContentOperator : PdfContentStreamOperator
	{
		#region private fields

		private PdfCosName tag;

		#endregion

		/// <summary>
		/// Creates an instance of PdfBeginMarkedContentOperator class.
		/// </summary>
		public PdfBeginMarkedContentOperator()
			: base(PdfContentStreamOperatorType.BeginMarkedContent)
		{
		}


		/// <summary>
		/// Creates an instance of PdfBeginMarkedContentOperator class.
		/// </summary>
		/// <param name="tag">Tag (Name).</param>
		public PdfBeginMarkedContentOperator(PdfCosName tag)
			: base(PdfContentStreamOperatorType.BeginMarkedContent)
		{
			this.tag = tag;
		}


		/// <summary>
		/// Gets and sets the tag with which marked content sequences will be identified (Name).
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
		/// Emits "/Tag BMC". The tag is skipped when it is null, which only the parameterless
		/// constructor allows, because the setter rejects null.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			if (tag != null)
			{
				// Value is written as stored. Any leading slash or escaping must already be part
				// of the name's value.
				ContentStreamWriter.WriteText(output, tag.Value);
				output.WriteByte(0x20); //SAVE_SPACE
			}

			base.Write(output);
		}
	}
}
