/*
 * Builds a table that maps key strings to integer indexes and stores it in the keywordsToken
 * field. The static ViewAspect method fetches each key string from SymbolLoader.DisableDevice by
 * number and gives it the next index in statement order, from 0 to 222. The table is assigned to
 * keywordsToken only once every entry has been added. Until ViewAspect runs, keywordsToken keeps
 * whatever value it held before.
 */
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class QueueService : PaneService
	{
		/// <summary>
		/// Each call allocates a new dictionary and overwrites keywordsToken with it, so calling it
		/// again rebuilds the table rather than adding to the old one. The method takes no input
		/// and returns nothing; its only effect is on that field.
		/// </summary>
		private static void ViewAspect (){
// No comparer is passed, so keys use the default string equality, which is ordinal and
// case-sensitive. Entries are set through the indexer rather than Add, so a repeated key replaces
// the earlier index instead of throwing. A null string from DisableDevice would make the indexer
// throw ArgumentNullException and leave keywordsToken unchanged.
global::System.Collections.Generic.Dictionary<string,int> d;d = new global::System.Collections.Generic.Dictionary<string,int> ();d[SymbolLoader.DisableDevice(30922)]=0;d[SymbolLoader.DisableDevice(30933)]=1;d[SymbolLoader.DisableDevice(30946)]=2;
d[SymbolLoader.DisableDevice(30963)]=3;d[SymbolLoader.DisableDevice(30984)]=4;d[SymbolLoader.DisableDevice(30997)]=5;d[SymbolLoader.DisableDevice(31012)]=6;d[SymbolLoader.DisableDevice(31807)]=7;
d[SymbolLoader.DisableDevice(31052)]=8;d[SymbolLoader.DisableDevice(31071)]=9;d[SymbolLoader.DisableDevice(31092)]=10;d[SymbolLoader.DisableDevice(31109)]=11;d[SymbolLoader.DisableDevice(31118)]=12;
d[SymbolLoader.DisableDevice(31129)]=13;d[SymbolLoader.DisableDevice(31142)]=14;d[SymbolLoader.DisableDevice(31155)]=15;d[SymbolLoader.DisableDevice(31166)]=16;d[SymbolLoader.DisableDevice(31175)]=17;
// Each index comes from a statement's position in this sequence, not from the number passed to
// DisableDevice. For example, 31807 gets 7 even though it sits between 31012 (index 6) and 31052
// (index 8), which are both smaller.
d[SymbolLoader.DisableDevice(31182)]=18;d[SymbolLoader.DisableDevice(31189)]=19;d[SymbolLoader.DisableDevice(31200)]=20;d[SymbolLoader.DisableDevice(31209)]=21;d[SymbolLoader.DisableDevice(31218)]=22;
d[SymbolLoader.DisableDevice(31225)]=23;d[SymbolLoader.DisableDevice(31236)]=24;d[SymbolLoader.DisableDevice(31247)]=25;d[SymbolLoader.DisableDevice(31256)]=26;d[SymbolLoader.DisableDevice(31267)]=27;
d[SymbolLoader.DisableDevice(31286)]=28;d[SymbolLoader.DisableDevice(31295)]=29;d[SymbolLoader.DisableDevice(31306)]=30;d[SymbolLoader.DisableDevice(31321)]=31;d[SymbolLoader.DisableDevice(31338)]=32;
d[SymbolLoader.DisableDevice(31343)]=33;d[SymbolLoader.DisableDevice(31346)]=34;d[SymbolLoader.DisableDevice(31349)]=35;d[SymbolLoader.DisableDevice(31352)]=36;d[SymbolLoader.DisableDevice(31355)]=37;
// Small arguments such as 166 (index 40 here) and 163 (index 54 below) are mixed in with much
// larger ones. The rule does not change: each key's index is simply its turn in the sequence.
d[SymbolLoader.DisableDevice(31358)]=38;d[SymbolLoader.DisableDevice(31361)]=39;d[SymbolLoader.DisableDevice(166)]=40;d[SymbolLoader.DisableDevice(31364)]=41;d[SymbolLoader.DisableDevice(31367)]=42;
d[SymbolLoader.DisableDevice(31370)]=43;d[SymbolLoader.DisableDevice(31373)]=44;d[SymbolLoader.DisableDevice(31376)]=45;d[SymbolLoader.DisableDevice(31379)]=46;d[SymbolLoader.DisableDevice(31382)]=47;
d[SymbolLoader.DisableDevice(31385)]=48;d[SymbolLoader.DisableDevice(31388)]=49;d[SymbolLoader.DisableDevice(31391)]=50;d[SymbolLoader.DisableDevice(31394)]=51;d[SymbolLoader.DisableDevice(31397)]=52;
d[SymbolLoader.DisableDevice(31400)]=53;d[SymbolLoader.DisableDevice(163)]=54;d[SymbolLoader.DisableDevice(31403)]=55;d[SymbolLoader.DisableDevice(31406)]=56;d[SymbolLoader.DisableDevice(31409)]=57;
d[SymbolLoader.DisableDevice(31412)]=58;d[SymbolLoader.DisableDevice(31415)]=59;d[SymbolLoader.DisableDevice(31438)]=60;d[SymbolLoader.DisableDevice(31457)]=61;d[SymbolLoader.DisableDevice(31482)]=62;
// Several arguments here break the rising order, such as 32229 at index 64 after 31505 at 63.
// Again, the index depends only on the statement's position.
d[SymbolLoader.DisableDevice(31505)]=63;d[SymbolLoader.DisableDevice(32229)]=64;d[SymbolLoader.DisableDevice(31545)]=65;d[SymbolLoader.DisableDevice(31548)]=66;d[SymbolLoader.DisableDevice(31551)]=67;
d[SymbolLoader.DisableDevice(31554)]=68;d[SymbolLoader.DisableDevice(31557)]=69;d[SymbolLoader.DisableDevice(31560)]=70;d[SymbolLoader.DisableDevice(31563)]=71;d[SymbolLoader.DisableDevice(31566)]=72;
d[SymbolLoader.DisableDevice(31569)]=73;d[SymbolLoader.DisableDevice(31572)]=74;d[SymbolLoader.DisableDevice(31575)]=75;d[SymbolLoader.DisableDevice(31578)]=76;d[SymbolLoader.DisableDevice(31581)]=77;
d[SymbolLoader.DisableDevice(31584)]=78;d[SymbolLoader.DisableDevice(31587)]=79;d[SymbolLoader.DisableDevice(31590)]=80;d[SymbolLoader.DisableDevice(31593)]=81;d[SymbolLoader.DisableDevice(31596)]=82;
d[SymbolLoader.DisableDevice(31599)]=83;d[SymbolLoader.DisableDevice(31602)]=84;d[SymbolLoader.DisableDevice(31605)]=85;d[SymbolLoader.DisableDevice(31608)]=86;d[SymbolLoader.DisableDevice(31611)]=87;
d[SymbolLoader.DisableDevice(31614)]=88;d[SymbolLoader.DisableDevice(31617)]=89;d[SymbolLoader.DisableDevice(31620)]=90;d[SymbolLoader.DisableDevice(31623)]=91;d[SymbolLoader.DisableDevice(31642)]=92;
// The argument 32041 is passed for indexes 95 and 97 here, and again for 109, 111, 112, 117 and
// 125. If each of these calls returns the same string, the indexer overwrites the entry each time
// and the key ends up mapped to 125. A lookup then never returns 95, 97, 109, 111, 112 or 117 for
// that key.
d[SymbolLoader.DisableDevice(31649)]=93;d[SymbolLoader.DisableDevice(31670)]=94;d[SymbolLoader.DisableDevice(32041)]=95;d[SymbolLoader.DisableDevice(38015)]=96;d[SymbolLoader.DisableDevice(32041)]=97;
d[SymbolLoader.DisableDevice(32054)]=98;d[SymbolLoader.DisableDevice(31762)]=99;d[SymbolLoader.DisableDevice(32083)]=100;d[SymbolLoader.DisableDevice(32164)]=101;d[SymbolLoader.DisableDevice(31961)]=102;
d[SymbolLoader.DisableDevice(31974)]=103;d[SymbolLoader.DisableDevice(32251)]=104;d[SymbolLoader.DisableDevice(32181)]=105;d[SymbolLoader.DisableDevice(33275)]=106;d[SymbolLoader.DisableDevice(31882)]=107;
d[SymbolLoader.DisableDevice(32483)]=108;d[SymbolLoader.DisableDevice(32041)]=109;d[SymbolLoader.DisableDevice(33388)]=110;d[SymbolLoader.DisableDevice(32041)]=111;d[SymbolLoader.DisableDevice(32041)]=112;
d[SymbolLoader.DisableDevice(31526)]=113;d[SymbolLoader.DisableDevice(31031)]=114;d[SymbolLoader.DisableDevice(31830)]=115;d[SymbolLoader.DisableDevice(32108)]=116;d[SymbolLoader.DisableDevice(32041)]=117;
d[SymbolLoader.DisableDevice(31948)]=118;d[SymbolLoader.DisableDevice(32416)]=119;d[SymbolLoader.DisableDevice(32272)]=120;d[SymbolLoader.DisableDevice(32636)]=121;d[SymbolLoader.DisableDevice(33740)]=122;
d[SymbolLoader.DisableDevice(31909)]=123;d[SymbolLoader.DisableDevice(32561)]=124;d[SymbolLoader.DisableDevice(32041)]=125;d[SymbolLoader.DisableDevice(33853)]=126;d[SymbolLoader.DisableDevice(33369)]=127;
d[SymbolLoader.DisableDevice(31691)]=128;d[SymbolLoader.DisableDevice(31712)]=129;d[SymbolLoader.DisableDevice(31721)]=130;d[SymbolLoader.DisableDevice(31790)]=131;d[SymbolLoader.DisableDevice(31755)]=132;
d[SymbolLoader.DisableDevice(32741)]=133;d[SymbolLoader.DisableDevice(31775)]=134;d[SymbolLoader.DisableDevice(32326)]=135;d[SymbolLoader.DisableDevice(32917)]=136;d[SymbolLoader.DisableDevice(32434)]=137;
// The argument 31129 was also passed for index 13 above. If both calls give the same string, this
// later assignment replaces 13 with 140.
d[SymbolLoader.DisableDevice(31855)]=138;d[SymbolLoader.DisableDevice(32610)]=139;d[SymbolLoader.DisableDevice(31129)]=140;d[SymbolLoader.DisableDevice(32834)]=141;d[SymbolLoader.DisableDevice(32283)]=142;
d[SymbolLoader.DisableDevice(32760)]=143;d[SymbolLoader.DisableDevice(32677)]=144;d[SymbolLoader.DisableDevice(32811)]=145;d[SymbolLoader.DisableDevice(32890)]=146;d[SymbolLoader.DisableDevice(32240)]=147;
d[SymbolLoader.DisableDevice(32631)]=148;d[SymbolLoader.DisableDevice(32022)]=149;d[SymbolLoader.DisableDevice(31993)]=150;d[SymbolLoader.DisableDevice(32352)]=151;d[SymbolLoader.DisableDevice(32587)]=152;
d[SymbolLoader.DisableDevice(32488)]=153;d[SymbolLoader.DisableDevice(32135)]=154;d[SymbolLoader.DisableDevice(32707)]=155;d[SymbolLoader.DisableDevice(32662)]=156;d[SymbolLoader.DisableDevice(32784)]=157;
d[SymbolLoader.DisableDevice(32204)]=158;d[SymbolLoader.DisableDevice(32991)]=159;d[SymbolLoader.DisableDevice(32936)]=160;d[SymbolLoader.DisableDevice(32949)]=161;d[SymbolLoader.DisableDevice(33015)]=162;
d[SymbolLoader.DisableDevice(32972)]=163;d[SymbolLoader.DisableDevice(33004)]=164;d[SymbolLoader.DisableDevice(32429)]=165;d[SymbolLoader.DisableDevice(33028)]=166;d[SymbolLoader.DisableDevice(33100)]=167;
d[SymbolLoader.DisableDevice(33045)]=168;d[SymbolLoader.DisableDevice(33058)]=169;d[SymbolLoader.DisableDevice(33081)]=170;d[SymbolLoader.DisableDevice(33168)]=171;d[SymbolLoader.DisableDevice(33113)]=172;
d[SymbolLoader.DisableDevice(33126)]=173;d[SymbolLoader.DisableDevice(33149)]=174;d[SymbolLoader.DisableDevice(32655)]=175;d[SymbolLoader.DisableDevice(33181)]=176;d[SymbolLoader.DisableDevice(33249)]=177;
// From here to the end, arguments keep jumping around, as with 32873 at 182 after 33230 at 181.
// Inserting or removing a line anywhere in the sequence shifts the index of every key after it, so
// any code that stores or compares these numbers would have to change with it.
d[SymbolLoader.DisableDevice(33194)]=178;d[SymbolLoader.DisableDevice(33207)]=179;d[SymbolLoader.DisableDevice(33262)]=180;d[SymbolLoader.DisableDevice(33230)]=181;d[SymbolLoader.DisableDevice(32873)]=182;
d[SymbolLoader.DisableDevice(32470)]=183;d[SymbolLoader.DisableDevice(33343)]=184;d[SymbolLoader.DisableDevice(33288)]=185;d[SymbolLoader.DisableDevice(33301)]=186;d[SymbolLoader.DisableDevice(33324)]=187;
d[SymbolLoader.DisableDevice(33356)]=188;d[SymbolLoader.DisableDevice(32696)]=189;d[SymbolLoader.DisableDevice(32566)]=190;d[SymbolLoader.DisableDevice(33456)]=191;d[SymbolLoader.DisableDevice(33401)]=192;
d[SymbolLoader.DisableDevice(33414)]=193;d[SymbolLoader.DisableDevice(33480)]=194;d[SymbolLoader.DisableDevice(33437)]=195;d[SymbolLoader.DisableDevice(33469)]=196;d[SymbolLoader.DisableDevice(32513)]=197;
d[SymbolLoader.DisableDevice(33493)]=198;d[SymbolLoader.DisableDevice(33565)]=199;d[SymbolLoader.DisableDevice(33510)]=200;d[SymbolLoader.DisableDevice(33523)]=201;d[SymbolLoader.DisableDevice(33546)]=202;
d[SymbolLoader.DisableDevice(33633)]=203;d[SymbolLoader.DisableDevice(33578)]=204;d[SymbolLoader.DisableDevice(33591)]=205;d[SymbolLoader.DisableDevice(33614)]=206;d[SymbolLoader.DisableDevice(32866)]=207;
d[SymbolLoader.DisableDevice(33646)]=208;d[SymbolLoader.DisableDevice(33714)]=209;d[SymbolLoader.DisableDevice(33659)]=210;d[SymbolLoader.DisableDevice(33672)]=211;d[SymbolLoader.DisableDevice(33727)]=212;
d[SymbolLoader.DisableDevice(33695)]=213;d[SymbolLoader.DisableDevice(32728)]=214;d[SymbolLoader.DisableDevice(32548)]=215;d[SymbolLoader.DisableDevice(33808)]=216;d[SymbolLoader.DisableDevice(33753)]=217;
// This is the last entry, so the indexes run from 0 to 222. That makes 223 assignments, but the
// dictionary holds fewer entries whenever keys repeat, as with 32041 and 31129.
d[SymbolLoader.DisableDevice(33766)]=218;d[SymbolLoader.DisableDevice(33789)]=219;d[SymbolLoader.DisableDevice(33821)]=220;d[SymbolLoader.DisableDevice(32773)]=221;d[SymbolLoader.DisableDevice(33834)]=222;
// The field is assigned only after the dictionary is fully filled. Code that reads keywordsToken
// afterwards on the same thread sees the whole table, not a partly built one.
keywordsToken=d;
}}
}
