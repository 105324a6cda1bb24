/*
 * Declares the enumerations, delegate signatures, interfaces and message constants that the
 * inspector's other types share. None of it holds executable code, so behaviour comes from
 * whatever implements or consumes these shapes. Enum numbering matters most here: many enums rely
 * on implicit values that follow the previous member, some start at -1 or 1, and several Flags
 * types mix single bits with sequential or duplicate values. Members hidden with
 * EditorBrowsable(Never) stay public and callable, but editors leave them out of completion lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Every member has an explicit value, and the run has gaps (nothing maps to 260, 261, 267 or
    /// 268). An int cast into this type can therefore land on an unnamed value, and Enum.IsDefined
    /// is the check if that matters. Reordering members changes no value, because none is implicit.
    /// </summary>
    internal enum MenuSettings
    {
        lineAvailable = 254,
        managerInitialized = 255,
        activeMessage = 256,
        lastPropStore = 257,
        childVariable = 258,
        messageCollection = 259,
        activeManager = 262,
        addressAvailable = 263,
        lockMap = 264,
        rootUri = 265,
        currentName = 266,
        categoryEnabled = 269,
        childAddress = 270,
        logHeader = 271,
        sessionEnabled = 272,
        dataHeader = 273,
        categorySet = 274,
        nextWrapper = 277,
        managerEnabled = 278,
        idAvailable = 279,
        rootWindow = 280,
        sessionDisposed = 281,
        firstPath = 282,
        lineHeader = 283,
        reasonPosition = 284,
        nameCount = 285,
        currentCategory = 286,
        currentSyncObject = 287,
        pathCount = 288,
        windowSet = 289,
        captionCache = 290,
        lastUrl = 291,
        childContainer = 292,
        keywordsLength = 293,
        generatorSet = 296,
        nextVariable = 297,
        managerHandle = 301,
        lastSyncObject = 305,
        variableAvailable = 306,
        currentUrl = 315,
        variableCollection = 316,
        fontInitialized = 317,
        currentLine = 318,
        containerCache = 319,
        caption = 320,
        containerToken = 321,
        timerDisposed = 322,
        firstCancel = 323,
        generatorInitialized = 324,
        generatorMap = 325,
        propStoreEnabled = 332,
        lastNames = 333,
        syncObject = 334,
        managerSet = 336,
        nextVersion = 337,
        activeWindow = 338,
        cancelSet = 339,
        keywordsCollection = 340,
        logAvailable = 341,
        uriLength = 342,
        reasonToken = 512,
        nextWindow = 513,
        lastQuery = 514,
        syncObjectID = 515,
        nextMessage = 517,
        captionInitialized = 518,
        currentPropStore = 519,
        namesLength = 520,
        versionInitialized = 521,
        timerEnabled = 529,
        parentManager = 530,
        pathDisposed = 531,
        activeLog = 532,
        variableCache = 33432
    }

    /// <summary>
    /// Values 0 to 2 are set explicitly, so default(MenuSiteContextEditor) is lineAvailable.
    /// </summary>
    internal enum MenuSiteContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2
    }

    /// <summary>
    /// Hidden from editor completion lists but still usable by code that names it. The first eight
    /// members run 1 to 8, and the last two are explicit and out of order (32946 before 32773). No
    /// member is 0, so default(LineInfo) has no name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum LineInfo
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 4,
        childVariable = 5,
        messageCollection = 6,
        activeManager = 7,
        addressAvailable = 8,
        lockMap = 32946,
        rootUri = 32773
    }

    /// <summary>
    /// Each method takes a string as its first argument and returns a primitive (bool, byte,
    /// ushort) or a DateTime; SaveLine alone takes a second string. What a missing or null key
    /// yields is left to implementers.
    /// </summary>
    internal interface EmulatorAttributeContextEditor
    {
        bool OrderPartition(string lineAvailable);
        bool NavigateXmlFile(string lineAvailable);
        bool SaveLine(string lineAvailable, string managerInitialized);
        byte RebuildAddin(string lineAvailable);
        ushort ReplaceComponent(string lineAvailable);
        DateTime AttachDrive(string lineAvailable);
        byte ToggleDatabase(string lineAvailable);
        byte EditConfig(string lineAvailable);
    }

    /// <summary>
    /// Starts at 1, so managerInitialized is 2 implicitly and the zero default is unnamed.
    /// </summary>
    internal enum GroupTypeContextEditor
    {
        lineAvailable = 1,
        managerInitialized
    }

    /// <summary>
    /// Implicit numbering after 1 gives managerInitialized 2 and activeMessage 3; 0 is not a
    /// member.
    /// </summary>
    internal enum DomainSettingsContextEditor
    {
        lineAvailable = 1,
        managerInitialized,
        activeMessage
    }

    internal enum NodeType
    {
        lineAvailable = 0,
        managerInitialized
    }

    internal enum FileProvider
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    /// <summary>
    /// Zero-based run of four, so the default is lineAvailable and lastPropStore is 3.
    /// </summary>
    internal enum MenuTable
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    internal enum DriveEditorContextEditor
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    internal enum MemoryContext
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    internal enum FunctionOptionsContextEditor
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    internal enum FunctionTypeContextEditor
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    /// <summary>
    /// Several names share a value: activeMessage and lastPropStore are both 3, and childVariable
    /// and messageCollection are both 4. A parsed or cast value cannot tell such a pair apart, and
    /// ToString returns one name of the pair.
    /// </summary>
    internal enum IconProviderContextEditor
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 4,
        activeManager = 5,
        addressAvailable = 6,
        lockMap = 7,
        rootUri = 32766,
        currentName = 32771,
        categoryEnabled = 32773,
        childAddress = 32809,
        logHeader = 32895,
        /// <summary>
        /// Implicit values continue from the previous member, so sessionEnabled, dataHeader and
        /// categorySet are 32896, 32897 and 32898.
        /// </summary>
        sessionEnabled,
        dataHeader,
        categorySet,
        nextWrapper = 32908,
        /// <summary>
        /// Follows nextWrapper implicitly and so is 32909.
        /// </summary>
        managerEnabled,
        idAvailable = 32946,
        /// <summary>
        /// Drops back to 8 after larger values; the next member is explicit, so nothing after it
        /// shifts.
        /// </summary>
        rootWindow = 8,
        sessionDisposed = 32947,
        firstPath = 34661,
        lineHeader = 34676,
        /// <summary>
        /// Follows lineHeader implicitly, giving 34677.
        /// </summary>
        reasonPosition,
        nameCount = 34712
    }

    /// <summary>
    /// Not marked Flags, though some values are powers of two, so treat each as a distinct code.
    /// lastPropStore is 32768, and the next member resets to 3 explicitly, so messageCollection
    /// through lockMap become 4 to 7.
    /// </summary>
    internal enum GroupListContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 32768,
        childVariable = 3,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap,
        rootUri = 256,
        currentName = 512,
        categoryEnabled = 768,
        childAddress = 1024,
        /// <summary>
        /// logHeader, sessionEnabled and dataHeader continue from childAddress as 1025, 1026 and
        /// 1027; likewise nextWrapper after categorySet is 2049.
        /// </summary>
        logHeader,
        sessionEnabled,
        dataHeader,
        categorySet = 2048,
        nextWrapper
    }

    internal enum GroupStream
    {
        lineAvailable = 0,
        managerInitialized
    }

    /// <summary>
    /// Numbering starts at 2, so the members are 2 to 5 and 0 and 1 are unnamed.
    /// </summary>
    internal enum GroupLoader
    {
        lineAvailable = 2,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    /// <summary>
    /// Callback taking a source stream, a DeviceStream context and a long object number; it returns
    /// nothing, so a handler reports back only through its arguments or side effects.
    /// </summary>
    internal delegate void GroupSite(Stream sourceStream, DeviceStream saveContext, long objectNumber);

    /// <summary>
    /// Marked Flags but numbered 0 to 6 in sequence, so only managerInitialized (1), activeMessage
    /// (2) and childVariable (4) are single bits. lastPropStore is 3, which equals
    /// managerInitialized | activeMessage, and HasFlag(activeMessage) is true both for it and for
    /// activeManager (6).
    /// </summary>
    [Flags]
    internal enum MethodQueue
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager
    }

    /// <summary>
    /// Runs 0 to 6, then addressAvailable jumps to 16 and the rest continue implicitly up to
    /// childAddress at 21; 7 to 15 have no name.
    /// </summary>
    internal enum DomainResolver
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable = 16,
        lockMap,
        rootUri,
        currentName,
        categoryEnabled,
        childAddress
    }

    /// <summary>
    /// Parameterless callback with no return value, hidden from editor completion lists.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate void EmulatorAttribute();

    public enum LineQueue
    {
        lineAvailable = 0,
        managerInitialized
    }

    public enum MenuItemSettings
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    /// <summary>
    /// Zero-based run of five ending at childVariable (4).
    /// </summary>
    public enum MemoryConverter
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable
    }

    public enum MemoryToken
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
    }

    internal enum IconSetContextEditor
    {
        lineAvailable = 1,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable
    }

    public enum DriveToken
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
    }

    internal enum MemorySettingsContextEditor
    {
        lineAvailable = 1,
        managerInitialized,
    }

    public enum NodeScope
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    public enum NodeSettings
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    /// <summary>
    /// Callback receiving a single OptionsInvoker and returning nothing.
    /// </summary>
    internal delegate void FormScope(OptionsInvoker gs);

    public enum FunctionSettings
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    /// <summary>
    /// Flag bits 1, 2, 4, 256 and 512, with 0 as the empty set. activeManager aliases
    /// messageCollection, so both names test the same bit (512) and ToString shows only one of
    /// them.
    /// </summary>
    [Flags]
    internal enum FileListContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 4,
        childVariable = 256,
        messageCollection = 512,
        activeManager = messageCollection
    }

    public enum FormManager
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection
    }

    /// <summary>
    /// Starts at -1, so managerInitialized is 0, and a zeroed field or
    /// default(FormSiteContextEditor) holds managerInitialized rather than lineAvailable;
    /// messageCollection ends at 4.
    /// </summary>
    public enum FormSiteContextEditor
    {
        lineAvailable = -1,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection
    }

    public enum FileDesigner
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager
    }

    public enum DomainSerializer
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable
    }

    public enum ImageHelper
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    public enum LineEventArgs
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    /// <summary>
    /// Explicit, unordered values 4, 6, 0 and 36; activeMessage is 0 and so is the default.
    /// </summary>
    public enum EditorSerializer
    {
        lineAvailable = 4,
        managerInitialized = 6,
        activeMessage = 0,
        lastPropStore = 36
    }

    /// <summary>
    /// Zero-based run of eleven ending at currentName (10).
    /// </summary>
    public enum ImageResolver
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap,
        rootUri,
        currentName
    }

    public enum FunctionAttribute
    {
        lineAvailable = 0,
        managerInitialized
    }

    public enum LineScope
    {
        lineAvailable = 0,

        managerInitialized,

        activeMessage,

        lastPropStore,

        childVariable
    }

    /// <summary>
    /// Two flag bits, 1 and 2. With no zero member an empty combination prints as 0, and 3 prints
    /// as both names joined by a comma.
    /// </summary>
    [Flags]
    public enum NetworkHelper
    {
        lineAvailable = 1 << 0,

        managerInitialized = 1 << 1

    }

    /// <summary>
    /// Each member is a single bit, and bits 3 to 11 carry no name. activeManager and logHeader are
    /// both 1 &lt;&lt; 25, so HasFlag cannot tell them apart.
    /// </summary>
    [Flags]
    internal enum GroupManager
    {
        lineAvailable = 1 << 0,
        managerInitialized = 1 << 1,
        activeMessage = 1 << 2,
        lastPropStore = 1 << 14,
        childVariable = 1 << 15,
        messageCollection = 1 << 16,
        activeManager = 1 << 25,
        addressAvailable = 1 << 12,
        lockMap = 1 << 13,
        rootUri = 1 << 20,
        currentName = 1 << 22,
        categoryEnabled = 1 << 23,
        childAddress = 1 << 24,
        /// <summary>
        /// Shares bit 25 with activeManager, so ToString of that bit yields only one of the two
        /// names.
        /// </summary>
        logHeader = 1 << 25,
        sessionEnabled = 1 << 17,
        dataHeader = 1 << 18,
        categorySet = 1 << 19,
        nextWrapper = 1 << 21,
        managerEnabled = 1 << 26
    }

    public enum NetworkLayout
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable
    }

    /// <summary>
    /// Starts at -1, so managerInitialized is 0 and is the default. Implicit numbering then runs
    /// without gaps up to generatorSet at 33, giving 35 members.
    /// </summary>
    public enum MenuItemProvider
    {
        lineAvailable = -1,
        managerInitialized = 0,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap,
        rootUri,
        currentName,
        categoryEnabled,
        childAddress,
        logHeader,
        sessionEnabled,
        dataHeader,
        categorySet,
        nextWrapper,
        managerEnabled,
        idAvailable,
        rootWindow,
        sessionDisposed,
        firstPath,
        lineHeader,
        reasonPosition,
        nameCount,
        currentCategory,
        currentSyncObject,
        pathCount,
        windowSet,
        captionCache,
        lastUrl,
        childContainer,
        keywordsLength,
        generatorSet
    }

    public enum NetworkOptions
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    public enum EditorFactory
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    public enum MenuSerializer
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    public enum ImageType
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    public enum NetworkSerializer
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage
    }

    /// <summary>
    /// Same -1 start: managerInitialized is 0 and is the default, and lockMap ends at 7.
    /// </summary>
    public enum FileTable
    {
        lineAvailable = -1,
        managerInitialized,
        activeMessage,

        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap
    }

    /// <summary>
    /// Hidden members are still part of the contract, and an implementer must provide each of them.
    /// Most operations take one DialogOptions and return nothing, so their effects surface only
    /// through that argument or the implementer's state.
    /// </summary>
    public interface OptionsLayout
    {
        /// <summary>
        /// Only a getter is declared, yet the returned dictionary can still be changed through its
        /// own methods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Dictionary<string, string> DetachStore
        {
            get;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        ActionEventArgs PublishReference(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, int childVariable);
        /// <summary>
        /// Two overloads: one takes four ints, the other an int array plus four ints, so the first
        /// argument's type selects the overload.
        /// </summary>
        FormAttribute ProcessMenu(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore);
        FormAttribute ProcessMenu(int[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SelectMenuItem(FormAttribute lineAvailable, ActionEventArgs managerInitialized, PartitionAttribute activeMessage, PartitionAttribute lastPropStore, ResourceTree childVariable, int messageCollection, double activeManager, double addressAvailable, bool lockMap);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void DisableAssistant();
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddAssembly();
        /// <summary>
        /// Returns an OptionsLayout; whether that is a new instance or the same one is up to the
        /// implementer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        OptionsLayout CopyMethod();
        [EditorBrowsable(EditorBrowsableState.Never)]
        void DisposeGroup(int lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SaveAspect(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void OrderComponent(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ExitToolbar(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EditBuilder(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void FreeView(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RemoveGroup(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ShowConnection(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SelectProcess(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void DetachVector(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BuildBitmap(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void CloneMenuItem(DialogOptions lineAvailable);
        /// <summary>
        /// Takes a DialogOptions plus an object-to-object dictionary, the same shape as
        /// ResolveNetwork.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void DetachRegistry(DialogOptions lineAvailable, Dictionary<object, object> managerInitialized);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ResolveNetwork(DialogOptions lineAvailable, Dictionary<object, object> managerInitialized);
        /// <summary>
        /// Takes a DialogOptions plus two doubles, the same shape as ChangeDomain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ViewVector(DialogOptions lineAvailable, double managerInitialized, double activeMessage);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void LoadReference(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void QuoteComponent(DialogOptions lineAvailable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ChangeDomain(DialogOptions lineAvailable, double managerInitialized, double activeMessage);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void CleanComponent(DialogOptions lineAvailable);
    }

    /// <summary>
    /// Most methods return MenuItemTable, so calls can be chained. DisableAssistant is overloaded
    /// with one or two MenuItemTable operands plus a PartitionAttribute.
    /// </summary>
    public interface MenuItemTable
    {
        object DetachStore
        {
            get;
        }

        PartitionAttribute PublishReference
        {
            get;
        }

        MenuItemTable ProcessMenu(PartitionAttribute lineAvailable);
        MenuItemTable SelectMenuItem(PartitionAttribute lineAvailable);
        MenuItemTable DisableAssistant(MenuItemTable lineAvailable, PartitionAttribute managerInitialized);
        MenuItemTable DisableAssistant(MenuItemTable lineAvailable, MenuItemTable managerInitialized, PartitionAttribute activeMessage);
        MenuItemTable AddAssembly(MenuItemTable lineAvailable, MenuItemTable managerInitialized);
        /// <summary>
        /// Maps five ints to one int, while DisposeGroup returns a byte array for two int
        /// arguments.
        /// </summary>
        int CopyMethod(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable);
        byte[] DisposeGroup(int lineAvailable, int managerInitialized);
        void SaveAspect(byte lineAvailable);
        void OrderComponent(ResourceSerializer lineAvailable);
        object ExitToolbar();
    }

    /// <summary>
    /// Values are 2 and 1, with no zero member, so default(MenuLoader) is unnamed.
    /// NetworkCollection receives this type as its fillMode argument.
    /// </summary>
    public enum MenuLoader
    {
        lineAvailable = 2,
        managerInitialized = 1
    }

    /// <summary>
    /// Zero-based run of eleven ending at currentName (10).
    /// </summary>
    public enum ImageStack
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap,
        rootUri,
        currentName
    }

    public enum GroupStack
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    /// <summary>
    /// Starts at 1, giving values 1 to 3; the trailing comma adds no member.
    /// </summary>
    internal enum DriveQueueContextEditor
    {
        lineAvailable = 1,
        managerInitialized,
        activeMessage,
    }

    internal enum DomainDesigner
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore
    }

    public enum EmulatorScopeContextEditor
    {
        lineAvailable = 0,
        managerInitialized
    }

    /// <summary>
    /// Zero-based run of eight ending at addressAvailable (7).
    /// </summary>
    public enum IconManager
    {
        lineAvailable = 0,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable
    }

    /// <summary>
    /// Returns bool and takes the message as a Func&lt;string&gt;, so a handler can skip building
    /// the text by never invoking the factory. exception defaults to null, and args collects any
    /// extra values.
    /// </summary>
    internal delegate bool Logger(LogLevel level, Func<string> messageFactory, Exception exception = null, params object[] args);

    /// <summary>
    /// Compile-time string constants with embedded \n line breaks. Being const, their values are
    /// copied into each calling assembly at build time, so changing them requires callers to be
    /// rebuilt.
    /// </summary>
    internal static class LineSetContextEditor
    {
        public const string lineAvailable = "Please provide a valid license key.\nVisit https://licensing.example/jpeg2000/ for more info.";
        /// <summary>
        /// Contains format slots {0} and {1}, so it is meant for string.Format with two arguments;
        /// passing fewer throws FormatException.
        /// </summary>
        public const string managerInitialized = "This build of Jpeg2000.Net library requires maintenance through {0}.\nYour license includes maintenance through {1}.\nPlease update your license at https://licensing.example/jpeg2000/";
        public const string activeMessage = "Your temporary license key is expired.\nPlease replace it with permanent license key.\nСontact support@licensing.example if you have any questions.";
    }

    /// <summary>
    /// Zero-based pair whose default is lineAvailable.
    /// </summary>
    public enum MethodEventArgsContextEditor
    {
        lineAvailable = 0,
        managerInitialized
    }

    /// <summary>
    /// Callback taking a BuilderSerializer path, an OptionsInvoker, a MenuLoader fill mode and a
    /// flag for whether the path is text; it returns nothing.
    /// </summary>
    internal delegate void NetworkCollection(BuilderSerializer path, OptionsInvoker gs, MenuLoader fillMode, bool isTextPath);

}
