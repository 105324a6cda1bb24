namespace MivaFen.Inspector
{
    using System.Collections.Generic;

    internal partial class StandardFontMetrics
    {
        /// <summary>
        /// Rebuilds the character-to-number table from scratch on every call. The previous
        /// dictionary is dropped, not cleared, so a reference to the old table taken earlier keeps
        /// its old contents. The table holds at most 315 entries, one per assignment below. It
        /// holds fewer if two keys come out as the same character.
        /// </summary>
        private static void FillCharWidths5()
        {
            // The field is replaced before any entry is added. If one of the SaveLine calls below
            // throws, charWidths5 is left holding only the entries added up to that point, not
            // the previous complete table. The dictionary uses the default comparer for char,
            // which compares code units exactly, so upper and lower case forms of a letter are
            // separate keys.
            charWidths5 = new Dictionary<char, int>();
            // Each entry reads two neighbouring values from the store. The key comes from one
            // offset and the value from the offset four higher. The next entry starts eight past
            // the previous key. So entry k reads its key at 1362930 + 8k and its value at 1362934
            // + 8k. For k = 2 that gives 1362946 and 1362950, the pair on the third assignment.
            // Keeping this stride matters when adding, removing or reordering entries. Shifting
            // one offset by four would swap keys with values from then on.
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362930)] = PaneManagerContextEditor.SaveLine(1362934);
            // Same pattern as the entry above, advanced by eight: key at 1362938, value at
            // 1362942. Every following assignment keeps this step of eight between keys and four
            // between a key and its value.
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362938)] = PaneManagerContextEditor.SaveLine(1362942);
            // Third entry, k = 2 in the stride above. Checking a line against 1362930 + 8k for its
            // key and 1362934 + 8k for its value is a quick way to confirm no offset has been
            // mistyped. A typo here would not fail to compile or throw. It would just read a
            // different number from the store.
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362946)] = PaneManagerContextEditor.SaveLine(1362950);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362954)] = PaneManagerContextEditor.SaveLine(1362958);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362962)] = PaneManagerContextEditor.SaveLine(1362966);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362970)] = PaneManagerContextEditor.SaveLine(1362974);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362978)] = PaneManagerContextEditor.SaveLine(1362982);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362986)] = PaneManagerContextEditor.SaveLine(1362990);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1362994)] = PaneManagerContextEditor.SaveLine(1362998);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363002)] = PaneManagerContextEditor.SaveLine(1363006);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363010)] = PaneManagerContextEditor.SaveLine(1363014);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363018)] = PaneManagerContextEditor.SaveLine(1363022);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363026)] = PaneManagerContextEditor.SaveLine(1363030);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363034)] = PaneManagerContextEditor.SaveLine(1363038);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363042)] = PaneManagerContextEditor.SaveLine(1363046);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363050)] = PaneManagerContextEditor.SaveLine(1363054);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363058)] = PaneManagerContextEditor.SaveLine(1363062);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363066)] = PaneManagerContextEditor.SaveLine(1363070);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363074)] = PaneManagerContextEditor.SaveLine(1363078);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363082)] = PaneManagerContextEditor.SaveLine(1363086);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363090)] = PaneManagerContextEditor.SaveLine(1363094);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363098)] = PaneManagerContextEditor.SaveLine(1363102);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363106)] = PaneManagerContextEditor.SaveLine(1363110);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363114)] = PaneManagerContextEditor.SaveLine(1363118);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363122)] = PaneManagerContextEditor.SaveLine(1363126);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363130)] = PaneManagerContextEditor.SaveLine(1363134);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363138)] = PaneManagerContextEditor.SaveLine(1363142);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363146)] = PaneManagerContextEditor.SaveLine(1363150);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363154)] = PaneManagerContextEditor.SaveLine(1363158);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363162)] = PaneManagerContextEditor.SaveLine(1363166);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363170)] = PaneManagerContextEditor.SaveLine(1363174);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363178)] = PaneManagerContextEditor.SaveLine(1363182);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363186)] = PaneManagerContextEditor.SaveLine(1363190);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363194)] = PaneManagerContextEditor.SaveLine(1363198);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363202)] = PaneManagerContextEditor.SaveLine(1363206);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363210)] = PaneManagerContextEditor.SaveLine(1363214);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363218)] = PaneManagerContextEditor.SaveLine(1363222);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363226)] = PaneManagerContextEditor.SaveLine(1363230);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363234)] = PaneManagerContextEditor.SaveLine(1363238);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363242)] = PaneManagerContextEditor.SaveLine(1363246);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363250)] = PaneManagerContextEditor.SaveLine(1363254);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363258)] = PaneManagerContextEditor.SaveLine(1363262);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363266)] = PaneManagerContextEditor.SaveLine(1363270);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363274)] = PaneManagerContextEditor.SaveLine(1363278);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363282)] = PaneManagerContextEditor.SaveLine(1363286);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363290)] = PaneManagerContextEditor.SaveLine(1363294);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363298)] = PaneManagerContextEditor.SaveLine(1363302);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363306)] = PaneManagerContextEditor.SaveLine(1363310);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363314)] = PaneManagerContextEditor.SaveLine(1363318);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363322)] = PaneManagerContextEditor.SaveLine(1363326);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363330)] = PaneManagerContextEditor.SaveLine(1363334);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363338)] = PaneManagerContextEditor.SaveLine(1363342);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363346)] = PaneManagerContextEditor.SaveLine(1363350);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363354)] = PaneManagerContextEditor.SaveLine(1363358);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363362)] = PaneManagerContextEditor.SaveLine(1363366);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363370)] = PaneManagerContextEditor.SaveLine(1363374);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363378)] = PaneManagerContextEditor.SaveLine(1363382);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363386)] = PaneManagerContextEditor.SaveLine(1363390);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363394)] = PaneManagerContextEditor.SaveLine(1363398);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363402)] = PaneManagerContextEditor.SaveLine(1363406);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363410)] = PaneManagerContextEditor.SaveLine(1363414);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363418)] = PaneManagerContextEditor.SaveLine(1363422);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363426)] = PaneManagerContextEditor.SaveLine(1363430);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363434)] = PaneManagerContextEditor.SaveLine(1363438);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363442)] = PaneManagerContextEditor.SaveLine(1363446);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363450)] = PaneManagerContextEditor.SaveLine(1363454);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363458)] = PaneManagerContextEditor.SaveLine(1363462);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363466)] = PaneManagerContextEditor.SaveLine(1363470);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363474)] = PaneManagerContextEditor.SaveLine(1363478);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363482)] = PaneManagerContextEditor.SaveLine(1363486);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363490)] = PaneManagerContextEditor.SaveLine(1363494);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363498)] = PaneManagerContextEditor.SaveLine(1363502);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363506)] = PaneManagerContextEditor.SaveLine(1363510);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363514)] = PaneManagerContextEditor.SaveLine(1363518);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363522)] = PaneManagerContextEditor.SaveLine(1363526);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363530)] = PaneManagerContextEditor.SaveLine(1363534);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363538)] = PaneManagerContextEditor.SaveLine(1363542);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363546)] = PaneManagerContextEditor.SaveLine(1363550);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363554)] = PaneManagerContextEditor.SaveLine(1363558);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363562)] = PaneManagerContextEditor.SaveLine(1363566);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363570)] = PaneManagerContextEditor.SaveLine(1363574);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363578)] = PaneManagerContextEditor.SaveLine(1363582);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363586)] = PaneManagerContextEditor.SaveLine(1363590);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363594)] = PaneManagerContextEditor.SaveLine(1363598);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363602)] = PaneManagerContextEditor.SaveLine(1363606);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363610)] = PaneManagerContextEditor.SaveLine(1363614);
            // Entry k = 86: key at 1362930 + 8 × 86 = 1363618, value at 1363622. The offsets still
            // rise by exactly eight per line, with no gaps or repeats between the first entry and
            // this one.
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363618)] = PaneManagerContextEditor.SaveLine(1363622);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363626)] = PaneManagerContextEditor.SaveLine(1363630);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363634)] = PaneManagerContextEditor.SaveLine(1363638);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363642)] = PaneManagerContextEditor.SaveLine(1363646);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363650)] = PaneManagerContextEditor.SaveLine(1363654);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363658)] = PaneManagerContextEditor.SaveLine(1363662);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363666)] = PaneManagerContextEditor.SaveLine(1363670);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363674)] = PaneManagerContextEditor.SaveLine(1363678);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363682)] = PaneManagerContextEditor.SaveLine(1363686);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363690)] = PaneManagerContextEditor.SaveLine(1363694);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363698)] = PaneManagerContextEditor.SaveLine(1363702);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363706)] = PaneManagerContextEditor.SaveLine(1363710);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363714)] = PaneManagerContextEditor.SaveLine(1363718);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363722)] = PaneManagerContextEditor.SaveLine(1363726);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363730)] = PaneManagerContextEditor.SaveLine(1363734);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363738)] = PaneManagerContextEditor.SaveLine(1363742);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363746)] = PaneManagerContextEditor.SaveLine(1363750);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363754)] = PaneManagerContextEditor.SaveLine(1363758);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363762)] = PaneManagerContextEditor.SaveLine(1363766);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363770)] = PaneManagerContextEditor.SaveLine(1363774);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363778)] = PaneManagerContextEditor.SaveLine(1363782);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363786)] = PaneManagerContextEditor.SaveLine(1363790);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363794)] = PaneManagerContextEditor.SaveLine(1363798);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363802)] = PaneManagerContextEditor.SaveLine(1363806);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363810)] = PaneManagerContextEditor.SaveLine(1363814);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363818)] = PaneManagerContextEditor.SaveLine(1363822);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363826)] = PaneManagerContextEditor.SaveLine(1363830);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363834)] = PaneManagerContextEditor.SaveLine(1363838);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363842)] = PaneManagerContextEditor.SaveLine(1363846);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363850)] = PaneManagerContextEditor.SaveLine(1363854);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363858)] = PaneManagerContextEditor.SaveLine(1363862);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363866)] = PaneManagerContextEditor.SaveLine(1363870);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363874)] = PaneManagerContextEditor.SaveLine(1363878);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363882)] = PaneManagerContextEditor.SaveLine(1363886);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363890)] = PaneManagerContextEditor.SaveLine(1363894);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363898)] = PaneManagerContextEditor.SaveLine(1363902);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363906)] = PaneManagerContextEditor.SaveLine(1363910);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363914)] = PaneManagerContextEditor.SaveLine(1363918);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363922)] = PaneManagerContextEditor.SaveLine(1363926);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363930)] = PaneManagerContextEditor.SaveLine(1363934);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363938)] = PaneManagerContextEditor.SaveLine(1363942);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363946)] = PaneManagerContextEditor.SaveLine(1363950);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363954)] = PaneManagerContextEditor.SaveLine(1363958);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363962)] = PaneManagerContextEditor.SaveLine(1363966);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363970)] = PaneManagerContextEditor.SaveLine(1363974);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363978)] = PaneManagerContextEditor.SaveLine(1363982);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363986)] = PaneManagerContextEditor.SaveLine(1363990);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1363994)] = PaneManagerContextEditor.SaveLine(1363998);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364002)] = PaneManagerContextEditor.SaveLine(1364006);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364010)] = PaneManagerContextEditor.SaveLine(1364014);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364018)] = PaneManagerContextEditor.SaveLine(1364022);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364026)] = PaneManagerContextEditor.SaveLine(1364030);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364034)] = PaneManagerContextEditor.SaveLine(1364038);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364042)] = PaneManagerContextEditor.SaveLine(1364046);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364050)] = PaneManagerContextEditor.SaveLine(1364054);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364058)] = PaneManagerContextEditor.SaveLine(1364062);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364066)] = PaneManagerContextEditor.SaveLine(1364070);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364074)] = PaneManagerContextEditor.SaveLine(1364078);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364082)] = PaneManagerContextEditor.SaveLine(1364086);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364090)] = PaneManagerContextEditor.SaveLine(1364094);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364098)] = PaneManagerContextEditor.SaveLine(1364102);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364106)] = PaneManagerContextEditor.SaveLine(1364110);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364114)] = PaneManagerContextEditor.SaveLine(1364118);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364122)] = PaneManagerContextEditor.SaveLine(1364126);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364130)] = PaneManagerContextEditor.SaveLine(1364134);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364138)] = PaneManagerContextEditor.SaveLine(1364142);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364146)] = PaneManagerContextEditor.SaveLine(1364150);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364154)] = PaneManagerContextEditor.SaveLine(1364158);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364162)] = PaneManagerContextEditor.SaveLine(1364166);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364170)] = PaneManagerContextEditor.SaveLine(1364174);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364178)] = PaneManagerContextEditor.SaveLine(1364182);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364186)] = PaneManagerContextEditor.SaveLine(1364190);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364194)] = PaneManagerContextEditor.SaveLine(1364198);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364202)] = PaneManagerContextEditor.SaveLine(1364206);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364210)] = PaneManagerContextEditor.SaveLine(1364214);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364218)] = PaneManagerContextEditor.SaveLine(1364222);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364226)] = PaneManagerContextEditor.SaveLine(1364230);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364234)] = PaneManagerContextEditor.SaveLine(1364238);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364242)] = PaneManagerContextEditor.SaveLine(1364246);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364250)] = PaneManagerContextEditor.SaveLine(1364254);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364258)] = PaneManagerContextEditor.SaveLine(1364262);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364266)] = PaneManagerContextEditor.SaveLine(1364270);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364274)] = PaneManagerContextEditor.SaveLine(1364278);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364282)] = PaneManagerContextEditor.SaveLine(1364286);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364290)] = PaneManagerContextEditor.SaveLine(1364294);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364298)] = PaneManagerContextEditor.SaveLine(1364302);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364306)] = PaneManagerContextEditor.SaveLine(1364310);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364314)] = PaneManagerContextEditor.SaveLine(1364318);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364322)] = PaneManagerContextEditor.SaveLine(1364326);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364330)] = PaneManagerContextEditor.SaveLine(1364334);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364338)] = PaneManagerContextEditor.SaveLine(1364342);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364346)] = PaneManagerContextEditor.SaveLine(1364350);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364354)] = PaneManagerContextEditor.SaveLine(1364358);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364362)] = PaneManagerContextEditor.SaveLine(1364366);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364370)] = PaneManagerContextEditor.SaveLine(1364374);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364378)] = PaneManagerContextEditor.SaveLine(1364382);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364386)] = PaneManagerContextEditor.SaveLine(1364390);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364394)] = PaneManagerContextEditor.SaveLine(1364398);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364402)] = PaneManagerContextEditor.SaveLine(1364406);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364410)] = PaneManagerContextEditor.SaveLine(1364414);
            // Entry k = 186: key at 1362930 + 8 × 186 = 1364418, value at 1364422. The offsets
            // never move backwards, so no store location is read twice in this method. Every key
            // and every value comes from its own offset.
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364418)] = PaneManagerContextEditor.SaveLine(1364422);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364426)] = PaneManagerContextEditor.SaveLine(1364430);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364434)] = PaneManagerContextEditor.SaveLine(1364438);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364442)] = PaneManagerContextEditor.SaveLine(1364446);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364450)] = PaneManagerContextEditor.SaveLine(1364454);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364458)] = PaneManagerContextEditor.SaveLine(1364462);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364466)] = PaneManagerContextEditor.SaveLine(1364470);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364474)] = PaneManagerContextEditor.SaveLine(1364478);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364482)] = PaneManagerContextEditor.SaveLine(1364486);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364490)] = PaneManagerContextEditor.SaveLine(1364494);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364498)] = PaneManagerContextEditor.SaveLine(1364502);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364506)] = PaneManagerContextEditor.SaveLine(1364510);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364514)] = PaneManagerContextEditor.SaveLine(1364518);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364522)] = PaneManagerContextEditor.SaveLine(1364526);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364530)] = PaneManagerContextEditor.SaveLine(1364534);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364538)] = PaneManagerContextEditor.SaveLine(1364542);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364546)] = PaneManagerContextEditor.SaveLine(1364550);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364554)] = PaneManagerContextEditor.SaveLine(1364558);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364562)] = PaneManagerContextEditor.SaveLine(1364566);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364570)] = PaneManagerContextEditor.SaveLine(1364574);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364578)] = PaneManagerContextEditor.SaveLine(1364582);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364586)] = PaneManagerContextEditor.SaveLine(1364590);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364594)] = PaneManagerContextEditor.SaveLine(1364598);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364602)] = PaneManagerContextEditor.SaveLine(1364606);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364610)] = PaneManagerContextEditor.SaveLine(1364614);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364618)] = PaneManagerContextEditor.SaveLine(1364622);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364626)] = PaneManagerContextEditor.SaveLine(1364630);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364634)] = PaneManagerContextEditor.SaveLine(1364638);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364642)] = PaneManagerContextEditor.SaveLine(1364646);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364650)] = PaneManagerContextEditor.SaveLine(1364654);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364658)] = PaneManagerContextEditor.SaveLine(1364662);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364666)] = PaneManagerContextEditor.SaveLine(1364670);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364674)] = PaneManagerContextEditor.SaveLine(1364678);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364682)] = PaneManagerContextEditor.SaveLine(1364686);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364690)] = PaneManagerContextEditor.SaveLine(1364694);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364698)] = PaneManagerContextEditor.SaveLine(1364702);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364706)] = PaneManagerContextEditor.SaveLine(1364710);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364714)] = PaneManagerContextEditor.SaveLine(1364718);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364722)] = PaneManagerContextEditor.SaveLine(1364726);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364730)] = PaneManagerContextEditor.SaveLine(1364734);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364738)] = PaneManagerContextEditor.SaveLine(1364742);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364746)] = PaneManagerContextEditor.SaveLine(1364750);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364754)] = PaneManagerContextEditor.SaveLine(1364758);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364762)] = PaneManagerContextEditor.SaveLine(1364766);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364770)] = PaneManagerContextEditor.SaveLine(1364774);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364778)] = PaneManagerContextEditor.SaveLine(1364782);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364786)] = PaneManagerContextEditor.SaveLine(1364790);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364794)] = PaneManagerContextEditor.SaveLine(1364798);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364802)] = PaneManagerContextEditor.SaveLine(1364806);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364810)] = PaneManagerContextEditor.SaveLine(1364814);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364818)] = PaneManagerContextEditor.SaveLine(1364822);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364826)] = PaneManagerContextEditor.SaveLine(1364830);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364834)] = PaneManagerContextEditor.SaveLine(1364838);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364842)] = PaneManagerContextEditor.SaveLine(1364846);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364850)] = PaneManagerContextEditor.SaveLine(1364854);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364858)] = PaneManagerContextEditor.SaveLine(1364862);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364866)] = PaneManagerContextEditor.SaveLine(1364870);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364874)] = PaneManagerContextEditor.SaveLine(1364878);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364882)] = PaneManagerContextEditor.SaveLine(1364886);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364890)] = PaneManagerContextEditor.SaveLine(1364894);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364898)] = PaneManagerContextEditor.SaveLine(1364902);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364906)] = PaneManagerContextEditor.SaveLine(1364910);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364914)] = PaneManagerContextEditor.SaveLine(1364918);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364922)] = PaneManagerContextEditor.SaveLine(1364926);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364930)] = PaneManagerContextEditor.SaveLine(1364934);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364938)] = PaneManagerContextEditor.SaveLine(1364942);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364946)] = PaneManagerContextEditor.SaveLine(1364950);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364954)] = PaneManagerContextEditor.SaveLine(1364958);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364962)] = PaneManagerContextEditor.SaveLine(1364966);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364970)] = PaneManagerContextEditor.SaveLine(1364974);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364978)] = PaneManagerContextEditor.SaveLine(1364982);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364986)] = PaneManagerContextEditor.SaveLine(1364990);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1364994)] = PaneManagerContextEditor.SaveLine(1364998);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365002)] = PaneManagerContextEditor.SaveLine(1365006);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365010)] = PaneManagerContextEditor.SaveLine(1365014);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365018)] = PaneManagerContextEditor.SaveLine(1365022);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365026)] = PaneManagerContextEditor.SaveLine(1365030);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365034)] = PaneManagerContextEditor.SaveLine(1365038);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365042)] = PaneManagerContextEditor.SaveLine(1365046);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365050)] = PaneManagerContextEditor.SaveLine(1365054);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365058)] = PaneManagerContextEditor.SaveLine(1365062);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365066)] = PaneManagerContextEditor.SaveLine(1365070);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365074)] = PaneManagerContextEditor.SaveLine(1365078);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365082)] = PaneManagerContextEditor.SaveLine(1365086);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365090)] = PaneManagerContextEditor.SaveLine(1365094);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365098)] = PaneManagerContextEditor.SaveLine(1365102);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365106)] = PaneManagerContextEditor.SaveLine(1365110);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365114)] = PaneManagerContextEditor.SaveLine(1365118);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365122)] = PaneManagerContextEditor.SaveLine(1365126);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365130)] = PaneManagerContextEditor.SaveLine(1365134);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365138)] = PaneManagerContextEditor.SaveLine(1365142);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365146)] = PaneManagerContextEditor.SaveLine(1365150);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365154)] = PaneManagerContextEditor.SaveLine(1365158);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365162)] = PaneManagerContextEditor.SaveLine(1365166);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365170)] = PaneManagerContextEditor.SaveLine(1365174);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365178)] = PaneManagerContextEditor.SaveLine(1365182);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365186)] = PaneManagerContextEditor.SaveLine(1365190);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365194)] = PaneManagerContextEditor.SaveLine(1365198);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365202)] = PaneManagerContextEditor.SaveLine(1365206);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365210)] = PaneManagerContextEditor.SaveLine(1365214);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365218)] = PaneManagerContextEditor.SaveLine(1365222);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365226)] = PaneManagerContextEditor.SaveLine(1365230);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365234)] = PaneManagerContextEditor.SaveLine(1365238);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365242)] = PaneManagerContextEditor.SaveLine(1365246);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365250)] = PaneManagerContextEditor.SaveLine(1365254);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365258)] = PaneManagerContextEditor.SaveLine(1365262);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365266)] = PaneManagerContextEditor.SaveLine(1365270);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365274)] = PaneManagerContextEditor.SaveLine(1365278);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365282)] = PaneManagerContextEditor.SaveLine(1365286);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365290)] = PaneManagerContextEditor.SaveLine(1365294);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365298)] = PaneManagerContextEditor.SaveLine(1365302);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365306)] = PaneManagerContextEditor.SaveLine(1365310);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365314)] = PaneManagerContextEditor.SaveLine(1365318);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365322)] = PaneManagerContextEditor.SaveLine(1365326);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365330)] = PaneManagerContextEditor.SaveLine(1365334);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365338)] = PaneManagerContextEditor.SaveLine(1365342);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365346)] = PaneManagerContextEditor.SaveLine(1365350);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365354)] = PaneManagerContextEditor.SaveLine(1365358);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365362)] = PaneManagerContextEditor.SaveLine(1365366);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365370)] = PaneManagerContextEditor.SaveLine(1365374);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365378)] = PaneManagerContextEditor.SaveLine(1365382);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365386)] = PaneManagerContextEditor.SaveLine(1365390);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365394)] = PaneManagerContextEditor.SaveLine(1365398);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365402)] = PaneManagerContextEditor.SaveLine(1365406);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365410)] = PaneManagerContextEditor.SaveLine(1365414);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365418)] = PaneManagerContextEditor.SaveLine(1365422);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365426)] = PaneManagerContextEditor.SaveLine(1365430);
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365434)] = PaneManagerContextEditor.SaveLine(1365438);
            // Last entry, k = 314: key at 1362930 + 8 × 314 = 1365442, value at 1365446. That
            // makes 315 assignments in all. The highest offset read is 1365446, so the store has
            // to hold a value at every offset from 1362930 up to and including that one. Entries
            // appended after this line should continue at 1365450 and 1365454. That way they
            // neither overlap nor skip a slot.
            charWidths5[(char)PaneManagerContextEditor.SaveLine(1365442)] = PaneManagerContextEditor.SaveLine(1365446);
        }
    }
}
