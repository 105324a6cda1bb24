/*
 * Fills the static parentTimer field with a new Dictionary<string, int> that maps strings returned
 * by ConfigConverter.ProcessDrive to integers from 0 to 222. ResolveResource first replaces the
 * field with an empty dictionary, then makes 422 indexer assignments in a fixed order, each
 * turning one numeric argument into a key through ProcessDrive. Most integers receive two keys on
 * consecutive lines, so two different strings resolve to the same number. A few integers get a
 * single key, and 128 gets none. Because indexer assignment overwrites, the order of the lines
 * decides the final value whenever two calls produce the same key.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono {
    partial class SymbolCollection : BitmapFactory {
        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is the dictionary it leaves in
        /// parentTimer. It is private and static, so any part of the partial SymbolCollection class
        /// can call it without an instance. Calling it again discards the earlier table and
        /// rebuilds it from scratch. If ProcessDrive returns the same strings on every run, each
        /// rebuild produces an equal table.
        /// </summary>
        static void ResolveResource() {
            // The dictionary is stored in the field before any entry is added. If a ProcessDrive
            // call throws, or returns null (which the indexer rejects with ArgumentNullException),
            // the method stops and parentTimer keeps only the entries written so far. The default
            // string comparer is ordinal and case-sensitive, so a lookup must use exactly the
            // string ProcessDrive produced.
            parentTimer = new Dictionary<string, int>();
            // In the opening run, 0 is the only value with a single key. From the next line on,
            // values come in pairs. The first key of each pair is built from an argument that
            // climbs steadily from 38385 towards 39971, and the second from an argument in the
            // 28992 to 36140 range. Only the returned strings matter to the dictionary; the
            // spacing of the arguments has no effect on lookups.
            parentTimer[ConfigConverter.ProcessDrive(29062)] = 0;
            // Worked pair: ProcessDrive(38385) and ProcessDrive(29073) are both mapped to 1. A
            // lookup with either string returns 1, and the value alone cannot tell the caller
            // which of the two keys was used.
            parentTimer[ConfigConverter.ProcessDrive(38385)] = 1;
            parentTimer[ConfigConverter.ProcessDrive(29073)] = 1;
            parentTimer[ConfigConverter.ProcessDrive(38390)] = 2;
            parentTimer[ConfigConverter.ProcessDrive(29086)] = 2;
            parentTimer[ConfigConverter.ProcessDrive(38395)] = 3;
            parentTimer[ConfigConverter.ProcessDrive(29103)] = 3;
            parentTimer[ConfigConverter.ProcessDrive(38404)] = 4;
            parentTimer[ConfigConverter.ProcessDrive(29124)] = 4;
            parentTimer[ConfigConverter.ProcessDrive(38409)] = 5;
            parentTimer[ConfigConverter.ProcessDrive(29137)] = 5;
            parentTimer[ConfigConverter.ProcessDrive(38414)] = 6;
            parentTimer[ConfigConverter.ProcessDrive(29152)] = 6;
            parentTimer[ConfigConverter.ProcessDrive(38419)] = 7;
            parentTimer[ConfigConverter.ProcessDrive(29932)] = 7;
            parentTimer[ConfigConverter.ProcessDrive(38428)] = 8;
            parentTimer[ConfigConverter.ProcessDrive(29192)] = 8;
            parentTimer[ConfigConverter.ProcessDrive(38437)] = 9;
            parentTimer[ConfigConverter.ProcessDrive(29211)] = 9;
            parentTimer[ConfigConverter.ProcessDrive(38446)] = 10;
            parentTimer[ConfigConverter.ProcessDrive(29232)] = 10;
            parentTimer[ConfigConverter.ProcessDrive(38453)] = 11;
            parentTimer[ConfigConverter.ProcessDrive(29249)] = 11;
            parentTimer[ConfigConverter.ProcessDrive(38460)] = 12;
            parentTimer[ConfigConverter.ProcessDrive(29258)] = 12;
            parentTimer[ConfigConverter.ProcessDrive(38467)] = 13;
            // The argument 29269 used here for 13 appears again in the pair for 141. If
            // ProcessDrive returns the same string for equal arguments, that later assignment
            // replaces this one and the string ends up mapped to 141. Value 13 then stays
            // reachable only through the key built from 38467.
            parentTimer[ConfigConverter.ProcessDrive(29269)] = 13;
            parentTimer[ConfigConverter.ProcessDrive(38474)] = 14;
            parentTimer[ConfigConverter.ProcessDrive(29282)] = 14;
            parentTimer[ConfigConverter.ProcessDrive(38481)] = 15;
            parentTimer[ConfigConverter.ProcessDrive(29295)] = 15;
            parentTimer[ConfigConverter.ProcessDrive(38488)] = 16;
            parentTimer[ConfigConverter.ProcessDrive(29306)] = 16;
            parentTimer[ConfigConverter.ProcessDrive(38497)] = 17;
            parentTimer[ConfigConverter.ProcessDrive(29315)] = 17;
            parentTimer[ConfigConverter.ProcessDrive(38504)] = 18;
            parentTimer[ConfigConverter.ProcessDrive(29322)] = 18;
            parentTimer[ConfigConverter.ProcessDrive(38511)] = 19;
            parentTimer[ConfigConverter.ProcessDrive(29329)] = 19;
            parentTimer[ConfigConverter.ProcessDrive(38518)] = 20;
            parentTimer[ConfigConverter.ProcessDrive(29340)] = 20;
            parentTimer[ConfigConverter.ProcessDrive(38525)] = 21;
            parentTimer[ConfigConverter.ProcessDrive(29349)] = 21;
            parentTimer[ConfigConverter.ProcessDrive(38532)] = 22;
            parentTimer[ConfigConverter.ProcessDrive(29358)] = 22;
            parentTimer[ConfigConverter.ProcessDrive(38539)] = 23;
            parentTimer[ConfigConverter.ProcessDrive(29365)] = 23;
            parentTimer[ConfigConverter.ProcessDrive(38546)] = 24;
            parentTimer[ConfigConverter.ProcessDrive(29376)] = 24;
            parentTimer[ConfigConverter.ProcessDrive(38553)] = 25;
            parentTimer[ConfigConverter.ProcessDrive(29387)] = 25;
            parentTimer[ConfigConverter.ProcessDrive(38560)] = 26;
            parentTimer[ConfigConverter.ProcessDrive(29396)] = 26;
            parentTimer[ConfigConverter.ProcessDrive(38567)] = 27;
            parentTimer[ConfigConverter.ProcessDrive(29407)] = 27;
            parentTimer[ConfigConverter.ProcessDrive(38574)] = 28;
            parentTimer[ConfigConverter.ProcessDrive(29426)] = 28;
            parentTimer[ConfigConverter.ProcessDrive(38581)] = 29;
            parentTimer[ConfigConverter.ProcessDrive(29435)] = 29;
            parentTimer[ConfigConverter.ProcessDrive(38586)] = 30;
            parentTimer[ConfigConverter.ProcessDrive(29446)] = 30;
            parentTimer[ConfigConverter.ProcessDrive(38591)] = 31;
            parentTimer[ConfigConverter.ProcessDrive(29461)] = 31;
            parentTimer[ConfigConverter.ProcessDrive(38596)] = 32;
            parentTimer[ConfigConverter.ProcessDrive(29478)] = 32;
            parentTimer[ConfigConverter.ProcessDrive(38601)] = 33;
            parentTimer[ConfigConverter.ProcessDrive(29483)] = 33;
            parentTimer[ConfigConverter.ProcessDrive(38608)] = 34;
            parentTimer[ConfigConverter.ProcessDrive(29486)] = 34;
            parentTimer[ConfigConverter.ProcessDrive(38615)] = 35;
            parentTimer[ConfigConverter.ProcessDrive(29489)] = 35;
            parentTimer[ConfigConverter.ProcessDrive(38622)] = 36;
            parentTimer[ConfigConverter.ProcessDrive(29492)] = 36;
            parentTimer[ConfigConverter.ProcessDrive(38629)] = 37;
            parentTimer[ConfigConverter.ProcessDrive(29495)] = 37;
            parentTimer[ConfigConverter.ProcessDrive(38636)] = 38;
            parentTimer[ConfigConverter.ProcessDrive(29498)] = 38;
            parentTimer[ConfigConverter.ProcessDrive(38643)] = 39;
            parentTimer[ConfigConverter.ProcessDrive(29501)] = 39;
            parentTimer[ConfigConverter.ProcessDrive(38650)] = 40;
            parentTimer[ConfigConverter.ProcessDrive(29504)] = 40;
            parentTimer[ConfigConverter.ProcessDrive(38657)] = 41;
            parentTimer[ConfigConverter.ProcessDrive(29507)] = 41;
            parentTimer[ConfigConverter.ProcessDrive(38664)] = 42;
            parentTimer[ConfigConverter.ProcessDrive(29510)] = 42;
            parentTimer[ConfigConverter.ProcessDrive(38671)] = 43;
            parentTimer[ConfigConverter.ProcessDrive(29513)] = 43;
            parentTimer[ConfigConverter.ProcessDrive(38678)] = 44;
            parentTimer[ConfigConverter.ProcessDrive(29516)] = 44;
            parentTimer[ConfigConverter.ProcessDrive(38685)] = 45;
            parentTimer[ConfigConverter.ProcessDrive(29519)] = 45;
            parentTimer[ConfigConverter.ProcessDrive(38692)] = 46;
            parentTimer[ConfigConverter.ProcessDrive(29522)] = 46;
            parentTimer[ConfigConverter.ProcessDrive(38699)] = 47;
            parentTimer[ConfigConverter.ProcessDrive(29525)] = 47;
            parentTimer[ConfigConverter.ProcessDrive(38706)] = 48;
            parentTimer[ConfigConverter.ProcessDrive(29528)] = 48;
            parentTimer[ConfigConverter.ProcessDrive(38713)] = 49;
            parentTimer[ConfigConverter.ProcessDrive(29531)] = 49;
            parentTimer[ConfigConverter.ProcessDrive(38720)] = 50;
            parentTimer[ConfigConverter.ProcessDrive(29534)] = 50;
            parentTimer[ConfigConverter.ProcessDrive(38727)] = 51;
            parentTimer[ConfigConverter.ProcessDrive(29537)] = 51;
            parentTimer[ConfigConverter.ProcessDrive(38734)] = 52;
            parentTimer[ConfigConverter.ProcessDrive(29540)] = 52;
            parentTimer[ConfigConverter.ProcessDrive(38741)] = 53;
            parentTimer[ConfigConverter.ProcessDrive(29543)] = 53;
            parentTimer[ConfigConverter.ProcessDrive(38748)] = 54;
            parentTimer[ConfigConverter.ProcessDrive(29546)] = 54;
            parentTimer[ConfigConverter.ProcessDrive(38755)] = 55;
            parentTimer[ConfigConverter.ProcessDrive(29549)] = 55;
            parentTimer[ConfigConverter.ProcessDrive(38762)] = 56;
            // The second-key arguments in this stretch mostly rise by 3 from 29483. A few values,
            // such as 28992 here and 29001, 29010, 28998, 28995, 29004 and 29007 further on, fall
            // outside that run. They are ordinary keys: the dictionary only cares whether a string
            // has been seen before, not where its argument sits in the sequence.
            parentTimer[ConfigConverter.ProcessDrive(28992)] = 56;
            parentTimer[ConfigConverter.ProcessDrive(38769)] = 57;
            parentTimer[ConfigConverter.ProcessDrive(29552)] = 57;
            parentTimer[ConfigConverter.ProcessDrive(38776)] = 58;
            parentTimer[ConfigConverter.ProcessDrive(29555)] = 58;
            parentTimer[ConfigConverter.ProcessDrive(38783)] = 59;
            parentTimer[ConfigConverter.ProcessDrive(29558)] = 59;
            parentTimer[ConfigConverter.ProcessDrive(38790)] = 60;
            parentTimer[ConfigConverter.ProcessDrive(29581)] = 60;
            parentTimer[ConfigConverter.ProcessDrive(38797)] = 61;
            parentTimer[ConfigConverter.ProcessDrive(29600)] = 61;
            parentTimer[ConfigConverter.ProcessDrive(38804)] = 62;
            parentTimer[ConfigConverter.ProcessDrive(29625)] = 62;
            parentTimer[ConfigConverter.ProcessDrive(38811)] = 63;
            parentTimer[ConfigConverter.ProcessDrive(29648)] = 63;
            parentTimer[ConfigConverter.ProcessDrive(38818)] = 64;
            parentTimer[ConfigConverter.ProcessDrive(30354)] = 64;
            parentTimer[ConfigConverter.ProcessDrive(38825)] = 65;
            parentTimer[ConfigConverter.ProcessDrive(29688)] = 65;
            parentTimer[ConfigConverter.ProcessDrive(38832)] = 66;
            parentTimer[ConfigConverter.ProcessDrive(29691)] = 66;
            parentTimer[ConfigConverter.ProcessDrive(38839)] = 67;
            parentTimer[ConfigConverter.ProcessDrive(29001)] = 67;
            parentTimer[ConfigConverter.ProcessDrive(38846)] = 68;
            parentTimer[ConfigConverter.ProcessDrive(29694)] = 68;
            parentTimer[ConfigConverter.ProcessDrive(38853)] = 69;
            parentTimer[ConfigConverter.ProcessDrive(29697)] = 69;
            parentTimer[ConfigConverter.ProcessDrive(38860)] = 70;
            parentTimer[ConfigConverter.ProcessDrive(29700)] = 70;
            parentTimer[ConfigConverter.ProcessDrive(38867)] = 71;
            parentTimer[ConfigConverter.ProcessDrive(29703)] = 71;
            parentTimer[ConfigConverter.ProcessDrive(38874)] = 72;
            parentTimer[ConfigConverter.ProcessDrive(29010)] = 72;
            parentTimer[ConfigConverter.ProcessDrive(38881)] = 73;
            parentTimer[ConfigConverter.ProcessDrive(29706)] = 73;
            parentTimer[ConfigConverter.ProcessDrive(38888)] = 74;
            parentTimer[ConfigConverter.ProcessDrive(29709)] = 74;
            parentTimer[ConfigConverter.ProcessDrive(38895)] = 75;
            parentTimer[ConfigConverter.ProcessDrive(29712)] = 75;
            parentTimer[ConfigConverter.ProcessDrive(38902)] = 76;
            parentTimer[ConfigConverter.ProcessDrive(28998)] = 76;
            parentTimer[ConfigConverter.ProcessDrive(38909)] = 77;
            parentTimer[ConfigConverter.ProcessDrive(28995)] = 77;
            parentTimer[ConfigConverter.ProcessDrive(38916)] = 78;
            parentTimer[ConfigConverter.ProcessDrive(29715)] = 78;
            parentTimer[ConfigConverter.ProcessDrive(38923)] = 79;
            parentTimer[ConfigConverter.ProcessDrive(29718)] = 79;
            parentTimer[ConfigConverter.ProcessDrive(38930)] = 80;
            parentTimer[ConfigConverter.ProcessDrive(29721)] = 80;
            parentTimer[ConfigConverter.ProcessDrive(38939)] = 81;
            parentTimer[ConfigConverter.ProcessDrive(29724)] = 81;
            parentTimer[ConfigConverter.ProcessDrive(38946)] = 82;
            parentTimer[ConfigConverter.ProcessDrive(29727)] = 82;
            parentTimer[ConfigConverter.ProcessDrive(38955)] = 83;
            parentTimer[ConfigConverter.ProcessDrive(29730)] = 83;
            parentTimer[ConfigConverter.ProcessDrive(38962)] = 84;
            parentTimer[ConfigConverter.ProcessDrive(29733)] = 84;
            parentTimer[ConfigConverter.ProcessDrive(38969)] = 85;
            parentTimer[ConfigConverter.ProcessDrive(29736)] = 85;
            parentTimer[ConfigConverter.ProcessDrive(38976)] = 86;
            parentTimer[ConfigConverter.ProcessDrive(29004)] = 86;
            parentTimer[ConfigConverter.ProcessDrive(38983)] = 87;
            parentTimer[ConfigConverter.ProcessDrive(29739)] = 87;
            parentTimer[ConfigConverter.ProcessDrive(38990)] = 88;
            parentTimer[ConfigConverter.ProcessDrive(29742)] = 88;
            parentTimer[ConfigConverter.ProcessDrive(38997)] = 89;
            parentTimer[ConfigConverter.ProcessDrive(29007)] = 89;
            parentTimer[ConfigConverter.ProcessDrive(39004)] = 90;
            parentTimer[ConfigConverter.ProcessDrive(29745)] = 90;
            parentTimer[ConfigConverter.ProcessDrive(39011)] = 91;
            parentTimer[ConfigConverter.ProcessDrive(29748)] = 91;
            parentTimer[ConfigConverter.ProcessDrive(39018)] = 92;
            parentTimer[ConfigConverter.ProcessDrive(29767)] = 92;
            parentTimer[ConfigConverter.ProcessDrive(39025)] = 93;
            parentTimer[ConfigConverter.ProcessDrive(29774)] = 93;
            parentTimer[ConfigConverter.ProcessDrive(39032)] = 94;
            parentTimer[ConfigConverter.ProcessDrive(29795)] = 94;
            // Value 95 gets a single key, built from 30166. The same argument is passed again for
            // 97, 109, 111, 112, 117 and 125. Under a ProcessDrive that returns equal strings for
            // equal arguments, this entry is overwritten each time, and the value this line writes
            // survives only until the assignment for 97.
            parentTimer[ConfigConverter.ProcessDrive(30166)] = 95;
            // The argument 36140 lies well above the other second-key arguments, but the
            // dictionary treats it like any other key: its string and the one from 39041 both map
            // to 96.
            parentTimer[ConfigConverter.ProcessDrive(39041)] = 96;
            parentTimer[ConfigConverter.ProcessDrive(36140)] = 96;
            parentTimer[ConfigConverter.ProcessDrive(39048)] = 97;
            // Here 30166 is passed for 97, so under a repeatable ProcessDrive the key set for 95
            // two lines earlier now holds 97. Value 97 also keeps its own key from 39048 on the
            // line just above.
            parentTimer[ConfigConverter.ProcessDrive(30166)] = 97;
            parentTimer[ConfigConverter.ProcessDrive(39055)] = 98;
            parentTimer[ConfigConverter.ProcessDrive(30179)] = 98;
            parentTimer[ConfigConverter.ProcessDrive(39062)] = 99;
            parentTimer[ConfigConverter.ProcessDrive(29887)] = 99;
            parentTimer[ConfigConverter.ProcessDrive(39069)] = 100;
            parentTimer[ConfigConverter.ProcessDrive(30208)] = 100;
            parentTimer[ConfigConverter.ProcessDrive(39076)] = 101;
            parentTimer[ConfigConverter.ProcessDrive(30289)] = 101;
            parentTimer[ConfigConverter.ProcessDrive(39083)] = 102;
            parentTimer[ConfigConverter.ProcessDrive(30086)] = 102;
            parentTimer[ConfigConverter.ProcessDrive(39092)] = 103;
            parentTimer[ConfigConverter.ProcessDrive(30099)] = 103;
            parentTimer[ConfigConverter.ProcessDrive(39099)] = 104;
            parentTimer[ConfigConverter.ProcessDrive(30376)] = 104;
            parentTimer[ConfigConverter.ProcessDrive(39108)] = 105;
            parentTimer[ConfigConverter.ProcessDrive(30306)] = 105;
            parentTimer[ConfigConverter.ProcessDrive(39115)] = 106;
            parentTimer[ConfigConverter.ProcessDrive(31400)] = 106;
            parentTimer[ConfigConverter.ProcessDrive(39122)] = 107;
            parentTimer[ConfigConverter.ProcessDrive(30007)] = 107;
            parentTimer[ConfigConverter.ProcessDrive(39129)] = 108;
            parentTimer[ConfigConverter.ProcessDrive(30608)] = 108;
            parentTimer[ConfigConverter.ProcessDrive(39136)] = 109;
            // This is the third time 30166 appears. The key it yields moves to 109 while 39136
            // above also gives 109, so at this point two strings share 109, as the paired pattern
            // expects.
            parentTimer[ConfigConverter.ProcessDrive(30166)] = 109;
            // From 110 through 127 each integer is written once, with no partner from the
            // 38xxx/39xxx run. The first-key arguments resume at 39143, for 129.
            parentTimer[ConfigConverter.ProcessDrive(31513)] = 110;
            // 111 and 112 both come from 30166 on consecutive lines. With a repeatable
            // ProcessDrive, the assignment for 112 replaces the one for 111 at once, leaving 111
            // with no key.
            parentTimer[ConfigConverter.ProcessDrive(30166)] = 111;
            parentTimer[ConfigConverter.ProcessDrive(30166)] = 112;
            // Each single-key line from here to 127 uses a different argument, apart from 30166
            // for 117 and 125. The other values in this run (113 to 116, 118 to 124, 126, 127)
            // each keep exactly the one string given here.
            parentTimer[ConfigConverter.ProcessDrive(29669)] = 113;
            parentTimer[ConfigConverter.ProcessDrive(29171)] = 114;
            parentTimer[ConfigConverter.ProcessDrive(29955)] = 115;
            parentTimer[ConfigConverter.ProcessDrive(30233)] = 116;
            // This is the sixth use of 30166. Under a repeatable ProcessDrive the key now holds
            // 117, replacing the 112 written a few lines earlier.
            parentTimer[ConfigConverter.ProcessDrive(30166)] = 117;
            parentTimer[ConfigConverter.ProcessDrive(30073)] = 118;
            parentTimer[ConfigConverter.ProcessDrive(30541)] = 119;
            parentTimer[ConfigConverter.ProcessDrive(30397)] = 120;
            parentTimer[ConfigConverter.ProcessDrive(30761)] = 121;
            parentTimer[ConfigConverter.ProcessDrive(31865)] = 122;
            parentTimer[ConfigConverter.ProcessDrive(30034)] = 123;
            parentTimer[ConfigConverter.ProcessDrive(30686)] = 124;
            // This is the last use of 30166, so under a repeatable ProcessDrive its key holds 125
            // when the method returns. Traced through every use, 95, 111, 112 and 117 end with no
            // key. 97 and 109 remain reachable only through the keys built from 39048 and 39136.
            // Reordering any of these lines changes which value that key keeps.
            parentTimer[ConfigConverter.ProcessDrive(30166)] = 125;
            parentTimer[ConfigConverter.ProcessDrive(31978)] = 126;
            parentTimer[ConfigConverter.ProcessDrive(31494)] = 127;
            // No line assigns 128, so the stored values run from 0 to 127 and resume at 129. Code
            // that treats these integers as a gap-free range must allow for the missing 128.
            parentTimer[ConfigConverter.ProcessDrive(39143)] = 129;
            // Counting every assignment, the method makes 422 writes. If ProcessDrive is
            // repeatable, the seven uses of 30166 and the two uses of 29269 collapse into one key
            // each, so the finished table holds at most 415 entries. Any other arguments that
            // happen to map to the same string would lower the count further.
            parentTimer[ConfigConverter.ProcessDrive(29816)] = 129;
            parentTimer[ConfigConverter.ProcessDrive(39152)] = 130;
            parentTimer[ConfigConverter.ProcessDrive(29837)] = 130;
            parentTimer[ConfigConverter.ProcessDrive(39161)] = 131;
            parentTimer[ConfigConverter.ProcessDrive(29846)] = 131;
            parentTimer[ConfigConverter.ProcessDrive(39170)] = 132;
            parentTimer[ConfigConverter.ProcessDrive(29915)] = 132;
            parentTimer[ConfigConverter.ProcessDrive(39179)] = 133;
            parentTimer[ConfigConverter.ProcessDrive(29880)] = 133;
            parentTimer[ConfigConverter.ProcessDrive(39188)] = 134;
            parentTimer[ConfigConverter.ProcessDrive(30866)] = 134;
            parentTimer[ConfigConverter.ProcessDrive(39197)] = 135;
            parentTimer[ConfigConverter.ProcessDrive(29900)] = 135;
            parentTimer[ConfigConverter.ProcessDrive(39206)] = 136;
            parentTimer[ConfigConverter.ProcessDrive(30451)] = 136;
            parentTimer[ConfigConverter.ProcessDrive(39215)] = 137;
            parentTimer[ConfigConverter.ProcessDrive(31042)] = 137;
            parentTimer[ConfigConverter.ProcessDrive(39224)] = 138;
            parentTimer[ConfigConverter.ProcessDrive(30559)] = 138;
            parentTimer[ConfigConverter.ProcessDrive(39233)] = 139;
            parentTimer[ConfigConverter.ProcessDrive(29980)] = 139;
            parentTimer[ConfigConverter.ProcessDrive(39242)] = 140;
            parentTimer[ConfigConverter.ProcessDrive(30735)] = 140;
            parentTimer[ConfigConverter.ProcessDrive(39251)] = 141;
            // This is the second use of 29269. If ProcessDrive returns the same string as it did
            // for 13, that key is moved from 13 to 141 here, and it shares 141 with the key built
            // from 39251 on the previous line.
            parentTimer[ConfigConverter.ProcessDrive(29269)] = 141;
            parentTimer[ConfigConverter.ProcessDrive(39260)] = 142;
            parentTimer[ConfigConverter.ProcessDrive(30959)] = 142;
            parentTimer[ConfigConverter.ProcessDrive(39269)] = 143;
            parentTimer[ConfigConverter.ProcessDrive(30408)] = 143;
            parentTimer[ConfigConverter.ProcessDrive(39278)] = 144;
            parentTimer[ConfigConverter.ProcessDrive(30885)] = 144;
            parentTimer[ConfigConverter.ProcessDrive(39287)] = 145;
            parentTimer[ConfigConverter.ProcessDrive(30802)] = 145;
            parentTimer[ConfigConverter.ProcessDrive(39296)] = 146;
            parentTimer[ConfigConverter.ProcessDrive(30936)] = 146;
            parentTimer[ConfigConverter.ProcessDrive(39305)] = 147;
            parentTimer[ConfigConverter.ProcessDrive(31015)] = 147;
            parentTimer[ConfigConverter.ProcessDrive(39314)] = 148;
            parentTimer[ConfigConverter.ProcessDrive(30365)] = 148;
            parentTimer[ConfigConverter.ProcessDrive(39323)] = 149;
            parentTimer[ConfigConverter.ProcessDrive(30756)] = 149;
            parentTimer[ConfigConverter.ProcessDrive(39332)] = 150;
            parentTimer[ConfigConverter.ProcessDrive(30147)] = 150;
            parentTimer[ConfigConverter.ProcessDrive(39341)] = 151;
            parentTimer[ConfigConverter.ProcessDrive(30118)] = 151;
            parentTimer[ConfigConverter.ProcessDrive(39350)] = 152;
            parentTimer[ConfigConverter.ProcessDrive(30477)] = 152;
            parentTimer[ConfigConverter.ProcessDrive(39359)] = 153;
            parentTimer[ConfigConverter.ProcessDrive(30712)] = 153;
            parentTimer[ConfigConverter.ProcessDrive(39368)] = 154;
            parentTimer[ConfigConverter.ProcessDrive(30613)] = 154;
            parentTimer[ConfigConverter.ProcessDrive(39377)] = 155;
            parentTimer[ConfigConverter.ProcessDrive(30260)] = 155;
            parentTimer[ConfigConverter.ProcessDrive(39386)] = 156;
            parentTimer[ConfigConverter.ProcessDrive(30832)] = 156;
            parentTimer[ConfigConverter.ProcessDrive(39395)] = 157;
            parentTimer[ConfigConverter.ProcessDrive(30787)] = 157;
            parentTimer[ConfigConverter.ProcessDrive(39404)] = 158;
            parentTimer[ConfigConverter.ProcessDrive(30909)] = 158;
            parentTimer[ConfigConverter.ProcessDrive(39413)] = 159;
            parentTimer[ConfigConverter.ProcessDrive(30329)] = 159;
            parentTimer[ConfigConverter.ProcessDrive(39422)] = 160;
            parentTimer[ConfigConverter.ProcessDrive(31116)] = 160;
            // The first-key argument jumps from 39422 to 39440, a step of 18 where neighbouring
            // pairs use 9. The pair still maps both of its strings to 161, and no integer is
            // skipped here.
            parentTimer[ConfigConverter.ProcessDrive(39440)] = 161;
            parentTimer[ConfigConverter.ProcessDrive(31074)] = 161;
            parentTimer[ConfigConverter.ProcessDrive(39449)] = 162;
            parentTimer[ConfigConverter.ProcessDrive(31140)] = 162;
            parentTimer[ConfigConverter.ProcessDrive(39458)] = 163;
            parentTimer[ConfigConverter.ProcessDrive(31097)] = 163;
            parentTimer[ConfigConverter.ProcessDrive(39467)] = 164;
            parentTimer[ConfigConverter.ProcessDrive(31129)] = 164;
            parentTimer[ConfigConverter.ProcessDrive(39476)] = 165;
            parentTimer[ConfigConverter.ProcessDrive(30554)] = 165;
            parentTimer[ConfigConverter.ProcessDrive(39485)] = 166;
            parentTimer[ConfigConverter.ProcessDrive(31153)] = 166;
            parentTimer[ConfigConverter.ProcessDrive(39494)] = 167;
            parentTimer[ConfigConverter.ProcessDrive(31225)] = 167;
            parentTimer[ConfigConverter.ProcessDrive(39503)] = 168;
            parentTimer[ConfigConverter.ProcessDrive(31170)] = 168;
            parentTimer[ConfigConverter.ProcessDrive(39512)] = 169;
            parentTimer[ConfigConverter.ProcessDrive(31183)] = 169;
            parentTimer[ConfigConverter.ProcessDrive(39521)] = 170;
            parentTimer[ConfigConverter.ProcessDrive(31206)] = 170;
            parentTimer[ConfigConverter.ProcessDrive(39530)] = 171;
            parentTimer[ConfigConverter.ProcessDrive(31293)] = 171;
            parentTimer[ConfigConverter.ProcessDrive(39539)] = 172;
            parentTimer[ConfigConverter.ProcessDrive(31238)] = 172;
            parentTimer[ConfigConverter.ProcessDrive(39548)] = 173;
            parentTimer[ConfigConverter.ProcessDrive(31251)] = 173;
            parentTimer[ConfigConverter.ProcessDrive(39557)] = 174;
            parentTimer[ConfigConverter.ProcessDrive(31274)] = 174;
            parentTimer[ConfigConverter.ProcessDrive(39566)] = 175;
            parentTimer[ConfigConverter.ProcessDrive(30780)] = 175;
            parentTimer[ConfigConverter.ProcessDrive(39575)] = 176;
            parentTimer[ConfigConverter.ProcessDrive(31306)] = 176;
            parentTimer[ConfigConverter.ProcessDrive(39584)] = 177;
            parentTimer[ConfigConverter.ProcessDrive(31374)] = 177;
            parentTimer[ConfigConverter.ProcessDrive(39593)] = 178;
            parentTimer[ConfigConverter.ProcessDrive(31319)] = 178;
            parentTimer[ConfigConverter.ProcessDrive(39602)] = 179;
            parentTimer[ConfigConverter.ProcessDrive(31332)] = 179;
            parentTimer[ConfigConverter.ProcessDrive(39611)] = 180;
            parentTimer[ConfigConverter.ProcessDrive(31387)] = 180;
            parentTimer[ConfigConverter.ProcessDrive(39620)] = 181;
            parentTimer[ConfigConverter.ProcessDrive(31355)] = 181;
            parentTimer[ConfigConverter.ProcessDrive(39629)] = 182;
            parentTimer[ConfigConverter.ProcessDrive(30998)] = 182;
            parentTimer[ConfigConverter.ProcessDrive(39638)] = 183;
            parentTimer[ConfigConverter.ProcessDrive(30595)] = 183;
            parentTimer[ConfigConverter.ProcessDrive(39647)] = 184;
            parentTimer[ConfigConverter.ProcessDrive(31468)] = 184;
            parentTimer[ConfigConverter.ProcessDrive(39656)] = 185;
            parentTimer[ConfigConverter.ProcessDrive(31413)] = 185;
            parentTimer[ConfigConverter.ProcessDrive(39665)] = 186;
            parentTimer[ConfigConverter.ProcessDrive(31426)] = 186;
            parentTimer[ConfigConverter.ProcessDrive(39674)] = 187;
            parentTimer[ConfigConverter.ProcessDrive(31449)] = 187;
            parentTimer[ConfigConverter.ProcessDrive(39683)] = 188;
            parentTimer[ConfigConverter.ProcessDrive(31481)] = 188;
            parentTimer[ConfigConverter.ProcessDrive(39692)] = 189;
            parentTimer[ConfigConverter.ProcessDrive(30821)] = 189;
            parentTimer[ConfigConverter.ProcessDrive(39701)] = 190;
            parentTimer[ConfigConverter.ProcessDrive(30691)] = 190;
            parentTimer[ConfigConverter.ProcessDrive(39710)] = 191;
            parentTimer[ConfigConverter.ProcessDrive(31581)] = 191;
            parentTimer[ConfigConverter.ProcessDrive(39719)] = 192;
            parentTimer[ConfigConverter.ProcessDrive(31526)] = 192;
            parentTimer[ConfigConverter.ProcessDrive(39728)] = 193;
            parentTimer[ConfigConverter.ProcessDrive(31539)] = 193;
            parentTimer[ConfigConverter.ProcessDrive(39737)] = 194;
            parentTimer[ConfigConverter.ProcessDrive(31605)] = 194;
            parentTimer[ConfigConverter.ProcessDrive(39746)] = 195;
            parentTimer[ConfigConverter.ProcessDrive(31562)] = 195;
            parentTimer[ConfigConverter.ProcessDrive(39755)] = 196;
            parentTimer[ConfigConverter.ProcessDrive(31594)] = 196;
            parentTimer[ConfigConverter.ProcessDrive(39764)] = 197;
            parentTimer[ConfigConverter.ProcessDrive(30638)] = 197;
            parentTimer[ConfigConverter.ProcessDrive(39773)] = 198;
            parentTimer[ConfigConverter.ProcessDrive(31618)] = 198;
            parentTimer[ConfigConverter.ProcessDrive(39782)] = 199;
            parentTimer[ConfigConverter.ProcessDrive(31690)] = 199;
            parentTimer[ConfigConverter.ProcessDrive(39791)] = 200;
            parentTimer[ConfigConverter.ProcessDrive(31635)] = 200;
            parentTimer[ConfigConverter.ProcessDrive(39800)] = 201;
            parentTimer[ConfigConverter.ProcessDrive(31648)] = 201;
            parentTimer[ConfigConverter.ProcessDrive(39809)] = 202;
            parentTimer[ConfigConverter.ProcessDrive(31671)] = 202;
            parentTimer[ConfigConverter.ProcessDrive(39818)] = 203;
            parentTimer[ConfigConverter.ProcessDrive(31758)] = 203;
            parentTimer[ConfigConverter.ProcessDrive(39827)] = 204;
            parentTimer[ConfigConverter.ProcessDrive(31703)] = 204;
            parentTimer[ConfigConverter.ProcessDrive(39836)] = 205;
            parentTimer[ConfigConverter.ProcessDrive(31716)] = 205;
            parentTimer[ConfigConverter.ProcessDrive(39845)] = 206;
            parentTimer[ConfigConverter.ProcessDrive(31739)] = 206;
            // Value 207 gets a single key, built from 30991, with no partner from the 39xxx run.
            // Pairing resumes on the next line, with 39854 for 208.
            parentTimer[ConfigConverter.ProcessDrive(30991)] = 207;
            // From here to the end, each pair again writes two keys for one value in ascending
            // order, so a lookup with the key from 39854 or the one from 31771 returns 208.
            parentTimer[ConfigConverter.ProcessDrive(39854)] = 208;
            parentTimer[ConfigConverter.ProcessDrive(31771)] = 208;
            parentTimer[ConfigConverter.ProcessDrive(39863)] = 209;
            parentTimer[ConfigConverter.ProcessDrive(31839)] = 209;
            parentTimer[ConfigConverter.ProcessDrive(39872)] = 210;
            parentTimer[ConfigConverter.ProcessDrive(31784)] = 210;
            parentTimer[ConfigConverter.ProcessDrive(39881)] = 211;
            parentTimer[ConfigConverter.ProcessDrive(31797)] = 211;
            parentTimer[ConfigConverter.ProcessDrive(39890)] = 212;
            parentTimer[ConfigConverter.ProcessDrive(31852)] = 212;
            parentTimer[ConfigConverter.ProcessDrive(39899)] = 213;
            parentTimer[ConfigConverter.ProcessDrive(31820)] = 213;
            parentTimer[ConfigConverter.ProcessDrive(39908)] = 214;
            parentTimer[ConfigConverter.ProcessDrive(30853)] = 214;
            parentTimer[ConfigConverter.ProcessDrive(39917)] = 215;
            parentTimer[ConfigConverter.ProcessDrive(30673)] = 215;
            parentTimer[ConfigConverter.ProcessDrive(39926)] = 216;
            parentTimer[ConfigConverter.ProcessDrive(31933)] = 216;
            parentTimer[ConfigConverter.ProcessDrive(39935)] = 217;
            parentTimer[ConfigConverter.ProcessDrive(31878)] = 217;
            parentTimer[ConfigConverter.ProcessDrive(39944)] = 218;
            parentTimer[ConfigConverter.ProcessDrive(31891)] = 218;
            parentTimer[ConfigConverter.ProcessDrive(39953)] = 219;
            parentTimer[ConfigConverter.ProcessDrive(31914)] = 219;
            parentTimer[ConfigConverter.ProcessDrive(39962)] = 220;
            parentTimer[ConfigConverter.ProcessDrive(31946)] = 220;
            parentTimer[ConfigConverter.ProcessDrive(39971)] = 221;
            parentTimer[ConfigConverter.ProcessDrive(30898)] = 221;
            // The final assignment gives 222, the largest value stored, a single key. After this
            // line the method returns and parentTimer is complete. No code in this method touches
            // the field again until the next call replaces it with a fresh dictionary.
            parentTimer[ConfigConverter.ProcessDrive(31959)] = 222;
        }
    }
}
