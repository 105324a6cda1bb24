/*
 * Holds a run of text and works out its width, splits it into elements and writes it to a stream.
 * The text is kept in the inherited string field and is measured and encoded through the inherited
 * activeMessage object. The trim and append methods change that string in place, so the width,
 * split and write methods see whatever those earlier calls left.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    class DeviceList : ProjectAttribute
    {
        internal DeviceList(string lineAvailable, ResourceSite managerInitialized)
            : base(lineAvailable, managerInitialized)
        {
        }

        internal override void ReplaceComponent(char[] lineAvailable)
        {
            this.managerInitialized = this.managerInitialized.TrimStart(lineAvailable);
        }

        internal override void AttachDrive(char[] lineAvailable)
        {
            this.managerInitialized = this.managerInitialized.TrimEnd(lineAvailable);
        }

        /// <summary>
        /// Only a ConfigContext adds text; any other argument, including null, leaves the string
        /// unchanged.
        /// </summary>
        internal override void ToggleDatabase(BuilderList lineAvailable)
        {
            var configContext = lineAvailable as ConfigContext;
            if (configContext != null)
            {
                this.managerInitialized += configContext.HidePartition;
            }
        }

        internal override double EditConfig(double[] lineAvailable, bool managerInitialized)
        {
            double width = 0;

            // With no offsets, the whole string is measured in one call instead of character by
            // character.
            if (lineAvailable == null || lineAvailable.Length == 0)
            {
                width = this.activeMessage.DetachVector(this.managerInitialized);
            }
            else
            {
                double priorWidth = lineAvailable[0];

                // The text and the offsets share one index, and every position is visited.
                for (int index = 0; index < this.managerInitialized.Length; index++)
                {
                    // Scales the character's own measure by SaveEmulator over 32.
                    double currWidth = this.activeMessage.SaveEmulator * this.activeMessage.CopyMethod(this.managerInitialized[index]) / 32;
                    width += currWidth;

                    if (index < lineAvailable.Length)
                    {
                        double nextWidth = lineAvailable[index];
                        // A NaN entry keeps the natural advance, so the adjustment for that step
                        // is zero.
                        if (double.IsNaN(nextWidth))
                        {
                            nextWidth = priorWidth + currWidth;
                        }
                        // Each entry in range replaces the natural advance with the gap to the
                        // offset before it. For example, with offsets {0, 10, 25}, text "abcd" and
                        // 6 per character, the running width is 0, 10, 25 and then 31. The last
                        // character has no offset, so it adds its own 6.
                        width += nextWidth - priorWidth - currWidth;
                        priorWidth = nextWidth;
                    }
                }
            }
            return width;
        }

        internal override BuilderTree RemoveProcess(OptionsLoader lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("style");
            }

            // ReplaceTextFile values above 2 are rejected before any splitting is done.
            if (lineAvailable.ReplaceTextFile > 2)
            {
                throw new ArgumentOutOfRangeException("style");
            }

            List<PaneQueue> elements = new List<PaneQueue>();
            var _elementNames = PageAttribute.ReplaceComponent(this.managerInitialized, this.activeMessage, lineAvailable);

            // Steps by two, so only the even-indexed entries of the split list become elements.
            for (int index = 0; index < _elementNames.Count; index += 2)
            {
                var item = new Directory(_elementNames[index], this.activeMessage, new NetworkScope(1, 2, this.activeMessage.DetachVector(_elementNames[index]), this.activeMessage.SaveAspect));
                elements.Add(item);
            }

            return new BuilderTree(elements);
        }

        internal override bool DisposeMethod(Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage, double lastPropStore)
        {
            byte[] replaceText = null;
            string data = this.managerInitialized.Trim();

            // Values of lastPropStore above 1 go through FreeView with that value. Anything else
            // uses plain EditBuilder.
            if (lastPropStore > 1)
            {
                replaceText = this.activeMessage.FreeView(data, lastPropStore, this.activeMessage.RemoveGroup);
            }
            else
            {
                replaceText = this.activeMessage.EditBuilder(data, this.activeMessage.RemoveGroup);
            }

            SelectionLayout.ExitImage(lineAvailable, replaceText);

            // Returns false after every write.
            return false;
        }

        internal override void ExitAssistant(Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage, string lastPropStore, FileTable childVariable, double messageCollection, double[] activeManager, double addressAvailable, double lockMap)
        {
            // Runs on the text before it is encoded on the next line.
            this.activeMessage.CloneMenuItem(this.managerInitialized);
            byte[] text = this.activeMessage.EditBuilder((ServerContext)TreeNodeQueue.AddAssembly, this.managerInitialized, activeManager, this.activeMessage.RemoveGroup);
            // childVariable is cast to int before it is passed on.
            SelectionLayout.OpenQueue(lineAvailable, text, lastPropStore, this.activeMessage.SaveEmulator, (int)childVariable, this.activeMessage.PublishPane, this.activeMessage.BatchBuildNetwork, messageCollection, addressAvailable, lockMap);
        }
    }
}
