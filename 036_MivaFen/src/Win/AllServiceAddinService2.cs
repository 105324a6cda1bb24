/*
 * Declares named integer codes as enums, plus one static class of int constants; none of them has
 * behaviour of its own. Most enums number their members from 0 or 1. A few use sparse, shuffled or
 * repeated values. Two enums are marked [Flags], so their members can be combined with bitwise OR.
 */
using System;

namespace MivaFen.Win
{
#pragma warning disable
    /// <summary>
    /// Values start at 254 rather than zero and leave gaps (260, 261, 267 and 268 are unnamed, for
    /// example). So default(AddinAttributeAddinService), which is 0, matches no member, and casting
    /// an unlisted int to this type still succeeds without error.
    /// </summary>
    internal enum AddinAttributeAddinService
    {
        uriHeader = 254,
        keywordsCollection = 255,
        versionToken = 256,
        dataHeader = 257,
        currentCaption = 258,
        namesInstance = 259,
        currentName = 262,
        parentOutput = 263,
        variableEnabled = 264,
        currentOutput = 265,
        propStoreInitialized = 266,
        activeManager = 269,
        parentCaption = 270,
        containerHandle = 271,
        handlerPosition = 272,
        activeCaption = 273,
        timerCount = 274,
        lastKeywords = 277,
        pathInitialized = 278,
        currentHandler = 279,
        currentId = 280,
        nextSession = 281,
        syncObjectAvailable = 282,
        nextValues = 283,
        handlerList = 284,
        idInitialized = 285,
        captionCount = 286,
        firstFilter = 287,
        versionList = 288,
        sessionSet = 289,
        containerMap = 290,
        categoryCollection = 291,
        nameLength = 292,
        childId = 293,
        childLock = 296,
        fontInstance = 297,
        nextCancel = 301,
        generatorHandle = 305,
        valuesCache = 306,
        variableInitialized = 315,
        activeNode = 316,
        containerToken = 317,
        parentCancel = 318,
        handler = 319,
        timerInstance = 320,
        filterToken = 321,
        address = 322,
        lineSet = 323,
        variable = 324,
        activeWrapper = 325,
        session = 332,
        lineToken = 333,
        messageHeader = 334,
        keywordsID = 336,
        syncObjectSet = 337,
        dataToken = 338,
        childFont = 339,
        lastWrapper = 340,
        variableCount = 341,
        captionDisposed = 342,
        /// <summary>
        /// A second block of values starts at 512, and the last member jumps to 33432; the
        /// underlying type is int, so all of these fit.
        /// </summary>
        nameSet = 512,
        windowCollection = 513,
        keywordsPosition = 514,
        propStoreCache = 515,
        propStoreToken = 517,
        currentManager = 518,
        sessionEnabled = 519,
        nameList = 520,
        nextOptions = 521,
        childUrl = 529,
        urlInitialized = 530,
        lastVariable = 531,
        outputSet = 532,
        nextCaption = 33432,
    }

    /// <summary>
    /// Members are numbered from 0 in declaration order up to containerMap = 30.
    /// </summary>
    internal enum AssemblySettingsAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
        versionToken = 2,
        dataHeader = 3,
        currentCaption = 4,
        namesInstance = 5,
        currentName = 6,
        parentOutput = 7,
        variableEnabled = 8,
        currentOutput = 9,
        propStoreInitialized = 10,
        activeManager = 11,
        parentCaption = 12,
        containerHandle = 13,
        handlerPosition = 14,
        activeCaption = 15,
        timerCount = 16,
        lastKeywords = 17,
        pathInitialized = 18,
        currentHandler = 19,
        currentId = 20,
        nextSession = 21,
        syncObjectAvailable = 22,
        nextValues = 23,
        handlerList = 24,
        idInitialized = 25,
        captionCount = 26,
        firstFilter = 27,
        versionList = 28,
        sessionSet = 29,
        containerMap = 30,
        categoryCollection = 21,
    }

    internal enum CommandServiceAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
        versionToken = 2,
        dataHeader = 3,
    }

    internal enum ConfigContextAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
        versionToken = 2,
    }

    internal enum ConnectionLayoutAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
        versionToken = 2,
        dataHeader = 3,
        currentCaption = 4,
        namesInstance = 5,
    }

    /// <summary>
    /// Several members share a value: uriHeader and keywordsCollection are both 0, and versionToken
    /// and dataHeader are both 1. A stored value cannot tell such names apart, and Enum.ToString on
    /// it may return either name.
    /// </summary>
    internal enum ControlAttributeAddinService
    {
        uriHeader = 0,
        keywordsCollection = 0,
        versionToken = 1,
        dataHeader = 1,
        currentCaption = 2,
        namesInstance = 3,
        currentName = 4,
        parentOutput = 5,
        variableEnabled = 6,
        currentOutput = 6,
        propStoreInitialized = 7,
        activeManager = 8,
        parentCaption = 9,
        containerHandle = 9,
    }

    /// <summary>
    /// Values are not in ascending order: versionToken is 4096 while dataHeader is 256, and
    /// currentName is 4097. Code must not assume that member order matches numeric order.
    /// </summary>
    internal enum ControlInfoAddinService
    {
        uriHeader = 9,
        keywordsCollection = 12,
        versionToken = 4096,
        dataHeader = 256,
        currentCaption = 257,
        namesInstance = 258,
        currentName = 4097,
    }

    /// <summary>
    /// These are plain int constants rather than an enum, so they mix with other ints without casts
    /// and are compiled into each caller. uriHeader and keywordsCollection both equal 15, and three
    /// members are negative.
    /// </summary>
    internal static class DeploymentAttributeAddinService
    {
        internal const int uriHeader = 15;
        internal const int keywordsCollection = 15;
        internal const int versionToken = 0;
        internal const int dataHeader = 1;
        internal const int currentCaption = 2;
        internal const int namesInstance = -2;
        internal const int currentName = -3;
        internal const int parentOutput = -5;
        internal const int variableEnabled = 16384;
        internal const int currentOutput = 1024;
    }

    internal enum DeviceResolverAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
        versionToken = 2,
        dataHeader = 3,
    }


    internal enum DiskSerializerAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
        versionToken = 2,
        dataHeader = 3,
        currentCaption = 4,
    }

    /// <summary>
    /// Flags enum with a single member of value 1; the empty combination is the unnamed value 0.
    /// </summary>
    [Flags]
    internal enum DockingPaneScopeAddinService
    {
        uriHeader = 1,
    }

    /// <summary>
    /// The numbering skips 7, so parentOutput is 8.
    /// </summary>
    internal enum DomainAttributeAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
        versionToken = 2,
        dataHeader = 3,
        currentCaption = 4,
        namesInstance = 5,
        currentName = 6,
        parentOutput = 8,
    }

    /// <summary>
    /// Numbering starts at -1, so keywordsCollection holds 0. That is the value
    /// default(EditorInfoAddinService), and any field of this type that was never assigned, reads
    /// as.
    /// </summary>
    internal enum EditorInfoAddinService
    {
        uriHeader = -1,
        keywordsCollection = 0,
        versionToken = 1,
        dataHeader = 2,
        currentCaption = 3,
        namesInstance = 4,
        currentName = 5,
        parentOutput = 6,
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 names no member.
    /// </summary>
    internal enum GroupOptionsAddinService
    {
        uriHeader = 1,
        keywordsCollection = 2,
        versionToken = 3,
        dataHeader = 4,
        currentCaption = 5,
        namesInstance = 6,
        currentName = 7,
        parentOutput = 8,
    }

    internal enum MenuItemServiceAddinService
    {
        uriHeader = 0,
        keywordsCollection = 1,
    }

    /// <summary>
    /// Numbering starts at 2, so 0 and 1 are unnamed, including the default value.
    /// </summary>
    internal enum MenuItemSiteAddinService
    {
        uriHeader = 2,
        keywordsCollection = 3,
        versionToken = 4,
        dataHeader = 5,
    }

    /// <summary>
    /// Each value is a single bit, so members combine with bitwise OR and are tested with a mask or
    /// HasFlag; for example uriHeader | versionToken is 5. currentName and containerHandle both use
    /// bit 33554432, so a mask test cannot tell which of the two was set.
    /// </summary>
    [Flags]
    internal enum MenuItemStreamAddinService
    {
        uriHeader = 1,
        keywordsCollection = 2,
        versionToken = 4,
        dataHeader = 16384,
        currentCaption = 32768,
        namesInstance = 65536,
        currentName = 33554432,
        parentOutput = 4096,
        variableEnabled = 8192,
        currentOutput = 1048576,
        propStoreInitialized = 4194304,
        activeManager = 8388608,
        parentCaption = 16777216,
        containerHandle = 33554432,
        handlerPosition = 131072,
        activeCaption = 262144,
        timerCount = 524288,
        lastKeywords = 2097152,
        pathInitialized = 67108864,
    }

    #pragma warning restore
}
