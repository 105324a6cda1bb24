/*
 * Declares internal contracts and enumerations with no behaviour of their own. One interface
 * combines a settable Number with methods that take an object context and a long object number,
 * and each of its write and assignment methods comes in a plain and a NoCheck form. The plain
 * enums reuse the same leading member names but remain separate types.
 */
using System;

namespace MivaFen.Mono
{
    internal interface TreeNodeDictionary
    {
        long Number { set; get; }

        bool ProcessObject(object saveContext);
        long AssignObjectNumber(object saveContext, long objectNumber);
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);

        void Write(object saveContext, long objectNumber);
        void WriteNoCheck(object saveContext, long objectNumber);

    }
    /// <summary>
    /// Members get implicit values counting up from 0, so rootPath is 0 and nextWrapper is 4.
    /// Moving a value into one of the same-named enums below needs an explicit cast.
    /// </summary>
    internal enum SelectionToken
    {
        rootPath,
        captionCollection,
        addressHeader,
        lockHandle,
        nextWrapper,
    }
    internal enum VectorContext
    {
        rootPath,
        captionCollection,
        addressHeader,
    }
    internal enum StoreQueue
    {
        rootPath,
        captionCollection,
        addressHeader,
    }
    internal enum TemplateEditor
    {
        rootPath,
        captionCollection,
        addressHeader,
        lockHandle,
        nextWrapper,
        queryHandle,
    }
    internal enum StubHelper
    {
        rootPath,
        captionCollection,
    }
    /// <summary>
    /// Values combine with bitwise OR; for example, rootPath | addressHeader is 5. messageMap and
    /// timerCount share 33554432, so setting either one sets both, and HasFlag cannot tell them
    /// apart.
    /// </summary>
    [Flags]
    internal enum ReferenceOptions
    {
        rootPath = 1,
        captionCollection = 2,
        addressHeader = 4,
        lockHandle = 16384,
        nextWrapper = 32768,
        queryHandle = 65536,
        messageMap = 33554432,
        lineInitialized = 4096,
        currentName = 8192,
        addressInstance = 1048576,
        nodeID = 4194304,
        lockAvailable = 8388608,
        filterAvailable = 16777216,
        timerCount = 33554432,
        colorSet = 131072,
        generatorDisposed = 262144,
        keywordsToken = 524288,
        queryList = 2097152,
        urlInitialized = 67108864,
        
    }
    internal interface VectorAttribute
    {
        bool DisposeDomain(MenuOptions rootPath);
        bool CheckTemplate(DeploymentQueue rootPath);

    }
    /// <summary>
    /// Several names are aliases of one value, such as rootPath and captionCollection at 0.
    /// Comparisons treat aliases as equal, and ToString on such a value may return either name.
    /// </summary>
    internal enum TextFileHelper
    {
        rootPath = 0,
        captionCollection = 0,
        addressHeader = 1,
        lockHandle = 1,
        nextWrapper = 2,
        queryHandle = 3,
        messageMap = 4,
        lineInitialized = 5,
        currentName = 6,
        addressInstance = 6,
        nodeID = 7,
        lockAvailable = 8,
        filterAvailable = 9,
        timerCount = 9,
    }
}
