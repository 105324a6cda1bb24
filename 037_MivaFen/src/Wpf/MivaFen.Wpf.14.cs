/*
 * Keeps a singly linked chain of StoreStack nodes, joined through their EnableDrive field, and
 * uses it to assign categories over ranges of a DomainSite's PackageContext array. Callers add
 * chains with ResolveXmlFile and may order the chain by each node's NavigateTextFile value with
 * NavigateTextFile. They then call UnregisterDrive, which walks the chain in its current order and
 * passes each node's NavigateTextFile and UnregisterDrive values to ShowToolbox as an opening and
 * a closing index. ShowToolbox picks a category from the elements between them, and
 * ExtractFunction writes it. Earlier ranges rewrite CopyFunction values that later ranges inspect,
 * so chain order affects the result.
 */
namespace MivaFen.Wpf
{
    internal class TeltanexEditor
    {
        /// <summary>
        /// Head of the chain; null means empty, which the EnableDrive property reports as true.
        /// </summary>
        private StoreStack nextValues;

        internal TeltanexEditor()
        {
        }

        /// <summary>
        /// Appends the given chain after the current last node, walking the whole chain to reach
        /// it. On an empty chain the argument simply becomes the head.
        /// </summary>
        internal void ResolveXmlFile(StoreStack nextValues)
        {
            if (this.nextValues == null)
            {
                this.nextValues = nextValues;
                return;
            }

            StoreStack current = this.nextValues;

            while (current.EnableDrive != null)
            {
                current = current.EnableDrive;
            }

            current.EnableDrive = nextValues;
        }

        internal void IncreaseConfig()
        {
            nextValues = null;
        }

        internal bool EnableDrive
        {
            get { return nextValues == null; }
        }

        /// <summary>
        /// Insertion sort: each node is detached and inserted into the growing list messages in
        /// ascending NavigateTextFile order. Example: keys 5, 2, 5 become 2, 5, 5, with the two 5s
        /// kept in their original order.
        /// </summary>
        internal void NavigateTextFile()
        {
            StoreStack messages = null;

            StoreStack nextValues = this.nextValues;

            int numberOfSystem = 0;
            
            while (nextValues != null)
            {
                // At most 64 entries are sorted; the rest of a longer chain is appended after
                // them, unsorted.
                if (numberOfSystem > 63)
                {
                    this.nextValues = messages;
                    // The unsorted remainder, still linked from nextValues, goes after the sorted
                    // part.
                    ResolveXmlFile(nextValues);
                    return;
                }

                numberOfSystem++;

                // Saved before insertion because FindXmlFile overwrites this node's EnableDrive
                // link.
                StoreStack messageSet = nextValues.EnableDrive;

                messages = FindXmlFile(messages, nextValues);

                nextValues = messageSet;
            }

            this.nextValues = messages;
        }

        internal void UnregisterDrive(DomainSite nextValues)
        {
            StoreStack messageSet = this.nextValues;

            while (messageSet != null)
            {
                ShowToolbox(nextValues, messageSet.NavigateTextFile, messageSet.UnregisterDrive);
                messageSet = messageSet.EnableDrive;
            }
        }

        /// <summary>
        /// Inserts messageSet into the sorted list headed by nextValues and returns the head. A
        /// node goes before the first node with a strictly larger key, so equal keys keep insertion
        /// order. The head changes only when the new key is smaller than the head's key.
        /// </summary>
        private StoreStack FindXmlFile(StoreStack nextValues, StoreStack messageSet)
        {
            if (nextValues == null)
            {
                messageSet.EnableDrive = null;
                return messageSet;
            }

            StoreStack current = nextValues;

            if (messageSet.NavigateTextFile < current.NavigateTextFile)
            {
                messageSet.EnableDrive = current;
                return messageSet;
            }

            while (current != null)
            {
                StoreStack next = current.EnableDrive;

                if (next == null)
                {
                    messageSet.EnableDrive = null;
                    current.EnableDrive = messageSet;
                    return nextValues;
                }

                if (messageSet.NavigateTextFile < next.NavigateTextFile)
                {
                    current.EnableDrive = messageSet;
                    messageSet.EnableDrive = next;
                    return nextValues;
                }

                current = next;
            }

            return nextValues;
        }

        private void ShowToolbox(DomainSite nextValues, int messageSet, int lineCount)
        {
            const int messageMap = 0;

            // Index of the last array element, where the scan after the closing index stops.
            // Adding messageMap, which is zero, leaves every index unchanged.
            int numberInput = messageMap + nextValues.FindXmlFile - 1;

            int deltaDictString = messageMap + messageSet;
            int frameNumber = messageMap + lineCount;

            PackageContext[] unregisterDrive = nextValues.UnregisterDrive;
            
            // An odd ShowToolbox value makes nameInstance primary: 1 gives nameInstance, 2 gives
            // lineCount. Secondary is the other one.
            ActionStack primaryCategory = nextValues.ShowToolbox % 2 == 1 ? ActionStack.nameInstance : ActionStack.lineCount;
            ActionStack secondaryCategory = primaryCategory == ActionStack.lineCount ? ActionStack.nameInstance : ActionStack.lineCount;
            
            bool inverseForeld = false;
            
            // Interior elements are checked only if at least one lies between the indices. For
            // indices 3 and 4 nothing is assigned.
            if (messageSet < lineCount - 1)
            {
                for (int i = deltaDictString + 1; i <= frameNumber - 1; i++)
                {
                    // An element with OrderToolbar set counts as nameInstance whatever its
                    // CopyFunction.
                    ActionStack serviceDictName = unregisterDrive[i].CopyFunction == ActionStack.nameInstance || unregisterDrive[i].OrderToolbar ? ActionStack.nameInstance : unregisterDrive[i].CopyFunction == ActionStack.lineCount ? ActionStack.lineCount : default(ActionStack);

                    // The first interior match on the primary category decides at once, even if a
                    // secondary match came earlier.
                    if (serviceDictName == primaryCategory)
                    {
                        ExtractFunction(unregisterDrive, deltaDictString, frameNumber, numberInput, primaryCategory);
                        return;
                    }

                    if (serviceDictName == secondaryCategory)
                    {
                        inverseForeld = true;
                    }
                }
            }

            // If no interior element matched either category, the range stays unchanged. Otherwise
            // secondary wins only when the TemplateLayout check on the elements before the opening
            // index succeeds.
            if (inverseForeld)
            {
                if (secondaryCategory == ActionStack.lineCount && TemplateLayout.SplitStub(unregisterDrive, messageMap, deltaDictString, nextValues.ExtractFunction)
                    || secondaryCategory == ActionStack.nameInstance && TemplateLayout.RemovePane(unregisterDrive, messageMap, deltaDictString, nextValues.ExtractFunction))
                {
                    ExtractFunction(unregisterDrive, deltaDictString, frameNumber, numberInput, secondaryCategory);
                    return;
                }

                ExtractFunction(unregisterDrive, deltaDictString, frameNumber, numberInput, primaryCategory);
            }
        }

        /// <summary>
        /// Writes the category to both ends, then to handlerMap elements after each end. Each scan
        /// stops at the first non-handlerMap element whose DisposeServer isn't -1 and passes over
        /// those with -1.
        /// </summary>
        private void ExtractFunction(PackageContext[] nextValues, int messageSet, int lineCount, int optionsToken, ActionStack nameInstance)
        {
            nextValues[messageSet].CopyFunction = nameInstance;
            nextValues[lineCount].CopyFunction = nameInstance;

            for (int i = messageSet + 1; i <= lineCount - 1; i++)
            {
                if (nextValues[i].RemoveClient == ActionStack.handlerMap)
                {
                    nextValues[i].CopyFunction = nameInstance;
                }
                else if (nextValues[i].DisposeServer != -1)
                {
                    break;
                }
            }

            for (int i = lineCount + 1; i <= optionsToken; i++)
            {
                if (nextValues[i].RemoveClient == ActionStack.handlerMap)
                {
                    nextValues[i].CopyFunction = nameInstance;
                }
                else if (nextValues[i].DisposeServer != -1)
                {
                    break;
                }
            }
        }
    }

    internal enum DatabaseContext
    {
        nextValues,

        messageSet
    };
}
