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
        /// comes from EB.NavigateXmlFile and each value from DY.SaveLine, each called with a fixed
        /// integer. The integers fed to DY.SaveLine rise by 4 per entry: 98770, 98774, 98778 and so
        /// on, up to 99658 on the last entry.
        /// </summary>
        private static void FormatPartition()
        {
            // The dictionary uses the default string comparer, so lookups are case-sensitive and
            // ordinal. A key differing only in case from a stored one is not found.
            timerEnabled = new Dictionary<string, int>();
            // Entries are added with the indexer, not Add. A repeated key therefore never throws;
            // the later assignment silently replaces the earlier value. If EB.NavigateXmlFile ever
            // returned null here, the indexer would throw ArgumentNullException and leave the
            // table partly filled.
            timerEnabled[EB.NavigateXmlFile(34646)] = DY.SaveLine(98770);
            timerEnabled[EB.NavigateXmlFile(34657)] = DY.SaveLine(98774);
            timerEnabled[EB.NavigateXmlFile(34670)] = DY.SaveLine(98778);
            timerEnabled[EB.NavigateXmlFile(34687)] = DY.SaveLine(98782);
            timerEnabled[EB.NavigateXmlFile(34708)] = DY.SaveLine(98786);
            timerEnabled[EB.NavigateXmlFile(34721)] = DY.SaveLine(98790);
            timerEnabled[EB.NavigateXmlFile(34736)] = DY.SaveLine(98794);
            timerEnabled[EB.NavigateXmlFile(35507)] = DY.SaveLine(98798);
            timerEnabled[EB.NavigateXmlFile(34776)] = DY.SaveLine(98802);
            timerEnabled[EB.NavigateXmlFile(34795)] = DY.SaveLine(98806);
            timerEnabled[EB.NavigateXmlFile(34816)] = DY.SaveLine(98810);
            timerEnabled[EB.NavigateXmlFile(34833)] = DY.SaveLine(98814);
            timerEnabled[EB.NavigateXmlFile(34842)] = DY.SaveLine(98818);
            timerEnabled[EB.NavigateXmlFile(34853)] = DY.SaveLine(98822);
            timerEnabled[EB.NavigateXmlFile(34866)] = DY.SaveLine(98826);
            timerEnabled[EB.NavigateXmlFile(34879)] = DY.SaveLine(98830);
            timerEnabled[EB.NavigateXmlFile(34890)] = DY.SaveLine(98834);
            timerEnabled[EB.NavigateXmlFile(34899)] = DY.SaveLine(98838);
            timerEnabled[EB.NavigateXmlFile(34906)] = DY.SaveLine(98842);
            timerEnabled[EB.NavigateXmlFile(34913)] = DY.SaveLine(98846);
            timerEnabled[EB.NavigateXmlFile(34924)] = DY.SaveLine(98850);
            timerEnabled[EB.NavigateXmlFile(34933)] = DY.SaveLine(98854);
            timerEnabled[EB.NavigateXmlFile(34942)] = DY.SaveLine(98858);
            timerEnabled[EB.NavigateXmlFile(34949)] = DY.SaveLine(98862);
            timerEnabled[EB.NavigateXmlFile(34960)] = DY.SaveLine(98866);
            timerEnabled[EB.NavigateXmlFile(34971)] = DY.SaveLine(98870);
            timerEnabled[EB.NavigateXmlFile(34980)] = DY.SaveLine(98874);
            timerEnabled[EB.NavigateXmlFile(34991)] = DY.SaveLine(98878);
            timerEnabled[EB.NavigateXmlFile(35010)] = DY.SaveLine(98882);
            timerEnabled[EB.NavigateXmlFile(35019)] = DY.SaveLine(98886);
            timerEnabled[EB.NavigateXmlFile(35030)] = DY.SaveLine(98890);
            timerEnabled[EB.NavigateXmlFile(35045)] = DY.SaveLine(98894);
            timerEnabled[EB.NavigateXmlFile(35062)] = DY.SaveLine(98898);
            // The keys here and at a few other entries (13887, 19568, 21961, 1311, 1314) fall
            // outside the rising run of their neighbours. Only the order of assignment matters for
            // the table, not the size of these integers.
            timerEnabled[EB.NavigateXmlFile(1308)] = DY.SaveLine(98902);
            timerEnabled[EB.NavigateXmlFile(13887)] = DY.SaveLine(98906);
            timerEnabled[EB.NavigateXmlFile(35067)] = DY.SaveLine(98910);
            timerEnabled[EB.NavigateXmlFile(35070)] = DY.SaveLine(98914);
            timerEnabled[EB.NavigateXmlFile(35073)] = DY.SaveLine(98918);
            timerEnabled[EB.NavigateXmlFile(19568)] = DY.SaveLine(98922);
            timerEnabled[EB.NavigateXmlFile(35076)] = DY.SaveLine(98926);
            timerEnabled[EB.NavigateXmlFile(35079)] = DY.SaveLine(98930);
            timerEnabled[EB.NavigateXmlFile(35082)] = DY.SaveLine(98934);
            timerEnabled[EB.NavigateXmlFile(35085)] = DY.SaveLine(98938);
            timerEnabled[EB.NavigateXmlFile(35088)] = DY.SaveLine(98942);
            timerEnabled[EB.NavigateXmlFile(35091)] = DY.SaveLine(98946);
            timerEnabled[EB.NavigateXmlFile(35094)] = DY.SaveLine(98950);
            timerEnabled[EB.NavigateXmlFile(35097)] = DY.SaveLine(98954);
            timerEnabled[EB.NavigateXmlFile(35100)] = DY.SaveLine(98958);
            timerEnabled[EB.NavigateXmlFile(35103)] = DY.SaveLine(98962);
            timerEnabled[EB.NavigateXmlFile(35106)] = DY.SaveLine(98966);
            timerEnabled[EB.NavigateXmlFile(35109)] = DY.SaveLine(98970);
            timerEnabled[EB.NavigateXmlFile(35112)] = DY.SaveLine(98974);
            timerEnabled[EB.NavigateXmlFile(35115)] = DY.SaveLine(98978);
            timerEnabled[EB.NavigateXmlFile(21961)] = DY.SaveLine(98982);
            timerEnabled[EB.NavigateXmlFile(35118)] = DY.SaveLine(98986);
            timerEnabled[EB.NavigateXmlFile(35121)] = DY.SaveLine(98990);
            timerEnabled[EB.NavigateXmlFile(1311)] = DY.SaveLine(98994);
            timerEnabled[EB.NavigateXmlFile(35124)] = DY.SaveLine(98998);
            timerEnabled[EB.NavigateXmlFile(35127)] = DY.SaveLine(99002);
            timerEnabled[EB.NavigateXmlFile(35130)] = DY.SaveLine(99006);
            timerEnabled[EB.NavigateXmlFile(35153)] = DY.SaveLine(99010);
            timerEnabled[EB.NavigateXmlFile(35172)] = DY.SaveLine(99014);
            timerEnabled[EB.NavigateXmlFile(35197)] = DY.SaveLine(99018);
            timerEnabled[EB.NavigateXmlFile(35220)] = DY.SaveLine(99022);
            timerEnabled[EB.NavigateXmlFile(35929)] = DY.SaveLine(99026);
            timerEnabled[EB.NavigateXmlFile(35260)] = DY.SaveLine(99030);
            timerEnabled[EB.NavigateXmlFile(35263)] = DY.SaveLine(99034);
            timerEnabled[EB.NavigateXmlFile(35266)] = DY.SaveLine(99038);
            timerEnabled[EB.NavigateXmlFile(33389)] = DY.SaveLine(99042);
            timerEnabled[EB.NavigateXmlFile(35269)] = DY.SaveLine(99046);
            timerEnabled[EB.NavigateXmlFile(21785)] = DY.SaveLine(99050);
            timerEnabled[EB.NavigateXmlFile(33787)] = DY.SaveLine(99054);
            timerEnabled[EB.NavigateXmlFile(35272)] = DY.SaveLine(99058);
            timerEnabled[EB.NavigateXmlFile(35275)] = DY.SaveLine(99062);
            timerEnabled[EB.NavigateXmlFile(35278)] = DY.SaveLine(99066);
            timerEnabled[EB.NavigateXmlFile(35281)] = DY.SaveLine(99070);
            timerEnabled[EB.NavigateXmlFile(35284)] = DY.SaveLine(99074);
            timerEnabled[EB.NavigateXmlFile(35287)] = DY.SaveLine(99078);
            timerEnabled[EB.NavigateXmlFile(35290)] = DY.SaveLine(99082);
            timerEnabled[EB.NavigateXmlFile(21320)] = DY.SaveLine(99086);
            timerEnabled[EB.NavigateXmlFile(35293)] = DY.SaveLine(99090);
            timerEnabled[EB.NavigateXmlFile(35296)] = DY.SaveLine(99094);
            timerEnabled[EB.NavigateXmlFile(35299)] = DY.SaveLine(99098);
            timerEnabled[EB.NavigateXmlFile(35302)] = DY.SaveLine(99102);
            timerEnabled[EB.NavigateXmlFile(35305)] = DY.SaveLine(99106);
            timerEnabled[EB.NavigateXmlFile(35308)] = DY.SaveLine(99110);
            timerEnabled[EB.NavigateXmlFile(35311)] = DY.SaveLine(99114);
            timerEnabled[EB.NavigateXmlFile(35314)] = DY.SaveLine(99118);
            timerEnabled[EB.NavigateXmlFile(1314)] = DY.SaveLine(99122);
            timerEnabled[EB.NavigateXmlFile(35317)] = DY.SaveLine(99126);
            timerEnabled[EB.NavigateXmlFile(35320)] = DY.SaveLine(99130);
            timerEnabled[EB.NavigateXmlFile(35323)] = DY.SaveLine(99134);
            timerEnabled[EB.NavigateXmlFile(35342)] = DY.SaveLine(99138);
            timerEnabled[EB.NavigateXmlFile(35349)] = DY.SaveLine(99142);
            timerEnabled[EB.NavigateXmlFile(35370)] = DY.SaveLine(99146);
            // EB.NavigateXmlFile(35741) is assigned here and again further down. Only the value
            // from the last of those assignments survives.
            timerEnabled[EB.NavigateXmlFile(35741)] = DY.SaveLine(99150);
            timerEnabled[EB.NavigateXmlFile(41701)] = DY.SaveLine(99154);
            // Same key as the entry two lines above, so this overwrites DY.SaveLine(99150) with
            // DY.SaveLine(99158).
            timerEnabled[EB.NavigateXmlFile(35741)] = DY.SaveLine(99158);
            timerEnabled[EB.NavigateXmlFile(35754)] = DY.SaveLine(99162);
            timerEnabled[EB.NavigateXmlFile(35462)] = DY.SaveLine(99166);
            timerEnabled[EB.NavigateXmlFile(35783)] = DY.SaveLine(99170);
            timerEnabled[EB.NavigateXmlFile(35864)] = DY.SaveLine(99174);
            timerEnabled[EB.NavigateXmlFile(35661)] = DY.SaveLine(99178);
            timerEnabled[EB.NavigateXmlFile(35674)] = DY.SaveLine(99182);
            timerEnabled[EB.NavigateXmlFile(35951)] = DY.SaveLine(99186);
            timerEnabled[EB.NavigateXmlFile(35881)] = DY.SaveLine(99190);
            timerEnabled[EB.NavigateXmlFile(36975)] = DY.SaveLine(99194);
            timerEnabled[EB.NavigateXmlFile(35582)] = DY.SaveLine(99198);
            timerEnabled[EB.NavigateXmlFile(36183)] = DY.SaveLine(99202);
            // The key from 35741 is written again here. Reordering these lines changes which code
            // the key ends up with.
            timerEnabled[EB.NavigateXmlFile(35741)] = DY.SaveLine(99206);
            timerEnabled[EB.NavigateXmlFile(37088)] = DY.SaveLine(99210);
            timerEnabled[EB.NavigateXmlFile(35741)] = DY.SaveLine(99214);
            // Two writes in a row to the key from 35741. The first, DY.SaveLine(99214), is
            // replaced at once by DY.SaveLine(99218).
            timerEnabled[EB.NavigateXmlFile(35741)] = DY.SaveLine(99218);
            timerEnabled[EB.NavigateXmlFile(35241)] = DY.SaveLine(99222);
            timerEnabled[EB.NavigateXmlFile(34755)] = DY.SaveLine(99226);
            timerEnabled[EB.NavigateXmlFile(35530)] = DY.SaveLine(99230);
            timerEnabled[EB.NavigateXmlFile(35808)] = DY.SaveLine(99234);
            // Another write to the key from 35741. It stays in force only until the next
            // assignment below.
            timerEnabled[EB.NavigateXmlFile(35741)] = DY.SaveLine(99238);
            timerEnabled[EB.NavigateXmlFile(35648)] = DY.SaveLine(99242);
            timerEnabled[EB.NavigateXmlFile(36116)] = DY.SaveLine(99246);
            timerEnabled[EB.NavigateXmlFile(35972)] = DY.SaveLine(99250);
            timerEnabled[EB.NavigateXmlFile(36336)] = DY.SaveLine(99254);
            timerEnabled[EB.NavigateXmlFile(37440)] = DY.SaveLine(99258);
            timerEnabled[EB.NavigateXmlFile(35609)] = DY.SaveLine(99262);
            timerEnabled[EB.NavigateXmlFile(36261)] = DY.SaveLine(99266);
            // This is the final assignment for the key from 35741, so lookups for it yield
            // DY.SaveLine(99270). Moving an earlier write with that key below this line would
            // change the result. The overwrites also make the entry count smaller than the number
            // of assignment lines.
            timerEnabled[EB.NavigateXmlFile(35741)] = DY.SaveLine(99270);
            timerEnabled[EB.NavigateXmlFile(37553)] = DY.SaveLine(99274);
            timerEnabled[EB.NavigateXmlFile(37069)] = DY.SaveLine(99278);
            timerEnabled[EB.NavigateXmlFile(35391)] = DY.SaveLine(99282);
            timerEnabled[EB.NavigateXmlFile(35412)] = DY.SaveLine(99286);
            timerEnabled[EB.NavigateXmlFile(35421)] = DY.SaveLine(99290);
            timerEnabled[EB.NavigateXmlFile(35490)] = DY.SaveLine(99294);
            timerEnabled[EB.NavigateXmlFile(35455)] = DY.SaveLine(99298);
            timerEnabled[EB.NavigateXmlFile(36441)] = DY.SaveLine(99302);
            timerEnabled[EB.NavigateXmlFile(35475)] = DY.SaveLine(99306);
            timerEnabled[EB.NavigateXmlFile(36026)] = DY.SaveLine(99310);
            timerEnabled[EB.NavigateXmlFile(36617)] = DY.SaveLine(99314);
            timerEnabled[EB.NavigateXmlFile(36134)] = DY.SaveLine(99318);
            timerEnabled[EB.NavigateXmlFile(35555)] = DY.SaveLine(99322);
            timerEnabled[EB.NavigateXmlFile(36310)] = DY.SaveLine(99326);
            timerEnabled[EB.NavigateXmlFile(36555)] = DY.SaveLine(99330);
            timerEnabled[EB.NavigateXmlFile(36534)] = DY.SaveLine(99334);
            timerEnabled[EB.NavigateXmlFile(35983)] = DY.SaveLine(99338);
            timerEnabled[EB.NavigateXmlFile(36460)] = DY.SaveLine(99342);
            timerEnabled[EB.NavigateXmlFile(36377)] = DY.SaveLine(99346);
            timerEnabled[EB.NavigateXmlFile(36511)] = DY.SaveLine(99350);
            timerEnabled[EB.NavigateXmlFile(36590)] = DY.SaveLine(99354);
            timerEnabled[EB.NavigateXmlFile(35940)] = DY.SaveLine(99358);
            timerEnabled[EB.NavigateXmlFile(36331)] = DY.SaveLine(99362);
            timerEnabled[EB.NavigateXmlFile(35722)] = DY.SaveLine(99366);
            timerEnabled[EB.NavigateXmlFile(35693)] = DY.SaveLine(99370);
            timerEnabled[EB.NavigateXmlFile(36052)] = DY.SaveLine(99374);
            timerEnabled[EB.NavigateXmlFile(36287)] = DY.SaveLine(99378);
            timerEnabled[EB.NavigateXmlFile(36188)] = DY.SaveLine(99382);
            timerEnabled[EB.NavigateXmlFile(35835)] = DY.SaveLine(99386);
            timerEnabled[EB.NavigateXmlFile(36407)] = DY.SaveLine(99390);
            timerEnabled[EB.NavigateXmlFile(36362)] = DY.SaveLine(99394);
            timerEnabled[EB.NavigateXmlFile(36484)] = DY.SaveLine(99398);
            timerEnabled[EB.NavigateXmlFile(35904)] = DY.SaveLine(99402);
            timerEnabled[EB.NavigateXmlFile(36691)] = DY.SaveLine(99406);
            timerEnabled[EB.NavigateXmlFile(36636)] = DY.SaveLine(99410);
            timerEnabled[EB.NavigateXmlFile(36649)] = DY.SaveLine(99414);
            timerEnabled[EB.NavigateXmlFile(36715)] = DY.SaveLine(99418);
            timerEnabled[EB.NavigateXmlFile(36672)] = DY.SaveLine(99422);
            timerEnabled[EB.NavigateXmlFile(36704)] = DY.SaveLine(99426);
            timerEnabled[EB.NavigateXmlFile(36129)] = DY.SaveLine(99430);
            timerEnabled[EB.NavigateXmlFile(36728)] = DY.SaveLine(99434);
            timerEnabled[EB.NavigateXmlFile(36800)] = DY.SaveLine(99438);
            timerEnabled[EB.NavigateXmlFile(36745)] = DY.SaveLine(99442);
            timerEnabled[EB.NavigateXmlFile(36758)] = DY.SaveLine(99446);
            timerEnabled[EB.NavigateXmlFile(36781)] = DY.SaveLine(99450);
            timerEnabled[EB.NavigateXmlFile(36868)] = DY.SaveLine(99454);
            timerEnabled[EB.NavigateXmlFile(36813)] = DY.SaveLine(99458);
            timerEnabled[EB.NavigateXmlFile(36826)] = DY.SaveLine(99462);
            timerEnabled[EB.NavigateXmlFile(36849)] = DY.SaveLine(99466);
            timerEnabled[EB.NavigateXmlFile(36355)] = DY.SaveLine(99470);
            timerEnabled[EB.NavigateXmlFile(36881)] = DY.SaveLine(99474);
            timerEnabled[EB.NavigateXmlFile(36949)] = DY.SaveLine(99478);
            timerEnabled[EB.NavigateXmlFile(36894)] = DY.SaveLine(99482);
            timerEnabled[EB.NavigateXmlFile(36907)] = DY.SaveLine(99486);
            timerEnabled[EB.NavigateXmlFile(36962)] = DY.SaveLine(99490);
            timerEnabled[EB.NavigateXmlFile(36930)] = DY.SaveLine(99494);
            timerEnabled[EB.NavigateXmlFile(36573)] = DY.SaveLine(99498);
            timerEnabled[EB.NavigateXmlFile(36170)] = DY.SaveLine(99502);
            timerEnabled[EB.NavigateXmlFile(37043)] = DY.SaveLine(99506);
            timerEnabled[EB.NavigateXmlFile(36988)] = DY.SaveLine(99510);
            timerEnabled[EB.NavigateXmlFile(37001)] = DY.SaveLine(99514);
            timerEnabled[EB.NavigateXmlFile(37024)] = DY.SaveLine(99518);
            timerEnabled[EB.NavigateXmlFile(37056)] = DY.SaveLine(99522);
            timerEnabled[EB.NavigateXmlFile(36396)] = DY.SaveLine(99526);
            timerEnabled[EB.NavigateXmlFile(36266)] = DY.SaveLine(99530);
            timerEnabled[EB.NavigateXmlFile(37156)] = DY.SaveLine(99534);
            timerEnabled[EB.NavigateXmlFile(37101)] = DY.SaveLine(99538);
            timerEnabled[EB.NavigateXmlFile(37114)] = DY.SaveLine(99542);
            timerEnabled[EB.NavigateXmlFile(37180)] = DY.SaveLine(99546);
            timerEnabled[EB.NavigateXmlFile(37137)] = DY.SaveLine(99550);
            timerEnabled[EB.NavigateXmlFile(37169)] = DY.SaveLine(99554);
            timerEnabled[EB.NavigateXmlFile(36213)] = DY.SaveLine(99558);
            timerEnabled[EB.NavigateXmlFile(37193)] = DY.SaveLine(99562);
            timerEnabled[EB.NavigateXmlFile(37265)] = DY.SaveLine(99566);
            timerEnabled[EB.NavigateXmlFile(37210)] = DY.SaveLine(99570);
            timerEnabled[EB.NavigateXmlFile(37223)] = DY.SaveLine(99574);
            timerEnabled[EB.NavigateXmlFile(37246)] = DY.SaveLine(99578);
            timerEnabled[EB.NavigateXmlFile(37333)] = DY.SaveLine(99582);
            timerEnabled[EB.NavigateXmlFile(37278)] = DY.SaveLine(99586);
            timerEnabled[EB.NavigateXmlFile(37291)] = DY.SaveLine(99590);
            timerEnabled[EB.NavigateXmlFile(37314)] = DY.SaveLine(99594);
            timerEnabled[EB.NavigateXmlFile(36566)] = DY.SaveLine(99598);
            timerEnabled[EB.NavigateXmlFile(37346)] = DY.SaveLine(99602);
            timerEnabled[EB.NavigateXmlFile(37414)] = DY.SaveLine(99606);
            timerEnabled[EB.NavigateXmlFile(37359)] = DY.SaveLine(99610);
            timerEnabled[EB.NavigateXmlFile(37372)] = DY.SaveLine(99614);
            timerEnabled[EB.NavigateXmlFile(37427)] = DY.SaveLine(99618);
            timerEnabled[EB.NavigateXmlFile(37395)] = DY.SaveLine(99622);
            timerEnabled[EB.NavigateXmlFile(36428)] = DY.SaveLine(99626);
            timerEnabled[EB.NavigateXmlFile(36248)] = DY.SaveLine(99630);
            timerEnabled[EB.NavigateXmlFile(37508)] = DY.SaveLine(99634);
            timerEnabled[EB.NavigateXmlFile(37453)] = DY.SaveLine(99638);
            timerEnabled[EB.NavigateXmlFile(37466)] = DY.SaveLine(99642);
            timerEnabled[EB.NavigateXmlFile(37489)] = DY.SaveLine(99646);
            timerEnabled[EB.NavigateXmlFile(37521)] = DY.SaveLine(99650);
            timerEnabled[EB.NavigateXmlFile(36473)] = DY.SaveLine(99654);
            timerEnabled[EB.NavigateXmlFile(37534)] = DY.SaveLine(99658);
        }
    }
}
