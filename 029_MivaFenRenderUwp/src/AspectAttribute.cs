/*
 * Keeps a reusable singly linked chain of AssistantSite nodes behind a fixed head node built with
 * 0, 0, 0. ToggleAction appends at a cursor, JoinBookmark rewinds the cursor so later appends
 * overwrite existing nodes instead of allocating, and CloseSolution drops the whole chain.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class AspectAttribute
    {
        private AssistantSite lockInstance;

        private AssistantSite firstCancel;

        internal AspectAttribute()
        {
            CloseSolution();
        }

        /// <summary>
        /// Reuses the node after the cursor when one exists and otherwise links a new one there;
        /// either way the cursor moves onto the returned node.
        /// </summary>
        internal AssistantSite ToggleAction(double lockInstance, double firstCancel, int childSession)
        {
            AssistantSite assistantSite = this.firstCancel.versionList;
            if (assistantSite == null)
            {
                assistantSite = new AssistantSite(lockInstance, firstCancel, childSession);
                this.firstCancel.versionList = assistantSite;
            }
            else
            {
                assistantSite.lockInstance = lockInstance;
                assistantSite.firstCancel = firstCancel;
                assistantSite.childSession = childSession;
            }

            this.firstCancel = this.firstCancel.versionList;
            return assistantSite;
        }

        internal void JoinBookmark()
        {
            firstCancel = lockInstance;
        }

        internal void CloseSolution()
        {
            lockInstance = (firstCancel = new AssistantSite(0.0, 0.0, 0));
        }
    }
}
