/*
 * Builds two lookup tables that turn the strings returned by ActivitySettings.TestLine into
 * integer positions from 0 to 222. BuildDirectory fills the static field childCaption and
 * SortTeltanex fills the static field idEnabled. Both run the same 223 assignments with the same
 * arguments and values in the same order, so the two tables come out with equal contents. Each
 * method first replaces its field with a new empty Dictionary and then writes every entry through
 * the indexer. Code that reads either field therefore needs the matching method to have run first,
 * and a second call throws away the earlier table rather than adding to it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class FunctionProvider : OptionsLoader
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new table left in
		/// childCaption. The integer on each line is the value stored, and it counts up by one from
		/// 0 in statement order. The TestLine argument that yields the key follows no numeric
		/// order: argument 31807 gets 7, while the smaller 31052 gets 8. SortTeltanex holds the
		/// same list, so a change made only here leaves the two tables with different contents.
		/// </summary>
		static void BuildDirectory()
		{
			// The field points at the new dictionary before any entry is written, so during the
			// fill it holds a partly built table; readers should only use it once the method has
			// returned. No comparer is passed, so keys match by default string equality, which is
			// ordinal and case-sensitive: two keys that differ only in case become separate
			// entries.
			childCaption = new Dictionary<string,int> ();
// Each statement evaluates TestLine(argument) and stores the position under that string with the
// indexer. The indexer adds a missing key or overwrites an existing one and does not throw on
// duplicates. A null key throws ArgumentNullException, which ends the fill with only the earlier
// entries present. Here the string for argument 30922 maps to 0.
childCaption [ActivitySettings.TestLine(30922)] =0;
childCaption [ActivitySettings.TestLine(30933)] =1;
childCaption [ActivitySettings.TestLine(30946)] =2;
childCaption [ActivitySettings.TestLine(30963)] =3;
childCaption [ActivitySettings.TestLine(30984)] =4;
childCaption [ActivitySettings.TestLine(30997)] =5;
childCaption [ActivitySettings.TestLine(31012)] =6;
childCaption [ActivitySettings.TestLine(31807)] =7;
childCaption [ActivitySettings.TestLine(31052)] =8;
childCaption [ActivitySettings.TestLine(31071)] =9;
childCaption [ActivitySettings.TestLine(31092)] =10;
childCaption [ActivitySettings.TestLine(31109)] =11;
childCaption [ActivitySettings.TestLine(31118)] =12;
childCaption [ActivitySettings.TestLine(31129)] =13;
childCaption [ActivitySettings.TestLine(31142)] =14;
childCaption [ActivitySettings.TestLine(31155)] =15;
childCaption [ActivitySettings.TestLine(31166)] =16;
childCaption [ActivitySettings.TestLine(31175)] =17;
childCaption [ActivitySettings.TestLine(31182)] =18;
childCaption [ActivitySettings.TestLine(31189)] =19;
childCaption [ActivitySettings.TestLine(31200)] =20;
childCaption [ActivitySettings.TestLine(31209)] =21;
childCaption [ActivitySettings.TestLine(31218)] =22;
childCaption [ActivitySettings.TestLine(31225)] =23;
childCaption [ActivitySettings.TestLine(31236)] =24;
childCaption [ActivitySettings.TestLine(31247)] =25;
childCaption [ActivitySettings.TestLine(31256)] =26;
childCaption [ActivitySettings.TestLine(31267)] =27;
childCaption [ActivitySettings.TestLine(31286)] =28;
childCaption [ActivitySettings.TestLine(31295)] =29;
childCaption [ActivitySettings.TestLine(31306)] =30;
childCaption [ActivitySettings.TestLine(31321)] =31;
childCaption [ActivitySettings.TestLine(31338)] =32;
// From argument 31343 up to 31415 the arguments step by 3 while the values step by 1. For example,
// 31343 gives 33, 31346 gives 34 and 31349 gives 35. The two small arguments, 166 and 163, fall
// inside this run.
childCaption [ActivitySettings.TestLine(31343)] =33;
childCaption [ActivitySettings.TestLine(31346)] =34;
childCaption [ActivitySettings.TestLine(31349)] =35;
childCaption [ActivitySettings.TestLine(31352)] =36;
childCaption [ActivitySettings.TestLine(31355)] =37;
childCaption [ActivitySettings.TestLine(31358)] =38;
childCaption [ActivitySettings.TestLine(31361)] =39;
// This argument, and 163 a few lines on, lie far below the range of about 30922 to 38015 used
// everywhere else. The stored value is still set by position, 40 here and 54 there, not by the
// argument.
childCaption [ActivitySettings.TestLine(166)] =40;
childCaption [ActivitySettings.TestLine(31364)] =41;
childCaption [ActivitySettings.TestLine(31367)] =42;
childCaption [ActivitySettings.TestLine(31370)] =43;
childCaption [ActivitySettings.TestLine(31373)] =44;
childCaption [ActivitySettings.TestLine(31376)] =45;
childCaption [ActivitySettings.TestLine(31379)] =46;
childCaption [ActivitySettings.TestLine(31382)] =47;
childCaption [ActivitySettings.TestLine(31385)] =48;
childCaption [ActivitySettings.TestLine(31388)] =49;
childCaption [ActivitySettings.TestLine(31391)] =50;
childCaption [ActivitySettings.TestLine(31394)] =51;
childCaption [ActivitySettings.TestLine(31397)] =52;
childCaption [ActivitySettings.TestLine(31400)] =53;
childCaption [ActivitySettings.TestLine(163)] =54;
childCaption [ActivitySettings.TestLine(31403)] =55;
childCaption [ActivitySettings.TestLine(31406)] =56;
childCaption [ActivitySettings.TestLine(31409)] =57;
childCaption [ActivitySettings.TestLine(31412)] =58;
childCaption [ActivitySettings.TestLine(31415)] =59;
childCaption [ActivitySettings.TestLine(31438)] =60;
childCaption [ActivitySettings.TestLine(31457)] =61;
childCaption [ActivitySettings.TestLine(31482)] =62;
childCaption [ActivitySettings.TestLine(31505)] =63;
childCaption [ActivitySettings.TestLine(32229)] =64;
childCaption [ActivitySettings.TestLine(31545)] =65;
childCaption [ActivitySettings.TestLine(31548)] =66;
childCaption [ActivitySettings.TestLine(31551)] =67;
childCaption [ActivitySettings.TestLine(31554)] =68;
childCaption [ActivitySettings.TestLine(31557)] =69;
childCaption [ActivitySettings.TestLine(31560)] =70;
childCaption [ActivitySettings.TestLine(31563)] =71;
childCaption [ActivitySettings.TestLine(31566)] =72;
childCaption [ActivitySettings.TestLine(31569)] =73;
childCaption [ActivitySettings.TestLine(31572)] =74;
childCaption [ActivitySettings.TestLine(31575)] =75;
childCaption [ActivitySettings.TestLine(31578)] =76;
childCaption [ActivitySettings.TestLine(31581)] =77;
childCaption [ActivitySettings.TestLine(31584)] =78;
childCaption [ActivitySettings.TestLine(31587)] =79;
childCaption [ActivitySettings.TestLine(31590)] =80;
childCaption [ActivitySettings.TestLine(31593)] =81;
childCaption [ActivitySettings.TestLine(31596)] =82;
childCaption [ActivitySettings.TestLine(31599)] =83;
childCaption [ActivitySettings.TestLine(31602)] =84;
childCaption [ActivitySettings.TestLine(31605)] =85;
childCaption [ActivitySettings.TestLine(31608)] =86;
childCaption [ActivitySettings.TestLine(31611)] =87;
childCaption [ActivitySettings.TestLine(31614)] =88;
childCaption [ActivitySettings.TestLine(31617)] =89;
childCaption [ActivitySettings.TestLine(31620)] =90;
childCaption [ActivitySettings.TestLine(31623)] =91;
childCaption [ActivitySettings.TestLine(31642)] =92;
childCaption [ActivitySettings.TestLine(31649)] =93;
childCaption [ActivitySettings.TestLine(31670)] =94;
// Argument 32041 first appears here with value 95 and appears again with values 97, 109, 111, 112,
// 117 and 125. If TestLine gives the same string for the same argument, each later line overwrites
// this entry, and the key ends up mapped to 125. Values 95, 97, 109, 111, 112 and 117 then cannot
// be found under any key.
childCaption [ActivitySettings.TestLine(32041)] =95;
childCaption [ActivitySettings.TestLine(38015)] =96;
// Second use of argument 32041: the entry written two lines above is overwritten with 97 rather
// than added again.
childCaption [ActivitySettings.TestLine(32041)] =97;
childCaption [ActivitySettings.TestLine(32054)] =98;
childCaption [ActivitySettings.TestLine(31762)] =99;
childCaption [ActivitySettings.TestLine(32083)] =100;
childCaption [ActivitySettings.TestLine(32164)] =101;
childCaption [ActivitySettings.TestLine(31961)] =102;
childCaption [ActivitySettings.TestLine(31974)] =103;
childCaption [ActivitySettings.TestLine(32251)] =104;
childCaption [ActivitySettings.TestLine(32181)] =105;
childCaption [ActivitySettings.TestLine(33275)] =106;
childCaption [ActivitySettings.TestLine(31882)] =107;
childCaption [ActivitySettings.TestLine(32483)] =108;
childCaption [ActivitySettings.TestLine(32041)] =109;
childCaption [ActivitySettings.TestLine(33388)] =110;
childCaption [ActivitySettings.TestLine(32041)] =111;
childCaption [ActivitySettings.TestLine(32041)] =112;
childCaption [ActivitySettings.TestLine(31526)] =113;
childCaption [ActivitySettings.TestLine(31031)] =114;
childCaption [ActivitySettings.TestLine(31830)] =115;
childCaption [ActivitySettings.TestLine(32108)] =116;
// Argument 32041 again, now moving that key to 117. Only the last of its seven writes, 125,
// survives the method.
childCaption [ActivitySettings.TestLine(32041)] =117;
childCaption [ActivitySettings.TestLine(31948)] =118;
childCaption [ActivitySettings.TestLine(32416)] =119;
childCaption [ActivitySettings.TestLine(32272)] =120;
childCaption [ActivitySettings.TestLine(32636)] =121;
childCaption [ActivitySettings.TestLine(33740)] =122;
childCaption [ActivitySettings.TestLine(31909)] =123;
childCaption [ActivitySettings.TestLine(32561)] =124;
// Last write for argument 32041, so after the fill a lookup of that string returns 125.
childCaption [ActivitySettings.TestLine(32041)] =125;
childCaption [ActivitySettings.TestLine(33853)] =126;
childCaption [ActivitySettings.TestLine(33369)] =127;
childCaption [ActivitySettings.TestLine(31691)] =128;
childCaption [ActivitySettings.TestLine(31712)] =129;
childCaption [ActivitySettings.TestLine(31721)] =130;
childCaption [ActivitySettings.TestLine(31790)] =131;
childCaption [ActivitySettings.TestLine(31755)] =132;
childCaption [ActivitySettings.TestLine(32741)] =133;
childCaption [ActivitySettings.TestLine(31775)] =134;
childCaption [ActivitySettings.TestLine(32326)] =135;
childCaption [ActivitySettings.TestLine(32917)] =136;
childCaption [ActivitySettings.TestLine(32434)] =137;
childCaption [ActivitySettings.TestLine(31855)] =138;
childCaption [ActivitySettings.TestLine(32610)] =139;
// Argument 31129 was already used for value 13. If TestLine returns the same string both times,
// this line overwrites that entry, a lookup returns 140, and value 13 is no longer stored under
// any key.
childCaption [ActivitySettings.TestLine(31129)] =140;
childCaption [ActivitySettings.TestLine(32834)] =141;
childCaption [ActivitySettings.TestLine(32283)] =142;
childCaption [ActivitySettings.TestLine(32760)] =143;
childCaption [ActivitySettings.TestLine(32677)] =144;
childCaption [ActivitySettings.TestLine(32811)] =145;
childCaption [ActivitySettings.TestLine(32890)] =146;
childCaption [ActivitySettings.TestLine(32240)] =147;
childCaption [ActivitySettings.TestLine(32631)] =148;
childCaption [ActivitySettings.TestLine(32022)] =149;
childCaption [ActivitySettings.TestLine(31993)] =150;
childCaption [ActivitySettings.TestLine(32352)] =151;
childCaption [ActivitySettings.TestLine(32587)] =152;
childCaption [ActivitySettings.TestLine(32488)] =153;
childCaption [ActivitySettings.TestLine(32135)] =154;
childCaption [ActivitySettings.TestLine(32707)] =155;
childCaption [ActivitySettings.TestLine(32662)] =156;
childCaption [ActivitySettings.TestLine(32784)] =157;
childCaption [ActivitySettings.TestLine(32204)] =158;
childCaption [ActivitySettings.TestLine(32991)] =159;
childCaption [ActivitySettings.TestLine(32936)] =160;
childCaption [ActivitySettings.TestLine(32949)] =161;
childCaption [ActivitySettings.TestLine(33015)] =162;
childCaption [ActivitySettings.TestLine(32972)] =163;
childCaption [ActivitySettings.TestLine(33004)] =164;
childCaption [ActivitySettings.TestLine(32429)] =165;
childCaption [ActivitySettings.TestLine(33028)] =166;
childCaption [ActivitySettings.TestLine(33100)] =167;
childCaption [ActivitySettings.TestLine(33045)] =168;
childCaption [ActivitySettings.TestLine(33058)] =169;
childCaption [ActivitySettings.TestLine(33081)] =170;
childCaption [ActivitySettings.TestLine(33168)] =171;
childCaption [ActivitySettings.TestLine(33113)] =172;
childCaption [ActivitySettings.TestLine(33126)] =173;
childCaption [ActivitySettings.TestLine(33149)] =174;
childCaption [ActivitySettings.TestLine(32655)] =175;
childCaption [ActivitySettings.TestLine(33181)] =176;
childCaption [ActivitySettings.TestLine(33249)] =177;
childCaption [ActivitySettings.TestLine(33194)] =178;
childCaption [ActivitySettings.TestLine(33207)] =179;
childCaption [ActivitySettings.TestLine(33262)] =180;
childCaption [ActivitySettings.TestLine(33230)] =181;
childCaption [ActivitySettings.TestLine(32873)] =182;
childCaption [ActivitySettings.TestLine(32470)] =183;
childCaption [ActivitySettings.TestLine(33343)] =184;
childCaption [ActivitySettings.TestLine(33288)] =185;
childCaption [ActivitySettings.TestLine(33301)] =186;
childCaption [ActivitySettings.TestLine(33324)] =187;
childCaption [ActivitySettings.TestLine(33356)] =188;
childCaption [ActivitySettings.TestLine(32696)] =189;
childCaption [ActivitySettings.TestLine(32566)] =190;
childCaption [ActivitySettings.TestLine(33456)] =191;
childCaption [ActivitySettings.TestLine(33401)] =192;
childCaption [ActivitySettings.TestLine(33414)] =193;
childCaption [ActivitySettings.TestLine(33480)] =194;
childCaption [ActivitySettings.TestLine(33437)] =195;
childCaption [ActivitySettings.TestLine(33469)] =196;
childCaption [ActivitySettings.TestLine(32513)] =197;
childCaption [ActivitySettings.TestLine(33493)] =198;
childCaption [ActivitySettings.TestLine(33565)] =199;
childCaption [ActivitySettings.TestLine(33510)] =200;
childCaption [ActivitySettings.TestLine(33523)] =201;
childCaption [ActivitySettings.TestLine(33546)] =202;
childCaption [ActivitySettings.TestLine(33633)] =203;
childCaption [ActivitySettings.TestLine(33578)] =204;
childCaption [ActivitySettings.TestLine(33591)] =205;
childCaption [ActivitySettings.TestLine(33614)] =206;
childCaption [ActivitySettings.TestLine(32866)] =207;
childCaption [ActivitySettings.TestLine(33646)] =208;
childCaption [ActivitySettings.TestLine(33714)] =209;
childCaption [ActivitySettings.TestLine(33659)] =210;
childCaption [ActivitySettings.TestLine(33672)] =211;
childCaption [ActivitySettings.TestLine(33727)] =212;
childCaption [ActivitySettings.TestLine(33695)] =213;
childCaption [ActivitySettings.TestLine(32728)] =214;
childCaption [ActivitySettings.TestLine(32548)] =215;
childCaption [ActivitySettings.TestLine(33808)] =216;
childCaption [ActivitySettings.TestLine(33753)] =217;
childCaption [ActivitySettings.TestLine(33766)] =218;
childCaption [ActivitySettings.TestLine(33789)] =219;
childCaption [ActivitySettings.TestLine(33821)] =220;
childCaption [ActivitySettings.TestLine(32773)] =221;
// Final entry, value 222. There are 223 statements, but argument 32041 repeats seven times and
// 31129 twice. If TestLine returns one string per argument, that leaves at most 216 distinct keys,
// and fewer if two different arguments give the same string. Every stored value lies between 0 and
// 222 inclusive.
childCaption [ActivitySettings.TestLine(33834)] =222;

		}
		/// <summary>
		/// Builds idEnabled from the same statements, arguments and values that BuildDirectory uses
		/// for childCaption. After both have run, looking up the same string in either table gives
		/// the same integer, as long as TestLine returns the same string for a given argument on
		/// each call. No sorting takes place; the method only creates and fills the dictionary.
		/// </summary>
		static void SortTeltanex()
		{
			// A new instance is made on each call. A caller still holding the previous idEnabled
			// dictionary keeps the old one unchanged, while the field moves to this new, empty one
			// that the lines below fill. Until the method returns, readers of idEnabled see only
			// part of the table.
			idEnabled = new Dictionary<string,int> ();
// Same pairing as in childCaption: the string for argument 30922 goes to 0, and each following
// line adds one to the value. A null key from TestLine would throw here and leave idEnabled partly
// filled.
idEnabled [ActivitySettings.TestLine(30922)] =0;
idEnabled [ActivitySettings.TestLine(30933)] =1;
idEnabled [ActivitySettings.TestLine(30946)] =2;
idEnabled [ActivitySettings.TestLine(30963)] =3;
idEnabled [ActivitySettings.TestLine(30984)] =4;
idEnabled [ActivitySettings.TestLine(30997)] =5;
idEnabled [ActivitySettings.TestLine(31012)] =6;
idEnabled [ActivitySettings.TestLine(31807)] =7;
idEnabled [ActivitySettings.TestLine(31052)] =8;
idEnabled [ActivitySettings.TestLine(31071)] =9;
idEnabled [ActivitySettings.TestLine(31092)] =10;
idEnabled [ActivitySettings.TestLine(31109)] =11;
idEnabled [ActivitySettings.TestLine(31118)] =12;
idEnabled [ActivitySettings.TestLine(31129)] =13;
idEnabled [ActivitySettings.TestLine(31142)] =14;
idEnabled [ActivitySettings.TestLine(31155)] =15;
idEnabled [ActivitySettings.TestLine(31166)] =16;
idEnabled [ActivitySettings.TestLine(31175)] =17;
idEnabled [ActivitySettings.TestLine(31182)] =18;
idEnabled [ActivitySettings.TestLine(31189)] =19;
idEnabled [ActivitySettings.TestLine(31200)] =20;
idEnabled [ActivitySettings.TestLine(31209)] =21;
idEnabled [ActivitySettings.TestLine(31218)] =22;
idEnabled [ActivitySettings.TestLine(31225)] =23;
idEnabled [ActivitySettings.TestLine(31236)] =24;
idEnabled [ActivitySettings.TestLine(31247)] =25;
idEnabled [ActivitySettings.TestLine(31256)] =26;
idEnabled [ActivitySettings.TestLine(31267)] =27;
idEnabled [ActivitySettings.TestLine(31286)] =28;
idEnabled [ActivitySettings.TestLine(31295)] =29;
idEnabled [ActivitySettings.TestLine(31306)] =30;
idEnabled [ActivitySettings.TestLine(31321)] =31;
idEnabled [ActivitySettings.TestLine(31338)] =32;
idEnabled [ActivitySettings.TestLine(31343)] =33;
idEnabled [ActivitySettings.TestLine(31346)] =34;
idEnabled [ActivitySettings.TestLine(31349)] =35;
idEnabled [ActivitySettings.TestLine(31352)] =36;
idEnabled [ActivitySettings.TestLine(31355)] =37;
idEnabled [ActivitySettings.TestLine(31358)] =38;
idEnabled [ActivitySettings.TestLine(31361)] =39;
// Small argument 166 again, stored at position 40 exactly as in childCaption. Keeping it in the
// same place keeps the two tables equal.
idEnabled [ActivitySettings.TestLine(166)] =40;
idEnabled [ActivitySettings.TestLine(31364)] =41;
idEnabled [ActivitySettings.TestLine(31367)] =42;
idEnabled [ActivitySettings.TestLine(31370)] =43;
idEnabled [ActivitySettings.TestLine(31373)] =44;
idEnabled [ActivitySettings.TestLine(31376)] =45;
idEnabled [ActivitySettings.TestLine(31379)] =46;
idEnabled [ActivitySettings.TestLine(31382)] =47;
idEnabled [ActivitySettings.TestLine(31385)] =48;
idEnabled [ActivitySettings.TestLine(31388)] =49;
idEnabled [ActivitySettings.TestLine(31391)] =50;
idEnabled [ActivitySettings.TestLine(31394)] =51;
idEnabled [ActivitySettings.TestLine(31397)] =52;
idEnabled [ActivitySettings.TestLine(31400)] =53;
// Small argument 163 at position 54, matching the childCaption table.
idEnabled [ActivitySettings.TestLine(163)] =54;
idEnabled [ActivitySettings.TestLine(31403)] =55;
idEnabled [ActivitySettings.TestLine(31406)] =56;
idEnabled [ActivitySettings.TestLine(31409)] =57;
idEnabled [ActivitySettings.TestLine(31412)] =58;
idEnabled [ActivitySettings.TestLine(31415)] =59;
idEnabled [ActivitySettings.TestLine(31438)] =60;
idEnabled [ActivitySettings.TestLine(31457)] =61;
idEnabled [ActivitySettings.TestLine(31482)] =62;
idEnabled [ActivitySettings.TestLine(31505)] =63;
idEnabled [ActivitySettings.TestLine(32229)] =64;
idEnabled [ActivitySettings.TestLine(31545)] =65;
idEnabled [ActivitySettings.TestLine(31548)] =66;
idEnabled [ActivitySettings.TestLine(31551)] =67;
idEnabled [ActivitySettings.TestLine(31554)] =68;
idEnabled [ActivitySettings.TestLine(31557)] =69;
idEnabled [ActivitySettings.TestLine(31560)] =70;
idEnabled [ActivitySettings.TestLine(31563)] =71;
idEnabled [ActivitySettings.TestLine(31566)] =72;
idEnabled [ActivitySettings.TestLine(31569)] =73;
idEnabled [ActivitySettings.TestLine(31572)] =74;
idEnabled [ActivitySettings.TestLine(31575)] =75;
idEnabled [ActivitySettings.TestLine(31578)] =76;
idEnabled [ActivitySettings.TestLine(31581)] =77;
idEnabled [ActivitySettings.TestLine(31584)] =78;
idEnabled [ActivitySettings.TestLine(31587)] =79;
idEnabled [ActivitySettings.TestLine(31590)] =80;
idEnabled [ActivitySettings.TestLine(31593)] =81;
idEnabled [ActivitySettings.TestLine(31596)] =82;
idEnabled [ActivitySettings.TestLine(31599)] =83;
idEnabled [ActivitySettings.TestLine(31602)] =84;
idEnabled [ActivitySettings.TestLine(31605)] =85;
idEnabled [ActivitySettings.TestLine(31608)] =86;
idEnabled [ActivitySettings.TestLine(31611)] =87;
idEnabled [ActivitySettings.TestLine(31614)] =88;
idEnabled [ActivitySettings.TestLine(31617)] =89;
idEnabled [ActivitySettings.TestLine(31620)] =90;
idEnabled [ActivitySettings.TestLine(31623)] =91;
idEnabled [ActivitySettings.TestLine(31642)] =92;
idEnabled [ActivitySettings.TestLine(31649)] =93;
idEnabled [ActivitySettings.TestLine(31670)] =94;
// First of seven writes for argument 32041 in this table. As in childCaption, the later writes at
// 97, 109, 111, 112, 117 and 125 overwrite this entry when TestLine repeats its string, so the key
// finally maps to 125.
idEnabled [ActivitySettings.TestLine(32041)] =95;
idEnabled [ActivitySettings.TestLine(38015)] =96;
// Overwrites the 95 written two lines above with 97 under the same argument.
idEnabled [ActivitySettings.TestLine(32041)] =97;
idEnabled [ActivitySettings.TestLine(32054)] =98;
idEnabled [ActivitySettings.TestLine(31762)] =99;
idEnabled [ActivitySettings.TestLine(32083)] =100;
idEnabled [ActivitySettings.TestLine(32164)] =101;
idEnabled [ActivitySettings.TestLine(31961)] =102;
idEnabled [ActivitySettings.TestLine(31974)] =103;
idEnabled [ActivitySettings.TestLine(32251)] =104;
idEnabled [ActivitySettings.TestLine(32181)] =105;
idEnabled [ActivitySettings.TestLine(33275)] =106;
idEnabled [ActivitySettings.TestLine(31882)] =107;
idEnabled [ActivitySettings.TestLine(32483)] =108;
idEnabled [ActivitySettings.TestLine(32041)] =109;
idEnabled [ActivitySettings.TestLine(33388)] =110;
// Two writes in a row for argument 32041, 111 and then 112. The first is replaced at once, so the
// key never holds 111 once the method ends.
idEnabled [ActivitySettings.TestLine(32041)] =111;
idEnabled [ActivitySettings.TestLine(32041)] =112;
idEnabled [ActivitySettings.TestLine(31526)] =113;
idEnabled [ActivitySettings.TestLine(31031)] =114;
idEnabled [ActivitySettings.TestLine(31830)] =115;
idEnabled [ActivitySettings.TestLine(32108)] =116;
idEnabled [ActivitySettings.TestLine(32041)] =117;
idEnabled [ActivitySettings.TestLine(31948)] =118;
idEnabled [ActivitySettings.TestLine(32416)] =119;
idEnabled [ActivitySettings.TestLine(32272)] =120;
idEnabled [ActivitySettings.TestLine(32636)] =121;
idEnabled [ActivitySettings.TestLine(33740)] =122;
idEnabled [ActivitySettings.TestLine(31909)] =123;
idEnabled [ActivitySettings.TestLine(32561)] =124;
// Last write for argument 32041 in idEnabled, which leaves that key at 125 as in childCaption.
idEnabled [ActivitySettings.TestLine(32041)] =125;
idEnabled [ActivitySettings.TestLine(33853)] =126;
idEnabled [ActivitySettings.TestLine(33369)] =127;
idEnabled [ActivitySettings.TestLine(31691)] =128;
idEnabled [ActivitySettings.TestLine(31712)] =129;
idEnabled [ActivitySettings.TestLine(31721)] =130;
idEnabled [ActivitySettings.TestLine(31790)] =131;
idEnabled [ActivitySettings.TestLine(31755)] =132;
idEnabled [ActivitySettings.TestLine(32741)] =133;
idEnabled [ActivitySettings.TestLine(31775)] =134;
idEnabled [ActivitySettings.TestLine(32326)] =135;
idEnabled [ActivitySettings.TestLine(32917)] =136;
idEnabled [ActivitySettings.TestLine(32434)] =137;
idEnabled [ActivitySettings.TestLine(31855)] =138;
idEnabled [ActivitySettings.TestLine(32610)] =139;
// Argument 31129 repeats here after value 13. The overwrite leaves the key at 140, the same result
// as in childCaption.
idEnabled [ActivitySettings.TestLine(31129)] =140;
idEnabled [ActivitySettings.TestLine(32834)] =141;
idEnabled [ActivitySettings.TestLine(32283)] =142;
idEnabled [ActivitySettings.TestLine(32760)] =143;
idEnabled [ActivitySettings.TestLine(32677)] =144;
idEnabled [ActivitySettings.TestLine(32811)] =145;
idEnabled [ActivitySettings.TestLine(32890)] =146;
idEnabled [ActivitySettings.TestLine(32240)] =147;
idEnabled [ActivitySettings.TestLine(32631)] =148;
idEnabled [ActivitySettings.TestLine(32022)] =149;
idEnabled [ActivitySettings.TestLine(31993)] =150;
idEnabled [ActivitySettings.TestLine(32352)] =151;
idEnabled [ActivitySettings.TestLine(32587)] =152;
idEnabled [ActivitySettings.TestLine(32488)] =153;
idEnabled [ActivitySettings.TestLine(32135)] =154;
idEnabled [ActivitySettings.TestLine(32707)] =155;
idEnabled [ActivitySettings.TestLine(32662)] =156;
idEnabled [ActivitySettings.TestLine(32784)] =157;
idEnabled [ActivitySettings.TestLine(32204)] =158;
idEnabled [ActivitySettings.TestLine(32991)] =159;
idEnabled [ActivitySettings.TestLine(32936)] =160;
idEnabled [ActivitySettings.TestLine(32949)] =161;
idEnabled [ActivitySettings.TestLine(33015)] =162;
idEnabled [ActivitySettings.TestLine(32972)] =163;
idEnabled [ActivitySettings.TestLine(33004)] =164;
idEnabled [ActivitySettings.TestLine(32429)] =165;
idEnabled [ActivitySettings.TestLine(33028)] =166;
idEnabled [ActivitySettings.TestLine(33100)] =167;
idEnabled [ActivitySettings.TestLine(33045)] =168;
idEnabled [ActivitySettings.TestLine(33058)] =169;
idEnabled [ActivitySettings.TestLine(33081)] =170;
idEnabled [ActivitySettings.TestLine(33168)] =171;
idEnabled [ActivitySettings.TestLine(33113)] =172;
idEnabled [ActivitySettings.TestLine(33126)] =173;
idEnabled [ActivitySettings.TestLine(33149)] =174;
idEnabled [ActivitySettings.TestLine(32655)] =175;
idEnabled [ActivitySettings.TestLine(33181)] =176;
idEnabled [ActivitySettings.TestLine(33249)] =177;
idEnabled [ActivitySettings.TestLine(33194)] =178;
idEnabled [ActivitySettings.TestLine(33207)] =179;
idEnabled [ActivitySettings.TestLine(33262)] =180;
idEnabled [ActivitySettings.TestLine(33230)] =181;
idEnabled [ActivitySettings.TestLine(32873)] =182;
idEnabled [ActivitySettings.TestLine(32470)] =183;
idEnabled [ActivitySettings.TestLine(33343)] =184;
idEnabled [ActivitySettings.TestLine(33288)] =185;
idEnabled [ActivitySettings.TestLine(33301)] =186;
idEnabled [ActivitySettings.TestLine(33324)] =187;
idEnabled [ActivitySettings.TestLine(33356)] =188;
idEnabled [ActivitySettings.TestLine(32696)] =189;
idEnabled [ActivitySettings.TestLine(32566)] =190;
idEnabled [ActivitySettings.TestLine(33456)] =191;
idEnabled [ActivitySettings.TestLine(33401)] =192;
idEnabled [ActivitySettings.TestLine(33414)] =193;
idEnabled [ActivitySettings.TestLine(33480)] =194;
idEnabled [ActivitySettings.TestLine(33437)] =195;
idEnabled [ActivitySettings.TestLine(33469)] =196;
idEnabled [ActivitySettings.TestLine(32513)] =197;
idEnabled [ActivitySettings.TestLine(33493)] =198;
idEnabled [ActivitySettings.TestLine(33565)] =199;
idEnabled [ActivitySettings.TestLine(33510)] =200;
idEnabled [ActivitySettings.TestLine(33523)] =201;
idEnabled [ActivitySettings.TestLine(33546)] =202;
idEnabled [ActivitySettings.TestLine(33633)] =203;
idEnabled [ActivitySettings.TestLine(33578)] =204;
idEnabled [ActivitySettings.TestLine(33591)] =205;
idEnabled [ActivitySettings.TestLine(33614)] =206;
idEnabled [ActivitySettings.TestLine(32866)] =207;
idEnabled [ActivitySettings.TestLine(33646)] =208;
idEnabled [ActivitySettings.TestLine(33714)] =209;
idEnabled [ActivitySettings.TestLine(33659)] =210;
idEnabled [ActivitySettings.TestLine(33672)] =211;
idEnabled [ActivitySettings.TestLine(33727)] =212;
idEnabled [ActivitySettings.TestLine(33695)] =213;
idEnabled [ActivitySettings.TestLine(32728)] =214;
idEnabled [ActivitySettings.TestLine(32548)] =215;
idEnabled [ActivitySettings.TestLine(33808)] =216;
idEnabled [ActivitySettings.TestLine(33753)] =217;
idEnabled [ActivitySettings.TestLine(33766)] =218;
idEnabled [ActivitySettings.TestLine(33789)] =219;
idEnabled [ActivitySettings.TestLine(33821)] =220;
idEnabled [ActivitySettings.TestLine(32773)] =221;
// Final entry, value 222, closing the same 223-statement list as BuildDirectory. If both methods
// run without an exception, idEnabled and childCaption hold the same keys with the same values, at
// most 216 keys under the one-string-per-argument case described above.
idEnabled [ActivitySettings.TestLine(33834)] =222;

		}

	}
}
