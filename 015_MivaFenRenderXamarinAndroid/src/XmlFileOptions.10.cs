/*
 * Builds a static lookup table that turns strings into integer codes. PublishGroup creates a fresh
 * Dictionary<String, Int32> and fills it with literal assignments through the indexer. Each key is
 * the string that MenuItemOptions.ShowDomain returns for a fixed numeric argument, and each value
 * is a literal code. Codes run from 0 to 94 and then from 129 to 222, and many codes are reached
 * from two different keys. The table lives in the static field outputInitialized, which stays null
 * until PublishGroup has run once; each later run swaps in a newly built dictionary instead of
 * editing the old one.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// The class declares only one static field and one static method, so building and reading the
	/// table never needs an instance. Being internal, it is reachable only from inside this
	/// assembly.
	/// </summary>
	internal class XmlFileOptions : PathSite
	{
		/// <summary>
		/// Holds the finished string-to-code table that PublishGroup builds. Because it is a static
		/// reference field with no initializer, it holds null until PublishGroup first runs. It is
		/// not readonly, so PublishGroup can replace it on every call. The dictionary is built
		/// without a custom comparer, so lookups match keys by exact, case-sensitive ordinal string
		/// equality.
		/// </summary>
		static Dictionary<String, Int32> outputInitialized;
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the dictionary it leaves in
        /// outputInitialized. The body is a single straight run of assignments with no branches or
        /// loops, so every call produces the same table as long as ShowDomain returns the same
        /// strings for the same arguments. Being private, it can be called directly only from code
        /// inside this class.
        /// </summary>
        private static void PublishGroup()
        {
            // A new instance is stored before any entry is written, so entries from an earlier run
            // never carry over into this one. The previous dictionary is not cleared, only dropped
            // from the field. Any code that kept a reference to it still sees its old contents.
            outputInitialized = new Dictionary<String, Int32>();
            // These assignments use the indexer setter rather than Add, so writing a key that is
            // already present replaces its value instead of throwing. Whenever two lines produce
            // the same string, the later line decides the code. If ShowDomain ever returned null,
            // the setter would throw ArgumentNullException and leave the field pointing at a
            // partly filled table. Codes 0 and 1 each get a single key here.
            outputInitialized[MenuItemOptions.ShowDomain(30922)] = 0;
            outputInitialized[MenuItemOptions.ShowDomain(30933)] = 1;
            // Code 2 is the first code with two keys: the strings from ShowDomain(38024) and
            // ShowDomain(30946) both look up to 2. Because several strings share one code, the
            // table cannot be inverted to recover a unique string from a code.
            outputInitialized[MenuItemOptions.ShowDomain(38024)] = 2;
            outputInitialized[MenuItemOptions.ShowDomain(30946)] = 2;
            outputInitialized[MenuItemOptions.ShowDomain(30963)] = 3;
            outputInitialized[MenuItemOptions.ShowDomain(38043)] = 4;
            outputInitialized[MenuItemOptions.ShowDomain(30984)] = 4;
            outputInitialized[MenuItemOptions.ShowDomain(30997)] = 5;
            outputInitialized[MenuItemOptions.ShowDomain(31012)] = 6;
            outputInitialized[MenuItemOptions.ShowDomain(38066)] = 7;
            outputInitialized[MenuItemOptions.ShowDomain(31807)] = 7;
            outputInitialized[MenuItemOptions.ShowDomain(31052)] = 8;
            outputInitialized[MenuItemOptions.ShowDomain(31071)] = 9;
            outputInitialized[MenuItemOptions.ShowDomain(38083)] = 10;
            outputInitialized[MenuItemOptions.ShowDomain(31092)] = 10;
            outputInitialized[MenuItemOptions.ShowDomain(31109)] = 11;
            outputInitialized[MenuItemOptions.ShowDomain(31118)] = 12;
            outputInitialized[MenuItemOptions.ShowDomain(32855)] = 13;
            outputInitialized[MenuItemOptions.ShowDomain(31129)] = 13;
            // From code 14 through code 31, each code has exactly one assignment in this method
            // and no later line reuses these arguments. Each of these codes is therefore reached
            // through a single key.
            outputInitialized[MenuItemOptions.ShowDomain(31142)] = 14;
            outputInitialized[MenuItemOptions.ShowDomain(31155)] = 15;
            outputInitialized[MenuItemOptions.ShowDomain(31166)] = 16;
            outputInitialized[MenuItemOptions.ShowDomain(31175)] = 17;
            outputInitialized[MenuItemOptions.ShowDomain(31182)] = 18;
            outputInitialized[MenuItemOptions.ShowDomain(31189)] = 19;
            outputInitialized[MenuItemOptions.ShowDomain(31200)] = 20;
            outputInitialized[MenuItemOptions.ShowDomain(31209)] = 21;
            outputInitialized[MenuItemOptions.ShowDomain(31218)] = 22;
            outputInitialized[MenuItemOptions.ShowDomain(31225)] = 23;
            outputInitialized[MenuItemOptions.ShowDomain(31236)] = 24;
            outputInitialized[MenuItemOptions.ShowDomain(31247)] = 25;
            outputInitialized[MenuItemOptions.ShowDomain(31256)] = 26;
            outputInitialized[MenuItemOptions.ShowDomain(31267)] = 27;
            outputInitialized[MenuItemOptions.ShowDomain(31286)] = 28;
            outputInitialized[MenuItemOptions.ShowDomain(31295)] = 29;
            outputInitialized[MenuItemOptions.ShowDomain(31306)] = 30;
            outputInitialized[MenuItemOptions.ShowDomain(31321)] = 31;
            // From code 32 onward, most codes come as two adjacent lines with the same value,
            // giving one code two keys. There is no separate alias structure; giving a code
            // another key means adding another assignment with that value.
            outputInitialized[MenuItemOptions.ShowDomain(38108)] = 32;
            outputInitialized[MenuItemOptions.ShowDomain(31338)] = 32;
            outputInitialized[MenuItemOptions.ShowDomain(38127)] = 33;
            outputInitialized[MenuItemOptions.ShowDomain(31343)] = 33;
            outputInitialized[MenuItemOptions.ShowDomain(38138)] = 34;
            outputInitialized[MenuItemOptions.ShowDomain(31346)] = 34;
            outputInitialized[MenuItemOptions.ShowDomain(38147)] = 35;
            outputInitialized[MenuItemOptions.ShowDomain(31349)] = 35;
            outputInitialized[MenuItemOptions.ShowDomain(37788)] = 36;
            outputInitialized[MenuItemOptions.ShowDomain(31352)] = 36;
            outputInitialized[MenuItemOptions.ShowDomain(38154)] = 37;
            outputInitialized[MenuItemOptions.ShowDomain(31355)] = 37;
            outputInitialized[MenuItemOptions.ShowDomain(38169)] = 38;
            outputInitialized[MenuItemOptions.ShowDomain(31358)] = 38;
            outputInitialized[MenuItemOptions.ShowDomain(38176)] = 39;
            outputInitialized[MenuItemOptions.ShowDomain(31361)] = 39;
            outputInitialized[MenuItemOptions.ShowDomain(38187)] = 40;
            // ShowDomain(166) supplies the second key for code 40, although its argument is far
            // below those of its neighbours. The table places no order or range requirement on the
            // arguments; a key is simply whatever string the call returns.
            outputInitialized[MenuItemOptions.ShowDomain(166)] = 40;
            outputInitialized[MenuItemOptions.ShowDomain(38194)] = 41;
            outputInitialized[MenuItemOptions.ShowDomain(31364)] = 41;
            outputInitialized[MenuItemOptions.ShowDomain(38203)] = 42;
            outputInitialized[MenuItemOptions.ShowDomain(31367)] = 42;
            outputInitialized[MenuItemOptions.ShowDomain(38216)] = 43;
            outputInitialized[MenuItemOptions.ShowDomain(31370)] = 43;
            outputInitialized[MenuItemOptions.ShowDomain(38227)] = 44;
            outputInitialized[MenuItemOptions.ShowDomain(31373)] = 44;
            outputInitialized[MenuItemOptions.ShowDomain(38240)] = 45;
            outputInitialized[MenuItemOptions.ShowDomain(31376)] = 45;
            outputInitialized[MenuItemOptions.ShowDomain(38245)] = 46;
            outputInitialized[MenuItemOptions.ShowDomain(31379)] = 46;
            outputInitialized[MenuItemOptions.ShowDomain(38250)] = 47;
            outputInitialized[MenuItemOptions.ShowDomain(31382)] = 47;
            outputInitialized[MenuItemOptions.ShowDomain(38265)] = 48;
            outputInitialized[MenuItemOptions.ShowDomain(31385)] = 48;
            outputInitialized[MenuItemOptions.ShowDomain(38270)] = 49;
            outputInitialized[MenuItemOptions.ShowDomain(31388)] = 49;
            outputInitialized[MenuItemOptions.ShowDomain(38281)] = 50;
            outputInitialized[MenuItemOptions.ShowDomain(31391)] = 50;
            outputInitialized[MenuItemOptions.ShowDomain(38288)] = 51;
            outputInitialized[MenuItemOptions.ShowDomain(31394)] = 51;
            outputInitialized[MenuItemOptions.ShowDomain(38299)] = 52;
            outputInitialized[MenuItemOptions.ShowDomain(31397)] = 52;
            outputInitialized[MenuItemOptions.ShowDomain(38306)] = 53;
            outputInitialized[MenuItemOptions.ShowDomain(31400)] = 53;
            outputInitialized[MenuItemOptions.ShowDomain(38321)] = 54;
            // ShowDomain(163) is the second key for code 54, another argument far below its
            // neighbours. It is handled the same way as every other key.
            outputInitialized[MenuItemOptions.ShowDomain(163)] = 54;
            outputInitialized[MenuItemOptions.ShowDomain(37739)] = 55;
            outputInitialized[MenuItemOptions.ShowDomain(31403)] = 55;
            outputInitialized[MenuItemOptions.ShowDomain(38334)] = 56;
            outputInitialized[MenuItemOptions.ShowDomain(31406)] = 56;
            outputInitialized[MenuItemOptions.ShowDomain(38339)] = 57;
            outputInitialized[MenuItemOptions.ShowDomain(31409)] = 57;
            outputInitialized[MenuItemOptions.ShowDomain(38346)] = 58;
            outputInitialized[MenuItemOptions.ShowDomain(31412)] = 58;
            // Code 59 gets a single assignment, and so do codes 61 and 63 just below. Each of
            // these three codes is reached from only one string.
            outputInitialized[MenuItemOptions.ShowDomain(31415)] = 59;
            outputInitialized[MenuItemOptions.ShowDomain(38355)] = 60;
            outputInitialized[MenuItemOptions.ShowDomain(31438)] = 60;
            outputInitialized[MenuItemOptions.ShowDomain(31457)] = 61;
            outputInitialized[MenuItemOptions.ShowDomain(38374)] = 62;
            outputInitialized[MenuItemOptions.ShowDomain(31482)] = 62;
            outputInitialized[MenuItemOptions.ShowDomain(31505)] = 63;
            outputInitialized[MenuItemOptions.ShowDomain(38401)] = 64;
            outputInitialized[MenuItemOptions.ShowDomain(32229)] = 64;
            outputInitialized[MenuItemOptions.ShowDomain(38420)] = 65;
            outputInitialized[MenuItemOptions.ShowDomain(31545)] = 65;
            outputInitialized[MenuItemOptions.ShowDomain(38431)] = 66;
            outputInitialized[MenuItemOptions.ShowDomain(31548)] = 66;
            outputInitialized[MenuItemOptions.ShowDomain(38440)] = 67;
            outputInitialized[MenuItemOptions.ShowDomain(31551)] = 67;
            outputInitialized[MenuItemOptions.ShowDomain(38447)] = 68;
            outputInitialized[MenuItemOptions.ShowDomain(31554)] = 68;
            outputInitialized[MenuItemOptions.ShowDomain(38458)] = 69;
            outputInitialized[MenuItemOptions.ShowDomain(31557)] = 69;
            outputInitialized[MenuItemOptions.ShowDomain(38473)] = 70;
            outputInitialized[MenuItemOptions.ShowDomain(31560)] = 70;
            outputInitialized[MenuItemOptions.ShowDomain(38480)] = 71;
            outputInitialized[MenuItemOptions.ShowDomain(31563)] = 71;
            outputInitialized[MenuItemOptions.ShowDomain(38491)] = 72;
            outputInitialized[MenuItemOptions.ShowDomain(31566)] = 72;
            outputInitialized[MenuItemOptions.ShowDomain(38498)] = 73;
            outputInitialized[MenuItemOptions.ShowDomain(31569)] = 73;
            outputInitialized[MenuItemOptions.ShowDomain(38507)] = 74;
            outputInitialized[MenuItemOptions.ShowDomain(31572)] = 74;
            outputInitialized[MenuItemOptions.ShowDomain(38516)] = 75;
            outputInitialized[MenuItemOptions.ShowDomain(31575)] = 75;
            outputInitialized[MenuItemOptions.ShowDomain(38527)] = 76;
            outputInitialized[MenuItemOptions.ShowDomain(31578)] = 76;
            outputInitialized[MenuItemOptions.ShowDomain(32631)] = 77;
            outputInitialized[MenuItemOptions.ShowDomain(31581)] = 77;
            outputInitialized[MenuItemOptions.ShowDomain(38540)] = 78;
            outputInitialized[MenuItemOptions.ShowDomain(31584)] = 78;
            outputInitialized[MenuItemOptions.ShowDomain(38545)] = 79;
            outputInitialized[MenuItemOptions.ShowDomain(31587)] = 79;
            outputInitialized[MenuItemOptions.ShowDomain(37717)] = 80;
            outputInitialized[MenuItemOptions.ShowDomain(31590)] = 80;
            outputInitialized[MenuItemOptions.ShowDomain(38560)] = 81;
            outputInitialized[MenuItemOptions.ShowDomain(31593)] = 81;
            outputInitialized[MenuItemOptions.ShowDomain(38571)] = 82;
            outputInitialized[MenuItemOptions.ShowDomain(31596)] = 82;
            outputInitialized[MenuItemOptions.ShowDomain(38578)] = 83;
            outputInitialized[MenuItemOptions.ShowDomain(31599)] = 83;
            outputInitialized[MenuItemOptions.ShowDomain(38589)] = 84;
            outputInitialized[MenuItemOptions.ShowDomain(31602)] = 84;
            outputInitialized[MenuItemOptions.ShowDomain(38596)] = 85;
            outputInitialized[MenuItemOptions.ShowDomain(31605)] = 85;
            outputInitialized[MenuItemOptions.ShowDomain(38611)] = 86;
            outputInitialized[MenuItemOptions.ShowDomain(31608)] = 86;
            outputInitialized[MenuItemOptions.ShowDomain(38624)] = 87;
            outputInitialized[MenuItemOptions.ShowDomain(31611)] = 87;
            outputInitialized[MenuItemOptions.ShowDomain(38635)] = 88;
            outputInitialized[MenuItemOptions.ShowDomain(31614)] = 88;
            outputInitialized[MenuItemOptions.ShowDomain(38640)] = 89;
            outputInitialized[MenuItemOptions.ShowDomain(31617)] = 89;
            outputInitialized[MenuItemOptions.ShowDomain(38647)] = 90;
            outputInitialized[MenuItemOptions.ShowDomain(31620)] = 90;
            // Codes 91, 92 and 93 each get a single assignment, so each has one key.
            outputInitialized[MenuItemOptions.ShowDomain(31623)] = 91;
            outputInitialized[MenuItemOptions.ShowDomain(31642)] = 92;
            outputInitialized[MenuItemOptions.ShowDomain(31649)] = 93;
            outputInitialized[MenuItemOptions.ShowDomain(38656)] = 94;
            outputInitialized[MenuItemOptions.ShowDomain(31670)] = 94;
            // The values jump from 94 straight to 129. No line in this method assigns any code
            // from 95 through 128, so a lookup in the finished table never returns a value in that
            // range.
            outputInitialized[MenuItemOptions.ShowDomain(38671)] = 129;
            outputInitialized[MenuItemOptions.ShowDomain(31691)] = 129;
            outputInitialized[MenuItemOptions.ShowDomain(38688)] = 130;
            outputInitialized[MenuItemOptions.ShowDomain(31712)] = 130;
            outputInitialized[MenuItemOptions.ShowDomain(37616)] = 131;
            outputInitialized[MenuItemOptions.ShowDomain(31721)] = 131;
            outputInitialized[MenuItemOptions.ShowDomain(31738)] = 132;
            outputInitialized[MenuItemOptions.ShowDomain(31790)] = 132;
            outputInitialized[MenuItemOptions.ShowDomain(37599)] = 133;
            outputInitialized[MenuItemOptions.ShowDomain(31755)] = 133;
            outputInitialized[MenuItemOptions.ShowDomain(31762)] = 134;
            outputInitialized[MenuItemOptions.ShowDomain(32741)] = 134;
            outputInitialized[MenuItemOptions.ShowDomain(38701)] = 135;
            outputInitialized[MenuItemOptions.ShowDomain(31775)] = 135;
            outputInitialized[MenuItemOptions.ShowDomain(38710)] = 136;
            outputInitialized[MenuItemOptions.ShowDomain(32326)] = 136;
            outputInitialized[MenuItemOptions.ShowDomain(38725)] = 137;
            outputInitialized[MenuItemOptions.ShowDomain(32917)] = 137;
            outputInitialized[MenuItemOptions.ShowDomain(38736)] = 138;
            outputInitialized[MenuItemOptions.ShowDomain(32434)] = 138;
            outputInitialized[MenuItemOptions.ShowDomain(38747)] = 139;
            outputInitialized[MenuItemOptions.ShowDomain(31855)] = 139;
            outputInitialized[MenuItemOptions.ShowDomain(38766)] = 140;
            outputInitialized[MenuItemOptions.ShowDomain(32610)] = 140;
            outputInitialized[MenuItemOptions.ShowDomain(38785)] = 141;
            outputInitialized[MenuItemOptions.ShowDomain(31129)] = 141;
            outputInitialized[MenuItemOptions.ShowDomain(38800)] = 142;
            outputInitialized[MenuItemOptions.ShowDomain(32834)] = 142;
            outputInitialized[MenuItemOptions.ShowDomain(38821)] = 143;
            outputInitialized[MenuItemOptions.ShowDomain(32283)] = 143;
            // Codes 144 and 145 each get a single assignment, unlike the paired codes around them.
            outputInitialized[MenuItemOptions.ShowDomain(32760)] = 144;
            outputInitialized[MenuItemOptions.ShowDomain(32677)] = 145;
            outputInitialized[MenuItemOptions.ShowDomain(38840)] = 146;
            outputInitialized[MenuItemOptions.ShowDomain(32811)] = 146;
            outputInitialized[MenuItemOptions.ShowDomain(37635)] = 147;
            outputInitialized[MenuItemOptions.ShowDomain(32890)] = 147;
            outputInitialized[MenuItemOptions.ShowDomain(32873)] = 148;
            outputInitialized[MenuItemOptions.ShowDomain(32240)] = 148;
            outputInitialized[MenuItemOptions.ShowDomain(38853)] = 149;
            outputInitialized[MenuItemOptions.ShowDomain(32631)] = 149;
            outputInitialized[MenuItemOptions.ShowDomain(37660)] = 150;
            outputInitialized[MenuItemOptions.ShowDomain(32022)] = 150;
            outputInitialized[MenuItemOptions.ShowDomain(32041)] = 151;
            outputInitialized[MenuItemOptions.ShowDomain(31993)] = 151;
            outputInitialized[MenuItemOptions.ShowDomain(32728)] = 152;
            outputInitialized[MenuItemOptions.ShowDomain(32352)] = 152;
            outputInitialized[MenuItemOptions.ShowDomain(37582)] = 153;
            outputInitialized[MenuItemOptions.ShowDomain(32587)] = 153;
            outputInitialized[MenuItemOptions.ShowDomain(38878)] = 154;
            outputInitialized[MenuItemOptions.ShowDomain(32488)] = 154;
            outputInitialized[MenuItemOptions.ShowDomain(37765)] = 155;
            outputInitialized[MenuItemOptions.ShowDomain(32135)] = 155;
            outputInitialized[MenuItemOptions.ShowDomain(32164)] = 156;
            outputInitialized[MenuItemOptions.ShowDomain(32707)] = 156;
            outputInitialized[MenuItemOptions.ShowDomain(38901)] = 157;
            outputInitialized[MenuItemOptions.ShowDomain(32662)] = 157;
            outputInitialized[MenuItemOptions.ShowDomain(38924)] = 158;
            outputInitialized[MenuItemOptions.ShowDomain(32784)] = 158;
            outputInitialized[MenuItemOptions.ShowDomain(38949)] = 159;
            outputInitialized[MenuItemOptions.ShowDomain(32204)] = 159;
            outputInitialized[MenuItemOptions.ShowDomain(38978)] = 160;
            outputInitialized[MenuItemOptions.ShowDomain(32991)] = 160;
            outputInitialized[MenuItemOptions.ShowDomain(38989)] = 161;
            outputInitialized[MenuItemOptions.ShowDomain(32936)] = 161;
            outputInitialized[MenuItemOptions.ShowDomain(39006)] = 162;
            outputInitialized[MenuItemOptions.ShowDomain(32949)] = 162;
            outputInitialized[MenuItemOptions.ShowDomain(39023)] = 163;
            outputInitialized[MenuItemOptions.ShowDomain(33015)] = 163;
            outputInitialized[MenuItemOptions.ShowDomain(39046)] = 164;
            outputInitialized[MenuItemOptions.ShowDomain(32972)] = 164;
            outputInitialized[MenuItemOptions.ShowDomain(39075)] = 165;
            outputInitialized[MenuItemOptions.ShowDomain(33004)] = 165;
            outputInitialized[MenuItemOptions.ShowDomain(39096)] = 166;
            outputInitialized[MenuItemOptions.ShowDomain(32429)] = 166;
            outputInitialized[MenuItemOptions.ShowDomain(39113)] = 167;
            outputInitialized[MenuItemOptions.ShowDomain(33028)] = 167;
            outputInitialized[MenuItemOptions.ShowDomain(39138)] = 168;
            outputInitialized[MenuItemOptions.ShowDomain(33100)] = 168;
            outputInitialized[MenuItemOptions.ShowDomain(39149)] = 169;
            outputInitialized[MenuItemOptions.ShowDomain(33045)] = 169;
            outputInitialized[MenuItemOptions.ShowDomain(39178)] = 170;
            outputInitialized[MenuItemOptions.ShowDomain(33058)] = 170;
            outputInitialized[MenuItemOptions.ShowDomain(39207)] = 171;
            outputInitialized[MenuItemOptions.ShowDomain(33081)] = 171;
            outputInitialized[MenuItemOptions.ShowDomain(39226)] = 172;
            outputInitialized[MenuItemOptions.ShowDomain(33168)] = 172;
            outputInitialized[MenuItemOptions.ShowDomain(39251)] = 173;
            outputInitialized[MenuItemOptions.ShowDomain(33113)] = 173;
            outputInitialized[MenuItemOptions.ShowDomain(39276)] = 174;
            outputInitialized[MenuItemOptions.ShowDomain(33126)] = 174;
            outputInitialized[MenuItemOptions.ShowDomain(39291)] = 175;
            outputInitialized[MenuItemOptions.ShowDomain(33149)] = 175;
            outputInitialized[MenuItemOptions.ShowDomain(39312)] = 176;
            outputInitialized[MenuItemOptions.ShowDomain(32655)] = 176;
            outputInitialized[MenuItemOptions.ShowDomain(39323)] = 177;
            outputInitialized[MenuItemOptions.ShowDomain(33181)] = 177;
            outputInitialized[MenuItemOptions.ShowDomain(39340)] = 178;
            outputInitialized[MenuItemOptions.ShowDomain(33249)] = 178;
            outputInitialized[MenuItemOptions.ShowDomain(39367)] = 179;
            outputInitialized[MenuItemOptions.ShowDomain(33194)] = 179;
            outputInitialized[MenuItemOptions.ShowDomain(39396)] = 180;
            outputInitialized[MenuItemOptions.ShowDomain(33207)] = 180;
            outputInitialized[MenuItemOptions.ShowDomain(37702)] = 181;
            outputInitialized[MenuItemOptions.ShowDomain(33262)] = 181;
            outputInitialized[MenuItemOptions.ShowDomain(37750)] = 182;
            outputInitialized[MenuItemOptions.ShowDomain(33230)] = 182;
            outputInitialized[MenuItemOptions.ShowDomain(39425)] = 183;
            outputInitialized[MenuItemOptions.ShowDomain(32873)] = 183;
            outputInitialized[MenuItemOptions.ShowDomain(32610)] = 184;
            outputInitialized[MenuItemOptions.ShowDomain(32470)] = 184;
            outputInitialized[MenuItemOptions.ShowDomain(39440)] = 185;
            outputInitialized[MenuItemOptions.ShowDomain(33343)] = 185;
            outputInitialized[MenuItemOptions.ShowDomain(39461)] = 186;
            outputInitialized[MenuItemOptions.ShowDomain(33288)] = 186;
            outputInitialized[MenuItemOptions.ShowDomain(39480)] = 187;
            outputInitialized[MenuItemOptions.ShowDomain(33301)] = 187;
            outputInitialized[MenuItemOptions.ShowDomain(39505)] = 188;
            outputInitialized[MenuItemOptions.ShowDomain(33324)] = 188;
            outputInitialized[MenuItemOptions.ShowDomain(39530)] = 189;
            outputInitialized[MenuItemOptions.ShowDomain(33356)] = 189;
            outputInitialized[MenuItemOptions.ShowDomain(39551)] = 190;
            outputInitialized[MenuItemOptions.ShowDomain(32696)] = 190;
            outputInitialized[MenuItemOptions.ShowDomain(39578)] = 191;
            outputInitialized[MenuItemOptions.ShowDomain(32566)] = 191;
            outputInitialized[MenuItemOptions.ShowDomain(37832)] = 192;
            outputInitialized[MenuItemOptions.ShowDomain(33456)] = 192;
            outputInitialized[MenuItemOptions.ShowDomain(39603)] = 193;
            outputInitialized[MenuItemOptions.ShowDomain(33401)] = 193;
            outputInitialized[MenuItemOptions.ShowDomain(39622)] = 194;
            outputInitialized[MenuItemOptions.ShowDomain(33414)] = 194;
            outputInitialized[MenuItemOptions.ShowDomain(39647)] = 195;
            outputInitialized[MenuItemOptions.ShowDomain(33480)] = 195;
            outputInitialized[MenuItemOptions.ShowDomain(39674)] = 196;
            outputInitialized[MenuItemOptions.ShowDomain(33437)] = 196;
            outputInitialized[MenuItemOptions.ShowDomain(37683)] = 197;
            outputInitialized[MenuItemOptions.ShowDomain(33469)] = 197;
            outputInitialized[MenuItemOptions.ShowDomain(39701)] = 198;
            outputInitialized[MenuItemOptions.ShowDomain(32513)] = 198;
            outputInitialized[MenuItemOptions.ShowDomain(39724)] = 199;
            outputInitialized[MenuItemOptions.ShowDomain(33493)] = 199;
            outputInitialized[MenuItemOptions.ShowDomain(39747)] = 200;
            outputInitialized[MenuItemOptions.ShowDomain(33565)] = 200;
            outputInitialized[MenuItemOptions.ShowDomain(39770)] = 201;
            outputInitialized[MenuItemOptions.ShowDomain(33510)] = 201;
            outputInitialized[MenuItemOptions.ShowDomain(39797)] = 202;
            outputInitialized[MenuItemOptions.ShowDomain(33523)] = 202;
            outputInitialized[MenuItemOptions.ShowDomain(39824)] = 203;
            outputInitialized[MenuItemOptions.ShowDomain(33546)] = 203;
            outputInitialized[MenuItemOptions.ShowDomain(39851)] = 204;
            outputInitialized[MenuItemOptions.ShowDomain(33633)] = 204;
            outputInitialized[MenuItemOptions.ShowDomain(39874)] = 205;
            outputInitialized[MenuItemOptions.ShowDomain(33578)] = 205;
            outputInitialized[MenuItemOptions.ShowDomain(39899)] = 206;
            outputInitialized[MenuItemOptions.ShowDomain(33591)] = 206;
            outputInitialized[MenuItemOptions.ShowDomain(39922)] = 207;
            outputInitialized[MenuItemOptions.ShowDomain(33614)] = 207;
            // Code 208 gets a single assignment, so only the string from ShowDomain(32866) reaches
            // it.
            outputInitialized[MenuItemOptions.ShowDomain(32866)] = 208;
            outputInitialized[MenuItemOptions.ShowDomain(39937)] = 209;
            outputInitialized[MenuItemOptions.ShowDomain(33646)] = 209;
            outputInitialized[MenuItemOptions.ShowDomain(37722)] = 210;
            outputInitialized[MenuItemOptions.ShowDomain(33714)] = 210;
            outputInitialized[MenuItemOptions.ShowDomain(39958)] = 211;
            outputInitialized[MenuItemOptions.ShowDomain(33659)] = 211;
            outputInitialized[MenuItemOptions.ShowDomain(39979)] = 212;
            outputInitialized[MenuItemOptions.ShowDomain(33672)] = 212;
            outputInitialized[MenuItemOptions.ShowDomain(40000)] = 213;
            outputInitialized[MenuItemOptions.ShowDomain(33727)] = 213;
            outputInitialized[MenuItemOptions.ShowDomain(40021)] = 214;
            outputInitialized[MenuItemOptions.ShowDomain(33695)] = 214;
            outputInitialized[MenuItemOptions.ShowDomain(40046)] = 215;
            outputInitialized[MenuItemOptions.ShowDomain(32728)] = 215;
            outputInitialized[MenuItemOptions.ShowDomain(40071)] = 216;
            outputInitialized[MenuItemOptions.ShowDomain(32548)] = 216;
            outputInitialized[MenuItemOptions.ShowDomain(40096)] = 217;
            outputInitialized[MenuItemOptions.ShowDomain(33808)] = 217;
            outputInitialized[MenuItemOptions.ShowDomain(40125)] = 218;
            outputInitialized[MenuItemOptions.ShowDomain(33753)] = 218;
            outputInitialized[MenuItemOptions.ShowDomain(40154)] = 219;
            outputInitialized[MenuItemOptions.ShowDomain(33766)] = 219;
            outputInitialized[MenuItemOptions.ShowDomain(40183)] = 220;
            outputInitialized[MenuItemOptions.ShowDomain(33789)] = 220;
            outputInitialized[MenuItemOptions.ShowDomain(40208)] = 221;
            outputInitialized[MenuItemOptions.ShowDomain(33821)] = 221;
            outputInitialized[MenuItemOptions.ShowDomain(40235)] = 222;
            // This is the last assignment, and 222 is the highest code in the table. Nothing runs
            // after it: no check, sort or cleanup. Whatever the assignments above leave, including
            // the five keys that were overwritten, is exactly what readers of outputInitialized
            // see.
            outputInitialized[MenuItemOptions.ShowDomain(32773)] = 222;
        }
	}
}
