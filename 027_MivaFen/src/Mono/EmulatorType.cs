/*
 * Static lookups over the GSUB or GPOS data of an OtfFont. Most methods take DisableTemplate when
 * the tag argument equals the GSUB tag and DisposeDirectory otherwise, then search its
 * DeployDockingPane or ReplaceToolbox arrays. The outputs can feed one another: an index from
 * JoinServer is the component index that OrderDeployment, QuoteFunction, ReplaceSymbol and
 * DisposeEmulator take, and a ReplaceToolbox index can be passed to ChangeRegistry for its
 * ProcessDisk array. Failed searches report invalidIndex through the out value rather than
 * throwing. Other methods reset or accumulate fields of ViewAttribute and DriveLoader arrays held
 * by a TeltanexEventArgs, and CopyClient runs an ActivatorInvoker pass over the font's CleanSymbol
 * rules.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Mono
{
    /// <summary>
    /// Provides various interactions with OTF font.
    /// </summary>
    class EmulatorType
    {
        /// <summary>
        /// All three sentinels equal 0xFFFF. invalidIndex aliases generatorToken and is the value
        /// the searches report on failure.
        /// </summary>
        internal const uint generatorToken = 0xFFFF;
        internal const uint userDataSet = 0xFFFF;
        internal const uint activeKeywords = 0xFFFF;

        private const uint invalidIndex = generatorToken;
        /// <summary>
        /// Comparing against this tag chooses DisableTemplate. In most methods any other tag,
        /// gposTag included, chooses DisposeDirectory.
        /// </summary>
        private const uint gsubTag = 0x47535542;
        private const uint gposTag = 0x47504F53;

        /// <summary>
        /// Shared empty array that ChangeRegistry returns for an out-of-range index, so callers get
        /// an empty array rather than null.
        /// </summary>
        internal static ushort[] reasonList = new ushort[0];

        /// <summary>
        /// Searches DisconnectComponent for a CopyMemory equal to one of the first reasonList
        /// wanted tags. The tags are tried in order, so earlier tags win: with wanted {A, B} and
        /// entries [B, A], the result is index 1 for A. Only such a hit returns true, while the
        /// fallbacks below still set an index but return false.
        /// </summary>
        internal static bool JoinServer(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, uint[] activeKeywords, uint reasonList, out uint categoryPosition, out uint reasonCache)
        {
            TextFileSite textDesigner = (userDataSet == gsubTag ? generatorToken.DisableTemplate.DeployDockingPane : generatorToken.DisposeDirectory.DeployDockingPane);
            for(uint textLayout = 0; textLayout < reasonList; textLayout++)
            {
                for(uint mapLANG = 0; mapLANG < textDesigner.DisconnectComponent.Length; mapLANG++)
                {
                    if((uint)textDesigner.DisconnectComponent[mapLANG].CopyMemory == activeKeywords[textLayout])
                    {
                        categoryPosition = mapLANG;
                        reasonCache = activeKeywords[textLayout];
                        return true;
                    }
                }
            }
            // The fallbacks are tried in order: ConnectionDesigner.logPosition, then 0x64666C74,
            // then ConnectionDesigner.keywordsInstance. Each one reports its own fixed value in
            // reasonCache.
            for(uint mapLANG = 0; mapLANG < textDesigner.DisconnectComponent.Length; mapLANG++)
            {
                if(textDesigner.DisconnectComponent[mapLANG].CopyMemory == ConnectionDesigner.logPosition)
                {
                    categoryPosition = mapLANG;
                    reasonCache = 0x44464C54;
                    return false;
                }
            }
            for(uint mapLANG = 0; mapLANG < textDesigner.DisconnectComponent.Length; mapLANG++)
            {
                ConnectionDesigner component = textDesigner.DisconnectComponent[mapLANG].CopyMemory;
                if(component == (ConnectionDesigner)0x64666C74)
                {
                    categoryPosition = mapLANG;
                    reasonCache = 0x64666C74;
                    return false;
                }
            }
            for(uint mapLANG = 0; mapLANG < textDesigner.DisconnectComponent.Length; mapLANG++)
            {
                if(textDesigner.DisconnectComponent[mapLANG].CopyMemory == ConnectionDesigner.keywordsInstance)
                {
                    categoryPosition = mapLANG;
                    reasonCache = 0x6C61746E;
                    return false;
                }
            }
            // When no entry matches at all, both outs become invalidIndex.
            categoryPosition = invalidIndex;
            reasonCache = invalidIndex;
            return false;
        }

        /// <summary>
        /// Searches one level down. Within component activeKeywords it looks for a ConnectGroup
        /// QuoteDrive equal to one of the first categoryPosition wanted values, earlier values
        /// winning, then falls back to 0x64666C74. An activeKeywords of invalidIndex skips the
        /// search, and any other value must be a valid DisconnectComponent index.
        /// </summary>
        internal static bool OrderDeployment(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, uint activeKeywords, uint[] reasonList, uint categoryPosition, out uint reasonCache)
        {
            if(activeKeywords != invalidIndex)
            {
                TextFileSite textDesigner = (userDataSet == gsubTag ? generatorToken.DisableTemplate.DeployDockingPane : generatorToken.DisposeDirectory.DeployDockingPane);

                for(uint textLayout = 0; textLayout < categoryPosition; textLayout++)
                {
                    // The scan is bounded by PrintSelection, not by ConnectGroup.Length.
                    for(uint mapLANG = 0; mapLANG < textDesigner.DisconnectComponent[activeKeywords].AddStub.PrintSelection; mapLANG++)
                    {
                        if((uint)textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup[mapLANG].QuoteDrive == reasonList[textLayout])
                        {
                            reasonCache = mapLANG;
                            return true;
                        }
                    }
                }
                for(uint mapLANG = 0; mapLANG < textDesigner.DisconnectComponent[activeKeywords].AddStub.PrintSelection; mapLANG++)
                {
                    if(textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup[mapLANG].QuoteDrive == (DiskSerializer)0x64666C74)
                    {
                        reasonCache = mapLANG;
                        return false;
                    }
                }
            }
            reasonCache = invalidIndex;
            return false;
        }

        /// <summary>
        /// Finds, within the chosen language system, the ReplaceToolbox index whose EnableStream
        /// equals categoryPosition. The table is chosen by an explicit GSUB test and then a GPOS
        /// test.
        /// </summary>
        internal static bool QuoteFunction(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, uint activeKeywords, uint reasonList, uint categoryPosition, out uint reasonCache)
        {
            TextFileSite textDesigner = null;
            MenuDictionary menuLookup = null;
            if(userDataSet == gsubTag)
            {
                textDesigner = generatorToken.DisableTemplate.DeployDockingPane;
                menuLookup = generatorToken.DisableTemplate.ReplaceToolbox;
            }
            else if(userDataSet == gposTag)
            {
                textDesigner = generatorToken.DisposeDirectory.DeployDockingPane;
                menuLookup = generatorToken.DisposeDirectory.ReplaceToolbox;
            }
            // reasonList selects a ConnectGroup entry. When it is out of range, uint.MaxValue
            // included, the method still proceeds if FormatNode exists and uses that instead. For
            // example, with 3 ConnectGroup entries, a reasonList of 5 takes FormatNode.
            if(activeKeywords != uint.MaxValue && activeKeywords >= 0 && activeKeywords < textDesigner.DisconnectComponent.Length && (reasonList != uint.MaxValue && reasonList >= 0 && reasonList < textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup.Length || textDesigner.DisconnectComponent[activeKeywords].AddStub.FormatNode != null))
            {
                FileCollection languageSystem = textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup.Length <= reasonList ? textDesigner.DisconnectComponent[activeKeywords].AddStub.FormatNode : textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup[reasonList].RemoveProject;
                if(languageSystem.CloneIcon != null)
                {
                    int length = languageSystem.CloneIcon.Length;
                    // Features are tested in CloneIcon order, so the first listed feature with a
                    // matching EnableStream wins.
                    for(uint mapLANG = 0; mapLANG < length; mapLANG++)
                    {
                        int featureIndex = languageSystem.CloneIcon[mapLANG];
                        if(categoryPosition == (uint)menuLookup.JoinCommand[featureIndex].EnableStream)
                        {
                            reasonCache = (uint)featureIndex;
                            return true;
                        }
                    }
                }
            }
            reasonCache = invalidIndex;
            return false;
        }

        /// <summary>
        /// Linear search of ReplaceToolbox for the first entry whose EnableStream equals
        /// activeKeywords. It returns true with that index, or false with invalidIndex.
        /// </summary>
        internal static bool GenerateGroup(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, uint activeKeywords, out uint reasonList)
        {
            MenuDictionary menuLookup = (userDataSet == gsubTag ? generatorToken.DisableTemplate.ReplaceToolbox : generatorToken.DisposeDirectory.ReplaceToolbox);
            for(int length = menuLookup.JoinCommand.Length, i = 0; i < length; i++)
            {
                if(activeKeywords == (uint)menuLookup.JoinCommand[i].EnableStream)
                {
                    reasonList = (uint)i;
                    return true;
                }
            }
            reasonList = invalidIndex;
            return false;
        }

        internal static uint ExitAssembly(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet)
        {
            ToolbarDictionary featureList = (userDataSet == gsubTag ? generatorToken.DisableTemplate.CopyMenu : generatorToken.DisposeDirectory.CopyMenu);
            return featureList.ConnectStore;
        }

        /// <summary>
        /// Returns the ProcessDisk array of ReplaceToolbox entry activeKeywords. It returns the
        /// shared empty array when the index is not below the entry count, for example invalidIndex
        /// against a short list.
        /// </summary>
        internal static ushort[] ChangeRegistry(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, uint activeKeywords, uint reasonList)
        {
            MenuDictionary menuLookup = (userDataSet == gsubTag ? generatorToken.DisableTemplate.ReplaceToolbox : generatorToken.DisposeDirectory.ReplaceToolbox);
            if(activeKeywords < menuLookup.JoinCommand.Length)
            {
                ushort[] lookupIndices = menuLookup.JoinCommand[activeKeywords].AddOutline.ProcessDisk;
                return lookupIndices;
            }
            return EmulatorType.reasonList;
        }

        internal static bool FormatControl(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, int[] activeKeywords, ref uint reasonList, out uint categoryPosition)
        {
            categoryPosition = invalidIndex;
            return false;
        }

        /// <summary>
        /// Reads SelectConnection from the language system chosen by activeKeywords and reasonList,
        /// and looks up that feature's EnableStream. Unlike QuoteFunction there is no FormatNode
        /// fallback, so both indices must be in range. It returns true only when SelectConnection
        /// is not invalidIndex, and reasonCache is 0 in every other case.
        /// </summary>
        internal static bool ReplaceSymbol(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, uint activeKeywords, uint reasonList, out uint categoryPosition, out uint reasonCache)
        {
            MenuDictionary menuLookup = (userDataSet == gsubTag ? generatorToken.DisableTemplate.ReplaceToolbox : generatorToken.DisposeDirectory.ReplaceToolbox);
            TextFileSite textDesigner = (userDataSet == gsubTag ? generatorToken.DisableTemplate.DeployDockingPane : generatorToken.DisposeDirectory.DeployDockingPane);
            FileCollection languageSystem = null;
            if(activeKeywords != invalidIndex && activeKeywords >= 0 && activeKeywords < textDesigner.DisconnectComponent.Length && reasonList != invalidIndex && reasonList >= 0 && reasonList < textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup.Length)
            {
                languageSystem = textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup[reasonList].RemoveProject;
            }
            if(languageSystem != null)
            {
                categoryPosition = languageSystem.SelectConnection;
                // invalidIndex in SelectConnection means there is none, so the tag stays 0 instead
                // of indexing ReplaceToolbox with 0xFFFF.
                reasonCache = categoryPosition == invalidIndex ? 0 : (uint)menuLookup.JoinCommand[languageSystem.SelectConnection].EnableStream;
            }
            else
            {
                categoryPosition = invalidIndex;
                reasonCache = 0;
            }
            return categoryPosition != invalidIndex;
        }

        /// <summary>
        /// Fills the dictionary with EnableStream tag to feature index for each feature of the
        /// chosen language system, using the same FormatNode fallback as QuoteFunction. Existing
        /// keys are overwritten, and nothing is added when the indices select no language system.
        /// </summary>
        internal static void DisposeEmulator(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, uint userDataSet, uint activeKeywords, uint reasonList, Dictionary<int, int> categoryPosition)
        {
            MenuDictionary menuLookup = (userDataSet == gsubTag ? generatorToken.DisableTemplate.ReplaceToolbox : generatorToken.DisposeDirectory.ReplaceToolbox);
            TextFileSite textDesigner = (userDataSet == gsubTag ? generatorToken.DisableTemplate.DeployDockingPane : generatorToken.DisposeDirectory.DeployDockingPane);
            FileCollection languageSystem = null;
            if(activeKeywords != invalidIndex && activeKeywords >= 0 && activeKeywords < textDesigner.DisconnectComponent.Length && (reasonList != invalidIndex && reasonList >= 0 && reasonList < textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup.Length || textDesigner.DisconnectComponent[activeKeywords].AddStub.FormatNode != null))
            {
                languageSystem = textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup.Length <= reasonList ? textDesigner.DisconnectComponent[activeKeywords].AddStub.FormatNode : textDesigner.DisconnectComponent[activeKeywords].AddStub.ConnectGroup[reasonList].RemoveProject;
            }
            if(languageSystem != null)
            {
                // Walks CloneIcon backwards so that, when two features share a tag, the one listed
                // first is written last and kept. For example, indices [3, 7] both tagged T leave
                // T mapped to 3.
                for(int mapLANG = languageSystem.CloneIcon.Length - 1; mapLANG >= 0; mapLANG--)
                {
                    int featureIndex = languageSystem.CloneIcon[mapLANG];
                    DialogContext featureRecord = menuLookup.JoinCommand[featureIndex];
                    categoryPosition[(int)featureRecord.EnableStream] = featureIndex;
                }
            }
        }

        /// <summary>
        /// Uses the GSUB data only. An index at or beyond CopyMenu.ConnectStore returns false, and
        /// otherwise the arguments are bundled into a ConditionEditor and passed to the
        /// DeploymentContext entry for that index.
        /// </summary>
        internal static bool CheckIcon(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, int userDataSet, int[] activeKeywords, int reasonList, int categoryPosition, bool reasonCache)
        {
            DatabaseToken otf = generatorToken.DisableTemplate;
            if(userDataSet >= otf.CopyMenu.ConnectStore)
                return false;
            ConditionEditor data = new ConditionEditor(generatorToken, activeKeywords, reasonList, categoryPosition, reasonCache);
            return (new DeploymentContext(otf).JoinServer(userDataSet).JoinServer(data));
        }

        internal static void PublishOutline(TeltanexEventArgs generatorToken)
        {
            // The flag passed to CloneStub is true only when DisposeControl equals 1.
            generatorToken.CloneStub(new DriveLoader.ProjectEventArgs(), generatorToken.DisposeControl == 1);
        }

        /// <summary>
        /// For each of the first DisposeDirectory DriveLoader entries, sets PrintIcon to
        /// BuildPackage.DisconnectAspect of its ListSolution and zeroes CopyClient.
        /// </summary>
        internal static void ReplaceSelection(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, TeltanexEventArgs userDataSet)
        {
            ReferenceQueue cmap = generatorToken.BuildPackage;
            int length = userDataSet.DisposeDirectory;
            DriveLoader[] itemList = userDataSet.DisableTemplate;
            for(int i = 0; i < length; i++)
            {
                itemList[i].PrintIcon = cmap.DisconnectAspect(itemList[i].ListSolution);
                itemList[i].CopyClient = 0;
            }
        }

        internal static void ListSolution(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, TeltanexEventArgs userDataSet)
        {
            ReplaceSelection(generatorToken, userDataSet);
        }

        internal static void BatchBuildStub(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, TeltanexEventArgs userDataSet)
        {
            // Zeroes DisposeEmulator and CheckIcon on the first DisposeDirectory ViewAttribute
            // entries, clearing the values that ActivatorInvoker writes for LoadOptions rules.
            for(int length = userDataSet.DisposeDirectory, i = 0; i < length; i++)
            {
                userDataSet.OpenIcon[i].DisposeEmulator = 0;
                userDataSet.OpenIcon[i].CheckIcon = 0;
            }
        }

        internal static void PublishAction(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, TeltanexEventArgs userDataSet)
        {
        }

        /// <summary>
        /// Calls RemoveResource first unless JoinDeployment is set. If lockID has the
        /// Template.reasonList bit (8), it folds every entry through PrintIcon with a depth limit
        /// of 64. When the font's ListConnection is nonzero, each nonzero ReplaceSymbol is scaled
        /// by ProcessMenuItem, rounded, and added to FormatControl; for example, 0.5 × 300 adds
        /// 150.
        /// </summary>
        internal static void NavigateActivity(MivaFen.Graphics.Fonts.Otf.OtfFont generatorToken, TeltanexEventArgs userDataSet)
        {
            int length = userDataSet.DisposeDirectory;
            if(!userDataSet.JoinDeployment)
                userDataSet.RemoveResource();
            ViewAttribute[] itemList = userDataSet.OpenIcon;
            TextFile tag = userDataSet.ListConnection.userDataSet;
            if((userDataSet.lockID & Template.reasonList) != 0)
            {
                for(int i = 0; i < length; i++)
                {
                    PrintIcon(itemList, length, i, tag, 64);
                }
            }
            if(generatorToken.ListConnection != 0)
            {
                for(int i = 0; i < length; i++)
                {
                    if(itemList[i].ReplaceSymbol != 0)
                    {
                        itemList[i].FormatControl += (int)Math.Round(generatorToken.ProcessMenuItem * itemList[i].ReplaceSymbol);
                    }
                }
            }
        }

        /// <summary>
        /// Folds into entry activeKeywords the values of the entry DisposeEmulator positions away,
        /// resolving that target first so offsets accumulate along a chain. For example, with 5
        /// entries, entry 2 with offset -1 gives end 1, so entry 1 is resolved and then added to
        /// entry 2.
        /// </summary>
        internal static void PrintIcon(ViewAttribute[] generatorToken, int userDataSet, int activeKeywords, TextFile reasonList, int categoryPosition)
        {
            int increment = generatorToken[activeKeywords].DisposeEmulator;
            int lockType = generatorToken[activeKeywords].CheckIcon;
            if(increment == 0)
                return; // already done
            // Clearing the offset before recursing means each entry is folded at most once, and a
            // chain that loops back stops. categoryPosition separately caps the depth.
            generatorToken[activeKeywords].DisposeEmulator = 0;
            int end = activeKeywords + increment;
            // A target past the array end is dropped, and since the offset is already cleared the
            // entry is not retried.
            if(end >= userDataSet)
                return;
            if(categoryPosition == 0)
                return;
            PrintIcon(generatorToken, userDataSet, end, reasonList, categoryPosition - 1);
            // With the Template.userDataSet bit (2) in CheckIcon, only one field is added:
            // ReplaceSymbol when ImageEditor.FormatControl of the text file is true, otherwise
            // FormatControl.
            if((lockType & Template.userDataSet) != 0)
            {
                if(ImageEditor.FormatControl(reasonList))
                    generatorToken[activeKeywords].ReplaceSymbol += generatorToken[end].ReplaceSymbol;
                else
                    generatorToken[activeKeywords].FormatControl += generatorToken[end].FormatControl;
            }
            else
            {
                generatorToken[activeKeywords].FormatControl += generatorToken[end].FormatControl;
                generatorToken[activeKeywords].ReplaceSymbol += generatorToken[end].ReplaceSymbol;
                // For TextFile.userDataSet or reasonList, entries end through activeKeywords-1 are
                // subtracted. Otherwise entries end+1 through activeKeywords are added. For
                // example, with activeKeywords 4 and end 2, entries 2 and 3 are subtracted, or
                // entries 3 and 4 are added. When end lies after activeKeywords, both loops are
                // empty.
                if(reasonList == TextFile.userDataSet || reasonList == TextFile.reasonList)
                {
                    for(int mapLANG = end; mapLANG < activeKeywords; mapLANG++)
                    {
                        generatorToken[activeKeywords].FormatControl -= generatorToken[mapLANG].ExitAssembly;
                        generatorToken[activeKeywords].ReplaceSymbol -= generatorToken[mapLANG].ChangeRegistry;
                    }
                }
                else
                {
                    for(int mapLANG = end + 1; mapLANG < activeKeywords + 1; mapLANG++)
                    {
                        generatorToken[activeKeywords].FormatControl += generatorToken[mapLANG].ExitAssembly;
                        generatorToken[activeKeywords].ReplaceSymbol += generatorToken[mapLANG].ChangeRegistry;
                    }
                }
            }
        }

        /// <summary>
        /// Builds an ActivatorInvoker over the font's CleanSymbol rule set and runs a single pass,
        /// and the invoker is not kept.
        /// </summary>
        internal static void CopyClient(EmulatorDictionary generatorToken, MivaFen.Graphics.Fonts.Otf.OtfFont userDataSet, TeltanexEventArgs activeKeywords)
        {
            NodeSet gpos = userDataSet.CleanSymbol;
            ActivatorInvoker glyphPositioningBuilder = new ActivatorInvoker(generatorToken, userDataSet, activeKeywords);
            glyphPositioningBuilder.JoinServer(gpos);
        }
    }
}
