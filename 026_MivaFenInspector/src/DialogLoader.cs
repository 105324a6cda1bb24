/*
 * Builds and fills AspectCollection objects from FormSet property trees for DialogLoader's
 * callers. LoadDirectory and RegisterResource first set EditMenuItem through
 * ToolbarScope.ReduceReference, or through the ReplaceFile overload when a partition FormSet
 * exists. They then run ClearFile and, after it, CopyDeployment. ClearFile chooses a LoadTemplate,
 * builds the per-slot path array and fills ShowMenu. CopyDeployment fills ReplaceStore and
 * ClearFunction, and in one branch it reads the DetachPartition array that ClearFile has just
 * written. DisableAction takes a separate path: it decodes byte streams and WindowInfo lists into
 * key-sorted integer records. Numeric and string settings throughout come from
 * ConfigSetDomainLoader.ReplaceFile, ConfigSetDomainLoader.DetachDirectory and
 * TextFileTokenDomainLoader.CloneDialog.
 */
namespace MivaFen.Inspector
{
    internal partial class DialogLoader
    {
        /// <summary>
        /// Returns null when no DisableAction was produced. Otherwise it returns a collection whose
        /// EditMenuItem, path array, ShowMenu, ReplaceStore and ClearFunction have been filled in
        /// that order.
        /// </summary>
        internal static AspectCollection LoadDirectory(FormSet logID, SelectionQueue firstContainer)
        {
            // An empty string stands in for a missing rootQuery entry. That string picks the
            // loader path below and is passed on to it.
            var rootQuery = logID.EditStub(TextFileConverter.rootQuery, "");

            var operation = logID.EditStub(TextFileConverter.timerHeader, "");

            var unregisterProject = logID[TextFileConverter.generatorToken] as FormSet == null;

            // Create data varaible.
            var aspectCollection = new AspectCollection();

            // Construct operation info.
            var partitionCollection = logID[TextFileConverter.previousPropStore] as FormSet;
            // When a partition FormSet is present, the ReplaceFile overload gets it together with
            // the root query and operation strings. Otherwise the plain UnregisterDirectory path
            // builds EditMenuItem from the root query alone.
            if (partitionCollection != null)
            {
                DialogLoader.ReplaceFile(aspectCollection, partitionCollection, rootQuery, operation, ConfigSetDomainLoader.ReplaceFile(74013) != 0, firstContainer);
            }
            else
            {
                if (rootQuery == TextFileTokenDomainLoader.CloneDialog(35368))
                {
                    unregisterProject = ConfigSetDomainLoader.ReplaceFile(74017) != 0;
                }
                DialogLoader.UnregisterDirectory(aspectCollection, rootQuery, ConfigSetDomainLoader.ReplaceFile(74021) != 0, unregisterProject);
            }

            // This check has to come before ClearFile and CopyDeployment, because both of them
            // dereference EditMenuItem.DisableAction without checking it.
            if (aspectCollection.EditMenuItem.DisableAction == null)
            {
                return null;
            }

            // ClearFile must run first. It sets DisableAction.DetachPartition, and the else branch
            // of CopyDeployment passes that array to EditorConverter.GenerateImage.
            DialogLoader.ClearFile(aspectCollection, logID);

            DialogLoader.CopyDeployment(aspectCollection, logID);

            return aspectCollection;
        }

        /// <summary>
        /// Passes a null stream and an empty string to ReduceReference, so firstContainer is the
        /// only input the result is built from. HideNetwork is copied into IncreaseResource, and
        /// ClearFile later masks that value to compute adjacentResource.
        /// </summary>
        private static void UnregisterDirectory(AspectCollection logID, string firstContainer, bool nodeInstance, bool valuesID)
        {
            logID.UpdateEmulator = ConfigSetDomainLoader.ReplaceFile(74193) != 0;

            logID.EditMenuItem = ToolbarScope.ReduceReference(null, "", firstContainer, ConfigSetDomainLoader.ReplaceFile(74197), ConfigSetDomainLoader.ReplaceFile(74201) != 0, ConfigSetDomainLoader.ReplaceFile(74205) != 0, valuesID);
            if (logID.EditMenuItem.DisableAction != null)
            {
                var logFile = logID.EditMenuItem.DisableAction;
                // When DisableAction is null, IncreaseResource keeps whatever value it already
                // had.
                logID.IncreaseResource = logFile.HideNetwork;
            }
        }

        /// <summary>
        /// Works like UnregisterDirectory but also forwards nodeInstance and windowList to
        /// ReduceReference. It leaves IncreaseResource untouched.
        /// </summary>
        private static void JoinControl(AspectCollection logID, string firstContainer, string nodeInstance, bool valuesID, bool windowList)
        {
            logID.UpdateEmulator = ConfigSetDomainLoader.ReplaceFile(74209) != 0;

            logID.EditMenuItem = ToolbarScope.ReduceReference(null, nodeInstance, firstContainer, ConfigSetDomainLoader.ReplaceFile(74213), ConfigSetDomainLoader.ReplaceFile(74217) != 0, windowList, ConfigSetDomainLoader.ReplaceFile(74221) != 0);
        }

        /// <summary>
        /// Uses the StoreSettings' timerHeader entry as the name when one exists and otherwise
        /// keeps the nodeInstance passed in. Its RebuildProcess stream is handed to the stream
        /// overload.
        /// </summary>
        private static bool DetachDirectory(AspectCollection logID, string firstContainer, string nodeInstance, StoreSettings valuesID, bool windowList)
        {
            nodeInstance = valuesID.EditStub(TextFileConverter.timerHeader, nodeInstance);
            System.IO.Stream rebuildProcess = valuesID.RebuildProcess;
            return DialogLoader.DetachDirectory(logID, firstContainer, nodeInstance, rebuildProcess, ConfigSetDomainLoader.ReplaceFile(74225) != 0, windowList);
        }

        /// <summary>
        /// Returns true when ReduceReference produced an EditMenuItem. That value does not show
        /// whether EditMenuItem.DisableAction is set.
        /// </summary>
        private static bool DetachDirectory(AspectCollection logID, string firstContainer, string nodeInstance, System.IO.Stream valuesID, bool windowList, bool idCache)
        {
            // ReduceReference reads from the stream. The starting position is saved here and
            // restored afterwards, so the caller can read the same bytes again.
            var position = valuesID.Position;

            logID.UpdateEmulator = windowList;

            logID.EditMenuItem = ToolbarScope.ReduceReference(valuesID, nodeInstance, firstContainer, ConfigSetDomainLoader.ReplaceFile(74229), ConfigSetDomainLoader.ReplaceFile(74233) != 0, idCache, ConfigSetDomainLoader.ReplaceFile(74237) != 0);

            valuesID.Position = position;

            return logID.EditMenuItem != null;
        }

        /// <summary>
        /// Works in four stages: it picks a LoadTemplate from DisableAction.UnregisterProject,
        /// builds the per-slot path array (logType), computes a UInt16 status for each slot
        /// (statusIndex), then refills empty slots. The status array becomes ShowMenu and the paths
        /// become DisableAction.DetachPartition.
        /// </summary>
        private static void ClearFile(AspectCollection logID, FormSet firstContainer)
        {
            var logFile = logID.EditMenuItem.DisableAction;

            // Set-up load template.
            var i = ConfigSetDomainLoader.ReplaceFile(74241);
            // adjacentResource is true when the masked bits of IncreaseResource, the value
            // UnregisterDirectory copied from HideNetwork, equal the looked-up pattern. Several
            // later branches test it.
            var adjacentResource = ((logID.IncreaseResource & ConfigSetDomainLoader.ReplaceFile(74245)) == ConfigSetDomainLoader.ReplaceFile(74249));
            OutlineSerializer loadTemplate = null;
            // When UnregisterProject has more entries than the looked-up count, one fixed entry
            // becomes the first candidate template. The loop below can replace it.
            if (logFile.UnregisterProject != null ? logFile.UnregisterProject.Length > ConfigSetDomainLoader.ReplaceFile(74253) : ConfigSetDomainLoader.ReplaceFile(74257) != 0)
            {
                loadTemplate = logFile.UnregisterProject[ConfigSetDomainLoader.ReplaceFile(74261)];
            }
            // displayRegion starts as the menu's CloneMenu mode. Here it only steers template
            // selection; the theme test further down may replace it before the status pass.
            var displayRegion = logFile.CloneMenu;
            if (logFile.UnregisterProject != null)
            {
                i = ConfigSetDomainLoader.ReplaceFile(74265);
                // The loop never breaks, so when several entries match, the last one in the array
                // becomes the template.
                for (; i < logFile.UnregisterProject.Length; i += ConfigSetDomainLoader.ReplaceFile(74329))
                {
                    var fontName = logFile.UnregisterProject[i];
                    if ((int)displayRegion == ConfigSetDomainLoader.ReplaceFile(74269))
                    {
                        // In this mode an entry can qualify by its UnregisterControl value alone,
                        // or by a matching OrderDrive when UnregisterControl has the second
                        // looked-up value.
                        if (fontName.UnregisterControl == ConfigSetDomainLoader.ReplaceFile(74273))
                        {
                            loadTemplate = fontName;
                        }
                        else if (fontName.UnregisterControl != ConfigSetDomainLoader.ReplaceFile(74277) ? ConfigSetDomainLoader.ReplaceFile(74285) != 0 : fontName.OrderDrive == ConfigSetDomainLoader.ReplaceFile(74281))
                        {
                            loadTemplate = fontName;
                        }
                    }
                    else if ((int)displayRegion == ConfigSetDomainLoader.ReplaceFile(74289))
                    {
                        if (fontName.UnregisterControl != ConfigSetDomainLoader.ReplaceFile(74293) ? ConfigSetDomainLoader.ReplaceFile(74301) != 0 : fontName.OrderDrive == ConfigSetDomainLoader.ReplaceFile(74297))
                        {
                            loadTemplate = fontName;
                        }
                        else if (fontName.UnregisterControl != ConfigSetDomainLoader.ReplaceFile(74305) ? ConfigSetDomainLoader.ReplaceFile(74313) != 0 : fontName.OrderDrive == ConfigSetDomainLoader.ReplaceFile(74309))
                        {
                            loadTemplate = fontName;
                        }
                        else if ((adjacentResource && fontName.UnregisterControl == ConfigSetDomainLoader.ReplaceFile(74317)) ? fontName.OrderDrive == ConfigSetDomainLoader.ReplaceFile(74321) : ConfigSetDomainLoader.ReplaceFile(74325) != 0)
                        {
                            loadTemplate = fontName;
                        }
                    }
                }
            }
            // An existing LoadTemplate is kept when no candidate was found.
            if (loadTemplate != null)
            {
                logFile.LoadTemplate = loadTemplate;
            }
            // Set-up list of paths.
            var displayName = ConfigSetDomainLoader.ReplaceFile(74333);
            // statusIndex and logType share slot numbers: slot i of one describes the same item as
            // slot i of the other through all the loops below.
            var statusIndex = new System.UInt16[ConfigSetDomainLoader.ReplaceFile(74337)];
            var logType = new System.String[ConfigSetDomainLoader.ReplaceFile(74341)];
            // A generatorToken entry that is an ImageLayout supplies the whole path list. A
            // FormSet in that position is searched further. Any other value falls through to
            // defaults chosen from UpdateEmulator, adjacentResource and
            // DisableAction.IncreaseIcon.
            var imageLayout = firstContainer[TextFileConverter.generatorToken] as ImageLayout;
            if (imageLayout != null)
            {
                logType = ConditionSerializer.CopyDeployment(imageLayout.ReduceImage);
            }
            else
            {
                var formSet = firstContainer[TextFileConverter.generatorToken] as FormSet;
                if (formSet != null)
                {
                    var formSet1Directory = formSet[TextFileConverter.lastMessage] as ImageLayout;
                    if (formSet1Directory != null)
                    {
                        logType = ConditionSerializer.CopyDeployment(formSet1Directory.ReduceImage);
                    }
                    else if (logID.UpdateEmulator ? ConfigSetDomainLoader.ReplaceFile(74349) != 0 : (adjacentResource ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(74345))
                    {
                        logType = ConditionSerializer.CopyDeployment(TextFileTokenDomainLoader.CloneDialog(35261));
                    }

                    // childCaption entries overwrite single slots. A StoreStack entry resets the
                    // running slot index displayName to its ReduceImage value, and each following
                    // qualifying ImageLayout entry fills that slot and advances the index.
                    var windowInfo = formSet[TextFileConverter.childCaption] as WindowInfo;
                    if (windowInfo != null)
                    {
                        i = ConfigSetDomainLoader.ReplaceFile(74353);
                        for (; i < windowInfo.FormatEditor; i += ConfigSetDomainLoader.ReplaceFile(74377))
                        {
                            var childWindow = windowInfo[i] as StoreStack;
                            if (childWindow != null)
                            {
                                displayName = (int)childWindow.ReduceImage;
                            }
                            var windowInfoDirectory = windowInfo[i] as ImageLayout;
                            // The bounds test stops an out-of-range displayName, such as one set
                            // by a StoreStack entry, from writing outside logType.
                            if ((windowInfoDirectory != null && displayName >= ConfigSetDomainLoader.ReplaceFile(74357)) ? displayName < logType.Length : ConfigSetDomainLoader.ReplaceFile(74361) != 0)
                            {
                                if (windowInfoDirectory.ReduceImage.Length > ConfigSetDomainLoader.ReplaceFile(74365))
                                {
                                    // For example, after a StoreStack entry with value 2, the next
                                    // ImageLayout with a long enough string writes its substring
                                    // into logType[2], and displayName moves on by the looked-up
                                    // step.
                                    var pathIndex = displayName;
                                    displayName = pathIndex + ConfigSetDomainLoader.ReplaceFile(74369);
                                    logType[pathIndex] = windowInfoDirectory.ReduceImage.Substring(ConfigSetDomainLoader.ReplaceFile(74373));
                                }
                            }
                        }
                    }
                }
                else if (logID.UpdateEmulator ? (int)logID.EditMenuItem.DisableAction.CloneMenu == ConfigSetDomainLoader.ReplaceFile(74381) : ConfigSetDomainLoader.ReplaceFile(74385) != 0)
                {
                    // This takes DisableAction's own DetachPartition array reference without
                    // copying it. DisableAction is logFile, so existingPartition below refers to
                    // the same array.
                    logType = (logID.EditMenuItem.DisableAction as WindowContext).DetachPartition;
                }
                else if (logID.UpdateEmulator ? ConfigSetDomainLoader.ReplaceFile(74393) != 0 : (adjacentResource ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(74389))
                {
                    logType = ConditionSerializer.CopyDeployment(TextFileTokenDomainLoader.CloneDialog(35261));
                }
                else if (logID.EditMenuItem.DisableAction.IncreaseIcon == TextFileTokenDomainLoader.CloneDialog(39888))
                {
                    logType = ConditionSerializer.CopyDeployment(TextFileTokenDomainLoader.CloneDialog(26857));
                }
                else if (logID.EditMenuItem.DisableAction.IncreaseIcon == TextFileTokenDomainLoader.CloneDialog(39901))
                {
                    logType = ConditionSerializer.CopyDeployment(TextFileTokenDomainLoader.CloneDialog(35368));
                }
            }

            // The previous path array is kept so that slots still empty after the status pass can
            // be refilled from it.
            var existingPartition = logFile.DetachPartition;
            logFile.DetachPartition = logType;

            i = ConfigSetDomainLoader.ReplaceFile(74397);
            // Every slot first gets the status DisableServer returns for its own index, truncated
            // to UInt16. The mode-specific passes below overwrite only the slots they handle.
            for (; i < ConfigSetDomainLoader.ReplaceFile(74405); i += ConfigSetDomainLoader.ReplaceFile(74401))
            {
                statusIndex[i] = (System.UInt16)logFile.DisableServer(i);
            }

            // The timerHeader string chooses the status mode. In the first two branches the
            // DockingPaneAttribute test comes after the StreamStack test, so when both types
            // match, the fixed value wins over CheckLine.
            var selectedTheme = firstContainer.EditStub(TextFileConverter.timerHeader, "");

            var c = selectedTheme;
            if (c == TextFileTokenDomainLoader.CloneDialog(20984))
            {
                displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74409);
                if (logFile is StreamStack)
                {
                    displayRegion = (logFile as StreamStack).CheckLine;
                }
                if (logFile is DockingPaneAttribute)
                {
                    displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74413);
                }
            }
            else if (c == TextFileTokenDomainLoader.CloneDialog(26794))
            {
                displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74417);
                if (logFile is StreamStack)
                {
                    displayRegion = (logFile as StreamStack).CheckLine;
                }
                if (logFile is DockingPaneAttribute)
                {
                    displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74421);
                }
            }
            else if (c == TextFileTokenDomainLoader.CloneDialog(21096))
            {
                // For an EditorConverter a looked-up flag decides the result, and for other types
                // the test is whether logFile is a Queue. StreamStack then supplies its own
                // CheckLine, and everything else falls back to a fixed mode.
                if (logFile is EditorConverter ? ConfigSetDomainLoader.ReplaceFile(74425) != 0 : logFile is Queue)
                {
                    displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74429);
                }
                else if (logFile is StreamStack)
                {
                    displayRegion = (logFile as StreamStack).CheckLine;
                }
                else
                {
                    displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74433);
                }
            }
            else if (c == TextFileTokenDomainLoader.CloneDialog(21247))
            {
                displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74437);
            }
            else if (c == TextFileTokenDomainLoader.CloneDialog(21115))
            {
                displayRegion = (ContextList)ConfigSetDomainLoader.ReplaceFile(74441);
            }

            // In this mode each non-null path is resolved by IncreaseDeployment from the path
            // string itself, and the default computed from the slot number is replaced.
            if ((int)displayRegion == ConfigSetDomainLoader.ReplaceFile(74445))
            {
                i = ConfigSetDomainLoader.ReplaceFile(74449);
                for (; i < ConfigSetDomainLoader.ReplaceFile(74461); i += ConfigSetDomainLoader.ReplaceFile(74457))
                {
                    if (logType[i] != null)
                    {
                        statusIndex[i] = (System.UInt16)logFile.IncreaseDeployment(logType[i]);
                    }
                }
            }
            else if ((int)displayRegion == ConfigSetDomainLoader.ReplaceFile(74465))
            {
                // This mode has three sub-cases chosen by LoadTemplate. Two depend on its
                // UnregisterControl and apply only when adjacentResource is false; the third
                // depends on its Encoding.
                if ((!adjacentResource && logFile.LoadTemplate != null) ? logFile.LoadTemplate.UnregisterControl == ConfigSetDomainLoader.ReplaceFile(74469) : ConfigSetDomainLoader.ReplaceFile(74473) != 0)
                {
                    i = ConfigSetDomainLoader.ReplaceFile(74477);
                    for (; i < ConfigSetDomainLoader.ReplaceFile(74493); i += ConfigSetDomainLoader.ReplaceFile(74489))
                    {
                        if (logType[i] != null)
                        {
                            // The path is mapped to a number by AssemblyEditor.ReplaceFile. When
                            // that number equals the looked-up sentinel the slot gets a fixed
                            // status; otherwise it gets the status for that number.
                            var n = AssemblyEditor.ReplaceFile(logType[i]);
                            if (n != ConfigSetDomainLoader.ReplaceFile(74481))
                            {
                                statusIndex[i] = (System.UInt16)logFile.DisableServer(n);
                            }
                            else
                            {
                                statusIndex[i] = (System.UInt16)ConfigSetDomainLoader.ReplaceFile(74485);
                            }
                        }
                    }
                }
                else if ((!adjacentResource && logFile.LoadTemplate != null) ? logFile.LoadTemplate.UnregisterControl == ConfigSetDomainLoader.ReplaceFile(74497) : ConfigSetDomainLoader.ReplaceFile(74501) != 0)
                {
                    i = ConfigSetDomainLoader.ReplaceFile(74505);
                    for (; i < ConfigSetDomainLoader.ReplaceFile(74521); i += ConfigSetDomainLoader.ReplaceFile(74517))
                    {
                        if (logType[i] != null)
                        {
                            // Array.IndexOf returns -1 when the path is not in
                            // ConditionSerializer.nodeInstance. The comparison picks between
                            // resolving by string and resolving by the index that was found.
                            displayName = System.Array.IndexOf(ConditionSerializer.nodeInstance, logType[i]);
                            if ((displayName > ConfigSetDomainLoader.ReplaceFile(74509) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(74513))
                            {
                                statusIndex[i] = (System.UInt16)logFile.IncreaseDeployment(logType[i]);
                            }
                            else
                            {
                                statusIndex[i] = (System.UInt16)logFile.DisableServer(displayName);
                            }
                        }
                    }
                }
                else if (logFile.LoadTemplate != null ? ((int)logFile.LoadTemplate.Encoding == ConfigSetDomainLoader.ReplaceFile(74525) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(74529) : ConfigSetDomainLoader.ReplaceFile(74533) != 0)
                {
                    i = ConfigSetDomainLoader.ReplaceFile(74537);
                    for (; i < ConfigSetDomainLoader.ReplaceFile(74549); i += ConfigSetDomainLoader.ReplaceFile(74545))
                    {
                        if (logType[i] != null)
                        {
                            // When IncreaseDeployment returns the looked-up sentinel value, the
                            // slot falls back to the status for its own slot number.
                            statusIndex[i] = (System.UInt16)logFile.IncreaseDeployment(logType[i]);
                            if (statusIndex[i] == ConfigSetDomainLoader.ReplaceFile(74541))
                            {
                                statusIndex[i] = (System.UInt16)logFile.DisableServer(i);
                            }
                        }
                    }
                }
            }

            i = ConfigSetDomainLoader.ReplaceFile(74553);
            for (; i < ConfigSetDomainLoader.ReplaceFile(74569); i += ConfigSetDomainLoader.ReplaceFile(74565))
            {
                // When a slot's status is nonzero, it is refilled only if its path is null. When
                // the status is zero, a looked-up flag decides. The refill takes the previous
                // partition's entry if one exists, otherwise ConditionSerializer.windowList's
                // entry.
                if (statusIndex[i] == 0 ? ConfigSetDomainLoader.ReplaceFile(74557) != 0 : logType[i] == null)
                {
                    if (existingPartition != null ? existingPartition[i] != null : ConfigSetDomainLoader.ReplaceFile(74561) != 0)
                    {
                        logType[i] = existingPartition[i];
                    }
                    else
                    {
                        logType[i] = ConditionSerializer.windowList[i];
                    }
                }
            }
            logFile.DetachPartition = logType;

            logID.ShowMenu = statusIndex;
            // ClearFile is given the generatorToken string only when that entry was an
            // ImageLayout; otherwise UpdateView keeps what ToolbarTree.IncreaseResource set.
            logID.UpdateView = ToolbarTree.IncreaseResource(ConfigSetDomainLoader.ReplaceFile(74573) != 0, ConfigSetDomainLoader.ReplaceFile(74577));
            if (imageLayout != null)
            {
                logID.UpdateView.ClearFile = imageLayout.ReduceImage;
            }
        }

        /// <summary>
        /// Uses a looked-up double as the scale factor. RegisterResource calls the three-argument
        /// overload directly with its own factor.
        /// </summary>
        private static void CopyDeployment(AspectCollection logID, FormSet firstContainer)
        {
            DialogLoader.CopyDeployment(logID, firstContainer, ConfigSetDomainLoader.DetachDirectory(74581));
        }

        /// <summary>
        /// nodeInstance scales the values read from the filterEnabled list. Without that list,
        /// ClearFunction is generated from the root query and the path array that ClearFile stored.
        /// </summary>
        private static void CopyDeployment(AspectCollection logID, FormSet firstContainer, double nodeInstance)
        {
            // This needs ReplaceStore to hold an array already. The else branch below assigns a
            // new ReplaceStore, so this write is kept only when filterEnabled holds a WindowInfo.
            logID.ReplaceStore[ConfigSetDomainLoader.ReplaceFile(74589)] = (System.UInt16)logID.PrintReference;

            var numberTable = firstContainer[TextFileConverter.filterEnabled] as WindowInfo;
            if (numberTable != null)
            {
                // idCount and lineSet give the first and last item numbers of the range, with
                // looked-up defaults. When the range is invalid, for example start greater than
                // end, both are collapsed to one looked-up value.
                var plCount = (int)firstContainer.ReplaceSolution(TextFileConverter.idCount, ConfigSetDomainLoader.DetachDirectory(74593));
                var offsetLineStart = (int)firstContainer.ReplaceSolution(TextFileConverter.lineSet, ConfigSetDomainLoader.DetachDirectory(74601));
                if ((plCount >= ConfigSetDomainLoader.ReplaceFile(74609) && offsetLineStart <= ConfigSetDomainLoader.ReplaceFile(74613)) ? plCount > offsetLineStart : ConfigSetDomainLoader.ReplaceFile(74617) != 0)
                {
                    plCount = offsetLineStart = ConfigSetDomainLoader.ReplaceFile(74621);
                }
                var placeMap = ConfigSetDomainLoader.ReplaceFile(74625);
                // ClearFunction gets a fixed-width record for every item number in the range, even
                // when the list below has fewer entries.
                logID.ClearFunction = new System.Int32[ConfigSetDomainLoader.ReplaceFile(74629) * (offsetLineStart - plCount + ConfigSetDomainLoader.ReplaceFile(74633))];

                var d = offsetLineStart - plCount + ConfigSetDomainLoader.ReplaceFile(74637);
                // The loop count is clamped to the list length so QuoteRegistry is never asked for
                // an index past FormatEditor. Any records past that count stay zero.
                if (d > numberTable.FormatEditor)
                {
                    d = numberTable.FormatEditor;
                }

                var i = ConfigSetDomainLoader.ReplaceFile(74641);
                for (; i < d; i += ConfigSetDomainLoader.ReplaceFile(74665))
                {
                    // The scaled value is truncated toward zero by the int cast. A list value of
                    // 2.5 with scale 3 gives 7.
                    placeMap = (int)(numberTable.QuoteRegistry(i) * nodeInstance);

                    // Each record holds the item number twice, followed by the scaled value. With
                    // plCount 10, record 0 holds 10, 10 and the scaled first list value.
                    logID.ClearFunction[ConfigSetDomainLoader.ReplaceFile(74645) * i] = i + plCount;
                    logID.ClearFunction[ConfigSetDomainLoader.ReplaceFile(74649) * i + ConfigSetDomainLoader.ReplaceFile(74653)] = i + plCount;
                    logID.ClearFunction[ConfigSetDomainLoader.ReplaceFile(74657) * i + ConfigSetDomainLoader.ReplaceFile(74661)] = placeMap;
                }
            }
            else
            {
                var replaceStore = new System.Int32[ConfigSetDomainLoader.ReplaceFile(74669)];
                replaceStore[ConfigSetDomainLoader.ReplaceFile(74673)] = ConfigSetDomainLoader.ReplaceFile(74677);
                replaceStore[ConfigSetDomainLoader.ReplaceFile(74681)] = ConfigSetDomainLoader.ReplaceFile(74685);
                logID.ReplaceStore = replaceStore;

                // An empty root query is replaced by a fixed default string before GenerateImage
                // uses it.
                var videoClip = firstContainer.EditStub(TextFileConverter.rootQuery, "");
                if (videoClip == "")
                {
                    videoClip = TextFileTokenDomainLoader.CloneDialog(24844);
                }
                // This reads DetachPartition, so it depends on ClearFile having run first, as it
                // does in both LoadDirectory and RegisterResource.
                logID.ClearFunction = EditorConverter.GenerateImage(videoClip, logID.EditMenuItem.DisableAction.DetachPartition);
            }
        }

        /// <summary>
        /// Returns null when the previousPropStore FormSet or the resulting DisableAction is
        /// missing. Otherwise it fills UpdateView, ShowMenu, ReplaceStore, ClearFunction and
        /// HideDeployment from the FormSet, the token and its byte streams.
        /// </summary>
        private static AspectCollection DisableAction(FormSet logID, FormToken firstContainer, StoreSettings nodeInstance, SelectionQueue valuesID)
        {
            // Create data varaible.
            var aspectCollection = new AspectCollection();

            // Construct operation info.
            var partitionCollection = logID[TextFileConverter.previousPropStore] as FormSet;
            if (partitionCollection == null)
            {
                return null;
            }

            var operationResult = "";

            var nodeSettings = logID[TextFileConverter.uriEnabled] as FormSet;
            if (nodeSettings != null)
            {
                var nodeType = nodeSettings.EditStub(TextFileConverter.rootSyncObject, "");
                var nodeID = nodeSettings.EditStub(TextFileConverter.handlerCount, "");
                // operationResult joins the uriEnabled type and id with a fixed separator. Without
                // that FormSet it stays empty, and none of the EnableLine choices below can then
                // match.
                operationResult = nodeType + TextFileTokenDomainLoader.CloneDialog(35258) + nodeID;
            }

            var imageLayout = firstContainer as ImageLayout;
            if (imageLayout != null)
            {
                if (imageLayout.ReduceImage == TextFileTokenDomainLoader.CloneDialog(25800))
                {
                    aspectCollection.UpdateView = ToolbarTree.IncreaseResource(ConfigSetDomainLoader.ReplaceFile(74689) != 0, ConfigSetDomainLoader.ReplaceFile(74693));
                }
                else if (imageLayout.ReduceImage == TextFileTokenDomainLoader.CloneDialog(39926))
                {
                    aspectCollection.UpdateView = ToolbarTree.IncreaseResource(ConfigSetDomainLoader.ReplaceFile(74697) != 0, ConfigSetDomainLoader.ReplaceFile(74701));
                }
                else
                {
                    aspectCollection.UpdateView = ToolbarTree.UncheckServer(imageLayout.ReduceImage);
                }
            }
            else
            {
                if (firstContainer is StoreSettings)
                {
                    var concatValue = (firstContainer as StoreSettings)[TextFileConverter.queryToken] as ImageLayout;
                    if (concatValue != null)
                    {
                        if (concatValue.ReduceImage == TextFileTokenDomainLoader.CloneDialog(39949))
                        {
                            aspectCollection.UpdateView = ToolbarTree.UncheckServer(TextFileTokenDomainLoader.CloneDialog(39968));
                        }
                        else if (concatValue.ReduceImage == TextFileTokenDomainLoader.CloneDialog(39989))
                        {
                            aspectCollection.UpdateView = ToolbarTree.IncreaseResource(ConfigSetDomainLoader.ReplaceFile(74705) != 0, ConfigSetDomainLoader.ReplaceFile(74709));
                        }
                    }
                    if (aspectCollection.UpdateView == null)
                    {
                        aspectCollection.UpdateView = ToolbarTree.EnableToolbar(firstContainer as StoreSettings);
                    }
                }
            }

            var propertionIndex = logID.EditStub(TextFileConverter.timerHeader, "");

            // Construct aspect collection.
            DialogLoader.ReplaceFile(aspectCollection, partitionCollection, logID.EditStub(TextFileConverter.rootQuery, ""), propertionIndex, ConfigSetDomainLoader.ReplaceFile(74713) != 0, valuesID);

            // EditMenuItem must have been set by the ReplaceFile call above; only its
            // DisableAction is tested for null here.
            var logFile = aspectCollection.EditMenuItem.DisableAction;
            if (logFile == null)
            {
                return null;
            }

            var displayRegion = logFile.CloneMenu;
            var infusableBuilder = logID[TextFileConverter.outputInstance] as StoreSettings;
            if (infusableBuilder != null)
            {
                // The stream is read as consecutive byte pairs. Each UInt16 is the first byte
                // shifted left by the looked-up amount plus the second byte. A stream of L bytes
                // gives L divided by the looked-up width entries, and any trailing byte is
                // dropped.
                var rebuildProcess = infusableBuilder.RebuildProcess;
                aspectCollection.ShowMenu = new System.UInt16[rebuildProcess.Length / ConfigSetDomainLoader.ReplaceFile(74717)];
                var i = ConfigSetDomainLoader.ReplaceFile(74721);
                for (; i < aspectCollection.ShowMenu.Length; i += ConfigSetDomainLoader.ReplaceFile(74729))
                {
                    aspectCollection.ShowMenu[i] = (System.UInt16)((rebuildProcess.ReadByte() << ConfigSetDomainLoader.ReplaceFile(74725)) + rebuildProcess.ReadByte());
                }
            }
            else if ((aspectCollection.UpdateEmulator ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(74733))
            {
                logFile.DeployBuilder();
                var queryType = operationResult;
                var d = queryType;
                if (d == TextFileTokenDomainLoader.CloneDialog(40010))
                {
                    aspectCollection.EnableLine = ToolbarTree.UncheckServer(TextFileTokenDomainLoader.CloneDialog(40125));
                }
                else if (d == TextFileTokenDomainLoader.CloneDialog(40031))
                {
                    aspectCollection.EnableLine = ToolbarTree.UncheckServer(TextFileTokenDomainLoader.CloneDialog(40158));
                }
                else if (d == TextFileTokenDomainLoader.CloneDialog(40050))
                {
                    aspectCollection.EnableLine = ToolbarTree.UncheckServer(TextFileTokenDomainLoader.CloneDialog(40189));
                }
                else if (d == TextFileTokenDomainLoader.CloneDialog(40075))
                {
                    aspectCollection.EnableLine = ToolbarTree.UncheckServer(TextFileTokenDomainLoader.CloneDialog(40226));
                }
                else if (d == TextFileTokenDomainLoader.CloneDialog(40100))
                {
                    aspectCollection.EnableLine = ToolbarTree.UncheckServer(TextFileTokenDomainLoader.CloneDialog(40263));
                }
            }
            aspectCollection.FormatMethod = aspectCollection.UpdateView.DisableAction;

            // In this mode ShowMenu is rebuilt from the outputInstance stream with
            // ProjectDesigner.ClearFile decoding one entry per call through a shared scratch
            // buffer. This replaces any array built above.
            if ((int)displayRegion == 0 ? ConfigSetDomainLoader.ReplaceFile(74741) != 0 : (int)displayRegion == ConfigSetDomainLoader.ReplaceFile(74737))
            {
                var selectionBuilder = logID[TextFileConverter.outputInstance] as StoreSettings;
                if (selectionBuilder != null)
                {
                    var outputByteArray = new System.Byte[ConfigSetDomainLoader.ReplaceFile(74745)];
                    var rebuildProcess = selectionBuilder.RebuildProcess;
                    aspectCollection.ShowMenu = new System.UInt16[rebuildProcess.Length / ConfigSetDomainLoader.ReplaceFile(74749)];
                    var i = ConfigSetDomainLoader.ReplaceFile(74753);
                    for (; i < aspectCollection.ShowMenu.Length; i += ConfigSetDomainLoader.ReplaceFile(74757))
                    {
                        aspectCollection.ShowMenu[i] = ProjectDesigner.ClearFile(rebuildProcess, outputByteArray);
                    }
                }
            }

            // The optionsCount value is truncated to UInt16 before it is stored in the fresh
            // two-slot ReplaceStore.
            var errorCount = (System.UInt16)logID.ReplaceSolution(TextFileConverter.optionsCount, ConfigSetDomainLoader.DetachDirectory(74761));

            var replaceStore = new System.Int32[ConfigSetDomainLoader.ReplaceFile(74769)];
            replaceStore[ConfigSetDomainLoader.ReplaceFile(74773)] = ConfigSetDomainLoader.ReplaceFile(74777);
            replaceStore[ConfigSetDomainLoader.ReplaceFile(74781)] = errorCount;
            aspectCollection.ReplaceStore = replaceStore;

            // keywordsHandle is a flat list of records. Each starts with a key; the next element
            // is either a nested WindowInfo group or scalar fields. Every record becomes a triple
            // of ints in intList, kept ordered by key through insertion.
            var nonerrorList = logID[TextFileConverter.keywordsHandle] as WindowInfo;
            if (nonerrorList != null)
            {
                var currentWindow = (WindowInfo)null;

                var intList = new System.Collections.Generic.List<System.Int32>();
                var n = ConfigSetDomainLoader.ReplaceFile(74785);
                var nonerrorCount = nonerrorList.FormatEditor;
                var idListIndex = ConfigSetDomainLoader.ReplaceFile(74789);
                while (idListIndex < nonerrorCount)
                {
                    var subIDCount = (System.UInt16)nonerrorList.QuoteRegistry(idListIndex);
                    var identifier = nonerrorList[idListIndex + ConfigSetDomainLoader.ReplaceFile(74793)];
                    currentWindow = identifier as WindowInfo;
                    // n starts at the end of the list. The backward scan moves n to each earlier
                    // position holding a larger key and stops at the first smaller-or-equal key.
                    // If the scan visits keys 5 and 9 and the new key is 7, the new record goes in
                    // where 9 was, ahead of it.
                    n = intList.Count;
                    var s = intList.Count - ConfigSetDomainLoader.ReplaceFile(74797);
                    while ((s < ConfigSetDomainLoader.ReplaceFile(74805) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(74809))
                    {
                        if (subIDCount < intList[s])
                        {
                            n = s;
                        }
                        else
                        {
                            break;
                        }
                        s -= ConfigSetDomainLoader.ReplaceFile(74801);
                    }

                    if (currentWindow != null)
                    {
                        var subIDListCount = currentWindow.FormatEditor;
                        var subIDListIndex = ConfigSetDomainLoader.ReplaceFile(74813);
                        for (; subIDListIndex < subIDListCount; subIDListIndex += ConfigSetDomainLoader.ReplaceFile(74829))
                        {
                            var dotNetErrorID = (System.Int32)currentWindow.QuoteRegistry(subIDListIndex);
                            // Group entries get consecutive keys. The UInt16 cast wraps, so key
                            // 65535 plus index 1 becomes 0.
                            intList.Insert(n, (System.UInt16)(subIDCount + subIDListIndex));
                            n += ConfigSetDomainLoader.ReplaceFile(74817);
                            intList.Insert(n, (System.UInt16)(subIDCount + subIDListIndex));
                            n += ConfigSetDomainLoader.ReplaceFile(74821);
                            intList.Insert(n, dotNetErrorID);
                            n += ConfigSetDomainLoader.ReplaceFile(74825);
                        }
                        // A group record takes a fixed number of list elements, and a scalar
                        // record takes a different looked-up number, so idListIndex has to advance
                        // by the matching amount.
                        idListIndex += ConfigSetDomainLoader.ReplaceFile(74833);
                    }
                    else
                    {
                        var lineNumber = (System.Int32)nonerrorList.QuoteRegistry(idListIndex + ConfigSetDomainLoader.ReplaceFile(74837));
                        var errorIndex = (System.Int32)nonerrorList.QuoteRegistry(idListIndex + ConfigSetDomainLoader.ReplaceFile(74841));
                        intList.Insert(n, subIDCount);
                        n += ConfigSetDomainLoader.ReplaceFile(74845);
                        intList.Insert(n, lineNumber);
                        n += ConfigSetDomainLoader.ReplaceFile(74849);
                        intList.Insert(n, errorIndex);
                        n += ConfigSetDomainLoader.ReplaceFile(74853);
                        idListIndex += ConfigSetDomainLoader.ReplaceFile(74857);
                    }
                }

                // When the list is short, or its first value exceeds the looked-up threshold, a
                // block of zero ints is prepended. Language default initialization makes every
                // element of the new Int32 array zero.
                if (intList.Count <= ConfigSetDomainLoader.ReplaceFile(74861) ? ConfigSetDomainLoader.ReplaceFile(74873) != 0 : (uint)intList[ConfigSetDomainLoader.ReplaceFile(74865)] > (uint)ConfigSetDomainLoader.ReplaceFile(74869))
                {
                    intList.InsertRange(ConfigSetDomainLoader.ReplaceFile(74877), new System.Int32[ConfigSetDomainLoader.ReplaceFile(74881)]);
                }
                aspectCollection.ClearFunction = intList.ToArray();
            }

            // Construct UnregisterProject.
            var ignoreFile = logID[TextFileConverter.urlSet] as WindowInfo;
            if (ignoreFile != null)
            {
                var currentWindow = (WindowInfo)null;

                var infoList = new System.Collections.Generic.List<System.Int32>();
                var n = ConfigSetDomainLoader.ReplaceFile(74885);
                var ignoreCount = ignoreFile.FormatEditor;
                var idListIndex = ConfigSetDomainLoader.ReplaceFile(74889);
                while (idListIndex < ignoreCount)
                {
                    var sysID = (System.UInt16)ignoreFile.QuoteRegistry(idListIndex);
                    var identifier = ignoreFile[idListIndex + ConfigSetDomainLoader.ReplaceFile(74893)];
                    currentWindow = identifier as WindowInfo;
                    n = infoList.Count;
                    var s = infoList.Count - ConfigSetDomainLoader.ReplaceFile(74897);
                    while ((s < ConfigSetDomainLoader.ReplaceFile(74905) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(74909))
                    {
                        if (sysID < infoList[s])
                        {
                            n = s;
                        }
                        else
                        {
                            break;
                        }
                        s -= ConfigSetDomainLoader.ReplaceFile(74901);
                    }

                    if (currentWindow != null)
                    {
                        // A nested group stores three values per sub-record, so its length is
                        // divided by the looked-up width. Each value is then read at the same
                        // stride plus a fixed offset.
                        var subIDListCount = currentWindow.FormatEditor / ConfigSetDomainLoader.ReplaceFile(74913);
                        var subIDListIndex = ConfigSetDomainLoader.ReplaceFile(74917);
                        for (; subIDListIndex < subIDListCount; subIDListIndex += ConfigSetDomainLoader.ReplaceFile(74961))
                        {
                            var startLine = (System.Int32)currentWindow.QuoteRegistry(ConfigSetDomainLoader.ReplaceFile(74921) * subIDListIndex);
                            var endLine = (System.Int32)currentWindow.QuoteRegistry(ConfigSetDomainLoader.ReplaceFile(74925) * subIDListIndex + ConfigSetDomainLoader.ReplaceFile(74929));
                            var offsetValue = (System.Int32)currentWindow.QuoteRegistry(ConfigSetDomainLoader.ReplaceFile(74933) * subIDListIndex + ConfigSetDomainLoader.ReplaceFile(74937));
                            infoList.Insert(n, (System.UInt16)(sysID + subIDListIndex));
                            n += ConfigSetDomainLoader.ReplaceFile(74941);
                            infoList.Insert(n, (System.UInt16)(sysID + subIDListIndex));
                            n += ConfigSetDomainLoader.ReplaceFile(74945);
                            infoList.Insert(n, startLine);
                            n += ConfigSetDomainLoader.ReplaceFile(74949);
                            infoList.Insert(n, endLine);
                            n += ConfigSetDomainLoader.ReplaceFile(74953);
                            infoList.Insert(n, offsetValue);
                            n += ConfigSetDomainLoader.ReplaceFile(74957);
                        }
                        idListIndex += ConfigSetDomainLoader.ReplaceFile(74965);
                    }
                    else
                    {
                        // A scalar record carries its own sub-key in place of the incremented key
                        // that group members get.
                        var subSysID = (System.Int32)ignoreFile.QuoteRegistry(idListIndex + ConfigSetDomainLoader.ReplaceFile(74969));
                        var startLine = (System.Int32)ignoreFile.QuoteRegistry(idListIndex + ConfigSetDomainLoader.ReplaceFile(74973));
                        var endLine = (System.Int32)ignoreFile.QuoteRegistry(idListIndex + ConfigSetDomainLoader.ReplaceFile(74977));
                        var offsetValue = (System.Int32)ignoreFile.QuoteRegistry(idListIndex + ConfigSetDomainLoader.ReplaceFile(74981));
                        infoList.Insert(n, sysID);
                        n += ConfigSetDomainLoader.ReplaceFile(74985);
                        infoList.Insert(n, subSysID);
                        n += ConfigSetDomainLoader.ReplaceFile(74989);
                        infoList.Insert(n, startLine);
                        n += ConfigSetDomainLoader.ReplaceFile(74993);
                        infoList.Insert(n, endLine);
                        n += ConfigSetDomainLoader.ReplaceFile(74997);
                        infoList.Insert(n, offsetValue);
                        n += ConfigSetDomainLoader.ReplaceFile(75001);
                        idListIndex += ConfigSetDomainLoader.ReplaceFile(75005);
                    }
                }

                if (infoList.Count <= ConfigSetDomainLoader.ReplaceFile(75009) ? ConfigSetDomainLoader.ReplaceFile(75021) != 0 : (uint)infoList[ConfigSetDomainLoader.ReplaceFile(75013)] > (uint)ConfigSetDomainLoader.ReplaceFile(75017))
                {
                    infoList.InsertRange(ConfigSetDomainLoader.ReplaceFile(75025), new System.Int32[ConfigSetDomainLoader.ReplaceFile(75029)]);
                }
                aspectCollection.HideDeployment = infoList.ToArray();
            }

            return aspectCollection;
        }

        /// <summary>
        /// The menu is built from a fixed name with no stream, so DisableAction is expected to be a
        /// SolutionSite. The coordinate and selection lists then set its NavigateCommand and
        /// CheckPartition before the path and deployment stages run.
        /// </summary>
        internal static AspectCollection RegisterResource(FormSet logID)
        {
            var rootQuery = logID.EditStub(TextFileConverter.rootQuery, "");
            var aspectCollection = new AspectCollection();
            aspectCollection.EditMenuItem = ToolbarScope.ReduceReference(null, TextFileTokenDomainLoader.CloneDialog(26811), "", ConfigSetDomainLoader.ReplaceFile(75033), ConfigSetDomainLoader.ReplaceFile(75037) != 0, ConfigSetDomainLoader.ReplaceFile(75041) != 0, ConfigSetDomainLoader.ReplaceFile(75045) != 0);
            var loadFile = aspectCollection.EditMenuItem.DisableAction as SolutionSite;
            var coordinatesDirectory = logID[TextFileConverter.containerHandle] as WindowInfo;
            // Coordinates are used only when the list has exactly the looked-up length. The six
            // values build the PartitionCollection that later converts the selection and scales
            // CopyDeployment.
            if (coordinatesDirectory != null ? coordinatesDirectory.FormatEditor == ConfigSetDomainLoader.ReplaceFile(75049) : ConfigSetDomainLoader.ReplaceFile(75053) != 0)
            {
                var coordinatesData = PackageResolver.CloneDialog(coordinatesDirectory);
                loadFile.NavigateCommand = new PartitionCollection(coordinatesData[ConfigSetDomainLoader.ReplaceFile(75057)], coordinatesData[ConfigSetDomainLoader.ReplaceFile(75061)], coordinatesData[ConfigSetDomainLoader.ReplaceFile(75065)], coordinatesData[ConfigSetDomainLoader.ReplaceFile(75069)], coordinatesData[ConfigSetDomainLoader.ReplaceFile(75073)], coordinatesData[ConfigSetDomainLoader.ReplaceFile(75077)]);
            }
            var selectionDirectory = logID[TextFileConverter.generatorInstance] as WindowInfo;
            if (selectionDirectory != null ? selectionDirectory.FormatEditor == ConfigSetDomainLoader.ReplaceFile(75081) : ConfigSetDomainLoader.ReplaceFile(75085) != 0)
            {
                loadFile.CheckPartition = PackageResolver.CloneDialog(selectionDirectory);
            }
            // This needs both NavigateCommand and CheckPartition to be set by this point. Four
            // selection values are passed through NavigateFunction, and its result replaces
            // CheckPartition.
            loadFile.CheckPartition = loadFile.NavigateCommand.NavigateFunction(loadFile.CheckPartition[ConfigSetDomainLoader.ReplaceFile(75089)], loadFile.CheckPartition[ConfigSetDomainLoader.ReplaceFile(75093)], loadFile.CheckPartition[ConfigSetDomainLoader.ReplaceFile(75097)], loadFile.CheckPartition[ConfigSetDomainLoader.ReplaceFile(75101)]);
            // ClearFile runs before CopyDeployment here as well, because CopyDeployment's fallback
            // branch reads the path array ClearFile stores.
            DialogLoader.ClearFile(aspectCollection, logID);
            // NavigateCommand.ClearFile times a looked-up factor replaces the default scale, so
            // the filterEnabled values follow this collection's coordinate setup.
            DialogLoader.CopyDeployment(aspectCollection, logID, loadFile.NavigateCommand.ClearFile * ConfigSetDomainLoader.DetachDirectory(75105));
            var signalFile = logID[TextFileConverter.activeFont] as FormSet;
            if (signalFile != null)
            {
                // The activeFont FormSet is applied last, after the collection is otherwise
                // complete.
                loadFile.NavigateMenuItem(signalFile);
            }
            return aspectCollection;
        }
    }
}
