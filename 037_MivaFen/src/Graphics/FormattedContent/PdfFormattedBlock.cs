using System;
using System.IO;
using MivaFen.Actions;
using MivaFen.LogicalStructure;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Represents a base class for blocks of formatted content.
	/// </summary>
	public abstract class PdfFormattedBlock
	{
		/// <summary>
		/// For internal use.
		/// </summary>
		protected PdfStructureElement structureElement;

		/// <summary>
		/// For internal use.
		/// </summary>
		protected PdfAction action;

		private bool m_isMarked;

		/// <summary>
		/// Initializes a new instance of the PdfFormattedBlock class.
		/// </summary>
		public PdfFormattedBlock()
		{
		}

		/// <summary>
		/// Gets the associated structure element(if any) that contains this block.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get
			{
				return structureElement;
			}
			set
			{
				structureElement = value;
			}
		}

		/// <summary>
		/// Gets or sets the action that will be executed when user clicks this block.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
			}
		}

		/// <summary>
		/// Blocks that do not override this measure as zero wide and zero high.
		/// </summary>
		internal virtual double MeasuredWidth
		{
			get
			{
				return 0.0;
			}
		}

		internal virtual double TrimmedWidth
		{
			get
			{
				return MeasuredWidth;
			}
		}

		internal virtual double MeasuredHeight
		{
			get
			{
				return 0.0;
			}
		}

		/// <summary>
		/// The base setter discards the value, so only derived blocks that override it keep a line
		/// height.
		/// </summary>
		internal virtual double LineHeight
		{
			get
			{
				return MeasuredHeight;
			}
			set
			{
			}
		}

		internal bool IsMarked
		{
			get
			{
				return m_isMarked;
			}
			set
			{
				m_isMarked = value;
			}
		}

		internal virtual bool IsLineBreak
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The base block never merges, and MergeWith does nothing unless it is overridden.
		/// </summary>
		internal virtual bool CanMergeWith(PdfFormattedBlock nextBlock)
		{
			return false;
		}

		internal virtual void MergeWith(PdfFormattedBlock nextBlock)
		{
		}

		/// <summary>
		/// The base block writes nothing and returns false, so derived blocks must override this to
		/// produce output.
		/// </summary>
		internal virtual bool WriteContent(Stream output, byte[] data, byte[] previousData, double offset)
		{
			return false;
		}
	}
}
