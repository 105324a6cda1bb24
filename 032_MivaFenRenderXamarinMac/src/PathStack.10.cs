/*
 * Builds a lookup table from strings to small integers and stores it in the class's static field
 * handlerAvailable, replacing whatever table the field held before. Each key is the string that
 * Assistant.DetachQueue returns for an integer argument, and each value is an integer from 0 to
 * 222. Most values get two keys: one from an argument in the 40000s or 41000s and one from a
 * partner argument, usually in the 30000s to 33000s, so either string gives the same number. The
 * complete table exists in the field only after the method returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class PathStack : TextFileEditor
    {
        /// <summary>
        /// Runs as one straight sequence of assignments with no branches or loops. It takes no
        /// arguments and returns nothing, and its only effect here is the new dictionary left in
        /// handlerAvailable. If DetachQueue returns the same strings on every call, each call
        /// rebuilds an equal table. A second call puts a second, newly built dictionary in the
        /// field. Any reference read from the field before that call keeps pointing at the first
        /// dictionary.
        /// </summary>
        private static void UncheckContext()
        {
            // A new Dictionary is created instead of clearing the old one, so no entry from an
            // earlier table can carry over into this one. The field is assigned before any entry
            // is added, so while the statements below run, the field already points at the new,
            // partly filled dictionary. No comparer is passed, so keys use the default string
            // equality, which is ordinal and case-sensitive. Strings that differ only in letter
            // case become separate entries.
            handlerAvailable = new Dictionary<string, int>();
            // Every entry is written with the indexer setter, not Add. The setter inserts a
            // missing key and overwrites an existing one without throwing, so a repeated key keeps
            // only the value of its last assignment. A null key makes the setter throw
            // ArgumentNullException, and the field is left holding the table built up to that
            // point. This first entry maps the string for 30922 to 0, and no other key gets 0.
            handlerAvailable[Assistant.DetachQueue(30922)] = 0;
            // From here the entries come in pairs that share one value. The strings for 40260 and
            // 30933 both map to 1, the next pair maps to 2, and each later pair is usually one
            // higher. Within the pairs, the argument in the 40000s rises from one pair to the next
            // in small steps, such as 40260, 40265, 40270 and 40279.
            handlerAvailable[Assistant.DetachQueue(40260)] = 1;
            // A lookup with either string of a pair gives the same result, here 1. The table
            // itself does not record which of the two strings was the first one.
            handlerAvailable[Assistant.DetachQueue(30933)] = 1;
            handlerAvailable[Assistant.DetachQueue(40265)] = 2;
            handlerAvailable[Assistant.DetachQueue(30946)] = 2;
            handlerAvailable[Assistant.DetachQueue(40270)] = 3;
            handlerAvailable[Assistant.DetachQueue(30963)] = 3;
            handlerAvailable[Assistant.DetachQueue(40279)] = 4;
            handlerAvailable[Assistant.DetachQueue(30984)] = 4;
            handlerAvailable[Assistant.DetachQueue(40284)] = 5;
            handlerAvailable[Assistant.DetachQueue(30997)] = 5;
            handlerAvailable[Assistant.DetachQueue(40289)] = 6;
            handlerAvailable[Assistant.DetachQueue(31012)] = 6;
            handlerAvailable[Assistant.DetachQueue(40294)] = 7;
            handlerAvailable[Assistant.DetachQueue(31807)] = 7;
            handlerAvailable[Assistant.DetachQueue(40303)] = 8;
            handlerAvailable[Assistant.DetachQueue(31052)] = 8;
            handlerAvailable[Assistant.DetachQueue(40312)] = 9;
            handlerAvailable[Assistant.DetachQueue(31071)] = 9;
            handlerAvailable[Assistant.DetachQueue(40321)] = 10;
            handlerAvailable[Assistant.DetachQueue(31092)] = 10;
            handlerAvailable[Assistant.DetachQueue(40328)] = 11;
            handlerAvailable[Assistant.DetachQueue(31109)] = 11;
            handlerAvailable[Assistant.DetachQueue(40335)] = 12;
            handlerAvailable[Assistant.DetachQueue(31118)] = 12;
            handlerAvailable[Assistant.DetachQueue(40342)] = 13;
            // The argument 31129 is passed here with value 13 and again further down with value
            // 141. If DetachQueue returns the same string for the same argument, the later
            // assignment overwrites this one and that string finally looks up as 141. Value 13 can
            // then be reached only through the string for 40342.
            handlerAvailable[Assistant.DetachQueue(31129)] = 13;
            handlerAvailable[Assistant.DetachQueue(40349)] = 14;
            handlerAvailable[Assistant.DetachQueue(31142)] = 14;
            handlerAvailable[Assistant.DetachQueue(40356)] = 15;
            handlerAvailable[Assistant.DetachQueue(31155)] = 15;
            handlerAvailable[Assistant.DetachQueue(40363)] = 16;
            handlerAvailable[Assistant.DetachQueue(31166)] = 16;
            handlerAvailable[Assistant.DetachQueue(40372)] = 17;
            handlerAvailable[Assistant.DetachQueue(31175)] = 17;
            handlerAvailable[Assistant.DetachQueue(40379)] = 18;
            handlerAvailable[Assistant.DetachQueue(31182)] = 18;
            handlerAvailable[Assistant.DetachQueue(40386)] = 19;
            handlerAvailable[Assistant.DetachQueue(31189)] = 19;
            handlerAvailable[Assistant.DetachQueue(40393)] = 20;
            handlerAvailable[Assistant.DetachQueue(31200)] = 20;
            handlerAvailable[Assistant.DetachQueue(40400)] = 21;
            handlerAvailable[Assistant.DetachQueue(31209)] = 21;
            handlerAvailable[Assistant.DetachQueue(40407)] = 22;
            handlerAvailable[Assistant.DetachQueue(31218)] = 22;
            handlerAvailable[Assistant.DetachQueue(40414)] = 23;
            handlerAvailable[Assistant.DetachQueue(31225)] = 23;
            handlerAvailable[Assistant.DetachQueue(40421)] = 24;
            handlerAvailable[Assistant.DetachQueue(31236)] = 24;
            handlerAvailable[Assistant.DetachQueue(40428)] = 25;
            handlerAvailable[Assistant.DetachQueue(31247)] = 25;
            handlerAvailable[Assistant.DetachQueue(40435)] = 26;
            handlerAvailable[Assistant.DetachQueue(31256)] = 26;
            handlerAvailable[Assistant.DetachQueue(40442)] = 27;
            handlerAvailable[Assistant.DetachQueue(31267)] = 27;
            handlerAvailable[Assistant.DetachQueue(40449)] = 28;
            handlerAvailable[Assistant.DetachQueue(31286)] = 28;
            handlerAvailable[Assistant.DetachQueue(40456)] = 29;
            handlerAvailable[Assistant.DetachQueue(31295)] = 29;
            handlerAvailable[Assistant.DetachQueue(40461)] = 30;
            handlerAvailable[Assistant.DetachQueue(31306)] = 30;
            handlerAvailable[Assistant.DetachQueue(40466)] = 31;
            handlerAvailable[Assistant.DetachQueue(31321)] = 31;
            handlerAvailable[Assistant.DetachQueue(40471)] = 32;
            handlerAvailable[Assistant.DetachQueue(31338)] = 32;
            handlerAvailable[Assistant.DetachQueue(40476)] = 33;
            handlerAvailable[Assistant.DetachQueue(31343)] = 33;
            handlerAvailable[Assistant.DetachQueue(40483)] = 34;
            handlerAvailable[Assistant.DetachQueue(31346)] = 34;
            handlerAvailable[Assistant.DetachQueue(40490)] = 35;
            handlerAvailable[Assistant.DetachQueue(31349)] = 35;
            handlerAvailable[Assistant.DetachQueue(40497)] = 36;
            handlerAvailable[Assistant.DetachQueue(31352)] = 36;
            handlerAvailable[Assistant.DetachQueue(40504)] = 37;
            handlerAvailable[Assistant.DetachQueue(31355)] = 37;
            handlerAvailable[Assistant.DetachQueue(40511)] = 38;
            handlerAvailable[Assistant.DetachQueue(31358)] = 38;
            handlerAvailable[Assistant.DetachQueue(40518)] = 39;
            handlerAvailable[Assistant.DetachQueue(31361)] = 39;
            handlerAvailable[Assistant.DetachQueue(40525)] = 40;
            // The partner argument here is 166, far below the 30000s used by the nearby pairs. It
            // is stored like any other key, so value 40 is shared by the strings for 40525 and
            // 166. Nothing in this method depends on the size of the argument.
            handlerAvailable[Assistant.DetachQueue(166)] = 40;
            handlerAvailable[Assistant.DetachQueue(40532)] = 41;
            handlerAvailable[Assistant.DetachQueue(31364)] = 41;
            handlerAvailable[Assistant.DetachQueue(40539)] = 42;
            handlerAvailable[Assistant.DetachQueue(31367)] = 42;
            handlerAvailable[Assistant.DetachQueue(40546)] = 43;
            handlerAvailable[Assistant.DetachQueue(31370)] = 43;
            handlerAvailable[Assistant.DetachQueue(40553)] = 44;
            handlerAvailable[Assistant.DetachQueue(31373)] = 44;
            handlerAvailable[Assistant.DetachQueue(40560)] = 45;
            handlerAvailable[Assistant.DetachQueue(31376)] = 45;
            handlerAvailable[Assistant.DetachQueue(40567)] = 46;
            handlerAvailable[Assistant.DetachQueue(31379)] = 46;
            handlerAvailable[Assistant.DetachQueue(40574)] = 47;
            handlerAvailable[Assistant.DetachQueue(31382)] = 47;
            handlerAvailable[Assistant.DetachQueue(40581)] = 48;
            handlerAvailable[Assistant.DetachQueue(31385)] = 48;
            handlerAvailable[Assistant.DetachQueue(40588)] = 49;
            handlerAvailable[Assistant.DetachQueue(31388)] = 49;
            handlerAvailable[Assistant.DetachQueue(40595)] = 50;
            handlerAvailable[Assistant.DetachQueue(31391)] = 50;
            handlerAvailable[Assistant.DetachQueue(40602)] = 51;
            handlerAvailable[Assistant.DetachQueue(31394)] = 51;
            handlerAvailable[Assistant.DetachQueue(40609)] = 52;
            handlerAvailable[Assistant.DetachQueue(31397)] = 52;
            handlerAvailable[Assistant.DetachQueue(40616)] = 53;
            handlerAvailable[Assistant.DetachQueue(31400)] = 53;
            handlerAvailable[Assistant.DetachQueue(40623)] = 54;
            // As with 166 above, the small argument 163 becomes an ordinary key and shares value
            // 54 with the string for 40623.
            handlerAvailable[Assistant.DetachQueue(163)] = 54;
            handlerAvailable[Assistant.DetachQueue(40630)] = 55;
            handlerAvailable[Assistant.DetachQueue(31403)] = 55;
            handlerAvailable[Assistant.DetachQueue(40637)] = 56;
            handlerAvailable[Assistant.DetachQueue(31406)] = 56;
            handlerAvailable[Assistant.DetachQueue(40644)] = 57;
            handlerAvailable[Assistant.DetachQueue(31409)] = 57;
            handlerAvailable[Assistant.DetachQueue(40651)] = 58;
            handlerAvailable[Assistant.DetachQueue(31412)] = 58;
            handlerAvailable[Assistant.DetachQueue(40658)] = 59;
            handlerAvailable[Assistant.DetachQueue(31415)] = 59;
            handlerAvailable[Assistant.DetachQueue(40665)] = 60;
            handlerAvailable[Assistant.DetachQueue(31438)] = 60;
            handlerAvailable[Assistant.DetachQueue(40672)] = 61;
            handlerAvailable[Assistant.DetachQueue(31457)] = 61;
            handlerAvailable[Assistant.DetachQueue(40679)] = 62;
            handlerAvailable[Assistant.DetachQueue(31482)] = 62;
            handlerAvailable[Assistant.DetachQueue(40686)] = 63;
            handlerAvailable[Assistant.DetachQueue(31505)] = 63;
            handlerAvailable[Assistant.DetachQueue(40693)] = 64;
            handlerAvailable[Assistant.DetachQueue(32229)] = 64;
            handlerAvailable[Assistant.DetachQueue(40700)] = 65;
            handlerAvailable[Assistant.DetachQueue(31545)] = 65;
            handlerAvailable[Assistant.DetachQueue(40707)] = 66;
            handlerAvailable[Assistant.DetachQueue(31548)] = 66;
            handlerAvailable[Assistant.DetachQueue(40714)] = 67;
            handlerAvailable[Assistant.DetachQueue(31551)] = 67;
            handlerAvailable[Assistant.DetachQueue(40721)] = 68;
            handlerAvailable[Assistant.DetachQueue(31554)] = 68;
            handlerAvailable[Assistant.DetachQueue(40728)] = 69;
            handlerAvailable[Assistant.DetachQueue(31557)] = 69;
            handlerAvailable[Assistant.DetachQueue(40735)] = 70;
            handlerAvailable[Assistant.DetachQueue(31560)] = 70;
            handlerAvailable[Assistant.DetachQueue(40742)] = 71;
            handlerAvailable[Assistant.DetachQueue(31563)] = 71;
            handlerAvailable[Assistant.DetachQueue(40749)] = 72;
            handlerAvailable[Assistant.DetachQueue(31566)] = 72;
            handlerAvailable[Assistant.DetachQueue(40756)] = 73;
            handlerAvailable[Assistant.DetachQueue(31569)] = 73;
            handlerAvailable[Assistant.DetachQueue(40763)] = 74;
            handlerAvailable[Assistant.DetachQueue(31572)] = 74;
            handlerAvailable[Assistant.DetachQueue(40770)] = 75;
            handlerAvailable[Assistant.DetachQueue(31575)] = 75;
            handlerAvailable[Assistant.DetachQueue(40777)] = 76;
            handlerAvailable[Assistant.DetachQueue(31578)] = 76;
            handlerAvailable[Assistant.DetachQueue(40784)] = 77;
            handlerAvailable[Assistant.DetachQueue(31581)] = 77;
            handlerAvailable[Assistant.DetachQueue(40791)] = 78;
            handlerAvailable[Assistant.DetachQueue(31584)] = 78;
            handlerAvailable[Assistant.DetachQueue(40798)] = 79;
            handlerAvailable[Assistant.DetachQueue(31587)] = 79;
            // Each value is written as a literal, not counted. Inserting or removing a pair in the
            // middle therefore leaves the values of all later entries unchanged, and a new entry
            // needs its own explicit value.
            handlerAvailable[Assistant.DetachQueue(40805)] = 80;
            handlerAvailable[Assistant.DetachQueue(31590)] = 80;
            handlerAvailable[Assistant.DetachQueue(40814)] = 81;
            handlerAvailable[Assistant.DetachQueue(31593)] = 81;
            handlerAvailable[Assistant.DetachQueue(40821)] = 82;
            handlerAvailable[Assistant.DetachQueue(31596)] = 82;
            handlerAvailable[Assistant.DetachQueue(40830)] = 83;
            handlerAvailable[Assistant.DetachQueue(31599)] = 83;
            handlerAvailable[Assistant.DetachQueue(40837)] = 84;
            handlerAvailable[Assistant.DetachQueue(31602)] = 84;
            handlerAvailable[Assistant.DetachQueue(40844)] = 85;
            handlerAvailable[Assistant.DetachQueue(31605)] = 85;
            handlerAvailable[Assistant.DetachQueue(40851)] = 86;
            handlerAvailable[Assistant.DetachQueue(31608)] = 86;
            handlerAvailable[Assistant.DetachQueue(40858)] = 87;
            handlerAvailable[Assistant.DetachQueue(31611)] = 87;
            handlerAvailable[Assistant.DetachQueue(40865)] = 88;
            handlerAvailable[Assistant.DetachQueue(31614)] = 88;
            handlerAvailable[Assistant.DetachQueue(40872)] = 89;
            handlerAvailable[Assistant.DetachQueue(31617)] = 89;
            handlerAvailable[Assistant.DetachQueue(40879)] = 90;
            handlerAvailable[Assistant.DetachQueue(31620)] = 90;
            handlerAvailable[Assistant.DetachQueue(40886)] = 91;
            handlerAvailable[Assistant.DetachQueue(31623)] = 91;
            handlerAvailable[Assistant.DetachQueue(40893)] = 92;
            handlerAvailable[Assistant.DetachQueue(31642)] = 92;
            handlerAvailable[Assistant.DetachQueue(40900)] = 93;
            handlerAvailable[Assistant.DetachQueue(31649)] = 93;
            handlerAvailable[Assistant.DetachQueue(40907)] = 94;
            handlerAvailable[Assistant.DetachQueue(31670)] = 94;
            // Value 95 has a single key, from argument 32041, with no partner from the 40000s. The
            // paired entries resume with 96. The argument 32041 is passed six more times below,
            // with values 97, 109, 111, 112, 117 and 125. If DetachQueue returns the same string
            // each time, each assignment overwrites the previous one and the key ends at 125.
            // Values 95, 111, 112 and 117 would then belong to no key at all.
            handlerAvailable[Assistant.DetachQueue(32041)] = 95;
            handlerAvailable[Assistant.DetachQueue(40916)] = 96;
            // The partner argument 38015 lies outside the 30000s to 33000s range of the other
            // partners. It still maps to 96, the same value as the string for 40916.
            handlerAvailable[Assistant.DetachQueue(38015)] = 96;
            handlerAvailable[Assistant.DetachQueue(40923)] = 97;
            // This second use of 32041 would move that key from 95 to 97 under the same condition.
            // Value 97 remains reachable either way through the string for 40923.
            handlerAvailable[Assistant.DetachQueue(32041)] = 97;
            handlerAvailable[Assistant.DetachQueue(40930)] = 98;
            handlerAvailable[Assistant.DetachQueue(32054)] = 98;
            handlerAvailable[Assistant.DetachQueue(40937)] = 99;
            handlerAvailable[Assistant.DetachQueue(31762)] = 99;
            handlerAvailable[Assistant.DetachQueue(40944)] = 100;
            handlerAvailable[Assistant.DetachQueue(32083)] = 100;
            handlerAvailable[Assistant.DetachQueue(40951)] = 101;
            handlerAvailable[Assistant.DetachQueue(32164)] = 101;
            handlerAvailable[Assistant.DetachQueue(40958)] = 102;
            handlerAvailable[Assistant.DetachQueue(31961)] = 102;
            handlerAvailable[Assistant.DetachQueue(40967)] = 103;
            handlerAvailable[Assistant.DetachQueue(31974)] = 103;
            handlerAvailable[Assistant.DetachQueue(40974)] = 104;
            handlerAvailable[Assistant.DetachQueue(32251)] = 104;
            handlerAvailable[Assistant.DetachQueue(40983)] = 105;
            handlerAvailable[Assistant.DetachQueue(32181)] = 105;
            handlerAvailable[Assistant.DetachQueue(40990)] = 106;
            handlerAvailable[Assistant.DetachQueue(33275)] = 106;
            handlerAvailable[Assistant.DetachQueue(40997)] = 107;
            handlerAvailable[Assistant.DetachQueue(31882)] = 107;
            handlerAvailable[Assistant.DetachQueue(41004)] = 108;
            handlerAvailable[Assistant.DetachQueue(32483)] = 108;
            handlerAvailable[Assistant.DetachQueue(41011)] = 109;
            // Here 32041 is paired with 41011 for value 109. Further down, the same key moves on
            // to 111, 112, 117 and finally 125. Under the same condition, value 109 is then
            // reachable only through the string for 41011.
            handlerAvailable[Assistant.DetachQueue(32041)] = 109;
            // From 110 through 127 each value gets exactly one key, and none of these keys comes
            // from the 40000s. The arguments in this block range between 31031 and 33853 in no
            // rising order.
            handlerAvailable[Assistant.DetachQueue(33388)] = 110;
            handlerAvailable[Assistant.DetachQueue(32041)] = 111;
            // Under the same condition, this assignment directly follows the one that gave the
            // same string 111. That earlier value has no lasting effect, and this value of 112 is
            // itself replaced further down.
            handlerAvailable[Assistant.DetachQueue(32041)] = 112;
            handlerAvailable[Assistant.DetachQueue(31526)] = 113;
            handlerAvailable[Assistant.DetachQueue(31031)] = 114;
            handlerAvailable[Assistant.DetachQueue(31830)] = 115;
            handlerAvailable[Assistant.DetachQueue(32108)] = 116;
            handlerAvailable[Assistant.DetachQueue(32041)] = 117;
            handlerAvailable[Assistant.DetachQueue(31948)] = 118;
            handlerAvailable[Assistant.DetachQueue(32416)] = 119;
            handlerAvailable[Assistant.DetachQueue(32272)] = 120;
            handlerAvailable[Assistant.DetachQueue(32636)] = 121;
            handlerAvailable[Assistant.DetachQueue(33740)] = 122;
            handlerAvailable[Assistant.DetachQueue(31909)] = 123;
            handlerAvailable[Assistant.DetachQueue(32561)] = 124;
            handlerAvailable[Assistant.DetachQueue(32041)] = 125;
            handlerAvailable[Assistant.DetachQueue(33853)] = 126;
            // This entry gives 127 to the string for 33369. It closes the run of single-key
            // values, and the next statements return to pairs.
            handlerAvailable[Assistant.DetachQueue(33369)] = 127;
            // No entry in the table receives 128, so the values from here on run from 129 to 222,
            // and the range 0 to 222 has that one gap. Pairs restart with 41018, continuing the
            // rising 40000s sequence that stopped at 41011.
            handlerAvailable[Assistant.DetachQueue(41018)] = 129;
            handlerAvailable[Assistant.DetachQueue(31691)] = 129;
            handlerAvailable[Assistant.DetachQueue(41027)] = 130;
            handlerAvailable[Assistant.DetachQueue(31712)] = 130;
            handlerAvailable[Assistant.DetachQueue(41036)] = 131;
            handlerAvailable[Assistant.DetachQueue(31721)] = 131;
            handlerAvailable[Assistant.DetachQueue(41045)] = 132;
            handlerAvailable[Assistant.DetachQueue(31790)] = 132;
            handlerAvailable[Assistant.DetachQueue(41054)] = 133;
            handlerAvailable[Assistant.DetachQueue(31755)] = 133;
            handlerAvailable[Assistant.DetachQueue(41063)] = 134;
            handlerAvailable[Assistant.DetachQueue(32741)] = 134;
            handlerAvailable[Assistant.DetachQueue(41072)] = 135;
            handlerAvailable[Assistant.DetachQueue(31775)] = 135;
            handlerAvailable[Assistant.DetachQueue(41081)] = 136;
            handlerAvailable[Assistant.DetachQueue(32326)] = 136;
            handlerAvailable[Assistant.DetachQueue(41090)] = 137;
            handlerAvailable[Assistant.DetachQueue(32917)] = 137;
            handlerAvailable[Assistant.DetachQueue(41099)] = 138;
            handlerAvailable[Assistant.DetachQueue(32434)] = 138;
            handlerAvailable[Assistant.DetachQueue(41108)] = 139;
            handlerAvailable[Assistant.DetachQueue(31855)] = 139;
            handlerAvailable[Assistant.DetachQueue(41117)] = 140;
            handlerAvailable[Assistant.DetachQueue(32610)] = 140;
            handlerAvailable[Assistant.DetachQueue(41126)] = 141;
            // This is the second use of 31129. Under the same condition as before, its string
            // stops meaning 13 and means 141, the same value as the string for 41126.
            handlerAvailable[Assistant.DetachQueue(31129)] = 141;
            handlerAvailable[Assistant.DetachQueue(41135)] = 142;
            handlerAvailable[Assistant.DetachQueue(32834)] = 142;
            handlerAvailable[Assistant.DetachQueue(41144)] = 143;
            handlerAvailable[Assistant.DetachQueue(32283)] = 143;
            handlerAvailable[Assistant.DetachQueue(41153)] = 144;
            handlerAvailable[Assistant.DetachQueue(32760)] = 144;
            handlerAvailable[Assistant.DetachQueue(41162)] = 145;
            handlerAvailable[Assistant.DetachQueue(32677)] = 145;
            handlerAvailable[Assistant.DetachQueue(41171)] = 146;
            handlerAvailable[Assistant.DetachQueue(32811)] = 146;
            handlerAvailable[Assistant.DetachQueue(41180)] = 147;
            handlerAvailable[Assistant.DetachQueue(32890)] = 147;
            handlerAvailable[Assistant.DetachQueue(41189)] = 148;
            handlerAvailable[Assistant.DetachQueue(32240)] = 148;
            handlerAvailable[Assistant.DetachQueue(41198)] = 149;
            handlerAvailable[Assistant.DetachQueue(32631)] = 149;
            handlerAvailable[Assistant.DetachQueue(41207)] = 150;
            handlerAvailable[Assistant.DetachQueue(32022)] = 150;
            handlerAvailable[Assistant.DetachQueue(41216)] = 151;
            handlerAvailable[Assistant.DetachQueue(31993)] = 151;
            handlerAvailable[Assistant.DetachQueue(41225)] = 152;
            handlerAvailable[Assistant.DetachQueue(32352)] = 152;
            handlerAvailable[Assistant.DetachQueue(41234)] = 153;
            handlerAvailable[Assistant.DetachQueue(32587)] = 153;
            handlerAvailable[Assistant.DetachQueue(41243)] = 154;
            handlerAvailable[Assistant.DetachQueue(32488)] = 154;
            handlerAvailable[Assistant.DetachQueue(41252)] = 155;
            // A lookup with a string that was never added finds nothing. TryGetValue returns false
            // with a default value of 0, and the indexer getter throws KeyNotFoundException. A
            // result of 0 from TryGetValue can therefore be told apart from the real entry for 0
            // only by its false return value.
            handlerAvailable[Assistant.DetachQueue(32135)] = 155;
            handlerAvailable[Assistant.DetachQueue(41261)] = 156;
            handlerAvailable[Assistant.DetachQueue(32707)] = 156;
            handlerAvailable[Assistant.DetachQueue(41270)] = 157;
            handlerAvailable[Assistant.DetachQueue(32662)] = 157;
            handlerAvailable[Assistant.DetachQueue(41279)] = 158;
            handlerAvailable[Assistant.DetachQueue(32784)] = 158;
            handlerAvailable[Assistant.DetachQueue(41288)] = 159;
            handlerAvailable[Assistant.DetachQueue(32204)] = 159;
            handlerAvailable[Assistant.DetachQueue(41297)] = 160;
            handlerAvailable[Assistant.DetachQueue(32991)] = 160;
            // The 40000s argument jumps from 41297 to 41315 here, a step of 18, while the
            // neighbouring pairs step by 9. The value still rises by one, from 160 to 161, so the
            // values do not follow the spacing of the arguments.
            handlerAvailable[Assistant.DetachQueue(41315)] = 161;
            handlerAvailable[Assistant.DetachQueue(32949)] = 161;
            handlerAvailable[Assistant.DetachQueue(41324)] = 162;
            handlerAvailable[Assistant.DetachQueue(33015)] = 162;
            handlerAvailable[Assistant.DetachQueue(41333)] = 163;
            handlerAvailable[Assistant.DetachQueue(32972)] = 163;
            handlerAvailable[Assistant.DetachQueue(41342)] = 164;
            handlerAvailable[Assistant.DetachQueue(33004)] = 164;
            handlerAvailable[Assistant.DetachQueue(41351)] = 165;
            handlerAvailable[Assistant.DetachQueue(32429)] = 165;
            handlerAvailable[Assistant.DetachQueue(41360)] = 166;
            handlerAvailable[Assistant.DetachQueue(33028)] = 166;
            handlerAvailable[Assistant.DetachQueue(41369)] = 167;
            handlerAvailable[Assistant.DetachQueue(33100)] = 167;
            handlerAvailable[Assistant.DetachQueue(41378)] = 168;
            handlerAvailable[Assistant.DetachQueue(33045)] = 168;
            handlerAvailable[Assistant.DetachQueue(41387)] = 169;
            handlerAvailable[Assistant.DetachQueue(33058)] = 169;
            handlerAvailable[Assistant.DetachQueue(41396)] = 170;
            handlerAvailable[Assistant.DetachQueue(33081)] = 170;
            handlerAvailable[Assistant.DetachQueue(41405)] = 171;
            handlerAvailable[Assistant.DetachQueue(33168)] = 171;
            handlerAvailable[Assistant.DetachQueue(41414)] = 172;
            handlerAvailable[Assistant.DetachQueue(33113)] = 172;
            handlerAvailable[Assistant.DetachQueue(41423)] = 173;
            handlerAvailable[Assistant.DetachQueue(33126)] = 173;
            handlerAvailable[Assistant.DetachQueue(41432)] = 174;
            handlerAvailable[Assistant.DetachQueue(33149)] = 174;
            handlerAvailable[Assistant.DetachQueue(41441)] = 175;
            handlerAvailable[Assistant.DetachQueue(32655)] = 175;
            handlerAvailable[Assistant.DetachQueue(41450)] = 176;
            handlerAvailable[Assistant.DetachQueue(33181)] = 176;
            handlerAvailable[Assistant.DetachQueue(41459)] = 177;
            handlerAvailable[Assistant.DetachQueue(33249)] = 177;
            handlerAvailable[Assistant.DetachQueue(41468)] = 178;
            handlerAvailable[Assistant.DetachQueue(33194)] = 178;
            handlerAvailable[Assistant.DetachQueue(41477)] = 179;
            handlerAvailable[Assistant.DetachQueue(33207)] = 179;
            handlerAvailable[Assistant.DetachQueue(41486)] = 180;
            handlerAvailable[Assistant.DetachQueue(33262)] = 180;
            handlerAvailable[Assistant.DetachQueue(41495)] = 181;
            handlerAvailable[Assistant.DetachQueue(33230)] = 181;
            handlerAvailable[Assistant.DetachQueue(41504)] = 182;
            handlerAvailable[Assistant.DetachQueue(32873)] = 182;
            handlerAvailable[Assistant.DetachQueue(41513)] = 183;
            handlerAvailable[Assistant.DetachQueue(32470)] = 183;
            handlerAvailable[Assistant.DetachQueue(41522)] = 184;
            handlerAvailable[Assistant.DetachQueue(33343)] = 184;
            handlerAvailable[Assistant.DetachQueue(41531)] = 185;
            handlerAvailable[Assistant.DetachQueue(33288)] = 185;
            handlerAvailable[Assistant.DetachQueue(41540)] = 186;
            handlerAvailable[Assistant.DetachQueue(33301)] = 186;
            handlerAvailable[Assistant.DetachQueue(41549)] = 187;
            handlerAvailable[Assistant.DetachQueue(33324)] = 187;
            handlerAvailable[Assistant.DetachQueue(41558)] = 188;
            handlerAvailable[Assistant.DetachQueue(33356)] = 188;
            handlerAvailable[Assistant.DetachQueue(41567)] = 189;
            handlerAvailable[Assistant.DetachQueue(32696)] = 189;
            handlerAvailable[Assistant.DetachQueue(41576)] = 190;
            handlerAvailable[Assistant.DetachQueue(32566)] = 190;
            handlerAvailable[Assistant.DetachQueue(41585)] = 191;
            handlerAvailable[Assistant.DetachQueue(33456)] = 191;
            handlerAvailable[Assistant.DetachQueue(41594)] = 192;
            handlerAvailable[Assistant.DetachQueue(33401)] = 192;
            handlerAvailable[Assistant.DetachQueue(41603)] = 193;
            handlerAvailable[Assistant.DetachQueue(33414)] = 193;
            handlerAvailable[Assistant.DetachQueue(41612)] = 194;
            handlerAvailable[Assistant.DetachQueue(33480)] = 194;
            handlerAvailable[Assistant.DetachQueue(41621)] = 195;
            handlerAvailable[Assistant.DetachQueue(33437)] = 195;
            handlerAvailable[Assistant.DetachQueue(41630)] = 196;
            handlerAvailable[Assistant.DetachQueue(33469)] = 196;
            handlerAvailable[Assistant.DetachQueue(41639)] = 197;
            handlerAvailable[Assistant.DetachQueue(32513)] = 197;
            handlerAvailable[Assistant.DetachQueue(41648)] = 198;
            handlerAvailable[Assistant.DetachQueue(33493)] = 198;
            handlerAvailable[Assistant.DetachQueue(41657)] = 199;
            handlerAvailable[Assistant.DetachQueue(33565)] = 199;
            // The order of these statements matters only where the same string is assigned twice,
            // because the later statement then wins. For distinct strings, the finished table is
            // the same whatever order the statements run in.
            handlerAvailable[Assistant.DetachQueue(41666)] = 200;
            handlerAvailable[Assistant.DetachQueue(33510)] = 200;
            handlerAvailable[Assistant.DetachQueue(41675)] = 201;
            handlerAvailable[Assistant.DetachQueue(33523)] = 201;
            handlerAvailable[Assistant.DetachQueue(41684)] = 202;
            handlerAvailable[Assistant.DetachQueue(33546)] = 202;
            handlerAvailable[Assistant.DetachQueue(41693)] = 203;
            handlerAvailable[Assistant.DetachQueue(33633)] = 203;
            handlerAvailable[Assistant.DetachQueue(41702)] = 204;
            handlerAvailable[Assistant.DetachQueue(33578)] = 204;
            handlerAvailable[Assistant.DetachQueue(41711)] = 205;
            handlerAvailable[Assistant.DetachQueue(33591)] = 205;
            handlerAvailable[Assistant.DetachQueue(41720)] = 206;
            handlerAvailable[Assistant.DetachQueue(33614)] = 206;
            // Value 207 gets only one key, from 32866, and has no partner from the 40000s. The
            // pairs resume with 208 and the string for 41729.
            handlerAvailable[Assistant.DetachQueue(32866)] = 207;
            handlerAvailable[Assistant.DetachQueue(41729)] = 208;
            handlerAvailable[Assistant.DetachQueue(33646)] = 208;
            handlerAvailable[Assistant.DetachQueue(41738)] = 209;
            handlerAvailable[Assistant.DetachQueue(33714)] = 209;
            handlerAvailable[Assistant.DetachQueue(41747)] = 210;
            handlerAvailable[Assistant.DetachQueue(33659)] = 210;
            handlerAvailable[Assistant.DetachQueue(41756)] = 211;
            handlerAvailable[Assistant.DetachQueue(33672)] = 211;
            handlerAvailable[Assistant.DetachQueue(41765)] = 212;
            handlerAvailable[Assistant.DetachQueue(33727)] = 212;
            handlerAvailable[Assistant.DetachQueue(41774)] = 213;
            handlerAvailable[Assistant.DetachQueue(33695)] = 213;
            handlerAvailable[Assistant.DetachQueue(41783)] = 214;
            handlerAvailable[Assistant.DetachQueue(32728)] = 214;
            handlerAvailable[Assistant.DetachQueue(41792)] = 215;
            handlerAvailable[Assistant.DetachQueue(32548)] = 215;
            handlerAvailable[Assistant.DetachQueue(41801)] = 216;
            handlerAvailable[Assistant.DetachQueue(33808)] = 216;
            handlerAvailable[Assistant.DetachQueue(41810)] = 217;
            handlerAvailable[Assistant.DetachQueue(33753)] = 217;
            handlerAvailable[Assistant.DetachQueue(41819)] = 218;
            handlerAvailable[Assistant.DetachQueue(33766)] = 218;
            handlerAvailable[Assistant.DetachQueue(41828)] = 219;
            handlerAvailable[Assistant.DetachQueue(33789)] = 219;
            handlerAvailable[Assistant.DetachQueue(41837)] = 220;
            handlerAvailable[Assistant.DetachQueue(33821)] = 220;
            handlerAvailable[Assistant.DetachQueue(41846)] = 221;
            handlerAvailable[Assistant.DetachQueue(32773)] = 221;
            // The table ends with value 222, which gets a single key from 33834 and no partner.
            // The last value with two keys is 221. New entries with new arguments added after this
            // point leave the existing mapping unchanged. Reusing an argument that was already
            // passed above would, under the indexer's overwrite rule, change what that earlier
            // string maps to.
            handlerAvailable[Assistant.DetachQueue(33834)] = 222;
        }
    }
}
