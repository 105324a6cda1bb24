/*
 * Keeps a reusable singly linked chain of SelectionQueue nodes behind an empty head node, with a
 * cursor on the last node handed out. TestDevice fills the node after the cursor, allocating only
 * when the chain ends, and then advances the cursor. ViewPage rewinds the cursor so later calls
 * overwrite existing nodes, and ChangeCondition discards the chain by starting a new head.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class FormToken
{
    private SelectionQueue captionAvailable;

    private SelectionQueue handlerInitialized;

    internal FormToken()
    {
        ChangeCondition();
    }

    internal SelectionQueue TestDevice(double captionAvailable, double handlerInitialized, int activeKeywords)
    {
        SelectionQueue selectionQueue = this.handlerInitialized.previousNames;
        if (selectionQueue == null)
        {
            selectionQueue = new SelectionQueue(captionAvailable, handlerInitialized, activeKeywords);
            this.handlerInitialized.previousNames = selectionQueue;
        }
        else
        {
            selectionQueue.handlerInitialized = captionAvailable;
            selectionQueue.activeKeywords = handlerInitialized;
            selectionQueue.captionAvailable = activeKeywords;
        }
        this.handlerInitialized = this.handlerInitialized.previousNames;
        return selectionQueue;
    }

    internal void ViewPage()
    {
        handlerInitialized = captionAvailable;
    }

    internal void ChangeCondition()
    {
        captionAvailable = handlerInitialized = new SelectionQueue(0.0, 0.0, 0);
    }
}
