/*
 * Runs the lookups of one ProjectStack stage over the shared ActivatorContext buffer, using the
 * BuilderQueue and OtfFont stored by the constructor. DisconnectBitmap goes ahead only when the
 * stage's first lookup has DeployMemory 0. CleanAspect then walks every lookup and applies each
 * one whose NavigateNode matches ConditionContext.AddPlugin for the buffer direction, dispatching
 * it by its DeployMemory kind. pathInitialized holds the index of the lookup being visited and is
 * reset to 0 at the start of each walk.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal partial class AspectQueue
    {
        private BuilderQueue keywordsSet;
        private OtfFont handlerInstance;
        private ActivatorContext wrapperCollection;
        private int pathInitialized;

        public AspectQueue(BuilderQueue shaper, OtfFont font, ActivatorContext buffer)
        {
            this.keywordsSet = shaper;
            this.handlerInstance = font;
            this.wrapperCollection = buffer;
            pathInitialized = 0;
        }

        #region Methods

        internal void DisconnectBitmap(ProjectStack stage)
        {
            if (stage.ChangeToolbox.Length != 0)
            {
                if (stage.ChangeToolbox[0].DeployMemory == 0)
                    CleanAspect(stage);
            }
        }

        private bool CleanAspect(ProjectStack stage)
        {
            wrapperCollection.AddMemory(0, -1);
            bool applied = false;
            bool attachmentSet = false;
            pathInitialized = 0;
            for (int count = stage.ChangeToolbox.Length, index = 0; index < count; index++)
            {
                Memory lookup = stage.ChangeToolbox[index];
                if (ConditionContext.AddPlugin(wrapperCollection.DeleteEditor.handlerInstance) == lookup.NavigateNode)
                {
                    bool lookupReversed = lookup.DeployDeployment;
                    // bufferReversed is true for PaneSite.wrapperCollection and
                    // PaneSite.sessionLength and false for any other direction; reverse is their
                    // exclusive-or with the lookup's DeployDeployment.
                    bool bufferReversed = wrapperCollection.DeleteEditor.handlerInstance != PaneSite.wrapperCollection ? wrapperCollection.DeleteEditor.handlerInstance == PaneSite.sessionLength : true;
                    bool reverse = !(lookupReversed == bufferReversed);
                    // attachmentSet limits this block to the first matching lookup that has
                    // NavigateDisk set, so it runs at most once per walk.
                    if (!attachmentSet && lookup.NavigateDisk)
                    {
                        attachmentSet = true;
                        Connection[] positions = wrapperCollection.TestControl;
                        for (int length = wrapperCollection.SelectAddin, i = 0; i < length; i++)
                        {
                            positions[i].FindXmlFile = 2;
                            Connection position = positions[i];
                            // -1 when the buffer direction is PaneSite.handlerInstance or
                            // PaneSite.pathInitialized, otherwise 1.
                            int direction = wrapperCollection.DeleteEditor.handlerInstance != PaneSite.handlerInstance && wrapperCollection.DeleteEditor.handlerInstance != PaneSite.pathInitialized ? 1 : -1;
                            position.CheckGroup = (short)direction;
                        }
                    }
                    // When reverse is set, TestStream is called once before and once after the
                    // lookup, so the lookup runs between the two calls.
                    if (reverse)
                        wrapperCollection.TestStream();
                    // Because of |=, the stage reports true if any one lookup reports that it
                    // applied.
                    applied |= CleanAspect(lookup);
                    if (reverse)
                        wrapperCollection.TestStream();
                }
                // Advances for every lookup, matched or not, so it tracks the position in
                // ChangeToolbox.
                pathInitialized++;
            }
            return applied;
        }

        /// <summary>
        /// Kind 0 goes to UnregisterNetwork and kind 2 to FormatDomain; any other kind returns
        /// false without touching the buffer.
        /// </summary>
        private bool CleanAspect(Memory lookup)
        {
            byte kind = lookup.DeployMemory;
            if (kind == 0)
                return UnregisterNetwork(lookup);
            else if (kind == 2)
                return FormatDomain(lookup);
            else
                return false;
        }

        /// <summary>
        /// Returns false unless the shaper's TestOutline is set and the lookup's DeployDeployment
        /// is false; otherwise the work goes to a new TeltanexSerializer built from the lookup.
        /// </summary>
        private bool UnregisterNetwork(Memory lookup)
        {
            if (!this.keywordsSet.TestOutline)
                return false;
            if (lookup.DeployDeployment)
                return false;
            TeltanexSerializer positioner = new TeltanexSerializer(lookup, lookup.NavigateDisk);
            positioner.OrderPane(handlerInstance, wrapperCollection, this.keywordsSet.DeleteEditor, true);
            return true;
        }

        #endregion
    } // class AspectQueue
} // namespace MivaFen.Uwp
