/*
 * Resolves a selection for one XmlFileLayout against tables held by a ReferenceFactory. FreePane
 * tests the layout's current image, maps it to a row of ViewBitmap through SelectPlugin, and then
 * ResolveMenu passes each PathInvoker in that row to the inherited ResolveConnection until one
 * succeeds.
 */
using MivaFen;
using MivaFen.Interactive.AcroForms;
using MivaFen.Operations;
using MivaFen.Zoo;

namespace MivaFen.Xamarin.Mac
{
	internal class ActivatorProvider : SelectionResolver
	{
		private ReferenceFactory lockHandle;

		internal ActivatorProvider(ReferenceFactory previousFilter)
		{
			this.lockHandle = previousFilter;
		}

		public override bool FreePane(XmlFileLayout previousFilter)
		{
			if (!this.lockHandle.ExitImage(previousFilter.ChangeDrive.UnregisterVector().InsertResource))
			{
				return false;
			}
			SelectionResolver.DatabaseLoader databaseLoader = new SelectionResolver.DatabaseLoader();
			// A single DatabaseLoader serves all three checks, each paired with a different member
			// of the factory as its lookup object.
			SelectionInvoker firstValues = new SelectionInvoker(databaseLoader, this.lockHandle.IncreaseIcon, databaseLoader, this.lockHandle.SelectPlugin, databaseLoader, this.lockHandle.FormatView);
			int index = this.lockHandle.SelectPlugin.EditDomain(previousFilter.ChangeDrive.UnregisterVector().InsertResource);
			// An index past the end of ViewBitmap means there is no path row for this image, so
			// resolution fails.
			if (index >= this.lockHandle.ViewBitmap.Length)
			{
				return false;
			}
			PathInvoker[] paths = this.lockHandle.ViewBitmap[index];
			return this.ResolveMenu(paths, previousFilter, firstValues);
		}

		private bool ResolveMenu(PathInvoker[] previousFilter, XmlFileLayout firstValues, SelectionInvoker lockHandle)
		{
			for (int i = 0; i < previousFilter.Length; i++)
			{
				if (this.ResolveConnection(firstValues, previousFilter[i].PublishActivator.Length, previousFilter[i].PublishActivator, 0, previousFilter[i].CopyPath, previousFilter[i].CopyPath.Length, previousFilter[i].TestWindow, previousFilter[i].TestWindow.Length, previousFilter[i].FormatProcess, lockHandle))
				{
					return true;
				}
			}
			return false;
		}
	}
}
