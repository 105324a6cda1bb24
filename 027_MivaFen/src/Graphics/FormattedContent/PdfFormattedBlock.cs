/*
 * Base type for one piece of formatted text. It holds a structure element and an action that any
 * kind of block can carry. Its virtual metrics default to zero, and its break, merge and write
 * hooks default to doing nothing, so a subclass overrides only what it supports.
 */
using System;
using System.IO;
using MivaFen.LogicalStructure;
using MivaFen.Actions;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Defines block of text with specific content.
	/// </summary>
	public abstract class PdfFormattedBlock
	{
		#region Protected fields

		protected PdfStructureElement structureElement;

        protected PdfAction action;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes new instance of PdfFormattedBlock.
		/// </summary>
		public PdfFormattedBlock()
		{
		}
		#endregion
		
		/// <summary>
		/// Gets or sets structure element.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get { return this.structureElement; }
			set { this.structureElement = value; }
		}

        /// <summary>
        /// Action element for defining PDF links, event handlers and scripting.
        /// </summary>
        public PdfAction Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        #region Internal properties
		internal virtual double FontSize
		{
			get
			{
				return 0;
			}
		}

        internal virtual double Ascent
		{
			get
			{
				return 0;
			}
		}

        internal virtual double SpaceWidth
		{
			get
			{
				// Defaults to the font size, so a subclass that overrides only FontSize gets a
				// matching space width; with the base FontSize this is 0.
				return FontSize;
			}
		}
		
		internal virtual double Height
		{
			get
			{
				return Ascent;
			}
			// The setter discards the value, so in this base type Height always reads back as
			// Ascent.
			set
			{
			}
		}
		#endregion
		
		#region Internal methods
		
		internal bool IsJustified
		{
			get { return isJustified; }
			set { isJustified = value; }
		}
		
		bool isJustified;

        internal virtual bool IsLineBreakOnly
		{
			get { return false; }
		}

        /// <summary>
        /// The base version makes no break and leaves remainder untouched.
        /// </summary>
        internal virtual bool BreakLine(PdfFormattedBlock remainder)
		{
			return false;
		}

        internal virtual void MergeStyle(PdfFormattedBlock remainder)
		{
		}
		
		internal virtual bool WriteText(Stream stream, byte[] startBytes, byte[] endBytes, double offset)
		{
			return false;
		}
		#endregion
	}
}
