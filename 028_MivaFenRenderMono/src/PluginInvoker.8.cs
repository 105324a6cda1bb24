/*
 * Builds a static lookup table that turns strings into small integer codes. TestWindow replaces
 * containerSet with a new Dictionary<string, int> and fills it one entry at a time. Each key is
 * the string that PathEditor.TestAddin returns for a fixed integer argument. Most codes from 0 to
 * 222 are assigned from two different arguments, some from only one, and no line assigns 128. The
 * table is complete only once the method returns, so any lookup in containerSet that needs these
 * entries depends on TestWindow having run first.
 */
namespace MivaFen.Render.Mono
{
    internal partial class PluginInvoker : DirectoryOptions
    {
        /// <summary>
        /// Takes no input and returns nothing. Its only effect is to swap a freshly filled table
        /// into the shared static containerSet field. Calling it again builds another new
        /// dictionary and drops the old reference. Entries added to the previous table by other
        /// code between calls are therefore not carried over.
        /// </summary>
        private static void TestWindow()
        {
            // A new instance is created instead of clearing the old one, so the field never holds
            // a half-cleared table. It does hold a partly filled one until the last line below
            // runs. With no comparer passed, keys are compared by the default string equality,
            // which is ordinal and case-sensitive. Two strings that differ only in letter case
            // become separate entries.
            containerSet = new System.Collections.Generic.Dictionary<string, int>();

            // Every line from here uses the indexer setter rather than Add. A key that is already
            // present has its value silently replaced instead of raising an exception. For any
            // repeated key, the value on its last line in this method is the one that stays. A
            // null string from TestAddin would make the setter throw ArgumentNullException,
            // leaving the table filled only up to that point.
            containerSet[PathEditor.TestAddin(29062)] = 0;
            // From here on, entries come mostly in pairs: two consecutive lines with different
            // TestAddin arguments store the same code. For example, the strings from 38385 and
            // 29073 both map to 1. Whichever of the two is looked up, the caller gets the same
            // integer back.
            containerSet[PathEditor.TestAddin(38385)] = 1;
            containerSet[PathEditor.TestAddin(29073)] = 1;
            containerSet[PathEditor.TestAddin(38390)] = 2;
            containerSet[PathEditor.TestAddin(29086)] = 2;
            containerSet[PathEditor.TestAddin(38395)] = 3;
            containerSet[PathEditor.TestAddin(29103)] = 3;
            containerSet[PathEditor.TestAddin(38404)] = 4;
            containerSet[PathEditor.TestAddin(29124)] = 4;
            containerSet[PathEditor.TestAddin(38409)] = 5;
            containerSet[PathEditor.TestAddin(29137)] = 5;
            containerSet[PathEditor.TestAddin(38414)] = 6;
            containerSet[PathEditor.TestAddin(29152)] = 6;
            containerSet[PathEditor.TestAddin(38419)] = 7;
            containerSet[PathEditor.TestAddin(29932)] = 7;
            containerSet[PathEditor.TestAddin(38428)] = 8;
            containerSet[PathEditor.TestAddin(29192)] = 8;
            containerSet[PathEditor.TestAddin(38437)] = 9;
            containerSet[PathEditor.TestAddin(29211)] = 9;
            containerSet[PathEditor.TestAddin(38446)] = 10;
            containerSet[PathEditor.TestAddin(29232)] = 10;
            containerSet[PathEditor.TestAddin(38453)] = 11;
            containerSet[PathEditor.TestAddin(29249)] = 11;
            containerSet[PathEditor.TestAddin(38460)] = 12;
            containerSet[PathEditor.TestAddin(29258)] = 12;
            containerSet[PathEditor.TestAddin(38467)] = 13;
            // The argument 29269 is used here with code 13 and again further down with code 141.
            // If TestAddin gives equal strings for equal arguments, the later line replaces this
            // value, following the last-write rule of the indexer setter.
            containerSet[PathEditor.TestAddin(29269)] = 13;
            containerSet[PathEditor.TestAddin(38474)] = 14;
            containerSet[PathEditor.TestAddin(29282)] = 14;
            containerSet[PathEditor.TestAddin(38481)] = 15;
            containerSet[PathEditor.TestAddin(29295)] = 15;
            containerSet[PathEditor.TestAddin(38488)] = 16;
            containerSet[PathEditor.TestAddin(29306)] = 16;
            containerSet[PathEditor.TestAddin(38497)] = 17;
            containerSet[PathEditor.TestAddin(29315)] = 17;
            containerSet[PathEditor.TestAddin(38504)] = 18;
            containerSet[PathEditor.TestAddin(29322)] = 18;
            containerSet[PathEditor.TestAddin(38511)] = 19;
            containerSet[PathEditor.TestAddin(29329)] = 19;
            containerSet[PathEditor.TestAddin(38518)] = 20;
            containerSet[PathEditor.TestAddin(29340)] = 20;
            containerSet[PathEditor.TestAddin(38525)] = 21;
            containerSet[PathEditor.TestAddin(29349)] = 21;
            containerSet[PathEditor.TestAddin(38532)] = 22;
            containerSet[PathEditor.TestAddin(29358)] = 22;
            containerSet[PathEditor.TestAddin(38539)] = 23;
            containerSet[PathEditor.TestAddin(29365)] = 23;
            containerSet[PathEditor.TestAddin(38546)] = 24;
            containerSet[PathEditor.TestAddin(29376)] = 24;
            containerSet[PathEditor.TestAddin(38553)] = 25;
            containerSet[PathEditor.TestAddin(29387)] = 25;
            containerSet[PathEditor.TestAddin(38560)] = 26;
            containerSet[PathEditor.TestAddin(29396)] = 26;
            containerSet[PathEditor.TestAddin(38567)] = 27;
            containerSet[PathEditor.TestAddin(29407)] = 27;
            containerSet[PathEditor.TestAddin(38574)] = 28;
            containerSet[PathEditor.TestAddin(29426)] = 28;
            containerSet[PathEditor.TestAddin(38581)] = 29;
            containerSet[PathEditor.TestAddin(29435)] = 29;
            containerSet[PathEditor.TestAddin(38586)] = 30;
            containerSet[PathEditor.TestAddin(29446)] = 30;
            containerSet[PathEditor.TestAddin(38591)] = 31;
            containerSet[PathEditor.TestAddin(29461)] = 31;
            containerSet[PathEditor.TestAddin(38596)] = 32;
            containerSet[PathEditor.TestAddin(29478)] = 32;
            containerSet[PathEditor.TestAddin(38601)] = 33;
            containerSet[PathEditor.TestAddin(29483)] = 33;
            // In this run the second argument of each pair rises by 3 per code, from 29483 for
            // code 33 onward. The first argument keeps its own steadily rising sequence. Codes
            // stay in step with line order, one new code for every two lines.
            containerSet[PathEditor.TestAddin(38608)] = 34;
            containerSet[PathEditor.TestAddin(29486)] = 34;
            containerSet[PathEditor.TestAddin(38615)] = 35;
            containerSet[PathEditor.TestAddin(29489)] = 35;
            containerSet[PathEditor.TestAddin(38622)] = 36;
            containerSet[PathEditor.TestAddin(29492)] = 36;
            containerSet[PathEditor.TestAddin(38629)] = 37;
            containerSet[PathEditor.TestAddin(29495)] = 37;
            containerSet[PathEditor.TestAddin(38636)] = 38;
            containerSet[PathEditor.TestAddin(29498)] = 38;
            containerSet[PathEditor.TestAddin(38643)] = 39;
            containerSet[PathEditor.TestAddin(29501)] = 39;
            containerSet[PathEditor.TestAddin(38650)] = 40;
            containerSet[PathEditor.TestAddin(29504)] = 40;
            containerSet[PathEditor.TestAddin(38657)] = 41;
            containerSet[PathEditor.TestAddin(29507)] = 41;
            containerSet[PathEditor.TestAddin(38664)] = 42;
            containerSet[PathEditor.TestAddin(29510)] = 42;
            containerSet[PathEditor.TestAddin(38671)] = 43;
            containerSet[PathEditor.TestAddin(29513)] = 43;
            containerSet[PathEditor.TestAddin(38678)] = 44;
            containerSet[PathEditor.TestAddin(29516)] = 44;
            containerSet[PathEditor.TestAddin(38685)] = 45;
            containerSet[PathEditor.TestAddin(29519)] = 45;
            containerSet[PathEditor.TestAddin(38692)] = 46;
            containerSet[PathEditor.TestAddin(29522)] = 46;
            containerSet[PathEditor.TestAddin(38699)] = 47;
            containerSet[PathEditor.TestAddin(29525)] = 47;
            containerSet[PathEditor.TestAddin(38706)] = 48;
            containerSet[PathEditor.TestAddin(29528)] = 48;
            containerSet[PathEditor.TestAddin(38713)] = 49;
            containerSet[PathEditor.TestAddin(29531)] = 49;
            containerSet[PathEditor.TestAddin(38720)] = 50;
            containerSet[PathEditor.TestAddin(29534)] = 50;
            containerSet[PathEditor.TestAddin(38727)] = 51;
            containerSet[PathEditor.TestAddin(29537)] = 51;
            containerSet[PathEditor.TestAddin(38734)] = 52;
            containerSet[PathEditor.TestAddin(29540)] = 52;
            containerSet[PathEditor.TestAddin(38741)] = 53;
            containerSet[PathEditor.TestAddin(29543)] = 53;
            containerSet[PathEditor.TestAddin(38748)] = 54;
            containerSet[PathEditor.TestAddin(29546)] = 54;
            containerSet[PathEditor.TestAddin(38755)] = 55;
            containerSet[PathEditor.TestAddin(29549)] = 55;
            containerSet[PathEditor.TestAddin(38762)] = 56;
            // Codes 56, 67, 72, 76, 77, 86 and 89 get their second argument from the 28992 to
            // 29010 range rather than the run around them. The pairing rule is unchanged: both
            // strings of each pair yield the same code.
            containerSet[PathEditor.TestAddin(28992)] = 56;
            containerSet[PathEditor.TestAddin(38769)] = 57;
            containerSet[PathEditor.TestAddin(29552)] = 57;
            containerSet[PathEditor.TestAddin(38776)] = 58;
            containerSet[PathEditor.TestAddin(29555)] = 58;
            containerSet[PathEditor.TestAddin(38783)] = 59;
            containerSet[PathEditor.TestAddin(29558)] = 59;
            containerSet[PathEditor.TestAddin(38790)] = 60;
            containerSet[PathEditor.TestAddin(29581)] = 60;
            containerSet[PathEditor.TestAddin(38797)] = 61;
            containerSet[PathEditor.TestAddin(29600)] = 61;
            containerSet[PathEditor.TestAddin(38804)] = 62;
            containerSet[PathEditor.TestAddin(29625)] = 62;
            containerSet[PathEditor.TestAddin(38811)] = 63;
            containerSet[PathEditor.TestAddin(29648)] = 63;
            containerSet[PathEditor.TestAddin(38818)] = 64;
            // Code 64 is paired with argument 30354, outside the rising run nearby. Pairs are
            // matched only by sharing a value, not by any order among their arguments.
            containerSet[PathEditor.TestAddin(30354)] = 64;
            containerSet[PathEditor.TestAddin(38825)] = 65;
            containerSet[PathEditor.TestAddin(29688)] = 65;
            containerSet[PathEditor.TestAddin(38832)] = 66;
            containerSet[PathEditor.TestAddin(29691)] = 66;
            containerSet[PathEditor.TestAddin(38839)] = 67;
            containerSet[PathEditor.TestAddin(29001)] = 67;
            containerSet[PathEditor.TestAddin(38846)] = 68;
            containerSet[PathEditor.TestAddin(29694)] = 68;
            containerSet[PathEditor.TestAddin(38853)] = 69;
            containerSet[PathEditor.TestAddin(29697)] = 69;
            containerSet[PathEditor.TestAddin(38860)] = 70;
            containerSet[PathEditor.TestAddin(29700)] = 70;
            containerSet[PathEditor.TestAddin(38867)] = 71;
            containerSet[PathEditor.TestAddin(29703)] = 71;
            containerSet[PathEditor.TestAddin(38874)] = 72;
            containerSet[PathEditor.TestAddin(29010)] = 72;
            containerSet[PathEditor.TestAddin(38881)] = 73;
            containerSet[PathEditor.TestAddin(29706)] = 73;
            containerSet[PathEditor.TestAddin(38888)] = 74;
            containerSet[PathEditor.TestAddin(29709)] = 74;
            containerSet[PathEditor.TestAddin(38895)] = 75;
            containerSet[PathEditor.TestAddin(29712)] = 75;
            containerSet[PathEditor.TestAddin(38902)] = 76;
            containerSet[PathEditor.TestAddin(28998)] = 76;
            containerSet[PathEditor.TestAddin(38909)] = 77;
            containerSet[PathEditor.TestAddin(28995)] = 77;
            containerSet[PathEditor.TestAddin(38916)] = 78;
            containerSet[PathEditor.TestAddin(29715)] = 78;
            containerSet[PathEditor.TestAddin(38923)] = 79;
            containerSet[PathEditor.TestAddin(29718)] = 79;
            containerSet[PathEditor.TestAddin(38930)] = 80;
            containerSet[PathEditor.TestAddin(29721)] = 80;
            containerSet[PathEditor.TestAddin(38939)] = 81;
            containerSet[PathEditor.TestAddin(29724)] = 81;
            containerSet[PathEditor.TestAddin(38946)] = 82;
            containerSet[PathEditor.TestAddin(29727)] = 82;
            containerSet[PathEditor.TestAddin(38955)] = 83;
            containerSet[PathEditor.TestAddin(29730)] = 83;
            containerSet[PathEditor.TestAddin(38962)] = 84;
            containerSet[PathEditor.TestAddin(29733)] = 84;
            containerSet[PathEditor.TestAddin(38969)] = 85;
            containerSet[PathEditor.TestAddin(29736)] = 85;
            containerSet[PathEditor.TestAddin(38976)] = 86;
            containerSet[PathEditor.TestAddin(29004)] = 86;
            containerSet[PathEditor.TestAddin(38983)] = 87;
            containerSet[PathEditor.TestAddin(29739)] = 87;
            containerSet[PathEditor.TestAddin(38990)] = 88;
            containerSet[PathEditor.TestAddin(29742)] = 88;
            containerSet[PathEditor.TestAddin(38997)] = 89;
            containerSet[PathEditor.TestAddin(29007)] = 89;
            containerSet[PathEditor.TestAddin(39004)] = 90;
            containerSet[PathEditor.TestAddin(29745)] = 90;
            containerSet[PathEditor.TestAddin(39011)] = 91;
            containerSet[PathEditor.TestAddin(29748)] = 91;
            containerSet[PathEditor.TestAddin(39018)] = 92;
            containerSet[PathEditor.TestAddin(29767)] = 92;
            containerSet[PathEditor.TestAddin(39025)] = 93;
            containerSet[PathEditor.TestAddin(29774)] = 93;
            containerSet[PathEditor.TestAddin(39032)] = 94;
            containerSet[PathEditor.TestAddin(29795)] = 94;
            // Code 95 has just one key, so only one string yields it. The argument 30166 recurs at
            // several later lines. If each call returns the same string, that key's value is
            // replaced in turn and ends at 125, the code on its last line.
            containerSet[PathEditor.TestAddin(30166)] = 95;
            containerSet[PathEditor.TestAddin(39041)] = 96;
            // Codes 96 to 109 go back to the two-line pattern. The second line of each pair may
            // reuse an argument seen before, as 30166 does for 97 and 109. A repeat like that
            // changes an existing entry rather than adding a new one.
            containerSet[PathEditor.TestAddin(36140)] = 96;
            containerSet[PathEditor.TestAddin(39048)] = 97;
            containerSet[PathEditor.TestAddin(30166)] = 97;
            containerSet[PathEditor.TestAddin(39055)] = 98;
            containerSet[PathEditor.TestAddin(30179)] = 98;
            containerSet[PathEditor.TestAddin(39062)] = 99;
            containerSet[PathEditor.TestAddin(29887)] = 99;
            containerSet[PathEditor.TestAddin(39069)] = 100;
            containerSet[PathEditor.TestAddin(30208)] = 100;
            containerSet[PathEditor.TestAddin(39076)] = 101;
            containerSet[PathEditor.TestAddin(30289)] = 101;
            containerSet[PathEditor.TestAddin(39083)] = 102;
            containerSet[PathEditor.TestAddin(30086)] = 102;
            containerSet[PathEditor.TestAddin(39092)] = 103;
            containerSet[PathEditor.TestAddin(30099)] = 103;
            containerSet[PathEditor.TestAddin(39099)] = 104;
            containerSet[PathEditor.TestAddin(30376)] = 104;
            containerSet[PathEditor.TestAddin(39108)] = 105;
            containerSet[PathEditor.TestAddin(30306)] = 105;
            containerSet[PathEditor.TestAddin(39115)] = 106;
            containerSet[PathEditor.TestAddin(31400)] = 106;
            containerSet[PathEditor.TestAddin(39122)] = 107;
            containerSet[PathEditor.TestAddin(30007)] = 107;
            containerSet[PathEditor.TestAddin(39129)] = 108;
            containerSet[PathEditor.TestAddin(30608)] = 108;
            containerSet[PathEditor.TestAddin(39136)] = 109;
            containerSet[PathEditor.TestAddin(30166)] = 109;
            // From here to code 127, each code is written by a single line with no partner key.
            // The codes are 110 through 127, consecutive and without gaps.
            containerSet[PathEditor.TestAddin(31513)] = 110;
            // The next two lines pass 30166 again, for codes 111 and 112. When the strings are
            // equal, the entry first holds 111 and then 112, and later lines go on to replace it.
            containerSet[PathEditor.TestAddin(30166)] = 111;
            containerSet[PathEditor.TestAddin(30166)] = 112;
            containerSet[PathEditor.TestAddin(29669)] = 113;
            containerSet[PathEditor.TestAddin(29171)] = 114;
            containerSet[PathEditor.TestAddin(29955)] = 115;
            containerSet[PathEditor.TestAddin(30233)] = 116;
            // Code 117 again uses 30166. Under the last-write rule, this code survives only if
            // that string does not come up again at a later line.
            containerSet[PathEditor.TestAddin(30166)] = 117;
            containerSet[PathEditor.TestAddin(30073)] = 118;
            containerSet[PathEditor.TestAddin(30541)] = 119;
            containerSet[PathEditor.TestAddin(30397)] = 120;
            containerSet[PathEditor.TestAddin(30761)] = 121;
            containerSet[PathEditor.TestAddin(31865)] = 122;
            containerSet[PathEditor.TestAddin(30034)] = 123;
            containerSet[PathEditor.TestAddin(30686)] = 124;
            // This is the last line in the method that passes 30166. So 125 is the value that
            // argument's key keeps when TestAddin returns the same string each time it is called
            // with 30166.
            containerSet[PathEditor.TestAddin(30166)] = 125;
            containerSet[PathEditor.TestAddin(31978)] = 126;
            // Code 127 ends the run of single keys. The next line jumps straight to 129, so no
            // line in this method stores 128. A lookup can only return 128 if other code adds it.
            containerSet[PathEditor.TestAddin(31494)] = 127;
            // The paired layout starts again at 129 and runs to 206. Arguments in the 39xxx
            // sequence keep rising, mostly by 9 per pair. For example, 39143 and 29816 both map to
            // 129.
            containerSet[PathEditor.TestAddin(39143)] = 129;
            containerSet[PathEditor.TestAddin(29816)] = 129;
            containerSet[PathEditor.TestAddin(39152)] = 130;
            containerSet[PathEditor.TestAddin(29837)] = 130;
            containerSet[PathEditor.TestAddin(39161)] = 131;
            containerSet[PathEditor.TestAddin(29846)] = 131;
            containerSet[PathEditor.TestAddin(39170)] = 132;
            containerSet[PathEditor.TestAddin(29915)] = 132;
            containerSet[PathEditor.TestAddin(39179)] = 133;
            containerSet[PathEditor.TestAddin(29880)] = 133;
            containerSet[PathEditor.TestAddin(39188)] = 134;
            containerSet[PathEditor.TestAddin(30866)] = 134;
            containerSet[PathEditor.TestAddin(39197)] = 135;
            containerSet[PathEditor.TestAddin(29900)] = 135;
            containerSet[PathEditor.TestAddin(39206)] = 136;
            containerSet[PathEditor.TestAddin(30451)] = 136;
            containerSet[PathEditor.TestAddin(39215)] = 137;
            containerSet[PathEditor.TestAddin(31042)] = 137;
            containerSet[PathEditor.TestAddin(39224)] = 138;
            containerSet[PathEditor.TestAddin(30559)] = 138;
            containerSet[PathEditor.TestAddin(39233)] = 139;
            containerSet[PathEditor.TestAddin(29980)] = 139;
            containerSet[PathEditor.TestAddin(39242)] = 140;
            containerSet[PathEditor.TestAddin(30735)] = 140;
            containerSet[PathEditor.TestAddin(39251)] = 141;
            // Here 29269 appears again, now with code 141; it was first used with 13. When both
            // calls give the same string, the key ends at 141, because this line runs later.
            containerSet[PathEditor.TestAddin(29269)] = 141;
            containerSet[PathEditor.TestAddin(39260)] = 142;
            containerSet[PathEditor.TestAddin(30959)] = 142;
            containerSet[PathEditor.TestAddin(39269)] = 143;
            containerSet[PathEditor.TestAddin(30408)] = 143;
            containerSet[PathEditor.TestAddin(39278)] = 144;
            containerSet[PathEditor.TestAddin(30885)] = 144;
            containerSet[PathEditor.TestAddin(39287)] = 145;
            containerSet[PathEditor.TestAddin(30802)] = 145;
            containerSet[PathEditor.TestAddin(39296)] = 146;
            containerSet[PathEditor.TestAddin(30936)] = 146;
            containerSet[PathEditor.TestAddin(39305)] = 147;
            containerSet[PathEditor.TestAddin(31015)] = 147;
            containerSet[PathEditor.TestAddin(39314)] = 148;
            containerSet[PathEditor.TestAddin(30365)] = 148;
            containerSet[PathEditor.TestAddin(39323)] = 149;
            containerSet[PathEditor.TestAddin(30756)] = 149;
            containerSet[PathEditor.TestAddin(39332)] = 150;
            containerSet[PathEditor.TestAddin(30147)] = 150;
            containerSet[PathEditor.TestAddin(39341)] = 151;
            containerSet[PathEditor.TestAddin(30118)] = 151;
            containerSet[PathEditor.TestAddin(39350)] = 152;
            containerSet[PathEditor.TestAddin(30477)] = 152;
            containerSet[PathEditor.TestAddin(39359)] = 153;
            containerSet[PathEditor.TestAddin(30712)] = 153;
            containerSet[PathEditor.TestAddin(39368)] = 154;
            containerSet[PathEditor.TestAddin(30613)] = 154;
            containerSet[PathEditor.TestAddin(39377)] = 155;
            containerSet[PathEditor.TestAddin(30260)] = 155;
            containerSet[PathEditor.TestAddin(39386)] = 156;
            containerSet[PathEditor.TestAddin(30832)] = 156;
            containerSet[PathEditor.TestAddin(39395)] = 157;
            containerSet[PathEditor.TestAddin(30787)] = 157;
            containerSet[PathEditor.TestAddin(39404)] = 158;
            containerSet[PathEditor.TestAddin(30909)] = 158;
            containerSet[PathEditor.TestAddin(39413)] = 159;
            containerSet[PathEditor.TestAddin(30329)] = 159;
            containerSet[PathEditor.TestAddin(39422)] = 160;
            // The left-column argument rises from 39422 to 39440 between codes 160 and 161, a
            // larger step than the usual 9. Only the code values tie the two members of a pair
            // together, so this step does not affect the mapping.
            containerSet[PathEditor.TestAddin(31116)] = 160;
            containerSet[PathEditor.TestAddin(39440)] = 161;
            containerSet[PathEditor.TestAddin(31074)] = 161;
            containerSet[PathEditor.TestAddin(39449)] = 162;
            containerSet[PathEditor.TestAddin(31140)] = 162;
            containerSet[PathEditor.TestAddin(39458)] = 163;
            containerSet[PathEditor.TestAddin(31097)] = 163;
            containerSet[PathEditor.TestAddin(39467)] = 164;
            containerSet[PathEditor.TestAddin(31129)] = 164;
            containerSet[PathEditor.TestAddin(39476)] = 165;
            containerSet[PathEditor.TestAddin(30554)] = 165;
            containerSet[PathEditor.TestAddin(39485)] = 166;
            containerSet[PathEditor.TestAddin(31153)] = 166;
            containerSet[PathEditor.TestAddin(39494)] = 167;
            containerSet[PathEditor.TestAddin(31225)] = 167;
            containerSet[PathEditor.TestAddin(39503)] = 168;
            containerSet[PathEditor.TestAddin(31170)] = 168;
            containerSet[PathEditor.TestAddin(39512)] = 169;
            containerSet[PathEditor.TestAddin(31183)] = 169;
            containerSet[PathEditor.TestAddin(39521)] = 170;
            containerSet[PathEditor.TestAddin(31206)] = 170;
            containerSet[PathEditor.TestAddin(39530)] = 171;
            containerSet[PathEditor.TestAddin(31293)] = 171;
            containerSet[PathEditor.TestAddin(39539)] = 172;
            containerSet[PathEditor.TestAddin(31238)] = 172;
            containerSet[PathEditor.TestAddin(39548)] = 173;
            containerSet[PathEditor.TestAddin(31251)] = 173;
            containerSet[PathEditor.TestAddin(39557)] = 174;
            containerSet[PathEditor.TestAddin(31274)] = 174;
            containerSet[PathEditor.TestAddin(39566)] = 175;
            containerSet[PathEditor.TestAddin(30780)] = 175;
            containerSet[PathEditor.TestAddin(39575)] = 176;
            containerSet[PathEditor.TestAddin(31306)] = 176;
            containerSet[PathEditor.TestAddin(39584)] = 177;
            containerSet[PathEditor.TestAddin(31374)] = 177;
            containerSet[PathEditor.TestAddin(39593)] = 178;
            containerSet[PathEditor.TestAddin(31319)] = 178;
            containerSet[PathEditor.TestAddin(39602)] = 179;
            containerSet[PathEditor.TestAddin(31332)] = 179;
            containerSet[PathEditor.TestAddin(39611)] = 180;
            containerSet[PathEditor.TestAddin(31387)] = 180;
            containerSet[PathEditor.TestAddin(39620)] = 181;
            containerSet[PathEditor.TestAddin(31355)] = 181;
            containerSet[PathEditor.TestAddin(39629)] = 182;
            containerSet[PathEditor.TestAddin(30998)] = 182;
            containerSet[PathEditor.TestAddin(39638)] = 183;
            containerSet[PathEditor.TestAddin(30595)] = 183;
            containerSet[PathEditor.TestAddin(39647)] = 184;
            containerSet[PathEditor.TestAddin(31468)] = 184;
            containerSet[PathEditor.TestAddin(39656)] = 185;
            containerSet[PathEditor.TestAddin(31413)] = 185;
            containerSet[PathEditor.TestAddin(39665)] = 186;
            containerSet[PathEditor.TestAddin(31426)] = 186;
            containerSet[PathEditor.TestAddin(39674)] = 187;
            containerSet[PathEditor.TestAddin(31449)] = 187;
            containerSet[PathEditor.TestAddin(39683)] = 188;
            containerSet[PathEditor.TestAddin(31481)] = 188;
            containerSet[PathEditor.TestAddin(39692)] = 189;
            containerSet[PathEditor.TestAddin(30821)] = 189;
            containerSet[PathEditor.TestAddin(39701)] = 190;
            containerSet[PathEditor.TestAddin(30691)] = 190;
            containerSet[PathEditor.TestAddin(39710)] = 191;
            containerSet[PathEditor.TestAddin(31581)] = 191;
            containerSet[PathEditor.TestAddin(39719)] = 192;
            containerSet[PathEditor.TestAddin(31526)] = 192;
            containerSet[PathEditor.TestAddin(39728)] = 193;
            containerSet[PathEditor.TestAddin(31539)] = 193;
            containerSet[PathEditor.TestAddin(39737)] = 194;
            containerSet[PathEditor.TestAddin(31605)] = 194;
            containerSet[PathEditor.TestAddin(39746)] = 195;
            containerSet[PathEditor.TestAddin(31562)] = 195;
            containerSet[PathEditor.TestAddin(39755)] = 196;
            containerSet[PathEditor.TestAddin(31594)] = 196;
            containerSet[PathEditor.TestAddin(39764)] = 197;
            containerSet[PathEditor.TestAddin(30638)] = 197;
            containerSet[PathEditor.TestAddin(39773)] = 198;
            containerSet[PathEditor.TestAddin(31618)] = 198;
            containerSet[PathEditor.TestAddin(39782)] = 199;
            containerSet[PathEditor.TestAddin(31690)] = 199;
            containerSet[PathEditor.TestAddin(39791)] = 200;
            containerSet[PathEditor.TestAddin(31635)] = 200;
            containerSet[PathEditor.TestAddin(39800)] = 201;
            containerSet[PathEditor.TestAddin(31648)] = 201;
            containerSet[PathEditor.TestAddin(39809)] = 202;
            containerSet[PathEditor.TestAddin(31671)] = 202;
            containerSet[PathEditor.TestAddin(39818)] = 203;
            containerSet[PathEditor.TestAddin(31758)] = 203;
            containerSet[PathEditor.TestAddin(39827)] = 204;
            containerSet[PathEditor.TestAddin(31703)] = 204;
            containerSet[PathEditor.TestAddin(39836)] = 205;
            containerSet[PathEditor.TestAddin(31716)] = 205;
            containerSet[PathEditor.TestAddin(39845)] = 206;
            containerSet[PathEditor.TestAddin(31739)] = 206;
            // Code 207 is stored from a single argument with no partner. This is the one break in
            // the pairs between 129 and 221.
            containerSet[PathEditor.TestAddin(30991)] = 207;
            // The pairs resume at 208 with the same layout: a rising 39xxx argument followed by a
            // second argument that shares its code. For example, 39854 and 31771 both map to 208.
            containerSet[PathEditor.TestAddin(39854)] = 208;
            containerSet[PathEditor.TestAddin(31771)] = 208;
            containerSet[PathEditor.TestAddin(39863)] = 209;
            containerSet[PathEditor.TestAddin(31839)] = 209;
            containerSet[PathEditor.TestAddin(39872)] = 210;
            containerSet[PathEditor.TestAddin(31784)] = 210;
            containerSet[PathEditor.TestAddin(39881)] = 211;
            containerSet[PathEditor.TestAddin(31797)] = 211;
            containerSet[PathEditor.TestAddin(39890)] = 212;
            containerSet[PathEditor.TestAddin(31852)] = 212;
            containerSet[PathEditor.TestAddin(39899)] = 213;
            containerSet[PathEditor.TestAddin(31820)] = 213;
            containerSet[PathEditor.TestAddin(39908)] = 214;
            containerSet[PathEditor.TestAddin(30853)] = 214;
            containerSet[PathEditor.TestAddin(39917)] = 215;
            containerSet[PathEditor.TestAddin(30673)] = 215;
            containerSet[PathEditor.TestAddin(39926)] = 216;
            containerSet[PathEditor.TestAddin(31933)] = 216;
            containerSet[PathEditor.TestAddin(39935)] = 217;
            containerSet[PathEditor.TestAddin(31878)] = 217;
            containerSet[PathEditor.TestAddin(39944)] = 218;
            containerSet[PathEditor.TestAddin(31891)] = 218;
            containerSet[PathEditor.TestAddin(39953)] = 219;
            containerSet[PathEditor.TestAddin(31914)] = 219;
            containerSet[PathEditor.TestAddin(39962)] = 220;
            containerSet[PathEditor.TestAddin(31946)] = 220;
            containerSet[PathEditor.TestAddin(39971)] = 221;
            containerSet[PathEditor.TestAddin(30898)] = 221;
            // Code 222 is the highest value stored and has only one key. After this line the table
            // holds every code from 0 to 222 except 128. Any string not added here makes a plain
            // indexer read throw KeyNotFoundException, while TryGetValue returns false.
            containerSet[PathEditor.TestAddin(31959)] = 222;
        }
    }
}
