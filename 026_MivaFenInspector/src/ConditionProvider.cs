/*
 * Combines one or more parsed inputs into a single output by using the first reader passed to
 * EditConfig as the base (_originalContext) and folding every later reader's dictionaries into it.
 * The first EditConfig call adopts the reader and wraps its windowHandle entry in a new
 * AspectStack; each later call sums generatorPosition values, splices nodeID/versionPosition
 * chains, fills missing keys and combines SolutionList entries through ExitImage. Across all
 * calls, three DatabaseLayout accumulators collect the AddinHelper values found under outputToken,
 * nextId and lastMessage, and GetTrailerValues packages them when ToggleDatabase writes.
 * ToggleDatabase and the AttachDrive setter dereference _originalContext, so at least one
 * EditConfig must come first; the static RemoveProcess overloads run the whole read-then-write
 * sequence.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    public class ConditionProvider
    {
        public ConditionProvider()
        {
            // The three accumulators are built the same way, but each gets its own AspectStack and
            // SolutionList instances, so values merged into one never appear in another.
            _headerAbsolutePosition = new DatabaseLayout(new AspectStack(new OptionsConverter[] { SelectionLoader.generatorCount, new SolutionList() }));

            _crossReferenceStream = new DatabaseLayout(new AspectStack(new OptionsConverter[] { SelectionLoader.generatorCount, new SolutionList() }));

            _trailerStream = new DatabaseLayout(new AspectStack(new OptionsConverter[] { SelectionLoader.generatorCount, new SolutionList() }));
        }

        #region Fields

        /// <summary>
        /// Null until the first EditConfig call, which stores that reader here; from then on every
        /// other reader is merged into it.
        /// </summary>
        private DialogProvider _originalContext;
        private DatabaseLayout _headerAbsolutePosition;
        private DatabaseLayout _crossReferenceStream;
        private DatabaseLayout _trailerStream;
        private OptionsService _collectionInventory;

        #endregion

        public OptionsService AttachDrive
        {
            get { return _collectionInventory; }
            // Needs a prior EditConfig call because both branches write to _originalContext. A
            // non-null value publishes its NavigateXmlFile through CloneMenuItem; null clears
            // CloneMenuItem and also drops the valuesHandle entry from the base reader.
            set
            {
                _collectionInventory = value;
                if (_collectionInventory != null)
                {
                    _originalContext.CloneMenuItem = _collectionInventory.NavigateXmlFile;
                }
                else
                {
                    _originalContext.CloneMenuItem = null;
                    _originalContext.BuildBitmap[SelectionLoader.valuesHandle] = (OptionsConverter)null;
                }
            }
        }

        public void ToggleDatabase(string filePath, QueueDictionary xmlReaderSettings = null, bool writeTrailer = false)
        {
            // File.Create truncates an existing file; the using block disposes the stream after
            // the explicit flush.
            using (var stream = File.Create(filePath))
            {
                ToggleDatabase(stream, xmlReaderSettings, writeTrailer);
                stream.Flush();
            }
        }

        public void EditConfig(string filePath, string password = null)
        {
            using (var inputStream = File.OpenRead(filePath))
            {
                EditConfig(inputStream, password);
            }
        }

        public static void RemoveProcess(string outputFilePath, params string[] inputFilePaths)
        {
            // A null or empty argument list throws ArgumentException before any output file is
            // created or overwritten.
            if (inputFilePaths == null || inputFilePaths.Length == 0)
                throw new ArgumentException("Input paths are null or empty.");

            // A fresh instance per call keeps the merged state of one run out of another; the
            // first path becomes the base and the rest are merged into it in array order.
            var up = new ConditionProvider();
            for (int i = 0; i < inputFilePaths.Length; i++)
            {
                up.EditConfig(inputFilePaths[i], null);
            }

            // The output is written with writeTrailer set to true and with no reader settings.
            up.ToggleDatabase(outputFilePath, null, true);
        }

        /// <summary>
        /// Same sequence as the path overload, but this method itself neither flushes nor disposes
        /// the input or output streams, so the caller keeps ownership of them.
        /// </summary>
        public static void RemoveProcess(Stream outputFilePath, params Stream[] inputFilePaths)
        {
            if (inputFilePaths == null || inputFilePaths.Length == 0)
                throw new ArgumentException("Input paths are null or empty.");

            var up = new ConditionProvider();
            for (int i = 0; i < inputFilePaths.Length; i++)
            {
                up.EditConfig(inputFilePaths[i], null);
            }

            up.ToggleDatabase(outputFilePath, null, true);
        }

        public void ToggleDatabase(Stream outputStream, QueueDictionary xmlReaderSettings = null, bool writeTrailer = false)
        {
            // One random source from the base reader supplies both the 16 id bytes and the final
            // integer argument of AttachCommand.
            var random = _originalContext.ClearResource();
            var fileID = new byte[16];
            random.NextBytes(fileID);

            var values = GetTrailerValues();
            // The collected values replace the base's generatorCount entry only when their
            // EditView count exceeds the threshold; otherwise the entry read from the first input
            // stays as it is.
            if (values.EditView.Count > PaneManagerContextEditor.SaveLine(17973))
            {
                _originalContext.BuildBitmap[SelectionLoader.generatorCount] = values;
            }

            // When settings are given, they receive the same generated id before ResolveNetwork is
            // called, so they hold the id that AttachCommand receives.
            if (xmlReaderSettings != null)
            {
                xmlReaderSettings.SelectIcon = fileID;
                xmlReaderSettings.ResolveNetwork();
            }

            // The id array is passed twice, in both id slots.
            _originalContext.AttachCommand(outputStream, fileID, fileID, xmlReaderSettings, writeTrailer, random.Next());
        }

        public void EditConfig(Stream inputStream, string password = null)
        {
            // The password, which may be null, goes to the PageConverter constructor; the stream
            // is not closed here.
            var reader = new PageConverter(inputStream, password);
            EditConfig(reader);
        }

        public void EditConfig(PageConverter reader)
        {
            // First call: this reader becomes the base. Its windowHandle entry must be an
            // AddinHelper, since the code dereferences it without a check.
            if (_originalContext == null)
            {
                _originalContext = reader;
                var headerTrailerValues = _originalContext.BuildBitmap[SelectionLoader.windowHandle] as AddinHelper;
                // The replacement entry copies the old generatorPosition (0 when absent) and keeps
                // the old entry as the first item of its currentGenerator list; the old entry
                // links back to it through urlSet.
                var newTrailer = new AspectStack();
                newTrailer[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.windowHandle;
                newTrailer[SelectionLoader.generatorPosition] = new Component(headerTrailerValues.AttachConnection(SelectionLoader.generatorPosition, 0));

                var prevXRefPos = new SolutionList();
                prevXRefPos.ExtractOutline(headerTrailerValues);
                newTrailer[SelectionLoader.currentGenerator] = prevXRefPos;

                headerTrailerValues[SelectionLoader.urlSet] = newTrailer;
                _originalContext.BuildBitmap[SelectionLoader.windowHandle] = newTrailer;

                // The first reader also feeds its own generatorCount values into the accumulators
                // before returning, which skips the pairwise merges that need an existing base.
                var updateTrailerValues = _originalContext.BuildBitmap[SelectionLoader.generatorCount] as AddinHelper;

                MergeNewTrailerValues(_headerAbsolutePosition, updateTrailerValues, SelectionLoader.outputToken);
                MergeNewTrailerValues(_crossReferenceStream, updateTrailerValues, SelectionLoader.nextId);
                MergeNewTrailerValues(_trailerStream, updateTrailerValues, SelectionLoader.lastMessage);

                return;
            }

            // Later calls merge into the base the windowHandle, nextUrl, activeSyncObject and
            // generatorCount entries, then nodeCount entries last.
            MergeTrailerHeaderValues(_originalContext, reader);
            MergeTrailerStreamXRefPositions(_originalContext, reader);
            MergeTrailerStreams(_originalContext, reader);

            var updateTrailerValues2 = reader.BuildBitmap[SelectionLoader.generatorCount] as AddinHelper;

            MergeNewTrailerValues(_headerAbsolutePosition, updateTrailerValues2, SelectionLoader.outputToken);
            MergeNewTrailerValues(_crossReferenceStream, updateTrailerValues2, SelectionLoader.nextId);
            MergeNewTrailerValues(_trailerStream, updateTrailerValues2, SelectionLoader.lastMessage);

            MergeTrailerEntries(_originalContext, reader);
        }

        private void MergeTrailerHeaderValues(DialogProvider reader, DialogProvider inputReader)
        {
            // Both windowHandle entries must be AddinHelpers; the base one is the wrapper that the
            // first EditConfig call created.
            var readerHeader = reader.BuildBitmap[SelectionLoader.windowHandle] as AddinHelper;
            var inputReaderHeader = inputReader.BuildBitmap[SelectionLoader.windowHandle] as AddinHelper;

            var readerHeaderPosition = readerHeader.AttachConnection(SelectionLoader.generatorPosition, 0);
            var inputReaderHeaderPosition = inputReaderHeader.AttachConnection(SelectionLoader.generatorPosition, 0);

            // Positions add up: a base value of 1000 plus an input value of 500 stores 1500, which
            // is also copied into ViewVector.ExtractTemplate.
            readerHeaderPosition += inputReaderHeaderPosition;
            readerHeader[SelectionLoader.generatorPosition] = new Component(readerHeaderPosition);

            reader.ViewVector.ExtractTemplate = readerHeaderPosition;

            // The input header is added to the wrapper's currentGenerator list, which is non-null
            // only because the first call created it, and is pointed back to the wrapper through
            // urlSet.
            var trailerPSStack = readerHeader[SelectionLoader.currentGenerator] as SolutionList;
            trailerPSStack.ExtractOutline(inputReaderHeader);

            inputReaderHeader[SelectionLoader.urlSet] = readerHeader;
        }

        private void MergeTrailerStreamXRefPositions(DialogProvider reader, DialogProvider inputReader)
        {
            var readerTrailer = reader.BuildBitmap[SelectionLoader.nextUrl] as AddinHelper;
            var inputReaderTrailer = inputReader.BuildBitmap[SelectionLoader.nextUrl] as AddinHelper;

            // A missing base entry is replaced by the input's, even if that is null too; a missing
            // input entry leaves the base untouched.
            if (readerTrailer == null)
            {
                reader.BuildBitmap[SelectionLoader.nextUrl] = inputReaderTrailer;
            }
            else if (inputReaderTrailer != null)
            {
                var readerTrailerPrev = readerTrailer[SelectionLoader.firstLog] as AddinHelper;
                // Without a firstLog node in the base, the input's whole entry replaces the
                // base's.
                if (readerTrailerPrev == null)
                {
                    reader.BuildBitmap[SelectionLoader.nextUrl] = inputReaderTrailer;
                }
                else
                {
                    // When the input has no parentLine node, nothing is merged and the input's
                    // positions are dropped.
                    var inputReaderTrailerNext = inputReaderTrailer[SelectionLoader.parentLine] as AddinHelper;
                    if (inputReaderTrailerNext != null)
                    {
                        var readerTrailerPosition = readerTrailer.AttachConnection(SelectionLoader.generatorPosition, 0);
                        var inputReaderTrailerPosition = inputReaderTrailer.AttachConnection(SelectionLoader.generatorPosition, 0);

                        // As for headers, the two generatorPosition values are summed into the
                        // base entry.
                        readerTrailerPosition += inputReaderTrailerPosition;
                        readerTrailer[SelectionLoader.generatorPosition] = new Component(readerTrailerPosition);

                        // Joins the chains: the base's firstLog node links forward through nodeID
                        // to the input's parentLine node, which links back through
                        // versionPosition; the base's firstLog then takes the input's firstLog.
                        readerTrailerPrev[SelectionLoader.nodeID] = inputReaderTrailerNext;
                        inputReaderTrailerNext[SelectionLoader.versionPosition] = readerTrailerPrev;

                        readerTrailer[SelectionLoader.firstLog] = inputReaderTrailer[SelectionLoader.firstLog];

                        // Walks the appended nodes along nodeID so each one's urlSet points at the
                        // base entry instead of the input's.
                        while (inputReaderTrailerNext != null)
                        {
                            inputReaderTrailerNext[SelectionLoader.urlSet] = readerTrailer;
                            inputReaderTrailerNext = inputReaderTrailerNext[SelectionLoader.nodeID] as AddinHelper;
                        }
                    }
                }
            }
        }

        private void MergeTrailerStreams(DialogProvider reader, DialogProvider inputReader)
        {
            var readerTrailerHeader = reader.BuildBitmap[SelectionLoader.activeSyncObject] as AddinHelper;
            var inputReaderTrailerHeader = inputReader.BuildBitmap[SelectionLoader.activeSyncObject] as AddinHelper;

            // No input entry means nothing to merge; no base entry means the input's entry is
            // adopted whole.
            if (inputReaderTrailerHeader == null)
            {
                return;
            }

            if (readerTrailerHeader == null)
            {
                reader.BuildBitmap[SelectionLoader.activeSyncObject] = inputReaderTrailerHeader;
                return;
            }

            // Each of the three sub-keys follows one rule: adopt the input's value when the base
            // lacks it, otherwise combine the two, with ExitImage for lists and MergeTrailerValues
            // for the outputLength dictionary.
            var readerId = readerTrailerHeader[SelectionLoader.nodeHeader] as SolutionList;
            var inputReaderId = inputReaderTrailerHeader[SelectionLoader.nodeHeader] as SolutionList;
            if (inputReaderId != null)
            {
                if (readerId == null)
                {
                    readerTrailerHeader[SelectionLoader.nodeHeader] = inputReaderId;
                }
                else
                {
                    readerId.ExitImage(inputReaderId);
                }
            }

            var readerValues = readerTrailerHeader[SelectionLoader.outputLength] as AddinHelper;
            var inputReaderValues = inputReaderTrailerHeader[SelectionLoader.outputLength] as AddinHelper;
            if (inputReaderValues != null)
            {
                if (readerValues == null)
                {
                    readerTrailerHeader[SelectionLoader.outputLength] = inputReaderValues;
                }
                else
                {
                    MergeTrailerValues(readerValues, inputReaderValues);
                }
            }

            var readerFileIDArray = readerTrailerHeader[SelectionLoader.categoryEnabled] as SolutionList;
            var inputReaderFileIDArray = inputReaderTrailerHeader[SelectionLoader.categoryEnabled] as SolutionList;
            if (inputReaderFileIDArray != null)
            {
                if (readerFileIDArray == null)
                {
                    readerTrailerHeader[SelectionLoader.categoryEnabled] = inputReaderFileIDArray;
                }
                else
                {
                    readerFileIDArray.ExitImage(inputReaderFileIDArray);
                }
            }
        }

        private void MergeTrailerValues(AddinHelper readerValues, AddinHelper inputReaderValues)
        {
            // Keys merged with MergeTrailerValue keep the base value and take the input's only
            // when the base has none; keys merged with MergeTrailerValues2 combine both lists.
            MergeTrailerValue(readerValues, inputReaderValues, SelectionLoader.variableList);
            MergeTrailerValue(readerValues, inputReaderValues, SelectionLoader.wrapperInitialized);
            MergeTrailerValue(readerValues, inputReaderValues, SelectionLoader.childAddress);
            MergeTrailerValues2(readerValues, inputReaderValues, SelectionLoader.parentLock);
            MergeTrailerValues2(readerValues, inputReaderValues, SelectionLoader.idDisposed);
            MergeTrailerValue(readerValues, inputReaderValues, SelectionLoader.lockID);
            MergeTrailerValues2(readerValues, inputReaderValues, SelectionLoader.rootLine);
            MergeTrailerValues2(readerValues, inputReaderValues, SelectionLoader.keywordsToken);
            MergeTrailerValue(readerValues, inputReaderValues, SelectionLoader.handlerHeader);
            MergeTrailerValues2(readerValues, inputReaderValues, SelectionLoader.parentData);
            MergeTrailerValues2(readerValues, inputReaderValues, SelectionLoader.nextFont);
        }

        private void MergeTrailerValue(AddinHelper readerValues, AddinHelper inputReaderValues, DriveLoader key)
        {
            var readerValue = readerValues[key];
            var inputReaderValue = inputReaderValues[key];
            // First value wins: with base A and input B the result is A; with no base value and
            // input B it is B.
            if (inputReaderValue == null || readerValue != null)
                return;

            readerValues[key] = inputReaderValue;
        }

        private void MergeTrailerValues2(AddinHelper readerValues, AddinHelper inputReaderValues, DriveLoader key)
        {
            // A base value that is not a SolutionList reads as null here and is overwritten by the
            // input's list.
            var readerValue = readerValues[key] as SolutionList;
            var inputReaderValue = inputReaderValues[key] as SolutionList;
            if (inputReaderValue == null)
                return;

            if (readerValue == null)
            {
                readerValues[key] = inputReaderValue;
                return;
            }

            readerValue.ExitImage(inputReaderValue);
        }

        private void MergeNewTrailerValues(DatabaseLayout newReaderSettings, AddinHelper readerValues, DriveLoader key)
        {
            // Missing or non-AddinHelper values are skipped, so readers without them add nothing
            // to the accumulator.
            if (readerValues == null)
                return;

            var newValue = readerValues[key] as AddinHelper;
            if (newValue == null)
                return;

            // Each found value is wrapped in its own DatabaseLayout and has AttachNetwork called
            // on it before being added to the accumulator.
            var currentTrailer = new DatabaseLayout(newValue);
            currentTrailer.AttachNetwork();
            newReaderSettings.AttachDrive(currentTrailer);
        }

        private AddinHelper GetTrailerValues()
        {
            var result = new AddinHelper();

            // Each accumulator contributes only when its JoinEmulator result equals the flag
            // derived from the constant; its NavigateXmlFile is stored under the same key it was
            // collected from, so the result can be empty.
            if (_headerAbsolutePosition.JoinEmulator() == (PaneManagerContextEditor.SaveLine(18001) != 0))
            {
                _headerAbsolutePosition.CopyLine();
                _headerAbsolutePosition.ReplaceTextFile(PaneManagerContextEditor.SaveLine(18005));
                result[SelectionLoader.outputToken] = _headerAbsolutePosition.NavigateXmlFile;
            }

            if (_crossReferenceStream.JoinEmulator() == (PaneManagerContextEditor.SaveLine(18009) != 0))
            {
                _crossReferenceStream.CopyLine();
                _crossReferenceStream.ReplaceTextFile(PaneManagerContextEditor.SaveLine(18013));
                result[SelectionLoader.nextId] = _crossReferenceStream.NavigateXmlFile;
            }

            if (_trailerStream.JoinEmulator() == (PaneManagerContextEditor.SaveLine(18017) != 0))
            {
                _trailerStream.CopyLine();
                _trailerStream.ReplaceTextFile(PaneManagerContextEditor.SaveLine(18021));
                result[SelectionLoader.lastMessage] = _trailerStream.NavigateXmlFile;
            }

            return result;
        }

        private void MergeTrailerEntries(DialogProvider reader, DialogProvider inputReader)
        {
            var readerEntries = reader.BuildBitmap[SelectionLoader.nodeCount] as AddinHelper;
            var inputReaderEntries = inputReader.BuildBitmap[SelectionLoader.nodeCount] as AddinHelper;
            // Missing input entries add nothing; a missing base entry is replaced by the input's
            // whole entry.
            if (inputReaderEntries == null)
                return;

            if (readerEntries == null)
            {
                reader.BuildBitmap[SelectionLoader.nodeCount] = inputReaderEntries;
                return;
            }

            // The base gets an empty pathInitialized list when it has none, so input items can be
            // added to it.
            var entries = readerEntries[SelectionLoader.pathInitialized] as SolutionList;
            if (entries == null)
            {
                entries = new SolutionList();
                readerEntries[SelectionLoader.pathInitialized] = entries;
            }

            var inputEntries = inputReaderEntries[SelectionLoader.pathInitialized] as SolutionList;
            if (inputEntries != null && inputEntries.OpenQueue > 0)
            {
                for (int i = 0; i < inputEntries.OpenQueue; i++)
                {
                    // Items that are not AddinHelpers arrive as null and are skipped by
                    // MergeTrailerEntry.
                    MergeTrailerEntry(inputEntries[i] as AddinHelper, entries);
                }
            }
        }

        private void MergeTrailerEntry(AddinHelper readItem, SolutionList entries)
        {
            if (readItem == null) return;

            // Items match on their previousTimer string; an item without one reads as empty and is
            // appended unmatched, so such items are never merged together.
            var symbolId = readItem.CleanPackage(SelectionLoader.previousTimer, string.Empty);
            if (symbolId == string.Empty)
            {
                entries.ExtractOutline(readItem);
                return;
            }

            var found = false;
            // Only the first entry with the same id is merged; later duplicates in the list are
            // not visited.
            for (int i = 0; i < entries.OpenQueue; i++)
            {
                var item = entries[i] as AddinHelper;
                if (item.CleanPackage(SelectionLoader.previousTimer, string.Empty) != symbolId)
                    continue;

                var readChildren = readItem[SelectionLoader.currentGenerator] as SolutionList;
                var children = item[SelectionLoader.currentGenerator] as SolutionList;
                // Both sides have children: each read child is merged recursively into the
                // existing list by the same id rule.
                if (readChildren != null && children != null)
                {
                    for (int j = 0; j < readChildren.OpenQueue; j++)
                    {
                        MergeTrailerEntry(readChildren[j] as AddinHelper, children);
                    }
                }
                else if (readChildren == null && children == null)
                {
                    // Neither side has children: both items go through OrderPartition and
                    // UpdateXRefAbsolutePositions, then their currentGenerator lists are read
                    // again and combined, which relies on those calls having created the lists.
                    PluginList.OrderPartition(item);
                    UpdateXRefAbsolutePositions(item);
                    PluginList.OrderPartition(readItem);
                    UpdateXRefAbsolutePositions(readItem);
                    readChildren = readItem[SelectionLoader.currentGenerator] as SolutionList;
                    children = item[SelectionLoader.currentGenerator] as SolutionList;
                    children.ExitImage(readChildren);
                }
                else if (readChildren == null)
                {
                    // Only the read item lacks children, so only it is converted before its new
                    // list is combined into the existing one.
                    PluginList.OrderPartition(readItem);
                    UpdateXRefAbsolutePositions(readItem);
                    readChildren = readItem[SelectionLoader.currentGenerator] as SolutionList;
                    children.ExitImage(readChildren);
                }
                else
                {
                    PluginList.OrderPartition(item);
                    UpdateXRefAbsolutePositions(item);
                    children = item[SelectionLoader.currentGenerator] as SolutionList;
                    children.ExitImage(readChildren);
                }

                found = true;
                break;
            }

            // An id with no match in the list is appended as a new entry.
            if (!found)
            {
                entries.ExtractOutline(readItem);
            }
        }

        private void UpdateXRefAbsolutePositions(AddinHelper item)
        {
            // The item must have a non-empty currentGenerator list; its first element, here called
            // tuple, stands in for the item.
            var subTrailerXRef = item[SelectionLoader.currentGenerator] as SolutionList;

            var tuple = subTrailerXRef[0] as AddinHelper;
            var readerTrailer = tuple[SelectionLoader.addressDisposed] as AddinHelper;
            if (readerTrailer == null)
                return;

            // A missing timerPosition list is created empty and stored, in which case the loop
            // below finds nothing to replace.
            var prevXRefPos = readerTrailer[SelectionLoader.timerPosition] as SolutionList;
            if (prevXRefPos == null)
            {
                prevXRefPos = new SolutionList();
                readerTrailer[SelectionLoader.timerPosition] = prevXRefPos;
            }

            for (int i = 0; i < prevXRefPos.OpenQueue; i++)
            {
                // Matches by reference, not by value, and replaces only the first occurrence of
                // the item with its first child.
                if (!ReferenceEquals(prevXRefPos[i], item))
                    continue;
                prevXRefPos[i] = tuple;
                break;
            }
        }
    }
}
