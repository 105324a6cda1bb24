/*
 * Builds one handler per JoinView entry of a GroupEditor, choosing the handler class from the
 * entry's ListOptions, and runs the handlers as an ordered chain. SplitAddin stops at the first
 * handler whose ToggleServer returns true. DisposeAssistant forwards to the GroupEditor's
 * CloseBitmap.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class PathCollection : DiskInvoker
	{
		private IconInvoker[] subtables;
		public PathCollection(GroupEditor lookup)
		{
			reasonPosition = lookup;
			subtables = new IconInvoker[lookup.JoinView.Length];
			for (int index = 0; index < subtables.Length; index++)
			{
				switch (lookup.JoinView[index].ListOptions)
				{
					case 1:
						// Casting through object makes the compiler accept the conversion; an
						// entry of another runtime type throws InvalidCastException here.
						subtables[index] = new ClientQueue((IconFactory)(object)lookup.JoinView[index]);
						break;
					case 2:
						subtables[index] = new RegistryService((ComponentDictionary)(object)lookup.JoinView[index]);
						break;
					case 3:
						subtables[index] = new ActivatorSite((ToolbarToken)(object)lookup.JoinView[index]);
						break;
					case 4:
						subtables[index] = new AssemblyEditor((MemoryScope)(object)lookup.JoinView[index]);
						break;
					case 5:
						subtables[index] = new ProcessQueue((NetworkSite)(object)lookup.JoinView[index]);
						break;
					case 6:
						subtables[index] = new ClientDesigner((ReferenceTable)(object)lookup.JoinView[index]);
						break;
					case 7:
						subtables[index] = new ReferenceEditor((EmulatorSerializer)(object)lookup.JoinView[index]);
						break;
					case 8:
						subtables[index] = FormToken.OpenDisk((XmlFileTree)(object)lookup.JoinView[index]);
						break;
					case 9:
						subtables[index] = new AssemblyTable(PaneInfo.ReplaceView(82800));
						break;
				}
			}
		}
		/// <summary>
		/// The order of JoinView sets priority: with handlers 0 to 2, if handler 1 succeeds,
		/// handler 2 is never called.
		/// </summary>
		internal override bool SplitAddin(StubSerializer context)
		{
			bool applied = false;
			for (int index = 0; index < subtables.Length; index++)
			{
				applied = subtables[index].ToggleServer(context);
				if (applied)
				{
					break;
				}
			}
			return applied;
		}
		internal override bool DisposeAssistant(int glyph)
		{
			return reasonPosition.CloseBitmap(glyph);
		}
	}
}
