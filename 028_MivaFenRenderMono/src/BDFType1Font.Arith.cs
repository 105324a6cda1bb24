/*
 * Builds a lookup table that maps strings to small integer codes. The single method replaces the
 * static field addressAvailable with a new Dictionary<string, int> and fills it one entry at a
 * time. Each key is the string that PaneStack.CloneDirectory returns for a numeric argument. Most
 * codes are assigned from two lines, so a lookup by either key gives the same number, and the
 * reverse direction is not one-to-one. The codes set here run from 0 to 94 and from 129 to 222.
 * Because every assignment goes through the indexer, a key that comes up again takes the later
 * code.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class DialogCollection : PluginResolver
    {
        /// <summary>
        /// Rebuilds the table from scratch on every call. Nothing is read back or merged from an
        /// earlier table, so entries that an earlier call or other code added to the old dictionary
        /// are absent from the new one. The method is static, takes no arguments, returns nothing,
        /// and works only through the field and the CloneDirectory calls.
        /// </summary>
        static void DetachEmulator() {
// A new instance is created instead of clearing the old one. Any code still holding a reference to
// the previous dictionary keeps seeing its old contents. No comparer is passed, so keys are
// matched with the default string equality, which is ordinal and case-sensitive. The field is
// assigned before any entry is added. If a CloneDirectory call throws, or returns null (the
// indexer rejects a null key), the field is left holding only the entries added up to that point.
addressAvailable=new System.Collections.Generic.Dictionary<string, int>();
// The codes start at 0. Entries are added in roughly ascending code order, but the dictionary
// keeps no usable order, so anything that needs the codes sorted must sort them itself.
addressAvailable[PaneStack.CloneDirectory(29100)]=0;
addressAvailable[PaneStack.CloneDirectory(29111)]=1;
// This line and the next give code 2 to two different keys. With the arguments 36208 and 29124,
// looking up either resulting string returns 2. Removing one of the pair leaves the code reachable
// only through the other key.
addressAvailable[PaneStack.CloneDirectory(36208)]=2;
addressAvailable[PaneStack.CloneDirectory(29124)]=2;
// Codes 3, 5, 6, 8, 9, 11 and 12 each come from a single line, so each of them has only one key
// leading to it.
addressAvailable[PaneStack.CloneDirectory(29141)]=3;
addressAvailable[PaneStack.CloneDirectory(36227)]=4;
addressAvailable[PaneStack.CloneDirectory(29162)]=4;
addressAvailable[PaneStack.CloneDirectory(29175)]=5;
addressAvailable[PaneStack.CloneDirectory(29190)]=6;
addressAvailable[PaneStack.CloneDirectory(36250)]=7;
addressAvailable[PaneStack.CloneDirectory(29991)]=7;
addressAvailable[PaneStack.CloneDirectory(29230)]=8;
addressAvailable[PaneStack.CloneDirectory(29249)]=9;
addressAvailable[PaneStack.CloneDirectory(36267)]=10;
addressAvailable[PaneStack.CloneDirectory(29270)]=10;
addressAvailable[PaneStack.CloneDirectory(29287)]=11;
addressAvailable[PaneStack.CloneDirectory(29296)]=12;
addressAvailable[PaneStack.CloneDirectory(31039)]=13;
// The argument 29307 is assigned 13 here, and it is assigned again later in this method with 141.
// The indexer overwrites instead of throwing, so once the method finishes this key reads 141. That
// holds as long as CloneDirectory returns equal strings for equal arguments. Code 13 then stays
// reachable only through the key from 31039.
addressAvailable[PaneStack.CloneDirectory(29307)]=13;
// From code 14 through code 31 every code is set by exactly one line, and each line raises the
// code by one.
addressAvailable[PaneStack.CloneDirectory(29320)]=14;
addressAvailable[PaneStack.CloneDirectory(29333)]=15;
addressAvailable[PaneStack.CloneDirectory(29344)]=16;
addressAvailable[PaneStack.CloneDirectory(29353)]=17;
addressAvailable[PaneStack.CloneDirectory(29360)]=18;
addressAvailable[PaneStack.CloneDirectory(29367)]=19;
addressAvailable[PaneStack.CloneDirectory(29378)]=20;
addressAvailable[PaneStack.CloneDirectory(29387)]=21;
addressAvailable[PaneStack.CloneDirectory(29396)]=22;
addressAvailable[PaneStack.CloneDirectory(29403)]=23;
addressAvailable[PaneStack.CloneDirectory(29414)]=24;
addressAvailable[PaneStack.CloneDirectory(29425)]=25;
addressAvailable[PaneStack.CloneDirectory(29434)]=26;
addressAvailable[PaneStack.CloneDirectory(29445)]=27;
addressAvailable[PaneStack.CloneDirectory(29464)]=28;
addressAvailable[PaneStack.CloneDirectory(29473)]=29;
addressAvailable[PaneStack.CloneDirectory(29484)]=30;
addressAvailable[PaneStack.CloneDirectory(29499)]=31;
// From code 32 the two-keys-per-code pattern resumes. Each code appears on two lines in a row, and
// the first line of each pair takes an argument in the 36000 range.
addressAvailable[PaneStack.CloneDirectory(36292)]=32;
addressAvailable[PaneStack.CloneDirectory(29516)]=32;
addressAvailable[PaneStack.CloneDirectory(36311)]=33;
addressAvailable[PaneStack.CloneDirectory(29521)]=33;
addressAvailable[PaneStack.CloneDirectory(36322)]=34;
addressAvailable[PaneStack.CloneDirectory(29524)]=34;
addressAvailable[PaneStack.CloneDirectory(36331)]=35;
addressAvailable[PaneStack.CloneDirectory(29527)]=35;
addressAvailable[PaneStack.CloneDirectory(35972)]=36;
addressAvailable[PaneStack.CloneDirectory(29530)]=36;
addressAvailable[PaneStack.CloneDirectory(36338)]=37;
addressAvailable[PaneStack.CloneDirectory(29533)]=37;
addressAvailable[PaneStack.CloneDirectory(36353)]=38;
addressAvailable[PaneStack.CloneDirectory(29536)]=38;
addressAvailable[PaneStack.CloneDirectory(36360)]=39;
addressAvailable[PaneStack.CloneDirectory(29539)]=39;
addressAvailable[PaneStack.CloneDirectory(36371)]=40;
addressAvailable[PaneStack.CloneDirectory(29542)]=40;
addressAvailable[PaneStack.CloneDirectory(36378)]=41;
addressAvailable[PaneStack.CloneDirectory(29545)]=41;
addressAvailable[PaneStack.CloneDirectory(36387)]=42;
addressAvailable[PaneStack.CloneDirectory(29548)]=42;
addressAvailable[PaneStack.CloneDirectory(36400)]=43;
addressAvailable[PaneStack.CloneDirectory(29551)]=43;
addressAvailable[PaneStack.CloneDirectory(36411)]=44;
addressAvailable[PaneStack.CloneDirectory(29554)]=44;
addressAvailable[PaneStack.CloneDirectory(36424)]=45;
addressAvailable[PaneStack.CloneDirectory(29557)]=45;
addressAvailable[PaneStack.CloneDirectory(36429)]=46;
addressAvailable[PaneStack.CloneDirectory(29560)]=46;
addressAvailable[PaneStack.CloneDirectory(36434)]=47;
addressAvailable[PaneStack.CloneDirectory(29563)]=47;
addressAvailable[PaneStack.CloneDirectory(36449)]=48;
addressAvailable[PaneStack.CloneDirectory(29566)]=48;
addressAvailable[PaneStack.CloneDirectory(36454)]=49;
addressAvailable[PaneStack.CloneDirectory(29569)]=49;
addressAvailable[PaneStack.CloneDirectory(36465)]=50;
addressAvailable[PaneStack.CloneDirectory(29572)]=50;
addressAvailable[PaneStack.CloneDirectory(36472)]=51;
addressAvailable[PaneStack.CloneDirectory(29575)]=51;
addressAvailable[PaneStack.CloneDirectory(36483)]=52;
addressAvailable[PaneStack.CloneDirectory(29578)]=52;
addressAvailable[PaneStack.CloneDirectory(36490)]=53;
addressAvailable[PaneStack.CloneDirectory(29581)]=53;
addressAvailable[PaneStack.CloneDirectory(36505)]=54;
addressAvailable[PaneStack.CloneDirectory(29584)]=54;
addressAvailable[PaneStack.CloneDirectory(35923)]=55;
addressAvailable[PaneStack.CloneDirectory(29587)]=55;
addressAvailable[PaneStack.CloneDirectory(36518)]=56;
addressAvailable[PaneStack.CloneDirectory(29590)]=56;
addressAvailable[PaneStack.CloneDirectory(36523)]=57;
addressAvailable[PaneStack.CloneDirectory(29593)]=57;
addressAvailable[PaneStack.CloneDirectory(36530)]=58;
addressAvailable[PaneStack.CloneDirectory(29596)]=58;
// Code 59 is set by one line only and breaks the pairing. Lookups for 59 succeed only with this
// one key.
addressAvailable[PaneStack.CloneDirectory(29599)]=59;
addressAvailable[PaneStack.CloneDirectory(36539)]=60;
addressAvailable[PaneStack.CloneDirectory(29622)]=60;
// Codes 61 and 63 also come from single lines, between the paired codes 60 and 62.
addressAvailable[PaneStack.CloneDirectory(29641)]=61;
addressAvailable[PaneStack.CloneDirectory(36558)]=62;
addressAvailable[PaneStack.CloneDirectory(29666)]=62;
addressAvailable[PaneStack.CloneDirectory(29689)]=63;
addressAvailable[PaneStack.CloneDirectory(36585)]=64;
addressAvailable[PaneStack.CloneDirectory(30413)]=64;
addressAvailable[PaneStack.CloneDirectory(36604)]=65;
addressAvailable[PaneStack.CloneDirectory(29729)]=65;
addressAvailable[PaneStack.CloneDirectory(36615)]=66;
addressAvailable[PaneStack.CloneDirectory(29732)]=66;
addressAvailable[PaneStack.CloneDirectory(36624)]=67;
addressAvailable[PaneStack.CloneDirectory(29735)]=67;
addressAvailable[PaneStack.CloneDirectory(36631)]=68;
addressAvailable[PaneStack.CloneDirectory(29738)]=68;
addressAvailable[PaneStack.CloneDirectory(36642)]=69;
addressAvailable[PaneStack.CloneDirectory(29741)]=69;
addressAvailable[PaneStack.CloneDirectory(36657)]=70;
addressAvailable[PaneStack.CloneDirectory(29744)]=70;
addressAvailable[PaneStack.CloneDirectory(36664)]=71;
addressAvailable[PaneStack.CloneDirectory(29747)]=71;
addressAvailable[PaneStack.CloneDirectory(36675)]=72;
addressAvailable[PaneStack.CloneDirectory(29750)]=72;
addressAvailable[PaneStack.CloneDirectory(36682)]=73;
addressAvailable[PaneStack.CloneDirectory(29753)]=73;
addressAvailable[PaneStack.CloneDirectory(36691)]=74;
addressAvailable[PaneStack.CloneDirectory(29756)]=74;
addressAvailable[PaneStack.CloneDirectory(36700)]=75;
addressAvailable[PaneStack.CloneDirectory(29759)]=75;
addressAvailable[PaneStack.CloneDirectory(36711)]=76;
addressAvailable[PaneStack.CloneDirectory(29762)]=76;
// The argument 30815 is given 77 here and 149 further down. Under the same equal-arguments
// condition, the later assignment wins, so this key ends at 149. Code 77 is then reached only
// through the key from 29765.
addressAvailable[PaneStack.CloneDirectory(30815)]=77;
addressAvailable[PaneStack.CloneDirectory(29765)]=77;
addressAvailable[PaneStack.CloneDirectory(36724)]=78;
addressAvailable[PaneStack.CloneDirectory(29768)]=78;
addressAvailable[PaneStack.CloneDirectory(36729)]=79;
addressAvailable[PaneStack.CloneDirectory(29771)]=79;
addressAvailable[PaneStack.CloneDirectory(35901)]=80;
addressAvailable[PaneStack.CloneDirectory(29774)]=80;
addressAvailable[PaneStack.CloneDirectory(36744)]=81;
addressAvailable[PaneStack.CloneDirectory(29777)]=81;
addressAvailable[PaneStack.CloneDirectory(36755)]=82;
addressAvailable[PaneStack.CloneDirectory(29780)]=82;
addressAvailable[PaneStack.CloneDirectory(36762)]=83;
addressAvailable[PaneStack.CloneDirectory(29783)]=83;
addressAvailable[PaneStack.CloneDirectory(36773)]=84;
addressAvailable[PaneStack.CloneDirectory(29786)]=84;
addressAvailable[PaneStack.CloneDirectory(36780)]=85;
addressAvailable[PaneStack.CloneDirectory(29789)]=85;
addressAvailable[PaneStack.CloneDirectory(36795)]=86;
addressAvailable[PaneStack.CloneDirectory(29792)]=86;
addressAvailable[PaneStack.CloneDirectory(36808)]=87;
addressAvailable[PaneStack.CloneDirectory(29795)]=87;
addressAvailable[PaneStack.CloneDirectory(36819)]=88;
addressAvailable[PaneStack.CloneDirectory(29798)]=88;
addressAvailable[PaneStack.CloneDirectory(36824)]=89;
addressAvailable[PaneStack.CloneDirectory(29801)]=89;
addressAvailable[PaneStack.CloneDirectory(36831)]=90;
addressAvailable[PaneStack.CloneDirectory(29804)]=90;
// Codes 91, 92 and 93 each come from a single line.
addressAvailable[PaneStack.CloneDirectory(29807)]=91;
addressAvailable[PaneStack.CloneDirectory(29826)]=92;
addressAvailable[PaneStack.CloneDirectory(29833)]=93;
addressAvailable[PaneStack.CloneDirectory(36840)]=94;
addressAvailable[PaneStack.CloneDirectory(29854)]=94;
// The codes jump from 94 to 129. No line in this method produces any code from 95 to 128. Code
// that turns those numbers back into keys, or expects every number in between to be present, finds
// nothing for that range.
addressAvailable[PaneStack.CloneDirectory(36855)]=129;
addressAvailable[PaneStack.CloneDirectory(29875)]=129;
addressAvailable[PaneStack.CloneDirectory(36872)]=130;
addressAvailable[PaneStack.CloneDirectory(29896)]=130;
addressAvailable[PaneStack.CloneDirectory(35800)]=131;
addressAvailable[PaneStack.CloneDirectory(29905)]=131;
addressAvailable[PaneStack.CloneDirectory(29922)]=132;
addressAvailable[PaneStack.CloneDirectory(29974)]=132;
addressAvailable[PaneStack.CloneDirectory(35783)]=133;
addressAvailable[PaneStack.CloneDirectory(29939)]=133;
addressAvailable[PaneStack.CloneDirectory(29946)]=134;
addressAvailable[PaneStack.CloneDirectory(30925)]=134;
addressAvailable[PaneStack.CloneDirectory(36885)]=135;
addressAvailable[PaneStack.CloneDirectory(29959)]=135;
addressAvailable[PaneStack.CloneDirectory(36894)]=136;
addressAvailable[PaneStack.CloneDirectory(30510)]=136;
addressAvailable[PaneStack.CloneDirectory(36909)]=137;
addressAvailable[PaneStack.CloneDirectory(31101)]=137;
addressAvailable[PaneStack.CloneDirectory(36920)]=138;
addressAvailable[PaneStack.CloneDirectory(30618)]=138;
addressAvailable[PaneStack.CloneDirectory(36931)]=139;
addressAvailable[PaneStack.CloneDirectory(30039)]=139;
addressAvailable[PaneStack.CloneDirectory(36950)]=140;
// The argument 30794 is assigned 140 here and reassigned 184 further on. If the returned strings
// are equal, the key ends at 184 and code 140 keeps only the key from 36950.
addressAvailable[PaneStack.CloneDirectory(30794)]=140;
addressAvailable[PaneStack.CloneDirectory(36969)]=141;
// This is the second assignment for the argument 29307. It replaces the earlier 13 with 141, so
// this key and the one from 36969 both read 141 after the method returns.
addressAvailable[PaneStack.CloneDirectory(29307)]=141;
addressAvailable[PaneStack.CloneDirectory(36984)]=142;
addressAvailable[PaneStack.CloneDirectory(31018)]=142;
addressAvailable[PaneStack.CloneDirectory(37005)]=143;
addressAvailable[PaneStack.CloneDirectory(30467)]=143;
// Codes 144 and 145 each come from one line, so each has a single key.
addressAvailable[PaneStack.CloneDirectory(30944)]=144;
addressAvailable[PaneStack.CloneDirectory(30861)]=145;
addressAvailable[PaneStack.CloneDirectory(37024)]=146;
addressAvailable[PaneStack.CloneDirectory(30995)]=146;
addressAvailable[PaneStack.CloneDirectory(35819)]=147;
addressAvailable[PaneStack.CloneDirectory(31074)]=147;
// The argument 31057 is assigned 148 here and 183 later. If the strings match, the key ends at 183
// and code 148 is left with the key from 30424.
addressAvailable[PaneStack.CloneDirectory(31057)]=148;
addressAvailable[PaneStack.CloneDirectory(30424)]=148;
addressAvailable[PaneStack.CloneDirectory(37037)]=149;
// This is the second assignment for the argument 30815. It overwrites 77 with 149, so the strings
// from 37037 and 30815 both map to 149.
addressAvailable[PaneStack.CloneDirectory(30815)]=149;
addressAvailable[PaneStack.CloneDirectory(35844)]=150;
addressAvailable[PaneStack.CloneDirectory(30206)]=150;
addressAvailable[PaneStack.CloneDirectory(30225)]=151;
addressAvailable[PaneStack.CloneDirectory(30177)]=151;
// The argument 30912 is assigned 152 here and 215 later. If the strings match, the key ends at 215
// and code 152 keeps only the key from 30536.
addressAvailable[PaneStack.CloneDirectory(30912)]=152;
addressAvailable[PaneStack.CloneDirectory(30536)]=152;
addressAvailable[PaneStack.CloneDirectory(35766)]=153;
addressAvailable[PaneStack.CloneDirectory(30771)]=153;
addressAvailable[PaneStack.CloneDirectory(37062)]=154;
addressAvailable[PaneStack.CloneDirectory(30672)]=154;
addressAvailable[PaneStack.CloneDirectory(35949)]=155;
addressAvailable[PaneStack.CloneDirectory(30319)]=155;
addressAvailable[PaneStack.CloneDirectory(30348)]=156;
addressAvailable[PaneStack.CloneDirectory(30891)]=156;
addressAvailable[PaneStack.CloneDirectory(37085)]=157;
addressAvailable[PaneStack.CloneDirectory(30846)]=157;
addressAvailable[PaneStack.CloneDirectory(37108)]=158;
addressAvailable[PaneStack.CloneDirectory(30968)]=158;
addressAvailable[PaneStack.CloneDirectory(37133)]=159;
addressAvailable[PaneStack.CloneDirectory(30388)]=159;
addressAvailable[PaneStack.CloneDirectory(37162)]=160;
addressAvailable[PaneStack.CloneDirectory(31175)]=160;
addressAvailable[PaneStack.CloneDirectory(37173)]=161;
addressAvailable[PaneStack.CloneDirectory(31120)]=161;
addressAvailable[PaneStack.CloneDirectory(37190)]=162;
addressAvailable[PaneStack.CloneDirectory(31133)]=162;
addressAvailable[PaneStack.CloneDirectory(37207)]=163;
addressAvailable[PaneStack.CloneDirectory(31199)]=163;
addressAvailable[PaneStack.CloneDirectory(37230)]=164;
addressAvailable[PaneStack.CloneDirectory(31156)]=164;
addressAvailable[PaneStack.CloneDirectory(37259)]=165;
addressAvailable[PaneStack.CloneDirectory(31188)]=165;
addressAvailable[PaneStack.CloneDirectory(37280)]=166;
addressAvailable[PaneStack.CloneDirectory(30613)]=166;
addressAvailable[PaneStack.CloneDirectory(37297)]=167;
addressAvailable[PaneStack.CloneDirectory(31212)]=167;
addressAvailable[PaneStack.CloneDirectory(37322)]=168;
addressAvailable[PaneStack.CloneDirectory(31284)]=168;
addressAvailable[PaneStack.CloneDirectory(37333)]=169;
addressAvailable[PaneStack.CloneDirectory(31229)]=169;
addressAvailable[PaneStack.CloneDirectory(37362)]=170;
addressAvailable[PaneStack.CloneDirectory(31242)]=170;
addressAvailable[PaneStack.CloneDirectory(37391)]=171;
addressAvailable[PaneStack.CloneDirectory(31265)]=171;
addressAvailable[PaneStack.CloneDirectory(37410)]=172;
addressAvailable[PaneStack.CloneDirectory(31352)]=172;
addressAvailable[PaneStack.CloneDirectory(37435)]=173;
addressAvailable[PaneStack.CloneDirectory(31297)]=173;
addressAvailable[PaneStack.CloneDirectory(37460)]=174;
addressAvailable[PaneStack.CloneDirectory(31310)]=174;
addressAvailable[PaneStack.CloneDirectory(37475)]=175;
addressAvailable[PaneStack.CloneDirectory(31333)]=175;
addressAvailable[PaneStack.CloneDirectory(37496)]=176;
addressAvailable[PaneStack.CloneDirectory(30839)]=176;
addressAvailable[PaneStack.CloneDirectory(37507)]=177;
addressAvailable[PaneStack.CloneDirectory(31365)]=177;
addressAvailable[PaneStack.CloneDirectory(37524)]=178;
addressAvailable[PaneStack.CloneDirectory(31433)]=178;
addressAvailable[PaneStack.CloneDirectory(37551)]=179;
addressAvailable[PaneStack.CloneDirectory(31378)]=179;
addressAvailable[PaneStack.CloneDirectory(37580)]=180;
addressAvailable[PaneStack.CloneDirectory(31391)]=180;
addressAvailable[PaneStack.CloneDirectory(35886)]=181;
addressAvailable[PaneStack.CloneDirectory(31446)]=181;
addressAvailable[PaneStack.CloneDirectory(35934)]=182;
addressAvailable[PaneStack.CloneDirectory(31414)]=182;
addressAvailable[PaneStack.CloneDirectory(37609)]=183;
// This is the second assignment for the argument 31057. It replaces 148 with 183, so this key now
// sits alongside the key from 37609.
addressAvailable[PaneStack.CloneDirectory(31057)]=183;
// This is the second assignment for the argument 30794. It replaces 140 with 184, and the key
// shares code 184 with the key from 30654.
addressAvailable[PaneStack.CloneDirectory(30794)]=184;
addressAvailable[PaneStack.CloneDirectory(30654)]=184;
addressAvailable[PaneStack.CloneDirectory(37624)]=185;
addressAvailable[PaneStack.CloneDirectory(31527)]=185;
addressAvailable[PaneStack.CloneDirectory(37645)]=186;
addressAvailable[PaneStack.CloneDirectory(31472)]=186;
addressAvailable[PaneStack.CloneDirectory(37664)]=187;
addressAvailable[PaneStack.CloneDirectory(31485)]=187;
addressAvailable[PaneStack.CloneDirectory(37689)]=188;
addressAvailable[PaneStack.CloneDirectory(31508)]=188;
addressAvailable[PaneStack.CloneDirectory(37714)]=189;
addressAvailable[PaneStack.CloneDirectory(31540)]=189;
addressAvailable[PaneStack.CloneDirectory(37735)]=190;
addressAvailable[PaneStack.CloneDirectory(30880)]=190;
addressAvailable[PaneStack.CloneDirectory(37762)]=191;
addressAvailable[PaneStack.CloneDirectory(30750)]=191;
addressAvailable[PaneStack.CloneDirectory(36016)]=192;
addressAvailable[PaneStack.CloneDirectory(31640)]=192;
addressAvailable[PaneStack.CloneDirectory(37787)]=193;
addressAvailable[PaneStack.CloneDirectory(31585)]=193;
addressAvailable[PaneStack.CloneDirectory(37806)]=194;
addressAvailable[PaneStack.CloneDirectory(31598)]=194;
addressAvailable[PaneStack.CloneDirectory(37831)]=195;
addressAvailable[PaneStack.CloneDirectory(31664)]=195;
addressAvailable[PaneStack.CloneDirectory(37858)]=196;
addressAvailable[PaneStack.CloneDirectory(31621)]=196;
addressAvailable[PaneStack.CloneDirectory(35867)]=197;
addressAvailable[PaneStack.CloneDirectory(31653)]=197;
addressAvailable[PaneStack.CloneDirectory(37885)]=198;
addressAvailable[PaneStack.CloneDirectory(30697)]=198;
addressAvailable[PaneStack.CloneDirectory(37908)]=199;
addressAvailable[PaneStack.CloneDirectory(31677)]=199;
addressAvailable[PaneStack.CloneDirectory(37931)]=200;
addressAvailable[PaneStack.CloneDirectory(31749)]=200;
addressAvailable[PaneStack.CloneDirectory(37954)]=201;
addressAvailable[PaneStack.CloneDirectory(31694)]=201;
addressAvailable[PaneStack.CloneDirectory(37981)]=202;
addressAvailable[PaneStack.CloneDirectory(31707)]=202;
addressAvailable[PaneStack.CloneDirectory(38008)]=203;
addressAvailable[PaneStack.CloneDirectory(31730)]=203;
addressAvailable[PaneStack.CloneDirectory(38035)]=204;
addressAvailable[PaneStack.CloneDirectory(31817)]=204;
addressAvailable[PaneStack.CloneDirectory(38058)]=205;
addressAvailable[PaneStack.CloneDirectory(31762)]=205;
addressAvailable[PaneStack.CloneDirectory(38083)]=206;
addressAvailable[PaneStack.CloneDirectory(31775)]=206;
addressAvailable[PaneStack.CloneDirectory(38106)]=207;
addressAvailable[PaneStack.CloneDirectory(31798)]=207;
// Code 208 comes from a single line, between the paired codes 207 and 209.
addressAvailable[PaneStack.CloneDirectory(31050)]=208;
addressAvailable[PaneStack.CloneDirectory(38121)]=209;
addressAvailable[PaneStack.CloneDirectory(31830)]=209;
addressAvailable[PaneStack.CloneDirectory(35906)]=210;
addressAvailable[PaneStack.CloneDirectory(31898)]=210;
addressAvailable[PaneStack.CloneDirectory(38142)]=211;
addressAvailable[PaneStack.CloneDirectory(31843)]=211;
addressAvailable[PaneStack.CloneDirectory(38163)]=212;
addressAvailable[PaneStack.CloneDirectory(31856)]=212;
addressAvailable[PaneStack.CloneDirectory(38184)]=213;
addressAvailable[PaneStack.CloneDirectory(31911)]=213;
addressAvailable[PaneStack.CloneDirectory(38205)]=214;
addressAvailable[PaneStack.CloneDirectory(31879)]=214;
addressAvailable[PaneStack.CloneDirectory(38230)]=215;
// This is the second assignment for the argument 30912. It replaces 152 with 215, so this key and
// the one from 38230 both read 215.
addressAvailable[PaneStack.CloneDirectory(30912)]=215;
addressAvailable[PaneStack.CloneDirectory(38255)]=216;
addressAvailable[PaneStack.CloneDirectory(30732)]=216;
addressAvailable[PaneStack.CloneDirectory(38280)]=217;
addressAvailable[PaneStack.CloneDirectory(31992)]=217;
addressAvailable[PaneStack.CloneDirectory(38309)]=218;
addressAvailable[PaneStack.CloneDirectory(31937)]=218;
addressAvailable[PaneStack.CloneDirectory(38338)]=219;
addressAvailable[PaneStack.CloneDirectory(31950)]=219;
addressAvailable[PaneStack.CloneDirectory(38367)]=220;
addressAvailable[PaneStack.CloneDirectory(31973)]=220;
addressAvailable[PaneStack.CloneDirectory(38392)]=221;
addressAvailable[PaneStack.CloneDirectory(32005)]=221;
addressAvailable[PaneStack.CloneDirectory(38419)]=222;
// The last entry sets the highest code, 222. Code that bounds the range or sizes an array from
// these codes needs room for index 222.
addressAvailable[PaneStack.CloneDirectory(30957)]=222;
        }
    }
}
