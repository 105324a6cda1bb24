/*
 * DomainOptions only carries four ints, a regex GroupCollection and a byte. EmulatorDictionary is
 * a single shared instance, built once when the type initializes and exposed through DeployFile.
 */
using System.Text.RegularExpressions;

namespace MivaFen.Xamarin.Android
{
	internal class DomainOptions
	{
		internal int timerPosition;
		internal int parentContainer;
		internal int uriCount;
		internal int pathToken;
		internal GroupCollection messagePosition;
		internal byte variableCollection;
		public DomainOptions()
		{
		}
	}
	internal class EmulatorDictionary : FileSite
	{
		internal EmulatorDictionary()
		{
			childFilter = OutlineManager.GenerateWindow(620183);
			// This is an identity fill, so each slot holds its own index, cast to byte, which
			// wraps after 255.
			for (int i = 0; i < logCollection.Length; i++)
				logCollection[i] = (byte)i;
			name = OutlineManager.GenerateWindow(69807);
		}
		private static EmulatorDictionary pathToken = new EmulatorDictionary();
		internal static EmulatorDictionary DeployFile
		{
			get
			{
				return pathToken;
			}
		}
	}
}
