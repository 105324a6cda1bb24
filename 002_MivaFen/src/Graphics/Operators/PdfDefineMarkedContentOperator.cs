using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents define marked content operator.
	/// </summary>
	public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
	{
		#region private fields

		private PdfCosName tag;

		#endregion

		/// <summary>
		/// Creates an instance of PdfDefineMarkedContentOperator class.
		/// </summary>
		public PdfDefineMarkedContentOperator()
			: base(PdfContentStreamOperatorType.DefineMarkedContent)
		{
		}


		/// <summary>
		/// Creates an instance of PdfDefineMarkedContentOperator class.
		/// </summary>
		/// <param name="tag">Tag (Name).</param>
		public PdfDefineMarkedContentOperator(PdfCosName tag)
			: base(PdfContentStreamOperatorType.DefineMarkedContent)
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
		/// Emits "/Tag MP". The tag is omitted only when it was never set.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			if (tag != null)
			{
				ContentStreamWriter.WriteText(output, tag.Value);
				output.WriteByte(0x20); //SAVE_SPACE
			}

			base.Write(output);
		}
	}
}
