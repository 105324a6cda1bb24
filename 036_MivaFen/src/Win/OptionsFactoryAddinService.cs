/*
 * Holds three 17-element arrays (one int, two short) and a 256-element int array; it has no
 * behavior.
 */
using System.Diagnostics.CodeAnalysis;


namespace MivaFen.Win
{
	internal class OptionsFactoryAddinService
	{
		internal int[] uriHeader = new int[17];

		internal short[] keywordsCollection = new short[17];

		internal short[] versionToken = new short[17];

		internal int[] dataHeader = new int[256];
	}
}
