/*
 * If the event's DriveInvoker has ExitSolution set, recodes each menu item that reports
 * DeployOutline and sets a flag bit in the layout's firstVersion.
 */
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class AspectLayout : SelectionLayout
	{
		public AspectLayout()
			: base()
		{
		}

		public bool LoadAspect(DomainEventArgs args, MivaFen.Graphics.Fonts.Otf.OtfFont font, EmulatorLayout layout)
		{
			if (!((DriveInvoker)args.SelectPackage).ExitSolution)
				return false;

			int count = layout.RemoveIcon;
			MenuItemSettings[] items = layout.RegisterNetwork;

			for (int i = 0; i < count; i++)
			{
				if (items[i].DeployOutline())
				{
					int value = items[i].ToggleResource();

					// Odd ToggleResource results give 9 and even ones give 8; for example, 5 gives
					// 9.
					items[i].SelectPackage = (byte)((value % 2 != 0) ? (byte)0x0009 : (byte)0x0008);

					layout.firstVersion |= 16777216;
				}
			}

			return false;
		}
	}
}
