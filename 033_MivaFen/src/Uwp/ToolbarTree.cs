/*
 * Bit flags, each a distinct power of two. DICTIONARY_ERR combines the three highest: 16 | 32 | 64
 * = 112.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class ToolbarTree
	{
		internal const int TABLE_VALIDITY = 2;
		internal const int RESERVED_VALIDITY = 4;
		internal const int SYSTEM_VALIDITY = 8;
		internal const int RELATIVE_POS_VALIDITY = 16;
		internal const int RETURN_INFO_VALIDITY = 32;
		internal const int TTC_VALIDITY = 64;
		internal const int DICTIONARY_ERR = (RELATIVE_POS_VALIDITY |
			RETURN_INFO_VALIDITY | TTC_VALIDITY);
	}
}
