/*
 * Reads two 4-byte integers at the given offset, then copies the zero-terminated byte run that
 * follows them into nextOutput, leaving out the terminator.
 */
using System;

namespace MivaFen.Mono
{
	internal class SolutionConverter : StreamScope
	{
		internal byte[] nextOutput;
		internal int activeKeywords;
		internal int reasonList;
		
		protected internal SolutionConverter ( int generatorToken , byte[] userDataSet , int activeKeywords , int reasonList ) 
			: base ( generatorToken , userDataSet , activeKeywords , reasonList )
		{
			this.reasonList = ClientManager.AttachBookmark ( userDataSet, activeKeywords );
			activeKeywords = activeKeywords + 4;

			this.activeKeywords = ClientManager.AttachBookmark ( userDataSet, activeKeywords );
			activeKeywords = activeKeywords + 4;

			int counter = 0;
			// Example: three nonzero bytes followed by a zero give a counter of 3. If no zero byte
			// appears before the end, indexing past the array throws IndexOutOfRangeException.
			for (  ; userDataSet [ activeKeywords + counter ] != 0 ; counter++ )
			{}

			nextOutput = new byte [ counter ];

			Array.Copy ( userDataSet , activeKeywords, nextOutput , 0, counter );
		}
	}
}
