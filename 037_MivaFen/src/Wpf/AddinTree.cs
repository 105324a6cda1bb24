/*
 * Matches the current input, read from
 * dataWriter.ToggleAssistant.DisposeOptions().UnregisterMethod, against one of three table kinds
 * held by the PageQueue, picked by its IncreaseIcon value. Each kind yields its inputs for
 * EditRegistry: one or more DialogSettings candidates, or a ContextHelper's own arrays.
 * EditRegistry calls DriveSite.GenerateBuilder, then on success ViewBookmark and
 * CommandQueue.ToggleAssistant, or on failure DisconnectStream. The insertObject buffer is shared
 * scratch state: GenerateBuilder fills it and ToggleAssistant reads it back within the same call.
 */
using MivaFen;

namespace MivaFen.Wpf
{
    internal class AddinTree : AssemblyList
    {
        private PageQueue changeIndex;

        /// <summary>
        /// Scratch buffer reused by every EditRegistry call rather than allocated per attempt, so
        /// its contents are only meaningful between GenerateBuilder and ToggleAssistant.
        /// </summary>
        protected int[] insertObject = new int[64];

        internal AddinTree(PageQueue changeIndex)
        {
            this.changeIndex = changeIndex;
        }

        /// <summary>
        /// Kinds other than 1, 2 or 3 report no match. The casts go through object, so
        /// changeIndex's runtime type must match its kind number, or an InvalidCastException is
        /// thrown.
        /// </summary>
        public override bool CloseDomain(SolutionQueue dataWriter)
        {
            switch (changeIndex.IncreaseIcon)
            {
                case 1:
                    {
                        return UncheckPage(dataWriter, (SymbolOptions)(object)changeIndex);
                    }
                case 2:
                    {
                        return UnregisterActivator(dataWriter, (MemoryHelper)(object)changeIndex);
                    }
                case 3:
                    {
                        return ShowGroup(dataWriter, (ContextHelper)(object)changeIndex);
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        private bool UncheckPage(SolutionQueue dataWriter, SymbolOptions vtsDiversifierDataType)
        {
            int num = vtsDiversifierDataType.FreeAssistant.OpenSelection(dataWriter.ToggleAssistant.DisposeOptions().UnregisterMethod);
            // OpenSelection returns -1 when the input has no entry, and that ends the attempt
            // before UncheckEditor is indexed.
            if (num == -1)
            {
                return false;
            }
            DialogSettings[] markPartDecl = vtsDiversifierDataType.UncheckEditor[num];
            TextFileDictionary supportFactoryMultiple = new TextFileDictionary(null, null, new DriveSite.ActivatorEditor(), null, null, null);
            return UncheckAssembly(markPartDecl, dataWriter, supportFactoryMultiple);
        }

        /// <summary>
        /// Tries candidates in array order and stops at the first success. An empty array returns
        /// false.
        /// </summary>
        private bool UncheckAssembly(DialogSettings[] eventParameters, SolutionQueue dataWriter, TextFileDictionary supportFactoryMultiple)
        {
            bool result = false;
            for (int i = 0; i < eventParameters.Length; i++)
            {
                if (DeleteFunction(eventParameters[i], dataWriter, supportFactoryMultiple))
                {
                    return true;
                }
            }
            return result;
        }

        private bool DeleteFunction(DialogSettings markPartDecl, SolutionQueue dataWriter, TextFileDictionary supportFactoryMultiple)
        {
            // Starts at offset 0 and uses the whole CopyBitmap. For a CopyBitmap of length 3,
            // ToggleAssistant later receives 4.
            return EditRegistry(dataWriter, markPartDecl.CopyBitmap.Length, markPartDecl.CopyBitmap, 0, markPartDecl.EnablePane, supportFactoryMultiple);
        }

        private bool UnregisterActivator(SolutionQueue dataWriter, MemoryHelper vtsDiversifierDataType)
        {
            // This kind checks ReduceResource on the shared PageQueue before HideLine is used to
            // index UncheckEditor.
            if (!changeIndex.ReduceResource(dataWriter.ToggleAssistant.DisposeOptions().UnregisterMethod))
            {
                return false;
            }
            XmlFileCollection xmlFileCollection = vtsDiversifierDataType.RebuildActivity;
            int optionsTypeName = xmlFileCollection.HideLine(dataWriter.ToggleAssistant.DisposeOptions().UnregisterMethod);
            DialogSettings[] uniqueGroups = vtsDiversifierDataType.UncheckEditor[optionsTypeName];
            TextFileDictionary ghostBuilder = new TextFileDictionary(null, null, new CommandQueue.AspectType(), xmlFileCollection, null, null);
            return UncheckAssembly(uniqueGroups, dataWriter, ghostBuilder);
        }

        private bool ShowGroup(SolutionQueue dataWriter, ContextHelper vtsDiversifierDataType)
        {
            if (vtsDiversifierDataType.Allocate[0].OpenSelection(dataWriter.ToggleAssistant.DisposeOptions().UnregisterMethod) == -1)
            {
                return false;
            }
            int[] enablePane = vtsDiversifierDataType.EnablePane;
            CommandQueue.ActionHelper actionQueue = new CommandQueue.ActionHelper(vtsDiversifierDataType.Allocate);
            TextFileDictionary activeEditor = new TextFileDictionary(null, null, actionQueue, actionQueue.DisposeMemory, null, null);
            // Skips the first Allocate entry by starting at offset 1 with a count of Length - 1.
            // With 4 entries the count is 3, and ToggleAssistant later receives 4.
            return EditRegistry(dataWriter, vtsDiversifierDataType.Allocate.Length - 1, actionQueue.DisposeMemory, 1, enablePane, activeEditor);
        }

        private bool EditRegistry(SolutionQueue dataWriter, int allocatePixels, int[] eventDepth, int capacityMod, int[] allocateOnFault, TextFileDictionary supportFactoryMultiple)
        {
            int value = 0;
            // value starts at 0, is set by GenerateBuilder through ref, and is passed on to both
            // outcome paths.
            if (DriveSite.GenerateBuilder(dataWriter, allocatePixels, eventDepth, capacityMod, supportFactoryMultiple.ClearView, supportFactoryMultiple.AddPackage, ref value, insertObject, null))
            {
                dataWriter.ToggleAssistant.ViewBookmark(dataWriter.ToggleAssistant.DetachPlugin, value);
                // Receives the count plus one, the insertObject buffer GenerateBuilder just
                // filled, and the per-table allocateOnFault array.
                CommandQueue.ToggleAssistant(dataWriter, allocatePixels + 1, insertObject, allocateOnFault, value);
                return true;
            }
            // On failure the same DetachPlugin target gets DisconnectStream with whatever value
            // GenerateBuilder left.
            dataWriter.ToggleAssistant.DisconnectStream(dataWriter.ToggleAssistant.DetachPlugin, value);
            return false;
        }
    }
}
