/*
 * Fronts an AssistantInfo font for a Menu by forwarding encoding records, glyph names, name and
 * code lookups, and outlines to it. RemoveActivity must run first, because it creates the
 * AssistantInfo that the forwarding members dereference.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class BookmarkEditor : Menu
    {
        private AssistantInfo messageCollection;

        internal override Graphics.Fonts.Otf.OtfEncodingRecordTable[] SelectConfig => this.messageCollection.SelectConfig;

        internal override string[] IncreaseToolbar { get => this.messageCollection.IncreaseToolbar; set => this.messageCollection.IncreaseToolbar = value; }

        internal void RemoveActivity(string currentWindow)
        {
            this.messageCollection = new AssistantInfo();
            // A name equal to StoreLoader's string 44615 loads the font named by string 44646
            // instead. After loading, a 256-entry names array is installed, and the em size and
            // bounding box are copied into inherited fields.
            if (currentWindow == StoreLoader.SelectSymbol(44615)) { this.messageCollection.RemoveActivity(StoreLoader.SelectSymbol(44646)); } else { this.messageCollection.RemoveActivity(currentWindow); }
            this.messageCollection.IncreaseToolbar = new string[256];
            this.queryAvailable = this.messageCollection.DeleteTemplate;
            this.lockCollection = this.messageCollection.EditToolbox;
        }

        internal EditorStack BuildTreeNode() => null;

        internal DiskSet BatchBuildContext => DiskSet.managerLength;

        internal override int CloseCondition(string currentWindow) => this.messageCollection.CloseCondition(currentWindow);

        internal override int UnregisterView(int currentWindow) => this.messageCollection.UnregisterView(currentWindow);

        /// <summary>
        /// Each call builds the outline with a new DeploymentLoader over the same AssistantInfo.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition UpdateBuilder(int currentWindow, double managerLength, Rendering.Core.ExtensibleGraphicPath currentMessage)
        {
            DeploymentLoader discountDetails = new DeploymentLoader(this.messageCollection);
            MivaFen.Rendering.Core.Fonts.GlyphDefinition overviewWindow = discountDetails.SelectSymbol(currentWindow, currentMessage);
            return overviewWindow;
        }
    }
}
