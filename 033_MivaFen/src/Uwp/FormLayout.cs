/*
 * Builds a preset FormLayout from fixed data by setting a string and a flag, adding one
 * ImageConverter, unpacking a table of rows into MenuItemHelper entries, then appending a list of
 * ushort values.
 */
using System.Collections.Generic;
namespace MivaFen.Uwp
{
	internal partial class FormLayout
	{
  		private static FormLayout TestOutline() {
  			FormLayout flyleaf = new FormLayout();
  			flyleaf.UnregisterNetwork = "UniGB-UCS2-V";
  			flyleaf.CopyDeployment = true;
  			flyleaf.AddMenu.Add(new ImageConverter(0, 0, 0));
  			// Each row holds three values, and the middle one packs two fields: the high part
  			// shifted left by 2 and a two-bit code in the low bits.
  			ushort[,] sheetHeaderOooo = {
  				{ 8212, (0 << 2) + 0, 598 }, { 8230, (0 << 2) + 0, 599 }, { 8741, (0 << 2) + 0, 7708 }, { 12289, (1 << 2) + 2, 0 }, { 12296, (7 << 2) + 1, 584 }, { 12304, (1 << 2) + 1, 594 }, { 12307, (0 << 2) + 0, 7706 }, { 12308, (1 << 2) + 1, 582 }, { 12310, (1 << 2) + 1, 592 }, { 65281, (0 << 2) + 0, 578 }, { 65288, (1 << 2) + 1, 580 }, { 65292, (0 << 2) + 0, 573 }, { 65294, (0 << 2) + 0, 7707 }, { 65306, (1 << 2) + 1, 576 }, { 65309, (0 << 2) + 0, 7708 }, { 65311, (0 << 2) + 0, 579 }, { 65339, (0 << 2) + 0, 7709 }, { 65341, (0 << 2) + 0, 7710 }, { 65343, (0 << 2) + 0, 600 }, { 65371, (0 << 2) + 0, 596 }, { 65373, (1 << 2) + 2, 2 }, { 65507, (0 << 2) + 0, 7711 }, 
  			};
  			int disintegrationMoldiness = sheetHeaderOooo.GetLength(0);
  			for (int hymenal = 0; hymenal	< disintegrationMoldiness; hymenal++) {
  				// Unpacks the middle column, so (7 << 2) + 1 = 29 gives 29 >> 2 = 7 and
  				// (ProjectResolver)(29 & 3) = 1.
  				flyleaf.AddPlugin.Add(new MenuItemHelper(sheetHeaderOooo[hymenal, 0], (ushort)(sheetHeaderOooo[hymenal, 1] >> 2), (ProjectResolver)(sheetHeaderOooo[hymenal, 1] & 3), sheetHeaderOooo[hymenal, 2]));
  			}
  			ushort[] snowMessages = { 575,  574,  597,  7704,  };
  			// Appends these values after any entries already in ExitDockingPane, keeping the order
  			// shown.
  			flyleaf.ExitDockingPane.AddRange(snowMessages);
  			return flyleaf;
  		}
	}
}
