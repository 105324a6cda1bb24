/*
 * Mutable record of eleven values, each kept in a private field behind an internal property that
 * reads and writes it directly, with no checks or side effects. Property names do not match field
 * names: for example, FreeEmulator reads categoryList, DetachActivator reads variableID,
 * ProcessDrive reads pathCache and QuoteMethod reads childAddress.
 */
namespace MivaFen.Mono;

internal class NetworkCollection
{
    private int categoryList;

    private DomainLoader parentValues;

    private DomainLoader nodeCache;

    private bool variableID;

    private bool syncObjectEnabled;

    private int pathCache;

    private DomainSite childAddress;

    private int reasonInitialized;

    private int handlerMap;

    private int syncObjectToken;

    private int addressInstance;

    internal int FreeEmulator
    {
        get
        {
            return categoryList;
        }
        set
        {
            categoryList = value;
        }
    }

    /// <summary>
    /// UnregisterPackage and CheckEditor hold separate DomainLoader references, so setting one
    /// leaves the other unchanged.
    /// </summary>
    internal DomainLoader UnregisterPackage
    {
        get
        {
            return parentValues;
        }
        set
        {
            parentValues = value;
        }
    }

    internal DomainLoader CheckEditor
    {
        get
        {
            return nodeCache;
        }
        set
        {
            nodeCache = value;
        }
    }

    internal bool DetachActivator
    {
        get
        {
            return variableID;
        }
        set
        {
            variableID = value;
        }
    }

    internal bool OrderFunction
    {
        get
        {
            return syncObjectEnabled;
        }
        set
        {
            syncObjectEnabled = value;
        }
    }

    internal int ProcessDrive
    {
        get
        {
            return pathCache;
        }
        set
        {
            pathCache = value;
        }
    }

    internal DomainSite QuoteMethod
    {
        get
        {
            return childAddress;
        }
        set
        {
            childAddress = value;
        }
    }

    internal int SearchView
    {
        get
        {
            return reasonInitialized;
        }
        set
        {
            reasonInitialized = value;
        }
    }

    internal int CheckStore
    {
        get
        {
            return handlerMap;
        }
        set
        {
            handlerMap = value;
        }
    }

    internal int HideResource
    {
        get
        {
            return syncObjectToken;
        }
        set
        {
            syncObjectToken = value;
        }
    }

    internal int DeployTextFile
    {
        get
        {
            return addressInstance;
        }
        set
        {
            addressInstance = value;
        }
    }

    /// <summary>
    /// Only ProcessDrive and QuoteMethod get starting values here, -1 and DomainSite.nodeCache. The
    /// other int properties start at 0, the bool ones at false and the two DomainLoader ones at
    /// null.
    /// </summary>
    internal NetworkCollection()
    {
        pathCache = -1;
        childAddress = DomainSite.nodeCache;
    }
}
