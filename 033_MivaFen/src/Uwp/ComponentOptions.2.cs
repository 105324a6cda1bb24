/*
 * Builds one ComponentOptions from literal values: it sets RegisterView and Allocate, adds one
 * all-zero ProjectAttribute, turns each row of a table into a ReferenceLayout in ClearStub, and
 * appends four codes to SelectBitmap.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal partial class ComponentOptions
    {
		private static ComponentOptions CheckIcon()
		{
            ComponentOptions options = new ComponentOptions();

            options.RegisterView = "UniGB-UCS2-V";
			options.Allocate = true;
			options.RemoveProject.Add(new ProjectAttribute(0x0, 0x0, 0));
			{
				ushort[,] projectInfo = new ushort[22, 3]
				{
					{ 8212, 0, 598 },
					{ 8230, 0, 599 },
					{ 8741, 0, 7708 },
					{ 12289, 6, 0 },
					{ 12296, 29, 584 },
					{ 12304, 5, 594 },
					{ 12307, 0, 7706 },
					{ 12308, 5, 582 },
					{ 12310, 5, 592 },
					{ 65281, 0, 578 },
					{ 65288, 5, 580 },
					{ 65292, 0, 573 },
					{ 65294, 0, 7707 },
					{ 65306, 5, 576 },
					{ 65309, 0, 7708 },
					{ 65311, 0, 579 },
					{ 65339, 0, 7709 },
					{ 65341, 0, 7710 },
					{ 65343, 0, 600 },
					{ 65371, 0, 596 },
					{ 65373, 6, 2 },
					{ 65507, 0, 7711 }
				};

				// The loop is bounded by the table's first dimension, so rows added to the table
				// are picked up without changing it.
				int projectCount = projectInfo.GetLength(0);
				for (int projectSeq = 0; projectSeq < projectCount; projectSeq++)
				{
					// The middle column packs two values: the bits above the lowest two give the
					// second argument, and the lowest two give the VectorTree. For example, 29
					// yields 29 >> 2 = 7 and (VectorTree)(29 & 3) = 1.
					options.ClearStub.Add(new ReferenceLayout(projectInfo[projectSeq, 0], (ushort)((projectInfo[projectSeq, 1] >> 2) & 0xFFFF), (VectorTree)(projectInfo[projectSeq, 1] & 0x03), projectInfo[projectSeq, 2]));
				}
			}

			ushort[] charCodeArray = new ushort[4] { 575, 574, 597, 7704 };
            options.SelectBitmap.AddRange(charCodeArray);

            return options;
		}
	}
}
