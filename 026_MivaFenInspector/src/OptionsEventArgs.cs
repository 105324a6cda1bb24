/*
 * Holds the page-setup options for a view and rebuilds a derived page description whenever they
 * change. The public constructor seeds ViewOptions with a nested QueueType that carries the page
 * format under lockHeader and an ImageList for Letter pages. It then calls DisableProject to build
 * that description. DisableEmulator reads the format from the nested QueueType and writes a
 * clamped value back into it, and each write triggers another rebuild. QuoteLine writes the format
 * out as an XML attribute, and JoinRegistry reads it back through the same setter.
 */
using System;
using System.Linq;
using MivaFen;
using System.Xml;
using MivaFen.Core.Xml;
using System.Globalization;
using System.IO.Compression;
using MivaFen.Core;
using MivaFen.Imaging;
using System.Security.Cryptography;
using MivaFen.Core.Security;
using MivaFen.Graphics;

namespace MivaFen.Inspector
{
    public class OptionsEventArgs : ConfigInfo
    {
        public OptionsEventArgs()
        {
            this.colorSet = EmulatorList.Optional;
            // The nested QueueType must exist under namesInstance before DisableProject runs,
            // because DisableProject reads the format through DisableEmulator.
            QueueType viewDictionary = new QueueType();
            viewDictionary[SolutionEventArgs.messageDisposed] = SolutionEventArgs.syncObjectInitialized;
            viewDictionary[SolutionEventArgs.lockHeader] = new ConnectionLayout((int)PageOrientation.Portrait);
            this.ViewOptions[SolutionEventArgs.namesInstance] = viewDictionary;

            this.ViewOptions[SolutionEventArgs.optionsCount] = new ImageList(Pages.Letter);

            this.childVersion = Constants.DefaultSplitPosition;
            this.DisableProject(false);
        }

        /// <summary>
        /// Builds from an existing QueueType without seeding ViewOptions and without calling
        /// DisableProject, so no description is built here. JoinRegistry builds one later, through
        /// the DisableEmulator setter, when the format attribute is present.
        /// </summary>
        internal OptionsEventArgs(QueueType firstContainer)
            : base(firstContainer)
        {
            this.colorSet = EmulatorList.Optional;
            this.childVersion = Constants.DefaultSplitPosition;
        }

        public int DisableEmulator
        {
            get
            {
                // Stays 0 when the nested QueueType under namesInstance is missing or holds some
                // other type.
                int retVal = 0;

                QueueType viewDictionary = this.ViewOptions[SolutionEventArgs.namesInstance] as QueueType;
                if (viewDictionary != null)
                {
                    retVal = viewDictionary.DeleteXmlFile(SolutionEventArgs.lockHeader, 0);
                }

                return retVal;
            }

            set
            {
                // Clamps the value into the range Portrait to Landscape, so any out-of-range
                // number is stored as the nearest bound.
                if (value < (int)PageOrientation.Portrait)
                {
                    value = (int)PageOrientation.Portrait;
                }

                if (value > (int)PageOrientation.Landscape)
                {
                    value = (int)PageOrientation.Landscape;
                }

                QueueType viewDictionary = this.ViewOptions[SolutionEventArgs.namesInstance] as QueueType;
                // Recreates the nested QueueType with its messageDisposed entry if it has been
                // removed, so the setter works even on an instance built by the internal
                // constructor.
                if (viewDictionary == null)
                {
                    viewDictionary = new QueueType();
                    viewDictionary[SolutionEventArgs.messageDisposed] = SolutionEventArgs.syncObjectInitialized;
                    this.ViewOptions[SolutionEventArgs.namesInstance] = viewDictionary;
                }

                viewDictionary[SolutionEventArgs.lockHeader] = new ConnectionLayout(value);

                // Every write rebuilds the description, replacing the urlCollection entry and
                // currentLog.
                this.DisableProject(false);
            }
        }

        internal override void DisableProject(bool firstContainer)
        {
            // The rebuild runs only while parentFont is false. Otherwise the previous description
            // and currentLog are left untouched.
            if (this.parentFont == false)
            {
                var viewType = new ImageCollection();
                viewType[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
                viewType[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;
                viewType[SolutionEventArgs.currentUri] = new ConnectionLayout(Constants.DefaultSplitPosition);

                var currentProcessing = new QueueOptions();
                currentProcessing.DisposeOutline(SolutionEventArgs.currentQuery);

                var topLevelK = new QueueType();
                topLevelK[SolutionEventArgs.previousCategory] = currentProcessing;

                string font = string.Empty;

                // The filterDisposed entry and the font name are added only when ReduceDockingPane
                // lies in the half-open range from DefaultSplitPosition up to, but not including,
                // ExceptColumnsSplitPosition. Outside that range, font stays empty.
                if ((this.ReduceDockingPane >= Constants.ExceptColumnsSplitPosition || this.ReduceDockingPane < Constants.DefaultSplitPosition) == false)
                {
                    var scValue = new ActivityAttribute();
                    scValue[SolutionEventArgs.childContainer] = SolutionEventArgs.filterDisposed;
                    scValue[SolutionEventArgs.keywordsInstance] = new ConnectionLayout(this.ReduceDockingPane);
                    scValue[SolutionEventArgs.categoryDisposed] = new ConnectionLayout(this.ReduceDockingPane);

                    var propertiesDictionary = new QueueType();
                    propertiesDictionary["cNvPr"] = scValue;

                    topLevelK[SolutionEventArgs.filterDisposed] = propertiesDictionary;
                    font = "Courier New";
                }

                viewType[SolutionEventArgs.dataDisposed] = topLevelK;
                viewType.ChangePartition = new DeploymentOptions();

                CommandSettings.BuildDomain(viewType.ChangePartition, font);

                DialogDictionary layerCollection = this.DeleteXmlFile;
                double matchHeight = layerCollection.ToggleResource;
                double unregisterSet = layerCollection.ReplaceConnection;

                int localScope = this.GenerateImage;

                // For Landscape or AlternatePortrait, the two dimensions are swapped and the pair
                // of ratios is applied. For example, with ToggleResource 600 and ReplaceConnection
                // 800, matchHeight becomes 800 and unregisterSet becomes 600. That gives newScale
                // 0.75 and sCopy about 1.333, passed to HideSolution as {1.333, 0.75}.
                if (localScope == (int)PageOrientation.Landscape || localScope == (int)PageOrientation.AlternatePortrait)
                {
                    matchHeight = layerCollection.ReplaceConnection;
                    unregisterSet = layerCollection.ToggleResource;
                    double newScale = layerCollection.ToggleResource / matchHeight;
                    double sCopy = layerCollection.ReplaceConnection / unregisterSet;
                    MemoryTree fileExist = viewType.ChangePartition;
                    double[] values = { sCopy, newScale };
                    CommandSettings.HideSolution(fileExist, values);

                    CommandSettings.BuildDomain(viewType.ChangePartition, "\\r\\n");
                }

                // Keeps the possibly swapped pair under address, and the result of
                // StreamOptions.HideSolution for the same pair under childTimer.
                double[] newLayers = new double[2] { matchHeight, unregisterSet };

                viewType[SolutionEventArgs.address] = new QueueOptions(newLayers);

                var rotatedLayers = StreamOptions.HideSolution(newLayers, localScope);
                viewType[SolutionEventArgs.childTimer] = new QueueOptions(rotatedLayers);

                ActionType layoutModel = new ActionType(viewType);
                layoutModel.NavigateIcon();

                // The defaults apply when cancelCache is null. In that case keyboard stays
                // Default, so no padding is ever set.
                double guideSearch = Constants.DefaultImageDPI;
                BitmapEventArgs keyboard = BitmapEventArgs.Default;
                double[] paddingOptions = null;

                if (this.cancelCache != null)
                {
                    guideSearch = this.cancelCache.Join;
                    keyboard = this.cancelCache.ReduceAspect;
                    paddingOptions = this.cancelCache.SplitBookmark;
                }

                ToolboxService timerOptions = null;
                PluginResolver qualityOptions = this.SearchMethod();

                // timerOptions is created only when SearchMethod returns an object and guideSearch
                // is above DefaultSplitPosition. Otherwise null is passed on to Allocate.
                if (qualityOptions != null && (guideSearch > Constants.DefaultSplitPosition))
                {
                    timerOptions = new ToolboxService(qualityOptions, guideSearch);

                    if (keyboard == BitmapEventArgs.Custom)
                    {
                        // Custom mode falls back to 0.2 on both sides when cancelCache supplies no
                        // padding.
                        if (paddingOptions == null)
                        {
                            paddingOptions = new double[2] { 0.2, 0.2 };
                        }

                        timerOptions.UncheckEmulator = paddingOptions;
                    }
                }

                CommandTable timerTarget = null;
                if (this.DetachActivator != null)
                {
                    timerTarget = new CommandTable(this.DetachActivator);
                }

                QueueOptions updateResult = this.ViewOptions[SolutionEventArgs.currentPropStore] as QueueOptions;

                // Rectangles are allocated only when a QueueOptions is stored under
                // currentPropStore and its AttachAspect exceeds colorSet.
                if (updateResult != null && updateResult.AttachAspect > this.colorSet)
                {
                    double[] existValue = updateResult.UpdatePage();

                    int localApply = this.DisableEmulator;

                    // Picks the dimension by DisableEmulator, not GenerateImage, and then takes
                    // the smaller of that and the two ratios against ThirdPageSizeHeight and the
                    // A0 height.
                    double jWidth = (localApply == (int)PageOrientation.Landscape || localApply == (int)PageOrientation.AlternatePortrait) ? unregisterSet : matchHeight;
                    jWidth = Math.Min(Math.Min(matchHeight / Constants.ThirdPageSizeHeight, unregisterSet / PageSize.A0.Height), jWidth);

                    // existValue holds flattened x,y pairs. The integer division drops a trailing
                    // unpaired value.
                    OutlineStack[] rects = new OutlineStack[existValue.Length / 2];

                    for (int i = 0; i < rects.Length; i++)
                    {
                        // Shifts each point by the layer offsets and flips y against
                        // unregisterSet. For example, with unregisterSet 600, OrderPackage 10 and
                        // y 110, the new y is 600 - 100 = 500.
                        rects[i] = new OutlineStack(existValue[2 * i] - layerCollection.HideSolution, unregisterSet - (existValue[(2 * i) + 1] - layerCollection.OrderPackage));
                    }

                    layoutModel.CloneMethod.Allocate(timerOptions, timerTarget, rects, jWidth, Constants.ReducedEdgeLength, false);
                }

                // Runs after the allocation step and replaces ChangePartition with the result of
                // ToolbarLayout.ReplaceConnection.
                viewType.ChangePartition = ToolbarLayout.ReplaceConnection(viewType.ChangePartition);

                viewType[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;

                var energyLevels = new QueueType();
                energyLevels[SolutionEventArgs.firstVariable] = viewType;

                this.ViewOptions[SolutionEventArgs.urlCollection] = energyLevels;

                // Replaced on every rebuild, together with the urlCollection entry stored above.
                currentLog = new StoreOptions(viewType);
            }
        }

        protected override void QuoteLine(XmlWriter firstContainer)
        {
            // The base attributes are written first, followed by the current format and two fixed
            // flags.
            base.QuoteLine(firstContainer);
            firstContainer.WriteAttributeString("SELECTED_USERTYPE_PAGE_FORMAT", this.DisableEmulator.ToString());
            firstContainer.WriteAttributeString("suppress_warnings", "true");
            firstContainer.WriteAttributeString("EXTENDED_FONTMETRICS", "false");
        }

        internal override void JoinRegistry(global::MivaFen.Core.Xml.XmlNode firstContainer, global::MivaFen.Core.Xml.XmlNameCache activeAddress)
        {
            base.JoinRegistry(firstContainer, activeAddress);

            string value;
            // When the attribute is absent, the format already held by the instance is kept.
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName("SELECTED_USERTYPE_PAGE_FORMAT"), out value))
            {
                int pageFormat = 0;
                // gotIt is not checked. A value that fails to parse leaves pageFormat at 0, which
                // is still assigned, clamped and triggers a rebuild.
                bool gotIt = Int32.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pageFormat);
                this.DisableEmulator = pageFormat;
            }
        }
    }
}
