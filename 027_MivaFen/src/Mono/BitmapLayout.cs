/*
 * Parses a length-prefixed block out of a byte table. It reads three 4-byte integers from
 * consecutive offsets through ClientManager.AttachBookmark, and the third gives how many bytes
 * follow. Those bytes are copied into their own array after a bounds check.
 */
using System;
using System.Drawing.Drawing2D;

namespace MivaFen.Mono
{
	internal class BitmapLayout : StreamScope
	{
		internal byte[] nextOutput;
		internal int activeKeywords;
		internal int currentQuery;
		internal int reasonList;

		protected internal BitmapLayout ( int generatorToken, byte[] userDataSet , int activeKeywords, int reasonList ) : 
			base ( generatorToken , userDataSet , activeKeywords , reasonList )
		{
			// The parameter activeKeywords is a cursor that moves 4 bytes after each read, while
			// the field of the same name receives the second integer.
			this.reasonList = ClientManager.AttachBookmark ( userDataSet , activeKeywords );
			activeKeywords += 4;

			this.activeKeywords = ClientManager.AttachBookmark ( userDataSet, activeKeywords );
			activeKeywords += 4;

			currentQuery = ClientManager.AttachBookmark ( userDataSet , activeKeywords );
			activeKeywords += 4;

			int dataLength = currentQuery;
			// Example: with a start of 100 in a 130-byte table, the cursor reaches 112, so a
			// length of 20 exceeds 130 - 112 = 18 and throws, while 18 or less is copied.
			// Subtracting from Length rather than adding to the cursor keeps the check free of int
			// overflow.
			if ( dataLength < 0 || activeKeywords < 0 || activeKeywords > userDataSet.Length ||
				dataLength > userDataSet.Length - activeKeywords )
				throw new ArgumentException ( "Data length is outside the bounds of the table." );

			nextOutput = new byte [ dataLength ];

			Array.Copy ( userDataSet , activeKeywords, nextOutput , 0, dataLength );
		}
	}
}
