/*
 * Fills the static uriHeader field with a table that maps strings to integers from 0 to 222. Each
 * key is the string that IconManager.UpdateDrive returns for a fixed integer argument, so only the
 * arguments and the mapped integers appear here. For 0, 95, 110 through 127, 207 and 222 the
 * method makes a single assignment. No value in this method is given 128. Every other value gets
 * two assignments: one key from an ascending series of arguments starting in the 38000s, and a
 * second key from a lower range whose arguments do not follow one order. Code reads these entries
 * only after EnablePath has run, because this file assigns uriHeader nowhere else.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class MemoryAttribute : MenuItemSite
	{
		/// <summary>
		/// Static and without parameters, so it only touches shared class state. It returns nothing
		/// and reports nothing. Its whole effect is the contents of uriHeader when it finishes. A
		/// second call rebuilds the table from scratch rather than adding to it. Any reader holding
		/// the old dictionary keeps the old object, while later reads of the field see the new one.
		/// If UpdateDrive throws for any argument, the method stops at that line. The field then
		/// holds a dictionary with only the entries assigned before that call.
		/// </summary>
		private static void EnablePath()
		{
            // A new dictionary is created with the default string comparer, which compares
            // ordinally and is case-sensitive. So two keys that differ only in letter case or in
            // Unicode normalization count as separate entries. No starting capacity is given, so
            // the dictionary grows on its own as the entries below arrive. The field is replaced
            // before any entry is added, so no entry from an earlier run carries over.
            uriHeader = new Dictionary<string, int>();
            // Entries are stored with the indexer, not with Add. A key that is already present has
            // its value replaced instead of raising an exception, so when two calls return equal
            // strings, the assignment further down decides the value. A null key from UpdateDrive
            // would make the indexer throw ArgumentNullException. Value 0 receives only this one
            // key.
            uriHeader[IconManager.UpdateDrive(29100)] = 0;
            // From here on, each value usually takes two keys in a row. The first key comes from
            // the series 38444, 38449, 38454 and so on, which only ever rises. The second key
            // comes from arguments around 29100 to 32100. A lookup of either string gives the same
            // integer. For example, after this line and the next, both UpdateDrive(38444) and
            // UpdateDrive(29111) map to 1.
            uriHeader[IconManager.UpdateDrive(38444)] = 1;
            uriHeader[IconManager.UpdateDrive(29111)] = 1;
            uriHeader[IconManager.UpdateDrive(38449)] = 2;
            uriHeader[IconManager.UpdateDrive(29124)] = 2;
            uriHeader[IconManager.UpdateDrive(38454)] = 3;
            uriHeader[IconManager.UpdateDrive(29141)] = 3;
            uriHeader[IconManager.UpdateDrive(38463)] = 4;
            uriHeader[IconManager.UpdateDrive(29162)] = 4;
            uriHeader[IconManager.UpdateDrive(38468)] = 5;
            uriHeader[IconManager.UpdateDrive(29175)] = 5;
            uriHeader[IconManager.UpdateDrive(38473)] = 6;
            uriHeader[IconManager.UpdateDrive(29190)] = 6;
            uriHeader[IconManager.UpdateDrive(38478)] = 7;
            // The second-key arguments are not in order. Here 29991 sits between 29190 and 29230,
            // so no rule predicts the lower argument of a value from its neighbours. Each such
            // argument has to be copied exactly as written if an entry is moved or added.
            uriHeader[IconManager.UpdateDrive(29991)] = 7;
            uriHeader[IconManager.UpdateDrive(38487)] = 8;
            uriHeader[IconManager.UpdateDrive(29230)] = 8;
            uriHeader[IconManager.UpdateDrive(38496)] = 9;
            uriHeader[IconManager.UpdateDrive(29249)] = 9;
            uriHeader[IconManager.UpdateDrive(38505)] = 10;
            uriHeader[IconManager.UpdateDrive(29270)] = 10;
            uriHeader[IconManager.UpdateDrive(38512)] = 11;
            uriHeader[IconManager.UpdateDrive(29287)] = 11;
            uriHeader[IconManager.UpdateDrive(38519)] = 12;
            uriHeader[IconManager.UpdateDrive(29296)] = 12;
            uriHeader[IconManager.UpdateDrive(38526)] = 13;
            // The argument 29307 is used again further down, for value 141. If both calls return
            // the same string, that later assignment replaces 13 with 141, and this key ends up
            // reading 141 once the method is done.
            uriHeader[IconManager.UpdateDrive(29307)] = 13;
            uriHeader[IconManager.UpdateDrive(38533)] = 14;
            uriHeader[IconManager.UpdateDrive(29320)] = 14;
            uriHeader[IconManager.UpdateDrive(38540)] = 15;
            uriHeader[IconManager.UpdateDrive(29333)] = 15;
            uriHeader[IconManager.UpdateDrive(38547)] = 16;
            uriHeader[IconManager.UpdateDrive(29344)] = 16;
            uriHeader[IconManager.UpdateDrive(38556)] = 17;
            uriHeader[IconManager.UpdateDrive(29353)] = 17;
            uriHeader[IconManager.UpdateDrive(38563)] = 18;
            uriHeader[IconManager.UpdateDrive(29360)] = 18;
            uriHeader[IconManager.UpdateDrive(38570)] = 19;
            uriHeader[IconManager.UpdateDrive(29367)] = 19;
            uriHeader[IconManager.UpdateDrive(38577)] = 20;
            uriHeader[IconManager.UpdateDrive(29378)] = 20;
            uriHeader[IconManager.UpdateDrive(38584)] = 21;
            uriHeader[IconManager.UpdateDrive(29387)] = 21;
            uriHeader[IconManager.UpdateDrive(38591)] = 22;
            uriHeader[IconManager.UpdateDrive(29396)] = 22;
            uriHeader[IconManager.UpdateDrive(38598)] = 23;
            uriHeader[IconManager.UpdateDrive(29403)] = 23;
            uriHeader[IconManager.UpdateDrive(38605)] = 24;
            uriHeader[IconManager.UpdateDrive(29414)] = 24;
            uriHeader[IconManager.UpdateDrive(38612)] = 25;
            uriHeader[IconManager.UpdateDrive(29425)] = 25;
            uriHeader[IconManager.UpdateDrive(38619)] = 26;
            uriHeader[IconManager.UpdateDrive(29434)] = 26;
            uriHeader[IconManager.UpdateDrive(38626)] = 27;
            uriHeader[IconManager.UpdateDrive(29445)] = 27;
            uriHeader[IconManager.UpdateDrive(38633)] = 28;
            uriHeader[IconManager.UpdateDrive(29464)] = 28;
            uriHeader[IconManager.UpdateDrive(38640)] = 29;
            uriHeader[IconManager.UpdateDrive(29473)] = 29;
            uriHeader[IconManager.UpdateDrive(38645)] = 30;
            uriHeader[IconManager.UpdateDrive(29484)] = 30;
            uriHeader[IconManager.UpdateDrive(38650)] = 31;
            uriHeader[IconManager.UpdateDrive(29499)] = 31;
            uriHeader[IconManager.UpdateDrive(38655)] = 32;
            uriHeader[IconManager.UpdateDrive(29516)] = 32;
            // From value 33 the first series rises by a steady 7 and the second series by a steady
            // 3. For example, value 40 gets 38667 + 7 × 6 = 38709 and 29524 + 3 × 6 = 29542, which
            // matches the pair written below. This regular run of the second series ends at value
            // 59 with 29599.
            uriHeader[IconManager.UpdateDrive(38660)] = 33;
            uriHeader[IconManager.UpdateDrive(29521)] = 33;
            uriHeader[IconManager.UpdateDrive(38667)] = 34;
            uriHeader[IconManager.UpdateDrive(29524)] = 34;
            uriHeader[IconManager.UpdateDrive(38674)] = 35;
            uriHeader[IconManager.UpdateDrive(29527)] = 35;
            uriHeader[IconManager.UpdateDrive(38681)] = 36;
            uriHeader[IconManager.UpdateDrive(29530)] = 36;
            uriHeader[IconManager.UpdateDrive(38688)] = 37;
            uriHeader[IconManager.UpdateDrive(29533)] = 37;
            uriHeader[IconManager.UpdateDrive(38695)] = 38;
            uriHeader[IconManager.UpdateDrive(29536)] = 38;
            uriHeader[IconManager.UpdateDrive(38702)] = 39;
            uriHeader[IconManager.UpdateDrive(29539)] = 39;
            uriHeader[IconManager.UpdateDrive(38709)] = 40;
            uriHeader[IconManager.UpdateDrive(29542)] = 40;
            uriHeader[IconManager.UpdateDrive(38716)] = 41;
            uriHeader[IconManager.UpdateDrive(29545)] = 41;
            uriHeader[IconManager.UpdateDrive(38723)] = 42;
            uriHeader[IconManager.UpdateDrive(29548)] = 42;
            uriHeader[IconManager.UpdateDrive(38730)] = 43;
            uriHeader[IconManager.UpdateDrive(29551)] = 43;
            uriHeader[IconManager.UpdateDrive(38737)] = 44;
            uriHeader[IconManager.UpdateDrive(29554)] = 44;
            uriHeader[IconManager.UpdateDrive(38744)] = 45;
            uriHeader[IconManager.UpdateDrive(29557)] = 45;
            uriHeader[IconManager.UpdateDrive(38751)] = 46;
            uriHeader[IconManager.UpdateDrive(29560)] = 46;
            uriHeader[IconManager.UpdateDrive(38758)] = 47;
            uriHeader[IconManager.UpdateDrive(29563)] = 47;
            uriHeader[IconManager.UpdateDrive(38765)] = 48;
            uriHeader[IconManager.UpdateDrive(29566)] = 48;
            uriHeader[IconManager.UpdateDrive(38772)] = 49;
            uriHeader[IconManager.UpdateDrive(29569)] = 49;
            uriHeader[IconManager.UpdateDrive(38779)] = 50;
            uriHeader[IconManager.UpdateDrive(29572)] = 50;
            uriHeader[IconManager.UpdateDrive(38786)] = 51;
            uriHeader[IconManager.UpdateDrive(29575)] = 51;
            uriHeader[IconManager.UpdateDrive(38793)] = 52;
            uriHeader[IconManager.UpdateDrive(29578)] = 52;
            uriHeader[IconManager.UpdateDrive(38800)] = 53;
            uriHeader[IconManager.UpdateDrive(29581)] = 53;
            uriHeader[IconManager.UpdateDrive(38807)] = 54;
            uriHeader[IconManager.UpdateDrive(29584)] = 54;
            uriHeader[IconManager.UpdateDrive(38814)] = 55;
            uriHeader[IconManager.UpdateDrive(29587)] = 55;
            uriHeader[IconManager.UpdateDrive(38821)] = 56;
            uriHeader[IconManager.UpdateDrive(29590)] = 56;
            uriHeader[IconManager.UpdateDrive(38828)] = 57;
            uriHeader[IconManager.UpdateDrive(29593)] = 57;
            uriHeader[IconManager.UpdateDrive(38835)] = 58;
            uriHeader[IconManager.UpdateDrive(29596)] = 58;
            uriHeader[IconManager.UpdateDrive(38842)] = 59;
            uriHeader[IconManager.UpdateDrive(29599)] = 59;
            // After 59 the second series jumps to 29622, 29641, 29666 and 29689. Meanwhile the
            // first series keeps its step of 7, so only the upper key of each pair can still be
            // worked out from the one before it.
            uriHeader[IconManager.UpdateDrive(38849)] = 60;
            uriHeader[IconManager.UpdateDrive(29622)] = 60;
            uriHeader[IconManager.UpdateDrive(38856)] = 61;
            uriHeader[IconManager.UpdateDrive(29641)] = 61;
            uriHeader[IconManager.UpdateDrive(38863)] = 62;
            uriHeader[IconManager.UpdateDrive(29666)] = 62;
            uriHeader[IconManager.UpdateDrive(38870)] = 63;
            uriHeader[IconManager.UpdateDrive(29689)] = 63;
            uriHeader[IconManager.UpdateDrive(38877)] = 64;
            // For value 64 the second argument is 30413, far outside the neighbouring 29689 to
            // 29729. Then from value 65 to value 91 the second series steps by 3 again, from 29729
            // to 29807. For example, 70 gets 29729 + 3 × 5 = 29744.
            uriHeader[IconManager.UpdateDrive(30413)] = 64;
            uriHeader[IconManager.UpdateDrive(38884)] = 65;
            uriHeader[IconManager.UpdateDrive(29729)] = 65;
            uriHeader[IconManager.UpdateDrive(38891)] = 66;
            uriHeader[IconManager.UpdateDrive(29732)] = 66;
            uriHeader[IconManager.UpdateDrive(38898)] = 67;
            uriHeader[IconManager.UpdateDrive(29735)] = 67;
            uriHeader[IconManager.UpdateDrive(38905)] = 68;
            uriHeader[IconManager.UpdateDrive(29738)] = 68;
            uriHeader[IconManager.UpdateDrive(38912)] = 69;
            uriHeader[IconManager.UpdateDrive(29741)] = 69;
            uriHeader[IconManager.UpdateDrive(38919)] = 70;
            uriHeader[IconManager.UpdateDrive(29744)] = 70;
            uriHeader[IconManager.UpdateDrive(38926)] = 71;
            uriHeader[IconManager.UpdateDrive(29747)] = 71;
            uriHeader[IconManager.UpdateDrive(38933)] = 72;
            uriHeader[IconManager.UpdateDrive(29750)] = 72;
            uriHeader[IconManager.UpdateDrive(38940)] = 73;
            uriHeader[IconManager.UpdateDrive(29753)] = 73;
            uriHeader[IconManager.UpdateDrive(38947)] = 74;
            uriHeader[IconManager.UpdateDrive(29756)] = 74;
            uriHeader[IconManager.UpdateDrive(38954)] = 75;
            uriHeader[IconManager.UpdateDrive(29759)] = 75;
            uriHeader[IconManager.UpdateDrive(38961)] = 76;
            uriHeader[IconManager.UpdateDrive(29762)] = 76;
            uriHeader[IconManager.UpdateDrive(38968)] = 77;
            uriHeader[IconManager.UpdateDrive(29765)] = 77;
            uriHeader[IconManager.UpdateDrive(38975)] = 78;
            uriHeader[IconManager.UpdateDrive(29768)] = 78;
            uriHeader[IconManager.UpdateDrive(38982)] = 79;
            uriHeader[IconManager.UpdateDrive(29771)] = 79;
            uriHeader[IconManager.UpdateDrive(38989)] = 80;
            uriHeader[IconManager.UpdateDrive(29774)] = 80;
            uriHeader[IconManager.UpdateDrive(38998)] = 81;
            uriHeader[IconManager.UpdateDrive(29777)] = 81;
            uriHeader[IconManager.UpdateDrive(39005)] = 82;
            uriHeader[IconManager.UpdateDrive(29780)] = 82;
            uriHeader[IconManager.UpdateDrive(39014)] = 83;
            uriHeader[IconManager.UpdateDrive(29783)] = 83;
            uriHeader[IconManager.UpdateDrive(39021)] = 84;
            uriHeader[IconManager.UpdateDrive(29786)] = 84;
            uriHeader[IconManager.UpdateDrive(39028)] = 85;
            uriHeader[IconManager.UpdateDrive(29789)] = 85;
            uriHeader[IconManager.UpdateDrive(39035)] = 86;
            uriHeader[IconManager.UpdateDrive(29792)] = 86;
            uriHeader[IconManager.UpdateDrive(39042)] = 87;
            uriHeader[IconManager.UpdateDrive(29795)] = 87;
            uriHeader[IconManager.UpdateDrive(39049)] = 88;
            uriHeader[IconManager.UpdateDrive(29798)] = 88;
            uriHeader[IconManager.UpdateDrive(39056)] = 89;
            uriHeader[IconManager.UpdateDrive(29801)] = 89;
            uriHeader[IconManager.UpdateDrive(39063)] = 90;
            uriHeader[IconManager.UpdateDrive(29804)] = 90;
            uriHeader[IconManager.UpdateDrive(39070)] = 91;
            uriHeader[IconManager.UpdateDrive(29807)] = 91;
            uriHeader[IconManager.UpdateDrive(39077)] = 92;
            uriHeader[IconManager.UpdateDrive(29826)] = 92;
            uriHeader[IconManager.UpdateDrive(39084)] = 93;
            uriHeader[IconManager.UpdateDrive(29833)] = 93;
            uriHeader[IconManager.UpdateDrive(39091)] = 94;
            uriHeader[IconManager.UpdateDrive(29854)] = 94;
            // Value 95 gets only the key from argument 30225. That same argument is also written
            // for 97, 109, 111, 112, 117 and 125. If every one of those calls returns the same
            // string, each later assignment replaces the value before it, and when the method ends
            // that key reads 125.
            uriHeader[IconManager.UpdateDrive(30225)] = 95;
            uriHeader[IconManager.UpdateDrive(39100)] = 96;
            // Value 96's second argument is 36199, well outside the 29000 to 32000 range the other
            // second keys use. Its first argument 39100 carries on the series by 7 from 39091,
            // skipping value 95, which got no key from that series.
            uriHeader[IconManager.UpdateDrive(36199)] = 96;
            uriHeader[IconManager.UpdateDrive(39107)] = 97;
            uriHeader[IconManager.UpdateDrive(30225)] = 97;
            uriHeader[IconManager.UpdateDrive(39114)] = 98;
            uriHeader[IconManager.UpdateDrive(30238)] = 98;
            uriHeader[IconManager.UpdateDrive(39121)] = 99;
            uriHeader[IconManager.UpdateDrive(29946)] = 99;
            uriHeader[IconManager.UpdateDrive(39128)] = 100;
            uriHeader[IconManager.UpdateDrive(30267)] = 100;
            uriHeader[IconManager.UpdateDrive(39135)] = 101;
            uriHeader[IconManager.UpdateDrive(30348)] = 101;
            uriHeader[IconManager.UpdateDrive(39142)] = 102;
            uriHeader[IconManager.UpdateDrive(30145)] = 102;
            uriHeader[IconManager.UpdateDrive(39151)] = 103;
            uriHeader[IconManager.UpdateDrive(30158)] = 103;
            uriHeader[IconManager.UpdateDrive(39158)] = 104;
            uriHeader[IconManager.UpdateDrive(30435)] = 104;
            uriHeader[IconManager.UpdateDrive(39167)] = 105;
            uriHeader[IconManager.UpdateDrive(30365)] = 105;
            uriHeader[IconManager.UpdateDrive(39174)] = 106;
            uriHeader[IconManager.UpdateDrive(31459)] = 106;
            uriHeader[IconManager.UpdateDrive(39181)] = 107;
            uriHeader[IconManager.UpdateDrive(30066)] = 107;
            uriHeader[IconManager.UpdateDrive(39188)] = 108;
            uriHeader[IconManager.UpdateDrive(30667)] = 108;
            uriHeader[IconManager.UpdateDrive(39195)] = 109;
            uriHeader[IconManager.UpdateDrive(30225)] = 109;
            // From 110 to 127 each value gets one key and the first series does not advance. The
            // arguments here are scattered across 29209 to 32037, and 30225 appears four times
            // among them. So fewer than 18 distinct keys may come out of this run, depending on
            // what UpdateDrive returns.
            uriHeader[IconManager.UpdateDrive(31572)] = 110;
            uriHeader[IconManager.UpdateDrive(30225)] = 111;
            uriHeader[IconManager.UpdateDrive(30225)] = 112;
            uriHeader[IconManager.UpdateDrive(29710)] = 113;
            uriHeader[IconManager.UpdateDrive(29209)] = 114;
            uriHeader[IconManager.UpdateDrive(30014)] = 115;
            uriHeader[IconManager.UpdateDrive(30292)] = 116;
            uriHeader[IconManager.UpdateDrive(30225)] = 117;
            uriHeader[IconManager.UpdateDrive(30132)] = 118;
            uriHeader[IconManager.UpdateDrive(30600)] = 119;
            uriHeader[IconManager.UpdateDrive(30456)] = 120;
            uriHeader[IconManager.UpdateDrive(30820)] = 121;
            uriHeader[IconManager.UpdateDrive(31924)] = 122;
            uriHeader[IconManager.UpdateDrive(30093)] = 123;
            uriHeader[IconManager.UpdateDrive(30745)] = 124;
            uriHeader[IconManager.UpdateDrive(30225)] = 125;
            uriHeader[IconManager.UpdateDrive(32037)] = 126;
            uriHeader[IconManager.UpdateDrive(31553)] = 127;
            // The run of assignments goes from 127 straight to 129, so no key in this method maps
            // to 128. From 129 the first series picks up at 39202 and grows by 9 per value (39211,
            // 39220, …). For example, value 140 gets 39202 + 9 × 11 = 39301.
            uriHeader[IconManager.UpdateDrive(39202)] = 129;
            uriHeader[IconManager.UpdateDrive(29875)] = 129;
            uriHeader[IconManager.UpdateDrive(39211)] = 130;
            uriHeader[IconManager.UpdateDrive(29896)] = 130;
            uriHeader[IconManager.UpdateDrive(39220)] = 131;
            uriHeader[IconManager.UpdateDrive(29905)] = 131;
            uriHeader[IconManager.UpdateDrive(39229)] = 132;
            uriHeader[IconManager.UpdateDrive(29974)] = 132;
            uriHeader[IconManager.UpdateDrive(39238)] = 133;
            uriHeader[IconManager.UpdateDrive(29939)] = 133;
            uriHeader[IconManager.UpdateDrive(39247)] = 134;
            uriHeader[IconManager.UpdateDrive(30925)] = 134;
            uriHeader[IconManager.UpdateDrive(39256)] = 135;
            uriHeader[IconManager.UpdateDrive(29959)] = 135;
            uriHeader[IconManager.UpdateDrive(39265)] = 136;
            uriHeader[IconManager.UpdateDrive(30510)] = 136;
            uriHeader[IconManager.UpdateDrive(39274)] = 137;
            uriHeader[IconManager.UpdateDrive(31101)] = 137;
            uriHeader[IconManager.UpdateDrive(39283)] = 138;
            uriHeader[IconManager.UpdateDrive(30618)] = 138;
            uriHeader[IconManager.UpdateDrive(39292)] = 139;
            uriHeader[IconManager.UpdateDrive(30039)] = 139;
            uriHeader[IconManager.UpdateDrive(39301)] = 140;
            uriHeader[IconManager.UpdateDrive(30794)] = 140;
            uriHeader[IconManager.UpdateDrive(39310)] = 141;
            // This is the second use of argument 29307; the first one mapped it to 13. Since this
            // assignment comes later, a shared string reads 141 when the method finishes, and the
            // earlier value 13 for that key does not remain.
            uriHeader[IconManager.UpdateDrive(29307)] = 141;
            uriHeader[IconManager.UpdateDrive(39319)] = 142;
            uriHeader[IconManager.UpdateDrive(31018)] = 142;
            uriHeader[IconManager.UpdateDrive(39328)] = 143;
            uriHeader[IconManager.UpdateDrive(30467)] = 143;
            uriHeader[IconManager.UpdateDrive(39337)] = 144;
            uriHeader[IconManager.UpdateDrive(30944)] = 144;
            uriHeader[IconManager.UpdateDrive(39346)] = 145;
            uriHeader[IconManager.UpdateDrive(30861)] = 145;
            uriHeader[IconManager.UpdateDrive(39355)] = 146;
            uriHeader[IconManager.UpdateDrive(30995)] = 146;
            uriHeader[IconManager.UpdateDrive(39364)] = 147;
            uriHeader[IconManager.UpdateDrive(31074)] = 147;
            uriHeader[IconManager.UpdateDrive(39373)] = 148;
            uriHeader[IconManager.UpdateDrive(30424)] = 148;
            uriHeader[IconManager.UpdateDrive(39382)] = 149;
            uriHeader[IconManager.UpdateDrive(30815)] = 149;
            uriHeader[IconManager.UpdateDrive(39391)] = 150;
            uriHeader[IconManager.UpdateDrive(30206)] = 150;
            uriHeader[IconManager.UpdateDrive(39400)] = 151;
            uriHeader[IconManager.UpdateDrive(30177)] = 151;
            uriHeader[IconManager.UpdateDrive(39409)] = 152;
            uriHeader[IconManager.UpdateDrive(30536)] = 152;
            uriHeader[IconManager.UpdateDrive(39418)] = 153;
            uriHeader[IconManager.UpdateDrive(30771)] = 153;
            uriHeader[IconManager.UpdateDrive(39427)] = 154;
            uriHeader[IconManager.UpdateDrive(30672)] = 154;
            uriHeader[IconManager.UpdateDrive(39436)] = 155;
            uriHeader[IconManager.UpdateDrive(30319)] = 155;
            uriHeader[IconManager.UpdateDrive(39445)] = 156;
            uriHeader[IconManager.UpdateDrive(30891)] = 156;
            uriHeader[IconManager.UpdateDrive(39454)] = 157;
            uriHeader[IconManager.UpdateDrive(30846)] = 157;
            uriHeader[IconManager.UpdateDrive(39463)] = 158;
            uriHeader[IconManager.UpdateDrive(30968)] = 158;
            uriHeader[IconManager.UpdateDrive(39472)] = 159;
            uriHeader[IconManager.UpdateDrive(30388)] = 159;
            uriHeader[IconManager.UpdateDrive(39481)] = 160;
            uriHeader[IconManager.UpdateDrive(31175)] = 160;
            // Here the first series steps by 18 instead of 9, from 39481 for value 160 to 39499
            // for value 161, and then goes back to steps of 9. The argument 39490 is not used in
            // this method, so values from 161 on are one step further along than counting from
            // 39202 would give.
            uriHeader[IconManager.UpdateDrive(39499)] = 161;
            uriHeader[IconManager.UpdateDrive(31133)] = 161;
            uriHeader[IconManager.UpdateDrive(39508)] = 162;
            uriHeader[IconManager.UpdateDrive(31199)] = 162;
            uriHeader[IconManager.UpdateDrive(39517)] = 163;
            uriHeader[IconManager.UpdateDrive(31156)] = 163;
            uriHeader[IconManager.UpdateDrive(39526)] = 164;
            uriHeader[IconManager.UpdateDrive(31188)] = 164;
            uriHeader[IconManager.UpdateDrive(39535)] = 165;
            uriHeader[IconManager.UpdateDrive(30613)] = 165;
            uriHeader[IconManager.UpdateDrive(39544)] = 166;
            uriHeader[IconManager.UpdateDrive(31212)] = 166;
            uriHeader[IconManager.UpdateDrive(39553)] = 167;
            uriHeader[IconManager.UpdateDrive(31284)] = 167;
            uriHeader[IconManager.UpdateDrive(39562)] = 168;
            uriHeader[IconManager.UpdateDrive(31229)] = 168;
            uriHeader[IconManager.UpdateDrive(39571)] = 169;
            uriHeader[IconManager.UpdateDrive(31242)] = 169;
            uriHeader[IconManager.UpdateDrive(39580)] = 170;
            uriHeader[IconManager.UpdateDrive(31265)] = 170;
            uriHeader[IconManager.UpdateDrive(39589)] = 171;
            uriHeader[IconManager.UpdateDrive(31352)] = 171;
            uriHeader[IconManager.UpdateDrive(39598)] = 172;
            uriHeader[IconManager.UpdateDrive(31297)] = 172;
            uriHeader[IconManager.UpdateDrive(39607)] = 173;
            uriHeader[IconManager.UpdateDrive(31310)] = 173;
            uriHeader[IconManager.UpdateDrive(39616)] = 174;
            uriHeader[IconManager.UpdateDrive(31333)] = 174;
            uriHeader[IconManager.UpdateDrive(39625)] = 175;
            uriHeader[IconManager.UpdateDrive(30839)] = 175;
            uriHeader[IconManager.UpdateDrive(39634)] = 176;
            uriHeader[IconManager.UpdateDrive(31365)] = 176;
            uriHeader[IconManager.UpdateDrive(39643)] = 177;
            uriHeader[IconManager.UpdateDrive(31433)] = 177;
            uriHeader[IconManager.UpdateDrive(39652)] = 178;
            uriHeader[IconManager.UpdateDrive(31378)] = 178;
            uriHeader[IconManager.UpdateDrive(39661)] = 179;
            uriHeader[IconManager.UpdateDrive(31391)] = 179;
            uriHeader[IconManager.UpdateDrive(39670)] = 180;
            uriHeader[IconManager.UpdateDrive(31446)] = 180;
            uriHeader[IconManager.UpdateDrive(39679)] = 181;
            uriHeader[IconManager.UpdateDrive(31414)] = 181;
            uriHeader[IconManager.UpdateDrive(39688)] = 182;
            uriHeader[IconManager.UpdateDrive(31057)] = 182;
            uriHeader[IconManager.UpdateDrive(39697)] = 183;
            uriHeader[IconManager.UpdateDrive(30654)] = 183;
            uriHeader[IconManager.UpdateDrive(39706)] = 184;
            uriHeader[IconManager.UpdateDrive(31527)] = 184;
            uriHeader[IconManager.UpdateDrive(39715)] = 185;
            uriHeader[IconManager.UpdateDrive(31472)] = 185;
            uriHeader[IconManager.UpdateDrive(39724)] = 186;
            uriHeader[IconManager.UpdateDrive(31485)] = 186;
            uriHeader[IconManager.UpdateDrive(39733)] = 187;
            uriHeader[IconManager.UpdateDrive(31508)] = 187;
            uriHeader[IconManager.UpdateDrive(39742)] = 188;
            uriHeader[IconManager.UpdateDrive(31540)] = 188;
            uriHeader[IconManager.UpdateDrive(39751)] = 189;
            uriHeader[IconManager.UpdateDrive(30880)] = 189;
            uriHeader[IconManager.UpdateDrive(39760)] = 190;
            uriHeader[IconManager.UpdateDrive(30750)] = 190;
            uriHeader[IconManager.UpdateDrive(39769)] = 191;
            uriHeader[IconManager.UpdateDrive(31640)] = 191;
            uriHeader[IconManager.UpdateDrive(39778)] = 192;
            uriHeader[IconManager.UpdateDrive(31585)] = 192;
            uriHeader[IconManager.UpdateDrive(39787)] = 193;
            uriHeader[IconManager.UpdateDrive(31598)] = 193;
            uriHeader[IconManager.UpdateDrive(39796)] = 194;
            uriHeader[IconManager.UpdateDrive(31664)] = 194;
            uriHeader[IconManager.UpdateDrive(39805)] = 195;
            uriHeader[IconManager.UpdateDrive(31621)] = 195;
            uriHeader[IconManager.UpdateDrive(39814)] = 196;
            uriHeader[IconManager.UpdateDrive(31653)] = 196;
            uriHeader[IconManager.UpdateDrive(39823)] = 197;
            uriHeader[IconManager.UpdateDrive(30697)] = 197;
            uriHeader[IconManager.UpdateDrive(39832)] = 198;
            uriHeader[IconManager.UpdateDrive(31677)] = 198;
            uriHeader[IconManager.UpdateDrive(39841)] = 199;
            uriHeader[IconManager.UpdateDrive(31749)] = 199;
            uriHeader[IconManager.UpdateDrive(39850)] = 200;
            uriHeader[IconManager.UpdateDrive(31694)] = 200;
            uriHeader[IconManager.UpdateDrive(39859)] = 201;
            uriHeader[IconManager.UpdateDrive(31707)] = 201;
            uriHeader[IconManager.UpdateDrive(39868)] = 202;
            uriHeader[IconManager.UpdateDrive(31730)] = 202;
            uriHeader[IconManager.UpdateDrive(39877)] = 203;
            uriHeader[IconManager.UpdateDrive(31817)] = 203;
            uriHeader[IconManager.UpdateDrive(39886)] = 204;
            uriHeader[IconManager.UpdateDrive(31762)] = 204;
            uriHeader[IconManager.UpdateDrive(39895)] = 205;
            uriHeader[IconManager.UpdateDrive(31775)] = 205;
            uriHeader[IconManager.UpdateDrive(39904)] = 206;
            uriHeader[IconManager.UpdateDrive(31798)] = 206;
            // Value 207 gets only the key from 31050, while the first series goes directly from
            // 39904 for 206 to 39913 for 208. So 208 and every value after it sit in the first
            // series where plain counting from 39202 would have placed 207.
            uriHeader[IconManager.UpdateDrive(31050)] = 207;
            uriHeader[IconManager.UpdateDrive(39913)] = 208;
            uriHeader[IconManager.UpdateDrive(31830)] = 208;
            uriHeader[IconManager.UpdateDrive(39922)] = 209;
            uriHeader[IconManager.UpdateDrive(31898)] = 209;
            uriHeader[IconManager.UpdateDrive(39931)] = 210;
            uriHeader[IconManager.UpdateDrive(31843)] = 210;
            uriHeader[IconManager.UpdateDrive(39940)] = 211;
            uriHeader[IconManager.UpdateDrive(31856)] = 211;
            uriHeader[IconManager.UpdateDrive(39949)] = 212;
            uriHeader[IconManager.UpdateDrive(31911)] = 212;
            uriHeader[IconManager.UpdateDrive(39958)] = 213;
            uriHeader[IconManager.UpdateDrive(31879)] = 213;
            uriHeader[IconManager.UpdateDrive(39967)] = 214;
            uriHeader[IconManager.UpdateDrive(30912)] = 214;
            uriHeader[IconManager.UpdateDrive(39976)] = 215;
            uriHeader[IconManager.UpdateDrive(30732)] = 215;
            // The last pairs keep the same layout: the first argument rises by 9 (39985, 39994,
            // 40003, 40012, 40021 for 216 to 220), and the second is taken from the scattered
            // lower range.
            uriHeader[IconManager.UpdateDrive(39985)] = 216;
            uriHeader[IconManager.UpdateDrive(31992)] = 216;
            uriHeader[IconManager.UpdateDrive(39994)] = 217;
            uriHeader[IconManager.UpdateDrive(31937)] = 217;
            uriHeader[IconManager.UpdateDrive(40003)] = 218;
            uriHeader[IconManager.UpdateDrive(31950)] = 218;
            uriHeader[IconManager.UpdateDrive(40012)] = 219;
            uriHeader[IconManager.UpdateDrive(31973)] = 219;
            uriHeader[IconManager.UpdateDrive(40021)] = 220;
            uriHeader[IconManager.UpdateDrive(32005)] = 220;
            uriHeader[IconManager.UpdateDrive(40030)] = 221;
            uriHeader[IconManager.UpdateDrive(30957)] = 221;
            // Value 222 gets a single key and is the largest value in the table. After this line
            // the dictionary holds one entry for each distinct string the calls returned. That is
            // at most the number of assignments above, and fewer whenever arguments such as 30225
            // or 29307 repeat and give equal strings.
            uriHeader[IconManager.UpdateDrive(32018)] = 222;
        }
    }
}
