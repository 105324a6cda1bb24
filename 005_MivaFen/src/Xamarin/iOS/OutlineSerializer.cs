/*
 * Turns PDF interactive-form dictionaries into typed field objects and flattens their widget
 * appearances into page content. BatchBuildLine, EditAspect, BuildPage and DeleteAddin reshape or
 * walk the field tree. Merged field and widget entries are split, and inherited values are folded
 * into a standalone copy. Each terminal entry becomes a PdfField added to a PdfFieldCollection.
 * ResolveServer and BatchBuildTreeNode choose fonts, and BatchBuildTreeNode caches its
 * replacements in the dictionary the caller passes in. DisableDrive and DisconnectPartition take
 * the stream UpdateOptions returns, append drawing operators to the caller's content stream, and
 * register the appearance as a page XObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Holds only static helpers. No member reads or writes instance state, so calls can come in
    /// any order, and each works only on the dictionaries, streams and cache it is given.
    /// </summary>
    internal class OutlineSerializer
    {
        /// <summary>
        /// Has no state to set up. Every member is static and is called on the class itself.
        /// </summary>
        public OutlineSerializer()
        {
        }

        /// <summary>
        /// Returns the widget dictionary for a field entry. When the entry has no Kids, matches the
        /// looked-up type value and has no name, the entry itself serves as the widget. Otherwise a
        /// new widget is added to the field's Kids array (made when the field has none), and the
        /// moved keys are taken off the field.
        /// </summary>
        internal static PdfCosDictionary BatchBuildLine(PdfCosDictionary nodeInitialized)
        {
            // Both values are read through ReplaceContext with an empty fallback, so a missing key
            // compares equal to "" in the test below. The same key (439) is moved onto a new
            // widget further down.
            string componentHelper = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(439), "");
            string requestContext = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(23893), "");

            PdfCosDictionaryContainer layoutSpawner = null;

            PdfCosArray conditionWidget = nodeInitialized[PdfNames.Kids] as PdfCosArray;

            // The entry itself counts as the widget only when all three tests pass: it has no Kids
            // array, its 439 value equals the 12772 value, and its 23893 value is empty. If the
            // entry has Kids, or carries a 23893 value, a separate widget is always made.
            if (conditionWidget == null
                && componentHelper == SelectionResolver.NavigateProcess(12772)
                && requestContext == "")
            {
                // The as-cast gives null for any other dictionary class, and the method then
                // returns null.
                layoutSpawner = nodeInitialized as PdfCosDictionaryContainer;
            }
            else
            {
                // An existing Kids array is kept, and a new one is made only when the field has
                // none.
                if (conditionWidget == null)
                {
                    conditionWidget = new PdfCosArray();
                    nodeInitialized[PdfNames.Kids] = conditionWidget;
                }
                // The new widget is linked both ways. Its Parent points back at the field, and it
                // is appended to the field's Kids, so later parent walks and Kids walks both reach
                // it.
                layoutSpawner = new PdfCosDictionaryContainer();
                layoutSpawner[PdfNames.Type] = PdfNames.Annot;
                layoutSpawner[PdfNames.Subtype] = PdfNames.Widget;
                layoutSpawner[PdfNames.Parent] = nodeInitialized;
                conditionWidget.Add(layoutSpawner);
                // Each of these calls moves one key from the field to the widget only when that
                // key is present. The calls are independent of each other, so their order does not
                // change the result.
                NavigateProcess(SelectionResolver.NavigateProcess(24463), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(439), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(24474), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(24485), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(13138), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(24492), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(24499), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(463), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(24506), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(24513), nodeInitialized, layoutSpawner);
                NavigateProcess(SelectionResolver.NavigateProcess(820), nodeInitialized, layoutSpawner);
            }
            return layoutSpawner;
        }

        /// <summary>
        /// Moves the value under key nodeInitialized from nextData to childId. The source entry is
        /// set to null before the target is written. When the source has no value, neither
        /// dictionary is changed.
        /// </summary>
        private static void NavigateProcess(string nodeInitialized, PdfCosDictionary nextData, PdfCosDictionary childId)
        {
            PdfCosObject cosValue = nextData[nodeInitialized];
            if (cosValue != null)
            {
                nextData[nodeInitialized] = null;
                childId[nodeInitialized] = cosValue;
            }
        }

        /// <summary>
        /// Returns the first non-empty 24520 string, looking first at the entry and then up its
        /// Parent chain. The result is "" when no dictionary on the chain holds one.
        /// </summary>
        internal static string DisconnectForm(PdfCosDictionary nodeInitialized)
        {
            PdfCosDictionary parent = nodeInitialized[PdfNames.Parent] as PdfCosDictionary;
            string filterAdapter = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(24520), "");
            while (filterAdapter == "" && parent != null)
            {
                filterAdapter = parent.ReplaceContext(SelectionResolver.NavigateProcess(24520), "");
                // A dictionary whose Parent is itself ends the walk here. Without this check, the
                // loop would read the same dictionary forever.
                if (parent == parent[PdfNames.Parent])
                {
                    break;
                }
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            return filterAdapter;
        }

        /// <summary>
        /// Finds the font dictionary named nextData for a field. It looks first in the widget's own
        /// normal-appearance resources, then in DR font dictionaries up the Parent chain under
        /// three candidate names, and last in a built-in Type1 font for some names. The result is
        /// null if all of these fail.
        /// </summary>
        internal static PdfCosDictionary ResolveServer(PdfCosDictionary nodeInitialized, string nextData)
        {
            PdfCosDictionary fontSolver = null;
            // This lookup goes AP, then N, then Resources, then Font, then the name, and any
            // missing level leaves fontSolver null. A hit here skips the parent walk entirely, so
            // nothing is copied into the field's DR.
            PdfCosDictionary statePrinter = nodeInitialized[PdfNames.AP] as PdfCosDictionary;
            if (statePrinter != null)
            {
                PdfCosDictionary schemaResolver = statePrinter[PdfNames.N] as PdfCosDictionary;
                if (schemaResolver != null)
                {
                    PdfCosDictionary spawnerEngine = schemaResolver[PdfNames.Resources] as PdfCosDictionary;
                    if (spawnerEngine != null)
                    {
                        PdfCosDictionary defWorker = spawnerEngine[PdfNames.Font] as PdfCosDictionary;
                        if (defWorker != null)
                        {
                            fontSolver = defWorker[nextData] as PdfCosDictionary;
                        }
                    }
                }
            }
            // The candidate names are tried in this order: the requested name, then the 24527
            // name, then the 24538 name. One full parent walk is made for each candidate until one
            // of them matches.
            string[] taskHandler = new string[] { nextData, SelectionResolver.NavigateProcess(24527), SelectionResolver.NavigateProcess(24538) };
            int bufferPolicy = 0;

            bool formManager = false;
            do
            {
                PdfCosDictionary connSerializer = nodeInitialized;

                if (fontSolver == null)
                {
                    // The visited set is rebuilt on each pass. It stops a Parent chain that loops
                    // back on itself from being walked again.
                    HashSet<PdfCosDictionary> formDispatcher = new HashSet<PdfCosDictionary>();

                    while (connSerializer != null)
                    {
                        formDispatcher.Add(connSerializer);
                        PdfCosDictionary defSerializer = connSerializer[PdfNames.DR] as PdfCosDictionary;
                        if (defSerializer != null)
                        {
                            PdfCosDictionary fontSerializer = defSerializer[PdfNames.Font] as PdfCosDictionary;
                            if (fontSerializer != null)
                            {
                                // NavigateOptions is given a null fallback, so a name absent from
                                // this level's DR font dictionary leaves fontSolver null, and the
                                // walk goes on to the parent.
                                fontSolver = fontSerializer.NavigateOptions(taskHandler[bufferPolicy], null);
                            }
                        }

                        if (fontSolver != null)
                        {
                            break;
                        }
                        connSerializer = connSerializer[PdfNames.Parent] as PdfCosDictionary;
                        // The flag is set once any walk has stepped past the field itself,
                        // including a walk for an earlier candidate that failed. A later match
                        // then still counts as inherited.
                        formManager = true;

                        // Reaching a dictionary already visited ends this pass, just as reaching a
                        // null parent does.
                        if (formDispatcher.Contains(connSerializer))
                        {
                            break;
                        }
                    }
                }
                if (fontSolver != null)
                {
                    break;
                }
                // Once bufferPolicy reaches 3, every candidate has been tried, and the do-while
                // loop stops.
                bufferPolicy++;
            } while (bufferPolicy != taskHandler.Length);

            // The fallbacks are plain Type1 dictionaries built in memory. The four names listed
            // first get Helvetica and the two below get Courier. Any other unmatched name returns
            // null.
            if (fontSolver == null)
            {
                if (nextData == SelectionResolver.NavigateProcess(24559)
                    || nextData == SelectionResolver.NavigateProcess(24572)
                    || nextData == SelectionResolver.NavigateProcess(24527)
                    || nextData == SelectionResolver.NavigateProcess(24538))
                {
                    fontSolver = new PdfCosDictionaryContainer();
                    fontSolver[PdfNames.Type] = PdfNames.Font;
                    fontSolver[PdfNames.Subtype] = PdfNames.Type1;
                    fontSolver[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    fontSolver[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (nextData == SelectionResolver.NavigateProcess(24589)
                    || nextData == SelectionResolver.NavigateProcess(24600))
                {
                    fontSolver = new PdfCosDictionaryContainer();
                    fontSolver[PdfNames.Type] = PdfNames.Font;
                    fontSolver[PdfNames.Subtype] = PdfNames.Type1;
                    fontSolver[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    fontSolver[PdfNames.BaseFont] = PdfNames.Courier;
                }
            }
            else if (formManager)
            {
                PdfCosDictionary drDispatcher = nodeInitialized[PdfNames.DR] as PdfCosDictionary;
                if (drDispatcher == null)
                {
                    drDispatcher = new PdfCosDictionary();
                    nodeInitialized[PdfNames.DR] = drDispatcher;
                }
                PdfCosDictionary fontDispatcher = drDispatcher[PdfNames.Font] as PdfCosDictionary;

                if (fontDispatcher == null)
                {
                    fontDispatcher = new PdfCosDictionary();
                    drDispatcher[PdfNames.Font] = fontDispatcher;
                }
                // The font is stored under the requested name, even when it was found under a
                // fallback candidate name.
                fontDispatcher[nextData] = fontSolver;
            }
            return fontSolver;
        }


        /// <summary>
        /// Builds a standalone copy of a field entry with its inherited keys folded in and its full
        /// dotted name set as T. The walk up the parents stops at nextData, at a cycle, or at the
        /// top of the chain. It returns null when nodeInitialized is null, or when no 23893 value
        /// is found on the entry or any ancestor reached.
        /// </summary>
        internal static PdfCosDictionary EditAspect(PdfCosDictionary nodeInitialized, PdfCosDictionary nextData)
        {
            if (nodeInitialized == null)
            {
                return null;
            }
            // The copy starts from the entry's own keys. Its Parent is cleared, so the result no
            // longer points into the original tree.
            PdfCosDictionaryContainer listController = new PdfCosDictionaryContainer(nodeInitialized);
            listController[PdfNames.Parent] = null;
            string anchorManager = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(24228), "");
            string maintenanceDispatcher = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(23893), "");
            PdfCosDictionary loadGuard = nodeInitialized[PdfNames.Parent] as PdfCosDictionary;
            HashSet<PdfCosDictionary> ioManager = new HashSet<PdfCosDictionary>();

            while (loadGuard != null)
            {
                // The add result is not used. The set matters only for the cycle check at the end
                // of each step.
                bool externalProcess = ioManager.Add(loadGuard);
                // The stop dictionary is neither merged nor named, so the full name and the
                // inherited keys come only from ancestors below it.
                if (loadGuard == nextData)
                {
                    break;
                }
                // The first non-empty 23893 value, nearest ancestor first, is the one kept. It is
                // only used to decide whether a result is returned at all.
                if (maintenanceDispatcher == "")
                {
                    maintenanceDispatcher = loadGuard.ReplaceContext(SelectionResolver.NavigateProcess(23893), "");
                }
                // An ancestor without a 24228 name gets a fresh GUID as its name part. The copy's
                // Parent is then replaced with a string holding that GUID.
                string pageWorker = loadGuard.ReplaceContext(SelectionResolver.NavigateProcess(24228), "");
                if (pageWorker == "")
                {
                    pageWorker = Guid.NewGuid().ToString();
                    listController[PdfNames.Parent] = new PdfCosString(pageWorker);
                }

                // Names are prefixed as the walk goes up. For example, entry "c" under parents "b"
                // then "a" gives "b" + sep + "c" and then "a" + sep + "b" + sep + "c", where sep
                // is the 24617 string.
                anchorManager = anchorManager != "" ? pageWorker + SelectionResolver.NavigateProcess(24617) + anchorManager : pageWorker;

                // Keys 24620 and 24631 are never inherited. Other keys are taken from the ancestor
                // only when the copy has no value yet, so the nearest definition wins.
                foreach (string key in loadGuard.Keys)
                {
                    if (key != SelectionResolver.NavigateProcess(24620))
                    {
                        if (key != SelectionResolver.NavigateProcess(24631))
                        {
                            if (listController[key] == null)
                            {
                                // Each inherited value goes through DisconnectSolution before it
                                // is stored in the copy.
                                listController[key] = loadGuard[key].DisconnectSolution();
                            }
                            else
                            {
                                // A key the copy already holds is skipped, unless the key is 24492
                                // or the ancestor has an AA entry. In that case the ancestor's AA
                                // entries are merged into the copy's AA, overwriting any entries
                                // with the same names.
                                if (!(key == SelectionResolver.NavigateProcess(24492)
                                    || loadGuard[PdfNames.AA] != null))
                                {
                                    continue;
                                }
                                PdfCosDictionary actionDictionary = listController[PdfNames.AA] as PdfCosDictionary;
                                if (actionDictionary == null)
                                {
                                    actionDictionary = new PdfCosDictionary();
                                }
                                PdfCosDictionary loadDictionary = loadGuard[PdfNames.AA] as PdfCosDictionary;
                                foreach (string t in loadDictionary.Keys)
                                {
                                    actionDictionary[t] = loadDictionary[t].DisconnectSolution();
                                }
                                if (actionDictionary.Count > 0)
                                {
                                    listController[PdfNames.AA] = actionDictionary;
                                }
                            }
                        }
                    }
                }
                // Stepping to a parent that was already visited sets loadGuard to null, which ends
                // the loop.
                loadGuard = loadGuard[PdfNames.Parent] as PdfCosDictionary;

                if (ioManager.Contains(loadGuard))
                {
                    loadGuard = null;
                }
            }

            if (maintenanceDispatcher != "")
            {
                // T is overwritten with the built full name, which replaces the entry's own
                // partial name in the copy.
                listController[PdfNames.T] = new PdfCosString(anchorManager);
            }
            else
            {
                listController = null;
            }

            return listController;
        }


        /// <summary>
        /// Walks a field array and adds one PdfField per terminal entry to nextData. Kids are
        /// recursed into only when the first kid looks like a field rather than a widget. childId
        /// is passed unchanged to every field that is built.
        /// </summary>
        internal static void DeleteAddin(PdfCosArray nodeInitialized, PdfFieldCollection nextData, bool childId)
        {
            int protocolError = 0;

            while (protocolError < nodeInitialized.Length)
            {
                PdfCosDictionary taskEngine = nodeInitialized[protocolError] as PdfCosDictionary;
                if (taskEngine != null)
                {
                    PdfCosArray subQueue = taskEngine[PdfNames.Kids] as PdfCosArray;
                    // An entry with a missing or empty Kids array is terminal straight away.
                    bool partitionManager = subQueue != null && subQueue.Length != 0;
                    if (partitionManager)
                    {
                        PdfCosDictionary dataProcessor = subQueue[0] as PdfCosDictionary;

                        if (dataProcessor != null)
                        {
                            string protocolFactory = dataProcessor.ReplaceContext(SelectionResolver.NavigateProcess(439), "");
                            string manifestVisitor = dataProcessor.ReplaceContext(SelectionResolver.NavigateProcess(24228), "");
                            // A first kid whose 439 value equals the 12772 value and that has no
                            // 24228 name is treated as a widget, so the entry itself becomes the
                            // field. A first kid that is not a dictionary is treated the same way.
                            if (protocolFactory == SelectionResolver.NavigateProcess(12772)
                                && manifestVisitor.Length == 0)
                            {
                                partitionManager = false;
                            }
                        }
                        else
                        {
                            partitionManager = false;
                        }
                    }
                    if (partitionManager)
                    {
                        // Only the first kid is checked. All kids of the entry are then handled by
                        // the recursive call.
                        DeleteAddin(subQueue, nextData, childId);
                    }
                    else
                    {
                        PdfField beaconHandler = SplitBookmark(taskEngine, false, childId);
                        // The field is built with its first bool set to false, and then handed to
                        // the collection's SplitBookmark.
                        nextData.SplitBookmark(beaconHandler);
                    }
                }
                protocolError++;
            }
        }

        /// <summary>
        /// Splits the entry's 24228 name on '.' into a chain of new parent dictionaries and returns
        /// the topmost one. For example, "a.b.c" sets the entry's T to "c", makes a parent "b"
        /// whose Kids holds the entry, makes a parent "a" above "b", and returns "a".
        /// </summary>
        internal static PdfCosDictionary BuildPage(PdfCosDictionary nodeInitialized)
        {
            string[] brokerPublisher = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(24228), "").Split(new char[] { '.' });
            PdfCosDictionary nodeHandler = nodeInitialized;
            // A name with no dot gives a one-element array, so the loop does not run and the entry
            // itself is returned with T set to the whole name.
            nodeInitialized[PdfNames.T] = new PdfCosString(brokerPublisher[brokerPublisher.Length - 1]);
            for (int composeManager = brokerPublisher.Length - 2; composeManager >= 0; composeManager--)
            {
                PdfCosDictionaryContainer taskModel = new PdfCosDictionaryContainer();
                taskModel[PdfNames.T] = new PdfCosString(brokerPublisher[composeManager]);
                // Each new level is linked both ways: the child's Parent is set, and the child is
                // the only element of the new Kids array.
                nodeHandler[PdfNames.Parent] = taskModel;
                PdfCosArray factoryRegistry = new PdfCosArray();
                factoryRegistry.Add(nodeHandler);
                taskModel[PdfNames.Kids] = factoryRegistry;
                nodeHandler = taskModel;
            }
            return nodeHandler;
        }

        /// <summary>
        /// Makes the typed PdfField for one field entry. The type comes from the entry's 23893
        /// value and its 24646 integer flags, falling back to the Parent's values when the entry's
        /// own give Unknown. nextData and childId are passed unchanged to the constructor.
        /// </summary>
        internal static PdfField SplitBookmark(PdfCosDictionary nodeInitialized, bool nextData, bool childId)
        {
            string anchorMaterializer = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(24228), "");
            string requestDispatcher = nodeInitialized.ReplaceContext(SelectionResolver.NavigateProcess(23893), "");
            int handlerValidator = nodeInitialized.ListActivator(SelectionResolver.NavigateProcess(24646), 0);
            PdfFieldType prefixExecutor = ReplaceFile(requestDispatcher, handlerValidator);
            // On fallback, the name is also taken from the parent, so the field is named after the
            // dictionary that gave its type.
            if (prefixExecutor == PdfFieldType.Unknown)
            {
                if (nodeInitialized[PdfNames.Parent] != null)
                {
                    PdfCosDictionary errorManager = nodeInitialized[PdfNames.Parent] as PdfCosDictionary;

                    if (errorManager != null)
                    {
                        anchorMaterializer = errorManager.ReplaceContext(SelectionResolver.NavigateProcess(24228), "");
                        string registryApplier = errorManager.ReplaceContext(SelectionResolver.NavigateProcess(23893), "");
                        handlerValidator = errorManager.ListActivator(SelectionResolver.NavigateProcess(24646), 0);
                        prefixExecutor = ReplaceFile(registryApplier, handlerValidator);
                    }
                }
            }
            // Every occurrence of the 24653 string in the name is replaced by the 24656 string
            // before the field is built.
            anchorMaterializer = anchorMaterializer.Replace(
                SelectionResolver.NavigateProcess(24653),
                SelectionResolver.NavigateProcess(24656));

            if (anchorMaterializer == "")
            {
                // An empty name gets a GUID, so every field built here has a non-empty name.
                anchorMaterializer = Guid.NewGuid().ToString();
            }
            PdfField schemaAdapter = null;

            // Every enum case listed here builds its matching subclass. Unknown builds a plain
            // PdfField, and any other value leaves the result null.
            switch (prefixExecutor)
            {
                case PdfFieldType.TextBox:
                    schemaAdapter = new PdfTextBoxField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
                case PdfFieldType.PushButton:
                    schemaAdapter = new PdfPushButtonField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
                case PdfFieldType.CheckBox:
                    schemaAdapter = new PdfCheckBoxField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
                case PdfFieldType.RadioButton:
                    schemaAdapter = new PdfRadioButtonField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
                case PdfFieldType.ComboBox:
                    schemaAdapter = new PdfComboBoxField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
                case PdfFieldType.ListBox:
                    schemaAdapter = new PdfListBoxField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
                case PdfFieldType.Signature:
                    schemaAdapter = new PdfSignatureField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
                case PdfFieldType.Unknown:
                    schemaAdapter = new PdfField(anchorMaterializer, nodeInitialized, nextData, childId);
                    break;
            }
            return schemaAdapter;
        }

        /// <summary>
        /// Maps a 23893 value and integer flags to a PdfFieldType. For the 24666 value, bit 65536
        /// gives PushButton. Otherwise, bit 32768 gives RadioButton, and without it the result is
        /// CheckBox. For the 24675 value, bit 131072 gives ComboBox, and without it ListBox. For
        /// example, flags 49152 (32768 + 16384) with 24666 give RadioButton.
        /// </summary>
        private static PdfFieldType ReplaceFile(string nodeInitialized, int nextData)
        {
            PdfFieldType adapterDictionary = PdfFieldType.Unknown;

            // The tests compare the same string against different values, and the flag tests
            // within each value are complementary, so at most one branch sets the result.
            // Unmatched strings stay Unknown.
            if (nodeInitialized == SelectionResolver.NavigateProcess(24659))
            {
                adapterDictionary = PdfFieldType.TextBox;

            }
            if (nodeInitialized == SelectionResolver.NavigateProcess(24666)
                && (nextData & 65536) == 65536)
            {
                adapterDictionary = PdfFieldType.PushButton;
            }
            if (nodeInitialized == SelectionResolver.NavigateProcess(24666)
                && (nextData & 65536) != 65536
                && (nextData & 32768) != 32768)
            {
                adapterDictionary = PdfFieldType.CheckBox;
            }
            if (nodeInitialized == SelectionResolver.NavigateProcess(24666) && (nextData & 65536) != 65536
                && (nextData & 32768) == 32768)
            {
                adapterDictionary = PdfFieldType.RadioButton;
            }
            if (nodeInitialized == SelectionResolver.NavigateProcess(24675)
                && (nextData & 131072) == 131072)
            {
                adapterDictionary = PdfFieldType.ComboBox;
            }
            if (nodeInitialized == SelectionResolver.NavigateProcess(24675) && (nextData & 131072) != 131072)
            {
                adapterDictionary = PdfFieldType.ListBox;
            }
            if (nodeInitialized == SelectionResolver.NavigateProcess(24682))
            {
                adapterDictionary = PdfFieldType.Signature;
            }
            return adapterDictionary;
        }

        /// <summary>
        /// Picks a replacement font for the code that ActionAttribute.BatchBuildLine computes from
        /// nextData, and caches each replacement in childId so it is reused across calls. An empty
        /// or null nextData, an unmatched code, or a font that no case handles returns the input
        /// font unchanged.
        /// </summary>
        internal static PdfFont BatchBuildTreeNode(PdfFont nodeInitialized, string nextData, Dictionary<string, object> childId)
        {
            PdfFont taskAdapter = nodeInitialized;

            if (!string.IsNullOrEmpty(nextData))
            {
                // Cases 1 to 4 are the only codes handled. The codes are compared only as numbers
                // here.
                int fieldRegistry = ActionAttribute.BatchBuildLine(nextData);
                switch (fieldRegistry)
                {
                    case 1:
                        PdfStandardFont standardProcessor = nodeInitialized as PdfStandardFont;

                        if (standardProcessor != null)
                        {
                            // Faces other than the three named below keep this default, the same
                            // name used for Helvetica.
                            string syncPolicy = SelectionResolver.NavigateProcess(24691);

                            PdfStandardFontFace queryFetcher = standardProcessor.FontFace;
                            switch (queryFetcher)
                            {
                                case PdfStandardFontFace.Helvetica:
                                    syncPolicy = SelectionResolver.NavigateProcess(24691);
                                    break;
                                case PdfStandardFontFace.Courier:
                                    syncPolicy = SelectionResolver.NavigateProcess(24702);
                                    break;
                                case PdfStandardFontFace.TimesRoman:
                                    syncPolicy = SelectionResolver.NavigateProcess(24725);
                                    break;
                            }
                            // The cache key is the 24756 prefix plus the face name. A hit returns
                            // the stored font, cast to PdfTrueTypeFont.
                            if (childId.ContainsKey(SelectionResolver.NavigateProcess(24756) + syncPolicy))
                            {
                                taskAdapter = childId[SelectionResolver.NavigateProcess(24756) + syncPolicy] as PdfTrueTypeFont;
                            }
                            else
                            {
                                // OtfParser.BuildPage supplies the font data. If it returns null,
                                // nothing is cached and the original standard font is returned.
                                Stream traceMarshaller = OtfParser.BuildPage(syncPolicy, 0);

                                if (traceMarshaller != null)
                                {
                                    taskAdapter = new PdfTrueTypeFont(traceMarshaller, 0, 10, true, true, null);
                                    // The new font takes the point size of the font it replaces.
                                    // It is cached under the same key read above.
                                    taskAdapter.Size = nodeInitialized.Size;
                                    traceMarshaller = null;
                                    childId[SelectionResolver.NavigateProcess(24756) + syncPolicy] = taskAdapter;
                                }
                            }
                        }
                        else
                        {
                            PdfTrueTypeFont trueManager = nodeInitialized as PdfTrueTypeFont;

                            // Only a PdfTrueTypeFont whose ConnectDeployment is true is replaced,
                            // with a DeleteEmulator copy cached under its FreeToolbar name. Any
                            // other font stays as given.
                            if (trueManager != null && trueManager.ConnectDeployment)
                            {
                                if (childId.ContainsKey(SelectionResolver.NavigateProcess(24756) + trueManager.FreeToolbar))
                                {
                                    taskAdapter = childId[SelectionResolver.NavigateProcess(24756) + trueManager.FreeToolbar] as PdfTrueTypeFont;
                                }
                                else
                                {
                                    taskAdapter = trueManager.DeleteEmulator();
                                    childId[SelectionResolver.NavigateProcess(24756) + trueManager.FreeToolbar] = taskAdapter;
                                }
                            }
                        }
                        break;
                    case 3:
                        // Cases 2, 3 and 4 share one shape. A font whose IncreaseProcess is a
                        // PackageList is kept. Otherwise, one ToolbarInvoker per case is made with
                        // that case's NodeAttribute value and the current size, and is cached
                        // under that case's key.
                        if (nodeInitialized.IncreaseProcess != null)
                        {
                            if (nodeInitialized.IncreaseProcess is PackageList)
                            {
                                taskAdapter = nodeInitialized;

                                break;
                            }
                        }
                        if (childId.ContainsKey(SelectionResolver.NavigateProcess(24767)))
                        {
                            taskAdapter = childId[SelectionResolver.NavigateProcess(24767)] as ToolbarInvoker;
                        }
                        else
                        {
                            taskAdapter = new ToolbarInvoker(NodeAttribute.queryHeader, nodeInitialized.Size);
                            childId[SelectionResolver.NavigateProcess(24767)] = taskAdapter;
                        }
                        break;
                    case 4:
                        if (nodeInitialized.IncreaseProcess != null)
                        {
                            if (nodeInitialized.IncreaseProcess is PackageList)
                            {
                                taskAdapter = nodeInitialized;
                                break;
                            }
                        }
                        if (childId.ContainsKey(SelectionResolver.NavigateProcess(24812)))
                        {
                            taskAdapter = childId[SelectionResolver.NavigateProcess(24812)] as ToolbarInvoker;
                        }
                        else
                        {
                            taskAdapter = new ToolbarInvoker(NodeAttribute.parentCancel, nodeInitialized.Size);
                            childId[SelectionResolver.NavigateProcess(24812)] = taskAdapter;
                        }
                        break;
                    case 2:
                        if (nodeInitialized.IncreaseProcess != null)
                        {
                            if (nodeInitialized.IncreaseProcess is PackageList)
                            {
                                taskAdapter = nodeInitialized;
                                break;
                            }
                        }
                        if (childId.ContainsKey(SelectionResolver.NavigateProcess(24859)))
                        {
                            taskAdapter = childId[SelectionResolver.NavigateProcess(24859)] as ToolbarInvoker;
                        }
                        else
                        {
                            taskAdapter = new ToolbarInvoker(NodeAttribute.valuesList, nodeInitialized.Size);
                            childId[SelectionResolver.NavigateProcess(24859)] = taskAdapter;
                        }
                        break;
                }
            }
            return taskAdapter;
        }

        /// <summary>
        /// Returns the normal appearance stream of a widget dictionary and marks it with Subtype
        /// Form. The result is null when the widget has no appearance and none can be generated.
        /// </summary>
        internal static PdfCosStream UpdateOptions(PdfAnnotation nodeInitialized, PdfCosDictionary nextData, bool childId)
        {
            PdfCosStream routeWidget = null;
            PdfCosDictionary formMarshaller = nextData[PdfNames.AP] as PdfCosDictionary;
            if (formMarshaller == null && nodeInitialized != null)
            {
                // The appearance is regenerated through the annotation only when AP is missing,
                // and AP is then read again. childId is passed straight to UpdateAssistant.
                nodeInitialized.UpdateAssistant(childId);
                formMarshaller = nextData[PdfNames.AP] as PdfCosDictionary;
            }
            if (formMarshaller != null)
            {
                PdfCosDictionary syncRegistry = formMarshaller[PdfNames.N] as PdfCosDictionary;
                string optionRegistry = nextData.GetKeyValueAsString(PdfNames.AS, "");

                // With a non-empty AS state and an N dictionary, the entry under that state name
                // is used. Without a state, N itself is used when it is a stream.
                if (optionRegistry != "" && syncRegistry != null)
                {
                    syncRegistry = syncRegistry[optionRegistry] as PdfCosDictionary;
                }
                routeWidget = syncRegistry as PdfCosStream;
            }

            if (routeWidget != null)
            {
                // Setting Subtype Form changes the stream dictionary that the widget holds, not a
                // separate copy.
                routeWidget[PdfNames.Subtype] = PdfNames.Form;
            }
            return routeWidget;
        }

        /// <summary>
        /// Appends drawing commands to the content stream childId that place the widget's
        /// appearance over its Rect, then registers that appearance under a new name in the page's
        /// XObject resources. When sessionLength is true, a text field with no value and no MK BG
        /// or BC array is skipped.
        /// </summary>
        internal static void DisableDrive(PdfAnnotation nodeInitialized, PdfCosDictionary nextData, Stream childId, bool sessionLength, bool containerSet)
        {
            if (sessionLength)
            {
                string nodeVisitor = "";
                bool tabValidator = false;
                // The 24659 comparison uses the widget's own FT, or else its Parent's. When FT
                // comes from the Parent, V may also be read from the Parent below.
                if (nextData[PdfNames.FT] != null)
                {
                    nodeVisitor = nextData.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary dictEngine = nextData[PdfNames.Parent] as PdfCosDictionary;
                    if (dictEngine != null)
                    {
                        nodeVisitor = dictEngine.GetKeyValueAsString(PdfNames.FT, "");
                        tabValidator = true;
                    }
                }
                if (nodeVisitor == SelectionResolver.NavigateProcess(24659))
                {
                    string driverHandler = "";
                    if (nextData[PdfNames.V] != null)
                    {
                        driverHandler = nextData.GetKeyValueAsString(PdfNames.V, "");
                        if (driverHandler == "" & tabValidator)
                        {
                            driverHandler = (nextData[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (tabValidator)
                    {
                        driverHandler = (nextData[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (driverHandler == "")
                    {
                        PdfCosDictionary moduleDictionary = nextData[PdfNames.MK] as PdfCosDictionary;

                        if (moduleDictionary == null) return;

                        PdfCosArray bufferWatcher = moduleDictionary[PdfNames.BG] as PdfCosArray;
                        PdfCosArray masterGenerator = moduleDictionary[PdfNames.BC] as PdfCosArray;

                        if (bufferWatcher == null && masterGenerator == null) return;
                    }
                }
            }
            PdfCosArray presetWatcher = nextData[PdfNames.Rect] as PdfCosArray;

            // Only a Rect with exactly four numbers is drawn. Any other length returns without
            // writing anything.
            if (presetWatcher == null || presetWatcher.Length != 4) return;

            double validWidget = presetWatcher.GetElementAsNumber(0);
            double schemaGuard = presetWatcher.GetElementAsNumber(1);
            double macroVisitor = presetWatcher.GetElementAsNumber(2);
            double initWorker = presetWatcher.GetElementAsNumber(3);

            // Rect corners may come in either order. The minimum gives the origin and the absolute
            // difference gives the size, so [300 250 100 200] and [100 200 300 250] both give
            // origin (100,200) and size 200 by 50.
            double paginationEditor = Math.Min(validWidget, macroVisitor);
            double acceptProcessor = Math.Min(schemaGuard, initWorker);
            double handlerInvoker = Math.Abs(macroVisitor - validWidget);
            double contextPublisher = Math.Abs(initWorker - schemaGuard);

            // true asks UpdateOptions to generate a missing appearance. A zero-width or
            // zero-height Rect returns before anything is written.
            PdfCosStream indexProcessor = UpdateOptions(nodeInitialized, nextData, true);

            if (indexProcessor == null || handlerInvoker <= 0 || contextPublisher <= 0) return;


            // Resources come from the page P, or from the nearest ancestor page node that has
            // them. When none exists, an empty Resources dictionary is created on P itself.
            PdfCosDictionary deployWidget = nextData[PdfNames.P] as PdfCosDictionary;
            PdfCosDictionary selectBalancer = deployWidget[PdfNames.Resources] as PdfCosDictionary;
            PdfCosDictionary scalableWorker;

            if (selectBalancer == null)
            {
                PdfCosDictionary renderInvoker = deployWidget;
                PdfCosDictionary renderDispatcher = renderInvoker[PdfNames.Resources] as PdfCosDictionary;
                while (renderDispatcher == null)
                {
                    renderInvoker = renderInvoker[PdfNames.Parent] as PdfCosDictionary;
                    if (renderInvoker == null)
                    {
                        break;
                    }
                    renderDispatcher = renderInvoker[PdfNames.Resources] as PdfCosDictionary;
                }

                if (renderDispatcher == null)
                {
                    selectBalancer = new PdfCosDictionary();
                    deployWidget[PdfNames.Resources] = selectBalancer;
                }
                else
                {
                    selectBalancer = renderDispatcher;
                }
            }

            scalableWorker = selectBalancer[PdfNames.XObject] as PdfCosDictionary;
            if (scalableWorker == null)
            {
                scalableWorker = new PdfCosDictionary();
                selectBalancer[PdfNames.XObject] = scalableWorker;
            }

            // The identity PdfMatrix is used when the stream has no Matrix. A shorter Matrix is
            // padded with zeros to six entries and written back to the stream.
            double[] bufferSerializer = null;
            PdfMatrix launchProcessor = new PdfMatrix();
            PdfCosArray bodyValidator = indexProcessor[PdfNames.Matrix] as PdfCosArray;

            if (bodyValidator != null)
            {
                bufferSerializer = bodyValidator.PublishToolbox();
                if (bufferSerializer.Length < 6)
                {
                    double[] connValidator = new double[6];
                    Array.Copy(bufferSerializer, connValidator, bufferSerializer.Length);
                    bufferSerializer = connValidator;
                    indexProcessor[PdfNames.Matrix] = new PdfCosArray(bufferSerializer);
                }
                launchProcessor = new PdfMatrix(
                    bufferSerializer[0],
                    bufferSerializer[1],
                    bufferSerializer[2],
                    bufferSerializer[3],
                    bufferSerializer[4],
                    bufferSerializer[5]
                    );
            }
            PdfCosArray bufferPolicy = indexProcessor[PdfNames.BBox] as PdfCosArray;

            // A missing BBox gets the unit square [0 0 1 1], which is also stored on the stream.
            if (bufferPolicy == null)
            {
                bufferPolicy = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                indexProcessor[PdfNames.BBox] = bufferPolicy;
            }

            double[] startManager = bufferPolicy.PublishToolbox();
            // The BBox is transformed by the appearance matrix, and the result is read as x0, y0,
            // x1, y1 at indices 0 to 3.
            startManager = launchProcessor.TransformRectangle(startManager[0], startManager[1], startManager[2], startManager[3]);

            // The scale and offset map the transformed box onto the Rect. For example, Rect origin
            // (100,200), size 200 by 50, and box [10 0 110 25] give scale 2 and 2 and offset 100 -
            // 10*2 = 80 and 200, so x 10 lands at 100. A zero-width or zero-height box gives a
            // scale of 0.
            double containRegistry = (startManager[2] == startManager[0]) ? 0 : handlerInvoker / (startManager[2] - startManager[0]);
            double docSolver = (startManager[3] == startManager[1]) ? 0 : contextPublisher / (startManager[3] - startManager[1]);
            double grabManager = paginationEditor - startManager[0] * containRegistry;
            double bodyController = acceptProcessor - startManager[1] * docSolver;

            // Writing starts at the end of the stream, so commands are appended after the existing
            // content.
            long eventController = childId.Seek(0, SeekOrigin.End);

            NodeEditor.NavigateProcess(childId, SelectionResolver.NavigateProcess(24922));
            // The six numbers are written in the order a b c d e f, with no rotation or skew
            // terms.
            NodeEditor.DisconnectForm(
                childId,
                new double[] { containRegistry, 0, 0, docSolver, grabManager, bodyController });
            NodeEditor.NavigateProcess(childId, SelectionResolver.NavigateProcess(24927));

            // The first unused name is the 24936 prefix plus 1, 2, 3 and so on. For example, if
            // suffixes 1 and 2 are already taken in XObject, suffix 3 is used.
            int pollInterceptor = 1;
            string cookieManager = SelectionResolver.NavigateProcess(24936) + pollInterceptor.ToString();
            while (scalableWorker[cookieManager] != null)
            {
                pollInterceptor = pollInterceptor + 1;
                cookieManager = SelectionResolver.NavigateProcess(24936) + pollInterceptor.ToString();
            }

            NodeEditor.NavigateProcess(childId, cookieManager + SelectionResolver.NavigateProcess(24943));
            // The name is stored in XObject after it is written to the stream, so the reference in
            // the content resolves to this appearance.
            scalableWorker[cookieManager] = indexProcessor;
        }

        /// <summary>
        /// Flattens one widget like DisableDrive, but with two changes. When containerSet is true
        /// and the appearance carries the userDataHeader key, its decoded content is written inline
        /// instead of being referenced, and its fonts are copied into the page resources. Both
        /// paths end by writing the 24974 string.
        /// </summary>
        internal static void DisconnectPartition(PdfAnnotation nodeInitialized, PdfCosDictionary nextData, Stream childId, bool sessionLength, bool containerSet)
        {
            if (sessionLength)
            {
                string nodeVisitor = "";
                bool tabValidator = false;
                if (nextData[PdfNames.FT] != null)
                {
                    nodeVisitor = nextData.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary dictEngine = nextData[PdfNames.Parent] as PdfCosDictionary;
                    if (dictEngine != null)
                    {
                        nodeVisitor = dictEngine.GetKeyValueAsString(PdfNames.FT, "");
                        tabValidator = true;
                    }
                }
                if (nodeVisitor == SelectionResolver.NavigateProcess(24659))
                {
                    string driverHandler = "";
                    if (nextData[PdfNames.V] != null)
                    {
                        driverHandler = nextData.GetKeyValueAsString(PdfNames.V, "");
                        if (driverHandler == "" & tabValidator)
                        {
                            driverHandler = (nextData[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (tabValidator)
                    {
                        driverHandler = (nextData[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (driverHandler == "")
                    {
                        PdfCosDictionary fieldZipper = nextData[PdfNames.MK] as PdfCosDictionary;
                        if (fieldZipper == null) return;

                        PdfCosArray externalExecutor = fieldZipper[PdfNames.BG] as PdfCosArray;
                        PdfCosArray authMonitor = fieldZipper[PdfNames.BC] as PdfCosArray;
                        if (externalExecutor == null && authMonitor == null) return;
                    }
                }
            }
            PdfCosArray factorySpawner = nextData[PdfNames.Rect] as PdfCosArray;

            if (factorySpawner == null || factorySpawner.Length != 4) return;
            double validWidget = factorySpawner.GetElementAsNumber(0);
            double schemaGuard = factorySpawner.GetElementAsNumber(1);
            double macroVisitor = factorySpawner.GetElementAsNumber(2);
            double initWorker = factorySpawner.GetElementAsNumber(3);
            double paginationEditor = Math.Min(validWidget, macroVisitor);
            double acceptProcessor = Math.Min(schemaGuard, initWorker);
            double handlerInvoker = Math.Abs(macroVisitor - validWidget);
            double contextPublisher = Math.Abs(initWorker - schemaGuard);
            // With containerSet true, UpdateOptions is asked not to generate a missing appearance.
            PdfCosStream indexProcessor = UpdateOptions(nodeInitialized, nextData, !containerSet);

            if (indexProcessor == null || handlerInvoker <= 0 || contextPublisher <= 0) return;

            PdfCosDictionary deployWidget = nextData[PdfNames.P] as PdfCosDictionary;
            PdfCosDictionary selectBalancer = deployWidget[PdfNames.Resources] as PdfCosDictionary;

            if (selectBalancer == null)
            {
                PdfCosDictionary renderInvoker = deployWidget;
                PdfCosDictionary renderDispatcher = renderInvoker[PdfNames.Resources] as PdfCosDictionary;

                while (renderDispatcher == null)
                {
                    renderInvoker = renderInvoker[PdfNames.Parent] as PdfCosDictionary;
                    if (renderInvoker == null)
                    {
                        break;
                    }
                    renderDispatcher = renderInvoker[PdfNames.Resources] as PdfCosDictionary;
                }
                if (renderDispatcher == null)
                {
                    selectBalancer = new PdfCosDictionary();
                    deployWidget[PdfNames.Resources] = selectBalancer;
                }
                else
                {
                    selectBalancer = renderDispatcher;
                }
            }

            PdfCosDictionary scalableWorker = selectBalancer[PdfNames.XObject] as PdfCosDictionary;
            if (scalableWorker == null)
            {
                scalableWorker = new PdfCosDictionary();
                selectBalancer[PdfNames.XObject] = scalableWorker;
            }
            double[] bufferSerializer = null;
            PdfMatrix launchProcessor = new PdfMatrix();
            PdfCosArray bodyValidator = indexProcessor[PdfNames.Matrix] as PdfCosArray;
            if (bodyValidator != null)
            {
                bufferSerializer = bodyValidator.PublishToolbox();
                if (bufferSerializer.Length < 6)
                {
                    double[] connValidator = new double[6];
                    Array.Copy(bufferSerializer, connValidator, bufferSerializer.Length);
                    bufferSerializer = connValidator;
                    indexProcessor[PdfNames.Matrix] = new PdfCosArray(bufferSerializer);
                }
                launchProcessor = new PdfMatrix(
                    bufferSerializer[0],
                    bufferSerializer[1],
                    bufferSerializer[2],
                    bufferSerializer[3],
                    bufferSerializer[4],
                    bufferSerializer[5]
                    );
            }
            PdfCosArray bufferPolicy = indexProcessor[PdfNames.BBox] as PdfCosArray;
            if (bufferPolicy == null)
            {
                bufferPolicy = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                indexProcessor[PdfNames.BBox] = bufferPolicy;
            }
            double[] startManager = bufferPolicy.PublishToolbox();
            startManager = launchProcessor.TransformRectangle(startManager[0], startManager[1], startManager[2], startManager[3]);
            double containRegistry = (startManager[2] == startManager[0]) ? 0 : handlerInvoker / (startManager[2] - startManager[0]);
            double docSolver = (startManager[3] == startManager[1]) ? 0 : contextPublisher / (startManager[3] - startManager[1]);
            double grabManager = paginationEditor - startManager[0] * containRegistry;
            double bodyController = acceptProcessor - startManager[1] * docSolver;

            long eventController = childId.Seek(0, SeekOrigin.End);
            NodeEditor.NavigateProcess(childId, SelectionResolver.NavigateProcess(24922));
            NodeEditor.DisconnectForm(
                childId,
                new double[] { containRegistry, 0, 0, docSolver, grabManager, bodyController });
            NodeEditor.NavigateProcess(childId, SelectionResolver.NavigateProcess(24927));

            if (containerSet && indexProcessor[PdfCustomNames.userDataHeader] != null)
            {
                // The appearance's own matrix is written and followed by the 24956 string only
                // when SplitBookmark is false. Otherwise the inline content follows the placement
                // matrix directly.
                if (!launchProcessor.SplitBookmark)
                {
                    NodeEditor.DisconnectForm(childId,
                        new double[] { launchProcessor.M11, launchProcessor.M12, launchProcessor.M21, launchProcessor.M22,
                        launchProcessor.TX, launchProcessor.TY });
                    NodeEditor.NavigateProcess(childId, SelectionResolver.NavigateProcess(24956));
                }
                // The decoded content goes into childId at its current position, just after the
                // placement commands.
                indexProcessor.DecodedStream.WriteTo(childId);

                // Font names used by the inline content must resolve from the page. Every entry of
                // the appearance's Resources Font dictionary is copied into the page's Font
                // dictionary, overwriting any entries with the same names.
                PdfCosDictionary prefixModel = selectBalancer[PdfNames.Font] as PdfCosDictionary;
                if (prefixModel == null)
                {
                    prefixModel = new PdfCosDictionary();
                    selectBalancer[PdfNames.Font] = prefixModel;
                }
                PdfCosDictionary contextRegistry = (indexProcessor[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;

                foreach (string key in contextRegistry.Keys)
                {
                    prefixModel[key] = contextRegistry[key];
                }
            }
            else
            {
                // Uses the same free-name search as DisableDrive, but the reference is written
                // with the 24965 suffix.
                int pollInterceptor = 1;
                string cookieManager = SelectionResolver.NavigateProcess(24936) + pollInterceptor.ToString();
                while (scalableWorker[cookieManager] != null)
                {
                    pollInterceptor = pollInterceptor + 1;
                    cookieManager = SelectionResolver.NavigateProcess(24936) + pollInterceptor.ToString();
                }
                NodeEditor.NavigateProcess(childId, cookieManager + SelectionResolver.NavigateProcess(24965));
                scalableWorker[cookieManager] = indexProcessor;
            }
            // This closing string is written after both branches, so it always comes last in what
            // this call appends.
            NodeEditor.NavigateProcess(childId, SelectionResolver.NavigateProcess(24974));
        }

    }
}
