/*
 * Holds two jagged arrays, of ints and doubles, plus a static readonly integer with no
 * initializer, so OpenXmlFile always returns zero.
 */
using AppKit;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class RegistryProvider
	{
		internal static readonly int dataAvailable;

		internal int[][] wrapperEnabled;
		internal double[][] timerList;

		public RegistryProvider()
		{
		}

		internal int OpenXmlFile
		{
			get
			{
				return RegistryProvider.dataAvailable;
			}
		}
	}
}
