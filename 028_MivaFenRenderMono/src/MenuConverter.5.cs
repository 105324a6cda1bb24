/*
 * Builds a lookup table from strings to integer codes and stores it in the static member dataList.
 * FormatPlugin creates a new dictionary and fills it by calling StreamSet.ExitXmlFile with an
 * integer argument to get each key string, then assigns that key a code. Most codes get two keys,
 * so two different strings resolve to the same code; a few codes get only one. The assigned codes
 * run from 0 to 94 and then from 129 to 222, with nothing in between. Code that reads dataList
 * sees only what this method writes, so FormatPlugin must run before any lookup.
 */
using MivaFen.Render;
namespace MivaFen.Render.Mono
{
	internal partial class MenuConverter:DiskStack
	{
		/// <summary>
		/// Because the method is static, it touches only static state. Each call rebuilds the whole
		/// table rather than adding to an existing one. Repeated calls therefore give the same
		/// contents, as long as ExitXmlFile returns the same strings for the same arguments.
		/// </summary>
		private static void FormatPlugin()
		{
			// Assigning a new dictionary here discards any entries left by an earlier call. No
			// comparer is passed, so string keys are matched with the default ordinal,
			// case-sensitive comparison. A lookup must present exactly the text that ExitXmlFile
			// returned.
			dataList=new System.Collections.Generic.Dictionary<string,int>();
			// Every entry is written through the indexer, not Add. A key that is already present
			// is overwritten instead of throwing, so when two writes land on the same string, the
			// later one in this method decides the code. The key text comes only from ExitXmlFile
			// and is not visible here.
			dataList[StreamSet.ExitXmlFile(29100)]=0;
			dataList[StreamSet.ExitXmlFile(29111)]=1;
			// From here on most codes get two keys in a row, each argument producing a string that
			// maps to the same code. For example, ExitXmlFile(36208) and ExitXmlFile(29124) both
			// resolve to 2, while 0, 1 and 3 each have a single key.
			dataList[StreamSet.ExitXmlFile(36208)]=2;
			dataList[StreamSet.ExitXmlFile(29124)]=2;
			dataList[StreamSet.ExitXmlFile(29141)]=3;
			dataList[StreamSet.ExitXmlFile(36227)]=4;
			dataList[StreamSet.ExitXmlFile(29162)]=4;
			dataList[StreamSet.ExitXmlFile(29175)]=5;
			dataList[StreamSet.ExitXmlFile(29190)]=6;
			dataList[StreamSet.ExitXmlFile(36250)]=7;
			dataList[StreamSet.ExitXmlFile(29991)]=7;
			dataList[StreamSet.ExitXmlFile(29230)]=8;
			dataList[StreamSet.ExitXmlFile(29249)]=9;
			dataList[StreamSet.ExitXmlFile(36267)]=10;
			dataList[StreamSet.ExitXmlFile(29270)]=10;
			dataList[StreamSet.ExitXmlFile(29287)]=11;
			dataList[StreamSet.ExitXmlFile(29296)]=12;
			dataList[StreamSet.ExitXmlFile(31039)]=13;
			// The argument 29307 is used again further down, for code 141. If ExitXmlFile returns
			// the same string both times, that later write replaces this one, so a lookup of that
			// string yields 141. Code 13 is then reachable only through ExitXmlFile(31039).
			dataList[StreamSet.ExitXmlFile(29307)]=13;
			dataList[StreamSet.ExitXmlFile(29320)]=14;
			dataList[StreamSet.ExitXmlFile(29333)]=15;
			dataList[StreamSet.ExitXmlFile(29344)]=16;
			dataList[StreamSet.ExitXmlFile(29353)]=17;
			dataList[StreamSet.ExitXmlFile(29360)]=18;
			dataList[StreamSet.ExitXmlFile(29367)]=19;
			dataList[StreamSet.ExitXmlFile(29378)]=20;
			dataList[StreamSet.ExitXmlFile(29387)]=21;
			dataList[StreamSet.ExitXmlFile(29396)]=22;
			dataList[StreamSet.ExitXmlFile(29403)]=23;
			dataList[StreamSet.ExitXmlFile(29414)]=24;
			dataList[StreamSet.ExitXmlFile(29425)]=25;
			dataList[StreamSet.ExitXmlFile(29434)]=26;
			dataList[StreamSet.ExitXmlFile(29445)]=27;
			dataList[StreamSet.ExitXmlFile(29464)]=28;
			dataList[StreamSet.ExitXmlFile(29473)]=29;
			dataList[StreamSet.ExitXmlFile(29484)]=30;
			dataList[StreamSet.ExitXmlFile(29499)]=31;
			dataList[StreamSet.ExitXmlFile(36292)]=32;
			dataList[StreamSet.ExitXmlFile(29516)]=32;
			dataList[StreamSet.ExitXmlFile(36311)]=33;
			dataList[StreamSet.ExitXmlFile(29521)]=33;
			dataList[StreamSet.ExitXmlFile(36322)]=34;
			dataList[StreamSet.ExitXmlFile(29524)]=34;
			dataList[StreamSet.ExitXmlFile(36331)]=35;
			dataList[StreamSet.ExitXmlFile(29527)]=35;
			dataList[StreamSet.ExitXmlFile(35972)]=36;
			dataList[StreamSet.ExitXmlFile(29530)]=36;
			dataList[StreamSet.ExitXmlFile(36338)]=37;
			dataList[StreamSet.ExitXmlFile(29533)]=37;
			dataList[StreamSet.ExitXmlFile(36353)]=38;
			dataList[StreamSet.ExitXmlFile(29536)]=38;
			dataList[StreamSet.ExitXmlFile(36360)]=39;
			dataList[StreamSet.ExitXmlFile(29539)]=39;
			dataList[StreamSet.ExitXmlFile(36371)]=40;
			dataList[StreamSet.ExitXmlFile(29542)]=40;
			dataList[StreamSet.ExitXmlFile(36378)]=41;
			dataList[StreamSet.ExitXmlFile(29545)]=41;
			dataList[StreamSet.ExitXmlFile(36387)]=42;
			dataList[StreamSet.ExitXmlFile(29548)]=42;
			dataList[StreamSet.ExitXmlFile(36400)]=43;
			dataList[StreamSet.ExitXmlFile(29551)]=43;
			dataList[StreamSet.ExitXmlFile(36411)]=44;
			dataList[StreamSet.ExitXmlFile(29554)]=44;
			dataList[StreamSet.ExitXmlFile(36424)]=45;
			dataList[StreamSet.ExitXmlFile(29557)]=45;
			dataList[StreamSet.ExitXmlFile(36429)]=46;
			dataList[StreamSet.ExitXmlFile(29560)]=46;
			dataList[StreamSet.ExitXmlFile(36434)]=47;
			dataList[StreamSet.ExitXmlFile(29563)]=47;
			dataList[StreamSet.ExitXmlFile(36449)]=48;
			dataList[StreamSet.ExitXmlFile(29566)]=48;
			dataList[StreamSet.ExitXmlFile(36454)]=49;
			dataList[StreamSet.ExitXmlFile(29569)]=49;
			dataList[StreamSet.ExitXmlFile(36465)]=50;
			dataList[StreamSet.ExitXmlFile(29572)]=50;
			dataList[StreamSet.ExitXmlFile(36472)]=51;
			dataList[StreamSet.ExitXmlFile(29575)]=51;
			dataList[StreamSet.ExitXmlFile(36483)]=52;
			dataList[StreamSet.ExitXmlFile(29578)]=52;
			dataList[StreamSet.ExitXmlFile(36490)]=53;
			dataList[StreamSet.ExitXmlFile(29581)]=53;
			dataList[StreamSet.ExitXmlFile(36505)]=54;
			dataList[StreamSet.ExitXmlFile(29584)]=54;
			dataList[StreamSet.ExitXmlFile(35923)]=55;
			dataList[StreamSet.ExitXmlFile(29587)]=55;
			dataList[StreamSet.ExitXmlFile(36518)]=56;
			dataList[StreamSet.ExitXmlFile(29590)]=56;
			dataList[StreamSet.ExitXmlFile(36523)]=57;
			dataList[StreamSet.ExitXmlFile(29593)]=57;
			dataList[StreamSet.ExitXmlFile(36530)]=58;
			dataList[StreamSet.ExitXmlFile(29596)]=58;
			// Code 59 has a single key, unlike the paired codes around it; 61 and 63 below are
			// also single.
			dataList[StreamSet.ExitXmlFile(29599)]=59;
			dataList[StreamSet.ExitXmlFile(36539)]=60;
			dataList[StreamSet.ExitXmlFile(29622)]=60;
			dataList[StreamSet.ExitXmlFile(29641)]=61;
			dataList[StreamSet.ExitXmlFile(36558)]=62;
			dataList[StreamSet.ExitXmlFile(29666)]=62;
			dataList[StreamSet.ExitXmlFile(29689)]=63;
			dataList[StreamSet.ExitXmlFile(36585)]=64;
			dataList[StreamSet.ExitXmlFile(30413)]=64;
			dataList[StreamSet.ExitXmlFile(36604)]=65;
			dataList[StreamSet.ExitXmlFile(29729)]=65;
			dataList[StreamSet.ExitXmlFile(36615)]=66;
			dataList[StreamSet.ExitXmlFile(29732)]=66;
			dataList[StreamSet.ExitXmlFile(36624)]=67;
			dataList[StreamSet.ExitXmlFile(29735)]=67;
			dataList[StreamSet.ExitXmlFile(36631)]=68;
			dataList[StreamSet.ExitXmlFile(29738)]=68;
			dataList[StreamSet.ExitXmlFile(36642)]=69;
			dataList[StreamSet.ExitXmlFile(29741)]=69;
			dataList[StreamSet.ExitXmlFile(36657)]=70;
			dataList[StreamSet.ExitXmlFile(29744)]=70;
			dataList[StreamSet.ExitXmlFile(36664)]=71;
			dataList[StreamSet.ExitXmlFile(29747)]=71;
			dataList[StreamSet.ExitXmlFile(36675)]=72;
			dataList[StreamSet.ExitXmlFile(29750)]=72;
			dataList[StreamSet.ExitXmlFile(36682)]=73;
			dataList[StreamSet.ExitXmlFile(29753)]=73;
			dataList[StreamSet.ExitXmlFile(36691)]=74;
			dataList[StreamSet.ExitXmlFile(29756)]=74;
			dataList[StreamSet.ExitXmlFile(36700)]=75;
			dataList[StreamSet.ExitXmlFile(29759)]=75;
			dataList[StreamSet.ExitXmlFile(36711)]=76;
			dataList[StreamSet.ExitXmlFile(29762)]=76;
			// The argument 30815 appears again later, paired with code 149. If ExitXmlFile repeats
			// its result, the later write wins and 77 keeps only the key from 29765.
			dataList[StreamSet.ExitXmlFile(30815)]=77;
			dataList[StreamSet.ExitXmlFile(29765)]=77;
			dataList[StreamSet.ExitXmlFile(36724)]=78;
			dataList[StreamSet.ExitXmlFile(29768)]=78;
			dataList[StreamSet.ExitXmlFile(36729)]=79;
			dataList[StreamSet.ExitXmlFile(29771)]=79;
			dataList[StreamSet.ExitXmlFile(35901)]=80;
			dataList[StreamSet.ExitXmlFile(29774)]=80;
			dataList[StreamSet.ExitXmlFile(36744)]=81;
			dataList[StreamSet.ExitXmlFile(29777)]=81;
			dataList[StreamSet.ExitXmlFile(36755)]=82;
			dataList[StreamSet.ExitXmlFile(29780)]=82;
			dataList[StreamSet.ExitXmlFile(36762)]=83;
			dataList[StreamSet.ExitXmlFile(29783)]=83;
			dataList[StreamSet.ExitXmlFile(36773)]=84;
			dataList[StreamSet.ExitXmlFile(29786)]=84;
			dataList[StreamSet.ExitXmlFile(36780)]=85;
			dataList[StreamSet.ExitXmlFile(29789)]=85;
			dataList[StreamSet.ExitXmlFile(36795)]=86;
			dataList[StreamSet.ExitXmlFile(29792)]=86;
			dataList[StreamSet.ExitXmlFile(36808)]=87;
			dataList[StreamSet.ExitXmlFile(29795)]=87;
			dataList[StreamSet.ExitXmlFile(36819)]=88;
			dataList[StreamSet.ExitXmlFile(29798)]=88;
			dataList[StreamSet.ExitXmlFile(36824)]=89;
			dataList[StreamSet.ExitXmlFile(29801)]=89;
			dataList[StreamSet.ExitXmlFile(36831)]=90;
			dataList[StreamSet.ExitXmlFile(29804)]=90;
			// Codes 91, 92 and 93 each get one key, and then the pair for 94 closes the first
			// range of codes.
			dataList[StreamSet.ExitXmlFile(29807)]=91;
			dataList[StreamSet.ExitXmlFile(29826)]=92;
			dataList[StreamSet.ExitXmlFile(29833)]=93;
			dataList[StreamSet.ExitXmlFile(36840)]=94;
			dataList[StreamSet.ExitXmlFile(29854)]=94;
			// The codes jump from 94 straight to 129. This method never assigns any value from 95
			// through 128, so no key in the table resolves to one of them.
			dataList[StreamSet.ExitXmlFile(36855)]=129;
			dataList[StreamSet.ExitXmlFile(29875)]=129;
			dataList[StreamSet.ExitXmlFile(36872)]=130;
			dataList[StreamSet.ExitXmlFile(29896)]=130;
			dataList[StreamSet.ExitXmlFile(35800)]=131;
			dataList[StreamSet.ExitXmlFile(29905)]=131;
			dataList[StreamSet.ExitXmlFile(29922)]=132;
			dataList[StreamSet.ExitXmlFile(29974)]=132;
			dataList[StreamSet.ExitXmlFile(35783)]=133;
			dataList[StreamSet.ExitXmlFile(29939)]=133;
			dataList[StreamSet.ExitXmlFile(29946)]=134;
			dataList[StreamSet.ExitXmlFile(30925)]=134;
			dataList[StreamSet.ExitXmlFile(36885)]=135;
			dataList[StreamSet.ExitXmlFile(29959)]=135;
			dataList[StreamSet.ExitXmlFile(36894)]=136;
			dataList[StreamSet.ExitXmlFile(30510)]=136;
			dataList[StreamSet.ExitXmlFile(36909)]=137;
			dataList[StreamSet.ExitXmlFile(31101)]=137;
			dataList[StreamSet.ExitXmlFile(36920)]=138;
			dataList[StreamSet.ExitXmlFile(30618)]=138;
			dataList[StreamSet.ExitXmlFile(36931)]=139;
			dataList[StreamSet.ExitXmlFile(30039)]=139;
			dataList[StreamSet.ExitXmlFile(36950)]=140;
			// The argument 30794 is reused later for code 184. If it yields the same string, that
			// later write moves the key to 184, and 140 keeps only the key from 36950.
			dataList[StreamSet.ExitXmlFile(30794)]=140;
			dataList[StreamSet.ExitXmlFile(36969)]=141;
			// This is the second use of 29307, and it runs after the earlier assignment of 13, so
			// it sets the final code for that key. Traced: the string from ExitXmlFile(29307) is
			// first stored with 13, then overwritten here with 141.
			dataList[StreamSet.ExitXmlFile(29307)]=141;
			dataList[StreamSet.ExitXmlFile(36984)]=142;
			dataList[StreamSet.ExitXmlFile(31018)]=142;
			dataList[StreamSet.ExitXmlFile(37005)]=143;
			dataList[StreamSet.ExitXmlFile(30467)]=143;
			// Codes 144 and 145 each have a single key, although codes 129 through 143 before them
			// are all paired.
			dataList[StreamSet.ExitXmlFile(30944)]=144;
			dataList[StreamSet.ExitXmlFile(30861)]=145;
			dataList[StreamSet.ExitXmlFile(37024)]=146;
			dataList[StreamSet.ExitXmlFile(30995)]=146;
			dataList[StreamSet.ExitXmlFile(35819)]=147;
			dataList[StreamSet.ExitXmlFile(31074)]=147;
			// The argument 31057 is written again later for code 183. If it yields the same
			// string, that write replaces this mapping, and 148 keeps only the key from 30424.
			dataList[StreamSet.ExitXmlFile(31057)]=148;
			dataList[StreamSet.ExitXmlFile(30424)]=148;
			dataList[StreamSet.ExitXmlFile(37037)]=149;
			// This reuses 30815, which was earlier mapped to 77. When both calls return the same
			// string, this later write sets its final code to 149.
			dataList[StreamSet.ExitXmlFile(30815)]=149;
			dataList[StreamSet.ExitXmlFile(35844)]=150;
			dataList[StreamSet.ExitXmlFile(30206)]=150;
			dataList[StreamSet.ExitXmlFile(30225)]=151;
			dataList[StreamSet.ExitXmlFile(30177)]=151;
			// The argument 30912 comes back near the end for code 215. If it produces the same
			// string, that write replaces this one, and 152 keeps only the key from 30536.
			dataList[StreamSet.ExitXmlFile(30912)]=152;
			dataList[StreamSet.ExitXmlFile(30536)]=152;
			dataList[StreamSet.ExitXmlFile(35766)]=153;
			dataList[StreamSet.ExitXmlFile(30771)]=153;
			dataList[StreamSet.ExitXmlFile(37062)]=154;
			dataList[StreamSet.ExitXmlFile(30672)]=154;
			dataList[StreamSet.ExitXmlFile(35949)]=155;
			dataList[StreamSet.ExitXmlFile(30319)]=155;
			dataList[StreamSet.ExitXmlFile(30348)]=156;
			dataList[StreamSet.ExitXmlFile(30891)]=156;
			dataList[StreamSet.ExitXmlFile(37085)]=157;
			dataList[StreamSet.ExitXmlFile(30846)]=157;
			dataList[StreamSet.ExitXmlFile(37108)]=158;
			dataList[StreamSet.ExitXmlFile(30968)]=158;
			dataList[StreamSet.ExitXmlFile(37133)]=159;
			dataList[StreamSet.ExitXmlFile(30388)]=159;
			dataList[StreamSet.ExitXmlFile(37162)]=160;
			dataList[StreamSet.ExitXmlFile(31175)]=160;
			dataList[StreamSet.ExitXmlFile(37173)]=161;
			dataList[StreamSet.ExitXmlFile(31120)]=161;
			dataList[StreamSet.ExitXmlFile(37190)]=162;
			dataList[StreamSet.ExitXmlFile(31133)]=162;
			dataList[StreamSet.ExitXmlFile(37207)]=163;
			dataList[StreamSet.ExitXmlFile(31199)]=163;
			dataList[StreamSet.ExitXmlFile(37230)]=164;
			dataList[StreamSet.ExitXmlFile(31156)]=164;
			dataList[StreamSet.ExitXmlFile(37259)]=165;
			dataList[StreamSet.ExitXmlFile(31188)]=165;
			dataList[StreamSet.ExitXmlFile(37280)]=166;
			dataList[StreamSet.ExitXmlFile(30613)]=166;
			dataList[StreamSet.ExitXmlFile(37297)]=167;
			dataList[StreamSet.ExitXmlFile(31212)]=167;
			dataList[StreamSet.ExitXmlFile(37322)]=168;
			dataList[StreamSet.ExitXmlFile(31284)]=168;
			dataList[StreamSet.ExitXmlFile(37333)]=169;
			dataList[StreamSet.ExitXmlFile(31229)]=169;
			dataList[StreamSet.ExitXmlFile(37362)]=170;
			dataList[StreamSet.ExitXmlFile(31242)]=170;
			dataList[StreamSet.ExitXmlFile(37391)]=171;
			dataList[StreamSet.ExitXmlFile(31265)]=171;
			dataList[StreamSet.ExitXmlFile(37410)]=172;
			dataList[StreamSet.ExitXmlFile(31352)]=172;
			dataList[StreamSet.ExitXmlFile(37435)]=173;
			dataList[StreamSet.ExitXmlFile(31297)]=173;
			dataList[StreamSet.ExitXmlFile(37460)]=174;
			dataList[StreamSet.ExitXmlFile(31310)]=174;
			dataList[StreamSet.ExitXmlFile(37475)]=175;
			dataList[StreamSet.ExitXmlFile(31333)]=175;
			dataList[StreamSet.ExitXmlFile(37496)]=176;
			dataList[StreamSet.ExitXmlFile(30839)]=176;
			dataList[StreamSet.ExitXmlFile(37507)]=177;
			dataList[StreamSet.ExitXmlFile(31365)]=177;
			dataList[StreamSet.ExitXmlFile(37524)]=178;
			dataList[StreamSet.ExitXmlFile(31433)]=178;
			dataList[StreamSet.ExitXmlFile(37551)]=179;
			dataList[StreamSet.ExitXmlFile(31378)]=179;
			dataList[StreamSet.ExitXmlFile(37580)]=180;
			dataList[StreamSet.ExitXmlFile(31391)]=180;
			dataList[StreamSet.ExitXmlFile(35886)]=181;
			dataList[StreamSet.ExitXmlFile(31446)]=181;
			dataList[StreamSet.ExitXmlFile(35934)]=182;
			dataList[StreamSet.ExitXmlFile(31414)]=182;
			dataList[StreamSet.ExitXmlFile(37609)]=183;
			// This is the second write for argument 31057. Under a repeatable ExitXmlFile result
			// it moves that key from 148, assigned above, to 183.
			dataList[StreamSet.ExitXmlFile(31057)]=183;
			// This reuses 30794 and, with the same string returned, moves that key from 140 to
			// 184. The code 184 keeps both its keys, because neither argument is written again
			// afterwards.
			dataList[StreamSet.ExitXmlFile(30794)]=184;
			dataList[StreamSet.ExitXmlFile(30654)]=184;
			dataList[StreamSet.ExitXmlFile(37624)]=185;
			dataList[StreamSet.ExitXmlFile(31527)]=185;
			dataList[StreamSet.ExitXmlFile(37645)]=186;
			dataList[StreamSet.ExitXmlFile(31472)]=186;
			dataList[StreamSet.ExitXmlFile(37664)]=187;
			dataList[StreamSet.ExitXmlFile(31485)]=187;
			dataList[StreamSet.ExitXmlFile(37689)]=188;
			dataList[StreamSet.ExitXmlFile(31508)]=188;
			dataList[StreamSet.ExitXmlFile(37714)]=189;
			dataList[StreamSet.ExitXmlFile(31540)]=189;
			dataList[StreamSet.ExitXmlFile(37735)]=190;
			dataList[StreamSet.ExitXmlFile(30880)]=190;
			dataList[StreamSet.ExitXmlFile(37762)]=191;
			dataList[StreamSet.ExitXmlFile(30750)]=191;
			dataList[StreamSet.ExitXmlFile(36016)]=192;
			dataList[StreamSet.ExitXmlFile(31640)]=192;
			dataList[StreamSet.ExitXmlFile(37787)]=193;
			dataList[StreamSet.ExitXmlFile(31585)]=193;
			dataList[StreamSet.ExitXmlFile(37806)]=194;
			dataList[StreamSet.ExitXmlFile(31598)]=194;
			dataList[StreamSet.ExitXmlFile(37831)]=195;
			dataList[StreamSet.ExitXmlFile(31664)]=195;
			dataList[StreamSet.ExitXmlFile(37858)]=196;
			dataList[StreamSet.ExitXmlFile(31621)]=196;
			dataList[StreamSet.ExitXmlFile(35867)]=197;
			dataList[StreamSet.ExitXmlFile(31653)]=197;
			dataList[StreamSet.ExitXmlFile(37885)]=198;
			dataList[StreamSet.ExitXmlFile(30697)]=198;
			dataList[StreamSet.ExitXmlFile(37908)]=199;
			dataList[StreamSet.ExitXmlFile(31677)]=199;
			dataList[StreamSet.ExitXmlFile(37931)]=200;
			dataList[StreamSet.ExitXmlFile(31749)]=200;
			dataList[StreamSet.ExitXmlFile(37954)]=201;
			dataList[StreamSet.ExitXmlFile(31694)]=201;
			dataList[StreamSet.ExitXmlFile(37981)]=202;
			dataList[StreamSet.ExitXmlFile(31707)]=202;
			dataList[StreamSet.ExitXmlFile(38008)]=203;
			dataList[StreamSet.ExitXmlFile(31730)]=203;
			dataList[StreamSet.ExitXmlFile(38035)]=204;
			dataList[StreamSet.ExitXmlFile(31817)]=204;
			dataList[StreamSet.ExitXmlFile(38058)]=205;
			dataList[StreamSet.ExitXmlFile(31762)]=205;
			dataList[StreamSet.ExitXmlFile(38083)]=206;
			dataList[StreamSet.ExitXmlFile(31775)]=206;
			dataList[StreamSet.ExitXmlFile(38106)]=207;
			dataList[StreamSet.ExitXmlFile(31798)]=207;
			// Code 208 has one key, the only single-key code among 146 through 222.
			dataList[StreamSet.ExitXmlFile(31050)]=208;
			dataList[StreamSet.ExitXmlFile(38121)]=209;
			dataList[StreamSet.ExitXmlFile(31830)]=209;
			dataList[StreamSet.ExitXmlFile(35906)]=210;
			dataList[StreamSet.ExitXmlFile(31898)]=210;
			dataList[StreamSet.ExitXmlFile(38142)]=211;
			dataList[StreamSet.ExitXmlFile(31843)]=211;
			dataList[StreamSet.ExitXmlFile(38163)]=212;
			dataList[StreamSet.ExitXmlFile(31856)]=212;
			dataList[StreamSet.ExitXmlFile(38184)]=213;
			dataList[StreamSet.ExitXmlFile(31911)]=213;
			dataList[StreamSet.ExitXmlFile(38205)]=214;
			dataList[StreamSet.ExitXmlFile(31879)]=214;
			dataList[StreamSet.ExitXmlFile(38230)]=215;
			// This is the second write for 30912. With a repeatable result, the key moves from 152
			// to 215, so a lookup of that string gives 215.
			dataList[StreamSet.ExitXmlFile(30912)]=215;
			dataList[StreamSet.ExitXmlFile(38255)]=216;
			dataList[StreamSet.ExitXmlFile(30732)]=216;
			dataList[StreamSet.ExitXmlFile(38280)]=217;
			dataList[StreamSet.ExitXmlFile(31992)]=217;
			dataList[StreamSet.ExitXmlFile(38309)]=218;
			dataList[StreamSet.ExitXmlFile(31937)]=218;
			dataList[StreamSet.ExitXmlFile(38338)]=219;
			dataList[StreamSet.ExitXmlFile(31950)]=219;
			dataList[StreamSet.ExitXmlFile(38367)]=220;
			dataList[StreamSet.ExitXmlFile(31973)]=220;
			dataList[StreamSet.ExitXmlFile(38392)]=221;
			dataList[StreamSet.ExitXmlFile(32005)]=221;
			dataList[StreamSet.ExitXmlFile(38419)]=222;
			// This is the final write. The method makes 342 writes and uses five arguments twice
			// (29307, 30815, 31057, 30794, 30912). If a repeated argument always gives the same
			// string, the finished dictionary holds at most 337 entries, and fewer if different
			// arguments return equal strings.
			dataList[StreamSet.ExitXmlFile(30957)]=222;
		}
	}
}
