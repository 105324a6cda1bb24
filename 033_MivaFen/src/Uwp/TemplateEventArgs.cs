/*
 * Declares an enum whose values start at 254 and rise with gaps, ending in one distant value.
 * Implicit members take the previous value plus one, so each explicit value fixes the members
 * after it up to the next explicit one, and inserting an unvalued member there shifts them all.
 */
namespace MivaFen.Uwp
{
    internal enum TemplateEventArgs
    {

        /// <summary>
        /// Starts at 254 rather than 0, so default(TemplateEventArgs) is 0 and matches no member.
        /// </summary>
        KeywordsSet = 254,
        HandlerInstance = 255,
        WrapperCollection = 256,
        PathInitialized = 257,
        SessionLength = 258,
        MessageList = 259,
        NextAddress = 262,
        RootCancel = 263,
        HandlerSet = 264,
        ManagerHandle = 265,
        PreviousReason = 266,
        AddressCount = 269,
        CurrentLog = 270,
        GeneratorList = 271,
        KeywordsInstance = 272,
        ManagerInitialized = 273,
        VersionCollection = 274,
        UrlPosition = 277,
        ValuesInstance = 278,
        LastKeywords = 279,
        WrapperMap = 280,
        ReasonLength = 281,
        MessageCollection = 282,
        TimerID = 283,
        UserDataCount = 284,
        UserDataID = 285,
        UrlDisposed = 286,
        PathPosition = 287,
        FilterEnabled = 288,
        PropStoreSet = 289,
        DataHandle = 290,
        LastHandler = 291,
        NamesToken = 292,
        PreviousId = 293,
        WindowList = 296,
        SyncObjectCount = 297,
        AddressPosition = 301,
        UrlMap = 305,
        ActiveMessage = 306,
        VersionDisposed = 315,
        ContainerSet = 316,
        LastSyncObject = 317,
        KeywordsCollection = 318,
        FontSet = 319,
        CategoryLength = 320,
        VariableMap = 321,
        LockAvailable = 322,
        ColorCount = 323,
        UrlCollection = 324,
        PropStorePosition = 325,
        NamesCollection = 332,
        NodeCollection = 333,
        FirstVariable = 334,
        ValuesToken = 336,
        ParentUserData = 337,
        NamesEnabled = 338,
        PropStoreInstance = 339,
        CurrentData = 340,
        LineMap = 341,
        ParentKeywords = 342,
        /// <summary>
        /// NextLine is 512; CancelHeader, ParentData and PreviousSyncObject follow implicitly as
        /// 513 to 515.
        /// </summary>
        NextLine = 512,
        CancelHeader,
        ParentData,
        PreviousSyncObject,
        /// <summary>
        /// Restarts at 517, skipping 516; NamesMap through HandlerHandle become 518 to 521.
        /// </summary>
        LastVariable = 517,
        NamesMap,
        ParentLine,
        LastSession,
        HandlerHandle,
        /// <summary>
        /// ParentName is 529; WrapperInstance, SessionCount and LastQuery become 530 to 532.
        /// </summary>
        ParentName = 529,
        WrapperInstance,
        SessionCount,
        LastQuery,

        /// <summary>
        /// Far above every other member; no value lies between 532 and this one.
        /// </summary>
        FontCollection = 33432
    }
}
