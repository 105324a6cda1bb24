/*
 * Builds a static lookup table from strings to integers and exposes a designer array through an
 * overriding property. ChangeDeployment replaces the static field generatorInitialized with a
 * fresh Dictionary<string, Int32> and then makes 223 indexer assignments. Each key comes from
 * IconConverterContextEditor.NavigateXmlFile and each value from
 * PaneManagerContextEditor.SaveLine, both called with integer arguments. Nothing in this file
 * reads the table, so code that looks up generatorInitialized must run after ChangeDeployment to
 * see these entries. SaveComponent returns the categorySet array as it stands and builds nothing
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using DevExpress.XtraBars.Docking2010;
using System.Resources;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is on the static field
        /// generatorInitialized, so it acts on the type rather than on any PageTable instance. Each
        /// call throws away the previous table and rebuilds it from scratch by calling the two
        /// lookup helpers again, 223 times each. Running it twice gives the table the same content
        /// only if those helpers return the same results for the same arguments. Any code that kept
        /// a reference to the old dictionary keeps seeing the old one, because only the field is
        /// repointed.
        /// </summary>
        static void ChangeDeployment()
        {
        // The new dictionary uses the default string comparer, which is ordinal and
        // case-sensitive, so two keys that differ only in letter case become separate entries. The
        // field is assigned before any pair is added. If one of the later lookups throws, or
        // returns a null key (the Dictionary indexer rejects null keys with
        // ArgumentNullException), the method stops there and the field is left holding only the
        // pairs added so far.
        generatorInitialized = new Dictionary<string, Int32>();
        // Every pair is stored with the indexer rather than Add, so a key that is already present
        // never throws; its value is silently overwritten and the last assignment for that key
        // wins. The value arguments form a fixed arithmetic sequence: this first pair uses 92722,
        // and each later pair adds 4. In general the pair at zero-based position n passes 92722 +
        // 4 × n to SaveLine, which gives a quick check that no pair has been dropped or reordered.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(92722);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(92726);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(92730);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(92734);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(92738);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(92742);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(92746);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(92750);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(92754);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(92758);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(92762);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(92766);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(92770);
        // The key argument 34853 appears again much further down, paired there with
        // SaveLine(93282). If NavigateXmlFile returns the same string for the same argument, that
        // later assignment replaces the value stored here from SaveLine(92774), and this pair
        // contributes nothing to the final table. Moving or deleting either of the two pairs
        // therefore changes which value survives for that key.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(92774);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(92778);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(92782);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(92786);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(92790);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(92794);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(92798);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(92802);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(92806);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(92810);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(92814);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(92818);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(92822);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(92826);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(92830);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(92834);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(92838);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(92842);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(92846);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(92850);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(92854);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(92858);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(92862);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(92866);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(92870);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(92874);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(92878);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(92882);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(92886);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(92890);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(92894);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(92898);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(92902);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(92906);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(92910);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(92914);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(92918);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(92922);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(92926);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(92930);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(92934);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(92938);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(92942);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(92946);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(92950);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(92954);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(92958);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(92962);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(92966);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(92970);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(92974);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(92978);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(92982);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(92986);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(92990);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(92994);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(92998);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(93002);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(93006);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(93010);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(93014);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(93018);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(93022);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(93026);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(93030);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(93034);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(93038);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(93042);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(93046);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(93050);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(93054);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(93058);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(93062);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(93066);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(93070);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(93074);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(93078);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(93082);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(93086);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(93090);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(93094);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(93098);
        // This is the first of seven assignments that pass 35741 as the key argument; the others
        // follow at positions 97, 109, 111, 112, 117 and 125 in the sequence. If the lookup
        // returns the same string each time, each of these overwrites the one before, and only the
        // value from the last of the seven remains in the table.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(93102);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(93106);
        // This is the second use of key argument 35741, only two pairs after the first. Its value
        // argument follows the shared rule: it is the pair at zero-based position 97, so 92722 + 4
        // × 97 = 93110. If the key string matches the earlier one, the value from SaveLine(93102)
        // is replaced at this point.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(93110);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(93114);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(93118);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(93122);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(93126);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(93130);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(93134);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(93138);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(93142);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(93146);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(93150);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(93154);
        // This is the third assignment for key argument 35741. Under the last-wins rule, any value
        // stored by the two earlier pairs that use this argument is replaced here by the result of
        // SaveLine(93158).
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(93158);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(93162);
        // The fourth and fifth uses of key argument 35741 sit on consecutive pairs. With a
        // matching key string, the value from SaveLine(93166) stays in the table only until the
        // very next assignment replaces it.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(93166);
        // Here the value from SaveLine(93170) replaces the one written by the previous pair under
        // the same key argument. This holds as long as both lookups yield the same string.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(93170);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(93174);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(93178);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(93182);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(93186);
        // This is the sixth assignment for key argument 35741, storing SaveLine(93190). It remains
        // the value for that key only until the seventh and last occurrence further down.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(93190);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(93194);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(93198);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(93202);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(93206);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(93210);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(93214);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(93218);
        // This is the last of the seven assignments that use key argument 35741. If all seven
        // produce the same key string, the final entry for that key holds SaveLine(93222), and the
        // six earlier values are gone. Reordering these pairs would change which value survives.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(93222);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(93226);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(93230);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(93234);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(93238);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(93242);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(93246);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(93250);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(93254);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(93258);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(93262);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(93266);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(93270);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(93274);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(93278);
        // This repeats key argument 34853 from the earlier pair that used SaveLine(92774). With
        // equal key strings, the value from SaveLine(93282) written here is the one the table ends
        // up holding for that key.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(93282);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(93286);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(93290);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(93294);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(93298);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(93302);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(93306);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(93310);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(93314);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(93318);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(93322);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(93326);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(93330);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(93334);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(93338);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(93342);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(93346);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(93350);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(93354);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(93358);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(93362);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(93366);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(93370);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(93374);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(93378);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(93382);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(93386);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(93390);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(93394);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(93398);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(93402);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(93406);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(93410);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(93414);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(93418);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(93422);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(93426);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(93430);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(93434);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(93438);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(93442);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(93446);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(93450);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(93454);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(93458);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(93462);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(93466);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(93470);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(93474);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(93478);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(93482);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(93486);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(93490);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(93494);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(93498);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(93502);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(93506);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(93510);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(93514);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(93518);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(93522);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(93526);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(93530);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(93534);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(93538);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(93542);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(93546);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(93550);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(93554);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(93558);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(93562);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(93566);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(93570);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(93574);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(93578);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(93582);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(93586);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(93590);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(93594);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(93598);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(93602);
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(93606);
        // This is the 223rd and final assignment. Its value argument matches the sequence rule:
        // 92722 + 4 × 222 = 93610. The table has 223 entries only if every key string is distinct.
        // If the repeated key arguments resolve to the same strings, the seven uses of 35741
        // collapse into one entry and the two uses of 34853 into one, which leaves at most 216
        // entries. Any further collisions among the other lookups would reduce that number again.
        generatorInitialized[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(93610);
    }
        /// <summary>
        /// This overrides a base-class member with a getter only, so callers can read the array but
        /// cannot replace it through this property. The same array instance stored in categorySet
        /// is handed out with no copy. A caller that changes an element therefore changes what
        /// every later reader of SaveComponent sees. If categorySet holds null, callers get null.
        /// </summary>
        internal override AssistantDesigner[] SaveComponent
        {
            // Nothing is built or cached here; each read returns whatever categorySet refers to at
            // that moment. Any code that reassigns categorySet changes the result of the next read
            // immediately.
            get { return categorySet; }
        }

    }
}
