/*
 * Stores a rectangular region's position (captionHandle, optionsLength) and size (logSet,
 * childCategory), plus a ReferenceContext created per instance, and offers overlap and
 * point-in-region tests on that rectangle. The rendering members (AddToolbar, EditRegistry,
 * SearchTemplate, EnableClient) do nothing here and are filled in by derived classes such as
 * StoreLayout. DetachEditor marks tiles and then hands them to EnableClient, so whatever an
 * override does there applies.
 */
using System.Collections.Generic;
using System.Windows;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf;

internal class AspectSite
{
    /* Protected Fields */
    protected bool urlDisposed;
    protected int urlLength;
    protected bool optionsHeader;
    protected DomainSet keywordsID;
    protected ClientAttribute syncObjectDisposed;
    protected ReferenceContext colorAvailable;
    /// <summary>
    /// captionHandle and optionsLength are the region's left and top, and logSet and childCategory
    /// its width and height, as CleanBitmap and the overlap tests read them.
    /// </summary>
    protected int captionHandle;
    protected int optionsLength;
    protected int logSet;
    protected int childCategory;
    protected int outputHeader;
    protected int parentSession;
    protected int dataCount;

    /* Internal Constructors */
    internal AspectSite()
    {
        dataCount = 0;
        urlDisposed = false;
        colorAvailable = new ReferenceContext();
        // The flag behind CheckOutline starts true, while the other numeric fields start at zero.
        optionsHeader = true;
    }

    /* Internal Public Properties */
    internal bool ExtractComponent
    {
        get
        { 
            return urlDisposed; 
        }
    }

    internal int RebuildResource
    {
        get
        { 
            return urlLength; 
        }
    }

    internal bool CheckOutline
    {
        get 
        { 
            return optionsHeader; 
        }

        set 
        { 
            optionsHeader = value; 
        }
    }

    internal DomainSet ResolvePath
    {
        get
        { 
            return keywordsID; 
        }

        set
        { 
            keywordsID = value; 
        }
    }

    internal ClientAttribute RebuildAddin
    {
        get 
        { 
            return syncObjectDisposed; 
        }

        set 
        { 
            syncObjectDisposed = value; 
        }
    }

    internal ReferenceContext Deploy
    {
        get 
        { 
            return colorAvailable; 
        }
    }

    internal int IncreaseView
    {
        get
        { 
            return captionHandle; 
        }

        set
        { 
            captionHandle = value; 
        }
    }

    internal int GenerateEmulator
    {
        get
        { 
            return optionsLength; 
        }

        set
        { 
            optionsLength = value; 
        }
    }

    internal int ResolveResource
    {
        get
        { 
            return logSet; 
        }

        set
        { 
            logSet = value; 
        }
    }

    internal int ListDomain
    {
        get
        { 
            return childCategory; 
        }

        set
        { 
            childCategory = value; 
        }
    }

    internal int AttachDevice
    {
        get
        { 
            return outputHeader; 
        }
    }

    internal int SortDrive
    {
        get
        { 
            return parentSession; 
        }
    }

    /// <summary>
    /// The base returns no rectangle, no rotation and a single pass; StoreLayout overrides the
    /// first two from its page.
    /// </summary>
    internal virtual PdfStandardRectangle TestProcess { get { return null; } }

    internal virtual int ClearConnection { get { return 0; } }

    internal int InsertXmlFile
    {
        get
        { 
            return dataCount; 
        }

        set
        { 
            dataCount = value; 
        }
    }

    /// <summary>
    /// StoreLayout calls SearchTemplate once per pass for each annotation, from 0 up to this count.
    /// </summary>
    internal virtual int CleanQueue { get { return 1; } }

    /* Internal Public Methods */
    internal bool UpdateReference(int valuesEnabled, int optionsCollection, int currentMessage, int currentLog, int firstId, int parentFilter, int colorHandle, int fontInitialized)
    {
        // Tests whether rectangle A (x, y, width, height from the first four arguments) overlaps
        // rectangle B (the last four). A ending exactly where B starts still counts as
        // overlapping, but A starting exactly where B ends does not: A x=0,w=10 against B x=10,w=5
        // gives true, while B x=11 gives false.
        return !(valuesEnabled + currentMessage < firstId ||
                optionsCollection + currentLog < parentFilter ||
                optionsCollection >= parentFilter + fontInitialized ||
                valuesEnabled >= firstId + colorHandle);
    }

    internal virtual bool UpdateReference(int valuesEnabled, int optionsCollection)
    {
        // Tests this region against a viewport of the given width and height anchored at the
        // origin.
        return UpdateReference(captionHandle, optionsLength, logSet, childCategory, 0, 0, valuesEnabled, optionsCollection);
    }

    internal virtual void AddToolbar(IEnumerable<VectorDictionary> valuesEnabled, bool optionsCollection, int currentMessage, object currentLog)
    {
    }

    internal void DetachEditor(List<VectorDictionary> valuesEnabled, int optionsCollection)
    {
        for (int i = 0; i < valuesEnabled.Count; i++)
        {
            // Every tile is flagged before the hand-off, so the StoreLayout render path leaves
            // these tiles out of its rendered list.
            valuesEnabled[i].SplitDirectory = true;
        }

        this.EnableClient(valuesEnabled, false, optionsCollection);
    }

    internal virtual void EditRegistry(int valuesEnabled, double optionsCollection)
    {
    }

    internal virtual void SearchTemplate(int valuesEnabled, int optionsCollection, int currentMessage, int currentLog)
    {
    }

    internal virtual void DisposeSelection(int valuesEnabled)
    {
        this.colorAvailable.ChangeGroup(valuesEnabled);
    }

    internal virtual bool DisposeForm(VectorDictionary valuesEnabled, int optionsCollection, int currentMessage)
    {
        // The tile's own offset is shifted by this region's origin before being tested against a
        // viewport at the origin.
        return UpdateReference(
            valuesEnabled.DisposeForm + captionHandle,
            valuesEnabled.CleanBitmap + optionsLength,
            valuesEnabled.ProcessBookmark,
            valuesEnabled.ReplaceAssistant,
            0,
            0,
            optionsCollection,
            currentMessage);
    }

    internal virtual bool CleanBitmap(int valuesEnabled, int optionsCollection)
    {
        // Half-open test: the left and top edges are inside and the right and bottom are outside,
        // so x=100,w=50 accepts 100 to 149.
        return valuesEnabled >= captionHandle && valuesEnabled < captionHandle + logSet && optionsCollection >= optionsLength && optionsCollection < optionsLength + childCategory;
    }

    /* Protected Virtual Methods */
    protected virtual void EnableClient(IEnumerable<VectorDictionary> valuesEnabled, bool optionsCollection, int currentMessage)
    {        
    }
}
