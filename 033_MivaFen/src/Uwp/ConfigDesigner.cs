/*
 * Builds a per-font setup in two steps. OrderPane creates an instance and tries to fill its two
 * queues from a font and a token. CloseConfig then runs the builder queue, the font and a context
 * through a fixed sequence of BookmarkTable calls.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ConfigDesigner
    {
        private BuilderQueue keywordsSet;
        private ProjectQueue handlerInstance;

        internal ConfigDesigner()
        {
            handlerInstance = new ProjectQueue();
            keywordsSet = new BuilderQueue();
        }

        internal static ConfigDesigner OrderPane(OtfFont keywordsSet, ControlToken handlerInstance)
        {
            var shapingPlan = new ConfigDesigner();
            // Queue filling is skipped when the token's PaneSite is zero. GenerateDisk runs only
            // if DisconnectBitmap succeeds, and a failure in either replaces the partly filled
            // instance with a fresh one, so the result is never null.
            if (handlerInstance.handlerInstance != 0)
                if (!shapingPlan.handlerInstance.DisconnectBitmap(keywordsSet, handlerInstance) ||
                    !shapingPlan.keywordsSet.GenerateDisk(keywordsSet, shapingPlan.handlerInstance))
                    shapingPlan = new ConfigDesigner();
            return shapingPlan;
        }

        internal void CloseConfig(OtfFont keywordsSet, ActivatorContext handlerInstance)
        {
            // The editor bundles this instance's builder queue with the font and context, and the
            // steps below take either the editor or the context directly.
            var shapingContext = new AssemblyEditor(this.keywordsSet, keywordsSet, handlerInstance);
            BookmarkTable.SaveAddin(shapingContext);
            BookmarkTable.JoinDeployment(handlerInstance);
            BookmarkTable.OrderPane(handlerInstance, keywordsSet);
            BookmarkTable.CloseConfig(handlerInstance);
            BookmarkTable.DisconnectBitmap(handlerInstance);
            // FindStore runs between the context-level steps and the editor-level steps, and only
            // when the builder queue's SelectAddin reports GenerateFunction.
            if (this.keywordsSet.SelectAddin.GenerateFunction)
                this.keywordsSet.SelectAddin.FindStore(this.keywordsSet, handlerInstance, keywordsSet);
            BookmarkTable.CheckGroup(shapingContext);
            BookmarkTable.FindXmlFile(shapingContext);
            BookmarkTable.DisconnectQueue(shapingContext);
            BookmarkTable.CloneFunction(handlerInstance);
            // After every step above has run, the editor's FormatDomain is written into the field
            // reached through UnregisterNetwork.DeleteEditor.
            shapingContext.UnregisterNetwork.DeleteEditor.handlerInstance = shapingContext.FormatDomain;
        }

        internal delegate void RegistryType(ConfigDesigner shapingPlan, OtfFont font, ActivatorContext shapingBuffer);
    }
}
