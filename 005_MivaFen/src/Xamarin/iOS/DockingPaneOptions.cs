/*
 * Parses a table made of one header value followed by a counted run of ProjectInvoker records read
 * back to back. It also reports whether any record has ExtractConnection set.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class DockingPaneOptions : OtfTable
	{
		ushort lastUrl;

		ProjectInvoker[] rootNode;

		internal DockingPaneOptions()
		{
			tag = 0x6B65726E;
		}


		internal ProjectInvoker[] SortControl
		{
			get
			{
				return rootNode;
			}
		}


		internal bool ToggleTeltanex
		{
			get
			{
				// Returns on the first match; rootNode is set only by PublishMenuItem, so the
				// table must be parsed first.
				for (int i = 0; i < rootNode.Length; i++)
				{
					if (rootNode[i].ExtractConnection)
						return true;
				}

				return false;
			}
		}


		internal bool RebuildDirectory
		{
			get
			{
				return false;
			}
		}


		internal static DockingPaneOptions PublishMenuItem(Stream activeValues, uint urlDisposed, ushort keywordsMap)
		{
			long num = activeValues.Position;
			DockingPaneOptions ourAction = new DockingPaneOptions();

			if (urlDisposed > 0)
				ourAction.IsValid = num + urlDisposed <= activeValues.Length;

			ourAction.lastUrl = OtfTable.DeleteView(activeValues, ref ourAction.isValid);
			// Record count; zero gives an empty array.
			ushort num2 = OtfTable.DeleteView(activeValues, ref ourAction.isValid);
			ourAction.rootNode = new ProjectInvoker[num2];

			for (int i = 0; i < num2; i++)
				ourAction.rootNode[i] = ProjectInvoker.PublishMenuItem(activeValues, 0, keywordsMap);

			return ourAction;
		}
	}
}
