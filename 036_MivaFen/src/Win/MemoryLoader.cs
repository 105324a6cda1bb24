/*
 * Provides static passes over a DomainType's entries. ChangeAddin holds PackageManager entries and
 * OpenPackage holds LineDictionary entries, both indexed by the same i. Most passes are gated by
 * bits of urlHandle or fontMap. They either rewrite UpdateBitmap values through the OtfFont, OR
 * bits into DisableEditor, or adjust the LineDictionary fields ConnectToolbox, DisconnectControl,
 * TestProcess and ExitStub. ConnectToolbox and ViewFunction chain several passes in a fixed order,
 * with a GroupQueue carrying the helper, font and model.
 */
namespace MivaFen.Win
{
    partial class MemoryLoader
    {
        /// <summary>
        /// Passes the count from the helper's OrderConnection.TestProcess to the model's
        /// RebuildDomain.
        /// </summary>
        internal static void CleanFunction(GroupQueue nspProperties)
        {
            DockingPaneCollection settingsDatabaseRunSessionParameter = nspProperties.GeneratePane.OrderConnection;
            DomainType optionSchemeCollection = nspProperties.FindFunction;

            int directoryCount = settingsDatabaseRunSessionParameter.TestProcess;

            optionSchemeCollection.RebuildDomain(directoryCount);
        }

        /// <summary>
        /// Each entry is first tied to the model with IncreaseReference and then tested. An entry
        /// is left unmarked when its AssemblyAttribute.CheckPath result is nonzero while any of the
        /// five GeneratePane probes is nonzero. Otherwise, the first matching branch below decides
        /// whether EnableMenu marks it.
        /// </summary>
        internal static void GenerateActivity(DomainType optionSchemeCollection)
        {
            for (int i = 0; i < optionSchemeCollection.ChangeAddin.Length; i++)
            {
                optionSchemeCollection.ChangeAddin[i].IncreaseReference(optionSchemeCollection);
                int type0 = optionSchemeCollection.ChangeAddin[i].UpdateAddin();

                if (AssemblyAttribute.CheckPath(type0) == 0 || (AssemblyAttribute.GeneratePane(5) == 0 && AssemblyAttribute.GeneratePane(9) == 0 && AssemblyAttribute.GeneratePane(8) == 0 && AssemblyAttribute.GeneratePane(7) == 0 && AssemblyAttribute.GeneratePane(29) == 0))
                {
                    // A type 24 entry is marked when AssemblyAttribute.CloseView accepts its
                    // UpdateBitmap with these two constants; other type 24 entries fall through to
                    // the later branches.
                    if (type0 == 24 && AssemblyAttribute.CloseView(optionSchemeCollection.ChangeAddin[i].UpdateBitmap, 127995, 127999))
                    {
                        optionSchemeCollection.ChangeAddin[i].EnableMenu();
                    }
                    else if (i != 0 && AssemblyAttribute.ConnectToolbox(optionSchemeCollection.ChangeAddin[i].UpdateBitmap))
                    {
                        // Reached when entry i is not the first and passes ConnectToolbox; the
                        // previous entry must pass it too and report ClearDisk false. A failure
                        // here still ends the chain, so the SearchRegistry and CloseView branches
                        // are not tried.
                        if (AssemblyAttribute.ConnectToolbox(optionSchemeCollection.ChangeAddin[i - 1].UpdateBitmap) && !optionSchemeCollection.ChangeAddin[i - 1].ClearDisk())
                        {
                            optionSchemeCollection.ChangeAddin[i].EnableMenu();
                        }
                    }
                    else if (optionSchemeCollection.ChangeAddin[i].SearchRegistry())
                    {
                        optionSchemeCollection.ChangeAddin[i].EnableMenu();

                        // If the next entry passes ProcessQueue.GeneratePane, it is tied to the
                        // model and marked in the same pass. i is advanced so that the loop's
                        // increment skips that entry, and it never goes through its own type
                        // tests. The bounds check keeps i + 1 inside ChangeAddin.
                        if (i + 1 < optionSchemeCollection.ChangeAddin.Length && ProcessQueue.GeneratePane(optionSchemeCollection.ChangeAddin[i + 1].UpdateBitmap))
                        {
                            i++;
                            optionSchemeCollection.ChangeAddin[i].IncreaseReference(optionSchemeCollection);
                            optionSchemeCollection.ChangeAddin[i].EnableMenu();
                        }
                    }
                    else if (AssemblyAttribute.CloseView(optionSchemeCollection.ChangeAddin[i].UpdateBitmap, 65438, 65439, 917536, 917631))
                    {
                        optionSchemeCollection.ChangeAddin[i].EnableMenu();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when fontMap bit 0x10 is set. It acts only when fontMap bit 1 is set,
        /// ClearDisk[0] is 0 and the first entry's PublishMenu is true. In that case, it adds one
        /// entry with UpdateBitmap 9676, provided the font's FormatDeployment for that value does
        /// not return -1.
        /// </summary>
        internal static void HideConnection(DomainType optionSchemeCollection, MivaFen.Graphics.Fonts.Otf.OtfFont windowsFontOtf)
        {
            if ((optionSchemeCollection.fontMap & 0x10) != 0)
            {
                return;
            }

            if ((optionSchemeCollection.fontMap & 1) != 0 && optionSchemeCollection.ClearDisk[0] == 0 && optionSchemeCollection.ChangeAddin[0].PublishMenu())
            {
                int connectionIndex = windowsFontOtf.FormatDeployment(9676, null);
                if (connectionIndex != -1)
                {
                    PackageManager newProperties = new PackageManager() { UpdateBitmap = 9676 };
                    newProperties.IncreaseReference(optionSchemeCollection);

                    // FormatAddin runs and IncreaseReference is reset to 0 before
                    // RegisterWindow(0) is read. The added entry therefore copies PrintToolbar and
                    // DisableEditor from entry 0 as it stands after those calls.
                    optionSchemeCollection.FormatAddin();
                    optionSchemeCollection.IncreaseReference = 0;
                    PackageManager newPropertiesFragmentModel = new PackageManager(newProperties);

                    newPropertiesFragmentModel.PrintToolbar = optionSchemeCollection.RegisterWindow(0).PrintToolbar;
                    newPropertiesFragmentModel.DisableEditor = optionSchemeCollection.RegisterWindow(0).DisableEditor;

                    optionSchemeCollection.AddCondition(newPropertiesFragmentModel);

                    bool wasNodeAssigned = optionSchemeCollection.RegisterCondition();
                }
            }
        }

        /// <summary>
        /// Runs only when urlHandle bit 1 is set. The entries are cut into consecutive spans: each
        /// TestComponent call from a span's start returns its exclusive end, which becomes the next
        /// start. For example, count 5, with TestComponent returning 2 from 0 and 5 from 2, yields
        /// spans [0,2) and [2,5). An empty model does nothing, and progress needs TestComponent to
        /// return more than start.
        /// </summary>
        internal static void CloseView(DomainType optionSchemeCollection)
        {
            if ((optionSchemeCollection.urlHandle & 1) == 0)
            {
                return;
            }

            PackageManager.StoreEventArgs enumeratorReverse = new PackageManager.StoreEventArgs();

            int count, start, end;

            // When AllocateResource is 0, each span goes to UnregisterBuilder; any other value
            // sends each span to FormatWindow, walking the spans the same way.
            if (optionSchemeCollection.AllocateResource == 0)
            {
                count = optionSchemeCollection.BatchBuildAction;
                start = 0;
                end = count != 0 ? optionSchemeCollection.TestComponent(0, enumeratorReverse) : 0;

                for (; start < count;)
                {
                    optionSchemeCollection.UnregisterBuilder(start, end);

                    start = end;
                    end = optionSchemeCollection.TestComponent(start, enumeratorReverse);
                }

                return;
            }

            int nodeCount = optionSchemeCollection.BatchBuildAction;
            int rangeStart = 0;
            int rangeEnd = nodeCount != 0 ? optionSchemeCollection.TestComponent(0, enumeratorReverse) : 0;

            for (; rangeStart < nodeCount;)
            {
                optionSchemeCollection.FormatWindow(rangeStart, rangeEnd);

                rangeStart = rangeEnd;
                rangeEnd = optionSchemeCollection.TestComponent(rangeStart, enumeratorReverse);
            }
        }

        /// <summary>
        /// Compares the model's current nextReason with a reference token from
        /// AssemblyAttribute.ViewFunction. When the test below holds, it calls CloneBookmark and
        /// replaces nextReason with AssemblyAttribute.ExitStub of its old value.
        /// </summary>
        internal static void CheckPath(DomainType optionSchemeCollection)
        {
            TeltanexToken clientLayoutSettingIdentifier = optionSchemeCollection.QuoteAssembly.nextReason;
            TeltanexToken referenceLayout = AssemblyAttribute.ViewFunction(optionSchemeCollection.QuoteAssembly.GeneratePane);

            // Applies only when the reference is activeLock and the current token is nextReason.
            // The scan sets the reference to nextReason when an entry has type 13 or passes
            // ConnectToolbox. This does not happen if an entry accepted by
            // AspectSet.IncreaseReference is found, which also ends the scan.
            if (referenceLayout == TeltanexToken.activeLock)
            {
                if (clientLayoutSettingIdentifier == TeltanexToken.nextReason)
                {
                    bool areIconsDisabled = false;
                    bool areIconsDeactivated = false;
                    bool areParentIconsDeactivated = false;

                    PackageManager[] properties = optionSchemeCollection.ChangeAddin;

                    for (int i = 0, ie = optionSchemeCollection.BatchBuildAction; i < ie; i++)
                    {
                        int type = properties[i].UpdateAddin();

                        if (type == 13)
                        {
                            areIconsDisabled = true;
                        }
                        else if (AspectSet.IncreaseReference(type))
                        {
                            areIconsDeactivated = true;
                            break;
                        }
                        else if (AssemblyAttribute.ConnectToolbox(properties[i].UpdateBitmap))
                        {
                            areParentIconsDeactivated = true;
                        }
                    }

                    // Setting the reference equal to the current token makes the first clause
                    // below false, so only the TestProcess clause can trigger afterwards. For
                    // example, a scan that sees a type 13 entry and no entry accepted by
                    // AspectSet.IncreaseReference switches the reference.
                    if ((areIconsDisabled | areParentIconsDeactivated) && !areIconsDeactivated)
                    {
                        referenceLayout = TeltanexToken.nextReason;
                    }
                }
            }

            if (((AssemblyAttribute.DisconnectControl(clientLayoutSettingIdentifier)) && (clientLayoutSettingIdentifier != referenceLayout) && (referenceLayout != 0))
                || (AssemblyAttribute.TestProcess(clientLayoutSettingIdentifier) && clientLayoutSettingIdentifier != TeltanexToken.caption))
            {
                optionSchemeCollection.CloneBookmark(new PackageManager.StoreEventArgs(), optionSchemeCollection.AllocateResource == 1);
                optionSchemeCollection.QuoteAssembly.nextReason = AssemblyAttribute.ExitStub(optionSchemeCollection.QuoteAssembly.nextReason);
            }
        }

        /// <summary>
        /// Substitutes UpdateBitmap values in two independent passes keyed on the token cached in
        /// the GroupQueue, and both passes can run for the same token. A mapped value is kept only
        /// when it differs from the current one and the font's SortSymbol accepts it.
        /// </summary>
        internal static void GeneratePane(GroupQueue nspProperties)
        {
            DomainType optionSchemeCollection = nspProperties.FindFunction;
            int width = optionSchemeCollection.BatchBuildAction;
            PackageManager[] schemeProperties = optionSchemeCollection.ChangeAddin;

            if (nspProperties.ExtractOutline == TeltanexToken.activeLock || nspProperties.ExtractOutline == TeltanexToken.colorAvailable)
            {
                // In this pass, every entry that is not replaced has the helper's UpdateAddin bits
                // OR-ed into DisableEditor, including entries whose mapped value equals their own.
                int disabledMask = nspProperties.GeneratePane.UpdateAddin;

                for (int i = 0; i < width; i++)
                {
                    int layerNodeType = SelectionService.ProcessTeltanex(schemeProperties[i].UpdateBitmap);

                    if (layerNodeType != schemeProperties[i].UpdateBitmap)
                    {
                        if (nspProperties.RemoveFunction.SortSymbol(layerNodeType))
                        {
                            schemeProperties[i].UpdateBitmap = layerNodeType;
                            continue;
                        }
                    }
                    schemeProperties[i].DisableEditor |= disabledMask;
                }
            }

            if (AssemblyAttribute.TestProcess(nspProperties.ExtractOutline))
            {
                // The second pass runs only while the helper's ChangeToolbox is false. It maps
                // through AssemblyAttribute.ProcessTeltanex and leaves DisableEditor untouched on
                // every entry.
                if (nspProperties.GeneratePane.ChangeToolbox == false)
                {
                    for (int i = 0; i < width; i++)
                    {
                        int layerNodeType = AssemblyAttribute.ProcessTeltanex(schemeProperties[i].UpdateBitmap);

                        if (layerNodeType != schemeProperties[i].UpdateBitmap)
                        {
                            if (nspProperties.RemoveFunction.SortSymbol(layerNodeType))
                            {
                                schemeProperties[i].UpdateBitmap = layerNodeType;
                                continue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when urlHandle bit 1 is set and the helper's AllocateResource is true. Each
        /// entry whose UpdateBitmap is 8260 is grown into a run over the neighbouring entries of
        /// type 13 on both sides.
        /// </summary>
        internal static void RemoveFunction(GroupQueue nspProperties)
        {
            if ((nspProperties.FindFunction.urlHandle & 1) == 0 || nspProperties.GeneratePane.AllocateResource == false)
            {
                return;
            }
            DomainType optionSchemeCollection = nspProperties.FindFunction;
            int l = 0;
            int r = 0;

            // l is OR-ed into the entries left of the center and r into those right of it. The two
            // masks swap when nextReason is nextReason or caption, and both include the helper's
            // LoadImage bits.
            if (optionSchemeCollection.QuoteAssembly.nextReason == TeltanexToken.nextReason || optionSchemeCollection.QuoteAssembly.nextReason == TeltanexToken.caption)
            {
                l = nspProperties.GeneratePane.OpenPackage | nspProperties.GeneratePane.LoadImage;
                r = nspProperties.GeneratePane.LoadImage | nspProperties.GeneratePane.IncreaseReference;

            }
            else
            {
                l = nspProperties.GeneratePane.LoadImage | nspProperties.GeneratePane.IncreaseReference;
                r = nspProperties.GeneratePane.OpenPackage | nspProperties.GeneratePane.LoadImage;
            }

            int lineCount = optionSchemeCollection.BatchBuildAction;
            PackageManager[] lineProperties = optionSchemeCollection.ChangeAddin;

            for (int li = 0; li < lineCount; li++)
            {
                if (lineProperties[li].UpdateBitmap == 8260)
                {
                    int index = li;
                    int indexRight = li + 1;

                    while (index != 0 && lineProperties[index - 1].UpdateAddin() == 13)
                    {
                        index--;
                    }

                    while ((indexRight < lineCount) && lineProperties[indexRight].UpdateAddin() == 13)
                    {
                        indexRight++;
                    }

                    // The run is formed only with type 13 neighbours on both sides. Otherwise,
                    // JoinPath is called on the pair (li, li + 1) once for each missing side, so
                    // twice when both sides are missing.
                    if (index == li || indexRight == li + 1)
                    {
                        if (index == li)
                        {
                            optionSchemeCollection.JoinPath(index, index + 1);
                        }

                        if (indexRight == li + 1)
                        {
                            optionSchemeCollection.JoinPath(indexRight - 1, indexRight);
                        }
                    }
                    else
                    {
                        // Example: types 13, 13, center, 13, with the center at 2, give index 0
                        // and indexRight 4. FormatWindow covers [0,4); entries 0 and 1 get l,
                        // entry 2 gets LoadImage and entry 3 gets r.
                        optionSchemeCollection.FormatWindow(index, indexRight);

                        for (int i = index; i < li; i++)
                        {
                            lineProperties[i].DisableEditor |= l;
                        }

                        lineProperties[li].DisableEditor |= nspProperties.GeneratePane.LoadImage;

                        for (int i = li + 1; i < indexRight; i++)
                        {
                            lineProperties[i].DisableEditor |= r;
                        }

                        li = indexRight - 1; // will be incremented during loop processing
                    }
                }
            }
        }

        /// <summary>
        /// Applies RemoveFunction first, then calls FreeNode on the helper's BatchBuildAction
        /// object when its DeleteDialog is true.
        /// </summary>
        internal static void FindFunction(GroupQueue nspProperties)
        {
            DockingPaneCollection parentLayout = nspProperties.GeneratePane.OrderConnection;
            DomainType optionSchemeCollection = nspProperties.FindFunction;

            RemoveFunction(nspProperties);

            if (nspProperties.GeneratePane.BatchBuildAction.DeleteDialog)
            {
                nspProperties.GeneratePane.BatchBuildAction.FreeNode(nspProperties.GeneratePane, optionSchemeCollection, nspProperties.RemoveFunction);
            }
        }

        /// <summary>
        /// Resets every entry's UpdateBitmap to its LoadImage and sets the model's ChangeToolbox to
        /// PackageEditor.activeLock.
        /// </summary>
        internal static void ExtractOutline(DomainType optionSchemeCollection)
        {
            int width = optionSchemeCollection.BatchBuildAction;
            PackageManager[] schemeProperties = optionSchemeCollection.ChangeAddin;

            for (int i = 0; i < width; i++)
            {
                schemeProperties[i].UpdateBitmap = schemeProperties[i].LoadImage;
            }

            optionSchemeCollection.ChangeToolbox = PackageEditor.activeLock;
        }

        /// <summary>
        /// Runs, in this order, the substitution passes, ActivatorType.ExtractOutline, the
        /// RemoveFunction path and, when the helper's ReplaceResource holds,
        /// EmulatorProvider.GenerateActivity. ExtractOutline runs last, so every entry leaves with
        /// UpdateBitmap equal to its LoadImage, whatever the earlier steps wrote there.
        /// </summary>
        internal static void ConnectToolbox(GroupQueue nspProperties)
        {
            DomainType optionSchemeCollection = nspProperties.FindFunction;

            GeneratePane(nspProperties);

            ActivatorType.ExtractOutline(nspProperties.GeneratePane, optionSchemeCollection, nspProperties.RemoveFunction);
            FindFunction(nspProperties);

            if (nspProperties.GeneratePane.ReplaceResource)
            {
                EmulatorProvider.GenerateActivity(nspProperties.GeneratePane, nspProperties.RemoveFunction, optionSchemeCollection);
            }

            ExtractOutline(optionSchemeCollection);
        }

        /// <summary>
        /// DisposeAddin becomes 8 only for type 12 entries whose RebuildDomain is false; every
        /// other entry gets 2.
        /// </summary>
        internal static void DisconnectControl(DomainType optionSchemeCollection)
        {
            int width = optionSchemeCollection.BatchBuildAction;
            PackageManager[] schemeProperties = optionSchemeCollection.ChangeAddin;

            for (int i = 0; i < width; i++)
            {
                int type2 = schemeProperties[i].UpdateAddin() != 12 || schemeProperties[i].RebuildDomain() ? 2 : 8;
                schemeProperties[i].DisposeAddin = (short)type2;
            }
        }

        /// <summary>
        /// Calls ResolveSelection before DisconnectIcon, and calls FormatEditor last only when
        /// nextReason is activeLock or colorAvailable.
        /// </summary>
        internal static void ViewFunction(GroupQueue nspProperties)
        {
            nspProperties.FindFunction.CleanActivator();

            ResolveSelection(nspProperties);
            DisconnectIcon(nspProperties);

            if (nspProperties.FindFunction.QuoteAssembly.nextReason == TeltanexToken.activeLock || nspProperties.FindFunction.QuoteAssembly.nextReason == TeltanexToken.colorAvailable)
            {
                nspProperties.FindFunction.FormatEditor();
            }
        }

        /// <summary>
        /// Runs only when urlHandle bit 0x20 is set. Within each TestComponent span, the low three
        /// DisableEditor bits of all entries are OR-ed together. The result is then written back to
        /// every entry of the span, clearing any higher bits.
        /// </summary>
        internal static void UpdateBitmap(DomainType optionSchemeCollection)
        {
            if ((optionSchemeCollection.urlHandle & 0x20) == 0)
            {
                return;
            }

            // grayProxiesHidden is true when fontMap bit 0x80 is set, and unlockedProxiesHidden is
            // true when bit 0x40 is clear.
            bool grayProxiesHidden = (optionSchemeCollection.fontMap & 0x80) != 0;
            bool unlockedProxiesHidden = (optionSchemeCollection.fontMap & 0x40) == 0;

            PackageManager[] schemeProperties = optionSchemeCollection.ChangeAddin;

            PackageManager.ActionTable enumeratorCategory = new PackageManager.ActionTable();
            int count = optionSchemeCollection.BatchBuildAction;
            int start = 0;
            int end = count != 0 ? optionSchemeCollection.TestComponent(0, enumeratorCategory) : 0;

            for (; start < count;)
            {
                int k = 0;

                for (int j = start; j < end; j++)
                {
                    k |= schemeProperties[j].DisableEditor & 0x0007;
                }

                // Example with both flags on: a span OR of 0x5 drops 0x4 and gives 0x1. A span OR
                // of 0x4 alone becomes 0x7, then 0x5 once bit 0x2 is cleared.
                if (grayProxiesHidden)
                {
                    if ((k & 0x1) != 0)
                    {
                        k &= ~0x4;
                    }

                    if ((k & 0x4) != 0)
                    {
                        k |= 0x3;
                    }
                }

                if (unlockedProxiesHidden)
                {
                    k &= ~0x2;
                }

                for (int j = start; j < end; j++)
                {
                    schemeProperties[j].DisableEditor = k;
                }

                start = end;
                end = optionSchemeCollection.TestComponent(start, enumeratorCategory);

            }
        }

        /// <summary>
        /// Subtracts ConnectToolbox from TestProcess and DisconnectControl from ExitStub; for
        /// example, TestProcess 500 with ConnectToolbox 20 becomes 480.
        /// </summary>
        internal static void PrintOutline(LineDictionary lineModelDictionary)
        {
            lineModelDictionary.TestProcess -= lineModelDictionary.ConnectToolbox;
            lineModelDictionary.ExitStub -= lineModelDictionary.DisconnectControl;
        }

        /// <summary>
        /// Zeroes the two fields that PrintOutline subtracts, leaving TestProcess and ExitStub as
        /// they are.
        /// </summary>
        internal static void DisableEditor(LineDictionary lineModelDictionary)
        {
            lineModelDictionary.ConnectToolbox = 0;
            lineModelDictionary.DisconnectControl = 0;
        }

        /// <summary>
        /// Acts on each entry whose AllocateResource is true. The LineDictionary at the same index
        /// is optionally reduced, then has ConnectToolbox and DisconnectControl zeroed. The
        /// subtraction has to come first, since after zeroing it would subtract nothing.
        /// </summary>
        internal static void PrintToolbar(DomainType optionSchemeCollection, bool areAllSubSchemesProcessed)
        {
            int lineCount = optionSchemeCollection.BatchBuildAction;
            PackageManager[] lineProperties = optionSchemeCollection.ChangeAddin;

            for (int li = 0; li < lineCount; li++)
            {
                if (lineProperties[li].AllocateResource())
                {
                    if (areAllSubSchemesProcessed)
                    {
                        PrintOutline(optionSchemeCollection.OpenPackage[li]);
                    }

                    DisableEditor(optionSchemeCollection.OpenPackage[li]);
                }
            }
        }

        /// <summary>
        /// Runs only with urlHandle bit 0x2 set and fontMap bits 0x4 and 0x8 both clear. It then
        /// zeroes all four LineDictionary fields for each entry whose RebuildDomain is true.
        /// </summary>
        internal static void DisposeAddin(DomainType optionSchemeCollection)
        {
            if ((optionSchemeCollection.urlHandle & 0x2) == 0 || (optionSchemeCollection.fontMap & 0x4) != 0 || (optionSchemeCollection.fontMap & 0x8) != 0)
            {
                return;
            }

            int width = optionSchemeCollection.BatchBuildAction;
            PackageManager[] schemeProperties = optionSchemeCollection.ChangeAddin;
            LineDictionary[] areaProperties = optionSchemeCollection.OpenPackage;

            for (int i = 0; i < width; i++)
            {
                if (schemeProperties[i].RebuildDomain())
                {
                    areaProperties[i].ConnectToolbox = 0;
                    areaProperties[i].DisconnectControl = 0;
                    areaProperties[i].TestProcess = 0;
                    areaProperties[i].ExitStub = 0;
                }
            }
        }

        /// <summary>
        /// Copies every UpdateBitmap into a new array and hands it to the font. Afterwards, it
        /// stores the array's contents in the LineDictionary at the same index, so whatever the
        /// font wrote into the array is what lands in the fields.
        /// </summary>
        internal static void ResolveSelection(GroupQueue nspProperties)
        {
            TeltanexToken clientLayoutSettingIdentifierOther = nspProperties.FindFunction.QuoteAssembly.nextReason;
            int width = nspProperties.FindFunction.BatchBuildAction;
            PackageManager[] schemeProperties = nspProperties.FindFunction.ChangeAddin;
            LineDictionary[] areaProperties = nspProperties.FindFunction.OpenPackage;
            int[] rangeStartIndexes = new int[width];

            // For nextReason and activeLock, the results fill both ExtractOutline and
            // ConnectToolbox. TestProcess and ExitStub pass by ref through ReplaceResource only
            // when the font's ReplaceServer holds.
            if (clientLayoutSettingIdentifierOther == TeltanexToken.nextReason || clientLayoutSettingIdentifierOther == TeltanexToken.activeLock)
            {
                for (int i = 0; i < width; i++)
                {
                    rangeStartIndexes[i] = schemeProperties[i].UpdateBitmap;
                }

                nspProperties.RemoveFunction.AllocateResource(rangeStartIndexes);

                for (int i = 0; i < width; i++)
                {
                    areaProperties[i].ExtractOutline = rangeStartIndexes[i];
                    areaProperties[i].ConnectToolbox = rangeStartIndexes[i];
                }

                if (nspProperties.RemoveFunction.ReplaceServer)
                {
                    for (int i = 0; i < width; i++)
                    {
                        int left = areaProperties[i].TestProcess;
                        int right = areaProperties[i].ExitStub;

                        nspProperties.RemoveFunction.ReplaceResource(schemeProperties[i].UpdateBitmap, ref left, ref right);

                        areaProperties[i].TestProcess = left;
                        areaProperties[i].ExitStub = right;
                    }
                }
            }
            else
            {
                // Other tokens use CloneDeployment and store the results only in
                // DisconnectControl. They always pass TestProcess and ExitStub through the font's
                // ClearDisk.
                for (int i = 0; i < width; i++)
                {
                    rangeStartIndexes[i] = schemeProperties[i].UpdateBitmap;
                }

                nspProperties.RemoveFunction.CloneDeployment(rangeStartIndexes);

                for (int i = 0; i < width; i++)
                {
                    areaProperties[i].DisconnectControl = rangeStartIndexes[i];
                }

                for (int i = 0; i < width; i++)
                {
                    int left = areaProperties[i].TestProcess;
                    int right = areaProperties[i].ExitStub;

                    nspProperties.RemoveFunction.ClearDisk(schemeProperties[i].UpdateBitmap, ref left, ref right);

                    areaProperties[i].TestProcess = left;
                    areaProperties[i].ExitStub = right;
                }
            }

            // urlHandle bit 0x4 adds the EmulatorProvider.HideConnection step after either branch.
            if ((nspProperties.FindFunction.urlHandle & 0x4) != 0)
            {
                EmulatorProvider.HideConnection(nspProperties.GeneratePane, nspProperties.RemoveFunction, nspProperties.FindFunction);
            }
        }

        /// <summary>
        /// Runs only with urlHandle bit 0x2 set and fontMap bit 0x4 clear. The value comes from the
        /// model's SaveXmlFile or, when that is 0, from the font's AddCondition for character 32,
        /// with -1 treated as 0.
        /// </summary>
        internal static void ListMethod(DomainType optionSchemeCollection, MivaFen.Graphics.Fonts.Otf.OtfFont windowsFontOtf)
        {
            int width;
            PackageManager[] schemeProperties;
            int spaceCategoryCount;

            if ((optionSchemeCollection.urlHandle & 0x2) == 0 || (optionSchemeCollection.fontMap & 0x4) != 0)
            {
                return;
            }

            width = optionSchemeCollection.BatchBuildAction;
            schemeProperties = optionSchemeCollection.ChangeAddin;
            spaceCategoryCount = optionSchemeCollection.SaveXmlFile;

            if (spaceCategoryCount == 0)
            {
                spaceCategoryCount = windowsFontOtf.AddCondition((char)32, null);

                if (spaceCategoryCount == -1) // char doesn't exist
                {
                    spaceCategoryCount = 0;
                }
            }

            // Entries whose RebuildDomain is true take the value as UpdateBitmap only when fontMap
            // bit 0x8 is clear and the value is nonzero. In every other case, ToggleCondition runs
            // with a new Bookmark instead.
            if ((optionSchemeCollection.fontMap & 0x8) == 0 && spaceCategoryCount != 0)
            {
                for (int i = 0; i < width; i++)
                {
                    if (schemeProperties[i].RebuildDomain())
                    {
                        schemeProperties[i].UpdateBitmap = spaceCategoryCount;
                    }
                }

                return;
            }

            optionSchemeCollection.ToggleCondition(new PackageManager.Bookmark());
        }
    }
}
