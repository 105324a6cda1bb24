/*
 * Named integer flag values: single bits from 2 to 64, plus 112, which combines 16, 32 and 64.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
	internal class NodeProvider
	{
		internal const int activeUserData = 2;

		internal const int generatorHandle = 4;

		internal const int filterList = 8;

		internal const int optionsToken = 16;

		internal const int uriMap = 32;

		internal const int rootVersion = 64;

		internal const int syncObjectCount = 112;
	}
}
