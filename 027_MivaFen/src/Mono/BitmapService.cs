/*
 * Builds an ordered array of ActionProvider handlers from a BookmarkSet, one per SortProcess
 * entry, choosing each handler's type from the entry's FindBookmark code. Both dispatch methods
 * offer their input to the handlers in array order. Each returns true at the first handler that
 * accepts it, and false when none does or the array is empty.
 */
using System;
using MivaFen;

namespace MivaFen.Mono;

internal class BitmapService : MenuEventArgs
{
    /// <summary>
    /// Has the same length and order as SortProcess. This order decides which handler wins in both
    /// dispatch loops.
    /// </summary>
    private ActionProvider[] categoryList;

    public BitmapService(BookmarkSet categoryList)
    {
        parentValues = categoryList;
        this.categoryList = new ActionProvider[categoryList.SortProcess.Length];
        for (int i = 0; i < this.categoryList.Length; i++)
        {
            // Codes 1 to 6 each select one handler type, and 7 and 8 throw NotSupportedException.
            // Any other code leaves that slot null.
            switch (categoryList.SortProcess[i].FindBookmark)
            {
            case 1:
                // The cast through object moves the type check to run time, where an entry of
                // another type throws InvalidCastException.
                this.categoryList[i] = new XmlFileConverter((ComponentList)(object)categoryList.SortProcess[i]);
                break;
            case 2:
                this.categoryList[i] = new MenuHelper((MethodQueue)(object)categoryList.SortProcess[i]);
                break;
            case 3:
                this.categoryList[i] = new ResourceEventArgs((PathHelper)(object)categoryList.SortProcess[i]);
                break;
            case 4:
                this.categoryList[i] = new ResourceType((PartitionFactory)(object)categoryList.SortProcess[i]);
                break;
            case 5:
                this.categoryList[i] = new DeploymentSerializer((PageEditor)(object)categoryList.SortProcess[i]);
                break;
            case 6:
                // Code 6 gets its handler from the static PageInfo.OrderFunction factory instead
                // of a constructor.
                this.categoryList[i] = PageInfo.OrderFunction((NodeProvider)(object)categoryList.SortProcess[i]);
                break;
            case 7:
                throw new NotSupportedException();
            case 8:
                throw new NotSupportedException();
            }
        }
    }

    internal override bool SortActivator(OutlineStack categoryList)
    {
        bool result = false;
        for (int i = 0; i < this.categoryList.Length; i++)
        {
            result = this.categoryList[i].DisableBuilder(categoryList);
            if (result)
            {
                break;
            }
        }
        return result;
    }

    internal override bool DisableBuilder(AssistantFactory categoryList)
    {
        bool result = false;
        // This check runs before EnableXmlFile[0] is read, so a zero UncheckQueue returns false
        // without reaching any handler.
        if (categoryList.UncheckQueue == 0)
        {
            return false;
        }
        if (!ViewPath(categoryList.EnableXmlFile[0]))
        {
            return false;
        }
        for (int i = 0; i < this.categoryList.Length; i++)
        {
            result = this.categoryList[i].DisconnectConnection(categoryList);
            if (result)
            {
                break;
            }
        }
        return result;
    }

    internal override bool ViewPath(int categoryList)
    {
        return parentValues.EditImage(categoryList);
    }
}
