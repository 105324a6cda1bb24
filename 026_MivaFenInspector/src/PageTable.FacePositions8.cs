/*
 * Fills a static string-to-int lookup held in timerEnabled with a fixed list of rows. Each row
 * asks IconConverterContextEditor.NavigateXmlFile for a key string and
 * PaneManagerContextEditor.SaveLine for the matching value, each with an integer written into the
 * code. The method takes no arguments and returns nothing, so the field is the only thing it
 * produces. Rows run in the order written, and when two rows give the same key, the later value is
 * the one kept. That makes the position of a row part of the result, not just its contents.
 */
using System.Collections.Generic;
using DY = MivaFen.Inspector.PaneManagerContextEditor;
using EB = MivaFen.Inspector.IconConverterContextEditor;
namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {
        /// <summary>
        /// Builds the name-to-code table from scratch and stores it in the static field
        /// timerEnabled. Each call replaces the field with a new dictionary, so a second call drops
        /// the earlier table. Callers that still hold the old instance keep reading it. Each key
        /// comes from IconConverterContextEditor.NavigateXmlFile and each value from PaneManagerContextEditor.SaveLine, each called with a fixed
        /// integer. The integers fed to PaneManagerContextEditor.SaveLine rise by 4 per entry: 98770, 98774, 98778 and so
        /// on, up to 99658 on the last entry.
        /// </summary>
        private static void FormatPartition()
        {
            // The field points at the empty dictionary from here on, before any row is added. Any
            // read of timerEnabled while the method is still running sees only the rows added so
            // far. If NavigateXmlFile or SaveLine throws on any row, the method stops with the
            // field holding that partial table, and the previous table is already unreachable
            // through the field. No comparer is passed, so string keys are matched by the default
            // ordinal, case-sensitive equality: two keys that differ only in letter case become
            // two separate entries.
            timerEnabled = new Dictionary<string, int>();
            // Entries are added with the indexer, not Add. A repeated key therefore never throws;
            // the later assignment silently replaces the earlier value. If IconConverterContextEditor.NavigateXmlFile ever
            // returned null here, the indexer would throw ArgumentNullException and leave the
            // table partly filled.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(98770);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(98774);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(98778);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(98782);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(98786);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(98790);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(98794);
            // The key arguments are not in numeric order. This row passes 35507 between 34736
            // above and 34776 below, while the SaveLine argument still rises by 4 to 98798. The
            // position of a row in the list follows the value side, not the key side.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(98798);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(98802);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(98806);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(98810);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(98814);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(98818);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(98822);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(98826);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(98830);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(98834);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(98838);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(98842);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(98846);
            // Worked example of the value spacing: this is row index 20 (the 21st assignment), so
            // its SaveLine argument is 98770 + 4 × 20 = 98850, matching the literal written here.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(98850);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(98854);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(98858);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(98862);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(98866);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(98870);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(98874);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(98878);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(98882);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(98886);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(98890);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(98894);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(98898);
            // The key argument falls to 1308 here, and to 13887 on the next row, far below the
            // surrounding 35000s. The SaveLine arguments keep their step of 4 (98902, then 98906),
            // so a small key argument does not mark a break in the value sequence.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(98902);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(98906);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(98910);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(98914);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(98918);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(98922);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(98926);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(98930);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(98934);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(98938);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(98942);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(98946);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(98950);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(98954);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(98958);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(98962);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(98966);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(98970);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(98974);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(98978);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(98982);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(98986);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(98990);
            // Row index 56 gives 98770 + 4 × 56 = 98994 as the SaveLine argument. The key argument
            // 1311 is another small one like 1308 above and 1314 further down. Each of the three
            // is a separate call and a separate row.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(98994);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(98998);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(99002);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(99006);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(99010);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(99014);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(99018);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(99022);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(99026);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(99030);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(99034);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(99038);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(99042);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(99046);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(99050);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(99054);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(99058);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(99062);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(99066);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(99070);
            // Because no capacity was given when the dictionary was created, its storage is
            // enlarged as these rows are added. That changes only allocation work, not which value
            // any key ends up holding.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(99074);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(99078);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(99082);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(99086);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(99090);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(99094);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(99098);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(99102);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(99106);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(99110);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(99114);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(99118);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(99122);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(99126);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(99130);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(99134);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(99138);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(99142);
            // This is the last row before the first write for the key from 35741. Up to here, no
            // key argument has appeared twice, so each row so far has either added an entry or, if
            // NavigateXmlFile returned a string already present, replaced one.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(99146);
            // IconConverterContextEditor.NavigateXmlFile(35741) is assigned here and again further down. Only the value
            // from the last of those assignments survives.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(99150);
            // 41701 is the largest key argument in the list. This row sits between two writes of
            // the key from 35741 and has no effect on which value that key keeps. It still adds
            // its own pair, with SaveLine(99154), row index 96 (98770 + 384).
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(99154);
            // Same key as the entry two lines above, so this overwrites PaneManagerContextEditor.SaveLine(99150) with
            // PaneManagerContextEditor.SaveLine(99158).
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(99158);
            // From here on, the key arguments no longer climb in small steps. They jump back and
            // forth (35754, 35462, 35783, 35864, 35661), so reordering rows by key argument would
            // not match their order in the file, which is fixed by the SaveLine sequence.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(99162);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(99166);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(99170);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(99174);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(99178);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(99182);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(99186);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(99190);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(99194);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(99198);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(99202);
            // The key from 35741 is written again. The result of SaveLine(99206) stored here, like
            // SaveLine(99214) two rows below, is overwritten before the method ends, so neither
            // value can be read from the finished table. Both SaveLine calls are still made on
            // every run, in this order, along with NavigateXmlFile(35741).
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(99206);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(99210);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(99214);
            // Two writes in a row to the key from 35741. The first, PaneManagerContextEditor.SaveLine(99214), is
            // replaced at once by PaneManagerContextEditor.SaveLine(99218).
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(99218);
            // The rows between the writes for the key from 35741 carry their own keys. This one
            // passes 35241 and SaveLine(99222), and its entry stays unless some later row's
            // NavigateXmlFile call returns the same string.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(99222);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(99226);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(99230);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(99234);
            // Sixth of the seven writes for the key from 35741. SaveLine(99238) is evaluated and
            // stored, then replaced by SaveLine(99270) twelve rows further down, so this value is
            // only visible to a reader of timerEnabled while the method is still running.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(99238);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(99242);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(99246);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(99250);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(99254);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(99258);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(99262);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(99266);
            // This is the final assignment for the key from 35741, so lookups for it yield
            // PaneManagerContextEditor.SaveLine(99270). Moving an earlier write with that key below this line would
            // change the result. The overwrites also make the entry count smaller than the number
            // of assignment lines.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(99270);
            // After the final write for the key from 35741, every remaining row uses a key
            // argument not seen earlier in the list. Whether each one adds a new entry or replaces
            // an old one depends only on the string NavigateXmlFile returns, because the indexer
            // compares strings and never looks at the integer that produced them.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(99274);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(99278);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(99282);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(99286);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(99290);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(99294);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(99298);
            // Worked example past the repeated key: this is row index 133. Its SaveLine argument
            // is 98770 + 4 × 133 = 99302, which is the literal here. The repeated writes for the
            // key from 35741 do not shift the spacing, because the value sequence counts rows
            // written, not entries kept.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(99302);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(99306);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(99310);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(99314);
            // The key arguments 36134 here and 36129 further down are close but distinct. This
            // code alone does not show that distinct arguments give distinct strings, so how many
            // entries the table ends up with is set by NavigateXmlFile's results, not by the count
            // of rows.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(99318);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(99322);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(99326);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36555)] = PaneManagerContextEditor.SaveLine(99330);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(99334);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(99338);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(99342);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(99346);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(99350);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(99354);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(99358);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(99362);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(99366);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(99370);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(99374);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(99378);
            // A row can be moved only with care: if its key string equals that of another row, the
            // one lower in the list decides the stored value. Rows whose keys are unique give the
            // same table wherever they sit, since lookups do not depend on insertion order.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(99382);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(99386);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(99390);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(99394);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(99398);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(99402);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(99406);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(99410);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(99414);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(99418);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(99422);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(99426);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(99430);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(99434);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(99438);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(99442);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(99446);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(99450);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(99454);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(99458);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(99462);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(99466);
            // 36355 is one of the few key arguments in this stretch below 36400; like the others,
            // it is fed to NavigateXmlFile unchanged. The paired SaveLine argument 99470 is row
            // index 175 (98770 + 700).
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(99470);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(99474);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(99478);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(99482);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(99486);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(99490);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(99494);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(99498);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(99502);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(99506);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(99510);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(99514);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(99518);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(99522);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(99526);
            // The method has no guard against running twice. A second run builds another
            // dictionary and repeats all of these NavigateXmlFile and SaveLine calls in the same
            // order, so any work those calls do happens again on each run.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(99530);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(99534);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(99538);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(99542);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(99546);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(99550);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(99554);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(99558);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(99562);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(99566);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(99570);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(99574);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(99578);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(99582);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(99586);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(99590);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(99594);
            // Row index 207 passes 98770 + 828 = 99598 to SaveLine. In this last part of the list,
            // the key arguments are mostly in the 37000s, with a few lower ones, such as 36566
            // here, mixed in between them.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(99598);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(99602);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(99606);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(99610);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(99614);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(99618);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(99622);
            // Any lookup made later with the dictionary's indexer for a string that none of these
            // rows produced throws KeyNotFoundException, while TryGetValue returns false for it.
            // The table holds only the pairs written in this method.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(99626);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(99630);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(99634);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(99638);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(99642);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(99646);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(99650);
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(99654);
            // Last row, index 222: 98770 + 4 × 222 = 99658. There are 223 assignment rows in all,
            // seven of them for the key from 35741. So, provided NavigateXmlFile returns equal
            // strings for equal arguments, the finished table holds at most 217 entries. The table
            // is complete only once this line has run and the method returns.
            timerEnabled[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(99658);
        }
    }
}
