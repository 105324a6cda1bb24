/*
 * Static helpers that prepare, read and save the parts of a PaneInvoker page. OrderPartition asks
 * hostingService for a part name from the page's position in its parent, sets up
 * content.FindPartition with that name and inspectorService's settings, and then stamps a marker
 * dictionary into PublishBookmark. NavigateXmlFile feeds the page's parts, kept under
 * ClearResource[pathPosition], through a DirectoryList and returns one of its ShowServer strings.
 * SaveLine rewrites those same parts, combining runs of one ChangeMemory state into a single part.
 * It then clears the marker entries that OrderPartition added.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The class content of page or form XObject of PDF document page.
    /// </summary>
    public class StoreDesigner
    {
        /// <summary>
        /// Every member shown is static, so instances can only be made inside the assembly.
        /// </summary>
        internal StoreDesigner()
        {
        }

        /// <summary>
        /// Mark all parts in the register as ready.
        /// </summary>
        /// <param name="content">Document content.</param>
        /// <param name="hostingService">Hosting service.</param>
        /// <param name="inspectorService">InspectorService.</param>
        public static void OrderPartition(ContextConverter content, MenuQueue hostingService, ResourceConverter inspectorService)
        {
            // Only content is checked here; the two services are checked in the page overload, so
            // with an empty NavigateAssembly a null service raises no error.
            if (content == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650918));
            }

            // Each entry of NavigateAssembly goes through the page overload; the loop start and
            // step come from SaveLine lookups.
            for (int i = PaneManagerContextEditor.SaveLine(2629061); i < content.NavigateAssembly.Count; i += PaneManagerContextEditor.SaveLine(2629065))
            {
                OrderPartition(content.NavigateAssembly[i], hostingService, inspectorService);
            }
        }

        /// <summary>
        /// Mark all parts in the register as ready.
        /// </summary>
        /// <param name="content">Page.</param>
        /// <param name="hostingService">HostingService.</param>
        /// <param name="inspectorService">InspectorService.</param>
        public static void OrderPartition(PaneInvoker content, MenuQueue hostingService, ResourceConverter inspectorService)
        {
            if (content == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650918));
            }

            if (hostingService == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650935));
            }

            if (inspectorService == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650974));
            }

            // sectionSelection holds the settings given to LoadCommand; its path entry is added
            // further down, once partName is known.
            AddinHelper sectionSelection = new AddinHelper();
            sectionSelection[SelectionLoader.categoryHandle] = SelectionLoader.firstSyncObject;
            sectionSelection[SelectionLoader.messageID] = SelectionLoader.optionsInstance;
            // info is read here and stored in the marker dictionary at the end of the method.
            string info = hostingService.DisposeMethod();
            // order keeps this SaveLine value when the page has no PublishProcess; otherwise it is
            // the page's position in that parent's NavigateAssembly, and hostingService turns it
            // into partName.
            int order = PaneManagerContextEditor.SaveLine(2629069);
            if (content.PublishProcess != null)
            {
                order = content.PublishProcess.NavigateAssembly.IndexOf(content);
            }

            string partName = hostingService.ReplaceComponent(order);

            // uriResolver and execution carry inspectorService's settings into FreeView; the
            // DockingPaneStack argument is left null.
            ResourceService uriResolver = new ResourceService(inspectorService.AttachDrive, (DockingPaneStack)null, inspectorService.ToggleDatabase);
            OptionsLoader execution = new OptionsLoader();
            execution.ReduceDialog = inspectorService.EditConfig.SaveLine;
            execution.CopyLine = inspectorService.EditConfig.RebuildAddin;
            execution.EditSymbol = inspectorService.RemoveProcess;
            execution.AttachNetwork = inspectorService.DisposeMethod;

            sectionSelection[SelectionLoader.pathPosition] = new BuilderResolver(partName);
            // The FindPartition calls run in this order: LoadCommand with the settings, then
            // FreeView with the same partName used in the path entry, then CheckAddin.
            content.FindPartition.LoadCommand(IconConverterContextEditor.NavigateXmlFile(98682), sectionSelection);
            content.FindPartition.FreeView(partName, uriResolver, execution);
            content.FindPartition.CheckAddin();

            // An existing AddinHelper under syncObjectHeader is reused, so its other entries are
            // kept; a missing value, or one of another type, is replaced with a new dictionary.
            AddinHelper noteInformation = content.PublishBookmark[SelectionLoader.syncObjectHeader] as AddinHelper;
            if (noteInformation == null)
            {
                noteInformation = new AddinHelper();
                content.PublishBookmark[SelectionLoader.syncObjectHeader] = noteInformation;
            }

            // Storing under a fixed key means a repeated call replaces the earlier chkDebugInfo
            // rather than adding a second one.
            AddinHelper chkDebugInfo = new AddinHelper();
            noteInformation[IconConverterContextEditor.NavigateXmlFile(651017)] = chkDebugInfo;

            chkDebugInfo[IconConverterContextEditor.NavigateXmlFile(651066)] = new BuilderResolver(AssistantEditor.ExitAssistant(DateTime.Now));
            // ReplaceComponent uses this same key and comparison text when SaveLine runs, and it
            // sets the matching entries to null.
            chkDebugInfo[IconConverterContextEditor.NavigateXmlFile(503413)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(498533));
            chkDebugInfo[IconConverterContextEditor.NavigateXmlFile(651093)] = new BuilderResolver(info);
        }

        /// <summary>
        /// Returns XML String of the Content Page.
        /// </summary>
        /// <param name="content">Page content.</param>
        /// <returns>The XML string.</returns>
        public static string NavigateXmlFile(PaneInvoker content)
        {
            // The empty string is returned when ClearResource holds no SolutionList under
            // pathPosition, or when ShowServer has too few entries.
            string result = string.Empty;

            // content is not null-checked in this method, so a null page throws
            // NullReferenceException on this line.
            SolutionList list = content.ClearResource[SelectionLoader.pathPosition] as SolutionList;

            if (list != null)
            {
                DirectoryList handler = new DirectoryList(content, null)
                {
                    SaveMenu = content.ClearResource
                };

                // Only items that are WindowType have their SaveMenu passed to the shared handler;
                // any other item is skipped.
                for (int i = PaneManagerContextEditor.SaveLine(2629073); i < list.OpenQueue; i += PaneManagerContextEditor.SaveLine(2629085))
                {
                    WindowType part = list[i] as WindowType;

                    if (part != null)
                    {
                        handler.AllocateBookmark(part.SaveMenu, PaneManagerContextEditor.SaveLine(2629077) != 0, PaneManagerContextEditor.SaveLine(2629081) != 0);
                    }
                }

                // UncheckDirectory runs after all parts have been fed in, and its output is read
                // from ShowServer.
                handler.UncheckDirectory();

                // The result is taken by counting back from the end of ShowServer, and only when
                // Count is above the SaveLine threshold.
                if (handler.ShowServer.Count > PaneManagerContextEditor.SaveLine(2629089))
                {
                    result = handler.ShowServer[handler.ShowServer.Count - PaneManagerContextEditor.SaveLine(2629093)];
                }
            }

            return result;
        }

        /// <summary>
        /// Save the content page to the file.
        /// </summary>
        /// <param name="content">Page content.</param>
        public static void SaveLine(PaneInvoker content)
        {
            // The parts under ClearResource are rebuilt first, and then the marker entries that
            // OrderPartition left in PublishBookmark are cleared.
            RebuildAddin(content);
            ReplaceComponent(content.PublishBookmark);
        }

        /// <summary>
        /// Walks the page's parts and collects a run of parts in one ChangeMemory state into
        /// contentStream. When a part in the other state ends the run, the whole run is replaced by
        /// one new part built from the combined data; a part met with no open run is processed on
        /// its own.
        /// </summary>
        private static void RebuildAddin(PaneInvoker content)
        {
            SolutionList page = content.ClearResource[SelectionLoader.pathPosition] as SolutionList;

            if (page != null)
            {
                DirectoryList handler = new DirectoryList(content, null)
                {
                    SaveMenu = content.ClearResource,
                    RegisterProcess = PaneManagerContextEditor.SaveLine(2629097) != 0
                };

                // contentStream collects the SaveMenu data of every part in the current run.
                DirectoryContext contentStream = new DirectoryContext();

                // These hold the scan position, the index where the open run starts (a sentinel
                // value while no run is open), and a count of the parts in the run.
                int currentPartIndex = PaneManagerContextEditor.SaveLine(2629101);
                int firstContentPartIndex = PaneManagerContextEditor.SaveLine(2629105);
                int contentSize = PaneManagerContextEditor.SaveLine(2629109);

                while (currentPartIndex < page.OpenQueue)
                {
                    WindowType contentPart = page[currentPartIndex] as WindowType;
                    if (contentPart != null)
                    {
                        // ChangeMemory decides whether a part is added to the run or ends it.
                        if ((contentPart.ChangeMemory ? 1 : 0) == PaneManagerContextEditor.SaveLine(2629113))
                        {
                            if (firstContentPartIndex == PaneManagerContextEditor.SaveLine(2629117))
                            {
                                firstContentPartIndex = currentPartIndex;
                            }

                            contentPart.SaveMenu.WriteTo(contentStream);
                            contentSize = contentSize + PaneManagerContextEditor.SaveLine(2629121);
                        }
                        else
                        {
                            // A Position above the threshold means run data has been written, so
                            // the run is closed before this part is handled.
                            if (contentStream.Position > PaneManagerContextEditor.SaveLine(2629125))
                            {
                                contentStream.Position = (long)PaneManagerContextEditor.SaveLine(2629129);
                                handler.DisableToolbar = new DirectoryContext();
                                handler.AllocateBookmark(contentStream, PaneManagerContextEditor.SaveLine(2629133) != 0, PaneManagerContextEditor.SaveLine(2629137) != 0);
                                handler.DisableToolbar.Position = (long)PaneManagerContextEditor.SaveLine(2629141);

                                // The combined part is a new WindowType marked with queryHandle,
                                // and its RemoveImage goes through StubService.DisposeMethod just
                                // as a single marked part's does.
                                contentPart = new WindowType();
                                contentPart[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
                                contentPart.RemoveImage = StubService.DisposeMethod(handler.DisableToolbar);

                                // TestSelection is called at firstContentPartIndex once per step
                                // while contentSize counts down, and AddAspect then places the
                                // combined part at that same index.
                                while (contentSize > PaneManagerContextEditor.SaveLine(2629149))
                                {
                                    page.TestSelection(firstContentPartIndex);
                                    contentSize = contentSize - PaneManagerContextEditor.SaveLine(2629145);
                                }

                                page.AddAspect(firstContentPartIndex, contentPart);
                                // Continue from the merged part so the part that ended the run is
                                // processed next.
                                currentPartIndex = firstContentPartIndex;
                                // Resetting the run start and truncating the stream makes the next
                                // run begin empty.
                                firstContentPartIndex = PaneManagerContextEditor.SaveLine(2629153);
                                contentStream.SetLength((long)PaneManagerContextEditor.SaveLine(2629157));
                            }
                            else
                            {
                                handler.DisableToolbar = new DirectoryContext();
                                handler.AllocateBookmark(contentPart.SaveMenu, PaneManagerContextEditor.SaveLine(2629161) != 0, PaneManagerContextEditor.SaveLine(2629165) != 0);
                                handler.DisableToolbar.Position = (long)PaneManagerContextEditor.SaveLine(2629169);

                                // Parts that carry queryHandle have their stream passed through
                                // StubService.DisposeMethod; all others keep the raw
                                // DisableToolbar stream.
                                if (contentPart[SelectionLoader.queryHandle] != null)
                                {
                                    contentPart.RemoveImage = StubService.DisposeMethod(handler.DisableToolbar);
                                }
                                else
                                {
                                    contentPart.RemoveImage = handler.DisableToolbar;
                                }
                            }
                        }
                    }

                    // This step is taken for every item, including items that are not WindowType,
                    // which are left unchanged.
                    currentPartIndex = currentPartIndex + PaneManagerContextEditor.SaveLine(2629173);
                }
            }
        }

        /// <summary>
        /// Sets to null each entry under syncObjectHeader that carries OrderPartition's marker
        /// type. It then repeats the cleanup on nested dictionaries found under previousKeywords
        /// and valuesCollection.
        /// </summary>
        private static void ReplaceComponent(AddinHelper content)
        {
            AddinHelper relFields = content[SelectionLoader.syncObjectHeader] as AddinHelper;

            if (relFields != null)
            {
                // Fields are visited by the names from PublishProcess, and matching entries are
                // set to null in place instead of being removed.
                string[] fieldNames = relFields.PublishProcess;
                for (int i = PaneManagerContextEditor.SaveLine(2629185); i < fieldNames.Length; i += PaneManagerContextEditor.SaveLine(2629189))
                {
                    string fieldName = fieldNames[i];

                    AddinHelper field = relFields[fieldName] as AddinHelper;
                    if (field != null)
                    {
                        // The type is read with an empty fallback, so a field that has no type
                        // entry can still be compared.
                        string type = field.CleanPackage(IconConverterContextEditor.NavigateXmlFile(503413), "");

                        if (type == IconConverterContextEditor.NavigateXmlFile(498533))
                        {
                            relFields[fieldName] = null;
                        }
                    }
                }
            }

            // The nested AddinHelper entries whose type matches the second lookup are cleaned by a
            // recursive call, so markers are cleared at every level of this chain.
            AddinHelper navKeys = content[SelectionLoader.previousKeywords] as AddinHelper;

            if (navKeys != null)
            {
                AddinHelper keys = navKeys[SelectionLoader.valuesCollection] as AddinHelper;

                if (keys != null)
                {
                    string[] keyNames = keys.PublishProcess;

                    for (int i = PaneManagerContextEditor.SaveLine(2629193); i < keyNames.Length; i += PaneManagerContextEditor.SaveLine(2629197))
                    {
                        string keyName = keyNames[i];

                        AddinHelper key = keys[keyName] as AddinHelper;

                        if (key != null)
                        {
                            string type = key.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");

                            if (type == IconConverterContextEditor.NavigateXmlFile(21684))
                            {
                                ReplaceComponent(key);
                            }
                        }
                    }
                }
            }
        }
    }
}
