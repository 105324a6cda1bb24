/*
 * Reads and writes a directory of embedded objects: a count at PackageList.rootUrl, followed by
 * 12-byte records of three integers that point at data blocks elsewhere in the table. The
 * constructor parses every record into a PageService, builds an object from it with
 * StreamScope.CleanDrive and stores that object under its childQuery. JoinServer writes the count,
 * the records and the data back to a stream, packing the blocks right after the record table in
 * the same order.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Mono
{
	internal class BookmarkLayout : Dictionary<object, object>
	{
		/// <summary>
		/// One directory record, whose size in bytes is generatorToken. The constructor puts its
		/// first argument in reasonList, its second in activeKeywords and its third in userDataSet,
		/// so field names do not match parameter names.
		/// </summary>
		private class PageService
		{
			internal static readonly int generatorToken;
			internal readonly int userDataSet;
			internal readonly int activeKeywords;
			internal readonly int reasonList;
			
			static PageService ()
			{
				generatorToken = 12;
			}

			internal PageService ( int generatorToken , int userDataSet , int activeKeywords )
			{
				reasonList = generatorToken;
				this.activeKeywords = userDataSet;
				this.userDataSet = activeKeywords;
			}
		}

		private static readonly int generatorToken;
		private static readonly int userDataSet;

		private readonly int activeKeywords;
		
		static BookmarkLayout ()
		{
			// The count sits at rootUrl, and the first record starts 4 bytes later.
			generatorToken = PackageList.rootUrl;
			userDataSet = generatorToken + 4;
		}

		/// <summary>
		/// Holds the records in the order they were read, which JoinServer follows when writing,
		/// since dictionary enumeration order is not guaranteed.
		/// </summary>
		private readonly List<object> reasonList = new List<object> ( 10 );

		protected internal BookmarkLayout ( byte[] generatorToken )
		{
			activeKeywords = ClientManager.AttachBookmark ( generatorToken , BookmarkLayout.generatorToken );

			int sourceId = userDataSet;

			//read fonts page service
			for ( int i = 0 ; i < activeKeywords ; i++ )
			{
				int fontOffset = ClientManager.AttachBookmark ( generatorToken , sourceId );
				int fontLength = ClientManager.AttachBookmark ( generatorToken , sourceId + 4 );
				int pageServiceOffset = ClientManager.AttachBookmark ( generatorToken , sourceId + 8 );

				reasonList.Add ( new PageService ( fontOffset , fontLength , pageServiceOffset ) );

				sourceId = sourceId + PageService.generatorToken;
			}

			//read font objects
			foreach ( PageService networkAccount in reasonList )
			{
				StreamScope method = StreamScope.CleanDrive ( networkAccount.reasonList , generatorToken , 
					networkAccount.activeKeywords, networkAccount.userDataSet );
				// The indexer assignment means a later record with the same key replaces the
				// earlier entry instead of throwing.
				base [ method.childQuery ] = method;
			}
		}

		internal static BookmarkLayout OrderDeployment ( byte[] generatorToken )
		{
			return new BookmarkLayout ( generatorToken );
		}

		internal virtual void JoinServer ( Stream generatorToken )
		{
			int numFonts = reasonList.Count;
			int fontDirectoryHeaderOffset = PackageList.rootUrl;

            int header_size = fontDirectoryHeaderOffset + 4;
            // Example: with 3 records the table takes 36 bytes, so block data starts at rootUrl +
            // 40.
            int record_size = 3 * numFonts * 4;
            int fontDataOffset = header_size + record_size;

            generatorToken.Seek(fontDirectoryHeaderOffset, SeekOrigin.Begin);
			new BinaryWriter ( generatorToken ).Write ( numFonts );

			int recordOffset = header_size;
			int fontOffset = fontDataOffset;

			//write font directory
			foreach ( PageService networkAccount in reasonList )
			{
				// Looks up the object by the record's first field, the same value passed first to
				// CleanDrive.
				var method = (StreamScope)base [ networkAccount.reasonList ];

                generatorToken.Seek(recordOffset, SeekOrigin.Begin);
				new BinaryWriter ( generatorToken ).Write ( method.childQuery );
				new BinaryWriter ( generatorToken ).Write ( fontOffset );
				new BinaryWriter ( generatorToken ).Write ( method.previousLog );

				recordOffset = recordOffset + PageService.generatorToken;

                generatorToken.Seek(fontOffset, SeekOrigin.Begin);
				generatorToken.Write ( method.variableHandle , method.nextWindow , method.previousLog );

				// Blocks are packed back to back, so each record is written with its new offset,
				// not the one that was read.
				fontOffset = fontOffset + method.previousLog;
			}
		}
	}
}
