/*
 * Builds and applies up to seven substitution lookups for a font, one per VectorList tag; the
 * four-letter tags match OpenType feature tags. SelectAssistant creates an instance and fills it
 * through ConvertAction. For each tag, ConvertAction asks textItem.ChangeEditor for a value and,
 * when that value is nonzero, builds a lookup with EditConditionXml: one-to-one glyph mappings
 * from EventEngine for the first four tags, and multi-component rules from RemoveMethodDialog for
 * the three rlig entries. Filled slots are packed from index 0 across three parallel arrays, and
 * OpenDevice later walks those arrays to apply each lookup to a FormContext.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MivaFen.Wpf
{
    internal class TeltanexQueue
    {
        private int requestSettings;

        /// <summary>
        /// EditToolbar value per packed slot; slot i here pairs with slot i of createEdition and
        /// triggerChange.
        /// </summary>
        private int[] searchSettings;

        /// <summary>
        /// Built lookup per packed slot; a null entry marks a slot that OpenDevice skips.
        /// </summary>
        private ActionConverter[] createEdition;

        private ServerToken[] triggerChange;

        /// <summary>
        /// Every array gets one slot per VectorList tag (seven), the most ConvertAction can fill;
        /// static initializers run before any instance is created, so VectorList.Length is already
        /// set here.
        /// </summary>
        internal TeltanexQueue()
        {
            this.requestSettings = 0;
            this.searchSettings = new int[VectorList.Length];
            this.createEdition = new ActionConverter[VectorList.Length];
            this.triggerChange = new ServerToken[VectorList.Length];
        }

        /// <summary>
        /// ConvertAction passes each tag's index to EditConditionXml: indices 0-3 pick EventEngine
        /// columns and 4-6 pick three different RemoveMethodDialog tables, which is why rlig
        /// appears three times. Reordering this list changes which table each tag gets.
        /// </summary>
        private static uint[] VectorList = new uint[] {
            ComponentQueue.ConnectPath('i', 'n', 'i', 't'),
            ComponentQueue.ConnectPath('m', 'e', 'd', 'i'),
            ComponentQueue.ConnectPath('f', 'i', 'n', 'a'),
            ComponentQueue.ConnectPath('i', 's', 'o', 'l'),
            ComponentQueue.ConnectPath('r', 'l', 'i', 'g'),
            ComponentQueue.ConnectPath('r', 'l', 'i', 'g'),
            ComponentQueue.ConnectPath('r', 'l', 'i', 'g')
        };

        internal int ConnectPath
        {
            get
            {
                return this.requestSettings;
            }
            set
            {
                this.requestSettings = value;
            }
        }

        internal int[] SelectActivator
        {
            get
            {
                return this.searchSettings;
            }
        }

        internal ActionConverter[] CheckBuilder
        {
            get
            {
                return this.createEdition;
            }
        }

        internal ServerToken[] CloseConnection
        {
            get
            {
                return this.triggerChange;
            }
        }

        /// <summary>
        /// EncodingQueue returns false for every input, so whether this returns an instance or null
        /// rests on ConvertAction alone.
        /// </summary>
        internal static TeltanexQueue SelectAssistant(DialogList textItem, MivaFen.Graphics.Fonts.Otf.OtfFont eventNode)
        {
            TeltanexQueue matchState = new TeltanexQueue();
            if (matchState.ConvertAction(textItem, eventNode))
            {
                return matchState;
            }
            if (matchState.EncodingQueue(textItem, eventNode))
            {
                return matchState;
            }
            return null;
        }

        /// <summary>
        /// xmlCollection advances only when a lookup is built, so a tag with a zero value or a null
        /// lookup leaves its slot to be overwritten by the next tag. For example, if only tags 1
        /// and 4 succeed, they land in slots 0 and 1 and the count is 2. Slots past the count keep
        /// a null lookup, though they may still hold the last EditToolbar value tried.
        /// </summary>
        private bool ConvertAction(DialogList textItem, MivaFen.Graphics.Fonts.Otf.OtfFont eventNode)
        {
            DomainResolver textServer = new DomainResolver(eventNode.ToggleSelection);
            int xmlCollection = 0;
            for (int timerAssistant = 0; timerAssistant < VectorList.Length; timerAssistant++)
            {
                this.searchSettings[xmlCollection] = textItem.ChangeEditor.EditToolbar((NetworkHelper)(int)VectorList[timerAssistant]);
                if (this.searchSettings[xmlCollection] != 0)
                {
                    this.createEdition[xmlCollection] = EditConditionXml(textItem, eventNode, timerAssistant);
                    if (this.createEdition[xmlCollection] != null)
                    {
                        this.triggerChange[xmlCollection] = textServer.LoadDisk(this.createEdition[xmlCollection]);
                        xmlCollection++;
                    }
                }
            }

            this.requestSettings = xmlCollection;
            return xmlCollection > 0;
        }

        private bool EncodingQueue(DialogList textItem, MivaFen.Graphics.Fonts.Otf.OtfFont eventNode)
        {
            return false;
        }

        /// <summary>
        /// Indices 0-3 go to EventEngine, which uses the index as a column of PackageInfo.uriMap;
        /// 4, 5 and 6 use MenuItemOptions' uriMap, handlerHeader and timerID tables; any other
        /// index yields null.
        /// </summary>
        private ActionConverter EditConditionXml(DialogList textItem, MivaFen.Graphics.Fonts.Otf.OtfFont eventNode, int trigger)
        {
            if (trigger < 4)
            {
                return EventEngine(textItem, eventNode, trigger);
            }

            switch (trigger)
            {
                case 4:
                    return RemoveMethodDialog(textItem, eventNode, MenuItemOptions.uriMap, 8);
                case 5:
                    return RemoveMethodDialog(textItem, eventNode, MenuItemOptions.handlerHeader, 8);
                case 6:
                    return RemoveMethodDialog(textItem, eventNode, MenuItemOptions.timerID, 0);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Covers the 179 code points U+0621 to U+06D3 (0x06D4 - 0x0621 = 179, hence the array
        /// sizes); for example U+0628 reads row 7. A pair is kept only if the target code point
        /// from column handlerTransaction is nonzero, QuoteSymbol finds a glyph for both code
        /// points (-1 means none), the two glyphs differ, and both fit in 16 bits. Returns null
        /// when no pair survives.
        /// </summary>
        private ActionConverter EventEngine(DialogList textItem, MivaFen.Graphics.Fonts.Otf.OtfFont
eventNode, int handlerTransaction)
        {
            int[] contextInput = new int[179];
            int[] inputEmulator = new int[179];
            int handlerPlugin = 0;
            for (int triggerText = 0x0621; triggerText < 0x06D4; triggerText++)
            {
                int navigationServer = PackageInfo.uriMap[triggerText - 0x0621][handlerTransaction];
                int dispatchManager = eventNode.QuoteSymbol(triggerText, null);
                int textSystem = eventNode.QuoteSymbol(navigationServer, null);
                if (navigationServer != 0 && dispatchManager != -1 && textSystem != -1 && dispatchManager != textSystem && dispatchManager <= 0xFFFF && textSystem <= 0xFFFF)
                {
                    contextInput[handlerPlugin] = dispatchManager;
                    inputEmulator[handlerPlugin] = textSystem;
                    handlerPlugin++;
                }
            }

            if (handlerPlugin == 0)
            {
                return null;
            }

            XmlFileConverter methodCreator = new XmlFileConverter();
            methodCreator.HideEmulator = 2;
            // Only the first handlerPlugin entries are passed, so unused zero entries after
            // the filled ones are left out.
            methodCreator.DeleteXmlFile = new GroupHelper(contextInput, handlerPlugin);
            // The whole 179-entry array is stored; only its first handlerPlugin entries line up
            // with the coverage.
            methodCreator.EditAssembly = inputEmulator;
            ActionConverter attachToken = new ActionConverter();
            attachToken.AttachMethod = 1;
            attachToken.SearchDialog = new ControlOptions[1];
            attachToken.SearchDialog[0] = methodCreator;
            return attachToken;
        }

        /// <summary>
        /// Each trigger entry gives a first code point (GenerateIcon) and items that each carry a
        /// result code point and further component code points. Entries and items with no glyph in
        /// eventNode are dropped, and a component of 0 also drops its item.
        /// </summary>
        private ActionConverter RemoveMethodDialog(DialogList textItem, MivaFen.Graphics.Fonts.Otf.OtfFont eventNode, MenuItemOptions.XmlFileStream[] trigger, int trackTimer)
        {
            int[] contextInput = new int[trigger.Length];
            int[] inputEmulator = new int[trigger.Length];
            int handlerPlugin = 0;
            // Scratch buffer reused for every item's component glyphs and sized from the first
            // item of the first entry, so trigger must be nonempty and no later component list may
            // be longer.
            int[] markerNode = new int[trigger[0].AttachEmulator[0].GenerateIcon.Length];
            int destinationSettings = 0;
            // inputEmulator records each kept entry's index in trigger, so the second loop can get
            // from a covered glyph back to its entry.
            for (int dispatchManager = 0; dispatchManager < contextInput.Length; dispatchManager++)
            {
                int navigationServer = trigger[dispatchManager].GenerateIcon;
                int textSystem = eventNode.QuoteSymbol(navigationServer, null);
                if (textSystem != -1)
                {
                    contextInput[handlerPlugin] = textSystem;
                    inputEmulator[handlerPlugin] = dispatchManager;
                    handlerPlugin++;
                }
            }

            PaneScope loadXml = new PaneScope();
            loadXml.DeleteXmlFile = new GroupHelper(contextInput, handlerPlugin);

            List<ConditionToken[]> failureRule = new List<ConditionToken[]>();
            for (int bufferAssistant = 0; bufferAssistant < handlerPlugin; bufferAssistant++)
            {
                MenuItemOptions.XmlFileStream trailingRoot = trigger[inputEmulator[bufferAssistant]];
                List<ConditionToken> sourceCount = new List<ConditionToken>();

                int loadIcon = 0;
                while (loadIcon < trailingRoot.AttachEmulator.Length)
                {
                    ConditionToken validationPath = new ConditionToken();
                    int messageNotification = trailingRoot.AttachEmulator[loadIcon].AttachEmulator;
                    int contextTimer = eventNode.QuoteSymbol(messageNotification, null);
                    if (contextTimer != -1)
                    {
                        validationPath.DisconnectPage = contextTimer;
                        int[] reasonEdition = trailingRoot.AttachEmulator[loadIcon].GenerateIcon;

                        bool sourceRule = true;

                        // Reset for each item so its components start at the front of markerNode.
                        destinationSettings = 0;
                        for (int triggerText = 0; triggerText < reasonEdition.Length; triggerText++)
                        {
                            int actionInterceptor = trailingRoot.AttachEmulator[loadIcon].GenerateIcon[triggerText];
                            int templateProperty = eventNode.QuoteSymbol(actionInterceptor, null);
                            if (actionInterceptor == 0 || templateProperty == -1)
                            {
                                sourceRule = false;
                                break;
                            }

                            markerNode[destinationSettings++] = templateProperty;
                        }

                        if (sourceRule)
                        {
                            // Only this item's components are copied, since markerNode may still
                            // hold longer data from an earlier item.
                            validationPath.NavigateServer = new int[destinationSettings];
                            Array.Copy(
                                markerNode,
                                0,
                                validationPath.NavigateServer,
                                0,
                                destinationSettings);

                            sourceCount.Add(validationPath);
                        }
                    }

                    loadIcon++;
                }

                // An entry whose items were all dropped is removed from the coverage, so coverage
                // glyphs and failureRule arrays stay paired one to one.
                if (sourceCount.Count == 0)
                {
                    loadXml.DeleteXmlFile.HidePage(contextInput[bufferAssistant]);
                }
                else
                {
                    failureRule.Add(sourceCount.ToArray());
                }
            }

            // With no entry left, the tag's slot is not filled in ConvertAction.
            if (failureRule.Count == 0)
            {
                return null;
            }

            loadXml.SelectForm = failureRule.ToArray();
            ActionConverter attachToken = new ActionConverter();
            attachToken.AttachMethod = 4;
            attachToken.SearchDialog = new ControlOptions[1];
            attachToken.SearchDialog[0] = loadXml;
            return attachToken;
        }

        /// <summary>
        /// Each slot with a lookup first gets its EditToolbar value added through AddBookmark;
        /// then, if LoadDisk gave a result, PathSet.CopyDevice runs with the same builder and
        /// resolver. Slots without a lookup are skipped, so the full arrays can be walked without
        /// reading ConnectPath.
        /// </summary>
        internal void OpenDevice(MivaFen.Graphics.Fonts.Otf.OtfFont textItem, FormContext eventNode)
        {
            DomainResolver textServer = new DomainResolver(textItem.ToggleSelection);
            QueueSettings documentBuilder = new QueueSettings(0, textItem, eventNode, null);
            for (int keyInterceptor = 0; keyInterceptor < this.createEdition.Length; keyInterceptor++)
            {
                if (this.createEdition[keyInterceptor] != null)
                {
                    documentBuilder.AddBookmark(this.searchSettings[keyInterceptor], true);
                    if (this.triggerChange[keyInterceptor] != null)
                    {
                        PathSet.CopyDevice(
                            documentBuilder, 
                            textServer,
                            this.triggerChange[keyInterceptor]);
                    }
                }
            }
        }
    }
}
