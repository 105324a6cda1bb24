/*
 * Resolves a name string to a group of lookup tables, then answers per-code queries against the
 * group it picked. OpenStub fills activePropStore, which is one of the static name-to-index
 * dictionaries. SearchToolbox first turns its argument into a canonical name with AddOutline. It
 * then stores one dictionary and one array of byte arrays in filterHandle and valuesEnabled, and
 * builds the single encoding record returned by DisconnectClient. DeletePane and CleanDisk go
 * between codes and names through captionSet, and DeletePane uses the pair that SearchToolbox last
 * stored. QuoteDomain makes the same choice of name without instance state and returns
 * code/code/value triples.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class XmlFileOptions : PathSite
{
	/// <summary>
	/// Replaces activePropStore with a new dictionary that maps each name returned by
	/// MenuItemOptions.ShowDomain to a position from 0 to 222. SearchToolbox and QuoteDomain use
	/// these positions to index valuesEnabled or an int array. Each call builds a new dictionary
	/// rather than adding to the old one.
	/// </summary>
	private static void OpenStub ()
	{
		activePropStore = new System.Collections.Generic.Dictionary<string, int>();
// The indexer is used rather than Add, so a key that is already present is overwritten and does
// not throw. If ShowDomain returns the same string for a repeated argument, that key keeps the
// last index written. For example, 31129 is written with 13 and later with 140, and 32041 is
// written several times, ending at 125.
activePropStore[MenuItemOptions.ShowDomain(30922)] = 0;
activePropStore[MenuItemOptions.ShowDomain(30933)] = 1;
activePropStore[MenuItemOptions.ShowDomain(30946)] = 2;
activePropStore[MenuItemOptions.ShowDomain(30963)] = 3;
activePropStore[MenuItemOptions.ShowDomain(30984)] = 4;
activePropStore[MenuItemOptions.ShowDomain(30997)] = 5;
activePropStore[MenuItemOptions.ShowDomain(31012)] = 6;
activePropStore[MenuItemOptions.ShowDomain(31807)] = 7;
activePropStore[MenuItemOptions.ShowDomain(31052)] = 8;
activePropStore[MenuItemOptions.ShowDomain(31071)] = 9;
activePropStore[MenuItemOptions.ShowDomain(31092)] = 10;
activePropStore[MenuItemOptions.ShowDomain(31109)] = 11;
activePropStore[MenuItemOptions.ShowDomain(31118)] = 12;
activePropStore[MenuItemOptions.ShowDomain(31129)] = 13;
activePropStore[MenuItemOptions.ShowDomain(31142)] = 14;
activePropStore[MenuItemOptions.ShowDomain(31155)] = 15;
activePropStore[MenuItemOptions.ShowDomain(31166)] = 16;
activePropStore[MenuItemOptions.ShowDomain(31175)] = 17;
activePropStore[MenuItemOptions.ShowDomain(31182)] = 18;
activePropStore[MenuItemOptions.ShowDomain(31189)] = 19;
activePropStore[MenuItemOptions.ShowDomain(31200)] = 20;
activePropStore[MenuItemOptions.ShowDomain(31209)] = 21;
activePropStore[MenuItemOptions.ShowDomain(31218)] = 22;
activePropStore[MenuItemOptions.ShowDomain(31225)] = 23;
activePropStore[MenuItemOptions.ShowDomain(31236)] = 24;
activePropStore[MenuItemOptions.ShowDomain(31247)] = 25;
activePropStore[MenuItemOptions.ShowDomain(31256)] = 26;
activePropStore[MenuItemOptions.ShowDomain(31267)] = 27;
activePropStore[MenuItemOptions.ShowDomain(31286)] = 28;
activePropStore[MenuItemOptions.ShowDomain(31295)] = 29;
activePropStore[MenuItemOptions.ShowDomain(31306)] = 30;
activePropStore[MenuItemOptions.ShowDomain(31321)] = 31;
activePropStore[MenuItemOptions.ShowDomain(31338)] = 32;
activePropStore[MenuItemOptions.ShowDomain(31343)] = 33;
activePropStore[MenuItemOptions.ShowDomain(31346)] = 34;
activePropStore[MenuItemOptions.ShowDomain(31349)] = 35;
activePropStore[MenuItemOptions.ShowDomain(31352)] = 36;
activePropStore[MenuItemOptions.ShowDomain(31355)] = 37;
activePropStore[MenuItemOptions.ShowDomain(31358)] = 38;
activePropStore[MenuItemOptions.ShowDomain(31361)] = 39;
activePropStore[MenuItemOptions.ShowDomain(166)] = 40;
activePropStore[MenuItemOptions.ShowDomain(31364)] = 41;
activePropStore[MenuItemOptions.ShowDomain(31367)] = 42;
activePropStore[MenuItemOptions.ShowDomain(31370)] = 43;
activePropStore[MenuItemOptions.ShowDomain(31373)] = 44;
activePropStore[MenuItemOptions.ShowDomain(31376)] = 45;
activePropStore[MenuItemOptions.ShowDomain(31379)] = 46;
activePropStore[MenuItemOptions.ShowDomain(31382)] = 47;
activePropStore[MenuItemOptions.ShowDomain(31385)] = 48;
activePropStore[MenuItemOptions.ShowDomain(31388)] = 49;
activePropStore[MenuItemOptions.ShowDomain(31391)] = 50;
activePropStore[MenuItemOptions.ShowDomain(31394)] = 51;
activePropStore[MenuItemOptions.ShowDomain(31397)] = 52;
activePropStore[MenuItemOptions.ShowDomain(31400)] = 53;
activePropStore[MenuItemOptions.ShowDomain(163)] = 54;
activePropStore[MenuItemOptions.ShowDomain(31403)] = 55;
activePropStore[MenuItemOptions.ShowDomain(31406)] = 56;
activePropStore[MenuItemOptions.ShowDomain(31409)] = 57;
activePropStore[MenuItemOptions.ShowDomain(31412)] = 58;
activePropStore[MenuItemOptions.ShowDomain(31415)] = 59;
activePropStore[MenuItemOptions.ShowDomain(31438)] = 60;
activePropStore[MenuItemOptions.ShowDomain(31457)] = 61;
activePropStore[MenuItemOptions.ShowDomain(31482)] = 62;
activePropStore[MenuItemOptions.ShowDomain(31505)] = 63;
activePropStore[MenuItemOptions.ShowDomain(32229)] = 64;
activePropStore[MenuItemOptions.ShowDomain(31545)] = 65;
activePropStore[MenuItemOptions.ShowDomain(31548)] = 66;
activePropStore[MenuItemOptions.ShowDomain(31551)] = 67;
activePropStore[MenuItemOptions.ShowDomain(31554)] = 68;
activePropStore[MenuItemOptions.ShowDomain(31557)] = 69;
activePropStore[MenuItemOptions.ShowDomain(31560)] = 70;
activePropStore[MenuItemOptions.ShowDomain(31563)] = 71;
activePropStore[MenuItemOptions.ShowDomain(31566)] = 72;
activePropStore[MenuItemOptions.ShowDomain(31569)] = 73;
activePropStore[MenuItemOptions.ShowDomain(31572)] = 74;
activePropStore[MenuItemOptions.ShowDomain(31575)] = 75;
activePropStore[MenuItemOptions.ShowDomain(31578)] = 76;
activePropStore[MenuItemOptions.ShowDomain(31581)] = 77;
activePropStore[MenuItemOptions.ShowDomain(31584)] = 78;
activePropStore[MenuItemOptions.ShowDomain(31587)] = 79;
activePropStore[MenuItemOptions.ShowDomain(31590)] = 80;
activePropStore[MenuItemOptions.ShowDomain(31593)] = 81;
activePropStore[MenuItemOptions.ShowDomain(31596)] = 82;
activePropStore[MenuItemOptions.ShowDomain(31599)] = 83;
activePropStore[MenuItemOptions.ShowDomain(31602)] = 84;
activePropStore[MenuItemOptions.ShowDomain(31605)] = 85;
activePropStore[MenuItemOptions.ShowDomain(31608)] = 86;
activePropStore[MenuItemOptions.ShowDomain(31611)] = 87;
activePropStore[MenuItemOptions.ShowDomain(31614)] = 88;
activePropStore[MenuItemOptions.ShowDomain(31617)] = 89;
activePropStore[MenuItemOptions.ShowDomain(31620)] = 90;
activePropStore[MenuItemOptions.ShowDomain(31623)] = 91;
activePropStore[MenuItemOptions.ShowDomain(31642)] = 92;
activePropStore[MenuItemOptions.ShowDomain(31649)] = 93;
activePropStore[MenuItemOptions.ShowDomain(31670)] = 94;
activePropStore[MenuItemOptions.ShowDomain(32041)] = 95;
activePropStore[MenuItemOptions.ShowDomain(38015)] = 96;
activePropStore[MenuItemOptions.ShowDomain(32041)] = 97;
activePropStore[MenuItemOptions.ShowDomain(32054)] = 98;
activePropStore[MenuItemOptions.ShowDomain(31762)] = 99;
activePropStore[MenuItemOptions.ShowDomain(32083)] = 100;
activePropStore[MenuItemOptions.ShowDomain(32164)] = 101;
activePropStore[MenuItemOptions.ShowDomain(31961)] = 102;
activePropStore[MenuItemOptions.ShowDomain(31974)] = 103;
activePropStore[MenuItemOptions.ShowDomain(32251)] = 104;
activePropStore[MenuItemOptions.ShowDomain(32181)] = 105;
activePropStore[MenuItemOptions.ShowDomain(33275)] = 106;
activePropStore[MenuItemOptions.ShowDomain(31882)] = 107;
activePropStore[MenuItemOptions.ShowDomain(32483)] = 108;
activePropStore[MenuItemOptions.ShowDomain(32041)] = 109;
activePropStore[MenuItemOptions.ShowDomain(33388)] = 110;
activePropStore[MenuItemOptions.ShowDomain(32041)] = 111;
activePropStore[MenuItemOptions.ShowDomain(32041)] = 112;
activePropStore[MenuItemOptions.ShowDomain(31526)] = 113;
activePropStore[MenuItemOptions.ShowDomain(31031)] = 114;
activePropStore[MenuItemOptions.ShowDomain(31830)] = 115;
activePropStore[MenuItemOptions.ShowDomain(32108)] = 116;
activePropStore[MenuItemOptions.ShowDomain(32041)] = 117;
activePropStore[MenuItemOptions.ShowDomain(31948)] = 118;
activePropStore[MenuItemOptions.ShowDomain(32416)] = 119;
activePropStore[MenuItemOptions.ShowDomain(32272)] = 120;
activePropStore[MenuItemOptions.ShowDomain(32636)] = 121;
activePropStore[MenuItemOptions.ShowDomain(33740)] = 122;
activePropStore[MenuItemOptions.ShowDomain(31909)] = 123;
activePropStore[MenuItemOptions.ShowDomain(32561)] = 124;
activePropStore[MenuItemOptions.ShowDomain(32041)] = 125;
activePropStore[MenuItemOptions.ShowDomain(33853)] = 126;
activePropStore[MenuItemOptions.ShowDomain(33369)] = 127;
activePropStore[MenuItemOptions.ShowDomain(31691)] = 128;
activePropStore[MenuItemOptions.ShowDomain(31712)] = 129;
activePropStore[MenuItemOptions.ShowDomain(31721)] = 130;
activePropStore[MenuItemOptions.ShowDomain(31790)] = 131;
activePropStore[MenuItemOptions.ShowDomain(31755)] = 132;
activePropStore[MenuItemOptions.ShowDomain(32741)] = 133;
activePropStore[MenuItemOptions.ShowDomain(31775)] = 134;
activePropStore[MenuItemOptions.ShowDomain(32326)] = 135;
activePropStore[MenuItemOptions.ShowDomain(32917)] = 136;
activePropStore[MenuItemOptions.ShowDomain(32434)] = 137;
activePropStore[MenuItemOptions.ShowDomain(31855)] = 138;
activePropStore[MenuItemOptions.ShowDomain(32610)] = 139;
activePropStore[MenuItemOptions.ShowDomain(31129)] = 140;
activePropStore[MenuItemOptions.ShowDomain(32834)] = 141;
activePropStore[MenuItemOptions.ShowDomain(32283)] = 142;
activePropStore[MenuItemOptions.ShowDomain(32760)] = 143;
activePropStore[MenuItemOptions.ShowDomain(32677)] = 144;
activePropStore[MenuItemOptions.ShowDomain(32811)] = 145;
activePropStore[MenuItemOptions.ShowDomain(32890)] = 146;
activePropStore[MenuItemOptions.ShowDomain(32240)] = 147;
activePropStore[MenuItemOptions.ShowDomain(32631)] = 148;
activePropStore[MenuItemOptions.ShowDomain(32022)] = 149;
activePropStore[MenuItemOptions.ShowDomain(31993)] = 150;
activePropStore[MenuItemOptions.ShowDomain(32352)] = 151;
activePropStore[MenuItemOptions.ShowDomain(32587)] = 152;
activePropStore[MenuItemOptions.ShowDomain(32488)] = 153;
activePropStore[MenuItemOptions.ShowDomain(32135)] = 154;
activePropStore[MenuItemOptions.ShowDomain(32707)] = 155;
activePropStore[MenuItemOptions.ShowDomain(32662)] = 156;
activePropStore[MenuItemOptions.ShowDomain(32784)] = 157;
activePropStore[MenuItemOptions.ShowDomain(32204)] = 158;
activePropStore[MenuItemOptions.ShowDomain(32991)] = 159;
activePropStore[MenuItemOptions.ShowDomain(32936)] = 160;
activePropStore[MenuItemOptions.ShowDomain(32949)] = 161;
activePropStore[MenuItemOptions.ShowDomain(33015)] = 162;
activePropStore[MenuItemOptions.ShowDomain(32972)] = 163;
activePropStore[MenuItemOptions.ShowDomain(33004)] = 164;
activePropStore[MenuItemOptions.ShowDomain(32429)] = 165;
activePropStore[MenuItemOptions.ShowDomain(33028)] = 166;
activePropStore[MenuItemOptions.ShowDomain(33100)] = 167;
activePropStore[MenuItemOptions.ShowDomain(33045)] = 168;
activePropStore[MenuItemOptions.ShowDomain(33058)] = 169;
activePropStore[MenuItemOptions.ShowDomain(33081)] = 170;
activePropStore[MenuItemOptions.ShowDomain(33168)] = 171;
activePropStore[MenuItemOptions.ShowDomain(33113)] = 172;
activePropStore[MenuItemOptions.ShowDomain(33126)] = 173;
activePropStore[MenuItemOptions.ShowDomain(33149)] = 174;
activePropStore[MenuItemOptions.ShowDomain(32655)] = 175;
activePropStore[MenuItemOptions.ShowDomain(33181)] = 176;
activePropStore[MenuItemOptions.ShowDomain(33249)] = 177;
activePropStore[MenuItemOptions.ShowDomain(33194)] = 178;
activePropStore[MenuItemOptions.ShowDomain(33207)] = 179;
activePropStore[MenuItemOptions.ShowDomain(33262)] = 180;
activePropStore[MenuItemOptions.ShowDomain(33230)] = 181;
activePropStore[MenuItemOptions.ShowDomain(32873)] = 182;
activePropStore[MenuItemOptions.ShowDomain(32470)] = 183;
activePropStore[MenuItemOptions.ShowDomain(33343)] = 184;
activePropStore[MenuItemOptions.ShowDomain(33288)] = 185;
activePropStore[MenuItemOptions.ShowDomain(33301)] = 186;
activePropStore[MenuItemOptions.ShowDomain(33324)] = 187;
activePropStore[MenuItemOptions.ShowDomain(33356)] = 188;
activePropStore[MenuItemOptions.ShowDomain(32696)] = 189;
activePropStore[MenuItemOptions.ShowDomain(32566)] = 190;
activePropStore[MenuItemOptions.ShowDomain(33456)] = 191;
activePropStore[MenuItemOptions.ShowDomain(33401)] = 192;
activePropStore[MenuItemOptions.ShowDomain(33414)] = 193;
activePropStore[MenuItemOptions.ShowDomain(33480)] = 194;
activePropStore[MenuItemOptions.ShowDomain(33437)] = 195;
activePropStore[MenuItemOptions.ShowDomain(33469)] = 196;
activePropStore[MenuItemOptions.ShowDomain(32513)] = 197;
activePropStore[MenuItemOptions.ShowDomain(33493)] = 198;
activePropStore[MenuItemOptions.ShowDomain(33565)] = 199;
activePropStore[MenuItemOptions.ShowDomain(33510)] = 200;
activePropStore[MenuItemOptions.ShowDomain(33523)] = 201;
activePropStore[MenuItemOptions.ShowDomain(33546)] = 202;
activePropStore[MenuItemOptions.ShowDomain(33633)] = 203;
activePropStore[MenuItemOptions.ShowDomain(33578)] = 204;
activePropStore[MenuItemOptions.ShowDomain(33591)] = 205;
activePropStore[MenuItemOptions.ShowDomain(33614)] = 206;
activePropStore[MenuItemOptions.ShowDomain(32866)] = 207;
activePropStore[MenuItemOptions.ShowDomain(33646)] = 208;
activePropStore[MenuItemOptions.ShowDomain(33714)] = 209;
activePropStore[MenuItemOptions.ShowDomain(33659)] = 210;
activePropStore[MenuItemOptions.ShowDomain(33672)] = 211;
activePropStore[MenuItemOptions.ShowDomain(33727)] = 212;
activePropStore[MenuItemOptions.ShowDomain(33695)] = 213;
activePropStore[MenuItemOptions.ShowDomain(32728)] = 214;
activePropStore[MenuItemOptions.ShowDomain(32548)] = 215;
activePropStore[MenuItemOptions.ShowDomain(33808)] = 216;
activePropStore[MenuItemOptions.ShowDomain(33753)] = 217;
activePropStore[MenuItemOptions.ShowDomain(33766)] = 218;
activePropStore[MenuItemOptions.ShowDomain(33789)] = 219;
activePropStore[MenuItemOptions.ShowDomain(33821)] = 220;
activePropStore[MenuItemOptions.ShowDomain(32773)] = 221;
activePropStore[MenuItemOptions.ShowDomain(33834)] = 222;
	}

	/// <summary>
	/// Returns the encoding-record array that SearchToolbox builds. Before the first SearchToolbox
	/// call it returns whatever valuesHeader already holds.
	/// </summary>
	internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DisconnectClient
{
	get
	{
		return valuesHeader;
	}
}


	/// <summary>
	/// The first character of the argument is dropped before matching, so an empty string makes
	/// Substring throw. AddOutline then returns either the first entry of the matching childCaption
	/// group or the ShowDomain(42341) default. That default equals the first comparison, so an
	/// unrecognized name selects the handlerAvailable/keywordsList pair. The branches run in order
	/// and the first equal string wins. If none matches, filterHandle and valuesEnabled keep their
	/// earlier values.
	/// </summary>
	internal void SearchToolbox (string versionCache)
{
	versionCache = AddOutline(versionCache.Substring(1));
// Each branch pairs a name-to-index dictionary (filterHandle) with an array indexed by that
// dictionary's values (valuesEnabled). The two must stay matched, or DeletePane would index the
// wrong array.
if (versionCache == MenuItemOptions.ShowDomain(42341)) {
	filterHandle = handlerAvailable;
	valuesEnabled = keywordsList;
}
else if (versionCache == MenuItemOptions.ShowDomain(42360)) {
	filterHandle = propStoreList;
	valuesEnabled = childAddress;
}
else if (versionCache == MenuItemOptions.ShowDomain(42389)) {
	filterHandle = categoryDisposed;
	valuesEnabled = containerDisposed;
}
else if (versionCache == MenuItemOptions.ShowDomain(42432)) {
	filterHandle = addressLength;
	valuesEnabled = timerCache;
}
else if (versionCache == MenuItemOptions.ShowDomain(42467)) {
	filterHandle = propStoreLength;
	valuesEnabled = firstVersion;
}
else if (versionCache == MenuItemOptions.ShowDomain(42482)) {
	filterHandle = childId;
	valuesEnabled = logCount;
}
else if (versionCache == MenuItemOptions.ShowDomain(42507)) {
	filterHandle = generatorInstance;
	valuesEnabled = fontInitialized;
}
else if (versionCache == MenuItemOptions.ShowDomain(42546)) {
	filterHandle = activePropStore;
	valuesEnabled = nextWrapper;
}
else if (versionCache == MenuItemOptions.ShowDomain(42577)) {
	filterHandle = reasonCollection;
	valuesEnabled = nextAddress;
}
else if (versionCache == MenuItemOptions.ShowDomain(42600)) {
	filterHandle = rootId;
	valuesEnabled = nextMessage;
}
else if (versionCache == MenuItemOptions.ShowDomain(42621)) {
	filterHandle = reasonHeader;
	valuesEnabled = activeFilter;
}
else if (versionCache == MenuItemOptions.ShowDomain(42654)) {
	filterHandle = outputPosition;
	valuesEnabled = idList;
}
else if (versionCache == MenuItemOptions.ShowDomain(42102)) {
	filterHandle = outputInitialized;
	valuesEnabled = reasonLength;
	// Only this branch and the next one also set CheckPartition to 4 and store their canonical
	// name in TestRegistry. The other branches leave both fields as they were.
	CheckPartition = 4;
	TestRegistry = MenuItemOptions.ShowDomain(42102);
}
else if (versionCache == MenuItemOptions.ShowDomain(42115)) {
	filterHandle = lockCache;
	valuesEnabled = firstTimer;
	CheckPartition = 4;
	TestRegistry = MenuItemOptions.ShowDomain(42115);
}

	// Every call, matched or not, ends by resetting managerPosition to the box (0,0)–(1,1). It
	// also replaces valuesHeader with a fresh one-element array.
	managerPosition = new MivaFen.Rendering.Core.BoundingBox(0,0,1,1);

		valuesHeader = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
	var encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
	// The record carries fixed values: platform 3, encoding 1 and PdfFontEncoding value 2. It does
	// not depend on which branch matched.
	encodingRecord.PlatformID = (ushort)3;
	encodingRecord.EncodingID = (ushort)1;
	encodingRecord.Encoding = (MivaFen.Core.Encodings.PdfFontEncoding)2;
	valuesHeader[0] = encodingRecord;

		

	// logLength refers to the same record object as valuesHeader[0], so a change made through
	// either field is seen through the other.
	logLength = encodingRecord;

		}

	/// <summary>
	/// Remaps five specific code values to small numbers and returns every other value unchanged.
	/// For example, 8216 becomes 145, 8217 becomes 146, 8220 becomes 147, 8221 becomes 148 and 8211
	/// becomes 150, while 65 stays 65.
	/// </summary>
	internal override int PrintPage (int versionCache)
{
	// 8211 is handled in the outer else; the other four values are checked inside the first
	// branch.
	if (versionCache != 8211) {
	if (versionCache == 8216) {
	versionCache = 145;
}
 else if (versionCache == 8217) {
	versionCache = 146;
}
 else if (versionCache == 8220) {
	versionCache = 147;
}
 else if (versionCache == 8221) {
	versionCache = 148;
}
}
else {
	versionCache = 150;
}

		return versionCache;
	}

	/// <summary>
	/// Creates a new NetworkEditor around this instance on every call and hands glyph construction
	/// to its ShowDomain, passing the code and the path. The returned GlyphDefinition goes back to
	/// the caller without change.
	/// </summary>
	protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition UpdateMethod (int versionCache, double currentHandler, MivaFen.Rendering.Core.ExtensibleGraphicPath activeTimer)
{
	NetworkEditor printerItem = new NetworkEditor(this);

		
	MivaFen.Rendering.Core.Fonts.GlyphDefinition attack = printerItem.ShowDomain(versionCache,activeTimer);

		
	return attack;

		}

	/// <summary>
	/// Looks up the byte data for a code in two steps. First the code is turned into a name through
	/// captionSet, then the name into an index through the filterHandle dictionary chosen by
	/// SearchToolbox. That index selects the entry in valuesEnabled. The result is null for codes
	/// of 256 and above, for a code whose captionSet entry is null, and for a name that is not in
	/// filterHandle.
	/// </summary>
	internal byte[] DeletePane (int versionCache)
{
	byte[] template = null;

		if (versionCache < 256) {
	string statusImage = null;

		// captionSet must have at least 256 entries, because any code below 256 reaches this
		// index.
		statusImage = captionSet[versionCache];
	if (statusImage != null) {
	int settingIndex = 0;

		// TryGetValue keeps a name that is missing from the dictionary from throwing; in that case
		// template simply stays null.
		if (filterHandle.TryGetValue(statusImage,out settingIndex)) {
	template = valuesEnabled[settingIndex];
}
}
}

		return template;
	}

	/// <summary>
	/// Linear search of captionSet for an exact, case-sensitive match, returning the first matching
	/// position. A name that is not found also returns 0, so a result of 0 alone does not show
	/// whether the name sits at position 0.
	/// </summary>
	internal override int CleanDisk (string versionCache)
{
	int data = 0;

		for (int doctorQuery = 0; doctorQuery < captionSet.Length; doctorQuery++) {
	if (captionSet[doctorQuery] == versionCache) {
	data = doctorQuery;
	break;
}
}

		return data;
	}

	/// <summary>
	/// Static counterpart of SearchToolbox: it selects an int array and a dictionary by canonical
	/// name without touching instance fields. The starting values mean that an unmatched name uses
	/// namePosition with handlerAvailable. currentHandler is read at indexes 0 to 255, so it needs
	/// at least 256 entries.
	/// </summary>
	internal static int[] QuoteDomain (string versionCache, string[] currentHandler)
{
	int[] addressParameters = namePosition;

		int[] grade = null;

		System.Collections.Generic.Dictionary<string, int> localMarker = handlerAvailable;

		// As in SearchToolbox, the first character is removed before AddOutline, and an empty
		// string throws here.
		versionCache = AddOutline(versionCache.Substring(1));
if (versionCache == MenuItemOptions.ShowDomain(42341)) {
	addressParameters = namePosition;
	localMarker = handlerAvailable;
}
else if (versionCache == MenuItemOptions.ShowDomain(42360)) {
	addressParameters = parentMessage;
	localMarker = propStoreList;
}
else if (versionCache == MenuItemOptions.ShowDomain(42389)) {
	addressParameters = syncObjectSet;
	localMarker = categoryDisposed;
}
else if (versionCache == MenuItemOptions.ShowDomain(42432)) {
	addressParameters = lockHandle;
	localMarker = addressLength;
}
else if (versionCache == MenuItemOptions.ShowDomain(42467)) {
	addressParameters = rootPath;
	localMarker = propStoreLength;
}
else if (versionCache == MenuItemOptions.ShowDomain(42482)) {
	addressParameters = activePath;
	localMarker = childId;
}
else if (versionCache == MenuItemOptions.ShowDomain(42507)) {
	addressParameters = containerHeader;
	localMarker = generatorInstance;
}
else if (versionCache == MenuItemOptions.ShowDomain(42546)) {
	addressParameters = log;
	localMarker = activePropStore;
}
else if (versionCache == MenuItemOptions.ShowDomain(42577)) {
	addressParameters = userDataCache;
	localMarker = reasonCollection;
}
else if (versionCache == MenuItemOptions.ShowDomain(42600)) {
	addressParameters = containerCount;
	localMarker = rootId;
}
else if (versionCache == MenuItemOptions.ShowDomain(42621)) {
	addressParameters = lockAvailable;
	localMarker = reasonHeader;
}
else if (versionCache == MenuItemOptions.ShowDomain(42654)) {
	addressParameters = previousUserData;
	localMarker = outputPosition;
}
else if (versionCache == MenuItemOptions.ShowDomain(42102)) {
	addressParameters = nextHandler;
	localMarker = outputInitialized;
}
else if (versionCache == MenuItemOptions.ShowDomain(42115)) {
	addressParameters = reasonInstance;
	localMarker = lockCache;
}

		double view = 0;

		// The result is null only when the chosen int array is null. Otherwise it always holds 768
		// values, three per code.
		if (addressParameters != null) {
	grade = new int[768];

		for (int pinIndex = 0; pinIndex < 256; pinIndex++) {
	// view is reset for each code, so a code with no name or an unknown name gets 0 and does not
	// carry over the previous code's value.
	view = 0;

		string routeReference = currentHandler[pinIndex];

		if (routeReference != null) {
	int infoCount = 0;

		if (localMarker.TryGetValue(routeReference,out infoCount)) {
	// The value comes from an int array, so storing it in a double and casting it back to int
	// below returns the same number.
	view = addressParameters[infoCount];
}
}

		// Each code produces the triple (code, code, value). For example, if currentHandler[65]
		// names an entry that the dictionary maps to 12, and the array holds 500 at 12, then
		// grade[195] = 65, grade[196] = 65 and grade[197] = 500.
		grade[3 * pinIndex] = pinIndex;
	grade[3 * pinIndex + 1] = pinIndex;
	grade[3 * pinIndex + 2] = (int)view;
}
}

		return grade;
	}

	/// <summary>
	/// Reports whether a name, after normalizing, appears in any childCaption group. One leading
	/// ShowDomain(1) prefix is removed if present, and then every occurrence of ShowDomain(42679)
	/// is removed. The comparison is exact after that, and only true or false is returned, never
	/// the group itself.
	/// </summary>
	internal static bool CheckDatabase (string versionCache)
{
	// Unlike AddOutline, this method strips the leading prefix itself, and only when the prefix is
	// there. Callers of AddOutline instead always drop the first character.
	if (versionCache.StartsWith(MenuItemOptions.ShowDomain(1)))
{
	versionCache = versionCache.Substring(1);
}

		versionCache = versionCache.Replace(MenuItemOptions.ShowDomain(42679),"");

		for (int cacheGroup = 0; cacheGroup < childCaption.Length; cacheGroup++) {
	if (System.Array.IndexOf(childCaption[cacheGroup],versionCache) != -1) {
	return true;
}
}

		return false;
	}

	/// <summary>
	/// Maps a name to the first entry of the childCaption group that contains it, so every member
	/// of a group resolves to the same string. Groups are searched in order and the first hit wins.
	/// Any name found in no group resolves to the ShowDomain(42341) default.
	/// </summary>
	internal static string AddOutline (string versionCache)
{
	string playerGroup = versionCache;

		// The removal applies only to the copy used for matching. When there is a match, the
		// group's first entry is returned rather than the stripped input.
		versionCache = versionCache.Replace(MenuItemOptions.ShowDomain(42679),"");

		bool channelItem = false;

		for (int frameCount = 0; frameCount < childCaption.Length; frameCount++) {
	if (System.Array.IndexOf(childCaption[frameCount],versionCache) != -1) {
	playerGroup = childCaption[frameCount][0];

		channelItem = true;

		break;
}
}

		// playerGroup still holds the unmodified input at this point. It is overwritten here, so
		// the input itself is never returned.
		if (!channelItem) {
	playerGroup = MenuItemOptions.ShowDomain(42341);
}

		return playerGroup;
	}
}
}
