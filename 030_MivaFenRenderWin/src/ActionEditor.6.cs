/*
 * Builds the static lookup table that ActionEditor keeps in currentOptions, which maps strings
 * returned by TextFile.OrderCondition to small integer codes. ClearXmlFile throws away the
 * previous table and fills a new Dictionary<string, int> with one or two string keys per code, so
 * different strings can resolve to the same number. The codes run from 0 to 94 and then from 129
 * to 222, and nothing in between is assigned. Every entry is written through the indexer, so when
 * the same string is set twice the later assignment replaces the earlier one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class ActionEditor:EditorToken
	{
		/// <summary>
		/// Rebuilds the shared code table from scratch. It takes no input and returns nothing, and
		/// its only effect is the new dictionary stored in the static currentOptions field. Running
		/// it again gives the same contents as long as TextFile.OrderCondition returns the same
		/// strings for the same arguments.
		/// </summary>
		private static void ClearXmlFile(){
			// This creates a new instance instead of clearing the old one. Any caller that kept a
			// reference to the previous dictionary still sees its old entries, while lookups
			// through currentOptions see only the entries added below. The field is replaced
			// before any entry is added, so an exception partway through leaves currentOptions
			// holding a partly filled table.
			currentOptions=new Dictionary<string, int>();
			// Entries are set with the indexer rather than Add. A key that is already present is
			// overwritten instead of raising ArgumentException, and a null string from
			// OrderCondition would make the indexer throw ArgumentNullException.
			currentOptions[TextFile.OrderCondition(30031)]=0;

			// Codes 0, 1 and 3 each have one key. A lookup resolves to them only through the
			// string produced for that single argument.
			currentOptions[TextFile.OrderCondition(30042)]=1;

			// Code 2 has two keys. The strings produced for arguments 37112 and 30055 both resolve
			// to 2, so either spelling reaches the same code.
			currentOptions[TextFile.OrderCondition(37112)]=2;
			currentOptions[TextFile.OrderCondition(30055)]=2;

			currentOptions[TextFile.OrderCondition(30072)]=3;

			// Codes 4, 7, 10 and 13 are paired like code 2. Codes 5, 6, 8, 9, 11 and 12 have one
			// key each.
			currentOptions[TextFile.OrderCondition(37131)]=4;
			currentOptions[TextFile.OrderCondition(30093)]=4;

			currentOptions[TextFile.OrderCondition(30106)]=5;

			currentOptions[TextFile.OrderCondition(30121)]=6;

			currentOptions[TextFile.OrderCondition(37154)]=7;
			currentOptions[TextFile.OrderCondition(30895)]=7;

			currentOptions[TextFile.OrderCondition(30161)]=8;

			currentOptions[TextFile.OrderCondition(30180)]=9;

			currentOptions[TextFile.OrderCondition(37171)]=10;
			currentOptions[TextFile.OrderCondition(30201)]=10;

			currentOptions[TextFile.OrderCondition(30218)]=11;

			currentOptions[TextFile.OrderCondition(30227)]=12;

			// Both strings map to 13 at this point. Argument 30238 is reused for code 141 further
			// down, and if it yields the same string there, that later assignment takes this key
			// away from 13.
			currentOptions[TextFile.OrderCondition(31943)]=13;
			currentOptions[TextFile.OrderCondition(30238)]=13;

			// From 14 through 31 each code has exactly one key, so these eighteen codes add
			// eighteen entries.
			currentOptions[TextFile.OrderCondition(30251)]=14;

			currentOptions[TextFile.OrderCondition(30264)]=15;

			currentOptions[TextFile.OrderCondition(30275)]=16;

			currentOptions[TextFile.OrderCondition(30284)]=17;

			currentOptions[TextFile.OrderCondition(30291)]=18;

			currentOptions[TextFile.OrderCondition(30298)]=19;

			currentOptions[TextFile.OrderCondition(30309)]=20;

			currentOptions[TextFile.OrderCondition(30318)]=21;

			currentOptions[TextFile.OrderCondition(30327)]=22;

			currentOptions[TextFile.OrderCondition(30334)]=23;

			currentOptions[TextFile.OrderCondition(30345)]=24;

			currentOptions[TextFile.OrderCondition(30356)]=25;

			currentOptions[TextFile.OrderCondition(30365)]=26;

			currentOptions[TextFile.OrderCondition(30376)]=27;

			currentOptions[TextFile.OrderCondition(30395)]=28;

			currentOptions[TextFile.OrderCondition(30404)]=29;

			currentOptions[TextFile.OrderCondition(30415)]=30;

			currentOptions[TextFile.OrderCondition(30430)]=31;

			// From code 32 onward most codes are paired again. Together with the singles above,
			// codes 0 through 94 form one unbroken run with no value skipped.
			currentOptions[TextFile.OrderCondition(37196)]=32;
			currentOptions[TextFile.OrderCondition(30447)]=32;

			currentOptions[TextFile.OrderCondition(37215)]=33;
			currentOptions[TextFile.OrderCondition(30452)]=33;

			currentOptions[TextFile.OrderCondition(37226)]=34;
			currentOptions[TextFile.OrderCondition(30455)]=34;

			currentOptions[TextFile.OrderCondition(37235)]=35;
			currentOptions[TextFile.OrderCondition(30458)]=35;

			currentOptions[TextFile.OrderCondition(36876)]=36;
			currentOptions[TextFile.OrderCondition(30461)]=36;

			currentOptions[TextFile.OrderCondition(37242)]=37;
			currentOptions[TextFile.OrderCondition(30464)]=37;

			currentOptions[TextFile.OrderCondition(37257)]=38;
			currentOptions[TextFile.OrderCondition(30467)]=38;

			currentOptions[TextFile.OrderCondition(37264)]=39;
			currentOptions[TextFile.OrderCondition(30470)]=39;

			currentOptions[TextFile.OrderCondition(37275)]=40;
			currentOptions[TextFile.OrderCondition(30473)]=40;

			currentOptions[TextFile.OrderCondition(37282)]=41;
			currentOptions[TextFile.OrderCondition(30476)]=41;

			currentOptions[TextFile.OrderCondition(37291)]=42;
			currentOptions[TextFile.OrderCondition(30479)]=42;

			currentOptions[TextFile.OrderCondition(37304)]=43;
			currentOptions[TextFile.OrderCondition(30482)]=43;

			currentOptions[TextFile.OrderCondition(37315)]=44;
			currentOptions[TextFile.OrderCondition(30485)]=44;

			currentOptions[TextFile.OrderCondition(37328)]=45;
			currentOptions[TextFile.OrderCondition(30488)]=45;

			currentOptions[TextFile.OrderCondition(37333)]=46;
			currentOptions[TextFile.OrderCondition(30491)]=46;

			currentOptions[TextFile.OrderCondition(37338)]=47;
			currentOptions[TextFile.OrderCondition(30494)]=47;

			currentOptions[TextFile.OrderCondition(37353)]=48;
			currentOptions[TextFile.OrderCondition(30497)]=48;

			currentOptions[TextFile.OrderCondition(37358)]=49;
			currentOptions[TextFile.OrderCondition(30500)]=49;

			currentOptions[TextFile.OrderCondition(37369)]=50;
			currentOptions[TextFile.OrderCondition(30503)]=50;

			currentOptions[TextFile.OrderCondition(37376)]=51;
			currentOptions[TextFile.OrderCondition(30506)]=51;

			currentOptions[TextFile.OrderCondition(37387)]=52;
			currentOptions[TextFile.OrderCondition(30509)]=52;

			currentOptions[TextFile.OrderCondition(37394)]=53;
			currentOptions[TextFile.OrderCondition(30512)]=53;

			currentOptions[TextFile.OrderCondition(37409)]=54;
			currentOptions[TextFile.OrderCondition(30515)]=54;

			// Code 55 pairs arguments 36827 and 30518. Reading either resulting string from
			// currentOptions yields 55.
			currentOptions[TextFile.OrderCondition(36827)]=55;
			currentOptions[TextFile.OrderCondition(30518)]=55;

			currentOptions[TextFile.OrderCondition(37422)]=56;
			currentOptions[TextFile.OrderCondition(29961)]=56;

			currentOptions[TextFile.OrderCondition(37427)]=57;
			currentOptions[TextFile.OrderCondition(30521)]=57;

			currentOptions[TextFile.OrderCondition(37434)]=58;
			currentOptions[TextFile.OrderCondition(30524)]=58;

			// Code 59 has only the key from 30527, unlike its paired neighbours 58 and 60. Codes
			// 61 and 63 below are single in the same way.
			currentOptions[TextFile.OrderCondition(30527)]=59;

			currentOptions[TextFile.OrderCondition(37443)]=60;
			currentOptions[TextFile.OrderCondition(30550)]=60;

			currentOptions[TextFile.OrderCondition(30569)]=61;

			currentOptions[TextFile.OrderCondition(37462)]=62;
			currentOptions[TextFile.OrderCondition(30594)]=62;

			currentOptions[TextFile.OrderCondition(30617)]=63;

			// Code 64 pairs 37489 with 31317. The second argument is not next in sequence after
			// the ones used for nearby codes, but that has no effect on the mapping.
			currentOptions[TextFile.OrderCondition(37489)]=64;
			currentOptions[TextFile.OrderCondition(31317)]=64;

			currentOptions[TextFile.OrderCondition(37508)]=65;
			currentOptions[TextFile.OrderCondition(30657)]=65;

			currentOptions[TextFile.OrderCondition(37519)]=66;
			currentOptions[TextFile.OrderCondition(30660)]=66;

			currentOptions[TextFile.OrderCondition(37528)]=67;
			currentOptions[TextFile.OrderCondition(29970)]=67;

			currentOptions[TextFile.OrderCondition(37535)]=68;
			currentOptions[TextFile.OrderCondition(28759)]=68;

			currentOptions[TextFile.OrderCondition(37546)]=69;
			currentOptions[TextFile.OrderCondition(30663)]=69;

			currentOptions[TextFile.OrderCondition(37561)]=70;
			currentOptions[TextFile.OrderCondition(30666)]=70;

			currentOptions[TextFile.OrderCondition(37568)]=71;
			currentOptions[TextFile.OrderCondition(29157)]=71;

			currentOptions[TextFile.OrderCondition(37579)]=72;
			currentOptions[TextFile.OrderCondition(29979)]=72;

			currentOptions[TextFile.OrderCondition(37586)]=73;
			currentOptions[TextFile.OrderCondition(30669)]=73;

			currentOptions[TextFile.OrderCondition(37595)]=74;
			currentOptions[TextFile.OrderCondition(30672)]=74;

			currentOptions[TextFile.OrderCondition(37604)]=75;
			currentOptions[TextFile.OrderCondition(30675)]=75;

			currentOptions[TextFile.OrderCondition(37615)]=76;
			currentOptions[TextFile.OrderCondition(29967)]=76;

			// Argument 31719 is bound to code 77 here and again to code 149 later. If
			// OrderCondition gives the same string both times, the key ends up mapped to 149, and
			// code 77 is then reachable only through the string from 29964.
			currentOptions[TextFile.OrderCondition(31719)]=77;
			currentOptions[TextFile.OrderCondition(29964)]=77;

			currentOptions[TextFile.OrderCondition(37628)]=78;
			currentOptions[TextFile.OrderCondition(30678)]=78;

			currentOptions[TextFile.OrderCondition(37633)]=79;
			currentOptions[TextFile.OrderCondition(30681)]=79;

			currentOptions[TextFile.OrderCondition(36805)]=80;
			currentOptions[TextFile.OrderCondition(30684)]=80;

			currentOptions[TextFile.OrderCondition(37648)]=81;
			currentOptions[TextFile.OrderCondition(30687)]=81;

			currentOptions[TextFile.OrderCondition(37659)]=82;
			currentOptions[TextFile.OrderCondition(30690)]=82;

			currentOptions[TextFile.OrderCondition(37666)]=83;
			currentOptions[TextFile.OrderCondition(30693)]=83;
	
			currentOptions[TextFile.OrderCondition(37677)]=84;
			currentOptions[TextFile.OrderCondition(30696)]=84;

			currentOptions[TextFile.OrderCondition(37684)]=85;
			currentOptions[TextFile.OrderCondition(30699)]=85;

			currentOptions[TextFile.OrderCondition(37699)]=86;
			currentOptions[TextFile.OrderCondition(29973)]=86;

			currentOptions[TextFile.OrderCondition(37712)]=87;
			currentOptions[TextFile.OrderCondition(30702)]=87;

			currentOptions[TextFile.OrderCondition(37723)]=88;
			currentOptions[TextFile.OrderCondition(30705)]=88;

			currentOptions[TextFile.OrderCondition(37728)]=89;
			currentOptions[TextFile.OrderCondition(29976)]=89;

			currentOptions[TextFile.OrderCondition(37735)]=90;
			currentOptions[TextFile.OrderCondition(30708)]=90;
			

			// Codes 91, 92 and 93 each have one key. Code 94 below closes the first run.
			currentOptions[TextFile.OrderCondition(30711)]=91;
			
			currentOptions[TextFile.OrderCondition(30730)]=92;

			currentOptions[TextFile.OrderCondition(30737)]=93;

			currentOptions[TextFile.OrderCondition(37744)]=94;
			currentOptions[TextFile.OrderCondition(30758)]=94;



			// The numbering jumps from 94 to 129 here, so no key ever resolves to a value from 95
			// through 128. Code that iterates the values or range-checks a result must allow for
			// this gap.
			currentOptions[TextFile.OrderCondition(37759)]=129;
			currentOptions[TextFile.OrderCondition(30779)]=129;
			

			currentOptions[TextFile.OrderCondition(37776)]=130;
			currentOptions[TextFile.OrderCondition(30800)]=130;
			


			currentOptions[TextFile.OrderCondition(36704)]=131;
			currentOptions[TextFile.OrderCondition(30809)]=131;
			
				
			currentOptions[TextFile.OrderCondition(30826)]=132;

			// This second key also maps to 132, so the strings from 30826 and from 30878 both
			// return 132 even though the two assignments are not adjacent.
			currentOptions[TextFile.OrderCondition(30878)]=132;
			
			
			currentOptions[TextFile.OrderCondition(36687)]=133;
			currentOptions[TextFile.OrderCondition(30843)]=133;
			
			 
			currentOptions[TextFile.OrderCondition(30850)]=134;

			// Like 132, code 134 gets its second key from a separate statement. A lookup of either
			// string returns 134.
			currentOptions[TextFile.OrderCondition(31829)]=134;
			


			currentOptions[TextFile.OrderCondition(37789)]=135;
			currentOptions[TextFile.OrderCondition(30863)]=135;
			
				
			currentOptions[TextFile.OrderCondition(37798)]=136;
			currentOptions[TextFile.OrderCondition(31414)]=136;
			


			currentOptions[TextFile.OrderCondition(37813)]=137;
			currentOptions[TextFile.OrderCondition(32005)]=137;
			
	
			currentOptions[TextFile.OrderCondition(37824)]=138;
			currentOptions[TextFile.OrderCondition(31522)]=138;
			

			currentOptions[TextFile.OrderCondition(37835)]=139;
			currentOptions[TextFile.OrderCondition(30943)]=139;
			

			currentOptions[TextFile.OrderCondition(37854)]=140;
			currentOptions[TextFile.OrderCondition(31698)]=140;
			

			// Argument 30238 was first bound to code 13. For equal strings this later assignment
			// wins, so the key now maps to 141 and code 13 keeps only the key from 31943.
			currentOptions[TextFile.OrderCondition(37873)]=141;
			currentOptions[TextFile.OrderCondition(30238)]=141;
			
			
			currentOptions[TextFile.OrderCondition(37888)]=142;
			currentOptions[TextFile.OrderCondition(31922)]=142;
			

			currentOptions[TextFile.OrderCondition(37909)]=143;
			currentOptions[TextFile.OrderCondition(31371)]=143;
			
		
			// Codes 144 and 145 have one key each.
			currentOptions[TextFile.OrderCondition(31848)]=144;
			
			currentOptions[TextFile.OrderCondition(31765)]=145;

			currentOptions[TextFile.OrderCondition(37928)]=146;
			currentOptions[TextFile.OrderCondition(31899)]=146;
			


			currentOptions[TextFile.OrderCondition(36723)]=147;
			currentOptions[TextFile.OrderCondition(31978)]=147;
			


			// Argument 31961 is set to 148 here and to 183 further down. For equal strings the
			// final mapping is 183, and 148 is left with only the key from 31328.
			currentOptions[TextFile.OrderCondition(31961)]=148;
			currentOptions[TextFile.OrderCondition(31328)]=148;
			

			// This second use of 31719 comes after the one for code 77, so under the same-string
			// condition this mapping to 149 is the one that stands.
			currentOptions[TextFile.OrderCondition(37941)]=149;
			currentOptions[TextFile.OrderCondition(31719)]=149;
			

			currentOptions[TextFile.OrderCondition(36748)]=150;
			currentOptions[TextFile.OrderCondition(31110)]=150;
			

			currentOptions[TextFile.OrderCondition(31129)]=151;
			currentOptions[TextFile.OrderCondition(31081)]=151;
			


			// Argument 31816 is used again for code 215 later. Under the same-string condition
			// that later assignment replaces this one, leaving 152 with only the key from 31440.
			currentOptions[TextFile.OrderCondition(31816)]=152;
			currentOptions[TextFile.OrderCondition(31440)]=152;
			

			currentOptions[TextFile.OrderCondition(36670)]=153;
			currentOptions[TextFile.OrderCondition(31675)]=153;
			

			currentOptions[TextFile.OrderCondition(37966)]=154;
			currentOptions[TextFile.OrderCondition(31576)]=154;
			


			currentOptions[TextFile.OrderCondition(36853)]=155;
			currentOptions[TextFile.OrderCondition(31223)]=155;
			


			// Here the first argument is lower than the second, unlike most pairs. Order inside a
			// pair does not matter, because both keys get the same value.
			currentOptions[TextFile.OrderCondition(31252)]=156;
			currentOptions[TextFile.OrderCondition(31795)]=156;
			

			currentOptions[TextFile.OrderCondition(37989)]=157;
			currentOptions[TextFile.OrderCondition(31750)]=157;
			

			currentOptions[TextFile.OrderCondition(38012)]=158;
			currentOptions[TextFile.OrderCondition(31872)]=158;
			

			currentOptions[TextFile.OrderCondition(38037)]=159;
			currentOptions[TextFile.OrderCondition(31292)]=159;
			


			currentOptions[TextFile.OrderCondition(38066)]=160;
			currentOptions[TextFile.OrderCondition(32079)]=160;
			


			currentOptions[TextFile.OrderCondition(38077)]=161;
			currentOptions[TextFile.OrderCondition(32024)]=161;
			


			currentOptions[TextFile.OrderCondition(38094)]=162;
			currentOptions[TextFile.OrderCondition(32037)]=162;
			


			currentOptions[TextFile.OrderCondition(38111)]=163;
			currentOptions[TextFile.OrderCondition(32103)]=163;
			

			currentOptions[TextFile.OrderCondition(38134)]=164;
			currentOptions[TextFile.OrderCondition(32060)]=164;
			


			currentOptions[TextFile.OrderCondition(38163)]=165;
			currentOptions[TextFile.OrderCondition(32092)]=165;
			

			currentOptions[TextFile.OrderCondition(38184)]=166;
			currentOptions[TextFile.OrderCondition(31517)]=166;
			


			currentOptions[TextFile.OrderCondition(38201)]=167;
			currentOptions[TextFile.OrderCondition(32116)]=167;
			


			currentOptions[TextFile.OrderCondition(38226)]=168;
			currentOptions[TextFile.OrderCondition(32188)]=168;
			

			currentOptions[TextFile.OrderCondition(38237)]=169;
			currentOptions[TextFile.OrderCondition(32133)]=169;
			

			currentOptions[TextFile.OrderCondition(38266)]=170;
			currentOptions[TextFile.OrderCondition(32146)]=170;
			


			currentOptions[TextFile.OrderCondition(38295)]=171;
			currentOptions[TextFile.OrderCondition(32169)]=171;
			

			currentOptions[TextFile.OrderCondition(38314)]=172;
			currentOptions[TextFile.OrderCondition(32256)]=172;
			

			currentOptions[TextFile.OrderCondition(38339)]=173;
			currentOptions[TextFile.OrderCondition(32201)]=173;
			

			currentOptions[TextFile.OrderCondition(38364)]=174;
			currentOptions[TextFile.OrderCondition(32214)]=174;
			


			currentOptions[TextFile.OrderCondition(38379)]=175;
			currentOptions[TextFile.OrderCondition(32237)]=175;
			

			currentOptions[TextFile.OrderCondition(38400)]=176;
			currentOptions[TextFile.OrderCondition(31743)]=176;
			

			currentOptions[TextFile.OrderCondition(38411)]=177;
			currentOptions[TextFile.OrderCondition(32269)]=177;
			

			currentOptions[TextFile.OrderCondition(38428)]=178;
			currentOptions[TextFile.OrderCondition(32337)]=178;
			


			currentOptions[TextFile.OrderCondition(38455)]=179;
			currentOptions[TextFile.OrderCondition(32282)]=179;
			


			currentOptions[TextFile.OrderCondition(38484)]=180;
			currentOptions[TextFile.OrderCondition(32295)]=180;
			

			currentOptions[TextFile.OrderCondition(36790)]=181;
			currentOptions[TextFile.OrderCondition(32350)]=181;
			


			currentOptions[TextFile.OrderCondition(36838)]=182;
			currentOptions[TextFile.OrderCondition(32318)]=182;
			


			// Argument 31961 appears for the second time. This assignment to 183 comes after the
			// one for 148, so it is the value that remains.
			currentOptions[TextFile.OrderCondition(38513)]=183;
			currentOptions[TextFile.OrderCondition(31961)]=183;
			


			// Argument 31698 was first set to 140. Under the same-string condition it now maps to
			// 184, and code 140 keeps only the key from 37854.
			currentOptions[TextFile.OrderCondition(31698)]=184;
			currentOptions[TextFile.OrderCondition(31558)]=184;
			


			currentOptions[TextFile.OrderCondition(38528)]=185;
			currentOptions[TextFile.OrderCondition(32431)]=185;
			


			currentOptions[TextFile.OrderCondition(38549)]=186;
			currentOptions[TextFile.OrderCondition(32376)]=186;
			
	
			currentOptions[TextFile.OrderCondition(38568)]=187;
			currentOptions[TextFile.OrderCondition(32389)]=187;
			


			currentOptions[TextFile.OrderCondition(38593)]=188;
			currentOptions[TextFile.OrderCondition(32412)]=188;
			


			currentOptions[TextFile.OrderCondition(38618)]=189;
			currentOptions[TextFile.OrderCondition(32444)]=189;
			
		
			currentOptions[TextFile.OrderCondition(38639)]=190;
			currentOptions[TextFile.OrderCondition(31784)]=190;
			

			currentOptions[TextFile.OrderCondition(38666)]=191;
			currentOptions[TextFile.OrderCondition(31654)]=191;
			


			currentOptions[TextFile.OrderCondition(36920)]=192;
			currentOptions[TextFile.OrderCondition(32544)]=192;
			


			currentOptions[TextFile.OrderCondition(38691)]=193;
			currentOptions[TextFile.OrderCondition(32489)]=193;
			

			currentOptions[TextFile.OrderCondition(38710)]=194;
			currentOptions[TextFile.OrderCondition(32502)]=194;
			


			currentOptions[TextFile.OrderCondition(38735)]=195;
			currentOptions[TextFile.OrderCondition(32568)]=195;
			

			currentOptions[TextFile.OrderCondition(38762)]=196;
			currentOptions[TextFile.OrderCondition(32525)]=196;
			

			currentOptions[TextFile.OrderCondition(36771)]=197;
			currentOptions[TextFile.OrderCondition(32557)]=197;
			

			currentOptions[TextFile.OrderCondition(38789)]=198;
			currentOptions[TextFile.OrderCondition(31601)]=198;
			


			currentOptions[TextFile.OrderCondition(38812)]=199;
			currentOptions[TextFile.OrderCondition(32581)]=199;
			


			currentOptions[TextFile.OrderCondition(38835)]=200;
			currentOptions[TextFile.OrderCondition(32653)]=200;
			


			currentOptions[TextFile.OrderCondition(38858)]=201;
			currentOptions[TextFile.OrderCondition(32598)]=201;
			


			currentOptions[TextFile.OrderCondition(38885)]=202;
			currentOptions[TextFile.OrderCondition(32611)]=202;
			


			currentOptions[TextFile.OrderCondition(38912)]=203;
			currentOptions[TextFile.OrderCondition(32634)]=203;
			


			currentOptions[TextFile.OrderCondition(38939)]=204;
			currentOptions[TextFile.OrderCondition(32721)]=204;
			


			currentOptions[TextFile.OrderCondition(38962)]=205;
			currentOptions[TextFile.OrderCondition(32666)]=205;
			


			currentOptions[TextFile.OrderCondition(38987)]=206;
			currentOptions[TextFile.OrderCondition(32679)]=206;
			


			currentOptions[TextFile.OrderCondition(39010)]=207;
			currentOptions[TextFile.OrderCondition(32702)]=207;
			
	
			// Code 208 has a single key, the string from 31954. It is one of the few unpaired
			// codes in the second run.
			currentOptions[TextFile.OrderCondition(31954)]=208;
	
			currentOptions[TextFile.OrderCondition(39025)]=209;
			currentOptions[TextFile.OrderCondition(32734)]=209;
			


			currentOptions[TextFile.OrderCondition(36810)]=210;
			currentOptions[TextFile.OrderCondition(32802)]=210;
			


			currentOptions[TextFile.OrderCondition(39046)]=211;
			currentOptions[TextFile.OrderCondition(32747)]=211;
			


			currentOptions[TextFile.OrderCondition(39067)]=212;
			currentOptions[TextFile.OrderCondition(32760)]=212;
			


			currentOptions[TextFile.OrderCondition(39088)]=213;
			currentOptions[TextFile.OrderCondition(32815)]=213;
			

			currentOptions[TextFile.OrderCondition(39109)]=214;
			currentOptions[TextFile.OrderCondition(32783)]=214;
			
	
			// Argument 31816 was used for 152 earlier. This assignment to 215 comes later and
			// stands over it.
			currentOptions[TextFile.OrderCondition(39134)]=215;
			currentOptions[TextFile.OrderCondition(31816)]=215;
			
	
			currentOptions[TextFile.OrderCondition(39159)]=216;
			currentOptions[TextFile.OrderCondition(31636)]=216;
			


			currentOptions[TextFile.OrderCondition(39184)]=217;
			currentOptions[TextFile.OrderCondition(32896)]=217;
			

			currentOptions[TextFile.OrderCondition(39213)]=218;
			currentOptions[TextFile.OrderCondition(32841)]=218;
			

			currentOptions[TextFile.OrderCondition(39242)]=219;
			currentOptions[TextFile.OrderCondition(32854)]=219;
			


			currentOptions[TextFile.OrderCondition(39271)]=220;
			currentOptions[TextFile.OrderCondition(32877)]=220;
			

			currentOptions[TextFile.OrderCondition(39296)]=221;
			currentOptions[TextFile.OrderCondition(32909)]=221;
			

			// Code 222 is the last and highest value. After this line the dictionary holds its
			// final contents and the method returns without checking the table.
			currentOptions[TextFile.OrderCondition(39323)]=222;
			currentOptions[TextFile.OrderCondition(31861)]=222;
			
		}
	}
}
