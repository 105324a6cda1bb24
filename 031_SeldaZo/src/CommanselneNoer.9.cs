/*
 * Builds two static lookup tables that turn strings into small integers. CopyVector fills
 * containerCache and FreeTeltanex fills lastData. In each table the keys come from
 * EditorTable.CloneMenu called with a fixed integer argument, and the values run 0 through 222 in
 * statement order. The two methods pass the same argument sequence except at value 140, where
 * FreeTeltanex passes 32098 instead of 33818. Neither method reads its table back; each only
 * replaces its field and fills it, so code reading containerCache or lastData sees whatever the
 * field held before until the matching method has run. Calling a method again discards the earlier
 * table and builds a new one.
 */
using System.Collections.Generic;

namespace SeldaZo
{	
	internal partial class CommanselneNoer :SolutionEditor
	{			
		/// <summary>
		/// CopyVector makes 223 indexer assignments, so containerCache ends with at most 223
		/// entries. The indexer overwrites a repeated key instead of throwing, so an argument used
		/// more than once keeps only its last value. For example, 33004 is passed at values 95, 97,
		/// 109, 111, 112, 117 and 125. If CloneMenu returns the same string for the same argument,
		/// that key maps to 125 and the table holds at most 217 entries. Keys use the default
		/// ordinal, case-sensitive string comparison, so two strings that differ only in case stay
		/// separate entries.
		/// </summary>
		static void CopyVector()
		{
			// The new dictionary is stored in the field before any entry is added. If a CloneMenu
			// call throws, or returns a null key (which the Dictionary indexer rejects with
			// ArgumentNullException), the method stops and containerCache keeps only the entries
			// added so far. Code that reads the field while this method is still running also sees
			// a partly filled table.
			containerCache=new Dictionary<string,int>();
			/* 31891 */containerCache[EditorTable.CloneMenu(31891)]=0;
			/* 31902 */containerCache[EditorTable.CloneMenu(31902)]=1;
			/* 31915 */containerCache[EditorTable.CloneMenu(31915)]=2;
			/* 31932 */containerCache[EditorTable.CloneMenu(31932)]=3;
			/* 31953 */containerCache[EditorTable.CloneMenu(31953)]=4;
			/* 31966 */containerCache[EditorTable.CloneMenu(31966)]=5;
			/* 31981 */containerCache[EditorTable.CloneMenu(31981)]=6;
			/* 32770 */containerCache[EditorTable.CloneMenu(32770)]=7;
			/* 32021 */containerCache[EditorTable.CloneMenu(32021)]=8;
			/* 32040 */containerCache[EditorTable.CloneMenu(32040)]=9;
			/* 32061 */containerCache[EditorTable.CloneMenu(32061)]=10;
			/* 32078 */containerCache[EditorTable.CloneMenu(32078)]=11;
			/* 32087 */containerCache[EditorTable.CloneMenu(32087)]=12;
			/* 32098 */containerCache[EditorTable.CloneMenu(32098)]=13;
			/* 32111 */containerCache[EditorTable.CloneMenu(32111)]=14;
			/* 32124 */containerCache[EditorTable.CloneMenu(32124)]=15;
			/* 32135 */containerCache[EditorTable.CloneMenu(32135)]=16;
			/* 32144 */containerCache[EditorTable.CloneMenu(32144)]=17;
			/* 32151 */containerCache[EditorTable.CloneMenu(32151)]=18;
			/* 32158 */containerCache[EditorTable.CloneMenu(32158)]=19;
			/* 32169 */containerCache[EditorTable.CloneMenu(32169)]=20;
			/* 32178 */containerCache[EditorTable.CloneMenu(32178)]=21;
			/* 32187 */containerCache[EditorTable.CloneMenu(32187)]=22;
			/* 32194 */containerCache[EditorTable.CloneMenu(32194)]=23;
			/* 32205 */containerCache[EditorTable.CloneMenu(32205)]=24;
			/* 32216 */containerCache[EditorTable.CloneMenu(32216)]=25;
			/* 32225 */containerCache[EditorTable.CloneMenu(32225)]=26;
			/* 32236 */containerCache[EditorTable.CloneMenu(32236)]=27;
			/* 32255 */containerCache[EditorTable.CloneMenu(32255)]=28;
			/* 32264 */containerCache[EditorTable.CloneMenu(32264)]=29;
			/* 32275 */containerCache[EditorTable.CloneMenu(32275)]=30;
			/* 32290 */containerCache[EditorTable.CloneMenu(32290)]=31;
			/* 32307 */containerCache[EditorTable.CloneMenu(32307)]=32;
			/* 32312 */containerCache[EditorTable.CloneMenu(32312)]=33;
			/* 32315 */containerCache[EditorTable.CloneMenu(32315)]=34;
			/* 32318 */containerCache[EditorTable.CloneMenu(32318)]=35;
			/* 32321 */containerCache[EditorTable.CloneMenu(32321)]=36;
			/* 32324 */containerCache[EditorTable.CloneMenu(32324)]=37;
			/* 32327 */containerCache[EditorTable.CloneMenu(32327)]=38;
			/* 32330 */containerCache[EditorTable.CloneMenu(32330)]=39;
			/* 166 */containerCache[EditorTable.CloneMenu(166)]=40;
			/* 32333 */containerCache[EditorTable.CloneMenu(32333)]=41;
			/* 32336 */containerCache[EditorTable.CloneMenu(32336)]=42;
			/* 32339 */containerCache[EditorTable.CloneMenu(32339)]=43;
			/* 32342 */containerCache[EditorTable.CloneMenu(32342)]=44;
			/* 32345 */containerCache[EditorTable.CloneMenu(32345)]=45;
			/* 32348 */containerCache[EditorTable.CloneMenu(32348)]=46;
			/* 32351 */containerCache[EditorTable.CloneMenu(32351)]=47;
			/* 32354 */containerCache[EditorTable.CloneMenu(32354)]=48;
			/* 32357 */containerCache[EditorTable.CloneMenu(32357)]=49;
			/* 32360 */containerCache[EditorTable.CloneMenu(32360)]=50;
			/* 32363 */containerCache[EditorTable.CloneMenu(32363)]=51;
			/* 32366 */containerCache[EditorTable.CloneMenu(32366)]=52;
			/* 32369 */containerCache[EditorTable.CloneMenu(32369)]=53;
			/* 163 */containerCache[EditorTable.CloneMenu(163)]=54;
			/* 32372 */containerCache[EditorTable.CloneMenu(32372)]=55;
			/* 32375 */containerCache[EditorTable.CloneMenu(32375)]=56;
			/* 32378 */containerCache[EditorTable.CloneMenu(32378)]=57;
			/* 32381 */containerCache[EditorTable.CloneMenu(32381)]=58;
			/* 32384 */containerCache[EditorTable.CloneMenu(32384)]=59;
			/* 32407 */containerCache[EditorTable.CloneMenu(32407)]=60;
			/* 32426 */containerCache[EditorTable.CloneMenu(32426)]=61;
			/* 32451 */containerCache[EditorTable.CloneMenu(32451)]=62;
			/* 32474 */containerCache[EditorTable.CloneMenu(32474)]=63;
			/* 33192 */containerCache[EditorTable.CloneMenu(33192)]=64;
			/* 32514 */containerCache[EditorTable.CloneMenu(32514)]=65;
			/* 32517 */containerCache[EditorTable.CloneMenu(32517)]=66;
			/* 32520 */containerCache[EditorTable.CloneMenu(32520)]=67;
			/* 30634 */containerCache[EditorTable.CloneMenu(30634)]=68;
			/* 32523 */containerCache[EditorTable.CloneMenu(32523)]=69;
			/* 32526 */containerCache[EditorTable.CloneMenu(32526)]=70;
			/* 31032 */containerCache[EditorTable.CloneMenu(31032)]=71;
			/* 32529 */containerCache[EditorTable.CloneMenu(32529)]=72;
			/* 32532 */containerCache[EditorTable.CloneMenu(32532)]=73;
			/* 32535 */containerCache[EditorTable.CloneMenu(32535)]=74;
			/* 32538 */containerCache[EditorTable.CloneMenu(32538)]=75;
			/* 32541 */containerCache[EditorTable.CloneMenu(32541)]=76;
			/* 32544 */containerCache[EditorTable.CloneMenu(32544)]=77;
			/* 32547 */containerCache[EditorTable.CloneMenu(32547)]=78;
			/* 32550 */containerCache[EditorTable.CloneMenu(32550)]=79;
			/* 32553 */containerCache[EditorTable.CloneMenu(32553)]=80;
			/* 32556 */containerCache[EditorTable.CloneMenu(32556)]=81;
			/* 32559 */containerCache[EditorTable.CloneMenu(32559)]=82;
			/* 32562 */containerCache[EditorTable.CloneMenu(32562)]=83;
			/* 32565 */containerCache[EditorTable.CloneMenu(32565)]=84;
			/* 32568 */containerCache[EditorTable.CloneMenu(32568)]=85;
			/* 32571 */containerCache[EditorTable.CloneMenu(32571)]=86;
			/* 32574 */containerCache[EditorTable.CloneMenu(32574)]=87;
			/* 32577 */containerCache[EditorTable.CloneMenu(32577)]=88;
			/* 32580 */containerCache[EditorTable.CloneMenu(32580)]=89;
			/* 32583 */containerCache[EditorTable.CloneMenu(32583)]=90;
			/* 32586 */containerCache[EditorTable.CloneMenu(32586)]=91;
			/* 32605 */containerCache[EditorTable.CloneMenu(32605)]=92;
			/* 32612 */containerCache[EditorTable.CloneMenu(32612)]=93;
			/* 32633 */containerCache[EditorTable.CloneMenu(32633)]=94;
			/* 33004 */containerCache[EditorTable.CloneMenu(33004)]=95;
			/* 38978 */containerCache[EditorTable.CloneMenu(38978)]=96;
			/* 33004 */containerCache[EditorTable.CloneMenu(33004)]=97;
			/* 33017 */containerCache[EditorTable.CloneMenu(33017)]=98;
			/* 32725 */containerCache[EditorTable.CloneMenu(32725)]=99;
			/* 33046 */containerCache[EditorTable.CloneMenu(33046)]=100;
			/* 33127 */containerCache[EditorTable.CloneMenu(33127)]=101;
			/* 32924 */containerCache[EditorTable.CloneMenu(32924)]=102;
			/* 32937 */containerCache[EditorTable.CloneMenu(32937)]=103;
			/* 33214 */containerCache[EditorTable.CloneMenu(33214)]=104;
			/* 33144 */containerCache[EditorTable.CloneMenu(33144)]=105;
			/* 34238 */containerCache[EditorTable.CloneMenu(34238)]=106;
			/* 32845 */containerCache[EditorTable.CloneMenu(32845)]=107;
			/* 33446 */containerCache[EditorTable.CloneMenu(33446)]=108;
			/* 33004 */containerCache[EditorTable.CloneMenu(33004)]=109;
			/* 34351 */containerCache[EditorTable.CloneMenu(34351)]=110;
			/* 33004 */containerCache[EditorTable.CloneMenu(33004)]=111;
			/* 33004 */containerCache[EditorTable.CloneMenu(33004)]=112;
			/* 32495 */containerCache[EditorTable.CloneMenu(32495)]=113;
			/* 32000 */containerCache[EditorTable.CloneMenu(32000)]=114;
			/* 32793 */containerCache[EditorTable.CloneMenu(32793)]=115;
			/* 33071 */containerCache[EditorTable.CloneMenu(33071)]=116;
			/* 33004 */containerCache[EditorTable.CloneMenu(33004)]=117;
			/* 32911 */containerCache[EditorTable.CloneMenu(32911)]=118;
			/* 33379 */containerCache[EditorTable.CloneMenu(33379)]=119;
			/* 33235 */containerCache[EditorTable.CloneMenu(33235)]=120;
			/* 33599 */containerCache[EditorTable.CloneMenu(33599)]=121;
			/* 34703 */containerCache[EditorTable.CloneMenu(34703)]=122;
			/* 32872 */containerCache[EditorTable.CloneMenu(32872)]=123;
			/* 33524 */containerCache[EditorTable.CloneMenu(33524)]=124;
			/* 33004 */containerCache[EditorTable.CloneMenu(33004)]=125;
			/* 34816 */containerCache[EditorTable.CloneMenu(34816)]=126;
			/* 34332 */containerCache[EditorTable.CloneMenu(34332)]=127;
			/* 32654 */containerCache[EditorTable.CloneMenu(32654)]=128;
			/* 32675 */containerCache[EditorTable.CloneMenu(32675)]=129;
			/* 32684 */containerCache[EditorTable.CloneMenu(32684)]=130;
			/* 32753 */containerCache[EditorTable.CloneMenu(32753)]=131;
			/* 32718 */containerCache[EditorTable.CloneMenu(32718)]=132;
			/* 33704 */containerCache[EditorTable.CloneMenu(33704)]=133;
			/* 32738 */containerCache[EditorTable.CloneMenu(32738)]=134;
			/* 33289 */containerCache[EditorTable.CloneMenu(33289)]=135;
			/* 33880 */containerCache[EditorTable.CloneMenu(33880)]=136;
			/* 33397 */containerCache[EditorTable.CloneMenu(33397)]=137;
			/* 32818 */containerCache[EditorTable.CloneMenu(32818)]=138;
			/* 33573 */containerCache[EditorTable.CloneMenu(33573)]=139;
			/* 33818 */containerCache[EditorTable.CloneMenu(33818)]=140;
			/* 33797 */containerCache[EditorTable.CloneMenu(33797)]=141;
			/* 33246 */containerCache[EditorTable.CloneMenu(33246)]=142;
			/* 33723 */containerCache[EditorTable.CloneMenu(33723)]=143;
			/* 33640 */containerCache[EditorTable.CloneMenu(33640)]=144;
			/* 33774 */containerCache[EditorTable.CloneMenu(33774)]=145;
			/* 33853 */containerCache[EditorTable.CloneMenu(33853)]=146;
			/* 33203 */containerCache[EditorTable.CloneMenu(33203)]=147;
			/* 33594 */containerCache[EditorTable.CloneMenu(33594)]=148;
			/* 32985 */containerCache[EditorTable.CloneMenu(32985)]=149;
			/* 32956 */containerCache[EditorTable.CloneMenu(32956)]=150;
			/* 33315 */containerCache[EditorTable.CloneMenu(33315)]=151;
			/* 33550 */containerCache[EditorTable.CloneMenu(33550)]=152;
			/* 33451 */containerCache[EditorTable.CloneMenu(33451)]=153;
			/* 33098 */containerCache[EditorTable.CloneMenu(33098)]=154;
			/* 33670 */containerCache[EditorTable.CloneMenu(33670)]=155;
			/* 33625 */containerCache[EditorTable.CloneMenu(33625)]=156;
			/* 33747 */containerCache[EditorTable.CloneMenu(33747)]=157;
			/* 33167 */containerCache[EditorTable.CloneMenu(33167)]=158;
			/* 33954 */containerCache[EditorTable.CloneMenu(33954)]=159;
			/* 33899 */containerCache[EditorTable.CloneMenu(33899)]=160;
			/* 33912 */containerCache[EditorTable.CloneMenu(33912)]=161;
			/* 33978 */containerCache[EditorTable.CloneMenu(33978)]=162;
			/* 33935 */containerCache[EditorTable.CloneMenu(33935)]=163;
			/* 33967 */containerCache[EditorTable.CloneMenu(33967)]=164;
			/* 33392 */containerCache[EditorTable.CloneMenu(33392)]=165;
			/* 33991 */containerCache[EditorTable.CloneMenu(33991)]=166;
			/* 34063 */containerCache[EditorTable.CloneMenu(34063)]=167;
			/* 34008 */containerCache[EditorTable.CloneMenu(34008)]=168;
			/* 34021 */containerCache[EditorTable.CloneMenu(34021)]=169;
			/* 34044 */containerCache[EditorTable.CloneMenu(34044)]=170;
			/* 34131 */containerCache[EditorTable.CloneMenu(34131)]=171;
			/* 34076 */containerCache[EditorTable.CloneMenu(34076)]=172;
			/* 34089 */containerCache[EditorTable.CloneMenu(34089)]=173;
			/* 34112 */containerCache[EditorTable.CloneMenu(34112)]=174;
			/* 33618 */containerCache[EditorTable.CloneMenu(33618)]=175;
			/* 34144 */containerCache[EditorTable.CloneMenu(34144)]=176;
			/* 34212 */containerCache[EditorTable.CloneMenu(34212)]=177;
			/* 34157 */containerCache[EditorTable.CloneMenu(34157)]=178;
			/* 34170 */containerCache[EditorTable.CloneMenu(34170)]=179;
			/* 34225 */containerCache[EditorTable.CloneMenu(34225)]=180;
			/* 34193 */containerCache[EditorTable.CloneMenu(34193)]=181;
			/* 33836 */containerCache[EditorTable.CloneMenu(33836)]=182;
			/* 33433 */containerCache[EditorTable.CloneMenu(33433)]=183;
			/* 34306 */containerCache[EditorTable.CloneMenu(34306)]=184;
			/* 34251 */containerCache[EditorTable.CloneMenu(34251)]=185;
			/* 34264 */containerCache[EditorTable.CloneMenu(34264)]=186;
			/* 34287 */containerCache[EditorTable.CloneMenu(34287)]=187;
			/* 34319 */containerCache[EditorTable.CloneMenu(34319)]=188;
			/* 33659 */containerCache[EditorTable.CloneMenu(33659)]=189;
			/* 33529 */containerCache[EditorTable.CloneMenu(33529)]=190;
			/* 34419 */containerCache[EditorTable.CloneMenu(34419)]=191;
			/* 34364 */containerCache[EditorTable.CloneMenu(34364)]=192;
			/* 34377 */containerCache[EditorTable.CloneMenu(34377)]=193;
			/* 34443 */containerCache[EditorTable.CloneMenu(34443)]=194;
			/* 34400 */containerCache[EditorTable.CloneMenu(34400)]=195;
			/* 34432 */containerCache[EditorTable.CloneMenu(34432)]=196;
			/* 33476 */containerCache[EditorTable.CloneMenu(33476)]=197;
			/* 34456 */containerCache[EditorTable.CloneMenu(34456)]=198;
			/* 34528 */containerCache[EditorTable.CloneMenu(34528)]=199;
			/* 34473 */containerCache[EditorTable.CloneMenu(34473)]=200;
			/* 34486 */containerCache[EditorTable.CloneMenu(34486)]=201;
			/* 34509 */containerCache[EditorTable.CloneMenu(34509)]=202;
			/* 34596 */containerCache[EditorTable.CloneMenu(34596)]=203;
			/* 34541 */containerCache[EditorTable.CloneMenu(34541)]=204;
			/* 34554 */containerCache[EditorTable.CloneMenu(34554)]=205;
			/* 34577 */containerCache[EditorTable.CloneMenu(34577)]=206;
			/* 33829 */containerCache[EditorTable.CloneMenu(33829)]=207;
			/* 34609 */containerCache[EditorTable.CloneMenu(34609)]=208;
			/* 34677 */containerCache[EditorTable.CloneMenu(34677)]=209;
			/* 34622 */containerCache[EditorTable.CloneMenu(34622)]=210;
			/* 34635 */containerCache[EditorTable.CloneMenu(34635)]=211;
			/* 34690 */containerCache[EditorTable.CloneMenu(34690)]=212;
			/* 34658 */containerCache[EditorTable.CloneMenu(34658)]=213;
			/* 33691 */containerCache[EditorTable.CloneMenu(33691)]=214;
			/* 33511 */containerCache[EditorTable.CloneMenu(33511)]=215;
			/* 34771 */containerCache[EditorTable.CloneMenu(34771)]=216;
			/* 34716 */containerCache[EditorTable.CloneMenu(34716)]=217;
			/* 34729 */containerCache[EditorTable.CloneMenu(34729)]=218;
			/* 34752 */containerCache[EditorTable.CloneMenu(34752)]=219;
			/* 34784 */containerCache[EditorTable.CloneMenu(34784)]=220;
			/* 33736 */containerCache[EditorTable.CloneMenu(33736)]=221;
			/* 34797 */containerCache[EditorTable.CloneMenu(34797)]=222;
		}
		
		/// <summary>
		/// FreeTeltanex makes the same 223 assignments as CopyVector except at value 140, whose key
		/// comes from CloneMenu(32098), the argument already used at value 13. Since the last write
		/// wins, if CloneMenu repeats its string for a repeated argument, that key ends at 140
		/// rather than 13. No key from 33818 is added, and the key from 33004 ends at 125 as it
		/// does in containerCache, so lastData holds at most 216 entries. As a traced lookup, the
		/// key from CloneMenu(31891) gives 0 in both tables. The key from CloneMenu(32098) gives 13
		/// in containerCache but 140 in lastData.
		/// </summary>
		static void FreeTeltanex()
		{
			// As in CopyVector, lastData is replaced before it is filled, so the previous table is
			// dropped at once and a failure partway leaves a partial lastData. This method never
			// touches containerCache, so the two tables can be rebuilt independently and in either
			// order.
			lastData=new Dictionary<string,int>();
			/* 31891 */lastData[EditorTable.CloneMenu(31891)]=0;
			/* 31902 */lastData[EditorTable.CloneMenu(31902)]=1;
			/* 31915 */lastData[EditorTable.CloneMenu(31915)]=2;
			/* 31932 */lastData[EditorTable.CloneMenu(31932)]=3;
			/* 31953 */lastData[EditorTable.CloneMenu(31953)]=4;
			/* 31966 */lastData[EditorTable.CloneMenu(31966)]=5;
			/* 31981 */lastData[EditorTable.CloneMenu(31981)]=6;
			/* 32770 */lastData[EditorTable.CloneMenu(32770)]=7;
			/* 32021 */lastData[EditorTable.CloneMenu(32021)]=8;
			/* 32040 */lastData[EditorTable.CloneMenu(32040)]=9;
			/* 32061 */lastData[EditorTable.CloneMenu(32061)]=10;
			/* 32078 */lastData[EditorTable.CloneMenu(32078)]=11;
			/* 32087 */lastData[EditorTable.CloneMenu(32087)]=12;
			/* 32098 */lastData[EditorTable.CloneMenu(32098)]=13;
			/* 32111 */lastData[EditorTable.CloneMenu(32111)]=14;
			/* 32124 */lastData[EditorTable.CloneMenu(32124)]=15;
			/* 32135 */lastData[EditorTable.CloneMenu(32135)]=16;
			/* 32144 */lastData[EditorTable.CloneMenu(32144)]=17;
			/* 32151 */lastData[EditorTable.CloneMenu(32151)]=18;
			/* 32158 */lastData[EditorTable.CloneMenu(32158)]=19;
			/* 32169 */lastData[EditorTable.CloneMenu(32169)]=20;
			/* 32178 */lastData[EditorTable.CloneMenu(32178)]=21;
			/* 32187 */lastData[EditorTable.CloneMenu(32187)]=22;
			/* 32194 */lastData[EditorTable.CloneMenu(32194)]=23;
			/* 32205 */lastData[EditorTable.CloneMenu(32205)]=24;
			/* 32216 */lastData[EditorTable.CloneMenu(32216)]=25;
			/* 32225 */lastData[EditorTable.CloneMenu(32225)]=26;
			/* 32236 */lastData[EditorTable.CloneMenu(32236)]=27;
			/* 32255 */lastData[EditorTable.CloneMenu(32255)]=28;
			/* 32264 */lastData[EditorTable.CloneMenu(32264)]=29;
			/* 32275 */lastData[EditorTable.CloneMenu(32275)]=30;
			/* 32290 */lastData[EditorTable.CloneMenu(32290)]=31;
			/* 32307 */lastData[EditorTable.CloneMenu(32307)]=32;
			/* 32312 */lastData[EditorTable.CloneMenu(32312)]=33;
			/* 32315 */lastData[EditorTable.CloneMenu(32315)]=34;
			/* 32318 */lastData[EditorTable.CloneMenu(32318)]=35;
			/* 32321 */lastData[EditorTable.CloneMenu(32321)]=36;
			/* 32324 */lastData[EditorTable.CloneMenu(32324)]=37;
			/* 32327 */lastData[EditorTable.CloneMenu(32327)]=38;
			/* 32330 */lastData[EditorTable.CloneMenu(32330)]=39;
			/* 166 */lastData[EditorTable.CloneMenu(166)]=40;
			/* 32333 */lastData[EditorTable.CloneMenu(32333)]=41;
			/* 32336 */lastData[EditorTable.CloneMenu(32336)]=42;
			/* 32339 */lastData[EditorTable.CloneMenu(32339)]=43;
			/* 32342 */lastData[EditorTable.CloneMenu(32342)]=44;
			/* 32345 */lastData[EditorTable.CloneMenu(32345)]=45;
			/* 32348 */lastData[EditorTable.CloneMenu(32348)]=46;
			/* 32351 */lastData[EditorTable.CloneMenu(32351)]=47;
			/* 32354 */lastData[EditorTable.CloneMenu(32354)]=48;
			/* 32357 */lastData[EditorTable.CloneMenu(32357)]=49;
			/* 32360 */lastData[EditorTable.CloneMenu(32360)]=50;
			/* 32363 */lastData[EditorTable.CloneMenu(32363)]=51;
			/* 32366 */lastData[EditorTable.CloneMenu(32366)]=52;
			/* 32369 */lastData[EditorTable.CloneMenu(32369)]=53;
			/* 163 */lastData[EditorTable.CloneMenu(163)]=54;
			/* 32372 */lastData[EditorTable.CloneMenu(32372)]=55;
			/* 32375 */lastData[EditorTable.CloneMenu(32375)]=56;
			/* 32378 */lastData[EditorTable.CloneMenu(32378)]=57;
			/* 32381 */lastData[EditorTable.CloneMenu(32381)]=58;
			/* 32384 */lastData[EditorTable.CloneMenu(32384)]=59;
			/* 32407 */lastData[EditorTable.CloneMenu(32407)]=60;
			/* 32426 */lastData[EditorTable.CloneMenu(32426)]=61;
			/* 32451 */lastData[EditorTable.CloneMenu(32451)]=62;
			/* 32474 */lastData[EditorTable.CloneMenu(32474)]=63;
			/* 33192 */lastData[EditorTable.CloneMenu(33192)]=64;
			/* 32514 */lastData[EditorTable.CloneMenu(32514)]=65;
			/* 32517 */lastData[EditorTable.CloneMenu(32517)]=66;
			/* 32520 */lastData[EditorTable.CloneMenu(32520)]=67;
			/* 30634 */lastData[EditorTable.CloneMenu(30634)]=68;
			/* 32523 */lastData[EditorTable.CloneMenu(32523)]=69;
			/* 32526 */lastData[EditorTable.CloneMenu(32526)]=70;
			/* 31032 */lastData[EditorTable.CloneMenu(31032)]=71;
			/* 32529 */lastData[EditorTable.CloneMenu(32529)]=72;
			/* 32532 */lastData[EditorTable.CloneMenu(32532)]=73;
			/* 32535 */lastData[EditorTable.CloneMenu(32535)]=74;
			/* 32538 */lastData[EditorTable.CloneMenu(32538)]=75;
			/* 32541 */lastData[EditorTable.CloneMenu(32541)]=76;
			/* 32544 */lastData[EditorTable.CloneMenu(32544)]=77;
			/* 32547 */lastData[EditorTable.CloneMenu(32547)]=78;
			/* 32550 */lastData[EditorTable.CloneMenu(32550)]=79;
			/* 32553 */lastData[EditorTable.CloneMenu(32553)]=80;
			/* 32556 */lastData[EditorTable.CloneMenu(32556)]=81;
			/* 32559 */lastData[EditorTable.CloneMenu(32559)]=82;
			/* 32562 */lastData[EditorTable.CloneMenu(32562)]=83;
			/* 32565 */lastData[EditorTable.CloneMenu(32565)]=84;
			/* 32568 */lastData[EditorTable.CloneMenu(32568)]=85;
			/* 32571 */lastData[EditorTable.CloneMenu(32571)]=86;
			/* 32574 */lastData[EditorTable.CloneMenu(32574)]=87;
			/* 32577 */lastData[EditorTable.CloneMenu(32577)]=88;
			/* 32580 */lastData[EditorTable.CloneMenu(32580)]=89;
			/* 32583 */lastData[EditorTable.CloneMenu(32583)]=90;
			/* 32586 */lastData[EditorTable.CloneMenu(32586)]=91;
			/* 32605 */lastData[EditorTable.CloneMenu(32605)]=92;
			/* 32612 */lastData[EditorTable.CloneMenu(32612)]=93;
			/* 32633 */lastData[EditorTable.CloneMenu(32633)]=94;
			/* 33004 */lastData[EditorTable.CloneMenu(33004)]=95;
			/* 38978 */lastData[EditorTable.CloneMenu(38978)]=96;
			/* 33004 */lastData[EditorTable.CloneMenu(33004)]=97;
			/* 33017 */lastData[EditorTable.CloneMenu(33017)]=98;
			/* 32725 */lastData[EditorTable.CloneMenu(32725)]=99;
			/* 33046 */lastData[EditorTable.CloneMenu(33046)]=100;
			/* 33127 */lastData[EditorTable.CloneMenu(33127)]=101;
			/* 32924 */lastData[EditorTable.CloneMenu(32924)]=102;
			/* 32937 */lastData[EditorTable.CloneMenu(32937)]=103;
			/* 33214 */lastData[EditorTable.CloneMenu(33214)]=104;
			/* 33144 */lastData[EditorTable.CloneMenu(33144)]=105;
			/* 34238 */lastData[EditorTable.CloneMenu(34238)]=106;
			/* 32845 */lastData[EditorTable.CloneMenu(32845)]=107;
			/* 33446 */lastData[EditorTable.CloneMenu(33446)]=108;
			/* 33004 */lastData[EditorTable.CloneMenu(33004)]=109;
			/* 34351 */lastData[EditorTable.CloneMenu(34351)]=110;
			/* 33004 */lastData[EditorTable.CloneMenu(33004)]=111;
			/* 33004 */lastData[EditorTable.CloneMenu(33004)]=112;
			/* 32495 */lastData[EditorTable.CloneMenu(32495)]=113;
			/* 32000 */lastData[EditorTable.CloneMenu(32000)]=114;
			/* 32793 */lastData[EditorTable.CloneMenu(32793)]=115;
			/* 33071 */lastData[EditorTable.CloneMenu(33071)]=116;
			/* 33004 */lastData[EditorTable.CloneMenu(33004)]=117;
			/* 32911 */lastData[EditorTable.CloneMenu(32911)]=118;
			/* 33379 */lastData[EditorTable.CloneMenu(33379)]=119;
			/* 33235 */lastData[EditorTable.CloneMenu(33235)]=120;
			/* 33599 */lastData[EditorTable.CloneMenu(33599)]=121;
			/* 34703 */lastData[EditorTable.CloneMenu(34703)]=122;
			/* 32872 */lastData[EditorTable.CloneMenu(32872)]=123;
			/* 33524 */lastData[EditorTable.CloneMenu(33524)]=124;
			/* 33004 */lastData[EditorTable.CloneMenu(33004)]=125;
			/* 34816 */lastData[EditorTable.CloneMenu(34816)]=126;
			/* 34332 */lastData[EditorTable.CloneMenu(34332)]=127;
			/* 32654 */lastData[EditorTable.CloneMenu(32654)]=128;
			/* 32675 */lastData[EditorTable.CloneMenu(32675)]=129;
			/* 32684 */lastData[EditorTable.CloneMenu(32684)]=130;
			/* 32753 */lastData[EditorTable.CloneMenu(32753)]=131;
			/* 32718 */lastData[EditorTable.CloneMenu(32718)]=132;
			/* 33704 */lastData[EditorTable.CloneMenu(33704)]=133;
			/* 32738 */lastData[EditorTable.CloneMenu(32738)]=134;
			/* 33289 */lastData[EditorTable.CloneMenu(33289)]=135;
			/* 33880 */lastData[EditorTable.CloneMenu(33880)]=136;
			/* 33397 */lastData[EditorTable.CloneMenu(33397)]=137;
			/* 32818 */lastData[EditorTable.CloneMenu(32818)]=138;
			/* 33573 */lastData[EditorTable.CloneMenu(33573)]=139;
			/* 32098 */lastData[EditorTable.CloneMenu(32098)]=140;
			/* 33797 */lastData[EditorTable.CloneMenu(33797)]=141;
			/* 33246 */lastData[EditorTable.CloneMenu(33246)]=142;
			/* 33723 */lastData[EditorTable.CloneMenu(33723)]=143;
			/* 33640 */lastData[EditorTable.CloneMenu(33640)]=144;
			/* 33774 */lastData[EditorTable.CloneMenu(33774)]=145;
			/* 33853 */lastData[EditorTable.CloneMenu(33853)]=146;
			/* 33203 */lastData[EditorTable.CloneMenu(33203)]=147;
			/* 33594 */lastData[EditorTable.CloneMenu(33594)]=148;
			/* 32985 */lastData[EditorTable.CloneMenu(32985)]=149;
			/* 32956 */lastData[EditorTable.CloneMenu(32956)]=150;
			/* 33315 */lastData[EditorTable.CloneMenu(33315)]=151;
			/* 33550 */lastData[EditorTable.CloneMenu(33550)]=152;
			/* 33451 */lastData[EditorTable.CloneMenu(33451)]=153;
			/* 33098 */lastData[EditorTable.CloneMenu(33098)]=154;
			/* 33670 */lastData[EditorTable.CloneMenu(33670)]=155;
			/* 33625 */lastData[EditorTable.CloneMenu(33625)]=156;
			/* 33747 */lastData[EditorTable.CloneMenu(33747)]=157;
			/* 33167 */lastData[EditorTable.CloneMenu(33167)]=158;
			/* 33954 */lastData[EditorTable.CloneMenu(33954)]=159;
			/* 33899 */lastData[EditorTable.CloneMenu(33899)]=160;
			/* 33912 */lastData[EditorTable.CloneMenu(33912)]=161;
			/* 33978 */lastData[EditorTable.CloneMenu(33978)]=162;
			/* 33935 */lastData[EditorTable.CloneMenu(33935)]=163;
			/* 33967 */lastData[EditorTable.CloneMenu(33967)]=164;
			/* 33392 */lastData[EditorTable.CloneMenu(33392)]=165;
			/* 33991 */lastData[EditorTable.CloneMenu(33991)]=166;
			/* 34063 */lastData[EditorTable.CloneMenu(34063)]=167;
			/* 34008 */lastData[EditorTable.CloneMenu(34008)]=168;
			/* 34021 */lastData[EditorTable.CloneMenu(34021)]=169;
			/* 34044 */lastData[EditorTable.CloneMenu(34044)]=170;
			/* 34131 */lastData[EditorTable.CloneMenu(34131)]=171;
			/* 34076 */lastData[EditorTable.CloneMenu(34076)]=172;
			/* 34089 */lastData[EditorTable.CloneMenu(34089)]=173;
			/* 34112 */lastData[EditorTable.CloneMenu(34112)]=174;
			/* 33618 */lastData[EditorTable.CloneMenu(33618)]=175;
			/* 34144 */lastData[EditorTable.CloneMenu(34144)]=176;
			/* 34212 */lastData[EditorTable.CloneMenu(34212)]=177;
			/* 34157 */lastData[EditorTable.CloneMenu(34157)]=178;
			/* 34170 */lastData[EditorTable.CloneMenu(34170)]=179;
			/* 34225 */lastData[EditorTable.CloneMenu(34225)]=180;
			/* 34193 */lastData[EditorTable.CloneMenu(34193)]=181;
			/* 33836 */lastData[EditorTable.CloneMenu(33836)]=182;
			/* 33433 */lastData[EditorTable.CloneMenu(33433)]=183;
			/* 34306 */lastData[EditorTable.CloneMenu(34306)]=184;
			/* 34251 */lastData[EditorTable.CloneMenu(34251)]=185;
			/* 34264 */lastData[EditorTable.CloneMenu(34264)]=186;
			/* 34287 */lastData[EditorTable.CloneMenu(34287)]=187;
			/* 34319 */lastData[EditorTable.CloneMenu(34319)]=188;
			/* 33659 */lastData[EditorTable.CloneMenu(33659)]=189;
			/* 33529 */lastData[EditorTable.CloneMenu(33529)]=190;
			/* 34419 */lastData[EditorTable.CloneMenu(34419)]=191;
			/* 34364 */lastData[EditorTable.CloneMenu(34364)]=192;
			/* 34377 */lastData[EditorTable.CloneMenu(34377)]=193;
			/* 34443 */lastData[EditorTable.CloneMenu(34443)]=194;
			/* 34400 */lastData[EditorTable.CloneMenu(34400)]=195;
			/* 34432 */lastData[EditorTable.CloneMenu(34432)]=196;
			/* 33476 */lastData[EditorTable.CloneMenu(33476)]=197;
			/* 34456 */lastData[EditorTable.CloneMenu(34456)]=198;
			/* 34528 */lastData[EditorTable.CloneMenu(34528)]=199;
			/* 34473 */lastData[EditorTable.CloneMenu(34473)]=200;
			/* 34486 */lastData[EditorTable.CloneMenu(34486)]=201;
			/* 34509 */lastData[EditorTable.CloneMenu(34509)]=202;
			/* 34596 */lastData[EditorTable.CloneMenu(34596)]=203;
			/* 34541 */lastData[EditorTable.CloneMenu(34541)]=204;
			/* 34554 */lastData[EditorTable.CloneMenu(34554)]=205;
			/* 34577 */lastData[EditorTable.CloneMenu(34577)]=206;
			/* 33829 */lastData[EditorTable.CloneMenu(33829)]=207;
			/* 34609 */lastData[EditorTable.CloneMenu(34609)]=208;
			/* 34677 */lastData[EditorTable.CloneMenu(34677)]=209;
			/* 34622 */lastData[EditorTable.CloneMenu(34622)]=210;
			/* 34635 */lastData[EditorTable.CloneMenu(34635)]=211;
			/* 34690 */lastData[EditorTable.CloneMenu(34690)]=212;
			/* 34658 */lastData[EditorTable.CloneMenu(34658)]=213;
			/* 33691 */lastData[EditorTable.CloneMenu(33691)]=214;
			/* 33511 */lastData[EditorTable.CloneMenu(33511)]=215;
			/* 34771 */lastData[EditorTable.CloneMenu(34771)]=216;
			/* 34716 */lastData[EditorTable.CloneMenu(34716)]=217;
			/* 34729 */lastData[EditorTable.CloneMenu(34729)]=218;
			/* 34752 */lastData[EditorTable.CloneMenu(34752)]=219;
			/* 34784 */lastData[EditorTable.CloneMenu(34784)]=220;
			/* 33736 */lastData[EditorTable.CloneMenu(33736)]=221;
			/* 34797 */lastData[EditorTable.CloneMenu(34797)]=222;
		}
		
	}
}
