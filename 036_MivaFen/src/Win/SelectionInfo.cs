/*
 * Parses a DSIG table header made of a 32-bit version, a 16-bit signature count and 16-bit flags,
 * then reads that many signature records in sequence. Each record is given the table start so it
 * can find its signature block, because record offsets are relative to the table and not to the
 * record.
 */
using System;
using System.IO;
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Support for the DSIG table
	/// </summary>
	internal class SelectionInfo : OtfTable
	{
		private uint urlPosition;
		private ushort urlMap;
		private ushort rootCaption;
		private DomainManager[] colorInstance;

		
		/// <summary>
		///  Sets the table tag
		/// </summary>
		internal SelectionInfo ()
		{
			tag = 0x44534947;
		}

		/// <summary>
		///  Table version
		/// </summary>
		internal uint ViewBookmark { get { return urlPosition; } set { urlPosition = value; } }

		/// <summary>
		///  Signature count in this table
		/// </summary>
		internal ushort ViewEditor { get { return urlMap; } set { urlMap = value; } }

		/// <summary>
		///  Flags
		/// </summary>
		internal ushort ExtractTemplate { get { return rootCaption; } set { rootCaption = value; } }

		/// <summary>
		///  Signature records
		/// </summary>
		internal DomainManager[] ClearFunction { get { return colorInstance; } set { colorInstance = value; } }

		/// <summary>
		///  Reads the table with its signature records
		/// </summary>
		internal static SelectionInfo SearchAspect (Stream nextWrapper, uint lockList)
		{
			SelectionInfo optionsHandle = new SelectionInfo ();

			if (lockList > 0) {
				optionsHandle.IsValid = nextWrapper.Position + lockList <= nextWrapper.Length;
			}
			// Offsets within the records are relative to the start of the table
			long wrapperDisposed = nextWrapper.Position;

			// Read the data
			optionsHandle.urlPosition = RebuildSelection (nextWrapper, ref optionsHandle.isValid);
			optionsHandle.urlMap = AllocateOutline (nextWrapper, ref optionsHandle.isValid);
			optionsHandle.rootCaption = AllocateOutline (nextWrapper, ref optionsHandle.isValid);

			// The array is sized by the header count. A count of 0 leaves it empty and reads no
			// records.
			optionsHandle.colorInstance = new DomainManager [optionsHandle.urlMap];
			for (int keywordsCache = 0; keywordsCache < optionsHandle.urlMap; keywordsCache++) {
				// Every record gets the same table start, captured before the header was read.
				optionsHandle.colorInstance [keywordsCache] = DomainManager.SearchAspect (nextWrapper, 0, wrapperDisposed);
			}

			return optionsHandle;
		}
	}
}
