/*
 * Applies a value for each qualifying pair of items to a deployment's layouts. UpdateWindow walks
 * the items that pass the mask and positions the serializer's PaneContext at each one to obtain a
 * second item. It then asks the designer for a value for the pair and writes that value into the
 * pair's ProcessLayout entries. Depending on overwrite, the value either replaces one field of the
 * second item or is added, split across both items. The OptionsSerializer exists only to set up
 * that context, with the given mask and bookmark 8, before the walk starts.
 */
namespace MivaFen.Xamarin.Android {
    internal class AddinInfo {
        private MivaFen.Xamarin.Android.ImageDesigner designer;
        private bool overwrite;
        internal AddinInfo(MivaFen.Xamarin.Android.ImageDesigner designer, bool overwrite) {
            this.designer = designer;
            this.overwrite = overwrite;
        }
        internal void UpdateWindow(MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment, int mask, bool scale) {
            deployment.JoinDirectory(0, -1);
            MivaFen.Xamarin.Android.OptionsSerializer serializer = new MivaFen.Xamarin.Android.OptionsSerializer(1, font, deployment, null);
            // PublishVector and AllocateBookmark each re-run CheckMenuItem, so the context read
            // next reflects the mask and bookmark 8.
            serializer.PublishVector(mask, true);
            serializer.AllocateBookmark(8);
            MivaFen.Xamarin.Android.PaneContext context = serializer.ResolveImage;
            bool directionFlag = MivaFen.Xamarin.Android.PackageStream.ShowControl(deployment.CheckMenuItem.childReason);
            int count = deployment.ChangeMemory;
            MivaFen.Xamarin.Android.BookmarkFactory[] items = deployment.BatchBuildConfig;
            MivaFen.Xamarin.Android.ProcessLayout[] layouts = deployment.FindCommand;
            int index = 0;
            while (index < count) {
                if ((items[index].ClearMenuItem & mask) == 0) {
                    index++;
                    continue;
                }
                context.FormatAssembly(index);
                int[] matches = new int[1];
                if (!context.ClearMenuItem(matches)) {
                    index++;
                    continue;
                }
                int first = index;
                int second = context.Replace;
                short value = this.designer.ProcessEmulator(items[first].DeleteEditor, items[second].DeleteEditor);
                if (value != 0) {
                    if (directionFlag) {
                        if (scale) {
                            value = (short)font.UncheckDisk(value);
                        }
                        if (this.overwrite) {
                            layouts[second].FormatAssembly = value;
                            // Bit 8 is the bit DriveList.EditNetwork tests before it resolves the
                            // ReduceTreeNode offsets of every layout.
                            deployment.versionInstance |= 8;
                        }
                        else {
                            // Split example: value 7 gives half 3 and rest 4, while value -7 gives
                            // half -4, because >> rounds down, and rest -3, so half plus rest
                            // always equals value.
                            int half = (int)value >> 1;
                            int rest = value - half;
                            layouts[first].CloneDockingPane += half;
                            layouts[second].CloneDockingPane += rest;
                            layouts[second].ShowControl += rest;
                        }
                    }
                    else {
                        if (scale) {
                            value = (short)font.ClosePackage(value);
                        }
                        if (this.overwrite) {
                            layouts[second].ShowControl = value;
                            deployment.versionInstance |= 8;
                        }
                        else {
                            int half = (int)value >> 1;
                            int rest = value - half;
                            layouts[first].AttachControl += half;
                            layouts[second].AttachControl += rest;
                            layouts[second].FormatAssembly += rest;
                        }
                    }
                    deployment.TestAction(first, second + 1);
                }
                // The walk resumes at the matched second item, even when the value was zero, so
                // that item can open the next pair.
                index = context.Replace;
            }
        }
    }
}
