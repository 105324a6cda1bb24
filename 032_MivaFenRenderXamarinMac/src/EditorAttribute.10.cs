/*
 * Builds the static lookup lastName, which pairs strings with small integer positions. PublishForm
 * creates a fresh Dictionary<string, int> and calls FunctionLayout.RegisterOutline once per
 * statement with an integer argument. Each returned string becomes a key, and its value is the
 * running position, counting from 0 up to 222. The table is filled in one straight pass with no
 * branches, so a key's final value depends only on which statement last assigned it. This method
 * is the only shown assignment of lastName, so code reading the field before PublishForm runs sees
 * whatever it held earlier.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac{

	internal partial class EditorAttribute: TemplateTree {

		/// <summary>
		/// Rebuilds the table from scratch on every call. The field is pointed at a new dictionary
		/// first, so entries from an earlier call are dropped rather than merged. Anyone still
		/// holding the previous dictionary reference keeps its old contents. The method takes no
		/// input and returns nothing; its effects are that assignment, the entries stored, and
		/// whatever RegisterOutline itself does for each argument.
		/// </summary>
		static void PublishForm()
		{
			// The dictionary uses the default string comparer, so keys match by exact,
			// case-sensitive ordinal text. The field is assigned before any RegisterOutline call,
			// so an exception partway through leaves lastName holding a partly filled table. For
			// example, a throw on the call for position 40 would leave only positions 0 to 39
			// stored.
			lastName = new Dictionary<string, int>();
			// Each line uses the indexer rather than Add, so a key that is already present has its
			// value replaced instead of raising an exception. A null key would still throw
			// ArgumentNullException. Here the string returned for 30922 maps to 0, and each
			// following line stores a value one higher than the line above.
			lastName[FunctionLayout.RegisterOutline(30922)]=0;
			lastName[FunctionLayout.RegisterOutline(30933)]=1;
			lastName[FunctionLayout.RegisterOutline(30946)]=2;
			lastName[FunctionLayout.RegisterOutline(30963)]=3;
			lastName[FunctionLayout.RegisterOutline(30984)]=4;
			lastName[FunctionLayout.RegisterOutline(30997)]=5;
			lastName[FunctionLayout.RegisterOutline(31012)]=6;
			// Values follow statement order, not the size of the argument. 31807 sits between
			// 31012 and 31052 yet still gets 7, so reordering these lines changes which number a
			// string receives.
			lastName[FunctionLayout.RegisterOutline(31807)]=7;
			lastName[FunctionLayout.RegisterOutline(31052)]=8;
			lastName[FunctionLayout.RegisterOutline(31071)]=9;
			lastName[FunctionLayout.RegisterOutline(31092)]=10;
			lastName[FunctionLayout.RegisterOutline(31109)]=11;
			lastName[FunctionLayout.RegisterOutline(31118)]=12;
			lastName[FunctionLayout.RegisterOutline(31129)]=13;
			lastName[FunctionLayout.RegisterOutline(31142)]=14;
			lastName[FunctionLayout.RegisterOutline(31155)]=15;
			lastName[FunctionLayout.RegisterOutline(31166)]=16;
			lastName[FunctionLayout.RegisterOutline(31175)]=17;
			lastName[FunctionLayout.RegisterOutline(31182)]=18;
			lastName[FunctionLayout.RegisterOutline(31189)]=19;
			lastName[FunctionLayout.RegisterOutline(31200)]=20;
			lastName[FunctionLayout.RegisterOutline(31209)]=21;
			lastName[FunctionLayout.RegisterOutline(31218)]=22;
			lastName[FunctionLayout.RegisterOutline(31225)]=23;
			lastName[FunctionLayout.RegisterOutline(31236)]=24;
			lastName[FunctionLayout.RegisterOutline(31247)]=25;
			lastName[FunctionLayout.RegisterOutline(31256)]=26;
			lastName[FunctionLayout.RegisterOutline(31267)]=27;
			lastName[FunctionLayout.RegisterOutline(31286)]=28;
			lastName[FunctionLayout.RegisterOutline(31295)]=29;
			lastName[FunctionLayout.RegisterOutline(31306)]=30;
			lastName[FunctionLayout.RegisterOutline(31321)]=31;
			lastName[FunctionLayout.RegisterOutline(31338)]=32;
			lastName[FunctionLayout.RegisterOutline(31343)]=33;
			lastName[FunctionLayout.RegisterOutline(31346)]=34;
			lastName[FunctionLayout.RegisterOutline(31349)]=35;
			lastName[FunctionLayout.RegisterOutline(31352)]=36;
			lastName[FunctionLayout.RegisterOutline(31355)]=37;
			lastName[FunctionLayout.RegisterOutline(31358)]=38;
			lastName[FunctionLayout.RegisterOutline(31361)]=39;
			// Small arguments such as 166 here, and 163 at position 54, are passed the same way as
			// the rest. The position they get comes purely from where the line sits.
			lastName[FunctionLayout.RegisterOutline(166)]=40;
			lastName[FunctionLayout.RegisterOutline(31364)]=41;
			lastName[FunctionLayout.RegisterOutline(31367)]=42;
			lastName[FunctionLayout.RegisterOutline(31370)]=43;
			lastName[FunctionLayout.RegisterOutline(31373)]=44;
			lastName[FunctionLayout.RegisterOutline(31376)]=45;
			lastName[FunctionLayout.RegisterOutline(31379)]=46;
			lastName[FunctionLayout.RegisterOutline(31382)]=47;
			lastName[FunctionLayout.RegisterOutline(31385)]=48;
			lastName[FunctionLayout.RegisterOutline(31388)]=49;
			lastName[FunctionLayout.RegisterOutline(31391)]=50;
			lastName[FunctionLayout.RegisterOutline(31394)]=51;
			lastName[FunctionLayout.RegisterOutline(31397)]=52;
			lastName[FunctionLayout.RegisterOutline(31400)]=53;
			lastName[FunctionLayout.RegisterOutline(163)]=54;
			lastName[FunctionLayout.RegisterOutline(31403)]=55;
			lastName[FunctionLayout.RegisterOutline(31406)]=56;
			lastName[FunctionLayout.RegisterOutline(31409)]=57;
			lastName[FunctionLayout.RegisterOutline(31412)]=58;
			lastName[FunctionLayout.RegisterOutline(31415)]=59;
			lastName[FunctionLayout.RegisterOutline(31438)]=60;
			lastName[FunctionLayout.RegisterOutline(31457)]=61;
			lastName[FunctionLayout.RegisterOutline(31482)]=62;
			lastName[FunctionLayout.RegisterOutline(31505)]=63;
			lastName[FunctionLayout.RegisterOutline(32229)]=64;
			lastName[FunctionLayout.RegisterOutline(31545)]=65;
			lastName[FunctionLayout.RegisterOutline(31548)]=66;
			lastName[FunctionLayout.RegisterOutline(31551)]=67;
			lastName[FunctionLayout.RegisterOutline(31554)]=68;
			lastName[FunctionLayout.RegisterOutline(31557)]=69;
			lastName[FunctionLayout.RegisterOutline(31560)]=70;
			lastName[FunctionLayout.RegisterOutline(31563)]=71;
			lastName[FunctionLayout.RegisterOutline(31566)]=72;
			lastName[FunctionLayout.RegisterOutline(31569)]=73;
			lastName[FunctionLayout.RegisterOutline(31572)]=74;
			lastName[FunctionLayout.RegisterOutline(31575)]=75;
			lastName[FunctionLayout.RegisterOutline(31578)]=76;
			lastName[FunctionLayout.RegisterOutline(31581)]=77;
			lastName[FunctionLayout.RegisterOutline(31584)]=78;
			lastName[FunctionLayout.RegisterOutline(31587)]=79;
			lastName[FunctionLayout.RegisterOutline(31590)]=80;
			lastName[FunctionLayout.RegisterOutline(31593)]=81;
			lastName[FunctionLayout.RegisterOutline(31596)]=82;
			lastName[FunctionLayout.RegisterOutline(31599)]=83;
			lastName[FunctionLayout.RegisterOutline(31602)]=84;
			lastName[FunctionLayout.RegisterOutline(31605)]=85;
			lastName[FunctionLayout.RegisterOutline(31608)]=86;
			lastName[FunctionLayout.RegisterOutline(31611)]=87;
			lastName[FunctionLayout.RegisterOutline(31614)]=88;
			lastName[FunctionLayout.RegisterOutline(31617)]=89;
			lastName[FunctionLayout.RegisterOutline(31620)]=90;
			lastName[FunctionLayout.RegisterOutline(31623)]=91;
			lastName[FunctionLayout.RegisterOutline(31642)]=92;
			lastName[FunctionLayout.RegisterOutline(31649)]=93;
			lastName[FunctionLayout.RegisterOutline(31670)]=94;
			// The argument 32041 recurs for positions 97, 109, 111, 112, 117 and 125. If
			// RegisterOutline returns the same string each time, each repeat overwrites this
			// entry. A lookup of that string would then return 125, the last value assigned, and
			// the table would end with fewer than 223 entries.
			lastName[FunctionLayout.RegisterOutline(32041)]=95;
			lastName[FunctionLayout.RegisterOutline(38015)]=96;
			lastName[FunctionLayout.RegisterOutline(32041)]=97;
			lastName[FunctionLayout.RegisterOutline(32054)]=98;
			lastName[FunctionLayout.RegisterOutline(31762)]=99;
			lastName[FunctionLayout.RegisterOutline(32083)]=100;
			lastName[FunctionLayout.RegisterOutline(32164)]=101;
			lastName[FunctionLayout.RegisterOutline(31961)]=102;
			lastName[FunctionLayout.RegisterOutline(31974)]=103;
			lastName[FunctionLayout.RegisterOutline(32251)]=104;
			lastName[FunctionLayout.RegisterOutline(32181)]=105;
			lastName[FunctionLayout.RegisterOutline(33275)]=106;
			lastName[FunctionLayout.RegisterOutline(31882)]=107;
			lastName[FunctionLayout.RegisterOutline(32483)]=108;
			lastName[FunctionLayout.RegisterOutline(32041)]=109;
			lastName[FunctionLayout.RegisterOutline(33388)]=110;
			lastName[FunctionLayout.RegisterOutline(32041)]=111;
			lastName[FunctionLayout.RegisterOutline(32041)]=112;
			lastName[FunctionLayout.RegisterOutline(31526)]=113;
			lastName[FunctionLayout.RegisterOutline(31031)]=114;
			lastName[FunctionLayout.RegisterOutline(31830)]=115;
			lastName[FunctionLayout.RegisterOutline(32108)]=116;
			lastName[FunctionLayout.RegisterOutline(32041)]=117;
			lastName[FunctionLayout.RegisterOutline(31948)]=118;
			lastName[FunctionLayout.RegisterOutline(32416)]=119;
			lastName[FunctionLayout.RegisterOutline(32272)]=120;
			lastName[FunctionLayout.RegisterOutline(32636)]=121;
			lastName[FunctionLayout.RegisterOutline(33740)]=122;
			lastName[FunctionLayout.RegisterOutline(31909)]=123;
			lastName[FunctionLayout.RegisterOutline(32561)]=124;
			// Under that same repeated-string condition, this is the assignment that settles the
			// final value for the string from 32041.
			lastName[FunctionLayout.RegisterOutline(32041)]=125;
			lastName[FunctionLayout.RegisterOutline(33853)]=126;
			lastName[FunctionLayout.RegisterOutline(33369)]=127;
			lastName[FunctionLayout.RegisterOutline(31691)]=128;
			lastName[FunctionLayout.RegisterOutline(31712)]=129;
			lastName[FunctionLayout.RegisterOutline(31721)]=130;
			lastName[FunctionLayout.RegisterOutline(31790)]=131;
			lastName[FunctionLayout.RegisterOutline(31755)]=132;
			lastName[FunctionLayout.RegisterOutline(32741)]=133;
			lastName[FunctionLayout.RegisterOutline(31775)]=134;
			lastName[FunctionLayout.RegisterOutline(32326)]=135;
			lastName[FunctionLayout.RegisterOutline(32917)]=136;
			lastName[FunctionLayout.RegisterOutline(32434)]=137;
			lastName[FunctionLayout.RegisterOutline(31855)]=138;
			lastName[FunctionLayout.RegisterOutline(32610)]=139;
			// 31129 was already passed for position 13. If the same string comes back, this line
			// moves it to 140 and no key keeps the value 13.
			lastName[FunctionLayout.RegisterOutline(31129)]=140;
			lastName[FunctionLayout.RegisterOutline(32834)]=141;
			lastName[FunctionLayout.RegisterOutline(32283)]=142;
			lastName[FunctionLayout.RegisterOutline(32760)]=143;
			lastName[FunctionLayout.RegisterOutline(32677)]=144;
			lastName[FunctionLayout.RegisterOutline(32811)]=145;
			lastName[FunctionLayout.RegisterOutline(32890)]=146;
			lastName[FunctionLayout.RegisterOutline(32240)]=147;
			lastName[FunctionLayout.RegisterOutline(32631)]=148;
			lastName[FunctionLayout.RegisterOutline(32022)]=149;
			lastName[FunctionLayout.RegisterOutline(31993)]=150;
			lastName[FunctionLayout.RegisterOutline(32352)]=151;
			lastName[FunctionLayout.RegisterOutline(32587)]=152;
			lastName[FunctionLayout.RegisterOutline(32488)]=153;
			lastName[FunctionLayout.RegisterOutline(32135)]=154;
			lastName[FunctionLayout.RegisterOutline(32707)]=155;
			lastName[FunctionLayout.RegisterOutline(32662)]=156;
			lastName[FunctionLayout.RegisterOutline(32784)]=157;
			lastName[FunctionLayout.RegisterOutline(32204)]=158;
			lastName[FunctionLayout.RegisterOutline(32991)]=159;
			lastName[FunctionLayout.RegisterOutline(32936)]=160;
			lastName[FunctionLayout.RegisterOutline(32949)]=161;
			lastName[FunctionLayout.RegisterOutline(33015)]=162;
			lastName[FunctionLayout.RegisterOutline(32972)]=163;
			lastName[FunctionLayout.RegisterOutline(33004)]=164;
			lastName[FunctionLayout.RegisterOutline(32429)]=165;
			lastName[FunctionLayout.RegisterOutline(33028)]=166;
			lastName[FunctionLayout.RegisterOutline(33100)]=167;
			lastName[FunctionLayout.RegisterOutline(33045)]=168;
			lastName[FunctionLayout.RegisterOutline(33058)]=169;
			lastName[FunctionLayout.RegisterOutline(33081)]=170;
			lastName[FunctionLayout.RegisterOutline(33168)]=171;
			lastName[FunctionLayout.RegisterOutline(33113)]=172;
			lastName[FunctionLayout.RegisterOutline(33126)]=173;
			lastName[FunctionLayout.RegisterOutline(33149)]=174;
			lastName[FunctionLayout.RegisterOutline(32655)]=175;
			lastName[FunctionLayout.RegisterOutline(33181)]=176;
			lastName[FunctionLayout.RegisterOutline(33249)]=177;
			lastName[FunctionLayout.RegisterOutline(33194)]=178;
			lastName[FunctionLayout.RegisterOutline(33207)]=179;
			lastName[FunctionLayout.RegisterOutline(33262)]=180;
			lastName[FunctionLayout.RegisterOutline(33230)]=181;
			lastName[FunctionLayout.RegisterOutline(32873)]=182;
			lastName[FunctionLayout.RegisterOutline(32470)]=183;
			lastName[FunctionLayout.RegisterOutline(33343)]=184;
			lastName[FunctionLayout.RegisterOutline(33288)]=185;
			lastName[FunctionLayout.RegisterOutline(33301)]=186;
			lastName[FunctionLayout.RegisterOutline(33324)]=187;
			lastName[FunctionLayout.RegisterOutline(33356)]=188;
			lastName[FunctionLayout.RegisterOutline(32696)]=189;
			lastName[FunctionLayout.RegisterOutline(32566)]=190;
			lastName[FunctionLayout.RegisterOutline(33456)]=191;
			lastName[FunctionLayout.RegisterOutline(33401)]=192;
			lastName[FunctionLayout.RegisterOutline(33414)]=193;
			lastName[FunctionLayout.RegisterOutline(33480)]=194;
			lastName[FunctionLayout.RegisterOutline(33437)]=195;
			lastName[FunctionLayout.RegisterOutline(33469)]=196;
			lastName[FunctionLayout.RegisterOutline(32513)]=197;
			lastName[FunctionLayout.RegisterOutline(33493)]=198;
			lastName[FunctionLayout.RegisterOutline(33565)]=199;
			lastName[FunctionLayout.RegisterOutline(33510)]=200;
			lastName[FunctionLayout.RegisterOutline(33523)]=201;
			lastName[FunctionLayout.RegisterOutline(33546)]=202;
			lastName[FunctionLayout.RegisterOutline(33633)]=203;
			lastName[FunctionLayout.RegisterOutline(33578)]=204;
			lastName[FunctionLayout.RegisterOutline(33591)]=205;
			lastName[FunctionLayout.RegisterOutline(33614)]=206;
			lastName[FunctionLayout.RegisterOutline(32866)]=207;
			lastName[FunctionLayout.RegisterOutline(33646)]=208;
			lastName[FunctionLayout.RegisterOutline(33714)]=209;
			lastName[FunctionLayout.RegisterOutline(33659)]=210;
			lastName[FunctionLayout.RegisterOutline(33672)]=211;
			lastName[FunctionLayout.RegisterOutline(33727)]=212;
			lastName[FunctionLayout.RegisterOutline(33695)]=213;
			lastName[FunctionLayout.RegisterOutline(32728)]=214;
			lastName[FunctionLayout.RegisterOutline(32548)]=215;
			lastName[FunctionLayout.RegisterOutline(33808)]=216;
			lastName[FunctionLayout.RegisterOutline(33753)]=217;
			lastName[FunctionLayout.RegisterOutline(33766)]=218;
			lastName[FunctionLayout.RegisterOutline(33789)]=219;
			lastName[FunctionLayout.RegisterOutline(33821)]=220;
			lastName[FunctionLayout.RegisterOutline(32773)]=221;
			// This is the last assignment: the string for 33834 gets 222, so every value in
			// lastName lies between 0 and 222. Gaps such as 95 or 13 appear wherever a later line
			// took over a repeated key.
			lastName[FunctionLayout.RegisterOutline(33834)]=222;
		}
	}
}
