/*
 * Two AssistantDictionary subclasses and a BuilderHelper adapter that measure text or a grouped
 * entry and write it to a stream through StreamOptions. MenuManager walks the parallel arrays of
 * its FunctionManager. It emits each selected entry either as a positioned 4-byte block or into a
 * shared byte run that is closed with 3 and flushed. ConnectionConverter measures its text through
 * addressMap, splits it into bracket tokens, or breaks it into ProcessToken items gathered in a
 * FunctionSite. ProcessToken wraps a ConnectionConverter so its text can be drawn wherever a
 * BuilderHelper is expected.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;

    internal class MenuManager : AssistantDictionary
    {
        private FunctionManager element;

        internal MenuManager(string text, FunctionManager firstContainerParameter, ViewSet valuesDisposed) : base(text, valuesDisposed)
        {
            this.element = firstContainerParameter;
            // A SplitBookmark of 0 selects StructureType; any other value selects TableType.
            this.addressSet = firstContainerParameter.SplitBookmark == 0 ? DialogManager.StructureType : DialogManager.TableType;
            currentNode = (ResourceQueue)6;
        }

        internal FunctionManager UncheckEmulator
        {
            get
            {
                return this.element;
            }
        }

        /// <summary>
        /// Starts from a fixed 46, adds each entry's ToggleResource, scales by 36 / SaveActivator
        /// and by DisconnectToolbar, then divides by 48. With no entries the sum stays 46.
        /// addressMap must be a DirectoryQueue, or the cast throws InvalidCastException.
        /// </summary>
        internal override double DetachControl()
        {
            double totalSize = 16 + 20 + 2 + 8;
            DirectoryQueue dir = (DirectoryQueue)addressMap;
            double factor = 36 / dir.SaveActivator;

            // The loop is bounded by the length of ReplaceConnection, so DetachControl needs at
            // least as many elements.
            for (int i = 0; i < this.element.ReplaceConnection.Length; ++i)
            {
                totalSize += this.element.DetachControl[i].ToggleResource;
            }

            return (totalSize * factor * addressMap.DisconnectToolbar) / 48;
        }

        /// <summary>
        /// activeAddress is a scratch buffer shared by all entries and is not bounds-checked, so a
        /// run that outgrows it throws IndexOutOfRangeException. The method returns true.
        /// </summary>
        internal override bool CleanEditor(System.IO.Stream firstContainer, byte[] activeAddress, byte[] userDataDisposed, double currentNode)
        {
            DirectoryQueue dir = (DirectoryQueue)addressMap;
            double posFactor = 36 / dir.SaveActivator;
            double offset = 0;
            double size = 0;

            posFactor = (addressMap.DisconnectToolbar) / dir.SaveActivator;

            int currentPos = 0;

            // When this is set, an extended-type entry carrying the text is written before any
            // entry, and IncreaseDevice is called at the end on both exit paths, so the two stay
            // paired.
            if (this.element.UncheckEmulator)
            {
                QueueType opts = new QueueType();
                opts[SolutionEventArgs.managerID] = new ControlConverter(queryHeader);
                StreamOptions.SortConfig(firstContainer, StructureIconOptions.ExtendedType, opts);
            }

            for (int i = 0; i < this.element.ReplaceConnection.Length; ++i)
            {
                // Only entries of kind 1 or 2 are registered and written; others are skipped
                // without affecting the run.
                if (this.element.ToggleResource[i] == 1 || this.element.ToggleResource[i] == 2)
                {
                    // Records the entry's id in the directory with the pair {0, kind}.
                    dir.SortConfig(this.element.ReplaceConnection[i], new int[] { 0, this.element.ToggleResource[i] });

                    // A non-zero FormatPackage takes the positioned path. Any open run is closed
                    // first so the bytes stay in order.
                    if (this.element.DetachControl[i].FormatPackage != 0)
                    {
                        if (currentPos > 0)
                        {
                            // 3 terminates the run. The pending move uses offset and size, and
                            // size stays 0.
                            activeAddress[currentPos++] = 3;
                            StreamOptions.RemoveToolbar(firstContainer, activeAddress, currentPos);

                            StreamOptions.BatchBuildDeployment(firstContainer, offset * posFactor, size * posFactor);
                            currentPos = 0;
                            offset = 0;
                        }

                        // Moves out to the entry's position, writes 6, 4 and the two-byte id, then
                        // moves back by the same amounts so the next entry starts from the
                        // original point.
                        StreamOptions.BatchBuildDeployment(firstContainer, this.element.DetachControl[i].DetachControl * posFactor, this.element.DetachControl[i].FormatPackage * posFactor);

                        activeAddress[0] = 6;
                        activeAddress[1] = 4;
                        TemplateTable.BuildDomain(this.element.ReplaceConnection[i], activeAddress, 2);
                        StreamOptions.RemoveToolbar(firstContainer, activeAddress, 4);

                        StreamOptions.BatchBuildDeployment(firstContainer, -this.element.DetachControl[i].DetachControl * posFactor, -this.element.DetachControl[i].FormatPackage * posFactor);

                        // When ToggleResource is positive, advances by the entry's ToggleResource
                        // and ReplaceConnection.
                        if (this.element.DetachControl[i].ToggleResource > 0)
                        {
                            StreamOptions.BatchBuildDeployment(firstContainer, this.element.DetachControl[i].ToggleResource * posFactor, this.element.DetachControl[i].ReplaceConnection * posFactor);
                        }
                    }
                    else
                    {
                        // 5 opens a new run, and later entries append to it until it is flushed.
                        if (currentPos == 0)
                        {
                            activeAddress[currentPos++] = 5;
                        }

                        // An offset in run units plus 36. Example: DetachControl 250 and
                        // SaveActivator 1000 give 9 + 36 = 45; a DetachControl of 0 gives 36.
                        int importSize = (int)((this.element.DetachControl[i].DetachControl * 36 / dir.SaveActivator) + 36);

                        if (this.element.DetachControl[i].DetachControl != 0)
                        {
                            activeAddress[currentPos++] = 7;
                            // The value, less the added 36, is written negated between the marker
                            // bytes 7 and 8. ToggleResource returns the new write position.
                            currentPos = TemplateTable.ToggleResource(36 - importSize, activeAddress, currentPos, userDataDisposed);
                            activeAddress[currentPos++] = 8;
                        }

                        // The two id bytes go at currentPos, hence the +2.
                        TemplateTable.BuildDomain(this.element.ReplaceConnection[i], activeAddress, currentPos);
                        currentPos += 2;

                        // Because importSize includes 36, a DetachControl of 0 still gives 36
                        // here, so this block is written for such an entry too.
                        if (importSize != 0 || this.element.DetachControl[i].ToggleResource != this.element.DetachControl[i].Join)
                        {
                            // Same scaling for the width left after Join. The written value is
                            // importSize minus buildSize; for example, 45 and 40 give 5.
                            int buildSize = (int)(((this.element.DetachControl[i].ToggleResource - this.element.DetachControl[i].Join) * 36 / dir.SaveActivator) + 36);

                            activeAddress[currentPos++] = 7;
                            currentPos = TemplateTable.ToggleResource(0 - buildSize + importSize, activeAddress, currentPos, userDataDisposed);
                            activeAddress[currentPos++] = 8;
                        }

                        // Accumulates the horizontal move applied when the run is flushed.
                        offset += this.element.DetachControl[i].ToggleResource;
                    }
                }
            }

            // Closes and flushes a run left open by the last entries. IncreaseDevice comes after
            // the bytes but before the final move.
            if (currentPos > 0)
            {
                activeAddress[currentPos++] = 3;

                StreamOptions.RemoveToolbar(firstContainer, activeAddress, currentPos);

                if (this.element.UncheckEmulator)
                {
                    StreamOptions.IncreaseDevice(firstContainer);
                }

                StreamOptions.BatchBuildDeployment(firstContainer, offset * posFactor, size * posFactor);
            }
            else
            {
                if (this.element.UncheckEmulator)
                {
                    StreamOptions.IncreaseDevice(firstContainer);
                }
            }

            return true;
        }
    }

    internal class ConnectionConverter : AssistantDictionary
    {
        internal ConnectionConverter(string text, ViewSet valuesDisposed) : base(text, valuesDisposed)
        {
            currentNode = (ResourceQueue)7;
        }

        /// <summary>
        /// Strips the given characters from the start of the stored text; ReplaceConnection below
        /// does the same at the end.
        /// </summary>
        internal override void ToggleResource(char[] firstContainer)
        {
            queryHeader = queryHeader.TrimStart(firstContainer);
        }

        internal override void ReplaceConnection(char[] firstContainer)
        {
            queryHeader = queryHeader.TrimEnd(firstContainer);
        }

        /// <summary>
        /// Width of the whole text as measured by addressMap.
        /// </summary>
        internal override double DetachControl()
        {
            return addressMap.GenerateResource(queryHeader);
        }

        /// <summary>
        /// Requires a non-null ReferenceSet with a positive DeployProject. Only the even indexes of
        /// the list from StoreType.Publish become items, so the entries at 1, 3 and so on are
        /// skipped. Each item is a ProcessToken sized by its own measured width and by
        /// addressMap.FreeCommand.
        /// </summary>
        internal override FunctionSite FormatPackage(ReferenceSet firstContainer)
        {
            if (firstContainer == null)
            {
                throw new ArgumentNullException("diskBlocksInfo");
            }

            if (firstContainer.DeployProject <= 0)
            {
                throw new ArgumentOutOfRangeException("diskBlocksInfo.BlockSize");
            }

            List<BuilderHelper> clusters = new List<BuilderHelper>();
            List<string> items = StoreType.Publish(queryHeader, addressMap, firstContainer);

            for (int i = 0; i < items.Count; i += 2)
            {
                BuilderHelper item = new ProcessToken(items[i], addressMap, new PackageStack(2.3, 0.8, addressMap.GenerateResource(items[i]), addressMap.FreeCommand));
                clusters.Add(item);
            }

            return new FunctionSite(clusters);
        }

        /// <summary>
        /// Trailing NUL characters are dropped before rendering. A currentNode above 0.2 uses the
        /// DisconnectXmlFile overload, which receives it; 0.2 or less uses ChangeNetwork without
        /// it. The returned bytes are written as one block, and true is returned.
        /// </summary>
        internal override bool CleanEditor(System.IO.Stream firstContainer, byte[] activeAddress, byte[] userDataDisposed, double currentNode)
        {
            byte[] buffer = null;
            string key = queryHeader.TrimEnd(new char[] { '\0' });

            if (currentNode > 0.2)
            {
                buffer = addressMap.DisconnectXmlFile(key, currentNode, addressMap.InsertProject);
            }
            else
            {
                buffer = addressMap.ChangeNetwork(key, addressMap.InsertProject);
            }

            StreamOptions.RemoveToolbar(firstContainer, buffer);

            return true;
        }

        /// <summary>
        /// Splits the text into tokens: each '[' or ']' on its own (kind 1 or 2) and each run
        /// between them (kind 3). Example: "ab[c]" gives "ab", "[", "c", "]". An empty string gives
        /// an empty list, and adjacent brackets produce no empty text token.
        /// </summary>
        internal override List<AssistantDictionary> Join()
        {
            List<AssistantDictionary> addresses = new List<AssistantDictionary>();

            int anchor = 0;
            int len = 0;
            int i = 0;
            AssistantDictionary address;

            for (; i < queryHeader.Length; ++i)
            {
                if (queryHeader[i] == '[' || queryHeader[i] == ']')
                {
                    if (len > 0)
                    {
                        address = new ConnectionConverter(queryHeader.Substring(anchor, len), addressMap);
                        address.IncreaseDatabase = (ResourceQueue)3;
                        addresses.Add(address);
                        len = 0;
                    }

                    address = new ConnectionConverter(queryHeader.Substring(i, 1), addressMap);
                    address.IncreaseDatabase = queryHeader[i] == '[' ? (ResourceQueue)1 : (ResourceQueue)2;
                    addresses.Add(address);
                }
                else
                {
                    if (len == 0)
                    {
                        // anchor marks where the current text run starts.
                        anchor = i;
                    }

                    len++;
                }
            }

            // Emits any text left after the last bracket.
            if (len > 0)
            {
                address = new ConnectionConverter(queryHeader.Substring(anchor, len), addressMap);
                address.IncreaseDatabase = (ResourceQueue)3;
                addresses.Add(address);
            }

            return addresses;
        }
    }

    /// <summary>
    /// Adapts a piece of text to BuilderHelper by holding a ConnectionConverter over it; the base
    /// class keeps the given PackageStack.
    /// </summary>
    internal class ProcessToken : BuilderHelper
    {
        private ConnectionConverter address;

        internal ProcessToken(string text, ViewSet valuesDisposed, PackageStack diskBlocksInfo) : base(diskBlocksInfo)
        {
            this.address = new ConnectionConverter(text, valuesDisposed);
        }

        public override string ReduceAspect
        {
            get
            {
                return this.address.BuildFile;
            }
        }

        /// <summary>
        /// Measures the text with trailing NULs removed, overriding the base value. CleanEditor is
        /// not overridden, so it still returns the PackageStack's SplitBookmark.
        /// </summary>
        internal override double FormatPackage
        {
            get
            {
                return this.address.GenerateForm.GenerateResource(this.address.BuildFile.TrimEnd(new char[] { '\0' }));
            }
        }

        /// <summary>
        /// Draws by passing every argument to the wrapped converter's CleanEditor.
        /// </summary>
        internal override void UncheckEmulator(System.IO.Stream firstContainer, byte[] activeAddress, byte[] userDataDisposed, double currentNode)
        {
            bool result = this.address.CleanEditor(firstContainer, activeAddress, userDataDisposed, currentNode);
        }
    }
}
