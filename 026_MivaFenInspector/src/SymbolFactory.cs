/*
 * Stores an image as byte rows built on DiskSet<byte>, with pixels in groups of categorySet bytes,
 * and pairs it with StripGrayAlphaSurfaceRenderer instances made by ShowConnection. ResolveNetwork
 * and EditBuilder turn three colour components into one value and write it into the groups.
 * FreeView scales one byte of each group by a factor. DetachRegistry copies a sub-rectangle into a
 * new SymbolFactory. RemoveGroup is empty, so the byte swaps done by the other stores never happen
 * here.
 */
using System;

namespace MivaFen.Inspector
{
    internal class SymbolFactory : DiskSet<byte>
    {
        /// <summary>
        /// The caller's two values become the third and fourth arguments of the four-value
        /// constructor.
        /// </summary>
        internal SymbolFactory(int lineAvailable, int managerInitialized)
            : this(PaneManagerContextEditor.SaveLine(39201), PaneManagerContextEditor.SaveLine(39205), lineAvailable, managerInitialized)
        {
        }

        internal SymbolFactory()
            : this(PaneManagerContextEditor.SaveLine(39209), PaneManagerContextEditor.SaveLine(39213), PaneManagerContextEditor.SaveLine(39217), PaneManagerContextEditor.SaveLine(39221))
        {
        }

        internal SymbolFactory(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
            : this((byte[][])null, lineAvailable, managerInitialized, activeMessage, lastPropStore)
        {

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SymbolFactory(byte[][] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
            : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable)
        {
            // categorySet is the group step that ResolveNetwork and EditBuilder use and that
            // ViewVector multiplies the width by, so it is set before any of them can run.
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(39225);
            categorySet = PaneManagerContextEditor.SaveLine(39229);

            // Rows supplied by the caller are kept as given, and no allocation happens.
            if (lineAvailable == null)
            {
                BuildBitmap(managerInitialized, activeMessage, lastPropStore, childVariable);
            }
            currentName = PaneManagerContextEditor.SaveLine(39233) != 0;

            addressAvailable = PaneManagerContextEditor.SaveLine(39237);
        }

        /// <summary>
        /// One StripGrayAlphaSurfaceRenderer per index, each bound to this store. Any earlier array is discarded.
        /// </summary>
        internal override void ShowConnection(int lineAvailable)
        {
            messageCollection = new StripGrayAlphaSurfaceRenderer[lineAvailable];

            for (int managerInitialized = PaneManagerContextEditor.SaveLine(39053); managerInitialized < lineAvailable; managerInitialized += PaneManagerContextEditor.SaveLine(39057))
            {
                messageCollection[managerInitialized] = new StripGrayAlphaSurfaceRenderer(this);
            }
        }

        internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            base.BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
        {
            // The first three arguments are added as ints before the division, so their sum cannot
            // overflow a byte. Only the quotient is cut down to a byte.
            byte value = (byte)((lineAvailable + managerInitialized + activeMessage) / PaneManagerContextEditor.SaveLine(39061));
            byte[][] outline = TestOutline;

            for (int pageLink = PaneManagerContextEditor.SaveLine(39065); pageLink < outline.Length; pageLink += PaneManagerContextEditor.SaveLine(39077))
            {
                byte[] tableList = outline[pageLink];

                for (int controlService = PaneManagerContextEditor.SaveLine(39069); controlService < tableList.Length; controlService += categorySet)
                {
                    tableList[controlService] = value;
                    // The second byte of each group gets the fourth argument unchanged.
                    tableList[controlService + PaneManagerContextEditor.SaveLine(39073)] = lastPropStore;
                }
            }
        }

        public override void EditBuilder(int lineAvailable)
        {
            // Three bytes are taken out of the packed int with shifts and masks whose amounts come
            // from the lookup table.
            byte r1 = (byte)((lineAvailable >> PaneManagerContextEditor.SaveLine(39081)) & PaneManagerContextEditor.SaveLine(39085));
            byte g1 = (byte)((lineAvailable >> PaneManagerContextEditor.SaveLine(39089)) & PaneManagerContextEditor.SaveLine(39093));
            byte b1 = (byte)(lineAvailable & PaneManagerContextEditor.SaveLine(39097));

            // The three parts are added as ints and then divided, so a sum above 255 is not
            // wrapped before the division.
            byte averageColor = (byte)((r1 + g1 + b1) / PaneManagerContextEditor.SaveLine(39101));

            // The outer loop repeats the full pass over all rows; its count is SelectIcon times
            // SaveDevice times a lookup constant, and the loop variable is not used inside.
            for (int pageLink = PaneManagerContextEditor.SaveLine(39105); pageLink < SelectIcon * SaveDevice * PaneManagerContextEditor.SaveLine(39133); pageLink += PaneManagerContextEditor.SaveLine(39129))
            {
                byte[][] outline = TestOutline;

                for (int i = PaneManagerContextEditor.SaveLine(39109); i < outline.Length; i += PaneManagerContextEditor.SaveLine(39125))
                {
                    byte[] tableList = outline[i];
                    for (int j = PaneManagerContextEditor.SaveLine(39113); j < tableList.Length; j += categorySet)
                    {
                        // A group is changed only when its companion byte is above a lookup
                        // threshold; all other groups stay as they are.
                        if (tableList[j + PaneManagerContextEditor.SaveLine(39117)] > PaneManagerContextEditor.SaveLine(39121))
                        {
                            tableList[j] = averageColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because this layout has no byte order to swap.
        /// </summary>
        internal override void RemoveGroup()
        {
        }

        internal override bool ViewVector(int lineAvailable, int managerInitialized)
        {
            byte[][] outline = TestOutline;

            // If there are fewer rows than managerInitialized, a fixed result is returned.
            // Otherwise row 0's length is compared with the width times categorySet.
            return outline.Length < managerInitialized
                ? PaneManagerContextEditor.SaveLine(39145) != 0
                : (outline[PaneManagerContextEditor.SaveLine(39137)].Length < lineAvailable * categorySet ? 1 : 0) == PaneManagerContextEditor.SaveLine(39141);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
        {
            SymbolFactory image = new SymbolFactory(lineAvailable, managerInitialized, activeMessage, lastPropStore);

            if (childVariable)
            {
                byte[][] outline = TestOutline;

                byte[][] newOutline = image.TestOutline;

                for (int pageLink = PaneManagerContextEditor.SaveLine(39149); pageLink < lastPropStore; pageLink += PaneManagerContextEditor.SaveLine(39165))
                {
                    // Source rows and columns are measured from lockMap's origin. With an origin
                    // of 4,10 and a request at 6,12, destination row k comes from stored row 2 +
                    // k, starting at column group 2.
                    Array.Copy(outline[managerInitialized - lockMap.managerInitialized + pageLink], (lineAvailable - lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(39153), newOutline[pageLink], PaneManagerContextEditor.SaveLine(39157), activeMessage * PaneManagerContextEditor.SaveLine(39161));
                }
            }

            return image;
        }

        /// <summary>
        /// Apply alpha.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void FreeView(byte lineAvailable)
        {
            byte[][] outline = TestOutline;

            for (int pageLink = PaneManagerContextEditor.SaveLine(39169); pageLink < outline.Length; pageLink += PaneManagerContextEditor.SaveLine(39197))
            {
                byte[] tableList = outline[pageLink];

                for (int controlService = PaneManagerContextEditor.SaveLine(39173); controlService < tableList.Length; controlService += PaneManagerContextEditor.SaveLine(39193))
                {
                    // Addition binds tighter than the shift, so the value computed is (constant +
                    // byte × lineAvailable) >> shift, which is then cut down to a byte.
                    tableList[controlService + PaneManagerContextEditor.SaveLine(39177)] = (byte)(PaneManagerContextEditor.SaveLine(39181) + tableList[controlService + PaneManagerContextEditor.SaveLine(39185)] * lineAvailable >> PaneManagerContextEditor.SaveLine(39189));
                }
            }
        }
    }
}
