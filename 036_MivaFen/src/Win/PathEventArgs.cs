/*
 * Parses a COLR table header, then reads the base glyph records from one offset and the layer
 * records from another, both measured from the table start. Base records go into a dictionary
 * keyed by glyph id. Layers go into an array in file order.
 */
using System.Collections.Generic;
using System.IO;
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Support for the COLR table
	/// </summary>
	internal class PathEventArgs : OtfTable
	{
		private ushort urlPosition;
		private Dictionary<ushort, OutlineHelper> lastCancel;
		private CommandTree [] managerSet;


		/// <summary>
		///  Sets the table tag
		/// </summary>
		internal PathEventArgs ()
		{
			tag = 0x434F4C52;
			// Created here so FindAspect is never null, even for a table with no base glyph
			// records.
			lastCancel = new Dictionary<ushort, OutlineHelper> ();
		}

		/// <summary>
		///  Base glyph records by glyph id
		/// </summary>
		internal Dictionary<ushort, OutlineHelper> FindAspect { get { return lastCancel; } }

		/// <summary>
		///  Layer records
		/// </summary>
		internal CommandTree [] CloneSymbol { get { return managerSet; } }

		/// <summary>
		///  Reads the table with its base glyph and layer records
		/// </summary>
		internal static PathEventArgs SearchAspect (Stream nextWrapper, uint lockList)
		{
			long optionsHandle = nextWrapper.Position;
			PathEventArgs wrapperDisposed = new PathEventArgs ();
			if (lockList > 0) {
				wrapperDisposed.IsValid = optionsHandle + lockList <= nextWrapper.Length;
			}

			wrapperDisposed.urlPosition = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			// Header order is version, base record count, base records offset, layer records
			// offset, then layer count.
			ushort addressList = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			uint currentAddress = RebuildSelection (nextWrapper, ref wrapperDisposed.isValid);
			uint keywordsCache = RebuildSelection (nextWrapper, ref wrapperDisposed.isValid);
			ushort filterHeader = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);

			// OK now do the things that require random access
			long generatorFilter = nextWrapper.Seek (optionsHandle + currentAddress, SeekOrigin.Begin);
			for (int previousGenerator = 0; previousGenerator < addressList; previousGenerator++) {
				OutlineHelper filterToken = OutlineHelper.SearchAspect (nextWrapper, 0);
				// Records are keyed by their glyph id, so a repeated id overwrites the earlier
				// record. The dictionary can therefore hold fewer entries than the count.
				wrapperDisposed.lastCancel [filterToken.ConnectXmlFile] = filterToken;
			}

			// Layer records are read back to back from their offset. A zero count gives an empty
			// array.
			wrapperDisposed.managerSet = new CommandTree [filterHeader];
			long wrapperID = nextWrapper.Seek (optionsHandle + keywordsCache, SeekOrigin.Begin);
			for (int cancelID = 0; cancelID < filterHeader; cancelID++) {
				wrapperDisposed.managerSet [cancelID] = CommandTree.SearchAspect (nextWrapper, 0);
			}

			return wrapperDisposed;
		}
	}
}
