/*
 * Builds two static lookup tables that map strings returned by ActionDictionary.FindView to
 * integer indices, and exposes an array of OtfEncodingRecordTable through an overridden property.
 * FreeNetwork fills optionsCollection and PrintPlugin fills currentCategory, using the same
 * argument-to-index list. Each method creates a fresh Dictionary<string, int> and writes the
 * indices 0 through 222 in order. Entries are set through the indexer, so a key that comes back
 * twice keeps the later index instead of raising an error. Neither method reads the other's field,
 * so they can run in either order, and the property touches only windowInstance.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ViewInfo : DeploymentCollection
	{
		/// <summary>
		/// Rebuilds optionsCollection from scratch. The new dictionary is stored in the field first
		/// and then filled with 223 indexer writes, one for each index from 0 to 222. Each key is
		/// the string FindView returns for the given argument, compared with the default ordinal,
		/// case-sensitive string comparer. Any earlier dictionary is replaced rather than cleared,
		/// so code that kept a reference to the old one keeps seeing the old contents.
		/// </summary>
		static void FreeNetwork()
		{
			// The field is assigned before any entry is added, so during the fill it holds a
			// partly built table. A reader on another thread could see missing keys, and
			// Dictionary does not support a write running alongside reads. If a FindView call
			// throws, or returns null (the indexer throws ArgumentNullException for a null key),
			// the field keeps only the entries written up to that point.
			optionsCollection = new Dictionary<string, int>();
			// Indices follow statement order, not the order of the FindView arguments. For
			// example, index 7 uses 31614 while its neighbours use 30840 and 30880. Moving a line
			// therefore changes nothing about the other indices, because each one is a literal,
			// but it does change which key carries which value.
			optionsCollection[ActionDictionary.FindView(30750)] = 0;
			optionsCollection[ActionDictionary.FindView(30761)] = 1;
			optionsCollection[ActionDictionary.FindView(30774)] = 2;
			optionsCollection[ActionDictionary.FindView(30791)] = 3;
			optionsCollection[ActionDictionary.FindView(30812)] = 4;
			optionsCollection[ActionDictionary.FindView(30825)] = 5;
			optionsCollection[ActionDictionary.FindView(30840)] = 6;
			optionsCollection[ActionDictionary.FindView(31614)] = 7;
			// Every index is written as a literal. To add a key, append it with the next unused
			// index, 223. If two lines share one index, two keys get the same value, and nothing
			// here detects that.
			optionsCollection[ActionDictionary.FindView(30880)] = 8;
			optionsCollection[ActionDictionary.FindView(30899)] = 9;
			optionsCollection[ActionDictionary.FindView(30920)] = 10;
			optionsCollection[ActionDictionary.FindView(30937)] = 11;
			optionsCollection[ActionDictionary.FindView(30946)] = 12;
			optionsCollection[ActionDictionary.FindView(30957)] = 13;
			optionsCollection[ActionDictionary.FindView(30970)] = 14;
			optionsCollection[ActionDictionary.FindView(30983)] = 15;
			optionsCollection[ActionDictionary.FindView(30994)] = 16;
			optionsCollection[ActionDictionary.FindView(31003)] = 17;
			optionsCollection[ActionDictionary.FindView(31010)] = 18;
			optionsCollection[ActionDictionary.FindView(31017)] = 19;
			optionsCollection[ActionDictionary.FindView(31028)] = 20;
			optionsCollection[ActionDictionary.FindView(31037)] = 21;
			optionsCollection[ActionDictionary.FindView(31046)] = 22;
			optionsCollection[ActionDictionary.FindView(31053)] = 23;
			optionsCollection[ActionDictionary.FindView(31064)] = 24;
			optionsCollection[ActionDictionary.FindView(31075)] = 25;
			optionsCollection[ActionDictionary.FindView(31084)] = 26;
			optionsCollection[ActionDictionary.FindView(31095)] = 27;
			optionsCollection[ActionDictionary.FindView(31114)] = 28;
			optionsCollection[ActionDictionary.FindView(31123)] = 29;
			optionsCollection[ActionDictionary.FindView(31134)] = 30;
			optionsCollection[ActionDictionary.FindView(31149)] = 31;
			optionsCollection[ActionDictionary.FindView(31166)] = 32;
			optionsCollection[ActionDictionary.FindView(31171)] = 33;
			optionsCollection[ActionDictionary.FindView(31174)] = 34;
			optionsCollection[ActionDictionary.FindView(31177)] = 35;
			optionsCollection[ActionDictionary.FindView(31180)] = 36;
			optionsCollection[ActionDictionary.FindView(31183)] = 37;
			optionsCollection[ActionDictionary.FindView(31186)] = 38;
			optionsCollection[ActionDictionary.FindView(31189)] = 39;
			// This argument is far smaller than its neighbours. The table is keyed only by the
			// returned string, so the argument's size has no bearing on the index, which is still
			// 40 by position.
			optionsCollection[ActionDictionary.FindView(166)] = 40;
			optionsCollection[ActionDictionary.FindView(31192)] = 41;
			optionsCollection[ActionDictionary.FindView(31195)] = 42;
			optionsCollection[ActionDictionary.FindView(31198)] = 43;
			optionsCollection[ActionDictionary.FindView(31201)] = 44;
			optionsCollection[ActionDictionary.FindView(31204)] = 45;
			optionsCollection[ActionDictionary.FindView(31207)] = 46;
			optionsCollection[ActionDictionary.FindView(31210)] = 47;
			optionsCollection[ActionDictionary.FindView(31213)] = 48;
			optionsCollection[ActionDictionary.FindView(31216)] = 49;
			optionsCollection[ActionDictionary.FindView(31219)] = 50;
			optionsCollection[ActionDictionary.FindView(31222)] = 51;
			optionsCollection[ActionDictionary.FindView(31225)] = 52;
			optionsCollection[ActionDictionary.FindView(31228)] = 53;
			optionsCollection[ActionDictionary.FindView(163)] = 54;
			optionsCollection[ActionDictionary.FindView(31231)] = 55;
			optionsCollection[ActionDictionary.FindView(30680)] = 56;
			optionsCollection[ActionDictionary.FindView(31234)] = 57;
			optionsCollection[ActionDictionary.FindView(31237)] = 58;
			optionsCollection[ActionDictionary.FindView(31240)] = 59;
			optionsCollection[ActionDictionary.FindView(31263)] = 60;
			optionsCollection[ActionDictionary.FindView(31282)] = 61;
			optionsCollection[ActionDictionary.FindView(31307)] = 62;
			optionsCollection[ActionDictionary.FindView(31330)] = 63;
			// Worked lookup: once the method returns,
			// optionsCollection[ActionDictionary.FindView(32036)] yields 64. This holds provided
			// FindView returns the same string on both calls and no later line writes that string
			// again.
			optionsCollection[ActionDictionary.FindView(32036)] = 64;
			optionsCollection[ActionDictionary.FindView(31370)] = 65;
			optionsCollection[ActionDictionary.FindView(31373)] = 66;
			optionsCollection[ActionDictionary.FindView(30689)] = 67;
			optionsCollection[ActionDictionary.FindView(31376)] = 68;
			optionsCollection[ActionDictionary.FindView(31379)] = 69;
			optionsCollection[ActionDictionary.FindView(31382)] = 70;
			optionsCollection[ActionDictionary.FindView(31385)] = 71;
			optionsCollection[ActionDictionary.FindView(30698)] = 72;
			optionsCollection[ActionDictionary.FindView(31388)] = 73;
			optionsCollection[ActionDictionary.FindView(31391)] = 74;
			optionsCollection[ActionDictionary.FindView(31394)] = 75;
			optionsCollection[ActionDictionary.FindView(30686)] = 76;
			optionsCollection[ActionDictionary.FindView(30683)] = 77;
			optionsCollection[ActionDictionary.FindView(31397)] = 78;
			optionsCollection[ActionDictionary.FindView(31400)] = 79;
			optionsCollection[ActionDictionary.FindView(31403)] = 80;
			optionsCollection[ActionDictionary.FindView(31406)] = 81;
			optionsCollection[ActionDictionary.FindView(31409)] = 82;
			optionsCollection[ActionDictionary.FindView(31412)] = 83;
			optionsCollection[ActionDictionary.FindView(31415)] = 84;
			optionsCollection[ActionDictionary.FindView(31418)] = 85;
			optionsCollection[ActionDictionary.FindView(30692)] = 86;
			optionsCollection[ActionDictionary.FindView(31421)] = 87;
			optionsCollection[ActionDictionary.FindView(31424)] = 88;
			optionsCollection[ActionDictionary.FindView(30695)] = 89;
			optionsCollection[ActionDictionary.FindView(31427)] = 90;
			optionsCollection[ActionDictionary.FindView(31430)] = 91;
			optionsCollection[ActionDictionary.FindView(31449)] = 92;
			optionsCollection[ActionDictionary.FindView(31456)] = 93;
			optionsCollection[ActionDictionary.FindView(31477)] = 94;
			// 31848 is passed here and again for indices 97, 109, 111, 112, 117 and 125. Because
			// the indexer overwrites, if FindView returns the same string each time, that key's
			// value steps through 95, 97, 109, 111, 112 and 117 and ends at 125, so a lookup of it
			// yields 125. Indices 95, 97, 109, 111, 112 and 117 are then not produced by any key
			// from these calls.
			optionsCollection[ActionDictionary.FindView(31848)] = 95;
			optionsCollection[ActionDictionary.FindView(37822)] = 96;
			optionsCollection[ActionDictionary.FindView(31848)] = 97;
			optionsCollection[ActionDictionary.FindView(31861)] = 98;
			optionsCollection[ActionDictionary.FindView(31569)] = 99;
			optionsCollection[ActionDictionary.FindView(31890)] = 100;
			optionsCollection[ActionDictionary.FindView(31971)] = 101;
			optionsCollection[ActionDictionary.FindView(31768)] = 102;
			optionsCollection[ActionDictionary.FindView(31781)] = 103;
			optionsCollection[ActionDictionary.FindView(32058)] = 104;
			optionsCollection[ActionDictionary.FindView(31988)] = 105;
			optionsCollection[ActionDictionary.FindView(33082)] = 106;
			optionsCollection[ActionDictionary.FindView(31689)] = 107;
			optionsCollection[ActionDictionary.FindView(32290)] = 108;
			// The table is rebuilt in full on every call, with nothing cached from a previous run.
			// Each run costs 223 FindView calls plus a new dictionary. That dictionary grows by
			// internal resizing as entries are added, since no capacity is given to its
			// constructor.
			optionsCollection[ActionDictionary.FindView(31848)] = 109;
			optionsCollection[ActionDictionary.FindView(33195)] = 110;
			optionsCollection[ActionDictionary.FindView(31848)] = 111;
			optionsCollection[ActionDictionary.FindView(31848)] = 112;
			optionsCollection[ActionDictionary.FindView(31351)] = 113;
			optionsCollection[ActionDictionary.FindView(30859)] = 114;
			optionsCollection[ActionDictionary.FindView(31637)] = 115;
			optionsCollection[ActionDictionary.FindView(31915)] = 116;
			optionsCollection[ActionDictionary.FindView(31848)] = 117;
			optionsCollection[ActionDictionary.FindView(31755)] = 118;
			optionsCollection[ActionDictionary.FindView(32223)] = 119;
			optionsCollection[ActionDictionary.FindView(32079)] = 120;
			optionsCollection[ActionDictionary.FindView(32443)] = 121;
			optionsCollection[ActionDictionary.FindView(33547)] = 122;
			optionsCollection[ActionDictionary.FindView(31716)] = 123;
			optionsCollection[ActionDictionary.FindView(32368)] = 124;
			// Last write using 31848. Under the replace-on-write rule, this is the value that key
			// keeps after the method returns.
			optionsCollection[ActionDictionary.FindView(31848)] = 125;
			optionsCollection[ActionDictionary.FindView(33660)] = 126;
			optionsCollection[ActionDictionary.FindView(33176)] = 127;
			optionsCollection[ActionDictionary.FindView(31498)] = 128;
			optionsCollection[ActionDictionary.FindView(31519)] = 129;
			optionsCollection[ActionDictionary.FindView(31528)] = 130;
			optionsCollection[ActionDictionary.FindView(31597)] = 131;
			optionsCollection[ActionDictionary.FindView(31562)] = 132;
			optionsCollection[ActionDictionary.FindView(32548)] = 133;
			optionsCollection[ActionDictionary.FindView(31582)] = 134;
			optionsCollection[ActionDictionary.FindView(32133)] = 135;
			optionsCollection[ActionDictionary.FindView(32724)] = 136;
			optionsCollection[ActionDictionary.FindView(32241)] = 137;
			optionsCollection[ActionDictionary.FindView(31662)] = 138;
			optionsCollection[ActionDictionary.FindView(32417)] = 139;
			// 30957 was already used for index 13. If FindView gives back the same string, this
			// write replaces that value with 140. The dictionary can thus hold fewer distinct keys
			// than the 223 writes.
			optionsCollection[ActionDictionary.FindView(30957)] = 140;
			optionsCollection[ActionDictionary.FindView(32641)] = 141;
			optionsCollection[ActionDictionary.FindView(32090)] = 142;
			optionsCollection[ActionDictionary.FindView(32567)] = 143;
			optionsCollection[ActionDictionary.FindView(32484)] = 144;
			optionsCollection[ActionDictionary.FindView(32618)] = 145;
			optionsCollection[ActionDictionary.FindView(32697)] = 146;
			optionsCollection[ActionDictionary.FindView(32047)] = 147;
			optionsCollection[ActionDictionary.FindView(32438)] = 148;
			optionsCollection[ActionDictionary.FindView(31829)] = 149;
			optionsCollection[ActionDictionary.FindView(31800)] = 150;
			optionsCollection[ActionDictionary.FindView(32159)] = 151;
			optionsCollection[ActionDictionary.FindView(32394)] = 152;
			optionsCollection[ActionDictionary.FindView(32295)] = 153;
			optionsCollection[ActionDictionary.FindView(31942)] = 154;
			optionsCollection[ActionDictionary.FindView(32514)] = 155;
			optionsCollection[ActionDictionary.FindView(32469)] = 156;
			optionsCollection[ActionDictionary.FindView(32591)] = 157;
			optionsCollection[ActionDictionary.FindView(32011)] = 158;
			optionsCollection[ActionDictionary.FindView(32798)] = 159;
			optionsCollection[ActionDictionary.FindView(32743)] = 160;
			optionsCollection[ActionDictionary.FindView(32756)] = 161;
			optionsCollection[ActionDictionary.FindView(32822)] = 162;
			optionsCollection[ActionDictionary.FindView(32779)] = 163;
			optionsCollection[ActionDictionary.FindView(32811)] = 164;
			optionsCollection[ActionDictionary.FindView(32236)] = 165;
			optionsCollection[ActionDictionary.FindView(32835)] = 166;
			optionsCollection[ActionDictionary.FindView(32907)] = 167;
			optionsCollection[ActionDictionary.FindView(32852)] = 168;
			optionsCollection[ActionDictionary.FindView(32865)] = 169;
			optionsCollection[ActionDictionary.FindView(32888)] = 170;
			optionsCollection[ActionDictionary.FindView(32975)] = 171;
			optionsCollection[ActionDictionary.FindView(32920)] = 172;
			optionsCollection[ActionDictionary.FindView(32933)] = 173;
			optionsCollection[ActionDictionary.FindView(32956)] = 174;
			optionsCollection[ActionDictionary.FindView(32462)] = 175;
			optionsCollection[ActionDictionary.FindView(32988)] = 176;
			optionsCollection[ActionDictionary.FindView(33056)] = 177;
			optionsCollection[ActionDictionary.FindView(33001)] = 178;
			optionsCollection[ActionDictionary.FindView(33014)] = 179;
			optionsCollection[ActionDictionary.FindView(33069)] = 180;
			optionsCollection[ActionDictionary.FindView(33037)] = 181;
			optionsCollection[ActionDictionary.FindView(32680)] = 182;
			optionsCollection[ActionDictionary.FindView(32277)] = 183;
			optionsCollection[ActionDictionary.FindView(33150)] = 184;
			optionsCollection[ActionDictionary.FindView(33095)] = 185;
			optionsCollection[ActionDictionary.FindView(33108)] = 186;
			optionsCollection[ActionDictionary.FindView(33131)] = 187;
			optionsCollection[ActionDictionary.FindView(33163)] = 188;
			optionsCollection[ActionDictionary.FindView(32503)] = 189;
			optionsCollection[ActionDictionary.FindView(32373)] = 190;
			optionsCollection[ActionDictionary.FindView(33263)] = 191;
			optionsCollection[ActionDictionary.FindView(33208)] = 192;
			optionsCollection[ActionDictionary.FindView(33221)] = 193;
			optionsCollection[ActionDictionary.FindView(33287)] = 194;
			optionsCollection[ActionDictionary.FindView(33244)] = 195;
			optionsCollection[ActionDictionary.FindView(33276)] = 196;
			optionsCollection[ActionDictionary.FindView(32320)] = 197;
			optionsCollection[ActionDictionary.FindView(33300)] = 198;
			optionsCollection[ActionDictionary.FindView(33372)] = 199;
			optionsCollection[ActionDictionary.FindView(33317)] = 200;
			optionsCollection[ActionDictionary.FindView(33330)] = 201;
			optionsCollection[ActionDictionary.FindView(33353)] = 202;
			optionsCollection[ActionDictionary.FindView(33440)] = 203;
			optionsCollection[ActionDictionary.FindView(33385)] = 204;
			optionsCollection[ActionDictionary.FindView(33398)] = 205;
			optionsCollection[ActionDictionary.FindView(33421)] = 206;
			optionsCollection[ActionDictionary.FindView(32673)] = 207;
			optionsCollection[ActionDictionary.FindView(33453)] = 208;
			optionsCollection[ActionDictionary.FindView(33521)] = 209;
			optionsCollection[ActionDictionary.FindView(33466)] = 210;
			optionsCollection[ActionDictionary.FindView(33479)] = 211;
			optionsCollection[ActionDictionary.FindView(33534)] = 212;
			optionsCollection[ActionDictionary.FindView(33502)] = 213;
			optionsCollection[ActionDictionary.FindView(32535)] = 214;
			optionsCollection[ActionDictionary.FindView(32355)] = 215;
			optionsCollection[ActionDictionary.FindView(33615)] = 216;
			optionsCollection[ActionDictionary.FindView(33560)] = 217;
			optionsCollection[ActionDictionary.FindView(33573)] = 218;
			optionsCollection[ActionDictionary.FindView(33596)] = 219;
			optionsCollection[ActionDictionary.FindView(33628)] = 220;
			optionsCollection[ActionDictionary.FindView(32580)] = 221;
			// Highest index written, so every stored value lies between 0 and 222. Duplicate keys
			// lower the entry count but not the top value. Storage sized from Count rather than
			// from 223 would leave index 222 out of range.
			optionsCollection[ActionDictionary.FindView(33641)] = 222;
		}
		/// <summary>
		/// Builds currentCategory in the same way FreeNetwork builds optionsCollection, with the
		/// identical sequence of FindView arguments and indices. The two dictionaries are separate
		/// instances, so changing an entry in one does not affect the other. Keeping them in step
		/// means editing both lists together.
		/// </summary>
		static void PrintPlugin()
		{
			// As with optionsCollection, the field points at the empty dictionary before filling.
			// A failure partway leaves a partial currentCategory, and this method must not run
			// while other threads read the field.
			currentCategory = new Dictionary<string, int>();
			// Each line writes the next integer. A key's value therefore equals its position in
			// this list unless a later line reuses the key.
			currentCategory[ActionDictionary.FindView(30750)] = 0;
			currentCategory[ActionDictionary.FindView(30761)] = 1;
			currentCategory[ActionDictionary.FindView(30774)] = 2;
			currentCategory[ActionDictionary.FindView(30791)] = 3;
			currentCategory[ActionDictionary.FindView(30812)] = 4;
			currentCategory[ActionDictionary.FindView(30825)] = 5;
			currentCategory[ActionDictionary.FindView(30840)] = 6;
			currentCategory[ActionDictionary.FindView(31614)] = 7;
			currentCategory[ActionDictionary.FindView(30880)] = 8;
			currentCategory[ActionDictionary.FindView(30899)] = 9;
			currentCategory[ActionDictionary.FindView(30920)] = 10;
			currentCategory[ActionDictionary.FindView(30937)] = 11;
			currentCategory[ActionDictionary.FindView(30946)] = 12;
			currentCategory[ActionDictionary.FindView(30957)] = 13;
			currentCategory[ActionDictionary.FindView(30970)] = 14;
			currentCategory[ActionDictionary.FindView(30983)] = 15;
			currentCategory[ActionDictionary.FindView(30994)] = 16;
			currentCategory[ActionDictionary.FindView(31003)] = 17;
			currentCategory[ActionDictionary.FindView(31010)] = 18;
			currentCategory[ActionDictionary.FindView(31017)] = 19;
			currentCategory[ActionDictionary.FindView(31028)] = 20;
			currentCategory[ActionDictionary.FindView(31037)] = 21;
			currentCategory[ActionDictionary.FindView(31046)] = 22;
			currentCategory[ActionDictionary.FindView(31053)] = 23;
			currentCategory[ActionDictionary.FindView(31064)] = 24;
			currentCategory[ActionDictionary.FindView(31075)] = 25;
			currentCategory[ActionDictionary.FindView(31084)] = 26;
			currentCategory[ActionDictionary.FindView(31095)] = 27;
			currentCategory[ActionDictionary.FindView(31114)] = 28;
			currentCategory[ActionDictionary.FindView(31123)] = 29;
			currentCategory[ActionDictionary.FindView(31134)] = 30;
			currentCategory[ActionDictionary.FindView(31149)] = 31;
			currentCategory[ActionDictionary.FindView(31166)] = 32;
			currentCategory[ActionDictionary.FindView(31171)] = 33;
			currentCategory[ActionDictionary.FindView(31174)] = 34;
			currentCategory[ActionDictionary.FindView(31177)] = 35;
			currentCategory[ActionDictionary.FindView(31180)] = 36;
			currentCategory[ActionDictionary.FindView(31183)] = 37;
			currentCategory[ActionDictionary.FindView(31186)] = 38;
			currentCategory[ActionDictionary.FindView(31189)] = 39;
			currentCategory[ActionDictionary.FindView(166)] = 40;
			currentCategory[ActionDictionary.FindView(31192)] = 41;
			currentCategory[ActionDictionary.FindView(31195)] = 42;
			currentCategory[ActionDictionary.FindView(31198)] = 43;
			currentCategory[ActionDictionary.FindView(31201)] = 44;
			currentCategory[ActionDictionary.FindView(31204)] = 45;
			currentCategory[ActionDictionary.FindView(31207)] = 46;
			currentCategory[ActionDictionary.FindView(31210)] = 47;
			currentCategory[ActionDictionary.FindView(31213)] = 48;
			currentCategory[ActionDictionary.FindView(31216)] = 49;
			currentCategory[ActionDictionary.FindView(31219)] = 50;
			currentCategory[ActionDictionary.FindView(31222)] = 51;
			currentCategory[ActionDictionary.FindView(31225)] = 52;
			currentCategory[ActionDictionary.FindView(31228)] = 53;
			currentCategory[ActionDictionary.FindView(163)] = 54;
			currentCategory[ActionDictionary.FindView(31231)] = 55;
			currentCategory[ActionDictionary.FindView(30680)] = 56;
			currentCategory[ActionDictionary.FindView(31234)] = 57;
			currentCategory[ActionDictionary.FindView(31237)] = 58;
			currentCategory[ActionDictionary.FindView(31240)] = 59;
			currentCategory[ActionDictionary.FindView(31263)] = 60;
			currentCategory[ActionDictionary.FindView(31282)] = 61;
			currentCategory[ActionDictionary.FindView(31307)] = 62;
			currentCategory[ActionDictionary.FindView(31330)] = 63;
			// Keys here and in optionsCollection come from separate FindView calls. The two tables
			// agree only as far as FindView returns the same string for the same argument across
			// those calls.
			currentCategory[ActionDictionary.FindView(32036)] = 64;
			currentCategory[ActionDictionary.FindView(31370)] = 65;
			currentCategory[ActionDictionary.FindView(31373)] = 66;
			currentCategory[ActionDictionary.FindView(30689)] = 67;
			currentCategory[ActionDictionary.FindView(31376)] = 68;
			currentCategory[ActionDictionary.FindView(31379)] = 69;
			currentCategory[ActionDictionary.FindView(31382)] = 70;
			currentCategory[ActionDictionary.FindView(31385)] = 71;
			currentCategory[ActionDictionary.FindView(30698)] = 72;
			currentCategory[ActionDictionary.FindView(31388)] = 73;
			currentCategory[ActionDictionary.FindView(31391)] = 74;
			currentCategory[ActionDictionary.FindView(31394)] = 75;
			currentCategory[ActionDictionary.FindView(30686)] = 76;
			currentCategory[ActionDictionary.FindView(30683)] = 77;
			currentCategory[ActionDictionary.FindView(31397)] = 78;
			currentCategory[ActionDictionary.FindView(31400)] = 79;
			currentCategory[ActionDictionary.FindView(31403)] = 80;
			currentCategory[ActionDictionary.FindView(31406)] = 81;
			currentCategory[ActionDictionary.FindView(31409)] = 82;
			currentCategory[ActionDictionary.FindView(31412)] = 83;
			currentCategory[ActionDictionary.FindView(31415)] = 84;
			currentCategory[ActionDictionary.FindView(31418)] = 85;
			currentCategory[ActionDictionary.FindView(30692)] = 86;
			currentCategory[ActionDictionary.FindView(31421)] = 87;
			currentCategory[ActionDictionary.FindView(31424)] = 88;
			currentCategory[ActionDictionary.FindView(30695)] = 89;
			currentCategory[ActionDictionary.FindView(31427)] = 90;
			currentCategory[ActionDictionary.FindView(31430)] = 91;
			currentCategory[ActionDictionary.FindView(31449)] = 92;
			currentCategory[ActionDictionary.FindView(31456)] = 93;
			currentCategory[ActionDictionary.FindView(31477)] = 94;
			// The repeated 31848 argument behaves here as in FreeNetwork. Each later write
			// replaces the earlier value, ending at 125 if the returned string is the same each
			// time.
			currentCategory[ActionDictionary.FindView(31848)] = 95;
			currentCategory[ActionDictionary.FindView(37822)] = 96;
			currentCategory[ActionDictionary.FindView(31848)] = 97;
			currentCategory[ActionDictionary.FindView(31861)] = 98;
			currentCategory[ActionDictionary.FindView(31569)] = 99;
			currentCategory[ActionDictionary.FindView(31890)] = 100;
			currentCategory[ActionDictionary.FindView(31971)] = 101;
			currentCategory[ActionDictionary.FindView(31768)] = 102;
			currentCategory[ActionDictionary.FindView(31781)] = 103;
			currentCategory[ActionDictionary.FindView(32058)] = 104;
			currentCategory[ActionDictionary.FindView(31988)] = 105;
			currentCategory[ActionDictionary.FindView(33082)] = 106;
			currentCategory[ActionDictionary.FindView(31689)] = 107;
			currentCategory[ActionDictionary.FindView(32290)] = 108;
			currentCategory[ActionDictionary.FindView(31848)] = 109;
			currentCategory[ActionDictionary.FindView(33195)] = 110;
			currentCategory[ActionDictionary.FindView(31848)] = 111;
			currentCategory[ActionDictionary.FindView(31848)] = 112;
			currentCategory[ActionDictionary.FindView(31351)] = 113;
			currentCategory[ActionDictionary.FindView(30859)] = 114;
			currentCategory[ActionDictionary.FindView(31637)] = 115;
			currentCategory[ActionDictionary.FindView(31915)] = 116;
			currentCategory[ActionDictionary.FindView(31848)] = 117;
			currentCategory[ActionDictionary.FindView(31755)] = 118;
			currentCategory[ActionDictionary.FindView(32223)] = 119;
			currentCategory[ActionDictionary.FindView(32079)] = 120;
			currentCategory[ActionDictionary.FindView(32443)] = 121;
			currentCategory[ActionDictionary.FindView(33547)] = 122;
			currentCategory[ActionDictionary.FindView(31716)] = 123;
			currentCategory[ActionDictionary.FindView(32368)] = 124;
			currentCategory[ActionDictionary.FindView(31848)] = 125;
			currentCategory[ActionDictionary.FindView(33660)] = 126;
			currentCategory[ActionDictionary.FindView(33176)] = 127;
			currentCategory[ActionDictionary.FindView(31498)] = 128;
			currentCategory[ActionDictionary.FindView(31519)] = 129;
			currentCategory[ActionDictionary.FindView(31528)] = 130;
			currentCategory[ActionDictionary.FindView(31597)] = 131;
			currentCategory[ActionDictionary.FindView(31562)] = 132;
			currentCategory[ActionDictionary.FindView(32548)] = 133;
			currentCategory[ActionDictionary.FindView(31582)] = 134;
			currentCategory[ActionDictionary.FindView(32133)] = 135;
			currentCategory[ActionDictionary.FindView(32724)] = 136;
			currentCategory[ActionDictionary.FindView(32241)] = 137;
			currentCategory[ActionDictionary.FindView(31662)] = 138;
			currentCategory[ActionDictionary.FindView(32417)] = 139;
			// Second use of 30957, after index 13. The same replace-on-write rule leaves that key
			// at 140 in currentCategory too.
			currentCategory[ActionDictionary.FindView(30957)] = 140;
			currentCategory[ActionDictionary.FindView(32641)] = 141;
			currentCategory[ActionDictionary.FindView(32090)] = 142;
			currentCategory[ActionDictionary.FindView(32567)] = 143;
			currentCategory[ActionDictionary.FindView(32484)] = 144;
			currentCategory[ActionDictionary.FindView(32618)] = 145;
			currentCategory[ActionDictionary.FindView(32697)] = 146;
			currentCategory[ActionDictionary.FindView(32047)] = 147;
			currentCategory[ActionDictionary.FindView(32438)] = 148;
			currentCategory[ActionDictionary.FindView(31829)] = 149;
			currentCategory[ActionDictionary.FindView(31800)] = 150;
			currentCategory[ActionDictionary.FindView(32159)] = 151;
			currentCategory[ActionDictionary.FindView(32394)] = 152;
			currentCategory[ActionDictionary.FindView(32295)] = 153;
			currentCategory[ActionDictionary.FindView(31942)] = 154;
			currentCategory[ActionDictionary.FindView(32514)] = 155;
			currentCategory[ActionDictionary.FindView(32469)] = 156;
			currentCategory[ActionDictionary.FindView(32591)] = 157;
			currentCategory[ActionDictionary.FindView(32011)] = 158;
			currentCategory[ActionDictionary.FindView(32798)] = 159;
			currentCategory[ActionDictionary.FindView(32743)] = 160;
			currentCategory[ActionDictionary.FindView(32756)] = 161;
			currentCategory[ActionDictionary.FindView(32822)] = 162;
			currentCategory[ActionDictionary.FindView(32779)] = 163;
			currentCategory[ActionDictionary.FindView(32811)] = 164;
			currentCategory[ActionDictionary.FindView(32236)] = 165;
			currentCategory[ActionDictionary.FindView(32835)] = 166;
			currentCategory[ActionDictionary.FindView(32907)] = 167;
			currentCategory[ActionDictionary.FindView(32852)] = 168;
			currentCategory[ActionDictionary.FindView(32865)] = 169;
			currentCategory[ActionDictionary.FindView(32888)] = 170;
			currentCategory[ActionDictionary.FindView(32975)] = 171;
			currentCategory[ActionDictionary.FindView(32920)] = 172;
			currentCategory[ActionDictionary.FindView(32933)] = 173;
			currentCategory[ActionDictionary.FindView(32956)] = 174;
			currentCategory[ActionDictionary.FindView(32462)] = 175;
			currentCategory[ActionDictionary.FindView(32988)] = 176;
			currentCategory[ActionDictionary.FindView(33056)] = 177;
			currentCategory[ActionDictionary.FindView(33001)] = 178;
			currentCategory[ActionDictionary.FindView(33014)] = 179;
			currentCategory[ActionDictionary.FindView(33069)] = 180;
			currentCategory[ActionDictionary.FindView(33037)] = 181;
			currentCategory[ActionDictionary.FindView(32680)] = 182;
			currentCategory[ActionDictionary.FindView(32277)] = 183;
			currentCategory[ActionDictionary.FindView(33150)] = 184;
			currentCategory[ActionDictionary.FindView(33095)] = 185;
			currentCategory[ActionDictionary.FindView(33108)] = 186;
			currentCategory[ActionDictionary.FindView(33131)] = 187;
			currentCategory[ActionDictionary.FindView(33163)] = 188;
			currentCategory[ActionDictionary.FindView(32503)] = 189;
			currentCategory[ActionDictionary.FindView(32373)] = 190;
			currentCategory[ActionDictionary.FindView(33263)] = 191;
			currentCategory[ActionDictionary.FindView(33208)] = 192;
			currentCategory[ActionDictionary.FindView(33221)] = 193;
			currentCategory[ActionDictionary.FindView(33287)] = 194;
			currentCategory[ActionDictionary.FindView(33244)] = 195;
			currentCategory[ActionDictionary.FindView(33276)] = 196;
			currentCategory[ActionDictionary.FindView(32320)] = 197;
			currentCategory[ActionDictionary.FindView(33300)] = 198;
			currentCategory[ActionDictionary.FindView(33372)] = 199;
			currentCategory[ActionDictionary.FindView(33317)] = 200;
			currentCategory[ActionDictionary.FindView(33330)] = 201;
			currentCategory[ActionDictionary.FindView(33353)] = 202;
			currentCategory[ActionDictionary.FindView(33440)] = 203;
			currentCategory[ActionDictionary.FindView(33385)] = 204;
			currentCategory[ActionDictionary.FindView(33398)] = 205;
			currentCategory[ActionDictionary.FindView(33421)] = 206;
			currentCategory[ActionDictionary.FindView(32673)] = 207;
			currentCategory[ActionDictionary.FindView(33453)] = 208;
			currentCategory[ActionDictionary.FindView(33521)] = 209;
			currentCategory[ActionDictionary.FindView(33466)] = 210;
			currentCategory[ActionDictionary.FindView(33479)] = 211;
			currentCategory[ActionDictionary.FindView(33534)] = 212;
			currentCategory[ActionDictionary.FindView(33502)] = 213;
			currentCategory[ActionDictionary.FindView(32535)] = 214;
			currentCategory[ActionDictionary.FindView(32355)] = 215;
			currentCategory[ActionDictionary.FindView(33615)] = 216;
			currentCategory[ActionDictionary.FindView(33560)] = 217;
			currentCategory[ActionDictionary.FindView(33573)] = 218;
			currentCategory[ActionDictionary.FindView(33596)] = 219;
			currentCategory[ActionDictionary.FindView(33628)] = 220;
			currentCategory[ActionDictionary.FindView(32580)] = 221;
			// The method returns after this write without checking that the 223 writes produced
			// distinct keys. For a string not among the keys, a lookup through the indexer throws
			// KeyNotFoundException, while TryGetValue returns false.
			currentCategory[ActionDictionary.FindView(33641)] = 222;
		}

		/// <summary>
		/// Overrides the DeploymentCollection member by returning the array held in windowInstance.
		/// The getter does no copying, so every caller receives the same array instance, and a
		/// write to one of its elements is seen by every holder of that reference. If the field is
		/// null, null is returned.
		/// </summary>
		internal override OtfEncodingRecordTable[] DisconnectProject
		{
			get
			{
				// The field is read on each access rather than cached, so a caller gets whatever
				// array windowInstance refers to at that moment. Neither FreeNetwork nor
				// PrintPlugin assigns it.
				return windowInstance;
			}
		}
	}
}
