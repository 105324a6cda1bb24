/*
 * Parses several binary font tables from a Stream into objects and holds static tables that map a
 * leading code plus following codes to one combined code. Each parser notes the stream position
 * where its table starts, reads the header through the OtfTable reader helpers, and then seeks to
 * offsets measured from that start to read nested records. The reader helpers take the table's
 * isValid flag by ref. DiskLoader turns its parsed rule sets into a glyph rewrite: it matches
 * rules around each glyph and asks a shared lookup list for the replacement glyphs.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace MivaFen.Uwp{internal class BitmapList{public BitmapList(){}
/// <summary>
/// Each SelectionSet pairs a first code with DeviceService entries, and each entry lists the
/// code(s) that follow it and the code that results. For example, the first set says that 65169
/// followed by 65250 gives 64520.
/// </summary>
internal static BitmapList.SelectionSet[]timer=new BitmapList.SelectionSet[]{new BitmapList.SelectionSet(65169,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65250},64520),new BitmapList.DeviceService(new int[]{65252},64671),new BitmapList.DeviceService(new int[]{65184},64668),new BitmapList.DeviceService(new int[]{65188},64669),new BitmapList.DeviceService(new int[]{65192},64670)}),new BitmapList.SelectionSet(65170,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65198},64618),new BitmapList.DeviceService(new int[]{65254},64621),new BitmapList.DeviceService(new int[]{65266},64623)}),new BitmapList.SelectionSet(65175,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65250},64526),new BitmapList.DeviceService(new int[]{65252},64676),new BitmapList.DeviceService(new int[]{65184},64673),new BitmapList.DeviceService(new int[]{65188},64674),new BitmapList.DeviceService(new int[]{65192},64675)}),new BitmapList.SelectionSet(65176,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65198},64624),new BitmapList.DeviceService(new int[]{65254},64627),new BitmapList.DeviceService(new int[]{65266},64629)}),new BitmapList.SelectionSet(65179,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65250},64530)}),new BitmapList.SelectionSet(65183,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65252},64680)}),new BitmapList.SelectionSet(65187,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65252},64682)}),new BitmapList.SelectionSet(65191,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65252},64684)}),new BitmapList.SelectionSet(65203,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65252},64688)}),new BitmapList.SelectionSet(65207,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65252},64816)}),new BitmapList.SelectionSet(65235,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65266},64562)}),new BitmapList.SelectionSet(65247,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65182},64575),new BitmapList.DeviceService(new int[]{65184},64713),new BitmapList.DeviceService(new int[]{65186},64576),new BitmapList.DeviceService(new int[]{65188},64714),new BitmapList.DeviceService(new int[]{65190},64577),new BitmapList.DeviceService(new int[]{65192},64715),new BitmapList.DeviceService(new int[]{65250},64578),new BitmapList.DeviceService(new int[]{65252},64716),new BitmapList.DeviceService(new int[]{65266},64580),new BitmapList.DeviceService(new int[]{65260},64717),new BitmapList.DeviceService(new int[]{65154},65269),new BitmapList.DeviceService(new int[]{65156},65271),new BitmapList.DeviceService(new int[]{65160},65273),new BitmapList.DeviceService(new int[]{65166},65275)}),new BitmapList.SelectionSet(65248,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65264},64646),new BitmapList.DeviceService(new int[]{65154},65270),new BitmapList.DeviceService(new int[]{65156},65272),new BitmapList.DeviceService(new int[]{65160},65274),new BitmapList.DeviceService(new int[]{65166},65276)}),new BitmapList.SelectionSet(65251,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65184},64718),new BitmapList.DeviceService(new int[]{65188},64719),new BitmapList.DeviceService(new int[]{65192},64720),new BitmapList.DeviceService(new int[]{65252},64721)}),new BitmapList.SelectionSet(65255,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65250},64590),new BitmapList.DeviceService(new int[]{65252},64725),new BitmapList.DeviceService(new int[]{65184},64722),new BitmapList.DeviceService(new int[]{65188},64723)}),new BitmapList.SelectionSet(65256,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65266},64655)}),new BitmapList.SelectionSet(65267,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65184},64730),new BitmapList.DeviceService(new int[]{65188},64731),new BitmapList.DeviceService(new int[]{65192},64732),new BitmapList.DeviceService(new int[]{65252},64733)}),new BitmapList.SelectionSet(65268,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65198},64657),new BitmapList.DeviceService(new int[]{65254},64660)})};
/// <summary>
/// Same shape as the table above. It holds a single set whose first code is 1617, with five
/// single-code entries.
/// </summary>
internal static BitmapList.SelectionSet[]nextContainer=new BitmapList.SelectionSet[]{new BitmapList.SelectionSet(1617,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{1612},64606),new BitmapList.DeviceService(new int[]{1614},64608),new BitmapList.DeviceService(new int[]{1615},64609),new BitmapList.DeviceService(new int[]{1616},64610),new BitmapList.DeviceService(new int[]{1611},62190)})};
/// <summary>
/// One entry in a composition table: the codes that must follow a set's first code, and the single
/// code they produce together.
/// </summary>
internal class DeviceService{private int[]components;
private int ligature;
internal DeviceService(int[]components,int ligature){this.components=components;
this.ligature=ligature;
}
/// <summary>
/// Returns the stored array itself, so a caller that writes into it changes the shared static
/// table.
/// </summary>
internal int[]CheckToolbox{get{return components;
}
}
internal int HideBookmark{get{return ligature;
}
}
}
/// <summary>
/// Groups every entry that starts with the same first code. A lookup finds the set through
/// CheckToolbox and then searches HideBookmark for a matching sequence.
/// </summary>
internal class SelectionSet{private int firstChar;
private BitmapList.DeviceService[]ligatures;
internal SelectionSet(int firstChar,BitmapList.DeviceService[]ligatures){this.firstChar=firstChar;
this.ligatures=ligatures;
}
internal int CheckToolbox{get{return firstChar;
}
}
internal BitmapList.DeviceService[]HideBookmark{get{return ligatures;
}
}
}
/// <summary>
/// Unlike the two tables above, each entry here needs two following codes. For example, 65247
/// followed by 65252 and then 65188 gives 64904.
/// </summary>
internal static BitmapList.SelectionSet[]valuesMap=new BitmapList.SelectionSet[]{new BitmapList.SelectionSet(65247,new BitmapList.DeviceService[]{new BitmapList.DeviceService(new int[]{65252,65188},64904),new BitmapList.DeviceService(new int[]{65248,65258},61953),new BitmapList.DeviceService(new int[]{65252,65184},61969)})};
}
/// <summary>
/// Plain mutable holder for an index, a BuilderType and a flag, with no logic of its own.
/// </summary>
internal class MethodTree{private int index;
private BuilderType type;
private Boolean flag;
public MethodTree(){}
internal int HideBookmark{get{return index;
}
set{index=value;
}
}
internal BuilderType AllocateSymbol{get{return type;
}
set{type=value;
}
}
internal Boolean ExtractAssembly{get{return flag;
}
set{flag=value;
}
}
}
/// <summary>
/// The header is read in a fixed order: version, base count, base offset, layer offset, layer
/// count. After that the base records and layer records are read from their offsets.
/// </summary>
internal class DiskInfo:MivaFen.Graphics.Fonts.Otf.OtfTable{private UInt16 version;
private Dictionary<UInt16,Menu>baseGlyphs;
private XmlFileToken[]layers;
internal DiskInfo(){tag=1129270354;
baseGlyphs=new Dictionary<UInt16,Menu>();
}
internal Dictionary<UInt16,Menu>JoinPane{get{return baseGlyphs;
}
}
internal XmlFileToken[]ClearGroup{get{return layers;
}
}
/// <summary>
/// A length of 0 skips the end-of-stream check, so IsValid keeps whatever value the constructor
/// left. A failed read only clears isValid through the ref helpers and does not stop parsing.
/// </summary>
internal static DiskInfo PrintBookmark(Stream stream,UInt32 length){Int64 start=stream.Position;
DiskInfo table=new DiskInfo();
if(length>0){table.IsValid=start+length<=stream.Length;
}
table.version=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
UInt16 baseGlyphCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
UInt32 baseGlyphsOffset=MivaFen.Graphics.Fonts.Otf.OtfTable.DisablePage(stream,ref table.isValid);
UInt32 layersOffset=MivaFen.Graphics.Fonts.Otf.OtfTable.DisablePage(stream,ref table.isValid);
UInt16 layerCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
// Offsets are relative to the table start captured above, not to the current stream position.
stream.Seek(start+(Int64)baseGlyphsOffset,SeekOrigin.Begin);
// Records are keyed by HideConnection through the indexer. If two records share a key, the later
// one silently replaces the earlier one instead of throwing.
for(Int32 index=0;
index<baseGlyphCount;
index++){Menu baseGlyph=Menu.PrintBookmark(stream,0u);
(table.baseGlyphs)[baseGlyph.HideConnection]=baseGlyph;
}
// The layer array is sized from the header count, so a count of 0 gives an empty array rather than
// null.
table.layers=new XmlFileToken[layerCount];
stream.Seek(start+(Int64)layersOffset,SeekOrigin.Begin);
for(Int32 index=0;
index<layerCount;
index++){table.layers[index]=XmlFileToken.PrintBookmark(stream,0u);
}
return table;
}
}
/// <summary>
/// Holds palette start indices and one flat colour array. A colour is addressed as a palette's
/// start index plus an entry offset into that array.
/// </summary>
internal class TextFileProvider:MivaFen.Graphics.Fonts.Otf.OtfTable{private UInt16 version;
private UInt16 entryCount;
private UInt32[]colors;
private UInt16[]paletteIndices;
internal TextFileProvider(){tag=1129333068;
}
internal UInt32[]AttachWindow{get{return colors;
}
}
internal static TextFileProvider PrintBookmark(Stream stream,UInt32 length){Int64 start=stream.Position;
TextFileProvider table=new TextFileProvider();
if(length>0){table.IsValid=start+length<=stream.Length;
}
table.version=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
table.entryCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
// Both arrays are allocated from their counts as soon as each count is read, before any element
// data is read.
UInt16 paletteCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
table.paletteIndices=new UInt16[paletteCount];
UInt16 colorCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
table.colors=new UInt32[colorCount];
UInt32 colorsOffset=MivaFen.Graphics.Fonts.Otf.OtfTable.DisablePage(stream,ref table.isValid);
// The palette indices come straight after the header fields. They must be read before seeking to
// colorsOffset, because the seek moves the stream away.
MivaFen.Graphics.Fonts.Otf.OtfTable.BuildProject(stream,table.paletteIndices,ref table.isValid);
stream.Seek(start+(Int64)colorsOffset,SeekOrigin.Begin);
MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractClient(stream,table.colors,ref table.isValid);
return table;
}
/// <summary>
/// Returns 0 instead of throwing when an array is null or any index is out of range. For example,
/// if paletteIndices[1] is 4 and entryIndex is 2, the result is colors[6], or 0 if colors has six
/// or fewer elements.
/// </summary>
internal UInt32 CloneIcon(Int32 paletteIndex,Int32 entryIndex){if(paletteIndices==null||colors==null||paletteIndex<0||paletteIndex>=paletteIndices.Length||entryIndex<0){return 0;
}
Int32 colorIndex=paletteIndices[paletteIndex]+entryIndex;
if(colorIndex<0||colorIndex>=colors.Length){return 0;
}
return colors[colorIndex];
}
}
/// <summary>
/// Reads a 32-bit version, a signature count and flags, then that many signature records. The
/// header fields can also be set through the properties.
/// </summary>
internal class DatabaseAttribute:MivaFen.Graphics.Fonts.Otf.OtfTable{private UInt32 version;
private UInt16 signatureCount;
private UInt16 flags;
private MethodType[]signatures;
internal DatabaseAttribute(){tag=1146308935;
}
internal UInt32 UpdateToolbar{get{return version;
}
set{version=value;
}
}
internal UInt16 PublishLine{get{return signatureCount;
}
set{signatureCount=value;
}
}
internal UInt16 ConnectEditor{get{return flags;
}
set{flags=value;
}
}
internal MethodType[]AddDirectory{get{return signatures;
}
set{signatures=value;
}
}
/// <summary>
/// The end-of-stream check uses the position before any field is read, so it matches the start
/// captured on the next line.
/// </summary>
internal static DatabaseAttribute PrintBookmark(Stream stream,UInt32 length){DatabaseAttribute table=new DatabaseAttribute();
if(length>0){table.IsValid=stream.Position+length<=stream.Length;
}
Int64 start=stream.Position;
table.version=MivaFen.Graphics.Fonts.Otf.OtfTable.DisablePage(stream,ref table.isValid);
table.signatureCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
table.flags=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
table.signatures=new MethodType[table.signatureCount];
for(Int32 index=0;
index<table.signatureCount;
index++){table.signatures[index]=MethodType.PrintBookmark(stream,0,start);
}
return table;
}
}
/// <summary>
/// Four independent integers. The copy constructor and FreePane copy all four, so one instance can
/// be overwritten from another without sharing any reference.
/// </summary>
internal class DockingPaneInfo{private Int32 firstValue;
private Int32 secondValue;
private Int32 thirdValue;
private Int32 fourthValue;
internal DockingPaneInfo(){}
internal DockingPaneInfo(DockingPaneInfo other){firstValue=other.firstValue;
secondValue=other.secondValue;
thirdValue=other.thirdValue;
fourthValue=other.fourthValue;
}
internal Int32 AllocateSymbol{get{return firstValue;
}
set{firstValue=value;
}
}
internal Int32 ExtractAssembly{get{return secondValue;
}
set{secondValue=value;
}
}
internal Int32 AllocateTreeNode{get{return thirdValue;
}
set{thirdValue=value;
}
}
internal Int32 InsertAssembly{get{return fourthValue;
}
set{fourthValue=value;
}
}
internal void FreePane(DockingPaneInfo other){firstValue=other.firstValue;
secondValue=other.secondValue;
thirdValue=other.thirdValue;
fourthValue=other.fourthValue;
}
}
/// <summary>
/// A tag followed by a 16-bit offset to a subtable. The offset is relative to a base that the
/// caller passes in, not to this record's own position.
/// </summary>
internal class OptionsLoader:MivaFen.Graphics.Fonts.Otf.OtfTable{private NodeDictionary recordTag;
private UInt16 offset;
private ActivatorScope subtable;
internal OptionsLoader(){}
internal NodeDictionary PrintBuilder{get{return recordTag;
}
set{recordTag=value;
}
}
internal UInt16 AllocateBitmap{get{return offset;
}
set{offset=value;
}
}
internal ActivatorScope ReplaceOutline{get{return subtable;
}
set{subtable=value;
}
}
internal static OptionsLoader PrintBookmark(Stream stream,Int32 length,Int64 baseOffset){OptionsLoader record=new OptionsLoader();
if(length>0){record.IsValid=stream.Position+length<=stream.Length;
}
// The raw 32-bit value read here is cast directly to NodeDictionary, and ToString prints that
// value.
record.recordTag=(NodeDictionary)MivaFen.Graphics.Fonts.Otf.OtfTable.DisablePage(stream,ref record.isValid);
record.offset=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref record.isValid);
// Saving and restoring the position lets a caller read records one after another: after the jump
// to the subtable, the stream is back just past this record's six bytes.
Int64 savedPosition=stream.Position;
stream.Seek(baseOffset+record.offset,SeekOrigin.Begin);
record.subtable=ActivatorScope.PrintBookmark(stream,0);
stream.Position=savedPosition;
return record;
}
public override String ToString(){return this.recordTag.ToString();
}
}
internal class StreamFactory:MivaFen.Graphics.Fonts.Otf.OtfTable{private IconService[]coverages;
internal StreamFactory(){}
internal IconService[]ExtractContext{get{return coverages;
}
set{coverages=value;
}
}
/// <summary>
/// Builds a table only when the first 16-bit value is 1; any other value returns null. The stream
/// still moves past that value either way. That first read uses a local flag because no table
/// exists yet to own isValid.
/// </summary>
internal static StreamFactory PrintBookmark(Stream stream){Int64 start=stream.Position;
StreamFactory table=null;
Boolean valid=true;
if(MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref valid)==1){table=new StreamFactory();
UInt16 count=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
// These offsets are 32-bit and relative to the table start. Each coverage is read by seeking, so
// the order of the offsets does not matter.
UInt32[]offsets=new UInt32[count];
MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractClient(stream,offsets,ref table.isValid);
table.coverages=new IconService[count];
for(UInt32 index=0;
index<count;
index++){stream.Seek(start+(Int64)offsets[index],SeekOrigin.Begin);
table.coverages[index]=IconService.PrintBookmark(stream);
}
}
return table;
}
}
/// <summary>
/// Stores class ranges as flat triples of start glyph, end glyph and class value. This avoids
/// keeping a separate object for each range.
/// </summary>
internal class MethodSet:FormLayout{private UInt16[]classRanges;
internal MethodSet(){windowCollection=2;
}
internal static MethodSet SortXmlFile(Stream stream){MethodSet table=new MethodSet();
UInt16 rangeCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
// The range array is allocated only when the count was read successfully. After a failed read,
// classRanges stays null.
if(table.isValid){table.classRanges=new UInt16[rangeCount*3];
MivaFen.Graphics.Fonts.Otf.OtfTable.BuildProject(stream,table.classRanges,ref table.isValid);
}
return table;
}
/// <summary>
/// Linear scan in which the first range containing the glyph wins, and -1 means the glyph is in no
/// range. For example, with the triple 10, 20, 3, glyph 15 returns 3 and glyph 21 returns -1.
/// </summary>
internal override Int32 ReplaceAddin(Int32 glyph){for(Int32 index=0;
index<classRanges.Length;
index+=3){if(classRanges[index]<=glyph&&glyph<=classRanges[index+1]){return classRanges[index+2];
}
}
return-1;
}
}
/// <summary>
/// Chained rule sets, one per coverage index. Each rule has input glyphs after the current one,
/// backtrack glyphs before it, lookahead glyphs after the input, and pairs of lookup records.
/// </summary>
internal class DiskLoader:ConditionDesigner{private IconService coverage;
private ToolbarSerializer[][]ruleSets;
internal DiskLoader(){}
internal IconService RemoveComponent{get{return this.coverage;
}
}
internal ToolbarSerializer[][]FindVector{get{return ruleSets;
}
}
internal static DiskLoader AttachEditor(Stream stream){Int64 start=stream.Position;
DiskLoader table=new DiskLoader();
table.windowCollection=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
UInt16 coverageOffset=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
UInt16 ruleSetCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
UInt16[]ruleSetOffsets=new UInt16[ruleSetCount];
MivaFen.Graphics.Fonts.Otf.OtfTable.BuildProject(stream,ruleSetOffsets,ref table.isValid);
// A coverage offset of 0 leaves coverage null rather than reading anything at the table start.
if(coverageOffset>0){stream.Seek(start+(Int64)coverageOffset,SeekOrigin.Begin);
table.coverage=IconService.PrintBookmark(stream);
}
table.ruleSets=new ToolbarSerializer[ruleSetCount][];
for(UInt16 setIndex=0;
setIndex<ruleSetCount;
setIndex++){if(ruleSetOffsets[setIndex]!=0){stream.Seek(start+(Int64)ruleSetOffsets[setIndex],SeekOrigin.Begin);
UInt16 ruleCount=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref table.isValid);
UInt16[]ruleOffsets=new UInt16[ruleCount];
MivaFen.Graphics.Fonts.Otf.OtfTable.BuildProject(stream,ruleOffsets,ref table.isValid);
table.ruleSets[setIndex]=new ToolbarSerializer[ruleCount];
for(UInt16 ruleIndex=0;
ruleIndex<ruleCount;
ruleIndex++){stream.Seek(start+(Int64)ruleSetOffsets[setIndex]+(Int64)ruleOffsets[ruleIndex],SeekOrigin.Begin);
table.ruleSets[setIndex][ruleIndex]=ToolbarSerializer.PrintBookmark(stream);
}
}
}
return table;
}
/// <summary>
/// Walks the glyphs left to right. At each position it tries the rule set chosen by the glyph's
/// coverage index and emits either the rule's replacements or the glyph unchanged. The output can
/// be longer or shorter than the input.
/// </summary>
internal override UInt16[]UpdateComponent(params UInt16[]glyphs){List<UInt16>result=new List<UInt16>(glyphs.Length);
for(Int32 index=0;
index<glyphs.Length;
index++){Boolean substituted=false;
Int32 coverageIndex=coverage.SaveWindow(glyphs[index]);
if(coverageIndex!=-1&&coverageIndex<ruleSets.Length){foreach(ToolbarSerializer rule in ruleSets[coverageIndex]){Int32 matched=0;
// Input glyphs are compared starting right after the current glyph, in order.
Int32 position=index+1;
while(position<glyphs.Length&&matched<rule.ReplaceDevice.Length){if(glyphs[position]!=rule.ReplaceDevice[matched]){break;
}
++position;
++matched;
}
if(matched==rule.ReplaceDevice.Length){matched=0;
// Backtrack glyphs are compared going backwards from just before the current glyph, so
// QuoteDomain[0] is the nearest preceding glyph.
position=index-1;
while(position>=0&&matched<rule.QuoteDomain.Length){if(glyphs[position]!=rule.QuoteDomain[matched]){break;
}
--position;
++matched;
}
if(matched==rule.QuoteDomain.Length){matched=0;
// Lookahead starts after the current glyph plus the whole input sequence. For example, with index
// 2 and an input of length 2, comparison begins at position 5.
position=index+rule.ReplaceDevice.Length+1;
while(position<glyphs.Length&&matched<rule.BuildSymbol.Length){if(glyphs[position]!=rule.BuildSymbol[matched]){break;
}
++position;
++matched;
}
if(matched==rule.BuildSymbol.Length){Int32[]lookupRecords=rule.UpdateClient;
matched=0;
while(matched+1<lookupRecords.Length){Int32 sequenceIndex=lookupRecords[matched];
Int32 lookupIndex=lookupRecords[matched+1];
if(sequenceIndex<0||sequenceIndex>rule.ReplaceDevice.Length||lookupIndex<0){matched+=2;
continue;
}
// Sequence index 0 takes the current glyph from the input. Higher indices take the glyph from the
// rule's own input array, not from glyphs.
Int32 glyph=(sequenceIndex==0)?glyphs[index]:rule.ReplaceDevice[sequenceIndex-1];
// Each valid pair adds exactly one output glyph. The replacement comes from the shared lookup list
// entry cast to ToolbarLoader, and the result is truncated to 16 bits.
glyph=(UInt16)(NavigateConnection.LoadCondition.PublishIcon[lookupIndex] as ToolbarLoader).RegisterSelection(glyph);
result.Add((UInt16)glyph);
matched+=2;
}
substituted=true;
// Skips the input glyphs the rule consumed. For example, at index 2 with an input of length 2,
// index becomes 4 and the loop's increment moves on to 5.
index+=rule.ReplaceDevice.Length;
// The first rule that matches in the set wins, and the rules after it are not tried.
break;
}
}
}
}
}
// A glyph that no rule matched is copied through unchanged. A matched rule with no valid lookup
// pairs emits nothing for the glyphs it consumed.
if(!substituted){result.Add(glyphs[index]);
}
}
return result.ToArray();
}
/// <summary>
/// Whether this lookup applies to a glyph is decided only by its coverage.
/// </summary>
internal override Boolean IncreaseActivator(Int32 glyph){return this.coverage.IncreaseActivator(glyph);
}
public override String ToString(){return "Chaining context lookup - format 1";
}
}
/// <summary>
/// Reads a 16-bit count followed by that many records. Each record gets the list start position as
/// the base for its own offsets.
/// </summary>
internal class ContextLoader:MivaFen.Graphics.Fonts.Otf.OtfTable{public ContextLoader(){}
internal static QueueSerializer[]PrintBookmark(Stream stream){QueueSerializer[]records=null;
Boolean valid=true;
UInt32 start=(UInt32)stream.Position;
UInt16 count=MivaFen.Graphics.Fonts.Otf.OtfTable.CleanFunction(stream,ref valid);
records=new QueueSerializer[count];
for(UInt16 index=0;
index<count;
index++){records[index]=QueueSerializer.PrintBookmark(stream,start);
}
return records;
}
}
}
