/*
 * Fills rasterized shapes from an int array. NavigateProcess hands each finished scanline to the
 * target painter, while DisconnectForm passes each run to a ComponentSite together with the
 * nodeInitialized array and then paints that array from index 0 with the line's coverage.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class PageStack
	{
		internal int[] nodeInitialized;

		internal PageStack(int[] source)
		{
			nodeInitialized = source;
		}

		internal void NavigateProcess(StreamResolver resolver, EditorLayout layout, PaneConverter target, bool aliased, double opacity)
		{
			if (resolver.OpenPath())
			{
				// A null mask makes the layout keep its own line buffer, which ResolveServer
				// passes on as coverage.
				layout.BuildFile(resolver.generatorID.containerSet, resolver.generatorID.userDataHeader, null);
				while (resolver.RemoveCommand(layout, aliased, opacity))
				{
					target.BuildPage(layout);
				}
			}
		}

		internal void DisconnectForm(StreamResolver resolver, EditorLayout layout, PaneConverter target, ComponentSite site)
		{
			if (resolver.OpenPath())
			{
				layout.BuildFile(resolver.generatorID.containerSet, resolver.generatorID.userDataHeader, null);
				site.EnableForm();
				// Coverage here is unaliased and at full opacity.
				while (resolver.RemoveCommand(layout, false, 1.0))
				{
					ResolveServer(layout, target, site);
				}
			}
		}

		internal void ResolveServer(EditorLayout layout, PaneConverter target, ComponentSite site)
		{
			int line = layout.ChangeResource;
			int spanCount = layout.FreeAddin();
			for (int i = 1; i <= spanCount; i++)
			{
				site.AttachIcon(nodeInitialized, 0, layout.filterAvailable[i].nodeInitialized, line, layout.filterAvailable[i].nextData);
				target.SplitBookmark(layout.filterAvailable[i].nodeInitialized, line, layout.filterAvailable[i].nextData, nodeInitialized, 0, layout.parentAddress, layout.filterAvailable[i].childId);
			}
		}
	}
}
