/*
 * Builds an ActivatorLayout from fixed data: one PackageAttribute in Build, one FunctionLayout per
 * table row in ExitView, and four values in SelectGroup.
 */
using System;
using System.Collections.Generic;

namespace SeldaZo
{
	internal partial class ActivatorLayout
	{
		private static ActivatorLayout SearchTemplate()
		{
			ActivatorLayout ruleSet = new ActivatorLayout();

			ruleSet.CloneXmlFile = FormInvoker.ViewDomain(1466);
			ruleSet.BatchBuildForm = true;

			ruleSet.Build.Add(new PackageAttribute(0, 0, 0));
			UInt16[,] rules = new UInt16[,] { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };
			int length = rules.GetLength(0);
			// The middle column packs two values: the bits above the lowest two become the second
			// FunctionLayout argument, and the lowest two bits become the DialogInvoker, so 29
			// gives 7 and 1.
			for (int i = 0; i < length; i++) ruleSet.ExitView.Add(new FunctionLayout(rules[i, 0], Convert.ToUInt16(rules[i, 1] >> 2 & 0xffff), (DialogInvoker)(rules[i, 1] & 3), rules[i, 2]));

			UInt16[] list = { 575, 574, 597, 7704 };
			ruleSet.SelectGroup.AddRange(list);

			return ruleSet;
		}

	}
}
