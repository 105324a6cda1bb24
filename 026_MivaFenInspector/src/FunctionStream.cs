/*
 * Keeps three parallel static tables, filled once by the static constructor: names in
 * sessionEnabled, texts in dataHeader and PackageSerializer values in categorySet. Each slot is
 * chosen by a looked-up index. The lookup methods find a name's position with Array.IndexOf on the
 * names table and reuse that position in the other two tables, so an entry at one index in each
 * table belongs together. PublishReference returns the matching text, ProcessMenu the matching
 * category and SelectMenuItem the bare result of the same index test. DetachStore hands out the
 * names array itself.
 */
using System;

namespace MivaFen.Inspector
{
    public class FunctionStream
    {
        /// <summary>
        /// Returns the static array itself, not a copy, so a caller writing into it changes what
        /// every later lookup matches.
        /// </summary>
        public static string[] DetachStore()
        {
            return sessionEnabled;
        }

        /// <summary>
        /// Key table; a name's index here selects the entry in dataHeader and categorySet.
        /// </summary>
        private static string[] sessionEnabled;

        /// <summary>
        /// Fixed string values for callers; the lookup methods match against sessionEnabled, which
        /// is filled from NavigateXmlFile, not from these constants.
        /// </summary>
        public const string lineAvailable = "Approved";
        public const string managerInitialized = "AsIs";
        public const string activeMessage = "Confidential";
        public const string lastPropStore = "Departmental";
        public const string childVariable = "Draft";
        public const string messageCollection = "Experimental";
        public const string activeManager = "Expired";
        public const string addressAvailable = "Final";
        public const string lockMap = "ForComment";
        public const string rootUri = "ForPublicRelease";
        public const string currentName = "NotApproved";
        public const string categoryEnabled = "NotForPublicRelease";
        public const string childAddress = "Sold";
        public const string logHeader = "TopSecret";

        /// <summary>
        /// Text for each name, read by PublishReference at the name's index.
        /// </summary>
        private static string[] dataHeader;

        /// <summary>
        /// Category for each name, read by ProcessMenu at the name's index.
        /// </summary>
        private static PackageSerializer[] categorySet;

        /// <summary>
        /// The array sizes and every slot index come from SaveLine lookups. An index outside an
        /// array would throw here, and the type would then fail to initialize with
        /// TypeInitializationException. Each table is filled in a local array first and assigned to
        /// its field only when complete.
        /// </summary>
        static FunctionStream()
        {
            string[] names = new string[PaneManagerContextEditor.SaveLine(2651579)];
            names[PaneManagerContextEditor.SaveLine(2651583)] = IconConverterContextEditor.NavigateXmlFile(20211);
            names[PaneManagerContextEditor.SaveLine(2651587)] = IconConverterContextEditor.NavigateXmlFile(20228);
            names[PaneManagerContextEditor.SaveLine(2651591)] = IconConverterContextEditor.NavigateXmlFile(20237);
            names[PaneManagerContextEditor.SaveLine(2651595)] = IconConverterContextEditor.NavigateXmlFile(20262);
            names[PaneManagerContextEditor.SaveLine(2651599)] = IconConverterContextEditor.NavigateXmlFile(20200);
            names[PaneManagerContextEditor.SaveLine(2651603)] = IconConverterContextEditor.NavigateXmlFile(20287);
            names[PaneManagerContextEditor.SaveLine(2651607)] = IconConverterContextEditor.NavigateXmlFile(20312);
            names[PaneManagerContextEditor.SaveLine(2651611)] = IconConverterContextEditor.NavigateXmlFile(20327);
            names[PaneManagerContextEditor.SaveLine(2651615)] = IconConverterContextEditor.NavigateXmlFile(20338);
            names[PaneManagerContextEditor.SaveLine(2651619)] = IconConverterContextEditor.NavigateXmlFile(20359);
            names[PaneManagerContextEditor.SaveLine(2651623)] = IconConverterContextEditor.NavigateXmlFile(20392);
            names[PaneManagerContextEditor.SaveLine(2651627)] = IconConverterContextEditor.NavigateXmlFile(20415);
            names[PaneManagerContextEditor.SaveLine(2651631)] = IconConverterContextEditor.NavigateXmlFile(20454);
            names[PaneManagerContextEditor.SaveLine(2651635)] = IconConverterContextEditor.NavigateXmlFile(20463);
            sessionEnabled = names;

            string[] texts = new string[PaneManagerContextEditor.SaveLine(2651639)];
            texts[PaneManagerContextEditor.SaveLine(2651643)] = IconConverterContextEditor.NavigateXmlFile(664690);
            texts[PaneManagerContextEditor.SaveLine(2651647)] = IconConverterContextEditor.NavigateXmlFile(664707);
            texts[PaneManagerContextEditor.SaveLine(2651651)] = IconConverterContextEditor.NavigateXmlFile(664718);
            texts[PaneManagerContextEditor.SaveLine(2651655)] = IconConverterContextEditor.NavigateXmlFile(664743);
            texts[PaneManagerContextEditor.SaveLine(2651659)] = IconConverterContextEditor.NavigateXmlFile(664768);
            texts[PaneManagerContextEditor.SaveLine(2651663)] = IconConverterContextEditor.NavigateXmlFile(664779);
            texts[PaneManagerContextEditor.SaveLine(2651667)] = IconConverterContextEditor.NavigateXmlFile(664804);
            texts[PaneManagerContextEditor.SaveLine(2651671)] = IconConverterContextEditor.NavigateXmlFile(664819);
            texts[PaneManagerContextEditor.SaveLine(2651675)] = IconConverterContextEditor.NavigateXmlFile(664830);
            texts[PaneManagerContextEditor.SaveLine(2651679)] = IconConverterContextEditor.NavigateXmlFile(664853);
            texts[PaneManagerContextEditor.SaveLine(2651683)] = IconConverterContextEditor.NavigateXmlFile(664890);
            texts[PaneManagerContextEditor.SaveLine(2651687)] = IconConverterContextEditor.NavigateXmlFile(664915);
            texts[PaneManagerContextEditor.SaveLine(2651691)] = IconConverterContextEditor.NavigateXmlFile(664960);
            texts[PaneManagerContextEditor.SaveLine(2651695)] = IconConverterContextEditor.NavigateXmlFile(664969);
            dataHeader = texts;

            PackageSerializer[] categories = new PackageSerializer[PaneManagerContextEditor.SaveLine(2651699)];
            // Several slots share the same category. Each value belongs to the name stored at the
            // same looked-up index, not to its position in this list.
            categories[PaneManagerContextEditor.SaveLine(2651703)] = PackageSerializer.JoinLine;
            categories[PaneManagerContextEditor.SaveLine(2651707)] = PackageSerializer.AllocateAction;
            categories[PaneManagerContextEditor.SaveLine(2651711)] = PackageSerializer.DisableAssistant;
            categories[PaneManagerContextEditor.SaveLine(2651715)] = PackageSerializer.AllocateAction;
            categories[PaneManagerContextEditor.SaveLine(2651719)] = PackageSerializer.AllocateAction;
            categories[PaneManagerContextEditor.SaveLine(2651723)] = PackageSerializer.AllocateAction;
            categories[PaneManagerContextEditor.SaveLine(2651727)] = PackageSerializer.DisableAssistant;
            categories[PaneManagerContextEditor.SaveLine(2651731)] = PackageSerializer.JoinLine;
            categories[PaneManagerContextEditor.SaveLine(2651735)] = PackageSerializer.AllocateAction;
            categories[PaneManagerContextEditor.SaveLine(2651739)] = PackageSerializer.JoinLine;
            categories[PaneManagerContextEditor.SaveLine(2651743)] = PackageSerializer.DisableAssistant;
            categories[PaneManagerContextEditor.SaveLine(2651747)] = PackageSerializer.DisableAssistant;
            categories[PaneManagerContextEditor.SaveLine(2651751)] = PackageSerializer.JoinLine;
            categories[PaneManagerContextEditor.SaveLine(2651755)] = PackageSerializer.DisableAssistant;
            categorySet = categories;
        }

        /// <summary>
        /// Private constructor so no instances are made; every member is static.
        /// </summary>
        private FunctionStream()
        {
        }

        /// <summary>
        /// Array.IndexOf accepts null and matches it against null entries. When the guarded test on
        /// the index holds, the text at that slot is returned; otherwise "" is returned.
        /// </summary>
        public static string PublishReference(string lineAvailable)
        {
            int a = Array.IndexOf(sessionEnabled, lineAvailable);

            // The index is compared with one looked-up number, and the 1/0 result with another;
            // dataHeader is read only when the two agree.
            if (((a == PaneManagerContextEditor.SaveLine(2651555)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2651559))
            {
                return dataHeader[a];
            }
            else
                return "";
        }

        /// <summary>
        /// Same index test as PublishReference; names that fail it get DisableAssistant.
        /// </summary>
        public static PackageSerializer ProcessMenu(string lineAvailable)
        {
            int a = Array.IndexOf(sessionEnabled, lineAvailable);

            if (((a == PaneManagerContextEditor.SaveLine(2651563)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2651567))
            {
                return categorySet[a];
            }
            else
                return PackageSerializer.DisableAssistant;
        }

        /// <summary>
        /// Returns the same test that guards the table reads in the two methods above, without
        /// reading any table.
        /// </summary>
        public static bool SelectMenuItem(string lineAvailable)
        {
            return ((Array.IndexOf(sessionEnabled, lineAvailable) == PaneManagerContextEditor.SaveLine(2651571)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2651575);
        }
    }
}
