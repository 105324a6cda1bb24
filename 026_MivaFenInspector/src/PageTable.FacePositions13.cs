/*
 * Builds a static lookup table from strings to ints. Each entry's key is the string
 * IconConverterContextEditor.NavigateXmlFile returns for one int literal, and its value is the int
 * PaneManagerContextEditor.SaveLine returns for another. RemoveDockingPane first stores a
 * brand-new Dictionary in the static member urlPosition and only then fills it in source order, so
 * that member is the shared state this code leaves behind. All 422 assignments go through the
 * indexer, so a key produced more than once keeps only the last value written for it, and a
 * repeated key never throws.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {

        /// <summary>
        /// Takes no arguments and returns nothing. Its whole effect is the new table left in
        /// urlPosition, plus whatever the two helpers do when called. Each call rebuilds the table
        /// from nothing with 422 calls to NavigateXmlFile and 422 to SaveLine, so a second call
        /// costs as much as the first and yields a separate instance. Code that copied the earlier
        /// reference out of urlPosition keeps reading that older dictionary, which this method
        /// neither clears nor changes.
        /// </summary>
        private static void RemoveDockingPane()
        {
            // The member points at the empty dictionary before any entry is written. Until the
            // method returns, anything reading urlPosition sees a table that is still filling, and
            // if a helper throws partway the member keeps the partial table. The parameterless
            // constructor uses the default string comparer, which is ordinal and case-sensitive,
            // so a lookup string must match a stored key character for character. No starting
            // capacity is given, so the dictionary grows and rehashes several times while the 422
            // writes go in.
            urlPosition = new System.Collections.Generic.Dictionary<string, int>();
            // In an indexer assignment C# evaluates the key expression, then the value expression,
            // then calls the setter. So for this entry and every one after it, NavigateXmlFile
            // runs before SaveLine. The two helpers are called in strict alternation, in the order
            // the entries are written. Moving an entry changes that call order as well as which
            // write wins for a repeated key.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(102338);
            // The key arguments form two interleaved runs. One holds literals mostly between 34000
            // and 38000, with some far outside that span. The other starts at 43946 and only
            // rises. The value arguments step up by exactly 4 from each entry to the next,
            // starting at 102338 above. Nothing in the method checks either pattern; they are only
            // how the literals are laid out.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43946)] = PaneManagerContextEditor.SaveLine(102342);
            // If NavigateXmlFile returns null for any argument, the Dictionary setter throws
            // ArgumentNullException. The entries written before it stay in the table, the later
            // ones are never written, and the exception leaves this method. The same early stop
            // happens if either helper throws, since nothing here catches exceptions.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(102346);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43951)] = PaneManagerContextEditor.SaveLine(102350);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(102354);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43956)] = PaneManagerContextEditor.SaveLine(102358);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(102362);
            // Each assignment stands alone: none reads urlPosition or an earlier result. Entries
            // can be regrouped, but only while keeping the relative order of writes to a repeated
            // key and the order in which the helpers get called.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43965)] = PaneManagerContextEditor.SaveLine(102366);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(102370);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43970)] = PaneManagerContextEditor.SaveLine(102374);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(102378);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43975)] = PaneManagerContextEditor.SaveLine(102382);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(102386);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43980)] = PaneManagerContextEditor.SaveLine(102390);
            // Keys in the lower run do not rise steadily; here 35507 sits between 34736 and 34776.
            // This has no effect on lookups, which go through the hash of the key string. Code
            // that enumerates urlPosition should not rely on entry order either, since Dictionary
            // does not promise one.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(102394);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43989)] = PaneManagerContextEditor.SaveLine(102398);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(102402);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(43998)] = PaneManagerContextEditor.SaveLine(102406);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(102410);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44007)] = PaneManagerContextEditor.SaveLine(102414);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(102418);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44014)] = PaneManagerContextEditor.SaveLine(102422);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(102426);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44021)] = PaneManagerContextEditor.SaveLine(102430);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(102434);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44028)] = PaneManagerContextEditor.SaveLine(102438);
            // This is the first of two entries built from NavigateXmlFile(34853). Its value,
            // SaveLine(102442), holds only until the later assignment with SaveLine(103382) runs.
            // When both calls return the same string, that later value is the one the finished
            // table keeps. Both SaveLine calls still run, so whatever the first call does is not
            // undone by the overwrite.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(102442);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44035)] = PaneManagerContextEditor.SaveLine(102446);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(102450);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44042)] = PaneManagerContextEditor.SaveLine(102454);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(102458);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44049)] = PaneManagerContextEditor.SaveLine(102462);
            // Every SaveLine argument in the method is distinct, but the table does not need
            // distinct values. If SaveLine returns the same int for two arguments, two keys simply
            // share that value. Finding the keys for a given value means scanning every entry,
            // since the dictionary indexes keys only.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(102466);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44058)] = PaneManagerContextEditor.SaveLine(102470);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(102474);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44065)] = PaneManagerContextEditor.SaveLine(102478);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(102482);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44072)] = PaneManagerContextEditor.SaveLine(102486);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(102490);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44079)] = PaneManagerContextEditor.SaveLine(102494);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(102498);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44086)] = PaneManagerContextEditor.SaveLine(102502);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(102506);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44093)] = PaneManagerContextEditor.SaveLine(102510);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(102514);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44100)] = PaneManagerContextEditor.SaveLine(102518);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(102522);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44107)] = PaneManagerContextEditor.SaveLine(102526);
            // Worked lookup: a reader that passes the string NavigateXmlFile(34960) produced gets
            // back the int SaveLine(102530) produced while this method ran. That holds as long as
            // no later entry's key string equals it. The value is computed once here and stored,
            // so later lookups do not call SaveLine again.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(102530);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44114)] = PaneManagerContextEditor.SaveLine(102534);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(102538);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44121)] = PaneManagerContextEditor.SaveLine(102542);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(102546);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44128)] = PaneManagerContextEditor.SaveLine(102550);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(102554);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44135)] = PaneManagerContextEditor.SaveLine(102558);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(102562);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44142)] = PaneManagerContextEditor.SaveLine(102566);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(102570);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44147)] = PaneManagerContextEditor.SaveLine(102574);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(102578);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44152)] = PaneManagerContextEditor.SaveLine(102582);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(102586);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44157)] = PaneManagerContextEditor.SaveLine(102590);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(102594);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44162)] = PaneManagerContextEditor.SaveLine(102598);
            // The argument 1308 is far below the literals around it. The method passes every
            // literal straight through with no check of its own, so any limit on what
            // NavigateXmlFile or SaveLine accept has to come from those methods.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(102602);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44169)] = PaneManagerContextEditor.SaveLine(102606);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(102610);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44176)] = PaneManagerContextEditor.SaveLine(102614);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(102618);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44183)] = PaneManagerContextEditor.SaveLine(102622);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(102626);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44190)] = PaneManagerContextEditor.SaveLine(102630);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(102634);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44197)] = PaneManagerContextEditor.SaveLine(102638);
            // The small arguments, 19568 here and 1308 and 13887 above, are handled exactly like
            // the rest. Their key strings go into the same table and are compared with every other
            // key by the same ordinal rule.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(102642);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44204)] = PaneManagerContextEditor.SaveLine(102646);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(102650);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44211)] = PaneManagerContextEditor.SaveLine(102654);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(102658);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44218)] = PaneManagerContextEditor.SaveLine(102662);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(102666);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44225)] = PaneManagerContextEditor.SaveLine(102670);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(102674);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44232)] = PaneManagerContextEditor.SaveLine(102678);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(102682);
            // The stored values are plain ints held in the table itself. TryGetValue on an absent
            // key yields false and 0, so a stored 0 can be told apart from an absent key only
            // through the bool. The indexer getter throws KeyNotFoundException for an absent key
            // instead.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44239)] = PaneManagerContextEditor.SaveLine(102686);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(102690);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44246)] = PaneManagerContextEditor.SaveLine(102694);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(102698);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44253)] = PaneManagerContextEditor.SaveLine(102702);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(102706);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44260)] = PaneManagerContextEditor.SaveLine(102710);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(102714);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44267)] = PaneManagerContextEditor.SaveLine(102718);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(102722);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44274)] = PaneManagerContextEditor.SaveLine(102726);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(102730);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44281)] = PaneManagerContextEditor.SaveLine(102734);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(102738);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44288)] = PaneManagerContextEditor.SaveLine(102742);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(102746);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44295)] = PaneManagerContextEditor.SaveLine(102750);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(102754);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44302)] = PaneManagerContextEditor.SaveLine(102758);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(102762);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44309)] = PaneManagerContextEditor.SaveLine(102766);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(102770);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44316)] = PaneManagerContextEditor.SaveLine(102774);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(102778);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44323)] = PaneManagerContextEditor.SaveLine(102782);
            // To add an entry, insert another assignment. If it goes before an existing assignment
            // whose key string is equal, that later assignment replaces it. If it goes after, the
            // new value replaces the existing one.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(102786);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44330)] = PaneManagerContextEditor.SaveLine(102790);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(102794);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44337)] = PaneManagerContextEditor.SaveLine(102798);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(102802);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44344)] = PaneManagerContextEditor.SaveLine(102806);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(102810);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44351)] = PaneManagerContextEditor.SaveLine(102814);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(102818);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44358)] = PaneManagerContextEditor.SaveLine(102822);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(102826);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44365)] = PaneManagerContextEditor.SaveLine(102830);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(102834);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44372)] = PaneManagerContextEditor.SaveLine(102838);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(102842);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44379)] = PaneManagerContextEditor.SaveLine(102846);
            // The dictionary keeps a reference to each key string for as long as the table itself
            // is reachable. A rebuild swaps in a new table, and the previous one becomes
            // collectable only once nothing else holds a reference to it.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(102850);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44386)] = PaneManagerContextEditor.SaveLine(102854);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(102858);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44393)] = PaneManagerContextEditor.SaveLine(102862);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(102866);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44400)] = PaneManagerContextEditor.SaveLine(102870);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(102874);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44407)] = PaneManagerContextEditor.SaveLine(102878);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(102882);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44414)] = PaneManagerContextEditor.SaveLine(102886);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(102890);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44421)] = PaneManagerContextEditor.SaveLine(102894);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(102898);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44428)] = PaneManagerContextEditor.SaveLine(102902);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(102906);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44435)] = PaneManagerContextEditor.SaveLine(102910);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(102914);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44442)] = PaneManagerContextEditor.SaveLine(102918);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(102922);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44449)] = PaneManagerContextEditor.SaveLine(102926);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(102930);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44456)] = PaneManagerContextEditor.SaveLine(102934);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(102938);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44463)] = PaneManagerContextEditor.SaveLine(102942);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(102946);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44470)] = PaneManagerContextEditor.SaveLine(102950);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(102954);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44477)] = PaneManagerContextEditor.SaveLine(102958);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(102962);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44484)] = PaneManagerContextEditor.SaveLine(102966);
            // Dictionary supports concurrent readers only while no thread writes to it. Other
            // threads must not read urlPosition while this method is still filling it; the method
            // takes no lock.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(102970);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44491)] = PaneManagerContextEditor.SaveLine(102974);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(102978);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44500)] = PaneManagerContextEditor.SaveLine(102982);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(102986);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44507)] = PaneManagerContextEditor.SaveLine(102990);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(102994);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44516)] = PaneManagerContextEditor.SaveLine(102998);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(103002);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44523)] = PaneManagerContextEditor.SaveLine(103006);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(103010);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44530)] = PaneManagerContextEditor.SaveLine(103014);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(103018);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44537)] = PaneManagerContextEditor.SaveLine(103022);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(103026);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44544)] = PaneManagerContextEditor.SaveLine(103030);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(103034);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44551)] = PaneManagerContextEditor.SaveLine(103038);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(103042);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44558)] = PaneManagerContextEditor.SaveLine(103046);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(103050);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44565)] = PaneManagerContextEditor.SaveLine(103054);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(103058);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44572)] = PaneManagerContextEditor.SaveLine(103062);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(103066);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44579)] = PaneManagerContextEditor.SaveLine(103070);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(103074);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44586)] = PaneManagerContextEditor.SaveLine(103078);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(103082);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44593)] = PaneManagerContextEditor.SaveLine(103086);
            // The strict alternation between the two key runs breaks here. This entry and the next
            // both take lower-run keys, and the rising run resumes with 44602 right after them.
            // The break changes nothing in how entries are stored.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(103090);
            // First of seven assignments whose key comes from NavigateXmlFile(35741). When all
            // seven calls give the same string, the key holds in turn SaveLine(103094),
            // SaveLine(103110), SaveLine(103206), SaveLine(103214), SaveLine(103218),
            // SaveLine(103238) and SaveLine(103270). Only the last of these survives.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(103094);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44602)] = PaneManagerContextEditor.SaveLine(103098);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(103102);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44609)] = PaneManagerContextEditor.SaveLine(103106);
            // Second write for the 35741 key. When the strings match, SaveLine(103110) replaces
            // the SaveLine(103094) stored four entries above, and that value lasts only until the
            // next 35741 write further down.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(103110);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44616)] = PaneManagerContextEditor.SaveLine(103114);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(103118);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44623)] = PaneManagerContextEditor.SaveLine(103122);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(103126);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44630)] = PaneManagerContextEditor.SaveLine(103130);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(103134);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44637)] = PaneManagerContextEditor.SaveLine(103138);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(103142);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44644)] = PaneManagerContextEditor.SaveLine(103146);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(103150);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44653)] = PaneManagerContextEditor.SaveLine(103154);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(103158);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44660)] = PaneManagerContextEditor.SaveLine(103162);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(103166);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44669)] = PaneManagerContextEditor.SaveLine(103170);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(103174);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44676)] = PaneManagerContextEditor.SaveLine(103178);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(103182);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44683)] = PaneManagerContextEditor.SaveLine(103186);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(103190);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44690)] = PaneManagerContextEditor.SaveLine(103194);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(103198);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44697)] = PaneManagerContextEditor.SaveLine(103202);
            // From here until the entry with 44704, nineteen lower-run entries follow one another
            // with no rising-run key between them. Five of them use 35741 again, this one first,
            // and it replaces SaveLine(103110) with SaveLine(103206).
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(103206);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(103210);
            // Fourth write for the 35741 key, storing SaveLine(103214). The next assignment writes
            // the same key again, so this value is never visible once the method returns.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(103214);
            // This write follows the previous 35741 write directly. The SaveLine(103214) value
            // stored one entry above is replaced at once by SaveLine(103218), which in turn holds
            // only until the 35741 key is written again below.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(103218);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(103222);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(103226);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(103230);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(103234);
            // Sixth write for the 35741 key, storing SaveLine(103238). Eight lower-run entries
            // later the last write replaces it.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(103238);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(103242);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(103246);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(103250);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(103254);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(103258);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(103262);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(103266);
            // Last write for the 35741 key. With equal strings, the finished table maps that key
            // to SaveLine(103270), and the six earlier SaveLine results for it are computed and
            // dropped. Deleting this assignment would make SaveLine(103238) the surviving value
            // instead.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(103270);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(103274);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(103278);
            // The rising run resumes with 44704. From here it mostly steps by 9 (44704, 44713,
            // 44722, …), with one step of 18, from 44983 to 45001, further down.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44704)] = PaneManagerContextEditor.SaveLine(103282);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(103286);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44713)] = PaneManagerContextEditor.SaveLine(103290);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(103294);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44722)] = PaneManagerContextEditor.SaveLine(103298);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(103302);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44731)] = PaneManagerContextEditor.SaveLine(103306);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(103310);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44740)] = PaneManagerContextEditor.SaveLine(103314);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(103318);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44749)] = PaneManagerContextEditor.SaveLine(103322);
            // Lookups need the exact key string. Code holding only the int 36441 cannot find this
            // entry directly, because the table stores what NavigateXmlFile returned, not the
            // argument passed to it.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(103326);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44758)] = PaneManagerContextEditor.SaveLine(103330);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(103334);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44767)] = PaneManagerContextEditor.SaveLine(103338);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(103342);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44776)] = PaneManagerContextEditor.SaveLine(103346);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(103350);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44785)] = PaneManagerContextEditor.SaveLine(103354);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(103358);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44794)] = PaneManagerContextEditor.SaveLine(103362);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(103366);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44803)] = PaneManagerContextEditor.SaveLine(103370);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(103374);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44812)] = PaneManagerContextEditor.SaveLine(103378);
            // Second entry built from NavigateXmlFile(34853). It runs after the earlier one, so
            // when both calls return the same string, this entry's SaveLine(103382) replaces the
            // SaveLine(102442) stored near the top. The finished table keeps the later result.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(103382);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44821)] = PaneManagerContextEditor.SaveLine(103386);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(103390);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44830)] = PaneManagerContextEditor.SaveLine(103394);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(103398);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44839)] = PaneManagerContextEditor.SaveLine(103402);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(103406);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44848)] = PaneManagerContextEditor.SaveLine(103410);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(103414);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44857)] = PaneManagerContextEditor.SaveLine(103418);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(103422);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44866)] = PaneManagerContextEditor.SaveLine(103426);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(103430);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44875)] = PaneManagerContextEditor.SaveLine(103434);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(103438);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44884)] = PaneManagerContextEditor.SaveLine(103442);
            // After the method returns, urlPosition.Count is 422 minus the number of assignments
            // whose key string matched one already present. The repeats of 35741 and 34853 alone
            // bring it to at most 415 when those repeats give equal strings.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(103446);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44893)] = PaneManagerContextEditor.SaveLine(103450);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(103454);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44902)] = PaneManagerContextEditor.SaveLine(103458);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(103462);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44911)] = PaneManagerContextEditor.SaveLine(103466);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(103470);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44920)] = PaneManagerContextEditor.SaveLine(103474);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(103478);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44929)] = PaneManagerContextEditor.SaveLine(103482);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(103486);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44938)] = PaneManagerContextEditor.SaveLine(103490);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(103494);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44947)] = PaneManagerContextEditor.SaveLine(103498);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(103502);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44956)] = PaneManagerContextEditor.SaveLine(103506);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(103510);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44965)] = PaneManagerContextEditor.SaveLine(103514);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(103518);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44974)] = PaneManagerContextEditor.SaveLine(103522);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(103526);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(44983)] = PaneManagerContextEditor.SaveLine(103530);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(103534);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45001)] = PaneManagerContextEditor.SaveLine(103538);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(103542);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45010)] = PaneManagerContextEditor.SaveLine(103546);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(103550);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45019)] = PaneManagerContextEditor.SaveLine(103554);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(103558);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45028)] = PaneManagerContextEditor.SaveLine(103562);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(103566);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45037)] = PaneManagerContextEditor.SaveLine(103570);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(103574);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45046)] = PaneManagerContextEditor.SaveLine(103578);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(103582);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45055)] = PaneManagerContextEditor.SaveLine(103586);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(103590);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45064)] = PaneManagerContextEditor.SaveLine(103594);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(103598);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45073)] = PaneManagerContextEditor.SaveLine(103602);
            // The method only adds or replaces entries in its own fresh dictionary, so nothing
            // carries over from an earlier table. A key whose assignment is deleted here is simply
            // absent after the next rebuild.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(103606);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45082)] = PaneManagerContextEditor.SaveLine(103610);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(103614);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45091)] = PaneManagerContextEditor.SaveLine(103618);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(103622);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45100)] = PaneManagerContextEditor.SaveLine(103626);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(103630);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45109)] = PaneManagerContextEditor.SaveLine(103634);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(103638);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45118)] = PaneManagerContextEditor.SaveLine(103642);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(103646);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45127)] = PaneManagerContextEditor.SaveLine(103650);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(103654);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45136)] = PaneManagerContextEditor.SaveLine(103658);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(103662);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45145)] = PaneManagerContextEditor.SaveLine(103666);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(103670);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45154)] = PaneManagerContextEditor.SaveLine(103674);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(103678);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45163)] = PaneManagerContextEditor.SaveLine(103682);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(103686);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45172)] = PaneManagerContextEditor.SaveLine(103690);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(103694);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45181)] = PaneManagerContextEditor.SaveLine(103698);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(103702);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45190)] = PaneManagerContextEditor.SaveLine(103706);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(103710);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45199)] = PaneManagerContextEditor.SaveLine(103714);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(103718);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45208)] = PaneManagerContextEditor.SaveLine(103722);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(103726);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45217)] = PaneManagerContextEditor.SaveLine(103730);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(103734);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45226)] = PaneManagerContextEditor.SaveLine(103738);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(103742);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45235)] = PaneManagerContextEditor.SaveLine(103746);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(103750);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45244)] = PaneManagerContextEditor.SaveLine(103754);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(103758);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45253)] = PaneManagerContextEditor.SaveLine(103762);
            // Between the method's first and last write, the table holds any subset of its final
            // entries, depending on how far filling has got. Code that runs during a rebuild, for
            // example from inside one of the helpers, can find some keys present and others not
            // yet written.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(103766);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45262)] = PaneManagerContextEditor.SaveLine(103770);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(103774);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45271)] = PaneManagerContextEditor.SaveLine(103778);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(103782);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45280)] = PaneManagerContextEditor.SaveLine(103786);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(103790);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45289)] = PaneManagerContextEditor.SaveLine(103794);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(103798);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45298)] = PaneManagerContextEditor.SaveLine(103802);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(103806);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45307)] = PaneManagerContextEditor.SaveLine(103810);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(103814);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45316)] = PaneManagerContextEditor.SaveLine(103818);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(103822);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45325)] = PaneManagerContextEditor.SaveLine(103826);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(103830);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45334)] = PaneManagerContextEditor.SaveLine(103834);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(103838);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45343)] = PaneManagerContextEditor.SaveLine(103842);
            // Worked lookup: the string NavigateXmlFile(37265) produced maps to SaveLine(103846),
            // provided no later assignment writes an equal key string. Like every value here, that
            // int is taken once at build time and not recomputed on lookup.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(103846);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45352)] = PaneManagerContextEditor.SaveLine(103850);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(103854);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45361)] = PaneManagerContextEditor.SaveLine(103858);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(103862);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45370)] = PaneManagerContextEditor.SaveLine(103866);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(103870);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45379)] = PaneManagerContextEditor.SaveLine(103874);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(103878);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45388)] = PaneManagerContextEditor.SaveLine(103882);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(103886);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45397)] = PaneManagerContextEditor.SaveLine(103890);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(103894);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45406)] = PaneManagerContextEditor.SaveLine(103898);
            // Another break in the alternation. This entry and the next both take lower-run keys,
            // and the rising run continues with 45415 right after them.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(103902);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(103906);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45415)] = PaneManagerContextEditor.SaveLine(103910);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(103914);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45424)] = PaneManagerContextEditor.SaveLine(103918);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(103922);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45433)] = PaneManagerContextEditor.SaveLine(103926);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(103930);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45442)] = PaneManagerContextEditor.SaveLine(103934);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(103938);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45451)] = PaneManagerContextEditor.SaveLine(103942);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(103946);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45460)] = PaneManagerContextEditor.SaveLine(103950);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(103954);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45469)] = PaneManagerContextEditor.SaveLine(103958);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(103962);
            // Keys are compared by their characters, not by object identity. Two separate string
            // objects from NavigateXmlFile with the same content land on the same entry, and the
            // later write wins.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45478)] = PaneManagerContextEditor.SaveLine(103966);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(103970);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45487)] = PaneManagerContextEditor.SaveLine(103974);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(103978);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45496)] = PaneManagerContextEditor.SaveLine(103982);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(103986);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45505)] = PaneManagerContextEditor.SaveLine(103990);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(103994);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45514)] = PaneManagerContextEditor.SaveLine(103998);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(104002);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45523)] = PaneManagerContextEditor.SaveLine(104006);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(104010);
            urlPosition[IconConverterContextEditor.NavigateXmlFile(45532)] = PaneManagerContextEditor.SaveLine(104014);
            // The list ends with two lower-run keys in a row and no rising-run key after them. The
            // last rising-run argument is 45532, in the entry just above.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(104018);
            // Final assignment: SaveLine(104022) closes the value run. From 102338 to 104022 in
            // steps of 4 there are (104022 − 102338) / 4 + 1 = 422 value arguments, one per
            // assignment, which is where the count of 422 writes comes from.
            urlPosition[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(104022);
        }
    }
}
