/*
 * Plain state holder with a four-element flag array, two four-element integer arrays and five
 * integer fields; it has no behavior.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core.Cos;


namespace MivaFen.Win
{
	internal class CommandFactoryAddinService
	{
		internal bool[] uriHeader = new bool[4];

		internal int keywordsCollection;

		internal int[] versionToken = new int[4];

		internal int[] dataHeader = new int[4];

		internal int currentCaption;

		internal int namesInstance;

		internal int currentName;

		internal int parentOutput;
	}
}
