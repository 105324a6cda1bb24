/*
 * Builds one MenuItemAttribute from fixed values and returns it: it sets two properties, adds one
 * ConfigHelper to BuildActivity, adds one BitmapSettings per table row to DisconnectCommand, and
 * appends four numbers to DisconnectPlugin.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal partial class MenuItemAttribute
	{
		private static MenuItemAttribute OpenView()
		{
			var returnValue = new MenuItemAttribute();

			returnValue.PrintServer = FileCollection.DetachQueue(619765);

			returnValue.ProcessLine = true;

			returnValue.BuildActivity.Add(new ConfigHelper(0, 0, 0));

			ushort[,] definitions = new ushort[,]
			{
				{ 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 }
			};

			for (var i = 0; i < definitions.GetLength(0); i++)
			{
				// The middle column packs two values: the bits above the low two become the second
				// argument, and the low two bits become the MethodHelper. For example, 29 gives 7
				// and 1.
				returnValue.DisconnectCommand.Add(new BitmapSettings(definitions[i, 0], (ushort)(definitions[i, 1] >> 2), (MethodHelper)(definitions[i, 1] & 3), definitions[i, 2]));
			}

			var buildContext = new ushort[] { 575, 574, 597, 7704 };

			returnValue.DisconnectPlugin.AddRange(buildContext);

			return returnValue;
		}
	}
}
