/*
 * Defines five integer constants numbered 0 to 4, and nothing else.
 */
using System.Xml.Schema;

namespace MivaFen.Xamarin.Mac
{
	internal class CommandLoader
	{
		internal const int exchangeServer = 0;

		internal const int TokenModel = 1;

		internal const int jQueryObject = 2;

		internal const int end = 3;

		internal const int moveExpression = 4;
	}
}
