namespace MivaFen.Inspector.Properties {
    // Strongly-typed access to Resources.resx (the file was not in the repository; written with the entries the code reads).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MivaFen.Inspector.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AbstractLOB {
            get {
                return ResourceManager.GetString("AbstractLOB", resourceCulture);
            }
        }
        
        internal static string AddCommands {
            get {
                return ResourceManager.GetString("AddCommands", resourceCulture);
            }
        }
        
        internal static string AddingUpTo100 {
            get {
                return ResourceManager.GetString("AddingUpTo100", resourceCulture);
            }
        }
        
        internal static string AdmitObject {
            get {
                return ResourceManager.GetString("AdmitObject", resourceCulture);
            }
        }
        
        internal static string ArrayRuntime {
            get {
                return ResourceManager.GetString("ArrayRuntime", resourceCulture);
            }
        }
        
        internal static string AsyncAddr {
            get {
                return ResourceManager.GetString("AsyncAddr", resourceCulture);
            }
        }
        
        internal static string AttachHtml {
            get {
                return ResourceManager.GetString("AttachHtml", resourceCulture);
            }
        }
        
        internal static string AttachNetwork {
            get {
                return ResourceManager.GetString("AttachNetwork", resourceCulture);
            }
        }
        
        internal static string BaseValue {
            get {
                return ResourceManager.GetString("BaseValue", resourceCulture);
            }
        }
        
        internal static string BroadcasterKeyword {
            get {
                return ResourceManager.GetString("BroadcasterKeyword", resourceCulture);
            }
        }
        
        internal static string CacheLimit {
            get {
                return ResourceManager.GetString("CacheLimit", resourceCulture);
            }
        }
        
        internal static string CacheUp {
            get {
                return ResourceManager.GetString("CacheUp", resourceCulture);
            }
        }
        
        internal static string Caption {
            get {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }
        
        internal static string ClientHandler {
            get {
                return ResourceManager.GetString("ClientHandler", resourceCulture);
            }
        }
        
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        internal static string CommandProps {
            get {
                return ResourceManager.GetString("CommandProps", resourceCulture);
            }
        }
        
        internal static string ComponentToggle {
            get {
                return ResourceManager.GetString("ComponentToggle", resourceCulture);
            }
        }
        
        internal static string ConfigEditor {
            get {
                return ResourceManager.GetString("ConfigEditor", resourceCulture);
            }
        }
        
        internal static string DbToggle {
            get {
                return ResourceManager.GetString("DbToggle", resourceCulture);
            }
        }
        
        internal static string DisposingTheMethod {
            get {
                return ResourceManager.GetString("DisposingTheMethod", resourceCulture);
            }
        }
        
        internal static string DocsMasterToken {
            get {
                return ResourceManager.GetString("DocsMasterToken", resourceCulture);
            }
        }
        
        internal static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        internal static string DraftsRuntimeEvents {
            get {
                return ResourceManager.GetString("DraftsRuntimeEvents", resourceCulture);
            }
        }
        
        internal static string DraftsTemplate {
            get {
                return ResourceManager.GetString("DraftsTemplate", resourceCulture);
            }
        }
        
        internal static string EchoLeading {
            get {
                return ResourceManager.GetString("EchoLeading", resourceCulture);
            }
        }
        
        internal static string EchoLeer {
            get {
                return ResourceManager.GetString("EchoLeer", resourceCulture);
            }
        }
        
        internal static string Ellipsis {
            get {
                return ResourceManager.GetString("Ellipsis", resourceCulture);
            }
        }
        
        internal static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        internal static string EngineConnection {
            get {
                return ResourceManager.GetString("EngineConnection", resourceCulture);
            }
        }
        
        internal static string EventDiagram {
            get {
                return ResourceManager.GetString("EventDiagram", resourceCulture);
            }
        }
        
        internal static string ExactStyle {
            get {
                return ResourceManager.GetString("ExactStyle", resourceCulture);
            }
        }
        
        internal static string ExecutionProps {
            get {
                return ResourceManager.GetString("ExecutionProps", resourceCulture);
            }
        }
        
        internal static string ExitAction {
            get {
                return ResourceManager.GetString("ExitAction", resourceCulture);
            }
        }
        
        internal static string FileHandlerKeyword {
            get {
                return ResourceManager.GetString("FileHandlerKeyword", resourceCulture);
            }
        }
        
        internal static string FilterEngine {
            get {
                return ResourceManager.GetString("FilterEngine", resourceCulture);
            }
        }
        
        internal static string FilterType {
            get {
                return ResourceManager.GetString("FilterType", resourceCulture);
            }
        }
        
        internal static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        internal static string FolderChild {
            get {
                return ResourceManager.GetString("FolderChild", resourceCulture);
            }
        }
        
        internal static string Form1 {
            get {
                return ResourceManager.GetString("Form1", resourceCulture);
            }
        }
        
        internal static string Form2 {
            get {
                return ResourceManager.GetString("Form2", resourceCulture);
            }
        }
        
        internal static string FormatFloat {
            get {
                return ResourceManager.GetString("FormatFloat", resourceCulture);
            }
        }
        
        internal static string GetColumns {
            get {
                return ResourceManager.GetString("GetColumns", resourceCulture);
            }
        }
        
        internal static string GetEntry {
            get {
                return ResourceManager.GetString("GetEntry", resourceCulture);
            }
        }
        
        internal static string GetTree {
            get {
                return ResourceManager.GetString("GetTree", resourceCulture);
            }
        }
        
        internal static string GroupsFlush {
            get {
                return ResourceManager.GetString("GroupsFlush", resourceCulture);
            }
        }
        
        internal static string IIm {
            get {
                return ResourceManager.GetString("IIm", resourceCulture);
            }
        }
        
        internal static string Icon {
            get {
                return ResourceManager.GetString("Icon", resourceCulture);
            }
        }
        
        internal static string IncGen {
            get {
                return ResourceManager.GetString("IncGen", resourceCulture);
            }
        }
        
        internal static string InvestmentRoutingProps {
            get {
                return ResourceManager.GetString("InvestmentRoutingProps", resourceCulture);
            }
        }
        
        internal static string LINEGOALS {
            get {
                return ResourceManager.GetString("LINEGOALS", resourceCulture);
            }
        }
        
        internal static string Label1 {
            get {
                return ResourceManager.GetString("Label1", resourceCulture);
            }
        }
        
        internal static string Least {
            get {
                return ResourceManager.GetString("Least", resourceCulture);
            }
        }
        
        internal static string MAXRECK1 {
            get {
                return ResourceManager.GetString("MAXRECK1", resourceCulture);
            }
        }
        
        internal static string MathPowertoyTransformRunAsync {
            get {
                return ResourceManager.GetString("MathPowertoyTransformRunAsync", resourceCulture);
            }
        }
        
        internal static string MediaArray {
            get {
                return ResourceManager.GetString("MediaArray", resourceCulture);
            }
        }
        
        internal static string MediaQueryState {
            get {
                return ResourceManager.GetString("MediaQueryState", resourceCulture);
            }
        }
        
        internal static string MenuProps {
            get {
                return ResourceManager.GetString("MenuProps", resourceCulture);
            }
        }
        
        internal static string MethodOperations {
            get {
                return ResourceManager.GetString("MethodOperations", resourceCulture);
            }
        }
        
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        internal static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        
        internal static string OpTj {
            get {
                return ResourceManager.GetString("OpTj", resourceCulture);
            }
        }
        
        internal static string OpacityKey {
            get {
                return ResourceManager.GetString("OpacityKey", resourceCulture);
            }
        }
        
        internal static string OperationProps {
            get {
                return ResourceManager.GetString("OperationProps", resourceCulture);
            }
        }
        
        internal static string OperationStyle {
            get {
                return ResourceManager.GetString("OperationStyle", resourceCulture);
            }
        }
        
        internal static string Outline {
            get {
                return ResourceManager.GetString("Outline", resourceCulture);
            }
        }
        
        internal static string ParentHandle {
            get {
                return ResourceManager.GetString("ParentHandle", resourceCulture);
            }
        }
        
        internal static string PdfHandle {
            get {
                return ResourceManager.GetString("PdfHandle", resourceCulture);
            }
        }
        
        internal static string PingTheServer {
            get {
                return ResourceManager.GetString("PingTheServer", resourceCulture);
            }
        }
        
        internal static string PowertoyStyle {
            get {
                return ResourceManager.GetString("PowertoyStyle", resourceCulture);
            }
        }
        
        internal static string ProcessEvent {
            get {
                return ResourceManager.GetString("ProcessEvent", resourceCulture);
            }
        }
        
        internal static string ProcessPath {
            get {
                return ResourceManager.GetString("ProcessPath", resourceCulture);
            }
        }
        
        internal static string ProgramCmdRoot {
            get {
                return ResourceManager.GetString("ProgramCmdRoot", resourceCulture);
            }
        }
        
        internal static string PropBackground {
            get {
                return ResourceManager.GetString("PropBackground", resourceCulture);
            }
        }
        
        internal static string PropColor {
            get {
                return ResourceManager.GetString("PropColor", resourceCulture);
            }
        }
        
        internal static string PropFilter {
            get {
                return ResourceManager.GetString("PropFilter", resourceCulture);
            }
        }
        
        internal static string PropFilters {
            get {
                return ResourceManager.GetString("PropFilters", resourceCulture);
            }
        }
        
        internal static string PropMustBeDeviceBasedColor {
            get {
                return ResourceManager.GetString("PropMustBeDeviceBasedColor", resourceCulture);
            }
        }
        
        internal static string PropOpacity {
            get {
                return ResourceManager.GetString("PropOpacity", resourceCulture);
            }
        }
        
        internal static string PropSubtype {
            get {
                return ResourceManager.GetString("PropSubtype", resourceCulture);
            }
        }
        
        internal static string PropType {
            get {
                return ResourceManager.GetString("PropType", resourceCulture);
            }
        }
        
        internal static string QueryOutput {
            get {
                return ResourceManager.GetString("QueryOutput", resourceCulture);
            }
        }
        
        internal static string QuickityProps {
            get {
                return ResourceManager.GetString("QuickityProps", resourceCulture);
            }
        }
        
        internal static string RangeStart {
            get {
                return ResourceManager.GetString("RangeStart", resourceCulture);
            }
        }
        
        internal static string RegionKeyword {
            get {
                return ResourceManager.GetString("RegionKeyword", resourceCulture);
            }
        }
        
        internal static string RemovingTheProcess {
            get {
                return ResourceManager.GetString("RemovingTheProcess", resourceCulture);
            }
        }
        
        internal static string ResPartition {
            get {
                return ResourceManager.GetString("ResPartition", resourceCulture);
            }
        }
        
        internal static string ResourceName {
            get {
                return ResourceManager.GetString("ResourceName", resourceCulture);
            }
        }
        
        internal static string Row_326 {
            get {
                return ResourceManager.GetString("Row_326", resourceCulture);
            }
        }
        
        internal static string Row_389 {
            get {
                return ResourceManager.GetString("Row_389", resourceCulture);
            }
        }
        
        internal static string ScreenDictionary {
            get {
                return ResourceManager.GetString("ScreenDictionary", resourceCulture);
            }
        }
        
        internal static string SelectionSymbol {
            get {
                return ResourceManager.GetString("SelectionSymbol", resourceCulture);
            }
        }
        
        internal static string ServerStyle {
            get {
                return ResourceManager.GetString("ServerStyle", resourceCulture);
            }
        }
        
        internal static string SetBranch {
            get {
                return ResourceManager.GetString("SetBranch", resourceCulture);
            }
        }
        
        internal static string SetNamed {
            get {
                return ResourceManager.GetString("SetNamed", resourceCulture);
            }
        }
        
        internal static string SetProbe {
            get {
                return ResourceManager.GetString("SetProbe", resourceCulture);
            }
        }
        
        internal static string SetTextMatrix {
            get {
                return ResourceManager.GetString("SetTextMatrix", resourceCulture);
            }
        }
        
        internal static string SortEvents {
            get {
                return ResourceManager.GetString("SortEvents", resourceCulture);
            }
        }
        
        internal static string ToplevelOptions {
            get {
                return ResourceManager.GetString("ToplevelOptions", resourceCulture);
            }
        }
        
        internal static string ToplevelRoot {
            get {
                return ResourceManager.GetString("ToplevelRoot", resourceCulture);
            }
        }
        
        internal static string ToplevelTags {
            get {
                return ResourceManager.GetString("ToplevelTags", resourceCulture);
            }
        }
        
        internal static string ToplevelToken {
            get {
                return ResourceManager.GetString("ToplevelToken", resourceCulture);
            }
        }
        
        internal static string TraceProps {
            get {
                return ResourceManager.GetString("TraceProps", resourceCulture);
            }
        }
        
        internal static string TransformSrc {
            get {
                return ResourceManager.GetString("TransformSrc", resourceCulture);
            }
        }
        
        internal static string UnitTests {
            get {
                return ResourceManager.GetString("UnitTests", resourceCulture);
            }
        }
        
        internal static string ValAlpha {
            get {
                return ResourceManager.GetString("ValAlpha", resourceCulture);
            }
        }
        
        internal static string ValAsciiHexDecode {
            get {
                return ResourceManager.GetString("ValAsciiHexDecode", resourceCulture);
            }
        }
        
        internal static string ValLuminosity {
            get {
                return ResourceManager.GetString("ValLuminosity", resourceCulture);
            }
        }
        
        internal static string ValXObject {
            get {
                return ResourceManager.GetString("ValXObject", resourceCulture);
            }
        }
        
        internal static string WARNING {
            get {
                return ResourceManager.GetString("WARNING", resourceCulture);
            }
        }
        
        internal static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
        
        internal static string WindowListHelper {
            get {
                return ResourceManager.GetString("WindowListHelper", resourceCulture);
            }
        }
        
        internal static string WindowWidth {
            get {
                return ResourceManager.GetString("WindowWidth", resourceCulture);
            }
        }
        
        internal static string app_offline {
            get {
                return ResourceManager.GetString("app_offline", resourceCulture);
            }
        }
        
        internal static string application__plus {
            get {
                return ResourceManager.GetString("application__plus", resourceCulture);
            }
        }
        
        internal static string brick__pencil {
            get {
                return ResourceManager.GetString("brick__pencil", resourceCulture);
            }
        }
        
        internal static string building_red {
            get {
                return ResourceManager.GetString("building_red", resourceCulture);
            }
        }
        
        internal static string calendar_add_reminder {
            get {
                return ResourceManager.GetString("calendar_add_reminder", resourceCulture);
            }
        }
        
        internal static string chart_bar_alt_2 {
            get {
                return ResourceManager.GetString("chart_bar_alt_2", resourceCulture);
            }
        }
        
        internal static string cog__exclamation {
            get {
                return ResourceManager.GetString("cog__exclamation", resourceCulture);
            }
        }
        
        internal static string comment_edit {
            get {
                return ResourceManager.GetString("comment_edit", resourceCulture);
            }
        }
        
        internal static string computer_chip {
            get {
                return ResourceManager.GetString("computer_chip", resourceCulture);
            }
        }
        
        internal static string connection_small_add {
            get {
                return ResourceManager.GetString("connection_small_add", resourceCulture);
            }
        }
        
        internal static string cross_script {
            get {
                return ResourceManager.GetString("cross_script", resourceCulture);
            }
        }
        
        internal static string display {
            get {
                return ResourceManager.GetString("display", resourceCulture);
            }
        }
        
        internal static string document__minus {
            get {
                return ResourceManager.GetString("document__minus", resourceCulture);
            }
        }
        
        internal static string dpi200 {
            get {
                return ResourceManager.GetString("dpi200", resourceCulture);
            }
        }
        
        internal static string fish_alt {
            get {
                return ResourceManager.GetString("fish_alt", resourceCulture);
            }
        }
        
        internal static string ftp {
            get {
                return ResourceManager.GetString("ftp", resourceCulture);
            }
        }
        
        internal static string lock_go {
            get {
                return ResourceManager.GetString("lock_go", resourceCulture);
            }
        }
        
        internal static string lock_unlock {
            get {
                return ResourceManager.GetString("lock_unlock", resourceCulture);
            }
        }
        
        internal static string marker__minus {
            get {
                return ResourceManager.GetString("marker__minus", resourceCulture);
            }
        }
        
        internal static string money_dollar {
            get {
                return ResourceManager.GetString("money_dollar", resourceCulture);
            }
        }
        
        internal static string navigateForward {
            get {
                return ResourceManager.GetString("navigateForward", resourceCulture);
            }
        }
        
        internal static string page_paste {
            get {
                return ResourceManager.GetString("page_paste", resourceCulture);
            }
        }
        
        internal static string page_white_get {
            get {
                return ResourceManager.GetString("page_white_get", resourceCulture);
            }
        }
        
        internal static string presentation_chart {
            get {
                return ResourceManager.GetString("presentation_chart", resourceCulture);
            }
        }
        
        internal static string processes {
            get {
                return ResourceManager.GetString("processes", resourceCulture);
            }
        }
        
        internal static string quitAll {
            get {
                return ResourceManager.GetString("quitAll", resourceCulture);
            }
        }
        
        internal static string redcross {
            get {
                return ResourceManager.GetString("redcross", resourceCulture);
            }
        }
        
        internal static string reservedrefusedexception_5114 {
            get {
                return ResourceManager.GetString("reservedrefusedexception_5114", resourceCulture);
            }
        }
        
        internal static string screen_message {
            get {
                return ResourceManager.GetString("screen_message", resourceCulture);
            }
        }
        
        internal static string sprColorChange {
            get {
                return ResourceManager.GetString("sprColorChange", resourceCulture);
            }
        }
        
        internal static string sprLineAdjustment {
            get {
                return ResourceManager.GetString("sprLineAdjustment", resourceCulture);
            }
        }
        
        internal static string table__plus {
            get {
                return ResourceManager.GetString("table__plus", resourceCulture);
            }
        }
        
        internal static string table_datadomain_column {
            get {
                return ResourceManager.GetString("table_datadomain_column", resourceCulture);
            }
        }
        
        internal static string tag {
            get {
                return ResourceManager.GetString("tag", resourceCulture);
            }
        }
        
        internal static string telephone_add {
            get {
                return ResourceManager.GetString("telephone_add", resourceCulture);
            }
        }
        
        internal static string transform_move {
            get {
                return ResourceManager.GetString("transform_move", resourceCulture);
            }
        }
        
        internal static string user___minus {
            get {
                return ResourceManager.GetString("user___minus", resourceCulture);
            }
        }
    }
}
