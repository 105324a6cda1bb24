/*
 * Keeps fourteen static sets of lookup tables, picks one set by a normalized name, and answers
 * per-code lookups from that set. BatchBuildXmlFile normalizes a name: it removes one marker
 * substring and maps any alias in the currentColor groups to the group's first entry, or to the
 * default key when no group matches. RegisterProcess stores the chosen set's dictionary and
 * byte-array table on the instance and builds a single encoding record. AttachPartition then
 * resolves a code through managerPosition and that dictionary. PublishAspect works statically on
 * the sets' int tables, and TestImage fills the default set's dictionary.
 */
namespace   SeldaZo
{  internal class TextFileSerializer:AspectOptions{static System.Collections.Generic.Dictionary<string,int> userData;
/// <summary>
/// Each set is three static members that share one index space: a Dictionary from string to index,
/// an int[] read by PublishAspect, and a byte[][] read through AttachPartition after
/// RegisterProcess. userData, cancelCount and idHeader form the set chosen for
/// RegisterTemplate(43430).
/// </summary>
static int[]cancelCount;
static byte[][]idHeader;
static System.Collections.Generic.Dictionary<string,int> windowCollection;static int[]
queryDisposed;
static byte[][]syncObject; static System.Collections.Generic.Dictionary<string,int>versionList;
static int[]rootCategory;static byte[][]nameDisposed;
static System.Collections.Generic.Dictionary<string,int>generatorList;static int[]captionSet;
static byte[][]managerLength;
/// <summary>
/// currentColor holds alias groups, and the first element of each group is the name
/// BatchBuildXmlFile returns for it. variableInitialized and optionsID belong to the instance and
/// stay null until RegisterProcess assigns them, so RegisterProcess must run before
/// AttachPartition.
/// </summary>
static string[][]currentColor;System.Collections.Generic.Dictionary<string,int>variableInitialized;
byte[][]optionsID;
/// <summary>
/// RegisterProcess rebuilds nodeCount as a one-element array, and ExtractStore exposes it.
/// containerPosition, versionPosition and lastKeywords form the default set, used for
/// RegisterTemplate(43304) and as the fallback.
/// </summary>
MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[]nodeCount;static
System.Collections.Generic.Dictionary<string,int> containerPosition;
static int[]lastKeywords;
static byte[][]versionPosition;
static System.Collections.Generic.Dictionary<string,int>cancelDisposed;static int[]parentId;
static byte[][]childNames;static
System.Collections.Generic.Dictionary<string,int> addressEnabled;
static int[]dataAvailable;
static byte[][]lastAddress;
static System.Collections.Generic.Dictionary<string,int>lastVersion;static int[]containerHandle;static
byte[][]captionMap;
/// <summary>
/// childSyncObject, queryInstance and nextCancel form the set for RegisterTemplate(43065), one of
/// the two sets whose selection also changes CheckVector and FormatGroup.
/// </summary>
static System.Collections.Generic.Dictionary<string,int>childSyncObject;static int[]queryInstance;static byte[][]nextCancel;
static System.Collections.Generic.Dictionary<string,int>versionInstance;static int[]activeQuery;static byte[][]nextReason;
static System.Collections
.Generic.Dictionary<string,int>activePath;static int[]activeLine;static byte[][]previousWindow;private static
System.
Collections.Generic.Dictionary<string,int> wrapperCount
;private static int[]rootMessage
;
private
static byte[][]nodeCache;
private
static System.Collections.Generic.Dictionary<string,int> containerInstance;
private static int[]variableList
;
private static byte[][]activeLog;
/// <summary>
/// childOptions, rootPropStore and dataCache form the set for RegisterTemplate(43078).
/// RegisterProcess, declared below, drops the first character of its argument, so an empty string
/// throws ArgumentOutOfRangeException. It normalizes the rest and compares it against fourteen keys
/// in turn, and the first match copies that set's dictionary and byte table into the instance
/// fields.
/// </summary>
private static System.Collections.Generic.Dictionary<string,int> childOptions;private
static int[]rootPropStore;private static
byte[][]dataCache;internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[]ExtractStore{get{return(nodeCount);}}internal
void RegisterProcess(string uriInitialized){uriInitialized=BatchBuildXmlFile(uriInitialized.Substring(1));if(uriInitialized==StubSettings.
RegisterTemplate(43304)){variableInitialized=containerPosition;optionsID=versionPosition;}else if(uriInitialized==StubSettings.RegisterTemplate(43323)){
// Each branch pairs a dictionary with the byte table of the same set. PublishAspect pairs the same
// dictionaries with the sets' int tables, so the two chains must stay in step when a set is added
// or changed.
variableInitialized=cancelDisposed; optionsID=
childNames
;}
else if(uriInitialized==StubSettings.RegisterTemplate(43352)){variableInitialized=addressEnabled;optionsID=lastAddress;}else if(uriInitialized==StubSettings
.RegisterTemplate(43395)){variableInitialized=lastVersion;optionsID=captionMap;}else if(uriInitialized==StubSettings.RegisterTemplate(43430)){
variableInitialized=userData;optionsID=
idHeader
;}
else if(uriInitialized==StubSettings.RegisterTemplate(43445)){variableInitialized=windowCollection;optionsID=
syncObject
;}
else if(uriInitialized==StubSettings.RegisterTemplate(43470)){variableInitialized=versionList;optionsID=nameDisposed;}else if(uriInitialized==StubSettings.
RegisterTemplate(43509)){variableInitialized=generatorList;optionsID=managerLength;}else if(uriInitialized==StubSettings.RegisterTemplate(43540)){
variableInitialized=versionInstance; optionsID=
nextReason
;}
else if(uriInitialized==StubSettings.RegisterTemplate(43563)){variableInitialized=activePath;optionsID=previousWindow;}else if(uriInitialized==StubSettings.
RegisterTemplate(43584)){variableInitialized=wrapperCount;optionsID=nodeCache;}else if(uriInitialized==StubSettings.RegisterTemplate(43617)){
variableInitialized=
containerInstance; optionsID=
activeLog;}
else if(uriInitialized==StubSettings.RegisterTemplate(43065)){variableInitialized=childSyncObject;optionsID=nextCancel;CheckVector=4;FormatGroup=(StubSettings.RegisterTemplate(43065));}else if(uriInitialized==StubSettings.RegisterTemplate(43078)){variableInitialized=childOptions;
// Only the RegisterTemplate(43065) and (43078) branches set CheckVector to 4 and FormatGroup to
// the matched name, and the other branches leave both as they were. If no key matches, the
// previously selected dictionary and table stay in place. In every case the box becomes (0,0,1,1),
// and nodeCount is replaced by one record with platform 3, encoding 1 and encoding value 2, which
// categoryInstance also references.
optionsID=dataCache;CheckVector=4;FormatGroup=StubSettings.RegisterTemplate(43078);}firstVersion=new MivaFen.Rendering.
Core.BoundingBox(0,0,1,1);nodeCount=new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];MivaFen.
Graphics.Fonts.Otf.OtfEncodingRecordTable
encodingRecord=new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();encodingRecord.PlatformID=(ushort)3;encodingRecord.
EncodingID=(ushort)1;encodingRecord.Encoding=(MivaFen.Core.Encodings.PdfFontEncoding)2;nodeCount[0]=encodingRecord;categoryInstance=encodingRecord;}
/// <summary>
/// Remaps five specific input values and passes all others through unchanged: 8211 becomes 150,
/// 8216 becomes 145, 8217 becomes 146, 8220 becomes 147 and 8221 becomes 148, while for example 65
/// is returned as 65.
/// </summary>
internal override int ExitAction(int uriInitialized){if(uriInitialized==8211)
{uriInitialized=150;}else{switch(uriInitialized){case 8216:uriInitialized=145;break;
case 8217:uriInitialized=146;break;case 8220:uriInitialized=147;break;case 8221:uriInitialized=148;break;}
}
// RegisterStream builds a new FileSite around this instance on every call and returns whatever its
// RegisterTemplate produces from the code and path.
return uriInitialized;}protected override 
Mivoza
.Pdf.Rendering.Core.
Fonts
.GlyphDefinition RegisterStream(int uriInitialized,double generatorDisposed,MivaFen.Rendering.Core.ExtensibleGraphicPath childVersion){FileSite fileSite=
new FileSite(this);
// AttachPartition, which follows this return, maps a code below 256 to a name through
// managerPosition, the name to an index through the dictionary RegisterProcess selected, and that
// index to a byte array in optionsID. A null name, a name missing from the dictionary, or a code
// of 256 or more yields null.
return fileSite
.RegisterTemplate(uriInitialized,childVersion
);}internal
System.Byte[]AttachPartition(int uriInitialized){byte[]returnArray=null;if(uriInitialized<256){string optionsGetHashCode=
managerPosition[uriInitialized]
;if(optionsGetHashCode!=null){int response=0
;if(variableInitialized.TryGetValue(optionsGetHashCode,out response))
{returnArray=optionsID
[response]
;}
}
}
// RegisterMethod, which follows, is the reverse lookup: a linear scan of managerPosition that
// returns the first index whose entry equals the name by ordinal string equality. An absent name
// also returns 0, so a miss looks the same as a match at index 0.
return returnArray;}internal
override 
int RegisterMethod(string uriInitialized){int returnValue=0;for(int i=0;i<managerPosition.Length;i++)
{if(managerPosition[i]==(
uriInitialized
)){returnValue=(i);break;}}
// PublishAspect, declared next, needs no instance. It normalizes the name as RegisterProcess does,
// then pairs the matching dictionary with that set's int table. It starts from the default set, so
// a key that matches no branch uses lastKeywords and containerPosition.
return
returnValue;}internal static int[]PublishAspect(string uriInitialized,string[]generatorDisposed)
{int[]valueData=lastKeywords;int[]returnArray=null;System.Collections.Generic.Dictionary<string,int>elementInstance=containerPosition;uriInitialized=
BatchBuildXmlFile(uriInitialized.Substring(1));if(uriInitialized==StubSettings.RegisterTemplate(43304)){valueData=lastKeywords;
// The key order mirrors RegisterProcess. A set added to only one chain would be found by one
// method and fall back to the default in the other.
elementInstance=containerPosition;}else if(uriInitialized==StubSettings.RegisterTemplate(43323)){valueData=parentId;elementInstance=
cancelDisposed
;}
else if(uriInitialized==StubSettings.RegisterTemplate(43352)){valueData=dataAvailable;elementInstance=addressEnabled;}else if(
uriInitialized==StubSettings.RegisterTemplate(43395))
{valueData=containerHandle;elementInstance=lastVersion;}
else if(uriInitialized==StubSettings
.RegisterTemplate(43430))
{valueData=cancelCount;elementInstance=userData;}
else if(uriInitialized==StubSettings
.RegisterTemplate(43445))
{valueData=queryDisposed;elementInstance=windowCollection;}
else if(uriInitialized==StubSettings
.RegisterTemplate(43470))
{valueData=rootCategory;elementInstance=versionList;}
else if(uriInitialized==StubSettings
.RegisterTemplate(43509))
{valueData=captionSet;elementInstance=generatorList;}
else if(uriInitialized==StubSettings
.RegisterTemplate(43540))
{valueData=activeQuery;elementInstance=versionInstance;}
else if(uriInitialized==StubSettings
.RegisterTemplate(43563))
{valueData=activeLine;elementInstance=activePath;}
else if(uriInitialized==StubSettings
.RegisterTemplate(43584))
{valueData=rootMessage;elementInstance=wrapperCount;}
else if(uriInitialized==StubSettings.RegisterTemplate(43617)){valueData=variableList;elementInstance=containerInstance;}else if(uriInitialized==
StubSettings.RegisterTemplate(43065)){valueData=queryInstance;elementInstance=childSyncObject;}else if(uriInitialized==StubSettings.RegisterTemplate(
43078))
{valueData =rootPropStore;elementInstance=childOptions;}double dCalValue=0;if(valueData!=null)
{returnArray=new int[768]
;
// The result holds 256 triples in 768 ints, so generatorDisposed needs at least 256 entries or the
// loop throws IndexOutOfRangeException. A null int table returns null instead of an array.
for(int i=0
;i<256;i++)
{dCalValue=0;string optionsGetHashCode=generatorDisposed[i];if(optionsGetHashCode!=null)
{
// A null name, or a name the dictionary lacks, leaves the value at 0. Otherwise the index from the
// dictionary selects the value from the int table.
int response=0;if(
elementInstance.TryGetValue(optionsGetHashCode,out response))
{dCalValue= 
valueData
[response
]
;}
}
// Each triple holds the code twice and then the value. For example, if generatorDisposed[65] names
// an entry whose int value is 722, slots 195, 196 and 197 hold 65, 65 and 722.
returnArray[3*i]=i;returnArray[3*i+1]=i;returnArray[3*i+2]=(int)dCalValue;}
}
// CloneConfig, after this return, tells whether a name belongs to any alias group. It strips one
// leading RegisterTemplate(1) prefix only when present, using the culture-sensitive StartsWith,
// whereas RegisterProcess always drops the first character.
return
returnArray
;}internal
static bool CloneConfig(string uriInitialized)
{if(uriInitialized.StartsWith(((StubSettings.RegisterTemplate(1)))))
{uriInitialized=uriInitialized.Substring(1);}
// Replace removes every occurrence of the RegisterTemplate(43642) marker before the lookup.
// Array.IndexOf then matches whole strings case-sensitively, so a partial or differently cased
// name gives false.
uriInitialized=uriInitialized.Replace(StubSettings.RegisterTemplate(43642),"");for(int i=0;i<currentColor.Length;i++)
{if(System.Array.IndexOf(currentColor[i],uriInitialized)!=-1)
{return true;}
}
// BatchBuildXmlFile, declared next, removes the marker and returns element 0 of the first alias
// group containing the result. A name found in no group yields RegisterTemplate(43304), which
// selects the default set, so the caller's raw input is never returned.
return false;}internal static
string BatchBuildXmlFile(string uriInitialized)
{string returnValue =uriInitialized;uriInitialized=uriInitialized.Replace(StubSettings.RegisterTemplate(43642),"");bool
blnInstance=false
;
// Groups are scanned in array order and the loop stops at the first hit, so a name listed in two
// groups resolves to the earlier group's first element.
for(int i=0
;i<currentColor.Length;i++)
{if(System.Array.IndexOf(currentColor[i],uriInitialized)!=-1)
{returnValue=
currentColor[i]
[0];blnInstance=true
;break;}
}
// blnInstance records whether any group matched, so the fallback replaces the result only when the
// scan found nothing.
if(!blnInstance)
{returnValue=StubSettings.RegisterTemplate(
43304);}
// TestImage, declared after this return, replaces containerPosition with a new dictionary built
// from 224 assignments with values 0 to 223, keyed by strings from RegisterTemplate. An instance
// that already ran RegisterProcess keeps a reference to the old dictionary and sees the new one
// only after calling RegisterProcess again.
return
returnValue
;}private
static 
void TestImage()
{containerPosition=new System.Collections.Generic.Dictionary<string,int>();containerPosition[StubSettings.RegisterTemplate(31891)]=0;containerPosition[StubSettings.RegisterTemplate(31902)]=1;
containerPosition[StubSettings.RegisterTemplate(31915)]=2;containerPosition[StubSettings.RegisterTemplate(31932)]=3;containerPosition[StubSettings.RegisterTemplate(31953)]=4;
containerPosition[StubSettings.RegisterTemplate(31966)]=5;containerPosition[StubSettings.RegisterTemplate(31981)]=6;containerPosition[StubSettings.RegisterTemplate(32770)]=7;
containerPosition[StubSettings.RegisterTemplate(32021)]=8;containerPosition[StubSettings.RegisterTemplate(32040)]=9;containerPosition[StubSettings.RegisterTemplate(32061)]=10;
containerPosition[StubSettings.RegisterTemplate(32078)]=11;containerPosition[StubSettings.RegisterTemplate(32087)]=12;containerPosition[StubSettings.RegisterTemplate(32098)]=13;
containerPosition[StubSettings.RegisterTemplate(32111)]=14;containerPosition[StubSettings.RegisterTemplate(32124)]=15;containerPosition[StubSettings.RegisterTemplate(32135)]=16;
containerPosition[StubSettings.RegisterTemplate(32144)]=17;containerPosition[StubSettings.RegisterTemplate(32151)]=18;containerPosition[StubSettings.RegisterTemplate(32158)]=19;
containerPosition[StubSettings.RegisterTemplate(32169)]=20;containerPosition[StubSettings.RegisterTemplate(32178)]=21;containerPosition[StubSettings.RegisterTemplate(32187)]=22;
containerPosition[StubSettings.RegisterTemplate(32194)]=23;containerPosition[StubSettings.RegisterTemplate(32205)]=24;containerPosition[StubSettings.RegisterTemplate(32216)]=25;
containerPosition[StubSettings.RegisterTemplate(32225)]=26;containerPosition[StubSettings.RegisterTemplate(32236)]=27;containerPosition[StubSettings.RegisterTemplate(32255)]=28;
containerPosition[StubSettings.RegisterTemplate(32264)]=29;containerPosition[StubSettings.RegisterTemplate(32275)]=30;containerPosition[StubSettings.RegisterTemplate(32290)]=31;
containerPosition[StubSettings.RegisterTemplate(32307)]=32;containerPosition[StubSettings.RegisterTemplate(32312)]=33;containerPosition[StubSettings.RegisterTemplate(32315)]=34;
containerPosition[StubSettings.RegisterTemplate(32318)]=35;containerPosition[StubSettings.RegisterTemplate(32321)]=36;containerPosition[StubSettings.RegisterTemplate(32324)]=37;
// Whenever RegisterTemplate returns a string equal to an earlier key, the indexer overwrites that
// entry and the later index wins.
containerPosition[StubSettings.RegisterTemplate(32327)]=38;containerPosition[StubSettings.RegisterTemplate(32330)]=39;containerPosition[StubSettings.RegisterTemplate(166)]=40;
containerPosition[StubSettings.RegisterTemplate(32333)]=41;containerPosition[StubSettings.RegisterTemplate(32336)]=42;containerPosition[StubSettings.RegisterTemplate(32339)]=43;
containerPosition[StubSettings.RegisterTemplate(32342)]=44;containerPosition[StubSettings.RegisterTemplate(32345)]=45;containerPosition[StubSettings.RegisterTemplate(32348)]=46;
containerPosition[StubSettings.RegisterTemplate(32351)]=47;containerPosition[StubSettings.RegisterTemplate(32354)]=48;containerPosition[StubSettings.RegisterTemplate(32357)]=49;
containerPosition[StubSettings.RegisterTemplate(32360)]=50;containerPosition[StubSettings.RegisterTemplate(32363)]=51;containerPosition[StubSettings.RegisterTemplate(32366)]=52;
containerPosition[StubSettings.RegisterTemplate(32369)]=53;containerPosition[StubSettings.RegisterTemplate(163)]=54;containerPosition[StubSettings.RegisterTemplate(32372)]=55;
containerPosition[StubSettings.RegisterTemplate(32375)]=56;containerPosition[StubSettings.RegisterTemplate(32378)]=57;containerPosition[StubSettings.RegisterTemplate(32381)]=58;
containerPosition[StubSettings.RegisterTemplate(32384)]=59;containerPosition[StubSettings.RegisterTemplate(32407)]=60;containerPosition[StubSettings.RegisterTemplate(32426)]=61;
containerPosition[StubSettings.RegisterTemplate(32451)]=62;containerPosition[StubSettings.RegisterTemplate(32474)]=63;containerPosition[StubSettings.RegisterTemplate(33192)]=64;
containerPosition[StubSettings.RegisterTemplate(32514)]=65;containerPosition[StubSettings.RegisterTemplate(32517)]=66;containerPosition[StubSettings.RegisterTemplate(32520)]=67;
containerPosition[StubSettings.RegisterTemplate(30634)]=68;containerPosition[StubSettings.RegisterTemplate(32523)]=69;containerPosition[StubSettings.RegisterTemplate(32526)]=70;
containerPosition[StubSettings.RegisterTemplate(31032)]=71;containerPosition[StubSettings.RegisterTemplate(32529)]=72;containerPosition[StubSettings.RegisterTemplate(32532)]=73;
containerPosition[StubSettings.RegisterTemplate(32535)]=74;containerPosition[StubSettings.RegisterTemplate(32538)]=75;containerPosition[StubSettings.RegisterTemplate(32541)]=76;
containerPosition[StubSettings.RegisterTemplate(32544)]=77;containerPosition[StubSettings.RegisterTemplate(32547)]=78;containerPosition[StubSettings.RegisterTemplate(32550)]=79;
containerPosition[StubSettings.RegisterTemplate(32553)]=80;containerPosition[StubSettings.RegisterTemplate(32556)]=81;containerPosition[StubSettings.RegisterTemplate(32559)]=82;
containerPosition[StubSettings.RegisterTemplate(32562)]=83;containerPosition[StubSettings.RegisterTemplate(32565)]=84;containerPosition[StubSettings.RegisterTemplate(32568)]=85;
containerPosition[StubSettings.RegisterTemplate(32571)]=86;containerPosition[StubSettings.RegisterTemplate(32574)]=87;containerPosition[StubSettings.RegisterTemplate(32577)]=88;
containerPosition[StubSettings.RegisterTemplate(32580)]=89;containerPosition[StubSettings.RegisterTemplate(32583)]=90;containerPosition[StubSettings.RegisterTemplate(32586)]=91;
containerPosition[StubSettings.RegisterTemplate(32605)]=92;containerPosition[StubSettings.RegisterTemplate(32612)]=93;containerPosition[StubSettings.RegisterTemplate(32633)]=94;
// The key from RegisterTemplate(33004) is assigned at 95, 97, 109, 111, 112, 117 and 125, and
// because each assignment replaces the last, lookups for it return 125.
containerPosition[StubSettings.RegisterTemplate(33004)]=95;containerPosition[StubSettings.RegisterTemplate(38978)]=96;containerPosition[StubSettings.RegisterTemplate(33004)]=97;
containerPosition[StubSettings.RegisterTemplate(33017)]=98;containerPosition[StubSettings.RegisterTemplate(32725)]=99;containerPosition[StubSettings.RegisterTemplate(33046)]=100;
containerPosition[StubSettings.RegisterTemplate(33127)]=101;containerPosition[StubSettings.RegisterTemplate(32924)]=102;containerPosition[StubSettings.RegisterTemplate(32937)]=103;
containerPosition[StubSettings.RegisterTemplate(33214)]=104;containerPosition[StubSettings.RegisterTemplate(33144)]=105;containerPosition[StubSettings.RegisterTemplate(34238)]=106;
containerPosition[StubSettings.RegisterTemplate(32845)]=107;containerPosition[StubSettings.RegisterTemplate(33446)]=108;containerPosition[StubSettings.RegisterTemplate(33004)]=109;
containerPosition[StubSettings.RegisterTemplate(34351)]=110;containerPosition[StubSettings.RegisterTemplate(33004)]=111;containerPosition[StubSettings.RegisterTemplate(33004)]=112;
containerPosition[StubSettings.RegisterTemplate(32495)]=113;containerPosition[StubSettings.RegisterTemplate(32000)]=114;containerPosition[StubSettings.RegisterTemplate(32793)]=115;
containerPosition[StubSettings.RegisterTemplate(33071)]=116;containerPosition[StubSettings.RegisterTemplate(33004)]=117;containerPosition[StubSettings.RegisterTemplate(32911)]=118;
// The largest value stored is 223, so versionPosition and lastKeywords need more than 223 entries
// for AttachPartition and PublishAspect to index every value this dictionary yields.
containerPosition[StubSettings.RegisterTemplate(33379)]=119;containerPosition[StubSettings.RegisterTemplate(33235)]=120;containerPosition[StubSettings.RegisterTemplate(33599)]=121;
containerPosition[StubSettings.RegisterTemplate(34703)]=122;containerPosition[StubSettings.RegisterTemplate(32872)]=123;containerPosition[StubSettings.RegisterTemplate(33524)]=124;
containerPosition[StubSettings.RegisterTemplate(33004)]=125;containerPosition[StubSettings.RegisterTemplate(34816)]=126;containerPosition[StubSettings.RegisterTemplate(34332)]=127;
containerPosition[StubSettings.RegisterTemplate(32654)]=128;containerPosition[StubSettings.RegisterTemplate(32675)]=129;containerPosition[StubSettings.RegisterTemplate(32684)]=130;
containerPosition[StubSettings.RegisterTemplate(32753)]=131;containerPosition[StubSettings.RegisterTemplate(32718)]=132;containerPosition[StubSettings.RegisterTemplate(33704)]=133;
containerPosition[StubSettings.RegisterTemplate(32738)]=134;containerPosition[StubSettings.RegisterTemplate(33289)]=135;containerPosition[StubSettings.RegisterTemplate(33880)]=136;
containerPosition[StubSettings.RegisterTemplate(33397)]=137;containerPosition[StubSettings.RegisterTemplate(32818)]=138;containerPosition[StubSettings.RegisterTemplate(33573)]=139;
// The key from RegisterTemplate(32098) was first set to 13 and is reassigned here, so lookups for
// it return 140.
containerPosition[StubSettings.RegisterTemplate(32098)]=140;containerPosition[StubSettings.RegisterTemplate(33797)]=141;containerPosition[StubSettings.RegisterTemplate(33246)]=142;
containerPosition[StubSettings.RegisterTemplate(33723)]=143;containerPosition[StubSettings.RegisterTemplate(33640)]=144;containerPosition[StubSettings.RegisterTemplate(33774)]=145;
containerPosition[StubSettings.RegisterTemplate(33853)]=146;containerPosition[StubSettings.RegisterTemplate(33203)]=147;containerPosition[StubSettings.RegisterTemplate(33594)]=148;
containerPosition[StubSettings.RegisterTemplate(32985)]=149;containerPosition[StubSettings.RegisterTemplate(32956)]=150;containerPosition[StubSettings.RegisterTemplate(33315)]=151;
containerPosition[StubSettings.RegisterTemplate(33550)]=152;containerPosition[StubSettings.RegisterTemplate(33451)]=153;containerPosition[StubSettings.RegisterTemplate(33098)]=154;
containerPosition[StubSettings.RegisterTemplate(33670)]=155;containerPosition[StubSettings.RegisterTemplate(33625)]=156;containerPosition[StubSettings.RegisterTemplate(33747)]=157;
containerPosition[StubSettings.RegisterTemplate(33167)]=158;containerPosition[StubSettings.RegisterTemplate(33954)]=159;containerPosition[StubSettings.RegisterTemplate(33899)]=160;
containerPosition[StubSettings.RegisterTemplate(33912)]=161;containerPosition[StubSettings.RegisterTemplate(33978)]=162;containerPosition[StubSettings.RegisterTemplate(33935)]=163;
containerPosition[StubSettings.RegisterTemplate(33967)]=164;containerPosition[StubSettings.RegisterTemplate(33392)]=165;containerPosition[StubSettings.RegisterTemplate(33991)]=166;
containerPosition[StubSettings.RegisterTemplate(34063)]=167;containerPosition[StubSettings.RegisterTemplate(34008)]=168;containerPosition[StubSettings.RegisterTemplate(34021)]=169;
containerPosition[StubSettings.RegisterTemplate(34044)]=170;containerPosition[StubSettings.RegisterTemplate(34131)]=171;containerPosition[StubSettings.RegisterTemplate(34076)]=172;
containerPosition[StubSettings.RegisterTemplate(34089)]=173;containerPosition[StubSettings.RegisterTemplate(34112)]=174;containerPosition[StubSettings.RegisterTemplate(33618)]=175;
containerPosition[StubSettings.RegisterTemplate(34144)]=176;containerPosition[StubSettings.RegisterTemplate(34212)]=177;containerPosition[StubSettings.RegisterTemplate(34157)]=178;
containerPosition[StubSettings.RegisterTemplate(34170)]=179;containerPosition[StubSettings.RegisterTemplate(34225)]=180;containerPosition[StubSettings.RegisterTemplate(34193)]=181;
containerPosition[StubSettings.RegisterTemplate(33836)]=182;containerPosition[StubSettings.RegisterTemplate(33433)]=183;containerPosition[StubSettings.RegisterTemplate(34306)]=184;
containerPosition[StubSettings.RegisterTemplate(34251)]=185;containerPosition[StubSettings.RegisterTemplate(34264)]=186;containerPosition[StubSettings.RegisterTemplate(34287)]=187;
containerPosition[StubSettings.RegisterTemplate(34319)]=188;containerPosition[StubSettings.RegisterTemplate(33659)]=189;containerPosition[StubSettings.RegisterTemplate(33529)]=190;
containerPosition[StubSettings.RegisterTemplate(34419)]=191;containerPosition[StubSettings.RegisterTemplate(34364)]=192;containerPosition[StubSettings.RegisterTemplate(34377)]=193;
containerPosition[StubSettings.RegisterTemplate(34443)]=194;containerPosition[StubSettings.RegisterTemplate(34400)]=195;containerPosition[StubSettings.RegisterTemplate(34432)]=196;
containerPosition[StubSettings.RegisterTemplate(33476)]=197;containerPosition[StubSettings.RegisterTemplate(34456)]=198;containerPosition[StubSettings.RegisterTemplate(34528)]=199;
containerPosition[StubSettings.RegisterTemplate(34473)]=200;containerPosition[StubSettings.RegisterTemplate(34486)]=201;containerPosition[StubSettings.RegisterTemplate(34509)]=202;
containerPosition[StubSettings.RegisterTemplate(34596)]=203;containerPosition[StubSettings.RegisterTemplate(34541)]=204;containerPosition[StubSettings.RegisterTemplate(34554)]=205;
containerPosition[StubSettings.RegisterTemplate(34577)]=206;containerPosition[StubSettings.RegisterTemplate(33829)]=207;containerPosition[StubSettings.RegisterTemplate(34609)]=208;
containerPosition[StubSettings.RegisterTemplate(34677)]=209;containerPosition[StubSettings.RegisterTemplate(34622)]=210;containerPosition[StubSettings.RegisterTemplate(34635)]=211;
containerPosition[StubSettings.RegisterTemplate(34690)]=212;containerPosition[StubSettings.RegisterTemplate(34658)]=213;containerPosition[StubSettings.RegisterTemplate(33691)]=214;
containerPosition[StubSettings.RegisterTemplate(33511)]=215;containerPosition[StubSettings.RegisterTemplate(34771)]=216;containerPosition[StubSettings.RegisterTemplate(34716)]=217;
containerPosition[StubSettings.RegisterTemplate(34729)]=218;containerPosition[StubSettings.RegisterTemplate(34752)]=219;containerPosition[StubSettings.RegisterTemplate(34784)]=220;
containerPosition[StubSettings.RegisterTemplate(33736)]=221;containerPosition[StubSettings.RegisterTemplate(34797)]=222;containerPosition[StubSettings.RegisterTemplate(33818)]=223;}}}
