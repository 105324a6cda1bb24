/*
 * Builds a lookup table from strings to small integer codes and stores it in the static filterSet
 * field. Each key is whatever XmlFileSet.ShowForm returns for an integer argument, and each code
 * is written through the dictionary indexer. The whole table is rebuilt on every call, so any code
 * that reads filterSet sees only what the most recent call produced. Most codes are written under
 * two different ShowForm arguments and some under only one. The codes run from 0x0 to 0x5E and
 * then from 0x81 to 0xDE, with nothing in between.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DriveContext : RegistryCollection
	{
		/// <summary>
		/// The method takes no arguments and returns nothing, and its only effect is replacing the
		/// static filterSet. Any lookup in filterSet must therefore come after this call, or it
		/// sees whatever the field held before. Being private, it can be called only from code
		/// inside DriveContext, including its other partial parts.
		/// </summary>
		private static void NavigateDrive()
		{
		// A fresh dictionary is assigned instead of clearing the existing one. Any reference to
		// the previous table held elsewhere keeps its old contents. No comparer is passed, so the
		// default string equality applies and keys match ordinally and case-sensitively.
		filterSet = new Dictionary<string, int>();

		// Every entry is written with the indexer rather than Add, so a key that is already
		// present is overwritten instead of raising an exception. For any repeated key, the last
		// write decides its code. If ShowForm ever returned null, the indexer would throw
		// ArgumentNullException here and the table would be left partly filled.
		filterSet[XmlFileSet.ShowForm(30922)] = 0x0;
		filterSet[XmlFileSet.ShowForm(30933)] = 0x1;
		// Two different ShowForm arguments are given the same code 0x2, so looking up either
		// resulting string yields 0x2. Because the map is many-to-one, it cannot be inverted from
		// code back to a single key.
		filterSet[XmlFileSet.ShowForm(38024)] = 0x2;
		filterSet[XmlFileSet.ShowForm(30946)] = 0x2;
		filterSet[XmlFileSet.ShowForm(30963)] = 0x3;
		filterSet[XmlFileSet.ShowForm(38043)] = 0x4;
		filterSet[XmlFileSet.ShowForm(30984)] = 0x4;
		filterSet[XmlFileSet.ShowForm(30997)] = 0x5;
		filterSet[XmlFileSet.ShowForm(31012)] = 0x6;
		filterSet[XmlFileSet.ShowForm(38066)] = 0x7;
		filterSet[XmlFileSet.ShowForm(31807)] = 0x7;
		filterSet[XmlFileSet.ShowForm(31052)] = 0x8;
		filterSet[XmlFileSet.ShowForm(31071)] = 0x9;
		filterSet[XmlFileSet.ShowForm(38083)] = 0xA;
		filterSet[XmlFileSet.ShowForm(31092)] = 0xA;
		filterSet[XmlFileSet.ShowForm(31109)] = 0xB;
		filterSet[XmlFileSet.ShowForm(31118)] = 0xC;
		filterSet[XmlFileSet.ShowForm(32855)] = 0xD;
		// The argument 31129 is passed again further down with code 0x8D. If ShowForm returns
		// equal strings for equal arguments, that later write replaces this one. In that case the
		// string ends up mapped to 0x8D, and code 0xD stays reachable only through the key from
		// argument 32855.
		filterSet[XmlFileSet.ShowForm(31129)] = 0xD;
		filterSet[XmlFileSet.ShowForm(31142)] = 0xE;
		filterSet[XmlFileSet.ShowForm(31155)] = 0xF;
		// From code 0x10 through 0x1F, every code gets exactly one key, unlike the paired runs
		// before and after this block.
		filterSet[XmlFileSet.ShowForm(31166)] = 0x10;
		filterSet[XmlFileSet.ShowForm(31175)] = 0x11;
		filterSet[XmlFileSet.ShowForm(31182)] = 0x12;
		filterSet[XmlFileSet.ShowForm(31189)] = 0x13;
		filterSet[XmlFileSet.ShowForm(31200)] = 0x14;
		filterSet[XmlFileSet.ShowForm(31209)] = 0x15;
		filterSet[XmlFileSet.ShowForm(31218)] = 0x16;
		filterSet[XmlFileSet.ShowForm(31225)] = 0x17;
		filterSet[XmlFileSet.ShowForm(31236)] = 0x18;
		filterSet[XmlFileSet.ShowForm(31247)] = 0x19;
		filterSet[XmlFileSet.ShowForm(31256)] = 0x1A;
		filterSet[XmlFileSet.ShowForm(31267)] = 0x1B;
		filterSet[XmlFileSet.ShowForm(31286)] = 0x1C;
		filterSet[XmlFileSet.ShowForm(31295)] = 0x1D;
		filterSet[XmlFileSet.ShowForm(31306)] = 0x1E;
		filterSet[XmlFileSet.ShowForm(31321)] = 0x1F;
		filterSet[XmlFileSet.ShowForm(38108)] = 0x20;
		filterSet[XmlFileSet.ShowForm(31338)] = 0x20;
		filterSet[XmlFileSet.ShowForm(38127)] = 0x21;
		filterSet[XmlFileSet.ShowForm(31343)] = 0x21;
		filterSet[XmlFileSet.ShowForm(38138)] = 0x22;
		filterSet[XmlFileSet.ShowForm(31346)] = 0x22;
		filterSet[XmlFileSet.ShowForm(38147)] = 0x23;
		filterSet[XmlFileSet.ShowForm(31349)] = 0x23;
		filterSet[XmlFileSet.ShowForm(37788)] = 0x24;
		filterSet[XmlFileSet.ShowForm(31352)] = 0x24;
		filterSet[XmlFileSet.ShowForm(38154)] = 0x25;
		filterSet[XmlFileSet.ShowForm(31355)] = 0x25;
		filterSet[XmlFileSet.ShowForm(38169)] = 0x26;
		filterSet[XmlFileSet.ShowForm(31358)] = 0x26;
		filterSet[XmlFileSet.ShowForm(38176)] = 0x27;
		filterSet[XmlFileSet.ShowForm(31361)] = 0x27;
		filterSet[XmlFileSet.ShowForm(38187)] = 0x28;
		// Like every other entry, this one relies only on what ShowForm returns for its argument.
		// The code 0x28 is shared with the key from 38187 just above.
		filterSet[XmlFileSet.ShowForm(166)] = 0x28;
		filterSet[XmlFileSet.ShowForm(38194)] = 0x29;
		filterSet[XmlFileSet.ShowForm(31364)] = 0x29;
		filterSet[XmlFileSet.ShowForm(38203)] = 0x2A;
		filterSet[XmlFileSet.ShowForm(31367)] = 0x2A;
		filterSet[XmlFileSet.ShowForm(38216)] = 0x2B;
		filterSet[XmlFileSet.ShowForm(31370)] = 0x2B;
		filterSet[XmlFileSet.ShowForm(38227)] = 0x2C;
		filterSet[XmlFileSet.ShowForm(31373)] = 0x2C;
		filterSet[XmlFileSet.ShowForm(38240)] = 0x2D;
		filterSet[XmlFileSet.ShowForm(31376)] = 0x2D;
		filterSet[XmlFileSet.ShowForm(38245)] = 0x2E;
		filterSet[XmlFileSet.ShowForm(31379)] = 0x2E;
		filterSet[XmlFileSet.ShowForm(38250)] = 0x2F;
		filterSet[XmlFileSet.ShowForm(31382)] = 0x2F;
		filterSet[XmlFileSet.ShowForm(38265)] = 0x30;
		filterSet[XmlFileSet.ShowForm(31385)] = 0x30;
		filterSet[XmlFileSet.ShowForm(38270)] = 0x31;
		filterSet[XmlFileSet.ShowForm(31388)] = 0x31;
		filterSet[XmlFileSet.ShowForm(38281)] = 0x32;
		filterSet[XmlFileSet.ShowForm(31391)] = 0x32;
		filterSet[XmlFileSet.ShowForm(38288)] = 0x33;
		filterSet[XmlFileSet.ShowForm(31394)] = 0x33;
		filterSet[XmlFileSet.ShowForm(38299)] = 0x34;
		filterSet[XmlFileSet.ShowForm(31397)] = 0x34;
		filterSet[XmlFileSet.ShowForm(38306)] = 0x35;
		filterSet[XmlFileSet.ShowForm(31400)] = 0x35;
		filterSet[XmlFileSet.ShowForm(38321)] = 0x36;
		filterSet[XmlFileSet.ShowForm(163)] = 0x36;
		filterSet[XmlFileSet.ShowForm(37739)] = 0x37;
		filterSet[XmlFileSet.ShowForm(31403)] = 0x37;
		filterSet[XmlFileSet.ShowForm(38334)] = 0x38;
		filterSet[XmlFileSet.ShowForm(31406)] = 0x38;
		filterSet[XmlFileSet.ShowForm(38339)] = 0x39;
		filterSet[XmlFileSet.ShowForm(31409)] = 0x39;
		filterSet[XmlFileSet.ShowForm(38346)] = 0x3A;
		filterSet[XmlFileSet.ShowForm(31412)] = 0x3A;
		// Codes 0x3B, 0x3D and 0x3F each receive a single key, while 0x3C, 0x3E and 0x40 each
		// receive two.
		filterSet[XmlFileSet.ShowForm(31415)] = 0x3B;
		filterSet[XmlFileSet.ShowForm(38355)] = 0x3C;
		filterSet[XmlFileSet.ShowForm(31438)] = 0x3C;
		filterSet[XmlFileSet.ShowForm(31457)] = 0x3D;
		filterSet[XmlFileSet.ShowForm(38374)] = 0x3E;
		filterSet[XmlFileSet.ShowForm(31482)] = 0x3E;
		filterSet[XmlFileSet.ShowForm(31505)] = 0x3F;
		filterSet[XmlFileSet.ShowForm(38401)] = 0x40;
		filterSet[XmlFileSet.ShowForm(32229)] = 0x40;
		filterSet[XmlFileSet.ShowForm(38420)] = 0x41;
		filterSet[XmlFileSet.ShowForm(31545)] = 0x41;
		filterSet[XmlFileSet.ShowForm(38431)] = 0x42;
		filterSet[XmlFileSet.ShowForm(31548)] = 0x42;
		filterSet[XmlFileSet.ShowForm(38440)] = 0x43;
		filterSet[XmlFileSet.ShowForm(31551)] = 0x43;
		filterSet[XmlFileSet.ShowForm(38447)] = 0x44;
		filterSet[XmlFileSet.ShowForm(31554)] = 0x44;
		filterSet[XmlFileSet.ShowForm(38458)] = 0x45;
		filterSet[XmlFileSet.ShowForm(31557)] = 0x45;
		filterSet[XmlFileSet.ShowForm(38473)] = 0x46;
		filterSet[XmlFileSet.ShowForm(31560)] = 0x46;
		filterSet[XmlFileSet.ShowForm(38480)] = 0x47;
		filterSet[XmlFileSet.ShowForm(31563)] = 0x47;
		filterSet[XmlFileSet.ShowForm(38491)] = 0x48;
		filterSet[XmlFileSet.ShowForm(31566)] = 0x48;
		filterSet[XmlFileSet.ShowForm(38498)] = 0x49;
		filterSet[XmlFileSet.ShowForm(31569)] = 0x49;
		filterSet[XmlFileSet.ShowForm(38507)] = 0x4A;
		filterSet[XmlFileSet.ShowForm(31572)] = 0x4A;
		filterSet[XmlFileSet.ShowForm(38516)] = 0x4B;
		filterSet[XmlFileSet.ShowForm(31575)] = 0x4B;
		filterSet[XmlFileSet.ShowForm(38527)] = 0x4C;
		filterSet[XmlFileSet.ShowForm(31578)] = 0x4C;
		// The argument 32631 appears again later with code 0x95. If ShowForm is consistent for
		// equal arguments, that later write wins and this string no longer yields 0x4D. Code 0x4D
		// then remains reachable only through the key from 31581.
		filterSet[XmlFileSet.ShowForm(32631)] = 0x4D;
		filterSet[XmlFileSet.ShowForm(31581)] = 0x4D;
		filterSet[XmlFileSet.ShowForm(38540)] = 0x4E;
		filterSet[XmlFileSet.ShowForm(31584)] = 0x4E;
		filterSet[XmlFileSet.ShowForm(38545)] = 0x4F;
		filterSet[XmlFileSet.ShowForm(31587)] = 0x4F;
		filterSet[XmlFileSet.ShowForm(37717)] = 0x50;
		filterSet[XmlFileSet.ShowForm(31590)] = 0x50;
		filterSet[XmlFileSet.ShowForm(38560)] = 0x51;
		filterSet[XmlFileSet.ShowForm(31593)] = 0x51;
		filterSet[XmlFileSet.ShowForm(38571)] = 0x52;
		filterSet[XmlFileSet.ShowForm(31596)] = 0x52;
		filterSet[XmlFileSet.ShowForm(38578)] = 0x53;
		filterSet[XmlFileSet.ShowForm(31599)] = 0x53;
		filterSet[XmlFileSet.ShowForm(38589)] = 0x54;
		filterSet[XmlFileSet.ShowForm(31602)] = 0x54;
		filterSet[XmlFileSet.ShowForm(38596)] = 0x55;
		filterSet[XmlFileSet.ShowForm(31605)] = 0x55;
		filterSet[XmlFileSet.ShowForm(38611)] = 0x56;
		filterSet[XmlFileSet.ShowForm(31608)] = 0x56;
		filterSet[XmlFileSet.ShowForm(38624)] = 0x57;
		filterSet[XmlFileSet.ShowForm(31611)] = 0x57;
		filterSet[XmlFileSet.ShowForm(38635)] = 0x58;
		filterSet[XmlFileSet.ShowForm(31614)] = 0x58;
		filterSet[XmlFileSet.ShowForm(38640)] = 0x59;
		filterSet[XmlFileSet.ShowForm(31617)] = 0x59;
		filterSet[XmlFileSet.ShowForm(38647)] = 0x5A;
		filterSet[XmlFileSet.ShowForm(31620)] = 0x5A;
		// Codes 0x5B, 0x5C and 0x5D each have one key; 0x5E, which follows, has two.
		filterSet[XmlFileSet.ShowForm(31623)] = 0x5B;
		filterSet[XmlFileSet.ShowForm(31642)] = 0x5C;
		filterSet[XmlFileSet.ShowForm(31649)] = 0x5D;
		filterSet[XmlFileSet.ShowForm(38656)] = 0x5E;
		filterSet[XmlFileSet.ShowForm(31670)] = 0x5E;
		// The codes jump here from 0x5E straight to 0x81. No entry maps to anything between 0x5F
		// and 0x80, so a code in that range cannot have come from this table.
		filterSet[XmlFileSet.ShowForm(38671)] = 0x81;
		filterSet[XmlFileSet.ShowForm(31691)] = 0x81;
		filterSet[XmlFileSet.ShowForm(38688)] = 0x82;
		filterSet[XmlFileSet.ShowForm(31712)] = 0x82;
		filterSet[XmlFileSet.ShowForm(37616)] = 0x83;
		filterSet[XmlFileSet.ShowForm(31721)] = 0x83;
		filterSet[XmlFileSet.ShowForm(31738)] = 0x84;
		filterSet[XmlFileSet.ShowForm(31790)] = 0x84;
		filterSet[XmlFileSet.ShowForm(37599)] = 0x85;
		filterSet[XmlFileSet.ShowForm(31755)] = 0x85;
		filterSet[XmlFileSet.ShowForm(31762)] = 0x86;
		filterSet[XmlFileSet.ShowForm(32741)] = 0x86;
		filterSet[XmlFileSet.ShowForm(38701)] = 0x87;
		filterSet[XmlFileSet.ShowForm(31775)] = 0x87;
		filterSet[XmlFileSet.ShowForm(38710)] = 0x88;
		filterSet[XmlFileSet.ShowForm(32326)] = 0x88;
		filterSet[XmlFileSet.ShowForm(38725)] = 0x89;
		filterSet[XmlFileSet.ShowForm(32917)] = 0x89;
		filterSet[XmlFileSet.ShowForm(38736)] = 0x8A;
		filterSet[XmlFileSet.ShowForm(32434)] = 0x8A;
		filterSet[XmlFileSet.ShowForm(38747)] = 0x8B;
		filterSet[XmlFileSet.ShowForm(31855)] = 0x8B;
		filterSet[XmlFileSet.ShowForm(38766)] = 0x8C;
		// The argument 32610 is written again later with code 0xB8. If ShowForm returns the same
		// string both times, the later write replaces this one. Code 0x8C would then be reachable
		// only through the key from 38766.
		filterSet[XmlFileSet.ShowForm(32610)] = 0x8C;
		filterSet[XmlFileSet.ShowForm(38785)] = 0x8D;
		// This repeats argument 31129, which was first stored with code 0xD. Under equal ShowForm
		// results for equal arguments, this write replaces the earlier one, and after the method
		// ends the string maps to 0x8D.
		filterSet[XmlFileSet.ShowForm(31129)] = 0x8D;
		filterSet[XmlFileSet.ShowForm(38800)] = 0x8E;
		filterSet[XmlFileSet.ShowForm(32834)] = 0x8E;
		filterSet[XmlFileSet.ShowForm(38821)] = 0x8F;
		filterSet[XmlFileSet.ShowForm(32283)] = 0x8F;
		// Codes 0x90 and 0x91 each get a single key; the paired pattern resumes with 0x92.
		filterSet[XmlFileSet.ShowForm(32760)] = 0x90;
		filterSet[XmlFileSet.ShowForm(32677)] = 0x91;
		filterSet[XmlFileSet.ShowForm(38840)] = 0x92;
		filterSet[XmlFileSet.ShowForm(32811)] = 0x92;
		filterSet[XmlFileSet.ShowForm(37635)] = 0x93;
		filterSet[XmlFileSet.ShowForm(32890)] = 0x93;
		// The argument 32873 is written again later with code 0xB7. Under consistent ShowForm
		// results, that later write wins, leaving 0x94 reachable only through the key from 32240.
		filterSet[XmlFileSet.ShowForm(32873)] = 0x94;
		filterSet[XmlFileSet.ShowForm(32240)] = 0x94;
		filterSet[XmlFileSet.ShowForm(38853)] = 0x95;
		// This repeats argument 32631, which was first stored with 0x4D. Under consistent ShowForm
		// results, this write takes effect and the string maps to 0x95 once the method ends.
		filterSet[XmlFileSet.ShowForm(32631)] = 0x95;
		filterSet[XmlFileSet.ShowForm(37660)] = 0x96;
		filterSet[XmlFileSet.ShowForm(32022)] = 0x96;
		filterSet[XmlFileSet.ShowForm(32041)] = 0x97;
		filterSet[XmlFileSet.ShowForm(31993)] = 0x97;
		// The argument 32728 appears again later with code 0xD7. Under consistent ShowForm
		// results, 0x98 ends up reachable only through the key from 32352.
		filterSet[XmlFileSet.ShowForm(32728)] = 0x98;
		filterSet[XmlFileSet.ShowForm(32352)] = 0x98;
		filterSet[XmlFileSet.ShowForm(37582)] = 0x99;
		filterSet[XmlFileSet.ShowForm(32587)] = 0x99;
		filterSet[XmlFileSet.ShowForm(38878)] = 0x9A;
		filterSet[XmlFileSet.ShowForm(32488)] = 0x9A;
		filterSet[XmlFileSet.ShowForm(37765)] = 0x9B;
		filterSet[XmlFileSet.ShowForm(32135)] = 0x9B;
		filterSet[XmlFileSet.ShowForm(32164)] = 0x9C;
		filterSet[XmlFileSet.ShowForm(32707)] = 0x9C;
		filterSet[XmlFileSet.ShowForm(38901)] = 0x9D;
		filterSet[XmlFileSet.ShowForm(32662)] = 0x9D;
		filterSet[XmlFileSet.ShowForm(38924)] = 0x9E;
		filterSet[XmlFileSet.ShowForm(32784)] = 0x9E;
		filterSet[XmlFileSet.ShowForm(38949)] = 0x9F;
		filterSet[XmlFileSet.ShowForm(32204)] = 0x9F;
		filterSet[XmlFileSet.ShowForm(38978)] = 0xA0;
		filterSet[XmlFileSet.ShowForm(32991)] = 0xA0;
		filterSet[XmlFileSet.ShowForm(38989)] = 0xA1;
		filterSet[XmlFileSet.ShowForm(32936)] = 0xA1;
		filterSet[XmlFileSet.ShowForm(39006)] = 0xA2;
		filterSet[XmlFileSet.ShowForm(32949)] = 0xA2;
		filterSet[XmlFileSet.ShowForm(39023)] = 0xA3;
		filterSet[XmlFileSet.ShowForm(33015)] = 0xA3;
		filterSet[XmlFileSet.ShowForm(39046)] = 0xA4;
		filterSet[XmlFileSet.ShowForm(32972)] = 0xA4;
		filterSet[XmlFileSet.ShowForm(39075)] = 0xA5;
		filterSet[XmlFileSet.ShowForm(33004)] = 0xA5;
		filterSet[XmlFileSet.ShowForm(39096)] = 0xA6;
		filterSet[XmlFileSet.ShowForm(32429)] = 0xA6;
		filterSet[XmlFileSet.ShowForm(39113)] = 0xA7;
		filterSet[XmlFileSet.ShowForm(33028)] = 0xA7;
		filterSet[XmlFileSet.ShowForm(39138)] = 0xA8;
		filterSet[XmlFileSet.ShowForm(33100)] = 0xA8;
		filterSet[XmlFileSet.ShowForm(39149)] = 0xA9;
		filterSet[XmlFileSet.ShowForm(33045)] = 0xA9;
		filterSet[XmlFileSet.ShowForm(39178)] = 0xAA;
		filterSet[XmlFileSet.ShowForm(33058)] = 0xAA;
		filterSet[XmlFileSet.ShowForm(39207)] = 0xAB;
		filterSet[XmlFileSet.ShowForm(33081)] = 0xAB;
		filterSet[XmlFileSet.ShowForm(39226)] = 0xAC;
		filterSet[XmlFileSet.ShowForm(33168)] = 0xAC;
		filterSet[XmlFileSet.ShowForm(39251)] = 0xAD;
		filterSet[XmlFileSet.ShowForm(33113)] = 0xAD;
		filterSet[XmlFileSet.ShowForm(39276)] = 0xAE;
		filterSet[XmlFileSet.ShowForm(33126)] = 0xAE;
		filterSet[XmlFileSet.ShowForm(39291)] = 0xAF;
		filterSet[XmlFileSet.ShowForm(33149)] = 0xAF;
		filterSet[XmlFileSet.ShowForm(39312)] = 0xB0;
		filterSet[XmlFileSet.ShowForm(32655)] = 0xB0;
		filterSet[XmlFileSet.ShowForm(39323)] = 0xB1;
		filterSet[XmlFileSet.ShowForm(33181)] = 0xB1;
		filterSet[XmlFileSet.ShowForm(39340)] = 0xB2;
		filterSet[XmlFileSet.ShowForm(33249)] = 0xB2;
		filterSet[XmlFileSet.ShowForm(39367)] = 0xB3;
		filterSet[XmlFileSet.ShowForm(33194)] = 0xB3;
		filterSet[XmlFileSet.ShowForm(39396)] = 0xB4;
		filterSet[XmlFileSet.ShowForm(33207)] = 0xB4;
		filterSet[XmlFileSet.ShowForm(37702)] = 0xB5;
		filterSet[XmlFileSet.ShowForm(33262)] = 0xB5;
		filterSet[XmlFileSet.ShowForm(37750)] = 0xB6;
		filterSet[XmlFileSet.ShowForm(33230)] = 0xB6;
		filterSet[XmlFileSet.ShowForm(39425)] = 0xB7;
		// This repeats argument 32873, which was first stored with 0x94. Being the later write, it
		// decides the final code, 0xB7, for that string if ShowForm returns it unchanged.
		filterSet[XmlFileSet.ShowForm(32873)] = 0xB7;
		// This repeats argument 32610, which was first stored with 0x8C. Being the later write, it
		// decides the final code, 0xB8, if ShowForm gives the same string for both calls.
		filterSet[XmlFileSet.ShowForm(32610)] = 0xB8;
		filterSet[XmlFileSet.ShowForm(32470)] = 0xB8;
		filterSet[XmlFileSet.ShowForm(39440)] = 0xB9;
		filterSet[XmlFileSet.ShowForm(33343)] = 0xB9;
		filterSet[XmlFileSet.ShowForm(39461)] = 0xBA;
		filterSet[XmlFileSet.ShowForm(33288)] = 0xBA;
		filterSet[XmlFileSet.ShowForm(39480)] = 0xBB;
		filterSet[XmlFileSet.ShowForm(33301)] = 0xBB;
		filterSet[XmlFileSet.ShowForm(39505)] = 0xBC;
		filterSet[XmlFileSet.ShowForm(33324)] = 0xBC;
		filterSet[XmlFileSet.ShowForm(39530)] = 0xBD;
		filterSet[XmlFileSet.ShowForm(33356)] = 0xBD;
		filterSet[XmlFileSet.ShowForm(39551)] = 0xBE;
		filterSet[XmlFileSet.ShowForm(32696)] = 0xBE;
		filterSet[XmlFileSet.ShowForm(39578)] = 0xBF;
		filterSet[XmlFileSet.ShowForm(32566)] = 0xBF;
		filterSet[XmlFileSet.ShowForm(37832)] = 0xC0;
		filterSet[XmlFileSet.ShowForm(33456)] = 0xC0;
		filterSet[XmlFileSet.ShowForm(39603)] = 0xC1;
		filterSet[XmlFileSet.ShowForm(33401)] = 0xC1;
		filterSet[XmlFileSet.ShowForm(39622)] = 0xC2;
		filterSet[XmlFileSet.ShowForm(33414)] = 0xC2;
		filterSet[XmlFileSet.ShowForm(39647)] = 0xC3;
		filterSet[XmlFileSet.ShowForm(33480)] = 0xC3;
		filterSet[XmlFileSet.ShowForm(39674)] = 0xC4;
		filterSet[XmlFileSet.ShowForm(33437)] = 0xC4;
		filterSet[XmlFileSet.ShowForm(37683)] = 0xC5;
		filterSet[XmlFileSet.ShowForm(33469)] = 0xC5;
		filterSet[XmlFileSet.ShowForm(39701)] = 0xC6;
		filterSet[XmlFileSet.ShowForm(32513)] = 0xC6;
		filterSet[XmlFileSet.ShowForm(39724)] = 0xC7;
		filterSet[XmlFileSet.ShowForm(33493)] = 0xC7;
		filterSet[XmlFileSet.ShowForm(39747)] = 0xC8;
		filterSet[XmlFileSet.ShowForm(33565)] = 0xC8;
		filterSet[XmlFileSet.ShowForm(39770)] = 0xC9;
		filterSet[XmlFileSet.ShowForm(33510)] = 0xC9;
		filterSet[XmlFileSet.ShowForm(39797)] = 0xCA;
		filterSet[XmlFileSet.ShowForm(33523)] = 0xCA;
		filterSet[XmlFileSet.ShowForm(39824)] = 0xCB;
		filterSet[XmlFileSet.ShowForm(33546)] = 0xCB;
		filterSet[XmlFileSet.ShowForm(39851)] = 0xCC;
		filterSet[XmlFileSet.ShowForm(33633)] = 0xCC;
		filterSet[XmlFileSet.ShowForm(39874)] = 0xCD;
		filterSet[XmlFileSet.ShowForm(33578)] = 0xCD;
		filterSet[XmlFileSet.ShowForm(39899)] = 0xCE;
		filterSet[XmlFileSet.ShowForm(33591)] = 0xCE;
		filterSet[XmlFileSet.ShowForm(39922)] = 0xCF;
		filterSet[XmlFileSet.ShowForm(33614)] = 0xCF;
		// Code 0xD0 gets a single key, while its neighbours 0xCF and 0xD1 each get two.
		filterSet[XmlFileSet.ShowForm(32866)] = 0xD0;
		filterSet[XmlFileSet.ShowForm(39937)] = 0xD1;
		filterSet[XmlFileSet.ShowForm(33646)] = 0xD1;
		filterSet[XmlFileSet.ShowForm(37722)] = 0xD2;
		filterSet[XmlFileSet.ShowForm(33714)] = 0xD2;
		filterSet[XmlFileSet.ShowForm(39958)] = 0xD3;
		filterSet[XmlFileSet.ShowForm(33659)] = 0xD3;
		filterSet[XmlFileSet.ShowForm(39979)] = 0xD4;
		filterSet[XmlFileSet.ShowForm(33672)] = 0xD4;
		filterSet[XmlFileSet.ShowForm(40000)] = 0xD5;
		filterSet[XmlFileSet.ShowForm(33727)] = 0xD5;
		filterSet[XmlFileSet.ShowForm(40021)] = 0xD6;
		filterSet[XmlFileSet.ShowForm(33695)] = 0xD6;
		filterSet[XmlFileSet.ShowForm(40046)] = 0xD7;
		// This repeats argument 32728, which was first stored with 0x98. As the later write, it
		// leaves the string mapped to 0xD7 under consistent ShowForm results.
		filterSet[XmlFileSet.ShowForm(32728)] = 0xD7;
		filterSet[XmlFileSet.ShowForm(40071)] = 0xD8;
		filterSet[XmlFileSet.ShowForm(32548)] = 0xD8;
		filterSet[XmlFileSet.ShowForm(40096)] = 0xD9;
		filterSet[XmlFileSet.ShowForm(33808)] = 0xD9;
		filterSet[XmlFileSet.ShowForm(40125)] = 0xDA;
		filterSet[XmlFileSet.ShowForm(33753)] = 0xDA;
		filterSet[XmlFileSet.ShowForm(40154)] = 0xDB;
		filterSet[XmlFileSet.ShowForm(33766)] = 0xDB;
		filterSet[XmlFileSet.ShowForm(40183)] = 0xDC;
		filterSet[XmlFileSet.ShowForm(33789)] = 0xDC;
		filterSet[XmlFileSet.ShowForm(40208)] = 0xDD;
		filterSet[XmlFileSet.ShowForm(33821)] = 0xDD;
		filterSet[XmlFileSet.ShowForm(40235)] = 0xDE;
		// This is the final write and carries the highest code, 0xDE. Nothing else in this method
		// touches filterSet afterwards, so the table is complete once this line runs.
		filterSet[XmlFileSet.ShowForm(32773)] = 0xDE;
		}
	}
}
