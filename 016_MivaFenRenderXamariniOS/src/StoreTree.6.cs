/*
 * Builds a lookup table from strings to small integer ids. A single static method replaces the
 * shared namesID dictionary with a new one. It fills the dictionary by calling
 * StubStream.ResolveQueue with a fixed integer argument for each key and pairing the returned
 * string with an id that counts up from 0 to 222 in source order. Code reading namesID while the
 * method runs could see a partly filled table, so lookups belong after it returns. Entries are
 * written through the indexer, so a string that comes back more than once keeps only the id from
 * its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class StoreTree : EditorHelper
	{
      /// <summary>
      /// Takes no input and returns nothing; its whole effect is the new contents of namesID.
      /// Calling it again drops the earlier dictionary and builds a new one from the same calls, so
      /// a caller that kept a reference to the old dictionary still holds the old object.
      /// </summary>
      private static void AddComponent()
      {       
          // Creates the dictionary with the default string comparer, which compares keys ordinally
          // and case-sensitively, so keys differing only in letter case are separate entries. No
          // capacity is given, so the table grows as the 223 assignments below run.
          namesID=new System.Collections.Generic.Dictionary<string,int>();
          // Each line stores the string that StubStream.ResolveQueue returns for its argument as a
          // key and the next id as the value. Ids follow source order, not the size of the
          // argument: id 0 comes from 30750 and id 7 from 31614. The indexer replaces the value of
          // a repeated key instead of throwing as Add would. A null key would make the indexer
          // throw ArgumentNullException, stopping the fill at that line and leaving the later ids
          // unset.
          namesID[StubStream.ResolveQueue(30750)]=0;
          namesID[StubStream.ResolveQueue(30761)]=1;
          namesID[StubStream.ResolveQueue(30774)]=2;
          namesID[StubStream.ResolveQueue(30791)]=3;
          namesID[StubStream.ResolveQueue(30812)]=4;
          namesID[StubStream.ResolveQueue(30825)]=5;
          namesID[StubStream.ResolveQueue(30840)]=6;
          namesID[StubStream.ResolveQueue(31614)]=7;
          namesID[StubStream.ResolveQueue(30880)]=8;
          namesID[StubStream.ResolveQueue(30899)]=9;
          namesID[StubStream.ResolveQueue(30920)]=10;
          namesID[StubStream.ResolveQueue(30937)]=11;
          namesID[StubStream.ResolveQueue(30946)]=12;
          namesID[StubStream.ResolveQueue(30957)]=13;
          namesID[StubStream.ResolveQueue(30970)]=14;
          namesID[StubStream.ResolveQueue(30983)]=15;
          namesID[StubStream.ResolveQueue(30994)]=16;
          namesID[StubStream.ResolveQueue(31003)]=17;
          namesID[StubStream.ResolveQueue(31010)]=18;
          namesID[StubStream.ResolveQueue(31017)]=19;
          namesID[StubStream.ResolveQueue(31028)]=20;
          namesID[StubStream.ResolveQueue(31037)]=21;
          namesID[StubStream.ResolveQueue(31046)]=22;
          namesID[StubStream.ResolveQueue(31053)]=23;
          namesID[StubStream.ResolveQueue(31064)]=24;
          namesID[StubStream.ResolveQueue(31075)]=25;
          namesID[StubStream.ResolveQueue(31084)]=26;
          namesID[StubStream.ResolveQueue(31095)]=27;
          namesID[StubStream.ResolveQueue(31114)]=28;
          namesID[StubStream.ResolveQueue(31123)]=29;
          namesID[StubStream.ResolveQueue(31134)]=30;
          namesID[StubStream.ResolveQueue(31149)]=31;
          namesID[StubStream.ResolveQueue(31166)]=32;
          // From id 33 to id 53 the arguments rise by 3 on each line, with 166 at id 40 breaking
          // the run. The ids still just count up by one per line.
          namesID[StubStream.ResolveQueue(31171)]=33;
          namesID[StubStream.ResolveQueue(31174)]=34;
          namesID[StubStream.ResolveQueue(31177)]=35;
          namesID[StubStream.ResolveQueue(31180)]=36;
          namesID[StubStream.ResolveQueue(31183)]=37;
          namesID[StubStream.ResolveQueue(31186)]=38;
          namesID[StubStream.ResolveQueue(31189)]=39;
          namesID[StubStream.ResolveQueue(166)]=40;
          namesID[StubStream.ResolveQueue(31192)]=41;
          namesID[StubStream.ResolveQueue(31195)]=42;
          namesID[StubStream.ResolveQueue(31198)]=43;
          namesID[StubStream.ResolveQueue(31201)]=44;
          namesID[StubStream.ResolveQueue(31204)]=45;
          namesID[StubStream.ResolveQueue(31207)]=46;
          namesID[StubStream.ResolveQueue(31210)]=47;
          namesID[StubStream.ResolveQueue(31213)]=48;
          namesID[StubStream.ResolveQueue(31216)]=49;
          namesID[StubStream.ResolveQueue(31219)]=50;
          namesID[StubStream.ResolveQueue(31222)]=51;
          namesID[StubStream.ResolveQueue(31225)]=52;
          namesID[StubStream.ResolveQueue(31228)]=53;
          // 163 is the second small argument in the table. Like 166 at id 40, it is only another
          // input to ResolveQueue, and its id, 54, still follows source order.
          namesID[StubStream.ResolveQueue(163)]=54;
          namesID[StubStream.ResolveQueue(31231)]=55;
          namesID[StubStream.ResolveQueue(30680)]=56;
          namesID[StubStream.ResolveQueue(31234)]=57;
          namesID[StubStream.ResolveQueue(31237)]=58;
          namesID[StubStream.ResolveQueue(31240)]=59;
          namesID[StubStream.ResolveQueue(31263)]=60;
          namesID[StubStream.ResolveQueue(31282)]=61;
          namesID[StubStream.ResolveQueue(31307)]=62;
          namesID[StubStream.ResolveQueue(31330)]=63;
          namesID[StubStream.ResolveQueue(32036)]=64;
          namesID[StubStream.ResolveQueue(31370)]=65;
          namesID[StubStream.ResolveQueue(31373)]=66;
          namesID[StubStream.ResolveQueue(30689)]=67;
          namesID[StubStream.ResolveQueue(31376)]=68;
          namesID[StubStream.ResolveQueue(31379)]=69;
          namesID[StubStream.ResolveQueue(31382)]=70;
          namesID[StubStream.ResolveQueue(31385)]=71;
          namesID[StubStream.ResolveQueue(30698)]=72;
          namesID[StubStream.ResolveQueue(31388)]=73;
          namesID[StubStream.ResolveQueue(31391)]=74;
          namesID[StubStream.ResolveQueue(31394)]=75;
          namesID[StubStream.ResolveQueue(30686)]=76;
          namesID[StubStream.ResolveQueue(30683)]=77;
          namesID[StubStream.ResolveQueue(31397)]=78;
          namesID[StubStream.ResolveQueue(31400)]=79;
          namesID[StubStream.ResolveQueue(31403)]=80;
          namesID[StubStream.ResolveQueue(31406)]=81;
          namesID[StubStream.ResolveQueue(31409)]=82;
          namesID[StubStream.ResolveQueue(31412)]=83;
          namesID[StubStream.ResolveQueue(31415)]=84;
          namesID[StubStream.ResolveQueue(31418)]=85;
          namesID[StubStream.ResolveQueue(30692)]=86;
          namesID[StubStream.ResolveQueue(31421)]=87;
          namesID[StubStream.ResolveQueue(31424)]=88;
          namesID[StubStream.ResolveQueue(30695)]=89;
          namesID[StubStream.ResolveQueue(31427)]=90;
          namesID[StubStream.ResolveQueue(31430)]=91;
          namesID[StubStream.ResolveQueue(31449)]=92;
          namesID[StubStream.ResolveQueue(31456)]=93;
          namesID[StubStream.ResolveQueue(31477)]=94;
          // The argument 31848 is passed here and again for ids 97, 109, 111, 112, 117 and 125. If
          // those calls return the same string, each assignment overwrites the one before. That
          // key then ends mapped to 125, and looking it up can never return 95, 97, 109, 111, 112
          // or 117.
          namesID[StubStream.ResolveQueue(31848)]=95;
          namesID[StubStream.ResolveQueue(37822)]=96;
          namesID[StubStream.ResolveQueue(31848)]=97;
          namesID[StubStream.ResolveQueue(31861)]=98;
          namesID[StubStream.ResolveQueue(31569)]=99;
          namesID[StubStream.ResolveQueue(31890)]=100;
          namesID[StubStream.ResolveQueue(31971)]=101;
          namesID[StubStream.ResolveQueue(31768)]=102;
          namesID[StubStream.ResolveQueue(31781)]=103;
          namesID[StubStream.ResolveQueue(32058)]=104;
          namesID[StubStream.ResolveQueue(31988)]=105;
          namesID[StubStream.ResolveQueue(33082)]=106;
          namesID[StubStream.ResolveQueue(31689)]=107;
          namesID[StubStream.ResolveQueue(32290)]=108;
          namesID[StubStream.ResolveQueue(31848)]=109;
          namesID[StubStream.ResolveQueue(33195)]=110;
          namesID[StubStream.ResolveQueue(31848)]=111;
          namesID[StubStream.ResolveQueue(31848)]=112;
          namesID[StubStream.ResolveQueue(31351)]=113;
          namesID[StubStream.ResolveQueue(30859)]=114;
          namesID[StubStream.ResolveQueue(31637)]=115;
          namesID[StubStream.ResolveQueue(31915)]=116;
          // Another use of 31848. If the returned strings match, id 117 set here is replaced again
          // by id 125 further down.
          namesID[StubStream.ResolveQueue(31848)]=117;
          namesID[StubStream.ResolveQueue(31755)]=118;
          namesID[StubStream.ResolveQueue(32223)]=119;
          namesID[StubStream.ResolveQueue(32079)]=120;
          namesID[StubStream.ResolveQueue(32443)]=121;
          namesID[StubStream.ResolveQueue(33547)]=122;
          namesID[StubStream.ResolveQueue(31716)]=123;
          namesID[StubStream.ResolveQueue(32368)]=124;
          // Last use of 31848, so under the overwrite rule this is the value that survives for
          // that key.
          namesID[StubStream.ResolveQueue(31848)]=125;
          namesID[StubStream.ResolveQueue(33660)]=126;
          namesID[StubStream.ResolveQueue(33176)]=127;
          namesID[StubStream.ResolveQueue(31498)]=128;
          namesID[StubStream.ResolveQueue(31519)]=129;
          namesID[StubStream.ResolveQueue(31528)]=130;
          namesID[StubStream.ResolveQueue(31597)]=131;
          namesID[StubStream.ResolveQueue(31562)]=132;
          namesID[StubStream.ResolveQueue(32548)]=133;
          namesID[StubStream.ResolveQueue(31582)]=134;
          namesID[StubStream.ResolveQueue(32133)]=135;
          namesID[StubStream.ResolveQueue(32724)]=136;
          namesID[StubStream.ResolveQueue(32241)]=137;
          namesID[StubStream.ResolveQueue(31662)]=138;
          namesID[StubStream.ResolveQueue(32417)]=139;
          // 30957 was already used for id 13. If both calls return the same string, this
          // assignment replaces 13 with 140, and a lookup of that key returns 140.
          namesID[StubStream.ResolveQueue(30957)]=140;
          namesID[StubStream.ResolveQueue(32641)]=141;
          namesID[StubStream.ResolveQueue(32090)]=142;
          namesID[StubStream.ResolveQueue(32567)]=143;
          namesID[StubStream.ResolveQueue(32484)]=144;
          namesID[StubStream.ResolveQueue(32618)]=145;
          namesID[StubStream.ResolveQueue(32697)]=146;
          namesID[StubStream.ResolveQueue(32047)]=147;
          namesID[StubStream.ResolveQueue(32438)]=148;
          namesID[StubStream.ResolveQueue(31829)]=149;
          namesID[StubStream.ResolveQueue(31800)]=150;
          namesID[StubStream.ResolveQueue(32159)]=151;
          namesID[StubStream.ResolveQueue(32394)]=152;
          namesID[StubStream.ResolveQueue(32295)]=153;
          namesID[StubStream.ResolveQueue(31942)]=154;
          namesID[StubStream.ResolveQueue(32514)]=155;
          namesID[StubStream.ResolveQueue(32469)]=156;
          namesID[StubStream.ResolveQueue(32591)]=157;
          namesID[StubStream.ResolveQueue(32011)]=158;
          namesID[StubStream.ResolveQueue(32798)]=159;
          namesID[StubStream.ResolveQueue(32743)]=160;
          namesID[StubStream.ResolveQueue(32756)]=161;
          namesID[StubStream.ResolveQueue(32822)]=162;
          namesID[StubStream.ResolveQueue(32779)]=163;
          namesID[StubStream.ResolveQueue(32811)]=164;
          namesID[StubStream.ResolveQueue(32236)]=165;
          namesID[StubStream.ResolveQueue(32835)]=166;
          namesID[StubStream.ResolveQueue(32907)]=167;
          namesID[StubStream.ResolveQueue(32852)]=168;
          namesID[StubStream.ResolveQueue(32865)]=169;
          namesID[StubStream.ResolveQueue(32888)]=170;
          namesID[StubStream.ResolveQueue(32975)]=171;
          namesID[StubStream.ResolveQueue(32920)]=172;
          namesID[StubStream.ResolveQueue(32933)]=173;
          namesID[StubStream.ResolveQueue(32956)]=174;
          namesID[StubStream.ResolveQueue(32462)]=175;
          namesID[StubStream.ResolveQueue(32988)]=176;
          namesID[StubStream.ResolveQueue(33056)]=177;
          namesID[StubStream.ResolveQueue(33001)]=178;
          namesID[StubStream.ResolveQueue(33014)]=179;
          namesID[StubStream.ResolveQueue(33069)]=180;
          namesID[StubStream.ResolveQueue(33037)]=181;
          namesID[StubStream.ResolveQueue(32680)]=182;
          namesID[StubStream.ResolveQueue(32277)]=183;
          namesID[StubStream.ResolveQueue(33150)]=184;
          namesID[StubStream.ResolveQueue(33095)]=185;
          namesID[StubStream.ResolveQueue(33108)]=186;
          namesID[StubStream.ResolveQueue(33131)]=187;
          namesID[StubStream.ResolveQueue(33163)]=188;
          namesID[StubStream.ResolveQueue(32503)]=189;
          namesID[StubStream.ResolveQueue(32373)]=190;
          namesID[StubStream.ResolveQueue(33263)]=191;
          namesID[StubStream.ResolveQueue(33208)]=192;
          namesID[StubStream.ResolveQueue(33221)]=193;
          namesID[StubStream.ResolveQueue(33287)]=194;
          namesID[StubStream.ResolveQueue(33244)]=195;
          namesID[StubStream.ResolveQueue(33276)]=196;
          namesID[StubStream.ResolveQueue(32320)]=197;
          namesID[StubStream.ResolveQueue(33300)]=198;
          namesID[StubStream.ResolveQueue(33372)]=199;
          namesID[StubStream.ResolveQueue(33317)]=200;
          namesID[StubStream.ResolveQueue(33330)]=201;
          namesID[StubStream.ResolveQueue(33353)]=202;
          namesID[StubStream.ResolveQueue(33440)]=203;
          namesID[StubStream.ResolveQueue(33385)]=204;
          namesID[StubStream.ResolveQueue(33398)]=205;
          namesID[StubStream.ResolveQueue(33421)]=206;
          namesID[StubStream.ResolveQueue(32673)]=207;
          namesID[StubStream.ResolveQueue(33453)]=208;
          namesID[StubStream.ResolveQueue(33521)]=209;
          namesID[StubStream.ResolveQueue(33466)]=210;
          namesID[StubStream.ResolveQueue(33479)]=211;
          namesID[StubStream.ResolveQueue(33534)]=212;
          namesID[StubStream.ResolveQueue(33502)]=213;
          namesID[StubStream.ResolveQueue(32535)]=214;
          namesID[StubStream.ResolveQueue(32355)]=215;
          namesID[StubStream.ResolveQueue(33615)]=216;
          namesID[StubStream.ResolveQueue(33560)]=217;
          namesID[StubStream.ResolveQueue(33573)]=218;
          namesID[StubStream.ResolveQueue(33596)]=219;
          namesID[StubStream.ResolveQueue(33628)]=220;
          namesID[StubStream.ResolveQueue(32580)]=221;
          // Final entry, id 222. Because some keys may be written more than once, Count can be
          // smaller than 223. If only the repeats of 31848 and 30957 collide, Count is 216, yet
          // the largest id is still 222. An array indexed by these ids therefore needs 223 slots
          // even when Count is lower.
          namesID[StubStream.ResolveQueue(33641)]=222;
      }
	}
}
