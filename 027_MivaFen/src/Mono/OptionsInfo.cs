using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	/// <summary>
	/// Base class for Lookup subtable classes. Lookup is a part of Lookup List OpenType table.
	/// </summary>
	internal class OptionsInfo : TeltanexToken
	{
		/// <summary>
		/// Type of the lookup.
		/// </summary>
		protected ushort urlInstance;
		/// <summary>
		/// Parent
		/// </summary>
		private BitmapAttribute currentCaption;



		/// <summary>
		/// Creates instance of OptionsInfo class.
		/// </summary>
		public OptionsInfo()
		{ }


		/// <summary>
		/// Gets the type of the lookup.
		/// </summary>
		internal ushort ReduceQueue
		{
			get { return this.urlInstance; }
			set { this.urlInstance = value; }
		}


		/// <summary>
		/// Gets the parent (Substitution table. The reference may be null.
		/// </summary>
		protected BitmapAttribute OpenQueue
		{
			get { return this.currentCaption; }
			set { this.currentCaption = value; }
		}


		/// <summary>
		/// Reads the subtable data. Returns null if the format of the table is not recognized.
		/// </summary>
		/// <param name="stream">The stream that holds the OpenType font data.</param>
		/// <param name="firstNode">The parent table of the subtable.</param>
		/// <returns>An instance of any of the derived classes. Returns null if unknown subtable format.</returns>
		internal static OptionsInfo AllocateMenu(Stream stream, BitmapAttribute firstNode)
		{
			// based on the format of the subtable reads the table data

			long startPosition = stream.Position;

			// Stays null for any format other than 1, 2 or 3, and callers receive null in that
			// case.
			OptionsInfo ss = null;

			bool isValid = true;

			ushort lookupType = OtfTable.JoinImage(stream, ref isValid);

			if (isValid)
			{
				// The format value was read only to choose a reader, so the stream is moved back
				// two bytes; each reader then reads the format itself from the subtable start.
				long offset = stream.Seek(-2, SeekOrigin.Current);

				switch (lookupType)
				{
					case 0x0001:
						ss = OptionsInvoker.RemoveDialog(stream);
						break;

					case 0x0002:
						ss = LineCollection.SearchDevice(stream);
						break;

					case 0x0003:
						ss = TemplateTable.TestToolbox(stream);
						break;

				}
			}

			// The parent and the type are set after reading, so the reader's own value of the
			// first field is replaced by the same format number.
			if (ss != null)
			{
				ss.currentCaption = firstNode;
				ss.urlInstance = lookupType;
			}

			return ss;
		}

        /// <summary>
        /// Base implementation performs no substitution.
        /// </summary>
        /// <param name="syncObjectHandle">An array of original glyphs.</param>
        /// <returns>Always null.</returns>
        internal override ushort[] OpenControl(params ushort[] syncObjectHandle)
		{
			// Returning null, not the input, lets callers tell that this subtable made no
			// substitution.
			return null;
		}

		public override string ToString()
		{
			return ClientSettings.CloneDirectory(130767);
		}
	}
}
