/*
 * Builds a static table that turns strings fetched from AssistantSerializer.CopyClient into
 * integer codes from 0 to 222. The only method replaces the shared rootHandler field with a new
 * Dictionary and then fills it one assignment at a time. Each key comes from a CopyClient call
 * with a numeric argument, and each value is a literal code. Entries go in through the indexer, so
 * a key that comes back more than once keeps only its last code, and the finished map holds fewer
 * entries than there are assignments. The field starts out null, so UnregisterActivity has to run
 * before any lookup.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Every member shown here is static, so the table belongs to the type rather than to any
	/// instance of this OptionsScope subclass.
	/// </summary>
	internal class TeltanexEditor : OptionsScope
	{
		/// <summary>
		/// Maps a key string to its code. It stays null until UnregisterActivity runs. There is no
		/// locking, so a later call swaps in a new object, and code that still holds the old
		/// reference keeps reading the old map.
		/// </summary>
		private static Dictionary<string, int> rootHandler;

		/// <summary>
		/// Gets its result by allocating a new map and making 223 assignments whose codes rise from
		/// 0 to 222 in line order. Each call throws away the previous contents, so the table
		/// depends only on what CopyClient returns during that call. If CopyClient throws, or
		/// returns null, the method stops partway through. Dictionary rejects a null key with
		/// ArgumentNullException. Because the field is set before filling starts, it is then left
		/// holding a partly filled map.
		/// </summary>
		private static void UnregisterActivity()
		{
			// The default string comparer is ordinal and case-sensitive, so a lookup only matches
			// a key that is exactly equal, character for character. Creating a new object here,
			// rather than clearing the old one, leaves any earlier reference to the previous map
			// untouched.
			rootHandler = new Dictionary<string, int>();

			// The string from CopyClient(30922) maps to code 0. Codes are written as literals, so
			// inserting or removing a line does not renumber the lines after it. Each code stays
			// tied to its own key.
			rootHandler[AssistantSerializer.CopyClient(30922)]	=	0;
			rootHandler[AssistantSerializer.CopyClient(30933)]	=	1;
			rootHandler[AssistantSerializer.CopyClient(30946)]	=	2;
			rootHandler[AssistantSerializer.CopyClient(30963)]	=	3;
			rootHandler[AssistantSerializer.CopyClient(30984)]	=	4;
			rootHandler[AssistantSerializer.CopyClient(30997)]	=	5;
			rootHandler[AssistantSerializer.CopyClient(31012)]	=	6;
			// The argument 31807 breaks the mostly rising run of arguments. That has no effect,
			// because only the key string and the literal code matter, not the order of arguments.
			rootHandler[AssistantSerializer.CopyClient(31807)]	=	7;
			rootHandler[AssistantSerializer.CopyClient(31052)]	=	8;
			rootHandler[AssistantSerializer.CopyClient(31071)]	=	9;
			rootHandler[AssistantSerializer.CopyClient(31092)]	=	10;
			rootHandler[AssistantSerializer.CopyClient(31109)]	=	11;
			rootHandler[AssistantSerializer.CopyClient(31118)]	=	12;
			// The key from CopyClient(31129) gets 13 here. The same argument is used again further
			// down with 140. Given the same string back, that later write replaces this one, so a
			// lookup yields 140 and no key is left with 13.
			rootHandler[AssistantSerializer.CopyClient(31129)]	=	13;
			rootHandler[AssistantSerializer.CopyClient(31142)]	=	14;
			rootHandler[AssistantSerializer.CopyClient(31155)]	=	15;
			rootHandler[AssistantSerializer.CopyClient(31166)]	=	16;
			rootHandler[AssistantSerializer.CopyClient(31175)]	=	17;
			rootHandler[AssistantSerializer.CopyClient(31182)]	=	18;
			rootHandler[AssistantSerializer.CopyClient(31189)]	=	19;
			rootHandler[AssistantSerializer.CopyClient(31200)]	=	20;
			rootHandler[AssistantSerializer.CopyClient(31209)]	=	21;
			rootHandler[AssistantSerializer.CopyClient(31218)]	=	22;
			rootHandler[AssistantSerializer.CopyClient(31225)]	=	23;
			rootHandler[AssistantSerializer.CopyClient(31236)]	=	24;
			rootHandler[AssistantSerializer.CopyClient(31247)]	=	25;
			rootHandler[AssistantSerializer.CopyClient(31256)]	=	26;
			rootHandler[AssistantSerializer.CopyClient(31267)]	=	27;
			rootHandler[AssistantSerializer.CopyClient(31286)]	=	28;
			rootHandler[AssistantSerializer.CopyClient(31295)]	=	29;
			rootHandler[AssistantSerializer.CopyClient(31306)]	=	30;
			rootHandler[AssistantSerializer.CopyClient(31321)]	=	31;
			rootHandler[AssistantSerializer.CopyClient(31338)]	=	32;
			rootHandler[AssistantSerializer.CopyClient(31343)]	=	33;
			rootHandler[AssistantSerializer.CopyClient(31346)]	=	34;
			rootHandler[AssistantSerializer.CopyClient(31349)]	=	35;
			rootHandler[AssistantSerializer.CopyClient(31352)]	=	36;
			rootHandler[AssistantSerializer.CopyClient(31355)]	=	37;
			rootHandler[AssistantSerializer.CopyClient(31358)]	=	38;
			rootHandler[AssistantSerializer.CopyClient(31361)]	=	39;
			// The arguments 166 here and 163 for code 54 lie far below the rest. They are passed
			// the same way, so the table only needs CopyClient to accept them.
			rootHandler[AssistantSerializer.CopyClient(166)]	=	40;
			rootHandler[AssistantSerializer.CopyClient(31364)]	=	41;
			rootHandler[AssistantSerializer.CopyClient(31367)]	=	42;
			rootHandler[AssistantSerializer.CopyClient(31370)]	=	43;
			rootHandler[AssistantSerializer.CopyClient(31373)]	=	44;
			rootHandler[AssistantSerializer.CopyClient(31376)]	=	45;
			rootHandler[AssistantSerializer.CopyClient(31379)]	=	46;
			rootHandler[AssistantSerializer.CopyClient(31382)]	=	47;
			rootHandler[AssistantSerializer.CopyClient(31385)]	=	48;
			rootHandler[AssistantSerializer.CopyClient(31388)]	=	49;
			rootHandler[AssistantSerializer.CopyClient(31391)]	=	50;
			rootHandler[AssistantSerializer.CopyClient(31394)]	=	51;
			rootHandler[AssistantSerializer.CopyClient(31397)]	=	52;
			rootHandler[AssistantSerializer.CopyClient(31400)]	=	53;
			// Code 54 comes from one of the two small arguments. Apart from the argument, it
			// behaves like every other entry.
			rootHandler[AssistantSerializer.CopyClient(163)]	=	54;
			rootHandler[AssistantSerializer.CopyClient(31403)]	=	55;
			rootHandler[AssistantSerializer.CopyClient(31406)]	=	56;
			rootHandler[AssistantSerializer.CopyClient(31409)]	=	57;
			rootHandler[AssistantSerializer.CopyClient(31412)]	=	58;
			rootHandler[AssistantSerializer.CopyClient(31415)]	=	59;
			rootHandler[AssistantSerializer.CopyClient(31438)]	=	60;
			rootHandler[AssistantSerializer.CopyClient(31457)]	=	61;
			rootHandler[AssistantSerializer.CopyClient(31482)]	=	62;
			rootHandler[AssistantSerializer.CopyClient(31505)]	=	63;
			rootHandler[AssistantSerializer.CopyClient(32229)]	=	64;
			rootHandler[AssistantSerializer.CopyClient(31545)]	=	65;
			rootHandler[AssistantSerializer.CopyClient(31548)]	=	66;
			rootHandler[AssistantSerializer.CopyClient(31551)]	=	67;
			rootHandler[AssistantSerializer.CopyClient(31554)]	=	68;
			rootHandler[AssistantSerializer.CopyClient(31557)]	=	69;
			rootHandler[AssistantSerializer.CopyClient(31560)]	=	70;
			rootHandler[AssistantSerializer.CopyClient(31563)]	=	71;
			rootHandler[AssistantSerializer.CopyClient(31566)]	=	72;
			rootHandler[AssistantSerializer.CopyClient(31569)]	=	73;
			rootHandler[AssistantSerializer.CopyClient(31572)]	=	74;
			rootHandler[AssistantSerializer.CopyClient(31575)]	=	75;
			rootHandler[AssistantSerializer.CopyClient(31578)]	=	76;
			rootHandler[AssistantSerializer.CopyClient(31581)]	=	77;
			rootHandler[AssistantSerializer.CopyClient(31584)]	=	78;
			rootHandler[AssistantSerializer.CopyClient(31587)]	=	79;
			rootHandler[AssistantSerializer.CopyClient(31590)]	=	80;
			rootHandler[AssistantSerializer.CopyClient(31593)]	=	81;
			rootHandler[AssistantSerializer.CopyClient(31596)]	=	82;
			rootHandler[AssistantSerializer.CopyClient(31599)]	=	83;
			rootHandler[AssistantSerializer.CopyClient(31602)]	=	84;
			rootHandler[AssistantSerializer.CopyClient(31605)]	=	85;
			rootHandler[AssistantSerializer.CopyClient(31608)]	=	86;
			rootHandler[AssistantSerializer.CopyClient(31611)]	=	87;
			rootHandler[AssistantSerializer.CopyClient(31614)]	=	88;
			rootHandler[AssistantSerializer.CopyClient(31617)]	=	89;
			rootHandler[AssistantSerializer.CopyClient(31620)]	=	90;
			rootHandler[AssistantSerializer.CopyClient(31623)]	=	91;
			rootHandler[AssistantSerializer.CopyClient(31642)]	=	92;
			rootHandler[AssistantSerializer.CopyClient(31649)]	=	93;
			rootHandler[AssistantSerializer.CopyClient(31670)]	=	94;
			// CopyClient(32041) is written with 95 here and again with 97, 109, 111, 112, 117 and
			// 125. Each indexer write replaces the previous value. If CopyClient returns the same
			// string for the same argument, this key ends at 125, and no key maps to 95, 97, 109,
			// 111, 112 or 117.
			rootHandler[AssistantSerializer.CopyClient(32041)]	=	95;
			// CopyClient(38015) gets 96. It is the largest argument in the list and is passed like
			// any other.
			rootHandler[AssistantSerializer.CopyClient(38015)]	=	96;
			// This is the second write for the 32041 key, which replaces 95 with 97. Later writes
			// replace it again.
			rootHandler[AssistantSerializer.CopyClient(32041)]	=	97;
			rootHandler[AssistantSerializer.CopyClient(32054)]	=	98;
			rootHandler[AssistantSerializer.CopyClient(31762)]	=	99;
			rootHandler[AssistantSerializer.CopyClient(32083)]	=	100;
			rootHandler[AssistantSerializer.CopyClient(32164)]	=	101;
			rootHandler[AssistantSerializer.CopyClient(31961)]	=	102;
			rootHandler[AssistantSerializer.CopyClient(31974)]	=	103;
			rootHandler[AssistantSerializer.CopyClient(32251)]	=	104;
			// CopyClient(32181) maps to 105. A key like this one, used only once, keeps its code
			// unless another argument yields an equal string.
			rootHandler[AssistantSerializer.CopyClient(32181)]	=	105;
			rootHandler[AssistantSerializer.CopyClient(33275)]	=	106;
			rootHandler[AssistantSerializer.CopyClient(31882)]	=	107;
			rootHandler[AssistantSerializer.CopyClient(32483)]	=	108;
			// This is another write for the 32041 key, giving 109, which the next writes replace
			// in turn.
			rootHandler[AssistantSerializer.CopyClient(32041)]	=	109;
			rootHandler[AssistantSerializer.CopyClient(33388)]	=	110;
			rootHandler[AssistantSerializer.CopyClient(32041)]	=	111;
			rootHandler[AssistantSerializer.CopyClient(32041)]	=	112;
			rootHandler[AssistantSerializer.CopyClient(31526)]	=	113;
			rootHandler[AssistantSerializer.CopyClient(31031)]	=	114;
			rootHandler[AssistantSerializer.CopyClient(31830)]	=	115;
			rootHandler[AssistantSerializer.CopyClient(32108)]	=	116;
			rootHandler[AssistantSerializer.CopyClient(32041)]	=	117;
			rootHandler[AssistantSerializer.CopyClient(31948)]	=	118;
			rootHandler[AssistantSerializer.CopyClient(32416)]	=	119;
			rootHandler[AssistantSerializer.CopyClient(32272)]	=	120;
			rootHandler[AssistantSerializer.CopyClient(32636)]	=	121;
			rootHandler[AssistantSerializer.CopyClient(33740)]	=	122;
			rootHandler[AssistantSerializer.CopyClient(31909)]	=	123;
			rootHandler[AssistantSerializer.CopyClient(32561)]	=	124;
			// This is the last write for the 32041 key, so 125 is the code that survives for it
			// once the method returns.
			rootHandler[AssistantSerializer.CopyClient(32041)]	=	125;
			rootHandler[AssistantSerializer.CopyClient(33853)]	=	126;
			rootHandler[AssistantSerializer.CopyClient(33369)]	=	127;
			rootHandler[AssistantSerializer.CopyClient(31691)]	=	128;
			rootHandler[AssistantSerializer.CopyClient(31712)]	=	129;
			rootHandler[AssistantSerializer.CopyClient(31721)]	=	130;
			rootHandler[AssistantSerializer.CopyClient(31790)]	=	131;
			rootHandler[AssistantSerializer.CopyClient(31755)]	=	132;
			rootHandler[AssistantSerializer.CopyClient(32741)]	=	133;
			rootHandler[AssistantSerializer.CopyClient(31775)]	=	134;
			rootHandler[AssistantSerializer.CopyClient(32326)]	=	135;
			rootHandler[AssistantSerializer.CopyClient(32917)]	=	136;
			rootHandler[AssistantSerializer.CopyClient(32434)]	=	137;
			rootHandler[AssistantSerializer.CopyClient(31855)]	=	138;
			rootHandler[AssistantSerializer.CopyClient(32610)]	=	139;
			// This is the second write for the 31129 key, and it replaces the earlier 13 with 140.
			// Moving this line above the earlier one would leave 13 instead, because the last
			// write wins.
			rootHandler[AssistantSerializer.CopyClient(31129)]	=	140;
			rootHandler[AssistantSerializer.CopyClient(32834)]	=	141;
			rootHandler[AssistantSerializer.CopyClient(32283)]	=	142;
			rootHandler[AssistantSerializer.CopyClient(32760)]	=	143;
			rootHandler[AssistantSerializer.CopyClient(32677)]	=	144;
			rootHandler[AssistantSerializer.CopyClient(32811)]	=	145;
			rootHandler[AssistantSerializer.CopyClient(32890)]	=	146;
			rootHandler[AssistantSerializer.CopyClient(32240)]	=	147;
			rootHandler[AssistantSerializer.CopyClient(32631)]	=	148;
			rootHandler[AssistantSerializer.CopyClient(32022)]	=	149;
			rootHandler[AssistantSerializer.CopyClient(31993)]	=	150;
			rootHandler[AssistantSerializer.CopyClient(32352)]	=	151;
			rootHandler[AssistantSerializer.CopyClient(32587)]	=	152;
			rootHandler[AssistantSerializer.CopyClient(32488)]	=	153;
			rootHandler[AssistantSerializer.CopyClient(32135)]	=	154;
			rootHandler[AssistantSerializer.CopyClient(32707)]	=	155;
			rootHandler[AssistantSerializer.CopyClient(32662)]	=	156;
			rootHandler[AssistantSerializer.CopyClient(32784)]	=	157;
			rootHandler[AssistantSerializer.CopyClient(32204)]	=	158;
			rootHandler[AssistantSerializer.CopyClient(32991)]	=	159;
			rootHandler[AssistantSerializer.CopyClient(32936)]	=	160;
			rootHandler[AssistantSerializer.CopyClient(32949)]	=	161;
			rootHandler[AssistantSerializer.CopyClient(33015)]	=	162;
			rootHandler[AssistantSerializer.CopyClient(32972)]	=	163;
			rootHandler[AssistantSerializer.CopyClient(33004)]	=	164;
			rootHandler[AssistantSerializer.CopyClient(32429)]	=	165;
			rootHandler[AssistantSerializer.CopyClient(33028)]	=	166;
			rootHandler[AssistantSerializer.CopyClient(33100)]	=	167;
			rootHandler[AssistantSerializer.CopyClient(33045)]	=	168;
			rootHandler[AssistantSerializer.CopyClient(33058)]	=	169;
			rootHandler[AssistantSerializer.CopyClient(33081)]	=	170;
			rootHandler[AssistantSerializer.CopyClient(33168)]	=	171;
			rootHandler[AssistantSerializer.CopyClient(33113)]	=	172;
			rootHandler[AssistantSerializer.CopyClient(33126)]	=	173;
			rootHandler[AssistantSerializer.CopyClient(33149)]	=	174;
			rootHandler[AssistantSerializer.CopyClient(32655)]	=	175;
			rootHandler[AssistantSerializer.CopyClient(33181)]	=	176;
			rootHandler[AssistantSerializer.CopyClient(33249)]	=	177;
			rootHandler[AssistantSerializer.CopyClient(33194)]	=	178;
			rootHandler[AssistantSerializer.CopyClient(33207)]	=	179;
			// Assignments run in source order, so for any repeated key the code on the lowest line
			// in the list is the one that sticks.
			rootHandler[AssistantSerializer.CopyClient(33262)]	=	180;
			rootHandler[AssistantSerializer.CopyClient(33230)]	=	181;
			rootHandler[AssistantSerializer.CopyClient(32873)]	=	182;
			rootHandler[AssistantSerializer.CopyClient(32470)]	=	183;
			rootHandler[AssistantSerializer.CopyClient(33343)]	=	184;
			rootHandler[AssistantSerializer.CopyClient(33288)]	=	185;
			rootHandler[AssistantSerializer.CopyClient(33301)]	=	186;
			rootHandler[AssistantSerializer.CopyClient(33324)]	=	187;
			rootHandler[AssistantSerializer.CopyClient(33356)]	=	188;
			rootHandler[AssistantSerializer.CopyClient(32696)]	=	189;
			rootHandler[AssistantSerializer.CopyClient(32566)]	=	190;
			rootHandler[AssistantSerializer.CopyClient(33456)]	=	191;
			rootHandler[AssistantSerializer.CopyClient(33401)]	=	192;
			rootHandler[AssistantSerializer.CopyClient(33414)]	=	193;
			rootHandler[AssistantSerializer.CopyClient(33480)]	=	194;
			rootHandler[AssistantSerializer.CopyClient(33437)]	=	195;
			rootHandler[AssistantSerializer.CopyClient(33469)]	=	196;
			rootHandler[AssistantSerializer.CopyClient(32513)]	=	197;
			rootHandler[AssistantSerializer.CopyClient(33493)]	=	198;
			rootHandler[AssistantSerializer.CopyClient(33565)]	=	199;
			rootHandler[AssistantSerializer.CopyClient(33510)]	=	200;
			rootHandler[AssistantSerializer.CopyClient(33523)]	=	201;
			rootHandler[AssistantSerializer.CopyClient(33546)]	=	202;
			rootHandler[AssistantSerializer.CopyClient(33633)]	=	203;
			rootHandler[AssistantSerializer.CopyClient(33578)]	=	204;
			rootHandler[AssistantSerializer.CopyClient(33591)]	=	205;
			rootHandler[AssistantSerializer.CopyClient(33614)]	=	206;
			rootHandler[AssistantSerializer.CopyClient(32866)]	=	207;
			rootHandler[AssistantSerializer.CopyClient(33646)]	=	208;
			rootHandler[AssistantSerializer.CopyClient(33714)]	=	209;
			rootHandler[AssistantSerializer.CopyClient(33659)]	=	210;
			rootHandler[AssistantSerializer.CopyClient(33672)]	=	211;
			rootHandler[AssistantSerializer.CopyClient(33727)]	=	212;
			rootHandler[AssistantSerializer.CopyClient(33695)]	=	213;
			rootHandler[AssistantSerializer.CopyClient(32728)]	=	214;
			rootHandler[AssistantSerializer.CopyClient(32548)]	=	215;
			rootHandler[AssistantSerializer.CopyClient(33808)]	=	216;
			rootHandler[AssistantSerializer.CopyClient(33753)]	=	217;
			rootHandler[AssistantSerializer.CopyClient(33766)]	=	218;
			rootHandler[AssistantSerializer.CopyClient(33789)]	=	219;
			rootHandler[AssistantSerializer.CopyClient(33821)]	=	220;
			rootHandler[AssistantSerializer.CopyClient(32773)]	=	221;
			// This is the final entry, and 222 is the highest code. Every code from 0 to 222 is
			// written exactly once as a literal, so 223 is the next code not yet used by any line.
			rootHandler[AssistantSerializer.CopyClient(33834)]	=	222;
		}
	}
}
