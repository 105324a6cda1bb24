/*
 * Only declares compile-time integer constants; the class has no methods or state.
 */
using System;

namespace MivaFen.Wpf
{
	internal class StreamService
	{
		internal const Int32 generator = 31;
		internal const Int32 currentManager = 32;
		/// <summary>
		/// This and the next two double in turn: 64, 128, 256.
		/// </summary>
		internal const Int32 parentAddress = 64;
		internal const Int32 syncObjectLength = 128;
		internal const Int32 childName = 256;
		/// <summary>
		/// Equal in value to currentManager.
		/// </summary>
		internal const Int32 keywordsHandle = 32;		
    }
}
