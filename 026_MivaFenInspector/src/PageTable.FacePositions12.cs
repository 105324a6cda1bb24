using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {
        /// <summary>
        /// Replaces the shared currentPropStore with a new table each time it runs, so the table
        /// afterwards holds only the entries added below. Code that kept a reference to an earlier
        /// table still sees that earlier instance. Entries use the dictionary indexer, not Add, so
        /// a repeated key overwrites the earlier value instead of throwing. A later line therefore
        /// wins whenever two lines produce the same key.
        /// </summary>
        private static void BuildProcess()
        {
            // The dictionary uses the default string comparer, so lookups are ordinal and
            // case-sensitive. Two decoded names that differ only in letter case become separate
            // entries. A null key from NavigateXmlFile throws ArgumentNullException and stops the
            // build partway, leaving only the entries added before it.
            currentPropStore = new Dictionary<string, int>();
            // Each value argument is exactly 4 more than the one on the line before, starting at
            // 97402 here. For example, this line passes 97402, the next passes 97406 and the last
            // passes 98766. Keep that spacing when inserting or removing lines, or every later
            // argument shifts against its key.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(97402);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(97406);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41710)] = PaneManagerContextEditor.SaveLine(97410);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(97414);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(97418);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41729)] = PaneManagerContextEditor.SaveLine(97422);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(97426);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(97430);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(97434);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41752)] = PaneManagerContextEditor.SaveLine(97438);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(97442);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(97446);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(97450);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41769)] = PaneManagerContextEditor.SaveLine(97454);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(97458);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(97462);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(97466);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36555)] = PaneManagerContextEditor.SaveLine(97470);
            // This key argument, 34853, appears again further down with argument 98130. Because
            // the indexer overwrites, the value stored for this key is the one from that later
            // line, not the one here.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(97474);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(97478);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(97482);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(97486);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(97490);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(97494);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(97498);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(97502);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(97506);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(97510);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(97514);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(97518);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(97522);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(97526);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(97530);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(97534);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(97538);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(97542);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(97546);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41794)] = PaneManagerContextEditor.SaveLine(97550);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(97554);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41813)] = PaneManagerContextEditor.SaveLine(97558);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(97562);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41824)] = PaneManagerContextEditor.SaveLine(97566);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(97570);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41833)] = PaneManagerContextEditor.SaveLine(97574);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(97578);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41474)] = PaneManagerContextEditor.SaveLine(97582);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(97586);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41840)] = PaneManagerContextEditor.SaveLine(97590);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(97594);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41855)] = PaneManagerContextEditor.SaveLine(97598);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(97602);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41862)] = PaneManagerContextEditor.SaveLine(97606);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(97610);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41873)] = PaneManagerContextEditor.SaveLine(97614);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(97618);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41880)] = PaneManagerContextEditor.SaveLine(97622);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(97626);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41889)] = PaneManagerContextEditor.SaveLine(97630);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(97634);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41902)] = PaneManagerContextEditor.SaveLine(97638);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(97642);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41913)] = PaneManagerContextEditor.SaveLine(97646);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(97650);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41926)] = PaneManagerContextEditor.SaveLine(97654);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(97658);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41931)] = PaneManagerContextEditor.SaveLine(97662);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(97666);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41936)] = PaneManagerContextEditor.SaveLine(97670);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(97674);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41951)] = PaneManagerContextEditor.SaveLine(97678);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(97682);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41956)] = PaneManagerContextEditor.SaveLine(97686);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(97690);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41967)] = PaneManagerContextEditor.SaveLine(97694);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(97698);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41974)] = PaneManagerContextEditor.SaveLine(97702);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(97706);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41985)] = PaneManagerContextEditor.SaveLine(97710);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(97714);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41992)] = PaneManagerContextEditor.SaveLine(97718);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(97722);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42007)] = PaneManagerContextEditor.SaveLine(97726);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(97730);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41425)] = PaneManagerContextEditor.SaveLine(97734);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(97738);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42020)] = PaneManagerContextEditor.SaveLine(97742);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(97746);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42025)] = PaneManagerContextEditor.SaveLine(97750);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(97754);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42032)] = PaneManagerContextEditor.SaveLine(97758);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(97762);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(97766);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42041)] = PaneManagerContextEditor.SaveLine(97770);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(97774);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(97778);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42060)] = PaneManagerContextEditor.SaveLine(97782);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(97786);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(97790);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42087)] = PaneManagerContextEditor.SaveLine(97794);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(97798);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42106)] = PaneManagerContextEditor.SaveLine(97802);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(97806);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42117)] = PaneManagerContextEditor.SaveLine(97810);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(97814);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42126)] = PaneManagerContextEditor.SaveLine(97818);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(97822);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42133)] = PaneManagerContextEditor.SaveLine(97826);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(97830);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42144)] = PaneManagerContextEditor.SaveLine(97834);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(97838);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42159)] = PaneManagerContextEditor.SaveLine(97842);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(97846);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42166)] = PaneManagerContextEditor.SaveLine(97850);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(97854);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42177)] = PaneManagerContextEditor.SaveLine(97858);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(97862);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42184)] = PaneManagerContextEditor.SaveLine(97866);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(97870);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42193)] = PaneManagerContextEditor.SaveLine(97874);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(97878);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42202)] = PaneManagerContextEditor.SaveLine(97882);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(97886);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42213)] = PaneManagerContextEditor.SaveLine(97890);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(97894);
            // Key argument 36331 is used again later with 98186. The later assignment replaces the
            // value set here.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(97898);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(97902);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42226)] = PaneManagerContextEditor.SaveLine(97906);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(97910);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42231)] = PaneManagerContextEditor.SaveLine(97914);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(97918);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41403)] = PaneManagerContextEditor.SaveLine(97922);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(97926);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42246)] = PaneManagerContextEditor.SaveLine(97930);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(97934);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42257)] = PaneManagerContextEditor.SaveLine(97938);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(97942);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42264)] = PaneManagerContextEditor.SaveLine(97946);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(97950);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42275)] = PaneManagerContextEditor.SaveLine(97954);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(97958);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42282)] = PaneManagerContextEditor.SaveLine(97962);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(97966);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42297)] = PaneManagerContextEditor.SaveLine(97970);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(97974);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42310)] = PaneManagerContextEditor.SaveLine(97978);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(97982);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42321)] = PaneManagerContextEditor.SaveLine(97986);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(97990);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42326)] = PaneManagerContextEditor.SaveLine(97994);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(97998);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42333)] = PaneManagerContextEditor.SaveLine(98002);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(98006);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(98010);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(98014);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(98018);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42342)] = PaneManagerContextEditor.SaveLine(98022);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(98026);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42357)] = PaneManagerContextEditor.SaveLine(98030);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(98034);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42374)] = PaneManagerContextEditor.SaveLine(98038);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(98042);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41302)] = PaneManagerContextEditor.SaveLine(98046);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(98050);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35438)] = PaneManagerContextEditor.SaveLine(98054);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(98058);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41285)] = PaneManagerContextEditor.SaveLine(98062);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(98066);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(98070);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(98074);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42387)] = PaneManagerContextEditor.SaveLine(98078);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(98082);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42396)] = PaneManagerContextEditor.SaveLine(98086);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(98090);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42411)] = PaneManagerContextEditor.SaveLine(98094);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(98098);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42422)] = PaneManagerContextEditor.SaveLine(98102);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(98106);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42433)] = PaneManagerContextEditor.SaveLine(98110);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(98114);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42452)] = PaneManagerContextEditor.SaveLine(98118);
            // Key argument 36310 is repeated later with 98462. Only that later value remains in
            // the table.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(98122);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42471)] = PaneManagerContextEditor.SaveLine(98126);
            // This line repeats key argument 34853 from near the top. It replaces the value stored
            // there, so moving it above that earlier line would reverse which value survives.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(98130);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42486)] = PaneManagerContextEditor.SaveLine(98134);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(98138);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42507)] = PaneManagerContextEditor.SaveLine(98142);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(98146);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(98150);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(98154);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42526)] = PaneManagerContextEditor.SaveLine(98158);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(98162);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41321)] = PaneManagerContextEditor.SaveLine(98166);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(98170);
            // Key argument 36573 appears again later with 98458. That later line decides the final
            // value for this key.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(98174);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(98178);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42539)] = PaneManagerContextEditor.SaveLine(98182);
            // This line repeats key argument 36331 and overwrites the value stored for it earlier.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(98186);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41346)] = PaneManagerContextEditor.SaveLine(98190);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(98194);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(98198);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(98202);
            // Key argument 36428 is reused later with 98710. The value assigned here does not
            // survive the method.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(98206);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(98210);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41268)] = PaneManagerContextEditor.SaveLine(98214);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(98218);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42564)] = PaneManagerContextEditor.SaveLine(98222);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(98226);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41451)] = PaneManagerContextEditor.SaveLine(98230);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(98234);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(98238);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(98242);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42587)] = PaneManagerContextEditor.SaveLine(98246);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(98250);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42610)] = PaneManagerContextEditor.SaveLine(98254);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(98258);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42635)] = PaneManagerContextEditor.SaveLine(98262);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(98266);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42664)] = PaneManagerContextEditor.SaveLine(98270);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(98274);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42675)] = PaneManagerContextEditor.SaveLine(98278);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(98282);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42692)] = PaneManagerContextEditor.SaveLine(98286);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(98290);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42709)] = PaneManagerContextEditor.SaveLine(98294);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(98298);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42732)] = PaneManagerContextEditor.SaveLine(98302);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(98306);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42761)] = PaneManagerContextEditor.SaveLine(98310);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(98314);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42782)] = PaneManagerContextEditor.SaveLine(98318);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(98322);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42799)] = PaneManagerContextEditor.SaveLine(98326);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(98330);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42824)] = PaneManagerContextEditor.SaveLine(98334);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(98338);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42835)] = PaneManagerContextEditor.SaveLine(98342);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(98346);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42864)] = PaneManagerContextEditor.SaveLine(98350);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(98354);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42893)] = PaneManagerContextEditor.SaveLine(98358);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(98362);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42912)] = PaneManagerContextEditor.SaveLine(98366);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(98370);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42937)] = PaneManagerContextEditor.SaveLine(98374);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(98378);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42962)] = PaneManagerContextEditor.SaveLine(98382);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(98386);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42977)] = PaneManagerContextEditor.SaveLine(98390);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(98394);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(42998)] = PaneManagerContextEditor.SaveLine(98398);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(98402);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43009)] = PaneManagerContextEditor.SaveLine(98406);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(98410);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43026)] = PaneManagerContextEditor.SaveLine(98414);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(98418);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43053)] = PaneManagerContextEditor.SaveLine(98422);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(98426);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43082)] = PaneManagerContextEditor.SaveLine(98430);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(98434);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41388)] = PaneManagerContextEditor.SaveLine(98438);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(98442);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41436)] = PaneManagerContextEditor.SaveLine(98446);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(98450);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43111)] = PaneManagerContextEditor.SaveLine(98454);
            // This line repeats key argument 36573 and overwrites the value stored for it earlier.
            // Keep it after the first use if that later value is the one meant to win.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(98458);
            // This line repeats key argument 36310 and replaces the earlier value for the same
            // key.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(98462);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(98466);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43126)] = PaneManagerContextEditor.SaveLine(98470);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(98474);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43147)] = PaneManagerContextEditor.SaveLine(98478);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(98482);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43166)] = PaneManagerContextEditor.SaveLine(98486);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(98490);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43191)] = PaneManagerContextEditor.SaveLine(98494);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(98498);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43216)] = PaneManagerContextEditor.SaveLine(98502);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(98506);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43237)] = PaneManagerContextEditor.SaveLine(98510);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(98514);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43264)] = PaneManagerContextEditor.SaveLine(98518);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(98522);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41518)] = PaneManagerContextEditor.SaveLine(98526);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(98530);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43289)] = PaneManagerContextEditor.SaveLine(98534);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(98538);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43308)] = PaneManagerContextEditor.SaveLine(98542);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(98546);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43333)] = PaneManagerContextEditor.SaveLine(98550);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(98554);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43360)] = PaneManagerContextEditor.SaveLine(98558);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(98562);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41369)] = PaneManagerContextEditor.SaveLine(98566);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(98570);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43387)] = PaneManagerContextEditor.SaveLine(98574);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(98578);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43410)] = PaneManagerContextEditor.SaveLine(98582);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(98586);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43433)] = PaneManagerContextEditor.SaveLine(98590);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(98594);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43456)] = PaneManagerContextEditor.SaveLine(98598);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(98602);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43483)] = PaneManagerContextEditor.SaveLine(98606);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(98610);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43510)] = PaneManagerContextEditor.SaveLine(98614);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(98618);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43537)] = PaneManagerContextEditor.SaveLine(98622);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(98626);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43560)] = PaneManagerContextEditor.SaveLine(98630);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(98634);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43585)] = PaneManagerContextEditor.SaveLine(98638);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(98642);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43608)] = PaneManagerContextEditor.SaveLine(98646);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(98650);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(98654);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43623)] = PaneManagerContextEditor.SaveLine(98658);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(98662);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(41408)] = PaneManagerContextEditor.SaveLine(98666);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(98670);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43644)] = PaneManagerContextEditor.SaveLine(98674);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(98678);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43665)] = PaneManagerContextEditor.SaveLine(98682);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(98686);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43686)] = PaneManagerContextEditor.SaveLine(98690);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(98694);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43707)] = PaneManagerContextEditor.SaveLine(98698);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(98702);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43732)] = PaneManagerContextEditor.SaveLine(98706);
            // This line repeats key argument 36428 and overwrites the entry set earlier. Order
            // matters here as with the other repeats: the last assignment to a key is the one
            // lookups return.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(98710);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43757)] = PaneManagerContextEditor.SaveLine(98714);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(98718);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43782)] = PaneManagerContextEditor.SaveLine(98722);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(98726);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43811)] = PaneManagerContextEditor.SaveLine(98730);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(98734);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43840)] = PaneManagerContextEditor.SaveLine(98738);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(98742);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43869)] = PaneManagerContextEditor.SaveLine(98746);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(98750);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43894)] = PaneManagerContextEditor.SaveLine(98754);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(98758);
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(43921)] = PaneManagerContextEditor.SaveLine(98762);
            // This is the final entry, with value argument 98766. That equals 97402 plus 4 times
            // 341, matching 342 assignment lines. Five key arguments are repeated, so the table
            // ends with at most 337 distinct entries, fewer if different arguments decode to the
            // same name.
            currentPropStore[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(98766);
        }
    }
}
