/*
 * Parses a uint multiplier followed by a ControlToken, and overrides FreeToolbox to scale the
 * difference between two ushort values by that multiplier.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class AspectToken:NetworkDictionary
	{
		private uint previousFont;
		private ControlToken nextMessage;

		internal AspectToken()
		{
		}

		internal static AspectToken PrintComponent(Stream activeMessage)
		{
			var header = new AspectToken();

			header.previousFont = OtfTable.CheckServer(activeMessage, ref header.isValid);
			header.nextMessage = ControlToken.PrintComponent(activeMessage, 0);

			return header;
		}

		/// <summary>
		/// For example, 10 and 4 with multiplier 6 give (10 - 4) * 6 = 36. The difference is an int
		/// and the product a long before the cast to uint.
		/// </summary>
		internal override uint FreeToolbox(ushort activeMessage, ushort nextReason)
		{
			return (uint)((activeMessage - nextReason) * previousFont);
		}
	}
}
