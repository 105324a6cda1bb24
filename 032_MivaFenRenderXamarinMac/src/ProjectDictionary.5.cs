/*
 * Builds two static lookup tables that map strings to small integers, one table per private static
 * method. SortStream puts a new Dictionary<string, int> into lineToken, and RegisterDomain puts
 * one into dataID. Each then makes 223 stores whose keys come from BuilderSettings.HideMenu(int)
 * and whose values run from 0 to 222 in the order the statements are written. Both methods pass
 * the same arguments in the same order with the same values, so after both have run the two tables
 * hold equal content but are separate objects. Entries go in through the indexer, so a key that
 * comes back a second time replaces its earlier value instead of throwing.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ProjectDictionary : ActivityType
	{
		/// <summary>
		/// Rebuilds lineToken from scratch on every call. The old dictionary is taken out of the
		/// field rather than cleared, so any code that kept a reference to it still sees the
		/// previous entries. Each value is the position of its statement, 0 for the first and 222
		/// for the last, and a key ends up with the position of its last assignment.
		/// </summary>
		private static void SortStream ()
		{
			// The field is set before any entry is added, so until this method returns, anything
			// reading lineToken sees a dictionary that is still being filled. The default string
			// comparer is used, so keys match by exact, case-sensitive ordinal comparison of
			// whatever HideMenu returns.
			lineToken = new System.Collections.Generic.Dictionary<string, int>();
			// Every entry uses the indexer setter, not Add. A repeated key overwrites its earlier
			// value without an exception. A null key returned by HideMenu would raise
			// ArgumentNullException and leave the table partly filled.
			lineToken[BuilderSettings.HideMenu(30922)] = 0;
			lineToken[BuilderSettings.HideMenu(30933)] = 1;
			lineToken[BuilderSettings.HideMenu(30946)] = 2;
			lineToken[BuilderSettings.HideMenu(30963)] = 3;
			lineToken[BuilderSettings.HideMenu(30984)] = 4;
			lineToken[BuilderSettings.HideMenu(30997)] = 5;
			lineToken[BuilderSettings.HideMenu(31012)] = 6;
			lineToken[BuilderSettings.HideMenu(31807)] = 7;
			lineToken[BuilderSettings.HideMenu(31052)] = 8;
			lineToken[BuilderSettings.HideMenu(31071)] = 9;
			lineToken[BuilderSettings.HideMenu(31092)] = 10;
			lineToken[BuilderSettings.HideMenu(31109)] = 11;
			lineToken[BuilderSettings.HideMenu(31118)] = 12;
			// HideMenu(31129) is passed again further down for value 140. If HideMenu returns the
			// same string for the same argument, that later store wins, and a lookup of this key
			// gives 140, not 13.
			lineToken[BuilderSettings.HideMenu(31129)] = 13;
			lineToken[BuilderSettings.HideMenu(31142)] = 14;
			lineToken[BuilderSettings.HideMenu(31155)] = 15;
			lineToken[BuilderSettings.HideMenu(31166)] = 16;
			lineToken[BuilderSettings.HideMenu(31175)] = 17;
			lineToken[BuilderSettings.HideMenu(31182)] = 18;
			lineToken[BuilderSettings.HideMenu(31189)] = 19;
			lineToken[BuilderSettings.HideMenu(31200)] = 20;
			lineToken[BuilderSettings.HideMenu(31209)] = 21;
			lineToken[BuilderSettings.HideMenu(31218)] = 22;
			lineToken[BuilderSettings.HideMenu(31225)] = 23;
			lineToken[BuilderSettings.HideMenu(31236)] = 24;
			lineToken[BuilderSettings.HideMenu(31247)] = 25;
			lineToken[BuilderSettings.HideMenu(31256)] = 26;
			lineToken[BuilderSettings.HideMenu(31267)] = 27;
			lineToken[BuilderSettings.HideMenu(31286)] = 28;
			lineToken[BuilderSettings.HideMenu(31295)] = 29;
			lineToken[BuilderSettings.HideMenu(31306)] = 30;
			lineToken[BuilderSettings.HideMenu(31321)] = 31;
			lineToken[BuilderSettings.HideMenu(31338)] = 32;
			lineToken[BuilderSettings.HideMenu(31343)] = 33;
			lineToken[BuilderSettings.HideMenu(31346)] = 34;
			lineToken[BuilderSettings.HideMenu(31349)] = 35;
			lineToken[BuilderSettings.HideMenu(31352)] = 36;
			lineToken[BuilderSettings.HideMenu(31355)] = 37;
			lineToken[BuilderSettings.HideMenu(31358)] = 38;
			lineToken[BuilderSettings.HideMenu(31361)] = 39;
			// Values follow the order of the statements, not the size of the argument, and the
			// arguments are not sorted. For example, 166 gets 40 here and 163 gets 54 below.
			lineToken[BuilderSettings.HideMenu(166)] = 40;
			lineToken[BuilderSettings.HideMenu(31364)] = 41;
			lineToken[BuilderSettings.HideMenu(31367)] = 42;
			lineToken[BuilderSettings.HideMenu(31370)] = 43;
			lineToken[BuilderSettings.HideMenu(31373)] = 44;
			lineToken[BuilderSettings.HideMenu(31376)] = 45;
			lineToken[BuilderSettings.HideMenu(31379)] = 46;
			lineToken[BuilderSettings.HideMenu(31382)] = 47;
			lineToken[BuilderSettings.HideMenu(31385)] = 48;
			lineToken[BuilderSettings.HideMenu(31388)] = 49;
			lineToken[BuilderSettings.HideMenu(31391)] = 50;
			lineToken[BuilderSettings.HideMenu(31394)] = 51;
			lineToken[BuilderSettings.HideMenu(31397)] = 52;
			lineToken[BuilderSettings.HideMenu(31400)] = 53;
			lineToken[BuilderSettings.HideMenu(163)] = 54;
			lineToken[BuilderSettings.HideMenu(31403)] = 55;
			lineToken[BuilderSettings.HideMenu(31406)] = 56;
			lineToken[BuilderSettings.HideMenu(31409)] = 57;
			lineToken[BuilderSettings.HideMenu(31412)] = 58;
			lineToken[BuilderSettings.HideMenu(31415)] = 59;
			lineToken[BuilderSettings.HideMenu(31438)] = 60;
			lineToken[BuilderSettings.HideMenu(31457)] = 61;
			lineToken[BuilderSettings.HideMenu(31482)] = 62;
			lineToken[BuilderSettings.HideMenu(31505)] = 63;
			lineToken[BuilderSettings.HideMenu(32229)] = 64;
			lineToken[BuilderSettings.HideMenu(31545)] = 65;
			lineToken[BuilderSettings.HideMenu(31548)] = 66;
			lineToken[BuilderSettings.HideMenu(31551)] = 67;
			lineToken[BuilderSettings.HideMenu(31554)] = 68;
			lineToken[BuilderSettings.HideMenu(31557)] = 69;
			lineToken[BuilderSettings.HideMenu(31560)] = 70;
			lineToken[BuilderSettings.HideMenu(31563)] = 71;
			lineToken[BuilderSettings.HideMenu(31566)] = 72;
			lineToken[BuilderSettings.HideMenu(31569)] = 73;
			lineToken[BuilderSettings.HideMenu(31572)] = 74;
			lineToken[BuilderSettings.HideMenu(31575)] = 75;
			lineToken[BuilderSettings.HideMenu(31578)] = 76;
			lineToken[BuilderSettings.HideMenu(31581)] = 77;
			lineToken[BuilderSettings.HideMenu(31584)] = 78;
			lineToken[BuilderSettings.HideMenu(31587)] = 79;
			lineToken[BuilderSettings.HideMenu(31590)] = 80;
			lineToken[BuilderSettings.HideMenu(31593)] = 81;
			lineToken[BuilderSettings.HideMenu(31596)] = 82;
			lineToken[BuilderSettings.HideMenu(31599)] = 83;
			lineToken[BuilderSettings.HideMenu(31602)] = 84;
			lineToken[BuilderSettings.HideMenu(31605)] = 85;
			lineToken[BuilderSettings.HideMenu(31608)] = 86;
			lineToken[BuilderSettings.HideMenu(31611)] = 87;
			lineToken[BuilderSettings.HideMenu(31614)] = 88;
			lineToken[BuilderSettings.HideMenu(31617)] = 89;
			lineToken[BuilderSettings.HideMenu(31620)] = 90;
			lineToken[BuilderSettings.HideMenu(31623)] = 91;
			lineToken[BuilderSettings.HideMenu(31642)] = 92;
			lineToken[BuilderSettings.HideMenu(31649)] = 93;
			lineToken[BuilderSettings.HideMenu(31670)] = 94;
			// The argument 32041 first appears here with 95, and comes back for 97, 109, 111, 112,
			// 117 and 125. With equal strings for equal arguments, each store replaces the one
			// before it. The key therefore ends up mapped to 125, and 95, 97, 109, 111, 112 and
			// 117 cannot be reached through it.
			lineToken[BuilderSettings.HideMenu(32041)] = 95;
			// 38015 lies well above the other arguments, which otherwise stay between 30922 and
			// 33853 apart from 163 and 166. The value is still just this statement's position, 96.
			lineToken[BuilderSettings.HideMenu(38015)] = 96;
			lineToken[BuilderSettings.HideMenu(32041)] = 97;
			lineToken[BuilderSettings.HideMenu(32054)] = 98;
			lineToken[BuilderSettings.HideMenu(31762)] = 99;
			lineToken[BuilderSettings.HideMenu(32083)] = 100;
			lineToken[BuilderSettings.HideMenu(32164)] = 101;
			lineToken[BuilderSettings.HideMenu(31961)] = 102;
			lineToken[BuilderSettings.HideMenu(31974)] = 103;
			lineToken[BuilderSettings.HideMenu(32251)] = 104;
			lineToken[BuilderSettings.HideMenu(32181)] = 105;
			lineToken[BuilderSettings.HideMenu(33275)] = 106;
			lineToken[BuilderSettings.HideMenu(31882)] = 107;
			lineToken[BuilderSettings.HideMenu(32483)] = 108;
			lineToken[BuilderSettings.HideMenu(32041)] = 109;
			lineToken[BuilderSettings.HideMenu(33388)] = 110;
			lineToken[BuilderSettings.HideMenu(32041)] = 111;
			lineToken[BuilderSettings.HideMenu(32041)] = 112;
			lineToken[BuilderSettings.HideMenu(31526)] = 113;
			lineToken[BuilderSettings.HideMenu(31031)] = 114;
			lineToken[BuilderSettings.HideMenu(31830)] = 115;
			lineToken[BuilderSettings.HideMenu(32108)] = 116;
			lineToken[BuilderSettings.HideMenu(32041)] = 117;
			lineToken[BuilderSettings.HideMenu(31948)] = 118;
			lineToken[BuilderSettings.HideMenu(32416)] = 119;
			lineToken[BuilderSettings.HideMenu(32272)] = 120;
			lineToken[BuilderSettings.HideMenu(32636)] = 121;
			lineToken[BuilderSettings.HideMenu(33740)] = 122;
			lineToken[BuilderSettings.HideMenu(31909)] = 123;
			lineToken[BuilderSettings.HideMenu(32561)] = 124;
			// Last store for argument 32041. This value, 125, is what a lookup of that key returns
			// once the method has finished.
			lineToken[BuilderSettings.HideMenu(32041)] = 125;
			lineToken[BuilderSettings.HideMenu(33853)] = 126;
			lineToken[BuilderSettings.HideMenu(33369)] = 127;
			lineToken[BuilderSettings.HideMenu(31691)] = 128;
			lineToken[BuilderSettings.HideMenu(31712)] = 129;
			lineToken[BuilderSettings.HideMenu(31721)] = 130;
			lineToken[BuilderSettings.HideMenu(31790)] = 131;
			lineToken[BuilderSettings.HideMenu(31755)] = 132;
			lineToken[BuilderSettings.HideMenu(32741)] = 133;
			lineToken[BuilderSettings.HideMenu(31775)] = 134;
			lineToken[BuilderSettings.HideMenu(32326)] = 135;
			lineToken[BuilderSettings.HideMenu(32917)] = 136;
			lineToken[BuilderSettings.HideMenu(32434)] = 137;
			lineToken[BuilderSettings.HideMenu(31855)] = 138;
			lineToken[BuilderSettings.HideMenu(32610)] = 139;
			// Second store for argument 31129, which first received 13. The indexer replaces 13
			// with 140 here, so a table built by this method maps that key to 140.
			lineToken[BuilderSettings.HideMenu(31129)] = 140;
			lineToken[BuilderSettings.HideMenu(32834)] = 141;
			lineToken[BuilderSettings.HideMenu(32283)] = 142;
			lineToken[BuilderSettings.HideMenu(32760)] = 143;
			lineToken[BuilderSettings.HideMenu(32677)] = 144;
			lineToken[BuilderSettings.HideMenu(32811)] = 145;
			lineToken[BuilderSettings.HideMenu(32890)] = 146;
			lineToken[BuilderSettings.HideMenu(32240)] = 147;
			lineToken[BuilderSettings.HideMenu(32631)] = 148;
			lineToken[BuilderSettings.HideMenu(32022)] = 149;
			lineToken[BuilderSettings.HideMenu(31993)] = 150;
			lineToken[BuilderSettings.HideMenu(32352)] = 151;
			lineToken[BuilderSettings.HideMenu(32587)] = 152;
			lineToken[BuilderSettings.HideMenu(32488)] = 153;
			lineToken[BuilderSettings.HideMenu(32135)] = 154;
			lineToken[BuilderSettings.HideMenu(32707)] = 155;
			lineToken[BuilderSettings.HideMenu(32662)] = 156;
			lineToken[BuilderSettings.HideMenu(32784)] = 157;
			lineToken[BuilderSettings.HideMenu(32204)] = 158;
			lineToken[BuilderSettings.HideMenu(32991)] = 159;
			lineToken[BuilderSettings.HideMenu(32936)] = 160;
			lineToken[BuilderSettings.HideMenu(32949)] = 161;
			lineToken[BuilderSettings.HideMenu(33015)] = 162;
			lineToken[BuilderSettings.HideMenu(32972)] = 163;
			lineToken[BuilderSettings.HideMenu(33004)] = 164;
			lineToken[BuilderSettings.HideMenu(32429)] = 165;
			lineToken[BuilderSettings.HideMenu(33028)] = 166;
			lineToken[BuilderSettings.HideMenu(33100)] = 167;
			lineToken[BuilderSettings.HideMenu(33045)] = 168;
			lineToken[BuilderSettings.HideMenu(33058)] = 169;
			lineToken[BuilderSettings.HideMenu(33081)] = 170;
			lineToken[BuilderSettings.HideMenu(33168)] = 171;
			lineToken[BuilderSettings.HideMenu(33113)] = 172;
			lineToken[BuilderSettings.HideMenu(33126)] = 173;
			lineToken[BuilderSettings.HideMenu(33149)] = 174;
			lineToken[BuilderSettings.HideMenu(32655)] = 175;
			lineToken[BuilderSettings.HideMenu(33181)] = 176;
			lineToken[BuilderSettings.HideMenu(33249)] = 177;
			lineToken[BuilderSettings.HideMenu(33194)] = 178;
			lineToken[BuilderSettings.HideMenu(33207)] = 179;
			lineToken[BuilderSettings.HideMenu(33262)] = 180;
			lineToken[BuilderSettings.HideMenu(33230)] = 181;
			lineToken[BuilderSettings.HideMenu(32873)] = 182;
			lineToken[BuilderSettings.HideMenu(32470)] = 183;
			lineToken[BuilderSettings.HideMenu(33343)] = 184;
			lineToken[BuilderSettings.HideMenu(33288)] = 185;
			lineToken[BuilderSettings.HideMenu(33301)] = 186;
			lineToken[BuilderSettings.HideMenu(33324)] = 187;
			lineToken[BuilderSettings.HideMenu(33356)] = 188;
			lineToken[BuilderSettings.HideMenu(32696)] = 189;
			lineToken[BuilderSettings.HideMenu(32566)] = 190;
			lineToken[BuilderSettings.HideMenu(33456)] = 191;
			lineToken[BuilderSettings.HideMenu(33401)] = 192;
			lineToken[BuilderSettings.HideMenu(33414)] = 193;
			lineToken[BuilderSettings.HideMenu(33480)] = 194;
			lineToken[BuilderSettings.HideMenu(33437)] = 195;
			lineToken[BuilderSettings.HideMenu(33469)] = 196;
			lineToken[BuilderSettings.HideMenu(32513)] = 197;
			lineToken[BuilderSettings.HideMenu(33493)] = 198;
			lineToken[BuilderSettings.HideMenu(33565)] = 199;
			lineToken[BuilderSettings.HideMenu(33510)] = 200;
			lineToken[BuilderSettings.HideMenu(33523)] = 201;
			lineToken[BuilderSettings.HideMenu(33546)] = 202;
			lineToken[BuilderSettings.HideMenu(33633)] = 203;
			lineToken[BuilderSettings.HideMenu(33578)] = 204;
			lineToken[BuilderSettings.HideMenu(33591)] = 205;
			lineToken[BuilderSettings.HideMenu(33614)] = 206;
			lineToken[BuilderSettings.HideMenu(32866)] = 207;
			lineToken[BuilderSettings.HideMenu(33646)] = 208;
			lineToken[BuilderSettings.HideMenu(33714)] = 209;
			lineToken[BuilderSettings.HideMenu(33659)] = 210;
			lineToken[BuilderSettings.HideMenu(33672)] = 211;
			lineToken[BuilderSettings.HideMenu(33727)] = 212;
			lineToken[BuilderSettings.HideMenu(33695)] = 213;
			lineToken[BuilderSettings.HideMenu(32728)] = 214;
			lineToken[BuilderSettings.HideMenu(32548)] = 215;
			lineToken[BuilderSettings.HideMenu(33808)] = 216;
			lineToken[BuilderSettings.HideMenu(33753)] = 217;
			lineToken[BuilderSettings.HideMenu(33766)] = 218;
			lineToken[BuilderSettings.HideMenu(33789)] = 219;
			lineToken[BuilderSettings.HideMenu(33821)] = 220;
			lineToken[BuilderSettings.HideMenu(32773)] = 221;
			// Last of the 223 stores. Because of the overwrites above, the finished table holds at
			// most 216 keys: 223 stores less 7 repeated arguments (six extra uses of 32041 and one
			// of 31129). When HideMenu returns equal strings for equal arguments, the values 13,
			// 95, 97, 109, 111, 112 and 117 no longer appear in it.
			lineToken[BuilderSettings.HideMenu(33834)] = 222;
		}
		/// <summary>
		/// Runs the exact sequence of SortStream but writes into dataID. The two tables start out
		/// equal yet share no object, so a later change to one does not show in the other. Calling
		/// this again swaps in a new dictionary in the same way.
		/// </summary>
		private static void RegisterDomain ()
		{
			// As in SortStream, the field points at the new, empty dictionary before filling
			// begins. The previous dictionary, if any, is left untouched for whoever still holds a
			// reference to it.
			dataID = new System.Collections.Generic.Dictionary<string, int>();
			// Every argument and value below matches the statement in the same position in
			// SortStream. Changing one list without the other makes lineToken and dataID give
			// different numbers for the same string.
			dataID[BuilderSettings.HideMenu(30922)] = 0;
			dataID[BuilderSettings.HideMenu(30933)] = 1;
			dataID[BuilderSettings.HideMenu(30946)] = 2;
			dataID[BuilderSettings.HideMenu(30963)] = 3;
			dataID[BuilderSettings.HideMenu(30984)] = 4;
			dataID[BuilderSettings.HideMenu(30997)] = 5;
			dataID[BuilderSettings.HideMenu(31012)] = 6;
			dataID[BuilderSettings.HideMenu(31807)] = 7;
			dataID[BuilderSettings.HideMenu(31052)] = 8;
			dataID[BuilderSettings.HideMenu(31071)] = 9;
			dataID[BuilderSettings.HideMenu(31092)] = 10;
			dataID[BuilderSettings.HideMenu(31109)] = 11;
			dataID[BuilderSettings.HideMenu(31118)] = 12;
			// Same overwrite as in SortStream: argument 31129 is stored again for 140 further
			// down. With consistent HideMenu output, this key reads back as 140.
			dataID[BuilderSettings.HideMenu(31129)] = 13;
			dataID[BuilderSettings.HideMenu(31142)] = 14;
			dataID[BuilderSettings.HideMenu(31155)] = 15;
			dataID[BuilderSettings.HideMenu(31166)] = 16;
			dataID[BuilderSettings.HideMenu(31175)] = 17;
			dataID[BuilderSettings.HideMenu(31182)] = 18;
			dataID[BuilderSettings.HideMenu(31189)] = 19;
			dataID[BuilderSettings.HideMenu(31200)] = 20;
			dataID[BuilderSettings.HideMenu(31209)] = 21;
			dataID[BuilderSettings.HideMenu(31218)] = 22;
			dataID[BuilderSettings.HideMenu(31225)] = 23;
			dataID[BuilderSettings.HideMenu(31236)] = 24;
			dataID[BuilderSettings.HideMenu(31247)] = 25;
			dataID[BuilderSettings.HideMenu(31256)] = 26;
			dataID[BuilderSettings.HideMenu(31267)] = 27;
			dataID[BuilderSettings.HideMenu(31286)] = 28;
			dataID[BuilderSettings.HideMenu(31295)] = 29;
			dataID[BuilderSettings.HideMenu(31306)] = 30;
			dataID[BuilderSettings.HideMenu(31321)] = 31;
			dataID[BuilderSettings.HideMenu(31338)] = 32;
			dataID[BuilderSettings.HideMenu(31343)] = 33;
			dataID[BuilderSettings.HideMenu(31346)] = 34;
			dataID[BuilderSettings.HideMenu(31349)] = 35;
			dataID[BuilderSettings.HideMenu(31352)] = 36;
			dataID[BuilderSettings.HideMenu(31355)] = 37;
			dataID[BuilderSettings.HideMenu(31358)] = 38;
			dataID[BuilderSettings.HideMenu(31361)] = 39;
			dataID[BuilderSettings.HideMenu(166)] = 40;
			dataID[BuilderSettings.HideMenu(31364)] = 41;
			dataID[BuilderSettings.HideMenu(31367)] = 42;
			dataID[BuilderSettings.HideMenu(31370)] = 43;
			dataID[BuilderSettings.HideMenu(31373)] = 44;
			dataID[BuilderSettings.HideMenu(31376)] = 45;
			dataID[BuilderSettings.HideMenu(31379)] = 46;
			dataID[BuilderSettings.HideMenu(31382)] = 47;
			dataID[BuilderSettings.HideMenu(31385)] = 48;
			dataID[BuilderSettings.HideMenu(31388)] = 49;
			dataID[BuilderSettings.HideMenu(31391)] = 50;
			dataID[BuilderSettings.HideMenu(31394)] = 51;
			dataID[BuilderSettings.HideMenu(31397)] = 52;
			dataID[BuilderSettings.HideMenu(31400)] = 53;
			dataID[BuilderSettings.HideMenu(163)] = 54;
			dataID[BuilderSettings.HideMenu(31403)] = 55;
			dataID[BuilderSettings.HideMenu(31406)] = 56;
			dataID[BuilderSettings.HideMenu(31409)] = 57;
			dataID[BuilderSettings.HideMenu(31412)] = 58;
			dataID[BuilderSettings.HideMenu(31415)] = 59;
			dataID[BuilderSettings.HideMenu(31438)] = 60;
			dataID[BuilderSettings.HideMenu(31457)] = 61;
			dataID[BuilderSettings.HideMenu(31482)] = 62;
			dataID[BuilderSettings.HideMenu(31505)] = 63;
			dataID[BuilderSettings.HideMenu(32229)] = 64;
			dataID[BuilderSettings.HideMenu(31545)] = 65;
			dataID[BuilderSettings.HideMenu(31548)] = 66;
			dataID[BuilderSettings.HideMenu(31551)] = 67;
			dataID[BuilderSettings.HideMenu(31554)] = 68;
			dataID[BuilderSettings.HideMenu(31557)] = 69;
			dataID[BuilderSettings.HideMenu(31560)] = 70;
			dataID[BuilderSettings.HideMenu(31563)] = 71;
			dataID[BuilderSettings.HideMenu(31566)] = 72;
			dataID[BuilderSettings.HideMenu(31569)] = 73;
			dataID[BuilderSettings.HideMenu(31572)] = 74;
			dataID[BuilderSettings.HideMenu(31575)] = 75;
			dataID[BuilderSettings.HideMenu(31578)] = 76;
			dataID[BuilderSettings.HideMenu(31581)] = 77;
			dataID[BuilderSettings.HideMenu(31584)] = 78;
			dataID[BuilderSettings.HideMenu(31587)] = 79;
			dataID[BuilderSettings.HideMenu(31590)] = 80;
			dataID[BuilderSettings.HideMenu(31593)] = 81;
			dataID[BuilderSettings.HideMenu(31596)] = 82;
			dataID[BuilderSettings.HideMenu(31599)] = 83;
			dataID[BuilderSettings.HideMenu(31602)] = 84;
			dataID[BuilderSettings.HideMenu(31605)] = 85;
			dataID[BuilderSettings.HideMenu(31608)] = 86;
			dataID[BuilderSettings.HideMenu(31611)] = 87;
			dataID[BuilderSettings.HideMenu(31614)] = 88;
			dataID[BuilderSettings.HideMenu(31617)] = 89;
			dataID[BuilderSettings.HideMenu(31620)] = 90;
			dataID[BuilderSettings.HideMenu(31623)] = 91;
			dataID[BuilderSettings.HideMenu(31642)] = 92;
			dataID[BuilderSettings.HideMenu(31649)] = 93;
			dataID[BuilderSettings.HideMenu(31670)] = 94;
			// First of seven stores for argument 32041, with values 95, 97, 109, 111, 112, 117 and
			// 125. Only the last one, 125, survives in dataID.
			dataID[BuilderSettings.HideMenu(32041)] = 95;
			dataID[BuilderSettings.HideMenu(38015)] = 96;
			dataID[BuilderSettings.HideMenu(32041)] = 97;
			dataID[BuilderSettings.HideMenu(32054)] = 98;
			dataID[BuilderSettings.HideMenu(31762)] = 99;
			dataID[BuilderSettings.HideMenu(32083)] = 100;
			dataID[BuilderSettings.HideMenu(32164)] = 101;
			dataID[BuilderSettings.HideMenu(31961)] = 102;
			dataID[BuilderSettings.HideMenu(31974)] = 103;
			dataID[BuilderSettings.HideMenu(32251)] = 104;
			dataID[BuilderSettings.HideMenu(32181)] = 105;
			dataID[BuilderSettings.HideMenu(33275)] = 106;
			dataID[BuilderSettings.HideMenu(31882)] = 107;
			dataID[BuilderSettings.HideMenu(32483)] = 108;
			dataID[BuilderSettings.HideMenu(32041)] = 109;
			dataID[BuilderSettings.HideMenu(33388)] = 110;
			dataID[BuilderSettings.HideMenu(32041)] = 111;
			dataID[BuilderSettings.HideMenu(32041)] = 112;
			dataID[BuilderSettings.HideMenu(31526)] = 113;
			dataID[BuilderSettings.HideMenu(31031)] = 114;
			dataID[BuilderSettings.HideMenu(31830)] = 115;
			dataID[BuilderSettings.HideMenu(32108)] = 116;
			dataID[BuilderSettings.HideMenu(32041)] = 117;
			dataID[BuilderSettings.HideMenu(31948)] = 118;
			dataID[BuilderSettings.HideMenu(32416)] = 119;
			dataID[BuilderSettings.HideMenu(32272)] = 120;
			dataID[BuilderSettings.HideMenu(32636)] = 121;
			dataID[BuilderSettings.HideMenu(33740)] = 122;
			dataID[BuilderSettings.HideMenu(31909)] = 123;
			dataID[BuilderSettings.HideMenu(32561)] = 124;
			// Final store for argument 32041, which fixes its value in dataID at 125.
			dataID[BuilderSettings.HideMenu(32041)] = 125;
			dataID[BuilderSettings.HideMenu(33853)] = 126;
			dataID[BuilderSettings.HideMenu(33369)] = 127;
			dataID[BuilderSettings.HideMenu(31691)] = 128;
			dataID[BuilderSettings.HideMenu(31712)] = 129;
			dataID[BuilderSettings.HideMenu(31721)] = 130;
			dataID[BuilderSettings.HideMenu(31790)] = 131;
			dataID[BuilderSettings.HideMenu(31755)] = 132;
			dataID[BuilderSettings.HideMenu(32741)] = 133;
			dataID[BuilderSettings.HideMenu(31775)] = 134;
			dataID[BuilderSettings.HideMenu(32326)] = 135;
			dataID[BuilderSettings.HideMenu(32917)] = 136;
			dataID[BuilderSettings.HideMenu(32434)] = 137;
			dataID[BuilderSettings.HideMenu(31855)] = 138;
			dataID[BuilderSettings.HideMenu(32610)] = 139;
			// Replaces the earlier value 13 for argument 31129 with 140.
			dataID[BuilderSettings.HideMenu(31129)] = 140;
			dataID[BuilderSettings.HideMenu(32834)] = 141;
			dataID[BuilderSettings.HideMenu(32283)] = 142;
			dataID[BuilderSettings.HideMenu(32760)] = 143;
			dataID[BuilderSettings.HideMenu(32677)] = 144;
			dataID[BuilderSettings.HideMenu(32811)] = 145;
			dataID[BuilderSettings.HideMenu(32890)] = 146;
			dataID[BuilderSettings.HideMenu(32240)] = 147;
			dataID[BuilderSettings.HideMenu(32631)] = 148;
			dataID[BuilderSettings.HideMenu(32022)] = 149;
			dataID[BuilderSettings.HideMenu(31993)] = 150;
			dataID[BuilderSettings.HideMenu(32352)] = 151;
			dataID[BuilderSettings.HideMenu(32587)] = 152;
			dataID[BuilderSettings.HideMenu(32488)] = 153;
			dataID[BuilderSettings.HideMenu(32135)] = 154;
			dataID[BuilderSettings.HideMenu(32707)] = 155;
			dataID[BuilderSettings.HideMenu(32662)] = 156;
			dataID[BuilderSettings.HideMenu(32784)] = 157;
			dataID[BuilderSettings.HideMenu(32204)] = 158;
			dataID[BuilderSettings.HideMenu(32991)] = 159;
			dataID[BuilderSettings.HideMenu(32936)] = 160;
			dataID[BuilderSettings.HideMenu(32949)] = 161;
			dataID[BuilderSettings.HideMenu(33015)] = 162;
			dataID[BuilderSettings.HideMenu(32972)] = 163;
			dataID[BuilderSettings.HideMenu(33004)] = 164;
			dataID[BuilderSettings.HideMenu(32429)] = 165;
			dataID[BuilderSettings.HideMenu(33028)] = 166;
			dataID[BuilderSettings.HideMenu(33100)] = 167;
			dataID[BuilderSettings.HideMenu(33045)] = 168;
			dataID[BuilderSettings.HideMenu(33058)] = 169;
			dataID[BuilderSettings.HideMenu(33081)] = 170;
			dataID[BuilderSettings.HideMenu(33168)] = 171;
			dataID[BuilderSettings.HideMenu(33113)] = 172;
			dataID[BuilderSettings.HideMenu(33126)] = 173;
			dataID[BuilderSettings.HideMenu(33149)] = 174;
			dataID[BuilderSettings.HideMenu(32655)] = 175;
			dataID[BuilderSettings.HideMenu(33181)] = 176;
			dataID[BuilderSettings.HideMenu(33249)] = 177;
			dataID[BuilderSettings.HideMenu(33194)] = 178;
			dataID[BuilderSettings.HideMenu(33207)] = 179;
			dataID[BuilderSettings.HideMenu(33262)] = 180;
			dataID[BuilderSettings.HideMenu(33230)] = 181;
			dataID[BuilderSettings.HideMenu(32873)] = 182;
			dataID[BuilderSettings.HideMenu(32470)] = 183;
			dataID[BuilderSettings.HideMenu(33343)] = 184;
			dataID[BuilderSettings.HideMenu(33288)] = 185;
			dataID[BuilderSettings.HideMenu(33301)] = 186;
			dataID[BuilderSettings.HideMenu(33324)] = 187;
			dataID[BuilderSettings.HideMenu(33356)] = 188;
			dataID[BuilderSettings.HideMenu(32696)] = 189;
			dataID[BuilderSettings.HideMenu(32566)] = 190;
			dataID[BuilderSettings.HideMenu(33456)] = 191;
			dataID[BuilderSettings.HideMenu(33401)] = 192;
			dataID[BuilderSettings.HideMenu(33414)] = 193;
			dataID[BuilderSettings.HideMenu(33480)] = 194;
			dataID[BuilderSettings.HideMenu(33437)] = 195;
			dataID[BuilderSettings.HideMenu(33469)] = 196;
			dataID[BuilderSettings.HideMenu(32513)] = 197;
			dataID[BuilderSettings.HideMenu(33493)] = 198;
			dataID[BuilderSettings.HideMenu(33565)] = 199;
			dataID[BuilderSettings.HideMenu(33510)] = 200;
			dataID[BuilderSettings.HideMenu(33523)] = 201;
			dataID[BuilderSettings.HideMenu(33546)] = 202;
			dataID[BuilderSettings.HideMenu(33633)] = 203;
			dataID[BuilderSettings.HideMenu(33578)] = 204;
			dataID[BuilderSettings.HideMenu(33591)] = 205;
			dataID[BuilderSettings.HideMenu(33614)] = 206;
			dataID[BuilderSettings.HideMenu(32866)] = 207;
			dataID[BuilderSettings.HideMenu(33646)] = 208;
			dataID[BuilderSettings.HideMenu(33714)] = 209;
			dataID[BuilderSettings.HideMenu(33659)] = 210;
			dataID[BuilderSettings.HideMenu(33672)] = 211;
			dataID[BuilderSettings.HideMenu(33727)] = 212;
			dataID[BuilderSettings.HideMenu(33695)] = 213;
			dataID[BuilderSettings.HideMenu(32728)] = 214;
			dataID[BuilderSettings.HideMenu(32548)] = 215;
			dataID[BuilderSettings.HideMenu(33808)] = 216;
			dataID[BuilderSettings.HideMenu(33753)] = 217;
			dataID[BuilderSettings.HideMenu(33766)] = 218;
			dataID[BuilderSettings.HideMenu(33789)] = 219;
			dataID[BuilderSettings.HideMenu(33821)] = 220;
			dataID[BuilderSettings.HideMenu(32773)] = 221;
			// Last of the 223 stores; after this, dataID is complete. Looking up a string that
			// none of the HideMenu calls above produced throws KeyNotFoundException through the
			// indexer, or returns false through TryGetValue.
			dataID[BuilderSettings.HideMenu(33834)] = 222;
		}
	}
}
