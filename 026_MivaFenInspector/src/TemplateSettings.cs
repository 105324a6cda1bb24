/*
 * Runs one processing job per image plane. DeployProject adjusts the shared source bounds and
 * splits them across planes when there are enough planes. It then builds a ToolbarSettings and a
 * SymbolFactory for each plane and signals with a caller-owned ManualResetEventSlim for each. The
 * later per-plane calls (InsertBookmark, CopyConfig, IncreaseDatabase, RemoveEmulator) only work
 * on the factories that DeployProject creates.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Threading;

namespace MivaFen.Inspector
{
    internal class TemplateSettings : ToolbarSettings
    {
        private int stride;
        private int planesNumber;
        private SymbolFactory[] modelSettings;
        /// <summary>
        /// Caller-supplied array; DeployProject fills one slot per plane at an offset, so the array
        /// must be long enough for planesNumber slots plus that offset.
        /// </summary>
        private ManualResetEventSlim[] mres;

        internal TemplateSettings(int stride, int planesNumber, PaneLayout settings, ManualResetEventSlim[] mres)
            : base(PaneScopeAspectDesigner.HideSolution(42080), planesNumber)
        {
            this.stride = stride;
            this.planesNumber = planesNumber;
            this.error = settings;
            this.mres = mres;
        }

        internal override void DeployProject(ConfigFactory source, LineList sourceBounds, LineList destinationBounds,DialogDictionary activityStack, RegistryScope processContext, int threshold, double dampingCoefficient)
        {
            // A ProjectScope is created here only when the constructor received null settings.
            if (this.error == null)
            {
                this.error = new ProjectScope(this.planesNumber, processContext);
            }

            // These subtractions read width and planesNumber before the next two lines overwrite
            // them, so their order matters; the adjusted bounds are then assigned to
            // source.planeBounds.
            sourceBounds.firstContainer = sourceBounds.firstContainer - sourceBounds.width;
            sourceBounds.bitonalityThreshold = sourceBounds.bitonalityThreshold - sourceBounds.planesNumber;
            sourceBounds.width = PaneScopeAspectDesigner.HideSolution(42008);
            sourceBounds.planesNumber = PaneScopeAspectDesigner.HideSolution(42012);


            source.planeBounds = sourceBounds;
            LineList[] sourceBoundsArray;
            // With few planes the adjusted bounds become a single entry; otherwise DetachControl
            // splits them into planesNumber parts, and the plane loop takes one part per step.
            if (this.planesNumber <= PaneScopeAspectDesigner.HideSolution(42016))
            {
                sourceBoundsArray = new LineList[PaneScopeAspectDesigner.HideSolution(42020)];
                sourceBoundsArray[PaneScopeAspectDesigner.HideSolution(42024)] = sourceBounds; 
            }
            else
            {
                sourceBoundsArray = sourceBounds.DetachControl(this.planesNumber);
            }

            this.modelSettings = new SymbolFactory[this.planesNumber];

            for (int i = 0; i < this.planesNumber; i++)
            {
                // Each plane gets its own ToolbarSettings, wired to error.NavigateDevice() and
                // deployed on its share of the bounds. It is then wrapped in a SymbolFactory with
                // a new event, and DetachControl is called only after ReplaceConnection is set.
                ToolbarSettings split = new ToolbarSettings(i, this.planesNumber, processContext.QuoteView);
                split.BuildFile = error.NavigateDevice();
                
                split.DeployProject(source, sourceBounds,sourceBoundsArray[i], activityStack, processContext,threshold, dampingCoefficient);
                
                this.mres[i + PaneScopeAspectDesigner.HideSolution(42032)] = new ManualResetEventSlim();
               
                this.modelSettings[i] = new SymbolFactory(split, this.stride, processContext, this.mres[i + PaneScopeAspectDesigner.HideSolution(42040)]);
                
                   this.modelSettings[i].ReplaceConnection = ImageOptionsAspectDesigner.BuildDomain(34146) + i;
                   this.modelSettings[i].DetachControl();
                
            }


        }

        /// <summary>
        /// This method, CopyConfig and IncreaseDatabase walk modelSettings, which exists only after
        /// DeployProject has run; calling them earlier throws NullReferenceException.
        /// </summary>
        internal override void InsertBookmark()
        {
            for (int i = 0; i < this.planesNumber; i++)
            {
                this.modelSettings[i].Join.InsertBookmark();
            }
        }

        internal void CopyConfig()
        {
            for (int i = 0; i < this.planesNumber; i++)
            {
                this.modelSettings[i].Join.BuildFile.Allocate();
            }
        }

        internal override void IncreaseDatabase(StreamSettings source, RegistryScope activityStack)
        {
            for (int i = 0; i < this.planesNumber; i++)
            {
                // The as-cast passes null to FormatPackage when source is not a TemplateInfo.
                this.modelSettings[i].FormatPackage(source as TemplateInfo);
            }
        }

        /// <summary>
        /// Collects the non-null ToggleResource values in plane order and skips planes without one,
        /// so the list can be shorter than the plane count.
        /// </summary>
        internal List<DialogLayout> RemoveEmulator()
        {
            List<DialogLayout> list = new List<DialogLayout>();

            for (int i = 0; i < this.modelSettings.Length; i++)
            {
                if (this.modelSettings[i].ToggleResource != null)
                {
                    list.Add(this.modelSettings[i].ToggleResource);
                }
            }

            return list;
        }
    }
}
