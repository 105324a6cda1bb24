/*
 * A font source that passes every table, name and glyph request to an AssistantHelper created in
 * AllocateAssistant. AllocateAssistant must run before any other member, because previousCategory
 * is null until then. Glyphs are built through a VectorDictionary that wraps the helper.
 */
namespace MivaFen.Render.Xamarin.iOS
{
     class DockingPane : EmulatorDictionary
    {
         AssistantHelper previousCategory;

         public DockingPane()
        {
        }

         internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] LoadBuilder
        {
            get { return previousCategory.LoadBuilder; }
        }

         internal override string[] BatchBuildIcon
        {
            get
            {
                return previousCategory.BatchBuildIcon;
            }
            set
            {
                previousCategory.BatchBuildIcon = value;
            }
        }

         internal void AllocateAssistant(string previousMessage)
        {
            previousCategory = new AssistantHelper();

            // One resolved name is swapped for another before loading, and any other name passes
            // through unchanged.
            if (previousMessage == CommandResolver.ShowVector(44615))
            {
                previousCategory.AllocateAssistant(CommandResolver.ShowVector(44646));
            }
            else
            {
                previousCategory.AllocateAssistant(previousMessage);
            }

            // The helper gets a fresh 256-entry name array after loading, with every entry null.
            previousCategory.BatchBuildIcon = new string[256];

            // The base-class values are taken from the helper only after it has loaded.
            versionHandle = previousCategory.FreeStream;
            containerEnabled = previousCategory.DeleteStub;
        }

         internal MethodLoader PrintTextFile()
        {
            return null;
        }

         internal AspectEventArgs InsertTemplate
        {
             get { return AspectEventArgs.firstColor; }
        }

         internal override int EnableBuilder(string previousMessage)
        {
            return previousCategory.EnableBuilder(previousMessage);
        }

         internal override int AddDialog(int previousMessage)
        {
            return previousCategory.AddDialog(previousMessage);
        }

        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ToggleNetwork(int previousMessage, double firstColor, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorList)
        {
            // A new VectorDictionary wraps the helper for every glyph request.
            var glyphLoader = new VectorDictionary(previousCategory);
            return glyphLoader.ShowVector(previousMessage, generatorList);
        }
    }
}
