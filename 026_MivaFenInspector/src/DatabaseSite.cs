/*
 * Holds two MenuType values and, through RebuildAddin, turns their FreeView arrays into one
 * SolutionList of Component entries that alternate between the first and second source at each
 * index. Before that, each array is replaced by a three-element array of scaled, offset and
 * truncated numbers when its EditBuilder.ResolveNetwork matches a looked-up value. The properties
 * read and replace the same fields RebuildAddin uses, so a change takes effect on the next call.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
    public class DatabaseSite : ConnectionScope
    {
        private MenuType indicatorValue;
        private MenuType gridComponent;

        /// <summary>
        /// Both defaults are PackageSerializer instances built from three looked-up bytes each.
        /// </summary>
        public DatabaseSite()
        {
            this.indicatorValue = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1391526), (byte)PaneManagerContextEditor.SaveLine(1391530), (byte)PaneManagerContextEditor.SaveLine(1391534));
            this.gridComponent = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1391538), (byte)PaneManagerContextEditor.SaveLine(1391542), (byte)PaneManagerContextEditor.SaveLine(1391546));
        }

        public DatabaseSite(MenuType x, MenuType y)
        {
            this.indicatorValue = x;
            this.gridComponent = y;
        }

        /// <summary>
        /// Backs the first array source, which RebuildAddin reads directly from the field.
        /// </summary>
        public MenuType ReplaceComponent
        {
            get
            {
                return this.indicatorValue;
            }

            set
            {
                this.indicatorValue = value;
            }
        }

        /// <summary>
        /// Backs the second array source; RebuildAddin places its entry after the first source's
        /// entry at each index.
        /// </summary>
        public MenuType AttachDrive
        {
            get
            {
                return this.gridComponent;
            }

            set
            {
                this.gridComponent = value;
            }
        }

        internal override OptionsConverter RebuildAddin()
        {
            SolutionList lFitem = null;
            // When indicatorValue is set, gridComponent must also be non-null to build a list;
            // otherwise lFitem stays null and null is returned.
            if (this.indicatorValue != null ? this.gridComponent != null : PaneManagerContextEditor.SaveLine(1391354) != 0)
            {
                double[] c1 = this.indicatorValue.FreeView;
                if ((int)this.indicatorValue.EditBuilder.ResolveNetwork == PaneManagerContextEditor.SaveLine(1391358))
                {
                    double[] t1 = new double[PaneManagerContextEditor.SaveLine(1391362)];
                    // The int cast truncates toward zero before the value is stored back as a
                    // double: a scaled-plus-offset result of 127.9 becomes 127.0 and -0.7 becomes
                    // 0.0.
                    t1[PaneManagerContextEditor.SaveLine(1391366)] = (int)(c1[PaneManagerContextEditor.SaveLine(1391370)] * PaneManagerContextEditor.AttachDrive(1391374) + PaneManagerContextEditor.AttachDrive(1391382));
                    t1[PaneManagerContextEditor.SaveLine(1391390)] = (int)(c1[PaneManagerContextEditor.SaveLine(1391394)] * PaneManagerContextEditor.AttachDrive(1391398) + PaneManagerContextEditor.AttachDrive(1391406));
                    t1[PaneManagerContextEditor.SaveLine(1391414)] = (int)(c1[PaneManagerContextEditor.SaveLine(1391418)] * PaneManagerContextEditor.AttachDrive(1391422) + PaneManagerContextEditor.AttachDrive(1391430));
                    // Replacing c1 lets the loop below work the same way whichever form the array
                    // took.
                    c1 = t1;
                }

                double[] c2 = this.gridComponent.FreeView;
                if ((int)this.gridComponent.EditBuilder.ResolveNetwork == PaneManagerContextEditor.SaveLine(1391438))
                {
                    double[] t1 = new double[PaneManagerContextEditor.SaveLine(1391442)];
                    t1[PaneManagerContextEditor.SaveLine(1391446)] = (int)(c2[PaneManagerContextEditor.SaveLine(1391450)] * PaneManagerContextEditor.AttachDrive(1391454) + PaneManagerContextEditor.AttachDrive(1391462));
                    t1[PaneManagerContextEditor.SaveLine(1391470)] = (int)(c2[PaneManagerContextEditor.SaveLine(1391474)] * PaneManagerContextEditor.AttachDrive(1391478) + PaneManagerContextEditor.AttachDrive(1391486));
                    t1[PaneManagerContextEditor.SaveLine(1391494)] = (int)(c2[PaneManagerContextEditor.SaveLine(1391498)] * PaneManagerContextEditor.AttachDrive(1391502) + PaneManagerContextEditor.AttachDrive(1391510));
                    c2 = t1;
                }

                lFitem = new SolutionList();
                
                // Bounding by the shorter array keeps both index reads in range; for lengths 3 and
                // 4 only indices below 3 are visited, so the longer array's fourth entry is
                // dropped.
                for (int count = Math.Min(c1.Length, c2.Length), rIntegerValue = PaneManagerContextEditor.SaveLine(1391518); rIntegerValue < count; rIntegerValue += PaneManagerContextEditor.SaveLine(1391522))
                {
                    lFitem.ExtractOutline(new Component(c1[rIntegerValue]));
                    lFitem.ExtractOutline(new Component(c2[rIntegerValue]));
                }
            }

            return lFitem;
        }
    }
}
