/*
 * Builds a string-to-integer lookup for PageTable by replacing the syncObjectID field with a new
 * Dictionary<string, int> and filling it from 223 assignment statements. In each statement,
 * IconConverterContextEditor.NavigateXmlFile turns one integer into the key string and
 * PaneManagerContextEditor.SaveLine turns another integer into the stored value, so the table's
 * content depends entirely on those two helpers. Every entry is written through the indexer, so a
 * repeated key replaces the earlier value instead of throwing, and the last write for a key is the
 * one that stays. Each call discards the map built by any earlier call.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {
        /// <summary>
        /// Private and static, so it can be invoked only from inside PageTable, including any of
        /// its partial parts, and it works on class-level state rather than on an instance. It
        /// takes no input and returns nothing. Its only effects are the new dictionary stored in
        /// syncObjectID and whatever the helper calls do. A reference taken to the dictionary from
        /// an earlier run keeps pointing at that older map after a second run.
        /// </summary>
        private static void LoadDrive()
        {  
            // The field points at the new, empty dictionary before any entry is added. During the
            // fill, or after a helper or the indexer throws partway through, syncObjectID
            // therefore holds only the entries written so far and not the previous complete map.
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so two keys that differ only in letter case become separate entries.
            syncObjectID = new Dictionary<string, int>();
            // In an indexer assignment C# evaluates left to right: the dictionary reference, then
            // the key call, then the value call, and only then stores the pair. Here the string
            // returned for 34646 becomes the key and the integer returned for 96510 becomes its
            // value, so a later lookup with that same string yields that integer. If
            // NavigateXmlFile returned null, the indexer would throw ArgumentNullException and the
            // fill would stop at this point.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(96510);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(96514);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(96518);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(96522);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(96526);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(96530);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(96534);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(96538);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(96542);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(96546);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(96550);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(96554);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(96558);
            // The key argument 34853 appears again much further down, in the entry whose value
            // comes from SaveLine(97070). If NavigateXmlFile returns the same string both times,
            // that later write replaces the value stored here. The SaveLine(96562) result written
            // on this line would then not survive to the end of the method.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(96562);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(96566);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(96570);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(96574);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(96578);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(96582);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(96586);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(96590);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(96594);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(96598);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(96602);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(96606);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(96610);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(96614);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(96618);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(96622);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(96626);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(96630);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(96634);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(96638);
            // The key arguments do not have to rise. This one, like 13887, 19568 and 1311 nearby,
            // lies outside the range of its neighbours. The value arguments, by contrast, rise by
            // exactly 4 on every statement, starting from 96510. A key and its value are tied only
            // by sitting in the same statement, so adding, removing or moving an entry must keep
            // both calls of the pair together.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(96642);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(96646);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(96650);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(96654);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(96658);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(96662);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(96666);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(96670);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(96674);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(96678);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(96682);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(96686);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(96690);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(96694);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(96698);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(96702);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(96706);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(96710);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(96714);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(96718);
            // Dictionary<string, int> does not promise to enumerate its entries in insertion
            // order. The order of these statements decides which write wins when a key repeats,
            // but it is not an order that code walking the table can rely on.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(96722);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(96726);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(96730);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(96734);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(96738);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(96742);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(96746);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(96750);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(96754);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(96758);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(96762);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(96766);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(96770);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(96774);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(96778);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(96782);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(96786);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(96790);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(96794);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(96798);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(96802);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(96806);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(96810);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(96814);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(96818);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(96822);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(96826);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(96830);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(96834);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(96838);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(96842);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(96846);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(96850);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(96854);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(96858);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(96862);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(96866);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(96870);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(96874);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(96878);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(96882);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(96886);
            // First of seven statements in this method that pass 35741 as the key argument. The
            // other six take their values from SaveLine(96898), 96946, 96954, 96958, 96978 and
            // 97010, in that order. If NavigateXmlFile returns the same string for the same
            // argument, each of those writes overwrites this entry in turn, and only the value
            // from 97010 remains. The SaveLine calls for the overwritten values still run, so any
            // effect they have still happens.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(96890);
            // 41701 sits between two writes that use 35741. Because its argument differs, it adds
            // its own entry and does not change which 35741 value survives, unless the two helper
            // results happen to produce equal strings.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(96894);
            // Second write with key argument 35741. Under the same reading it swaps the
            // SaveLine(96890) result for the SaveLine(96898) result, and the dictionary's count
            // does not grow.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(96898);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(96902);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(96906);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(96910);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(96914);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(96918);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(96922);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(96926);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(96930);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(96934);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(96938);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(96942);
            // Third write with key argument 35741. The value held for that key moves from the
            // SaveLine(96898) result to the SaveLine(96946) result, still short of the final one.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(96946);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(96950);
            // This and the next statement both write key argument 35741 back to back. The
            // SaveLine(96954) result stored here is overwritten at once, so only the
            // SaveLine(96958) result is carried forward from the pair.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(96954);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(96958);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(96962);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(96966);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(96970);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(96974);
            // Sixth write with key argument 35741. The SaveLine(96978) result stored here is
            // itself replaced by the last write for this key a few entries further down.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(96978);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(96982);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(96986);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(96990);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(96994);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(96998);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(97002);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(97006);
            // Last write with key argument 35741. With a NavigateXmlFile that returns equal
            // strings for equal arguments, that entry ends the method holding the SaveLine(97010)
            // result. Moving any earlier 35741 statement below this one would change which value
            // survives.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(97010);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(97014);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(97018);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(97022);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(97026);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(97030);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(97034);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(97038);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(97042);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(97046);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(97050);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(97054);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(97058);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(97062);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(97066);
            // Second write with key argument 34853; the first one, with SaveLine(96562), is among
            // the opening entries. This one comes later, so its SaveLine(97070) result is the
            // value that stays, provided both calls yield the same key string.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(97070);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(97074);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(97078);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(97082);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(97086);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(97090);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(97094);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(97098);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(97102);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(97106);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(97110);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(97114);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(97118);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(97122);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(97126);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(97130);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(97134);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(97138);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(97142);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(97146);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(97150);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(97154);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(97158);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(97162);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(97166);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(97170);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(97174);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(97178);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(97182);
            // Looking up a string that none of these statements produced throws
            // KeyNotFoundException through the dictionary's indexer. TryGetValue instead returns
            // false and sets its out value to 0, which cannot be told apart from a stored 0
            // without checking the return value.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(97186);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(97190);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(97194);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(97198);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(97202);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(97206);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(97210);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(97214);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(97218);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(97222);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(97226);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(97230);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(97234);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(97238);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(97242);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(97246);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(97250);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(97254);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(97258);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(97262);
            // Each statement makes two helper calls, so one LoadDrive run makes 446 of them.
            // Nothing in this method keeps their results between runs, so calling LoadDrive again
            // repeats every call and rebuilds the whole table.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(97266);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(97270);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(97274);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(97278);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(97282);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(97286);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(97290);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(97294);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(97298);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(97302);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(97306);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(97310);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(97314);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(97318);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(97322);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(97326);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(97330);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(97334);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(97338);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(97342);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(97346);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(97350);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(97354);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(97358);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(97362);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(97366);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(97370);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(97374);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(97378);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(97382);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(97386);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(97390);
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(97394);
            // Last entry added. Its value argument, 97398, ends the run that climbs by 4 from
            // 96510 across all 223 statements. The repeats of 35741 and 34853 collapse into single
            // entries. So the finished dictionary holds 216 keys if NavigateXmlFile gives equal
            // strings for equal arguments and distinct strings for distinct ones; other results
            // from that helper would change the count.
            syncObjectID[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(97398);
        }
    }
}
