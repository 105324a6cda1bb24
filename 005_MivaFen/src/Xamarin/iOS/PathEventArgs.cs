/*
 * Prepares OpenType shaping for one font and request. PublishBitmap registers feature tags with
 * the glyph provider, choosing extra sets by the request's direction value. CleanTemplate copies
 * the request and font data into a plan and derives the plan's flags from which tags the plan's
 * ResolveDirectory reports and what the font carries. The font data object is built from this
 * instance, and its two hooks in PublishBitmap receive this instance again.
 */
namespace MivaFen.Xamarin.iOS
{
    using System;

    using MivaFen.Graphics.Fonts.Otf;

    internal class PathEventArgs
    {
        /// <summary>
        /// Current font.
        /// </summary>
        private readonly OtfFont font;

        /// <summary>
        /// Packed font data for font requests.
        /// </summary>
        private readonly DiskInvoker request;

        /// <summary>
        /// Font glyph provider.
        /// </summary>
        private readonly AssemblyProvider glyphProvider;

        /// <summary>
        /// Option value passed on to the shaping plan.
        /// </summary>
        private bool scriptOption;

        /// <summary>
        /// Option value read from the font data.
        /// </summary>
        private bool streamOption;

        /// <summary>
        /// Option value read from the font data.
        /// </summary>
        private bool paneOption;

        /// <summary>
        /// Provides metadata about the font and the structures within it.
        /// </summary>
        private EmulatorToken fontData;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathEventArgs" /> class.
        /// </summary>
        /// <param name="font">The current font, or null if no specific font requested.</param>
        /// <param name="request">Requested metrics information.</param>
        internal PathEventArgs(OtfFont font, DiskInvoker request)
        {
            this.font = font;
            this.request = request;

            // The provider is assigned before SaveAction receives this instance, so its provider
            // field is already set at that point.
            this.glyphProvider = new AssemblyProvider(font, request);
            this.fontData = EmulatorToken.SaveAction(this);

            // Both options are read once from the font data and later gate ToggleTemplate and
            // SearchPath. scriptOption stays false, since nothing in this class sets it to true.
            this.streamOption = this.fontData.CleanStream != 0;
            this.paneOption = this.fontData.FreePane;
            this.scriptOption = false;
        }

        /// <summary>
        /// Features applied to all text.
        /// </summary>
        private static PaneDictionary[] commonFeatures = new[]
        {
                new PaneDictionary(
                    VectorHelper.SortVector(97u, 98u, 118u, 109u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(98u, 108u, 119u, 109u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(99u, 99u, 109u, 112u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(108u, 111u, 99u, 108u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(109u, 97u, 114u, 107u), RegistryType.filterID),
                new PaneDictionary(
                    VectorHelper.SortVector(109u, 107u, 109u, 107u), RegistryType.filterID),
                new PaneDictionary(
                    VectorHelper.SortVector(114u, 108u, 105u, 103u), RegistryType.lastUserData),
        };

        /// <summary>
        /// Features applied to horizontal text.
        /// </summary>
        private static PaneDictionary[] horizontalFeatures = new[]
                                            {
                new PaneDictionary(
                    VectorHelper.SortVector(99u, 97u, 108u, 116u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(99u, 108u, 105u, 103u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(99u, 117u, 114u, 115u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(100u, 105u, 115u, 116u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(107u, 101u, 114u, 110u), RegistryType.nodeHeader),
                new PaneDictionary(
                    VectorHelper.SortVector(108u, 105u, 103u, 97u), RegistryType.lastUserData),
                new PaneDictionary(
                    VectorHelper.SortVector(114u, 99u, 108u, 116u), RegistryType.lastUserData),
            };

        /// <summary>
        /// Gets requested metrics information.
        /// </summary>
        /// <value>Requested metrics information.</value>
        internal DiskInvoker DisableTemplate
        {
            get { return request; }
        }

        /// <summary>
        /// Gets font glyph provider.
        /// </summary>
        /// <value>Font glyph provider.</value>
        internal AssemblyProvider FreeDomain
        {
            get { return glyphProvider; }
        }

        /// <summary>
        /// Applies rules to a table, sets any calculated properties.
        /// </summary>
        /// <param name="plan">Font support for common typographic layout for a script, a language system, and a set of features.</param>
        /// <param name="features">Object that holds collection features specified to run.</param>
        internal void CleanTemplate(NodeFactory plan, DockingPaneProvider features)
        {
            // The plan gets the request and font data first, and the flag logic below reads the
            // font data back through plan.LoadDevice.
            plan.DetachDialog = this.request;
            plan.LoadDevice = fontData;

            // The provider's registered features go to the plan's ResolveDirectory before any tag
            // is looked up there.
            glyphProvider.DisposeTextFile(plan.ResolveDirectory, features);

            plan.SplitDisk =
                plan.ResolveDirectory.SortDevice(
                    VectorHelper.AddIcon('f', 'r', 'a', 'c'));
            plan.OrderVector =
                plan.ResolveDirectory.SortDevice(
                    VectorHelper.AddIcon('n', 'u', 'm', 'r'));
            plan.SelectTextFile =
                plan.ResolveDirectory.SortDevice(
                    VectorHelper.AddIcon('d', 'n', 'o', 'm'));
            // True when 'frac' is found, or when both 'numr' and 'dnom' are. With frac 0, numr 3
            // and dnom 0 the result is false; with frac 0, numr 3 and dnom 5 it is true.
            plan.ExitAddin = plan.SplitDisk != 0
                             || (plan.OrderVector != 0 && plan.SelectTextFile != 0);

            plan.SelectPath =
                plan.ResolveDirectory.SortDevice(
                    VectorHelper.AddIcon('r', 't', 'l', 'm'));
            plan.BuildDockingPane =
                plan.ResolveDirectory.SortDevice(
                    VectorHelper.AddIcon('v', 'e', 'r', 't'))
                != 0;

            // The two direction values that PublishBitmap treats as horizontal select 'kern', and
            // every other value selects 'vkrn'. The chosen tag is reused for hasSmall.
            ComponentStack numberType = (this.request.lastUserData == TreeNodeList.lastUserData
                                         || this.request.lastUserData == TreeNodeList.namesCount)
                                            ? VectorHelper.AddIcon('k', 'e', 'r', 'n')
                                            : VectorHelper.AddIcon('v', 'k', 'r', 'n');
            int parent;
            plan.BuildStub = plan.ResolveDirectory.CleanTemplate(numberType, out parent);
            plan.AttachMenu = plan.BuildStub != 0;
            plan.PublishCondition =
                plan.ResolveDirectory.CleanTemplate(
                    VectorHelper.AddIcon('t', 'r', 'a', 'k'), out parent);
            plan.ConnectMethod = plan.PublishCondition != 0;

            // A result of 0xffff counts as not found, so any other result sets hasSmall.
            bool hasSmall = plan.ResolveDirectory.FormatBookmark(1, numberType) != 0xffff;
            // Requires a nonzero UncheckBitmap that also differs from entry 1 of
            // ResolveDirectory.namesCount.
            bool hasPrimary = plan.LoadDevice.UncheckBitmap != 0
                                  && (plan.LoadDevice.UncheckBitmap
                                      != plan.ResolveDirectory.namesCount[1]);

            // This line can only set true; when the font has a ResolveDirectory whose
            // ToggleDockingPane is true, the plan keeps its prior value.
            if (this.font.ResolveDirectory == null
                || !this.font.ResolveDirectory.ToggleDockingPane)
            {
                plan.AllocateMenu = true;
            }

            // Always writes false, because scriptOption never changes from its constructor value.
            plan.ReplaceBookmark = scriptOption;

            bool hasCursive = !hasPrimary && this.font.LoadDevice != null;
            plan.ConnectDeployment = hasCursive;

            // When hasSmall and ConnectDeployment are both true, ExtractRegistry is not assigned
            // and the plan keeps its prior value.
            if (!hasSmall || !plan.ConnectDeployment)
            {
                plan.ExtractRegistry = this.font.CloneStub != null;
            }

            // CloseFile is read but not assigned in this method, so its value comes from the plan
            // as passed in.
            plan.CopyCommand = !plan.ConnectDeployment && !plan.CloseFile
                                                && !plan.ExtractRegistry;

            // The || short-circuits, so font.CloneStub is read only when ExtractRegistry is true,
            // and the assignment above ties that flag to a non-null CloneStub.
            plan.ToggleTemplate = (streamOption && !plan.CloseFile)
                                               && (!plan.ExtractRegistry
                                                   || !this.font.CloneStub.RebuildAddin);

            plan.DeleteSelection =
                plan.ResolveDirectory.SortDevice(
                    VectorHelper.AddIcon('m', 'a', 'r', 'k'))
                != 0;

            // Built like ToggleTemplate, but without streamOption and testing ProcessConnection
            // instead of RebuildAddin.
            plan.NavigateMemory = !plan.ConnectDeployment
                                               && !plan.CloseFile
                                               && (!plan.ExtractRegistry
                                                   || !this.font.CloneStub.ProcessConnection);

            plan.SearchPath = plan.NavigateMemory && paneOption;
            plan.ReduceImage = false;
        }

        /// <summary>
        /// Obtain the string identifiers and count for lookup rules.
        /// </summary>
        internal void PublishBitmap()
        {
            // FreeDomain is true for the fixed tags. It is switched to false just before the font
            // data's ExtractDrive hook and stays false for every registration after it.
            this.glyphProvider.FreeDomain = true;

            this.glyphProvider.ClearTextFile(VectorHelper.SortVector('r', 'v', 'r', 'n'), RegistryType.keywordsAvailable, 1u);
            this.glyphProvider.EnableXmlFile(null);

            TreeNodeList nodeType = this.request.lastUserData;
            // Only the two horizontal values add tags: 'ltra' and 'ltrm' both through
            // ClearTextFile, or 'rtla' through ClearTextFile and 'rtlm' through FormatBookmark.
            // The three other listed cases and any unlisted value add nothing.
            switch (nodeType)
            {
                case TreeNodeList.lastUserData:
                    this.glyphProvider.ClearTextFile(VectorHelper.SortVector('l', 't', 'r', 'a'), RegistryType.keywordsAvailable, 1u);
                    this.glyphProvider.ClearTextFile(VectorHelper.SortVector('l', 't', 'r', 'm'), RegistryType.keywordsAvailable, 1u);
                    break;
                case TreeNodeList.namesCount:
                    this.glyphProvider.ClearTextFile(VectorHelper.SortVector('r', 't', 'l', 'a'), RegistryType.keywordsAvailable, 1u);
                    this.glyphProvider.FormatBookmark(VectorHelper.SortVector('r', 't', 'l', 'm'), RegistryType.keywordsAvailable, 1u);
                    break;
                case TreeNodeList.keywordsAvailable:
                    break;
                case TreeNodeList.handlerCollection:
                    break;
                case TreeNodeList.propStoreHeader:
                    break;
            }

            this.glyphProvider.FormatBookmark(VectorHelper.SortVector('f', 'r', 'a', 'c'), RegistryType.keywordsAvailable, 1u);
            this.glyphProvider.FormatBookmark(VectorHelper.SortVector('n', 'u', 'm', 'r'), RegistryType.keywordsAvailable, 1u);
            this.glyphProvider.FormatBookmark(VectorHelper.SortVector('d', 'n', 'o', 'm'), RegistryType.keywordsAvailable, 1u);
            // 'rand' is the only tag registered with RegistryType.outputInitialized, and it uses
            // byte.MaxValue (255) rather than 1.
            this.glyphProvider.ClearTextFile(
                VectorHelper.SortVector('r', 'a', 'n', 'd'), RegistryType.outputInitialized, byte.MaxValue);

            this.glyphProvider.ClearTextFile(VectorHelper.SortVector('t', 'r', 'a', 'k'), RegistryType.namesCount, 1u);
            this.glyphProvider.ClearTextFile(VectorHelper.SortVector('H', 'a', 'r', 'f'), RegistryType.keywordsAvailable, 1u);
            this.glyphProvider.ClearTextFile(VectorHelper.SortVector('H', 'A', 'R', 'F'), RegistryType.keywordsAvailable, 1u);

            // The hook receives this instance and can reach the provider through FreeDomain, so
            // any tags it adds land between the 'HARF' and 'Buzz' registrations.
            if (this.fontData.CopyActivity)
            {
                this.glyphProvider.FreeDomain = false;
                this.fontData.ExtractDrive(this);
            }

            this.glyphProvider.ClearTextFile(VectorHelper.SortVector('B', 'u', 'z', 'z'), RegistryType.keywordsAvailable, 1u);
            this.glyphProvider.ClearTextFile(VectorHelper.SortVector('B', 'U', 'Z', 'Z'), RegistryType.keywordsAvailable, 1u);

            for (int i = 0; i < commonFeatures.Length; ++i)
            {
                this.glyphProvider.FormatBookmark(commonFeatures[i].ReduceDialog, commonFeatures[i].InsertBookmark, 1u);
            }

            // Horizontal requests add every horizontalFeatures entry with that entry's own
            // RegistryType. Other requests add only 'vert', with RegistryType.nextWrapper.
            if (this.request.lastUserData == TreeNodeList.lastUserData
                || this.request.lastUserData == TreeNodeList.namesCount)
            {
                for (int i = 0; i < horizontalFeatures.Length; ++i)
                {
                    this.glyphProvider.FormatBookmark(horizontalFeatures[i].ReduceDialog, horizontalFeatures[i].InsertBookmark, 1u);
                }
            }
            else
            {
                this.glyphProvider.ClearTextFile(VectorHelper.SortVector('v', 'e', 'r', 't'), RegistryType.nextWrapper, 1u);
            }

            // The second font data hook runs after all built-in tags have been registered.
            if (this.fontData.ConnectForm)
            {
                this.fontData.DisconnectMenu(this);
            }
        }
    }
}
