/*
 * ActivatorManager keeps its state in a PDF COS dictionary and reads or writes nested entries
 * through typed properties, creating intermediate dictionaries only when a setter needs them;
 * GroupTree is a plain holder of five values with no logic.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Xamarin.iOS
{
    internal class ActivatorManager
    {
        private PdfCosDictionaryContainer dictionary;
        private IconType mediaClip;
        /// <summary>
        /// Chains to the wrapping constructor, then fills in the Type and S entries and a new
        /// IconType under C. Setting SearchClient to false writes nothing here, because the getter
        /// already returns false when no P dictionary exists.
        /// </summary>
        internal ActivatorManager() : this(new PdfCosDictionaryContainer()) { this.dictionary[PdfNames.Type] = PdfNames.Rendition; this.dictionary[PdfNames.S] = PdfNames.MR; this.ProcessAction = new IconType(); this.SearchClient = false; }
        /// <summary>
        /// Uses the given dictionary as it is; mediaClip stays null until ProcessAction is
        /// assigned, even if the dictionary already has a C entry.
        /// </summary>
        internal ActivatorManager(PdfCosDictionaryContainer dictionary) { this.dictionary = dictionary; }
        internal PdfCosDictionaryContainer ShowVector { get { return dictionary; } }
        internal string AttachNode { get { return dictionary.ExtractLine(DiskService.ShowVector(16535), ""); } set { if (value != null) { dictionary[PdfNames.N] = new PdfCosString(value); } else { dictionary[PdfNames.N] = null; } } }
        /// <summary>
        /// Keeps the wrapper object and its dictionary in the C entry together; assigning null
        /// writes null to C.
        /// </summary>
        internal IconType ProcessAction { get { return mediaClip; } set { mediaClip = value; if (mediaClip != null) { dictionary[PdfNames.C] = mediaClip.ShowVector; } else { dictionary[PdfNames.C] = null; } } }
        /// <summary>
        /// The getter walks P, then BE, and returns false if either is missing. The setter returns
        /// early when the value is unchanged, so reading never creates entries and redundant writes
        /// add no empty P or BE dictionaries.
        /// </summary>
        internal bool SearchClient { get { bool showControls = false; var parameters = dictionary[PdfNames.P] as PdfCosDictionary; if (parameters != null) { var bestEffort = parameters[PdfNames.BE] as PdfCosDictionary; if (bestEffort != null) { showControls = bestEffort.ToggleAssembly(DiskService.ShowVector(12792), false); } } return showControls; } set { if (value != SearchClient) { var parameters = dictionary[PdfNames.P] as PdfCosDictionary; if (parameters == null) { parameters = new PdfCosDictionary(); dictionary[PdfNames.P] = parameters; } var bestEffort = parameters[PdfNames.BE] as PdfCosDictionary; if (bestEffort == null) { bestEffort = new PdfCosDictionary(); parameters[PdfNames.BE] = bestEffort; } bestEffort[PdfNames.C] = new PdfCosBoolean(value); } } }
        /// <summary>
        /// A value of -1.0 means no duration is stored, 0.0 is encoded as S = F with T cleared, and
        /// any positive value sets S = T and stores the number under V in a T dictionary. For
        /// example, 2.5 gives D { S: T, T { S: S, V: 2.5 } }. Negative values other than -1.0
        /// throw. Setting -1.0 removes an existing D and never creates one.
        /// </summary>
        internal double SortQueue { get { double duration = -1.0; var parameters = dictionary[PdfNames.P] as PdfCosDictionary; if (parameters != null) { var bestEffort = parameters[PdfNames.BE] as PdfCosDictionary; if (bestEffort != null) { var durationDictionary = bestEffort[PdfNames.D] as PdfCosDictionary; if (durationDictionary != null) { string durationType = durationDictionary.ExtractLine(DiskService.ShowVector(496), ""); if (durationType == DiskService.ShowVector(24228)) { var timeSpan = durationDictionary[PdfNames.T] as PdfCosDictionary; if (timeSpan != null) { duration = timeSpan.RegisterTeltanex(DiskService.ShowVector(26683), -1.0); } } else if (durationType == DiskService.ShowVector(463)) { duration = 0.0; } } } } return duration; } set { if (value < 0.0) { if (value != -1.0) { throw new ArgumentOutOfRangeException(DiskService.ShowVector(27079), DiskService.ShowVector(27096)); } } if (value != SortQueue) { var parameters = dictionary[PdfNames.P] as PdfCosDictionary; if (parameters == null) { parameters = new PdfCosDictionary(); dictionary[PdfNames.P] = parameters; } var bestEffort = parameters[PdfNames.BE] as PdfCosDictionary; if (bestEffort == null) { bestEffort = new PdfCosDictionary(); parameters[PdfNames.BE] = bestEffort; } var durationDictionary = bestEffort[PdfNames.D] as PdfCosDictionary; if (durationDictionary == null) { if (value != -1.0) { durationDictionary = new PdfCosDictionary(); bestEffort[PdfNames.D] = durationDictionary; } } else if (value == -1.0) { durationDictionary = null; bestEffort.DeleteProcess(DiskService.ShowVector(24223)); } if (durationDictionary != null) { if (value == 0.0) { durationDictionary[PdfNames.S] = PdfNames.F; durationDictionary[PdfNames.T] = null; } else { durationDictionary[PdfNames.S] = PdfNames.T; var timeSpan = durationDictionary[PdfNames.T] as PdfCosDictionary; if (timeSpan == null) { timeSpan = new PdfCosDictionary(); timeSpan[PdfNames.S] = PdfNames.S; durationDictionary[PdfNames.T] = timeSpan; } timeSpan[PdfNames.V] = new PdfCosNumber(value); } } } } }
    }
    /// <summary>
    /// Stores each value as given with no checks or defaults beyond the field type defaults.
    /// </summary>
    internal class GroupTree
    {
        private SolutionHelper processAction;
        private ClientResolver searchClient;
        private uint sortQueue;
        private double addConnection;
        private int printCondition;
        internal GroupTree() { }
        internal SolutionHelper ProcessAction { get { return processAction; } set { processAction = value; } }
        internal ClientResolver SearchClient { get { return searchClient; } set { searchClient = value; } }
        internal uint SortQueue { get { return sortQueue; } set { sortQueue = value; } }
        internal double AddConnection { get { return addConnection; } set { addConnection = value; } }
        internal int PrintCondition { get { return printCondition; } set { printCondition = value; } }
    }
}
