/*
 * Fills the shared static lookup valuesCache, which maps strings to small integers, with one fixed
 * table. BuildTeltanex creates a fresh Dictionary<string,int>. For each key it asks
 * ConditionSet.ShowStub for a string, passing an integer argument, and stores a value against it;
 * the values count up from 0 to 222. Most values are written under two different arguments, so two
 * strings resolve to the same number, while a few values get a single key. The method takes no
 * input and returns nothing; its only effect is to replace and populate valuesCache, so code that
 * reads the table depends on it having run first.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ToolboxLoader : QueueProvider
    {
        /// <summary>
        /// Private and static, so it works on the class-level field rather than on an instance, and
        /// only code inside ToolboxLoader can trigger it. Each call throws away the previous table
        /// and repeats every ShowStub call from scratch. Rerunning it therefore costs the full
        /// build again each time.
        /// </summary>
        private static void BuildTeltanex() { 
            // The new dictionary is assigned to valuesCache before any entry is added. Code that
            // reads valuesCache while this method is still running sees only the entries added so
            // far. If a ShowStub call throws partway through, the field keeps that partly filled
            // table. Any reference to the previous dictionary held elsewhere still points to the
            // old object, which is not cleared. The default comparer is used, so keys match by
            // ordinal, case-sensitive string equality.
            valuesCache = new Dictionary<string ,int>();
            // Entries are stored with the indexer rather than Add. Storing a key that is already
            // present therefore overwrites its value instead of throwing, and the last write for a
            // key decides what lookups return. A null string from ShowStub would make the indexer
            // throw ArgumentNullException. Value 0 gets a single key here; the pairs start with
            // value 1.
            valuesCache[ConditionSet.ShowStub(31891)] =(0);
            // From here each value is usually written twice in a row. The first write uses an
            // argument from an ascending series that starts at 41223; the second uses an argument
            // mostly in the range 31900 to 34800. For example, after this statement and the next
            // one, the strings from ShowStub(41223) and ShowStub(31902) both look up to 1.
            valuesCache[ConditionSet.ShowStub(41223)] =(1);
            valuesCache[ConditionSet.ShowStub(31902)] =(1);
            valuesCache[ConditionSet.ShowStub(41228)] =(2);
            valuesCache[ConditionSet.ShowStub(31915)] =(2);
            valuesCache[ConditionSet.ShowStub(41233)] =(3);
            valuesCache[ConditionSet.ShowStub(31932)] =(3);
            valuesCache[ConditionSet.ShowStub(41242)] =(4);
            valuesCache[ConditionSet.ShowStub(31953)] =(4);
            valuesCache[ConditionSet.ShowStub(41247)] =(5);
            valuesCache[ConditionSet.ShowStub(31966)] =(5);
            valuesCache[ConditionSet.ShowStub(41252)] =(6);
            valuesCache[ConditionSet.ShowStub(31981)] =(6);
            valuesCache[ConditionSet.ShowStub(41257)] =(7);
            // A pair's second argument does not have to continue the order of the one before it;
            // 32770 sits outside the climb from 31981 to 32021. Only the string each argument
            // produces and the value written against it matter. A pair can be edited on its own as
            // long as its value stays right.
            valuesCache[ConditionSet.ShowStub(32770)] =(7);
            valuesCache[ConditionSet.ShowStub(41266)] =(8);
            valuesCache[ConditionSet.ShowStub(32021)] =(8);
            valuesCache[ConditionSet.ShowStub(41275)] =(9);
            valuesCache[ConditionSet.ShowStub(32040)] =(9);
            valuesCache[ConditionSet.ShowStub(41284)] =(10);
            valuesCache[ConditionSet.ShowStub(32061)] =(10);
            valuesCache[ConditionSet.ShowStub(41291)] =(11);
            valuesCache[ConditionSet.ShowStub(32078)] =(11);
            valuesCache[ConditionSet.ShowStub(41298)] =(12);
            valuesCache[ConditionSet.ShowStub(32087)] =(12);
            valuesCache[ConditionSet.ShowStub(41305)] =(13);
            // ShowStub(32098) is stored here with value 13, and the same argument is stored again
            // further down with 141. The indexer overwrites, so if ShowStub returns the same
            // string for the same argument, the finished table maps that string to 141, not 13.
            // Moving either statement changes which value survives.
            valuesCache[ConditionSet.ShowStub(32098)] =(13);
            valuesCache[ConditionSet.ShowStub(41312)] =(14);
            valuesCache[ConditionSet.ShowStub(32111)] =(14);
            valuesCache[ConditionSet.ShowStub(41319)] =(15);
            valuesCache[ConditionSet.ShowStub(32124)] =(15);
            valuesCache[ConditionSet.ShowStub(41326)] =(16);
            valuesCache[ConditionSet.ShowStub(32135)] =(16);
            valuesCache[ConditionSet.ShowStub(41335)] =(17);
            valuesCache[ConditionSet.ShowStub(32144)] =(17);
            valuesCache[ConditionSet.ShowStub(41342)] =(18);
            valuesCache[ConditionSet.ShowStub(32151)] =(18);
            valuesCache[ConditionSet.ShowStub(41349)] =(19);
            valuesCache[ConditionSet.ShowStub(32158)] =(19);
            valuesCache[ConditionSet.ShowStub(41356)] =(20);
            valuesCache[ConditionSet.ShowStub(32169)] =(20);
            valuesCache[ConditionSet.ShowStub(41363)] =(21);
            valuesCache[ConditionSet.ShowStub(32178)] =(21);
            valuesCache[ConditionSet.ShowStub(41370)] =(22);
            valuesCache[ConditionSet.ShowStub(32187)] =(22);
            valuesCache[ConditionSet.ShowStub(41377)] =(23);
            valuesCache[ConditionSet.ShowStub(32194)] =(23);
            valuesCache[ConditionSet.ShowStub(41384)] =(24);
            valuesCache[ConditionSet.ShowStub(32205)] =(24);
            valuesCache[ConditionSet.ShowStub(41391)] =(25);
            valuesCache[ConditionSet.ShowStub(32216)] =(25);
            valuesCache[ConditionSet.ShowStub(41398)] =(26);
            valuesCache[ConditionSet.ShowStub(32225)] =(26);
            valuesCache[ConditionSet.ShowStub(41405)] =(27);
            valuesCache[ConditionSet.ShowStub(32236)] =(27);
            valuesCache[ConditionSet.ShowStub(41412)] =(28);
            valuesCache[ConditionSet.ShowStub(32255)] =(28);
            valuesCache[ConditionSet.ShowStub(41419)] =(29);
            valuesCache[ConditionSet.ShowStub(32264)] =(29);
            valuesCache[ConditionSet.ShowStub(41424)] =(30);
            valuesCache[ConditionSet.ShowStub(32275)] =(30);
            valuesCache[ConditionSet.ShowStub(41429)] =(31);
            valuesCache[ConditionSet.ShowStub(32290)] =(31);
            valuesCache[ConditionSet.ShowStub(41434)] =(32);
            valuesCache[ConditionSet.ShowStub(32307)] =(32);
            valuesCache[ConditionSet.ShowStub(41439)] =(33);
            valuesCache[ConditionSet.ShowStub(32312)] =(33);
            valuesCache[ConditionSet.ShowStub(41446)] =(34);
            valuesCache[ConditionSet.ShowStub(32315)] =(34);
            valuesCache[ConditionSet.ShowStub(41453)] =(35);
            valuesCache[ConditionSet.ShowStub(32318)] =(35);
            valuesCache[ConditionSet.ShowStub(41460)] =(36);
            valuesCache[ConditionSet.ShowStub(32321)] =(36);
            valuesCache[ConditionSet.ShowStub(41467)] =(37);
            valuesCache[ConditionSet.ShowStub(32324)] =(37);
            valuesCache[ConditionSet.ShowStub(41474)] =(38);
            valuesCache[ConditionSet.ShowStub(32327)] =(38);
            valuesCache[ConditionSet.ShowStub(41481)] =(39);
            valuesCache[ConditionSet.ShowStub(32330)] =(39);
            valuesCache[ConditionSet.ShowStub(41488)] =(40);
            // Argument 166 is far from the range its neighbours use. It still only supplies a key
            // string, and its entry maps to 40, like the ShowStub(41488) entry above it.
            valuesCache[ConditionSet.ShowStub(166)] =(40);
            valuesCache[ConditionSet.ShowStub(41495)] =(41);
            valuesCache[ConditionSet.ShowStub(32333)] =(41);
            valuesCache[ConditionSet.ShowStub(41502)] =(42);
            valuesCache[ConditionSet.ShowStub(32336)] =(42);
            valuesCache[ConditionSet.ShowStub(41509)] =(43);
            valuesCache[ConditionSet.ShowStub(32339)] =(43);
            valuesCache[ConditionSet.ShowStub(41516)] =(44);
            valuesCache[ConditionSet.ShowStub(32342)] =(44);
            valuesCache[ConditionSet.ShowStub(41523)] =(45);
            valuesCache[ConditionSet.ShowStub(32345)] =(45);
            valuesCache[ConditionSet.ShowStub(41530)] =(46);
            valuesCache[ConditionSet.ShowStub(32348)] =(46);
            valuesCache[ConditionSet.ShowStub(41537)] =(47);
            valuesCache[ConditionSet.ShowStub(32351)] =(47);
            valuesCache[ConditionSet.ShowStub(41544)] =(48);
            valuesCache[ConditionSet.ShowStub(32354)] =(48);
            valuesCache[ConditionSet.ShowStub(41551)] =(49);
            valuesCache[ConditionSet.ShowStub(32357)] =(49);
            valuesCache[ConditionSet.ShowStub(41558)] =(50);
            valuesCache[ConditionSet.ShowStub(32360)] =(50);
            valuesCache[ConditionSet.ShowStub(41565)] =(51);
            valuesCache[ConditionSet.ShowStub(32363)] =(51);
            valuesCache[ConditionSet.ShowStub(41572)] =(52);
            valuesCache[ConditionSet.ShowStub(32366)] =(52);
            valuesCache[ConditionSet.ShowStub(41579)] =(53);
            valuesCache[ConditionSet.ShowStub(32369)] =(53);
            valuesCache[ConditionSet.ShowStub(41586)] =(54);
            // Same situation as argument 166: ShowStub(163) supplies the second key for value 54
            // despite its small argument.
            valuesCache[ConditionSet.ShowStub(163)] =(54);
            valuesCache[ConditionSet.ShowStub(41593)] =(55);
            valuesCache[ConditionSet.ShowStub(32372)] =(55);
            valuesCache[ConditionSet.ShowStub(41600)] =(56);
            valuesCache[ConditionSet.ShowStub(32375)] =(56);
            valuesCache[ConditionSet.ShowStub(41607)] =(57);
            valuesCache[ConditionSet.ShowStub(32378)] =(57);
            valuesCache[ConditionSet.ShowStub(41614)] =(58);
            valuesCache[ConditionSet.ShowStub(32381)] =(58);
            valuesCache[ConditionSet.ShowStub(41621)] =(59);
            valuesCache[ConditionSet.ShowStub(32384)] =(59);
            valuesCache[ConditionSet.ShowStub(41628)] =(60);
            valuesCache[ConditionSet.ShowStub(32407)] =(60);
            valuesCache[ConditionSet.ShowStub(41635)] =(61);
            valuesCache[ConditionSet.ShowStub(32426)] =(61);
            valuesCache[ConditionSet.ShowStub(41642)] =(62);
            valuesCache[ConditionSet.ShowStub(32451)] =(62);
            valuesCache[ConditionSet.ShowStub(41649)] =(63);
            valuesCache[ConditionSet.ShowStub(32474)] =(63);
            valuesCache[ConditionSet.ShowStub(41656)] =(64);
            valuesCache[ConditionSet.ShowStub(33192)] =(64);
            valuesCache[ConditionSet.ShowStub(41663)] =(65);
            valuesCache[ConditionSet.ShowStub(32514)] =(65);
            valuesCache[ConditionSet.ShowStub(41670)] =(66);
            valuesCache[ConditionSet.ShowStub(32517)] =(66);
            valuesCache[ConditionSet.ShowStub(41677)] =(67);
            valuesCache[ConditionSet.ShowStub(32520)] =(67);
            valuesCache[ConditionSet.ShowStub(41684)] =(68);
            // Argument 30634 falls below the surrounding second-series arguments. As elsewhere,
            // only the stored value, 68, ties it to its partner ShowStub(41684).
            valuesCache[ConditionSet.ShowStub(30634)] =(68);
            valuesCache[ConditionSet.ShowStub(41691)] =(69);
            valuesCache[ConditionSet.ShowStub(32523)] =(69);
            valuesCache[ConditionSet.ShowStub(41698)] =(70);
            valuesCache[ConditionSet.ShowStub(32526)] =(70);
            valuesCache[ConditionSet.ShowStub(41705)] =(71);
            // Argument 31032 is another second key taken from outside the nearby range; its entry
            // maps to 71.
            valuesCache[ConditionSet.ShowStub(31032)] =(71);
            valuesCache[ConditionSet.ShowStub(41712)] =(72);
            valuesCache[ConditionSet.ShowStub(32529)] =(72);
            valuesCache[ConditionSet.ShowStub(41719)] =(73);
            valuesCache[ConditionSet.ShowStub(32532)] =(73);
            valuesCache[ConditionSet.ShowStub(41726)] =(74);
            valuesCache[ConditionSet.ShowStub(32535)] =(74);
            valuesCache[ConditionSet.ShowStub(41733)] =(75);
            valuesCache[ConditionSet.ShowStub(32538)] =(75);
            valuesCache[ConditionSet.ShowStub(41740)] =(76);
            valuesCache[ConditionSet.ShowStub(32541)] =(76);
            valuesCache[ConditionSet.ShowStub(41747)] =(77);
            valuesCache[ConditionSet.ShowStub(32544)] =(77);
            valuesCache[ConditionSet.ShowStub(41754)] =(78);
            valuesCache[ConditionSet.ShowStub(32547)] =(78);
            valuesCache[ConditionSet.ShowStub(41761)] =(79);
            valuesCache[ConditionSet.ShowStub(32550)] =(79);
            valuesCache[ConditionSet.ShowStub(41768)] =(80);
            valuesCache[ConditionSet.ShowStub(32553)] =(80);
            valuesCache[ConditionSet.ShowStub(41777)] =(81);
            valuesCache[ConditionSet.ShowStub(32556)] =(81);
            valuesCache[ConditionSet.ShowStub(41784)] =(82);
            valuesCache[ConditionSet.ShowStub(32559)] =(82);
            valuesCache[ConditionSet.ShowStub(41793)] =(83);
            valuesCache[ConditionSet.ShowStub(32562)] =(83);
            valuesCache[ConditionSet.ShowStub(41800)] =(84);
            valuesCache[ConditionSet.ShowStub(32565)] =(84);
            valuesCache[ConditionSet.ShowStub(41807)] =(85);
            valuesCache[ConditionSet.ShowStub(32568)] =(85);
            valuesCache[ConditionSet.ShowStub(41814)] =(86);
            valuesCache[ConditionSet.ShowStub(32571)] =(86);
            valuesCache[ConditionSet.ShowStub(41821)] =(87);
            valuesCache[ConditionSet.ShowStub(32574)] =(87);
            valuesCache[ConditionSet.ShowStub(41828)] =(88);
            valuesCache[ConditionSet.ShowStub(32577)] =(88);
            valuesCache[ConditionSet.ShowStub(41835)] =(89);
            valuesCache[ConditionSet.ShowStub(32580)] =(89);
            valuesCache[ConditionSet.ShowStub(41842)] =(90);
            valuesCache[ConditionSet.ShowStub(32583)] =(90);
            valuesCache[ConditionSet.ShowStub(41849)] =(91);
            valuesCache[ConditionSet.ShowStub(32586)] =(91);
            valuesCache[ConditionSet.ShowStub(41856)] =(92);
            valuesCache[ConditionSet.ShowStub(32605)] =(92);
            valuesCache[ConditionSet.ShowStub(41863)] =(93);
            valuesCache[ConditionSet.ShowStub(32612)] =(93);
            valuesCache[ConditionSet.ShowStub(41870)] =(94);
            valuesCache[ConditionSet.ShowStub(32633)] =(94);
            // ShowStub(33004) first appears here with value 95 and no partner key. The same
            // argument is written six more times further down. Traced in order, its value goes 95,
            // 97, 109, 111, 112, 117 and finally 125. If ShowStub returns the same string each
            // time, lookups for that string give 125.
            valuesCache[ConditionSet.ShowStub(33004)] =(95);
            valuesCache[ConditionSet.ShowStub(41879)] =(96);
            valuesCache[ConditionSet.ShowStub(38978)] =(96);
            valuesCache[ConditionSet.ShowStub(41886)] =(97);
            // Second write of the ShowStub(33004) key, changing its value from 95 to 97. The
            // ShowStub(41886) key beside it also maps to 97.
            valuesCache[ConditionSet.ShowStub(33004)] =(97);
            valuesCache[ConditionSet.ShowStub(41893)] =(98);
            valuesCache[ConditionSet.ShowStub(33017)] =(98);
            valuesCache[ConditionSet.ShowStub(41900)] =(99);
            valuesCache[ConditionSet.ShowStub(32725)] =(99);
            valuesCache[ConditionSet.ShowStub(41907)] =(100);
            valuesCache[ConditionSet.ShowStub(33046)] =(100);
            valuesCache[ConditionSet.ShowStub(41914)] =(101);
            valuesCache[ConditionSet.ShowStub(33127)] =(101);
            valuesCache[ConditionSet.ShowStub(41921)] =(102);
            valuesCache[ConditionSet.ShowStub(32924)] =(102);
            valuesCache[ConditionSet.ShowStub(41930)] =(103);
            valuesCache[ConditionSet.ShowStub(32937)] =(103);
            valuesCache[ConditionSet.ShowStub(41937)] =(104);
            valuesCache[ConditionSet.ShowStub(33214)] =(104);
            valuesCache[ConditionSet.ShowStub(41946)] =(105);
            valuesCache[ConditionSet.ShowStub(33144)] =(105);
            valuesCache[ConditionSet.ShowStub(41953)] =(106);
            valuesCache[ConditionSet.ShowStub(34238)] =(106);
            valuesCache[ConditionSet.ShowStub(41960)] =(107);
            valuesCache[ConditionSet.ShowStub(32845)] =(107);
            valuesCache[ConditionSet.ShowStub(41967)] =(108);
            valuesCache[ConditionSet.ShowStub(33446)] =(108);
            valuesCache[ConditionSet.ShowStub(41974)] =(109);
            // Third write of the ShowStub(33004) key, which now holds 109 until the next write
            // replaces it.
            valuesCache[ConditionSet.ShowStub(33004)] =(109);
            // From 110 up to 127, each value is written only once, with no key from the
            // 41000-range series. Each of these values therefore has at most one string leading to
            // it, and some end up with none once the ShowStub(33004) writes are counted.
            valuesCache[ConditionSet.ShowStub(34351)] =(110);
            // Two writes with the same argument come back to back. The 111 written here is
            // replaced by 112 on the next statement, so once the method finishes, this write has
            // no visible effect. Only a reader of valuesCache running during the build could catch
            // 111.
            valuesCache[ConditionSet.ShowStub(33004)] =(111);
            valuesCache[ConditionSet.ShowStub(33004)] =(112);
            valuesCache[ConditionSet.ShowStub(32495)] =(113);
            valuesCache[ConditionSet.ShowStub(32000)] =(114);
            valuesCache[ConditionSet.ShowStub(32793)] =(115);
            valuesCache[ConditionSet.ShowStub(33071)] =(116);
            // ShowStub(33004) is rewritten again, now to 117; one more write later sets its final
            // value.
            valuesCache[ConditionSet.ShowStub(33004)] =(117);
            valuesCache[ConditionSet.ShowStub(32911)] =(118);
            valuesCache[ConditionSet.ShowStub(33379)] =(119);
            valuesCache[ConditionSet.ShowStub(33235)] =(120);
            valuesCache[ConditionSet.ShowStub(33599)] =(121);
            valuesCache[ConditionSet.ShowStub(34703)] =(122);
            valuesCache[ConditionSet.ShowStub(32872)] =(123);
            valuesCache[ConditionSet.ShowStub(33524)] =(124);
            // Last write of ShowStub(33004) in this method, so 125 is the value the finished table
            // holds for that key.
            valuesCache[ConditionSet.ShowStub(33004)] =(125);
            valuesCache[ConditionSet.ShowStub(34816)] =(126);
            valuesCache[ConditionSet.ShowStub(34332)] =(127);
            // Pairs resume here. The first-series argument starts again at 41981 and mostly steps
            // by 9 (41990, 41999, 42008), each paired with a second argument that follows no fixed
            // order.
            valuesCache[ConditionSet.ShowStub(41981)] =(129);
            valuesCache[ConditionSet.ShowStub(32654)] =(129);
            valuesCache[ConditionSet.ShowStub(41990)] =(130);
            valuesCache[ConditionSet.ShowStub(32675)] =(130);
            valuesCache[ConditionSet.ShowStub(41999)] =(131);
            valuesCache[ConditionSet.ShowStub(32684)] =(131);
            valuesCache[ConditionSet.ShowStub(42008)] =(132);
            valuesCache[ConditionSet.ShowStub(32753)] =(132);
            valuesCache[ConditionSet.ShowStub(42017)] =(133);
            valuesCache[ConditionSet.ShowStub(32718)] =(133);
            valuesCache[ConditionSet.ShowStub(42026)] =(134);
            valuesCache[ConditionSet.ShowStub(33704)] =(134);
            valuesCache[ConditionSet.ShowStub(42035)] =(135);
            valuesCache[ConditionSet.ShowStub(32738)] =(135);
            valuesCache[ConditionSet.ShowStub(42044)] =(136);
            valuesCache[ConditionSet.ShowStub(33289)] =(136);
            valuesCache[ConditionSet.ShowStub(42053)] =(137);
            valuesCache[ConditionSet.ShowStub(33880)] =(137);
            valuesCache[ConditionSet.ShowStub(42062)] =(138);
            valuesCache[ConditionSet.ShowStub(33397)] =(138);
            valuesCache[ConditionSet.ShowStub(42071)] =(139);
            valuesCache[ConditionSet.ShowStub(32818)] =(139);
            valuesCache[ConditionSet.ShowStub(42080)] =(140);
            valuesCache[ConditionSet.ShowStub(33573)] =(140);
            valuesCache[ConditionSet.ShowStub(42089)] =(141);
            // Rewrites the ShowStub(32098) key that was first stored with 13. Because this write
            // comes later, 141 is what the finished table holds for it, assuming the same argument
            // yields the same string.
            valuesCache[ConditionSet.ShowStub(32098)] =(141);
            valuesCache[ConditionSet.ShowStub(42098)] =(142);
            valuesCache[ConditionSet.ShowStub(33797)] =(142);
            valuesCache[ConditionSet.ShowStub(42107)] =(143);
            valuesCache[ConditionSet.ShowStub(33246)] =(143);
            valuesCache[ConditionSet.ShowStub(42116)] =(144);
            valuesCache[ConditionSet.ShowStub(33723)] =(144);
            valuesCache[ConditionSet.ShowStub(42125)] =(145);
            valuesCache[ConditionSet.ShowStub(33640)] =(145);
            valuesCache[ConditionSet.ShowStub(42134)] =(146);
            valuesCache[ConditionSet.ShowStub(33774)] =(146);
            valuesCache[ConditionSet.ShowStub(42143)] =(147);
            valuesCache[ConditionSet.ShowStub(33853)] =(147);
            valuesCache[ConditionSet.ShowStub(42152)] =(148);
            valuesCache[ConditionSet.ShowStub(33203)] =(148);
            valuesCache[ConditionSet.ShowStub(42161)] =(149);
            valuesCache[ConditionSet.ShowStub(33594)] =(149);
            valuesCache[ConditionSet.ShowStub(42170)] =(150);
            valuesCache[ConditionSet.ShowStub(32985)] =(150);
            valuesCache[ConditionSet.ShowStub(42179)] =(151);
            valuesCache[ConditionSet.ShowStub(32956)] =(151);
            valuesCache[ConditionSet.ShowStub(42188)] =(152);
            valuesCache[ConditionSet.ShowStub(33315)] =(152);
            valuesCache[ConditionSet.ShowStub(42197)] =(153);
            valuesCache[ConditionSet.ShowStub(33550)] =(153);
            valuesCache[ConditionSet.ShowStub(42206)] =(154);
            valuesCache[ConditionSet.ShowStub(33451)] =(154);
            valuesCache[ConditionSet.ShowStub(42215)] =(155);
            valuesCache[ConditionSet.ShowStub(33098)] =(155);
            valuesCache[ConditionSet.ShowStub(42224)] =(156);
            valuesCache[ConditionSet.ShowStub(33670)] =(156);
            valuesCache[ConditionSet.ShowStub(42233)] =(157);
            valuesCache[ConditionSet.ShowStub(33625)] =(157);
            valuesCache[ConditionSet.ShowStub(42242)] =(158);
            valuesCache[ConditionSet.ShowStub(33747)] =(158);
            valuesCache[ConditionSet.ShowStub(42251)] =(159);
            valuesCache[ConditionSet.ShowStub(33167)] =(159);
            valuesCache[ConditionSet.ShowStub(42260)] =(160);
            valuesCache[ConditionSet.ShowStub(33954)] =(160);
            // The first-series argument jumps from 42260 to 42278 here. Nothing in this method
            // depends on the spacing of arguments, only on the value stored under each resulting
            // key.
            valuesCache[ConditionSet.ShowStub(42278)] =(161);
            valuesCache[ConditionSet.ShowStub(33912)] =(161);
            valuesCache[ConditionSet.ShowStub(42287)] =(162);
            valuesCache[ConditionSet.ShowStub(33978)] =(162);
            valuesCache[ConditionSet.ShowStub(42296)] =(163);
            valuesCache[ConditionSet.ShowStub(33935)] =(163);
            valuesCache[ConditionSet.ShowStub(42305)] =(164);
            valuesCache[ConditionSet.ShowStub(33967)] =(164);
            valuesCache[ConditionSet.ShowStub(42314)] =(165);
            valuesCache[ConditionSet.ShowStub(33392)] =(165);
            valuesCache[ConditionSet.ShowStub(42323)] =(166);
            valuesCache[ConditionSet.ShowStub(33991)] =(166);
            valuesCache[ConditionSet.ShowStub(42332)] =(167);
            valuesCache[ConditionSet.ShowStub(34063)] =(167);
            valuesCache[ConditionSet.ShowStub(42341)] =(168);
            valuesCache[ConditionSet.ShowStub(34008)] =(168);
            valuesCache[ConditionSet.ShowStub(42350)] =(169);
            valuesCache[ConditionSet.ShowStub(34021)] =(169);
            valuesCache[ConditionSet.ShowStub(42359)] =(170);
            valuesCache[ConditionSet.ShowStub(34044)] =(170);
            valuesCache[ConditionSet.ShowStub(42368)] =(171);
            valuesCache[ConditionSet.ShowStub(34131)] =(171);
            valuesCache[ConditionSet.ShowStub(42377)] =(172);
            valuesCache[ConditionSet.ShowStub(34076)] =(172);
            valuesCache[ConditionSet.ShowStub(42386)] =(173);
            valuesCache[ConditionSet.ShowStub(34089)] =(173);
            valuesCache[ConditionSet.ShowStub(42395)] =(174);
            valuesCache[ConditionSet.ShowStub(34112)] =(174);
            valuesCache[ConditionSet.ShowStub(42404)] =(175);
            // Second keys in this stretch jump back and forth (33618 among arguments above 34100).
            // Order of arguments carries no meaning; the paired value, 175, is what links this key
            // to ShowStub(42404).
            valuesCache[ConditionSet.ShowStub(33618)] =(175);
            valuesCache[ConditionSet.ShowStub(42413)] =(176);
            valuesCache[ConditionSet.ShowStub(34144)] =(176);
            valuesCache[ConditionSet.ShowStub(42422)] =(177);
            valuesCache[ConditionSet.ShowStub(34212)] =(177);
            valuesCache[ConditionSet.ShowStub(42431)] =(178);
            valuesCache[ConditionSet.ShowStub(34157)] =(178);
            valuesCache[ConditionSet.ShowStub(42440)] =(179);
            valuesCache[ConditionSet.ShowStub(34170)] =(179);
            valuesCache[ConditionSet.ShowStub(42449)] =(180);
            valuesCache[ConditionSet.ShowStub(34225)] =(180);
            valuesCache[ConditionSet.ShowStub(42458)] =(181);
            valuesCache[ConditionSet.ShowStub(34193)] =(181);
            valuesCache[ConditionSet.ShowStub(42467)] =(182);
            valuesCache[ConditionSet.ShowStub(33836)] =(182);
            valuesCache[ConditionSet.ShowStub(42476)] =(183);
            valuesCache[ConditionSet.ShowStub(33433)] =(183);
            valuesCache[ConditionSet.ShowStub(42485)] =(184);
            valuesCache[ConditionSet.ShowStub(34306)] =(184);
            valuesCache[ConditionSet.ShowStub(42494)] =(185);
            valuesCache[ConditionSet.ShowStub(34251)] =(185);
            valuesCache[ConditionSet.ShowStub(42503)] =(186);
            valuesCache[ConditionSet.ShowStub(34264)] =(186);
            valuesCache[ConditionSet.ShowStub(42512)] =(187);
            valuesCache[ConditionSet.ShowStub(34287)] =(187);
            valuesCache[ConditionSet.ShowStub(42521)] =(188);
            valuesCache[ConditionSet.ShowStub(34319)] =(188);
            valuesCache[ConditionSet.ShowStub(42530)] =(189);
            valuesCache[ConditionSet.ShowStub(33659)] =(189);
            valuesCache[ConditionSet.ShowStub(42539)] =(190);
            valuesCache[ConditionSet.ShowStub(33529)] =(190);
            valuesCache[ConditionSet.ShowStub(42548)] =(191);
            valuesCache[ConditionSet.ShowStub(34419)] =(191);
            valuesCache[ConditionSet.ShowStub(42557)] =(192);
            valuesCache[ConditionSet.ShowStub(34364)] =(192);
            valuesCache[ConditionSet.ShowStub(42566)] =(193);
            valuesCache[ConditionSet.ShowStub(34377)] =(193);
            valuesCache[ConditionSet.ShowStub(42575)] =(194);
            valuesCache[ConditionSet.ShowStub(34443)] =(194);
            valuesCache[ConditionSet.ShowStub(42584)] =(195);
            valuesCache[ConditionSet.ShowStub(34400)] =(195);
            valuesCache[ConditionSet.ShowStub(42593)] =(196);
            valuesCache[ConditionSet.ShowStub(34432)] =(196);
            valuesCache[ConditionSet.ShowStub(42602)] =(197);
            valuesCache[ConditionSet.ShowStub(33476)] =(197);
            valuesCache[ConditionSet.ShowStub(42611)] =(198);
            valuesCache[ConditionSet.ShowStub(34456)] =(198);
            valuesCache[ConditionSet.ShowStub(42620)] =(199);
            valuesCache[ConditionSet.ShowStub(34528)] =(199);
            valuesCache[ConditionSet.ShowStub(42629)] =(200);
            valuesCache[ConditionSet.ShowStub(34473)] =(200);
            valuesCache[ConditionSet.ShowStub(42638)] =(201);
            valuesCache[ConditionSet.ShowStub(34486)] =(201);
            valuesCache[ConditionSet.ShowStub(42647)] =(202);
            valuesCache[ConditionSet.ShowStub(34509)] =(202);
            valuesCache[ConditionSet.ShowStub(42656)] =(203);
            valuesCache[ConditionSet.ShowStub(34596)] =(203);
            valuesCache[ConditionSet.ShowStub(42665)] =(204);
            valuesCache[ConditionSet.ShowStub(34541)] =(204);
            valuesCache[ConditionSet.ShowStub(42674)] =(205);
            valuesCache[ConditionSet.ShowStub(34554)] =(205);
            valuesCache[ConditionSet.ShowStub(42683)] =(206);
            valuesCache[ConditionSet.ShowStub(34577)] =(206);
            // Value 207 gets a single key, ShowStub(33829). The first-series argument then
            // continues at 42692 for 208, nine above 42683, as if no entry had come between.
            valuesCache[ConditionSet.ShowStub(33829)] =(207);
            valuesCache[ConditionSet.ShowStub(42692)] =(208);
            valuesCache[ConditionSet.ShowStub(34609)] =(208);
            valuesCache[ConditionSet.ShowStub(42701)] =(209);
            valuesCache[ConditionSet.ShowStub(34677)] =(209);
            valuesCache[ConditionSet.ShowStub(42710)] =(210);
            valuesCache[ConditionSet.ShowStub(34622)] =(210);
            valuesCache[ConditionSet.ShowStub(42719)] =(211);
            valuesCache[ConditionSet.ShowStub(34635)] =(211);
            valuesCache[ConditionSet.ShowStub(42728)] =(212);
            valuesCache[ConditionSet.ShowStub(34690)] =(212);
            valuesCache[ConditionSet.ShowStub(42737)] =(213);
            valuesCache[ConditionSet.ShowStub(34658)] =(213);
            valuesCache[ConditionSet.ShowStub(42746)] =(214);
            // The second key for 214 comes from 33691, well below the 34600 to 34800 arguments
            // around it. As with the other out-of-order arguments, only the stored value matters.
            valuesCache[ConditionSet.ShowStub(33691)] =(214);
            valuesCache[ConditionSet.ShowStub(42755)] =(215);
            valuesCache[ConditionSet.ShowStub(33511)] =(215);
            valuesCache[ConditionSet.ShowStub(42764)] =(216);
            valuesCache[ConditionSet.ShowStub(34771)] =(216);
            valuesCache[ConditionSet.ShowStub(42773)] =(217);
            valuesCache[ConditionSet.ShowStub(34716)] =(217);
            valuesCache[ConditionSet.ShowStub(42782)] =(218);
            valuesCache[ConditionSet.ShowStub(34729)] =(218);
            valuesCache[ConditionSet.ShowStub(42791)] =(219);
            valuesCache[ConditionSet.ShowStub(34752)] =(219);
            valuesCache[ConditionSet.ShowStub(42800)] =(220);
            valuesCache[ConditionSet.ShowStub(34784)] =(220);
            valuesCache[ConditionSet.ShowStub(42809)] =(221);
            valuesCache[ConditionSet.ShowStub(33736)] =(221);
            // The table ends with value 222 stored under a single key, ShowStub(34797). After the
            // method returns, every value in valuesCache lies between 0 and 222.
            valuesCache[ConditionSet.ShowStub(34797)] =(222);
        }
    }
}
