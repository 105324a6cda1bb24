/*
 * Builds QueueProvider entries from a TeltanexTree, one per run of items whose CloneReference low
 * nibble equals direction, after two flag-bit checks and an offset lookup through
 * adapter.PublishMenuItem.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class AddinTree
    {
        public AddinTree()
        {
        
        }

		internal static bool BatchBuildTeltanex(OtfFont adapter, TeltanexTree menu, int direction, int version, int format, int commandVersion)
		{
			if ((menu.urlInstance & 16) != 0) return false;
			if ((menu.activeColor & 64) == 0) return false;

			int offs = adapter.PublishMenuItem(9676, null);
			if (offs == -1) return false;

			QueueProvider hdr = new QueueProvider();
			hdr.ResolveActivity = 9676;
			hdr.ReduceResource = (byte)version;
			if (commandVersion != -1)
				hdr.Enable = (byte)commandVersion;

			hdr.ResolveActivity = offs;
			menu.ToggleAssembly();
			menu.CloseDockingPane = 0;
			int lastLen = 0;
			// Nothing in the loop changes CloseDockingPane directly, so it ends only as the calls
			// on menu advance it.
			while (menu.CloseDockingPane < menu.AttachConfig)
			{
				int nlen = menu.IncreasePackage().CloneReference;
				// lastLen starts at 0, so with direction 3 an item with CloneReference 0x13 starts
				// a run (0x13 & 0x0F is 3), while a following item with the same 0x13 falls to the
				// else branch.
				if (lastLen != nlen && ((nlen & 0x0F) == direction))
				{
					lastLen = nlen;

					QueueProvider th = new QueueProvider(hdr);
					th.DisableDevice = menu.IncreasePackage().DisableDevice;
					th.FindPlugin = menu.IncreasePackage().FindPlugin;
					th.CloneReference = menu.IncreasePackage().CloneReference;
					if (format != -1)
					{
						while (menu.CloseDockingPane < menu.AttachConfig)
						{
							if (!(lastLen == menu.IncreasePackage().CloneReference &&
							((menu.IncreasePackage().ReduceResource) ==
							format)))
								break;
							 
							bool rv = menu.GenerateContext();
						}
					}

					menu.ChangeComponent(th);
				}
				else
				{
					menu.GenerateContext();
				}
			}
			bool v = menu.UncheckDomain();

            return true;
		}
    }
}
