/*
 * Builds a lookup table from strings to small integer indexes. SortWindow creates a fresh
 * Dictionary<string, int> and stores it in the static field timerHeader. It then adds one entry
 * per line: each key is the string ProjectList.DeployAspect returns for a fixed number, and each
 * value is the next integer from 0 to 222 in listing order. Every call replaces the whole table,
 * so readers of timerHeader see whatever the latest call built. Nothing here reads the table back
 * or touches any other state.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
	internal partial class LineInvoker:DatabaseSerializer
	{
		/// <summary>
		/// Takes no input and returns nothing, so its only effect is the new value of timerHeader.
		/// It needs ProjectList.DeployAspect to return a non-null string for every number used. A
		/// null key makes the Dictionary indexer throw ArgumentNullException, and the method stops
		/// at that entry without adding the rest.
		/// </summary>
		private static void SortWindow()
		{
			// The new dictionary goes into the field before any entry is added. If an exception
			// stops the fill partway, timerHeader is left holding only the entries added so far,
			// and the previous table is already gone.
			timerHeader=new Dictionary<string, int>();
			// Every entry uses indexer assignment, not Add. A key that is already present has its
			// value overwritten instead of raising ArgumentException, so the last assignment to a
			// given key decides its value.
			timerHeader[ProjectList.DeployAspect(30069)]=0;
			timerHeader[ProjectList.DeployAspect(30080)]=1;
			timerHeader[ProjectList.DeployAspect(30093)]=2;
			// The number 30276 is passed again further down with value 140. If DeployAspect
			// returns equal strings for equal numbers, that later write replaces this 13. A lookup
			// of this key then yields 140, and no key maps to 13.
			timerHeader[ProjectList.DeployAspect(30110)]=3;
			timerHeader[ProjectList.DeployAspect(30131)]=4;
			timerHeader[ProjectList.DeployAspect(30144)]=5;
			timerHeader[ProjectList.DeployAspect(30159)]=6;
			// Values follow the order of the lines, not the order of the numbers passed in. Here
			// 30954 sits between 30159 and 30199 yet gets 7, so reordering lines changes which
			// integer each key receives.
			timerHeader[ProjectList.DeployAspect(30954)]=7;
			timerHeader[ProjectList.DeployAspect(30199)]=8;
			timerHeader[ProjectList.DeployAspect(30218)]=9;
			timerHeader[ProjectList.DeployAspect(30239)]=10;
			timerHeader[ProjectList.DeployAspect(30256)]=11;
			timerHeader[ProjectList.DeployAspect(30265)]=12;
			timerHeader[ProjectList.DeployAspect(30276)]=13;
			timerHeader[ProjectList.DeployAspect(30289)]=14;
			timerHeader[ProjectList.DeployAspect(30302)]=15;
			timerHeader[ProjectList.DeployAspect(30313)]=16;
			timerHeader[ProjectList.DeployAspect(30322)]=17;
			timerHeader[ProjectList.DeployAspect(30329)]=18;
			timerHeader[ProjectList.DeployAspect(30336)]=19;
			timerHeader[ProjectList.DeployAspect(30347)]=20;
			timerHeader[ProjectList.DeployAspect(30356)]=21;
			timerHeader[ProjectList.DeployAspect(30365)]=22;
			timerHeader[ProjectList.DeployAspect(30372)]=23;
			timerHeader[ProjectList.DeployAspect(30383)]=24;
			timerHeader[ProjectList.DeployAspect(30394)]=25;
			timerHeader[ProjectList.DeployAspect(30403)]=26;
			timerHeader[ProjectList.DeployAspect(30414)]=27;
			timerHeader[ProjectList.DeployAspect(30433)]=28;
			timerHeader[ProjectList.DeployAspect(30442)]=29;
			timerHeader[ProjectList.DeployAspect(30453)]=30;
			timerHeader[ProjectList.DeployAspect(30468)]=31;
			// From here through 30568 the arguments rise by three per line while the values rise
			// by one. Inserting or removing a line anywhere above shifts every value below it.
			timerHeader[ProjectList.DeployAspect(30485)]=32;
			timerHeader[ProjectList.DeployAspect(30490)]=33;
			timerHeader[ProjectList.DeployAspect(30493)]=34;
			timerHeader[ProjectList.DeployAspect(30496)]=35;
			timerHeader[ProjectList.DeployAspect(30499)]=36;
			timerHeader[ProjectList.DeployAspect(30502)]=37;
			timerHeader[ProjectList.DeployAspect(30505)]=38;
			timerHeader[ProjectList.DeployAspect(30508)]=39;
			timerHeader[ProjectList.DeployAspect(30511)]=40;
			timerHeader[ProjectList.DeployAspect(30514)]=41;
			timerHeader[ProjectList.DeployAspect(30517)]=42;
			timerHeader[ProjectList.DeployAspect(30520)]=43;
			timerHeader[ProjectList.DeployAspect(30523)]=44;
			timerHeader[ProjectList.DeployAspect(30526)]=45;
			timerHeader[ProjectList.DeployAspect(30529)]=46;
			timerHeader[ProjectList.DeployAspect(30532)]=47;
			timerHeader[ProjectList.DeployAspect(30535)]=48;
			timerHeader[ProjectList.DeployAspect(30538)]=49;
			timerHeader[ProjectList.DeployAspect(30541)]=50;
			timerHeader[ProjectList.DeployAspect(30544)]=51;
			timerHeader[ProjectList.DeployAspect(30547)]=52;
			timerHeader[ProjectList.DeployAspect(30550)]=53;
			timerHeader[ProjectList.DeployAspect(30553)]=54;
			timerHeader[ProjectList.DeployAspect(30556)]=55;
			timerHeader[ProjectList.DeployAspect(30559)]=56;
			timerHeader[ProjectList.DeployAspect(30562)]=57;
			timerHeader[ProjectList.DeployAspect(30565)]=58;
			timerHeader[ProjectList.DeployAspect(30568)]=59;
			timerHeader[ProjectList.DeployAspect(30591)]=60;
			timerHeader[ProjectList.DeployAspect(30610)]=61;
			timerHeader[ProjectList.DeployAspect(30635)]=62;
			timerHeader[ProjectList.DeployAspect(30658)]=63;
			timerHeader[ProjectList.DeployAspect(31376)]=64;
			timerHeader[ProjectList.DeployAspect(30698)]=65;
			timerHeader[ProjectList.DeployAspect(30701)]=66;
			timerHeader[ProjectList.DeployAspect(30704)]=67;
			// The arguments are neither contiguous nor sorted. 28812 here and 29210 three lines
			// below are far lower than their neighbours, yet each still gets the next value in
			// sequence, 68 and 71.
			timerHeader[ProjectList.DeployAspect(28812)]=68;
			timerHeader[ProjectList.DeployAspect(30707)]=69;
			timerHeader[ProjectList.DeployAspect(30710)]=70;
			timerHeader[ProjectList.DeployAspect(29210)]=71;
			timerHeader[ProjectList.DeployAspect(30713)]=72;
			timerHeader[ProjectList.DeployAspect(30716)]=73;
			timerHeader[ProjectList.DeployAspect(30719)]=74;
			timerHeader[ProjectList.DeployAspect(30722)]=75;
			timerHeader[ProjectList.DeployAspect(30725)]=76;
			timerHeader[ProjectList.DeployAspect(30728)]=77;
			timerHeader[ProjectList.DeployAspect(30731)]=78;
			timerHeader[ProjectList.DeployAspect(30734)]=79;
			timerHeader[ProjectList.DeployAspect(30737)]=80;
			timerHeader[ProjectList.DeployAspect(30740)]=81;
			timerHeader[ProjectList.DeployAspect(30743)]=82;
			timerHeader[ProjectList.DeployAspect(30746)]=83;
			timerHeader[ProjectList.DeployAspect(30749)]=84;
			timerHeader[ProjectList.DeployAspect(30752)]=85;
			timerHeader[ProjectList.DeployAspect(30755)]=86;
			timerHeader[ProjectList.DeployAspect(30758)]=87;
			timerHeader[ProjectList.DeployAspect(30761)]=88;
			timerHeader[ProjectList.DeployAspect(30764)]=89;
			timerHeader[ProjectList.DeployAspect(30767)]=90;
			timerHeader[ProjectList.DeployAspect(30770)]=91;
			timerHeader[ProjectList.DeployAspect(30789)]=92;
			timerHeader[ProjectList.DeployAspect(30796)]=93;
			timerHeader[ProjectList.DeployAspect(30817)]=94;
			// 31188 is passed here for the first time and six more times below, with values 97,
			// 109, 111, 112, 117 and 125. If equal numbers give equal strings, each write replaces
			// the one before. The key ends at 125, and 95, 97, 109, 111, 112 and 117 are never
			// returned by a lookup.
			timerHeader[ProjectList.DeployAspect(31188)]=95;
			timerHeader[ProjectList.DeployAspect(37162)]=96;
			timerHeader[ProjectList.DeployAspect(31188)]=97;
			timerHeader[ProjectList.DeployAspect(31201)]=98;
			timerHeader[ProjectList.DeployAspect(30909)]=99;
			timerHeader[ProjectList.DeployAspect(31230)]=100;
			timerHeader[ProjectList.DeployAspect(31311)]=101;
			timerHeader[ProjectList.DeployAspect(31108)]=102;
			timerHeader[ProjectList.DeployAspect(31121)]=103;
			timerHeader[ProjectList.DeployAspect(31398)]=104;
			timerHeader[ProjectList.DeployAspect(31328)]=105;
			timerHeader[ProjectList.DeployAspect(32422)]=106;
			timerHeader[ProjectList.DeployAspect(31029)]=107;
			timerHeader[ProjectList.DeployAspect(31630)]=108;
			timerHeader[ProjectList.DeployAspect(31188)]=109;
			timerHeader[ProjectList.DeployAspect(32535)]=110;
			timerHeader[ProjectList.DeployAspect(31188)]=111;
			timerHeader[ProjectList.DeployAspect(31188)]=112;
			timerHeader[ProjectList.DeployAspect(30679)]=113;
			timerHeader[ProjectList.DeployAspect(30178)]=114;
			timerHeader[ProjectList.DeployAspect(30977)]=115;
			timerHeader[ProjectList.DeployAspect(31255)]=116;
			timerHeader[ProjectList.DeployAspect(31188)]=117;
			timerHeader[ProjectList.DeployAspect(31095)]=118;
			timerHeader[ProjectList.DeployAspect(31563)]=119;
			timerHeader[ProjectList.DeployAspect(31419)]=120;
			timerHeader[ProjectList.DeployAspect(31783)]=121;
			timerHeader[ProjectList.DeployAspect(32887)]=122;
			timerHeader[ProjectList.DeployAspect(31056)]=123;
			timerHeader[ProjectList.DeployAspect(31708)]=124;
			// This is the last write for the 31188 key, which is why its final value is 125.
			// Moving a line that repeats this number below here would change that result.
			timerHeader[ProjectList.DeployAspect(31188)]=125;
			timerHeader[ProjectList.DeployAspect(33000)]=126;
			timerHeader[ProjectList.DeployAspect(32516)]=127;
			timerHeader[ProjectList.DeployAspect(30838)]=128;
			timerHeader[ProjectList.DeployAspect(30859)]=129;
			timerHeader[ProjectList.DeployAspect(30868)]=130;
			timerHeader[ProjectList.DeployAspect(30937)]=131;
			timerHeader[ProjectList.DeployAspect(30902)]=132;
			timerHeader[ProjectList.DeployAspect(31888)]=133;
			timerHeader[ProjectList.DeployAspect(30922)]=134;
			timerHeader[ProjectList.DeployAspect(31473)]=135;
			timerHeader[ProjectList.DeployAspect(32064)]=136;
			timerHeader[ProjectList.DeployAspect(31581)]=137;
			timerHeader[ProjectList.DeployAspect(31002)]=138;
			timerHeader[ProjectList.DeployAspect(31757)]=139;
			// This is the second use of 30276. Its value 140 is what the key keeps, overriding the
			// 13 set near the top.
			timerHeader[ProjectList.DeployAspect(30276)]=140;
			timerHeader[ProjectList.DeployAspect(31981)]=141;
			timerHeader[ProjectList.DeployAspect(31430)]=142;
			timerHeader[ProjectList.DeployAspect(31907)]=143;
			timerHeader[ProjectList.DeployAspect(31824)]=144;
			timerHeader[ProjectList.DeployAspect(31958)]=145;
			timerHeader[ProjectList.DeployAspect(32037)]=146;
			timerHeader[ProjectList.DeployAspect(31387)]=147;
			timerHeader[ProjectList.DeployAspect(31778)]=148;
			timerHeader[ProjectList.DeployAspect(31169)]=149;
			timerHeader[ProjectList.DeployAspect(31140)]=150;
			timerHeader[ProjectList.DeployAspect(31499)]=151;
			timerHeader[ProjectList.DeployAspect(31734)]=152;
			timerHeader[ProjectList.DeployAspect(31635)]=153;
			timerHeader[ProjectList.DeployAspect(31282)]=154;
			timerHeader[ProjectList.DeployAspect(31854)]=155;
			timerHeader[ProjectList.DeployAspect(31809)]=156;
			timerHeader[ProjectList.DeployAspect(31931)]=157;
			timerHeader[ProjectList.DeployAspect(31351)]=158;
			timerHeader[ProjectList.DeployAspect(32138)]=159;
			timerHeader[ProjectList.DeployAspect(32083)]=160;
			timerHeader[ProjectList.DeployAspect(32096)]=161;
			timerHeader[ProjectList.DeployAspect(32162)]=162;
			timerHeader[ProjectList.DeployAspect(32119)]=163;
			timerHeader[ProjectList.DeployAspect(32151)]=164;
			timerHeader[ProjectList.DeployAspect(31576)]=165;
			timerHeader[ProjectList.DeployAspect(32175)]=166;
			timerHeader[ProjectList.DeployAspect(32247)]=167;
			timerHeader[ProjectList.DeployAspect(32192)]=168;
			timerHeader[ProjectList.DeployAspect(32205)]=169;
			timerHeader[ProjectList.DeployAspect(32228)]=170;
			timerHeader[ProjectList.DeployAspect(32315)]=171;
			timerHeader[ProjectList.DeployAspect(32260)]=172;
			timerHeader[ProjectList.DeployAspect(32273)]=173;
			timerHeader[ProjectList.DeployAspect(32296)]=174;
			timerHeader[ProjectList.DeployAspect(31802)]=175;
			timerHeader[ProjectList.DeployAspect(32328)]=176;
			timerHeader[ProjectList.DeployAspect(32396)]=177;
			timerHeader[ProjectList.DeployAspect(32341)]=178;
			timerHeader[ProjectList.DeployAspect(32354)]=179;
			timerHeader[ProjectList.DeployAspect(32409)]=180;
			timerHeader[ProjectList.DeployAspect(32377)]=181;
			timerHeader[ProjectList.DeployAspect(32020)]=182;
			timerHeader[ProjectList.DeployAspect(31617)]=183;
			timerHeader[ProjectList.DeployAspect(32490)]=184;
			timerHeader[ProjectList.DeployAspect(32435)]=185;
			timerHeader[ProjectList.DeployAspect(32448)]=186;
			timerHeader[ProjectList.DeployAspect(32471)]=187;
			timerHeader[ProjectList.DeployAspect(32503)]=188;
			timerHeader[ProjectList.DeployAspect(31843)]=189;
			// A lookup with the Dictionary indexer throws KeyNotFoundException for any string that
			// was never added here. Only the strings DeployAspect produced for these numbers are
			// present as keys, compared with the default ordinal, case-sensitive string comparer.
			timerHeader[ProjectList.DeployAspect(31713)]=190;
			timerHeader[ProjectList.DeployAspect(32603)]=191;
			timerHeader[ProjectList.DeployAspect(32548)]=192;
			timerHeader[ProjectList.DeployAspect(32561)]=193;
			timerHeader[ProjectList.DeployAspect(32627)]=194;
			timerHeader[ProjectList.DeployAspect(32584)]=195;
			timerHeader[ProjectList.DeployAspect(32616)]=196;
			timerHeader[ProjectList.DeployAspect(31660)]=197;
			timerHeader[ProjectList.DeployAspect(32640)]=198;
			timerHeader[ProjectList.DeployAspect(32712)]=199;
			timerHeader[ProjectList.DeployAspect(32657)]=200;
			timerHeader[ProjectList.DeployAspect(32670)]=201;
			timerHeader[ProjectList.DeployAspect(32693)]=202;
			timerHeader[ProjectList.DeployAspect(32780)]=203;
			timerHeader[ProjectList.DeployAspect(32725)]=204;
			timerHeader[ProjectList.DeployAspect(32738)]=205;
			timerHeader[ProjectList.DeployAspect(32761)]=206;
			timerHeader[ProjectList.DeployAspect(32013)]=207;
			timerHeader[ProjectList.DeployAspect(32793)]=208;
			timerHeader[ProjectList.DeployAspect(32861)]=209;
			timerHeader[ProjectList.DeployAspect(32806)]=210;
			timerHeader[ProjectList.DeployAspect(32819)]=211;
			timerHeader[ProjectList.DeployAspect(32874)]=212;
			timerHeader[ProjectList.DeployAspect(32842)]=213;
			timerHeader[ProjectList.DeployAspect(31875)]=214;
			timerHeader[ProjectList.DeployAspect(31695)]=215;
			timerHeader[ProjectList.DeployAspect(32955)]=216;
			timerHeader[ProjectList.DeployAspect(32900)]=217;
			timerHeader[ProjectList.DeployAspect(32913)]=218;
			timerHeader[ProjectList.DeployAspect(32936)]=219;
			timerHeader[ProjectList.DeployAspect(32968)]=220;
			timerHeader[ProjectList.DeployAspect(31920)]=221;
			// The last entry gives 222, the highest value, after 223 assignments in all. If only
			// the repeated 31188 and 30276 numbers yield equal strings, the finished dictionary
			// holds 216 entries. Count is then lower than the highest value plus one, so the
			// values do not form a dense 0 to Count-1 range.
			timerHeader[ProjectList.DeployAspect(32981)]=222;
		}
	}
}
