/*
 * Keeps a bitmap as one flat byte array with several bytes per pixel. The pixel data sits at the
 * rectangle lockMap, which is built from a position and a size. Constructors call BuildBitmap,
 * which sizes the array and sets lockMap; later operations such as region copy, recoloring, alpha
 * fill and scaling use that layout and the inherited SelectIcon and SaveDevice dimensions.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    internal class TeltanexLoader : ControlHelper
    {
        /// <summary>
        /// Chains to the four-value constructor with two SaveLine values and the given size, then
        /// sets currentName after the buffer exists.
        /// </summary>
        internal TeltanexLoader(int lineAvailable, int managerInitialized)
            :this(PaneManagerContextEditor.SaveLine(40117), PaneManagerContextEditor.SaveLine(40121), lineAvailable, managerInitialized)
        {
            this.currentName = PaneManagerContextEditor.SaveLine(40125) != 0;
        }

        internal TeltanexLoader()
        {
            BuildBitmap(PaneManagerContextEditor.SaveLine(40129), PaneManagerContextEditor.SaveLine(40133), PaneManagerContextEditor.SaveLine(40137), PaneManagerContextEditor.SaveLine(40141));
        }

        internal TeltanexLoader(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
        }

        /// <summary>
        /// Allocates width × height × SaveLine(39981) bytes and sets lockMap to (x, y, x + width, y
        /// + height). A position of 10, 20 with size 4 by 3 gives a rectangle whose far edges are
        /// 14 and 23.
        /// </summary>
        internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            this.lineAvailable = new byte[activeMessage * lastPropStore * PaneManagerContextEditor.SaveLine(39981)];
            addressAvailable = PaneManagerContextEditor.SaveLine(39985);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(39989);
            lockMap = new PartitionAttribute(lineAvailable, managerInitialized, lineAvailable + activeMessage, managerInitialized + lastPropStore);
        }

        internal override void ShowConnection(int lineAvailable)
        {
            this.messageCollection = new GrayAlphaSurfaceRenderer[lineAvailable];
            for (int i = PaneManagerContextEditor.SaveLine(39993); i < lineAvailable; i += PaneManagerContextEditor.SaveLine(39997))
            {
                messageCollection[i] = new GrayAlphaSurfaceRenderer(this);
            }
        }

        public override void EditBuilder(int lineAvailable)
        {
            // Pulls three byte fields out of the packed int with shifts and masks; their int sum
            // is divided by a SaveLine value.
            byte lineAvailable2 = (byte)((lineAvailable >> PaneManagerContextEditor.SaveLine(40001)) & PaneManagerContextEditor.SaveLine(40005));
            byte managerInitialized = (byte)((lineAvailable >> PaneManagerContextEditor.SaveLine(40009)) & PaneManagerContextEditor.SaveLine(40013));
            byte activeMessage = (byte)(lineAvailable & PaneManagerContextEditor.SaveLine(40017));
            byte b = (byte)((lineAvailable2 + managerInitialized + activeMessage) / PaneManagerContextEditor.SaveLine(40021));
            // Walks pixel by pixel and replaces the first byte only where the byte at a SaveLine
            // offset exceeds a threshold, so other pixels keep their values.
            for (int i = PaneManagerContextEditor.SaveLine(40025); i < SelectIcon * SaveDevice * PaneManagerContextEditor.SaveLine(40041); i += PaneManagerContextEditor.SaveLine(40037))
            {
                if (this.lineAvailable[i + PaneManagerContextEditor.SaveLine(40029)] > (uint)PaneManagerContextEditor.SaveLine(40033))
                {
                    this.lineAvailable[i] = b;
                }
            }
        }

        internal override void RemoveGroup()
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
        {
            TeltanexLoader teltanexLoader = new TeltanexLoader(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            if (childVariable)
            {
                for (int i = PaneManagerContextEditor.SaveLine(40045); i < lastPropStore; i += PaneManagerContextEditor.SaveLine(40061))
                {
                    // The source offset uses SelectIcon as the row width in pixels. For a region
                    // at column 2, row 3 of a bitmap 10 pixels wide at the origin, row 0 starts at
                    // (3 × 10 + 2) times the pixel size.
                    Array.Copy(this.lineAvailable, ((managerInitialized - lockMap.managerInitialized + i) * SelectIcon + (lineAvailable - lockMap.lineAvailable)) * PaneManagerContextEditor.SaveLine(40049), teltanexLoader.lineAvailable, i * activeMessage * PaneManagerContextEditor.SaveLine(40053), activeMessage * PaneManagerContextEditor.SaveLine(40057));
                }
            }
            return teltanexLoader;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
        {
            // Sets every pixel's first byte to the combined value and a second byte, at a SaveLine
            // offset, to lastPropStore.
            byte b = (byte)((lineAvailable + managerInitialized + activeMessage) / PaneManagerContextEditor.SaveLine(40065));
            for (int i = PaneManagerContextEditor.SaveLine(40069); i < this.lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(40077))
            {
                this.lineAvailable[i] = b;
                this.lineAvailable[i + PaneManagerContextEditor.SaveLine(40073)] = lastPropStore;
            }
        }

        internal override void DetachVector(Stream lineAvailable)
        {
            // Writes SelectIcon times SaveDevice times bytes per pixel, so every pixel's bytes
            // are written.
            lineAvailable.Write(this.lineAvailable, PaneManagerContextEditor.SaveLine(40081), SelectIcon * SaveDevice * PaneManagerContextEditor.SaveLine(39981));
        }

        /// <summary>
        /// Compares whether lineAvailable × managerInitialized × bytes per pixel exceeds the buffer
        /// length, then matches that result against a SaveLine value.
        /// </summary>
        internal override bool ViewVector(int lineAvailable, int managerInitialized)
        {
            return (lineAvailable * managerInitialized * PaneManagerContextEditor.SaveLine(40085) > this.lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(40089);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void FreeView(byte lineAvailable)
        {
            for (int i = PaneManagerContextEditor.SaveLine(40093); i < this.lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(40113))
            {
                // Scales one byte of each pixel by lineAvailable with an add-and-shift rounding,
                // reading and writing at SaveLine offsets within the pixel.
                this.lineAvailable[i + PaneManagerContextEditor.SaveLine(40097)] = (byte)((PaneManagerContextEditor.SaveLine(40101) + this.lineAvailable[i + PaneManagerContextEditor.SaveLine(40105)] * lineAvailable) >> PaneManagerContextEditor.SaveLine(40109));
            }
        }
    }
}
