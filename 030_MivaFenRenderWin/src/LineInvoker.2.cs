/*
 * Builds a static lookup from strings returned by ProjectList.DeployAspect to integer codes 0
 * through 222, and gives each new LineInvoker fixed starting values for two members it inherits
 * from DatabaseSerializer. EnableProject is the only code that creates the table. It allocates a
 * fresh Dictionary and fills it with one indexer write per code, in rising order, so the order of
 * the lines decides which number a repeated key keeps. The constructor and the table share no
 * state: each instance only sets inherited members, while pathAvailable is one static table seen
 * by every instance.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Inherits previousLine and DisposePlugin from DatabaseSerializer. This class adds only the
	/// constructor defaults and the static string-to-code table.
	/// </summary>
	class LineInvoker : DatabaseSerializer
	{
		/// <summary>
		/// Internal, so only code in the same assembly can create instances. It takes no arguments,
		/// so every instance starts from the same two values.
		/// </summary>
		internal LineInvoker()
		{
			// 0x800 is 2048 and the next line's 0x100 is 256. Any code that reads these inherited
			// members right after construction sees these values until something else changes
			// them.
			this.previousLine = 0x800;
			this.DisposePlugin = 0x100;
		}

		/// <summary>
		/// Maps each string to the number written last for it. It holds null until EnableProject
		/// assigns it, so an indexer read or TryGetValue before that throws NullReferenceException.
		/// The default comparer for string keys is ordinal and case-sensitive, so a key that
		/// differs only in letter case is not found. The field is static and shared by all
		/// instances.
		/// </summary>
		static Dictionary<string, int> pathAvailable;

		/// <summary>
		/// Each call replaces pathAvailable with a new dictionary rather than clearing the old one.
		/// Code that kept a reference to an earlier table still sees that table. Nothing here locks
		/// the field, so calls made while other threads read it are not coordinated.
		/// </summary>
		static void EnableProject()
		{
			// Allocating first means a repeat call starts from an empty table, so no entries carry
			// over from an earlier run.
			pathAvailable = new Dictionary<string, int>();
			// Writes go through the indexer instead of Add. Add throws ArgumentException on a key
			// already present, while the indexer replaces its value. So repeated strings never
			// stop the fill, and the later number wins. If DeployAspect returned null, the indexer
			// would throw ArgumentNullException and leave the table only partly filled.
			pathAvailable[ProjectList.DeployAspect(0x7575)]= 0;
			pathAvailable[ProjectList.DeployAspect(0x7580)]= 1;
			pathAvailable[ProjectList.DeployAspect(0x758D)]= 2;
			pathAvailable[ProjectList.DeployAspect(0x759E)]= 3;
			pathAvailable[ProjectList.DeployAspect(0x75B3)]= 4;
			pathAvailable[ProjectList.DeployAspect(0x75C0)]= 5;
			pathAvailable[ProjectList.DeployAspect(0x75CF)]= 6;
			// The hex arguments are not in rising order, for example 0x78EA here between 0x75CF
			// and 0x75F7, but the stored numbers still climb by exactly one per line. The number a
			// string maps to therefore comes from its line's position, not from the size of the
			// argument.
			pathAvailable[ProjectList.DeployAspect(0x78EA)]= 7;
			pathAvailable[ProjectList.DeployAspect(0x75F7)]= 8;
			pathAvailable[ProjectList.DeployAspect(0x760A)]= 9;
			pathAvailable[ProjectList.DeployAspect(0x761F)]= 10;
			pathAvailable[ProjectList.DeployAspect(0x7630)]= 11;
			pathAvailable[ProjectList.DeployAspect(0x7639)]= 12;
			pathAvailable[ProjectList.DeployAspect(0x7644)]= 13;
			pathAvailable[ProjectList.DeployAspect(0x7651)]= 14;
			pathAvailable[ProjectList.DeployAspect(0x765E)]= 15;
			pathAvailable[ProjectList.DeployAspect(0x7669)]= 16;
			pathAvailable[ProjectList.DeployAspect(0x7672)]= 17;
			pathAvailable[ProjectList.DeployAspect(0x7679)]= 18;
			pathAvailable[ProjectList.DeployAspect(0x7680)]= 19;
			pathAvailable[ProjectList.DeployAspect(0x768B)]= 20;
			pathAvailable[ProjectList.DeployAspect(0x7694)]= 21;
			pathAvailable[ProjectList.DeployAspect(0x769D)]= 22;
			pathAvailable[ProjectList.DeployAspect(0x76A4)]= 23;
			pathAvailable[ProjectList.DeployAspect(0x76AF)]= 24;
			pathAvailable[ProjectList.DeployAspect(0x76BA)]= 25;
			pathAvailable[ProjectList.DeployAspect(0x76C3)]= 26;
			pathAvailable[ProjectList.DeployAspect(0x76CE)]= 27;
			pathAvailable[ProjectList.DeployAspect(0x76E1)]= 28;
			pathAvailable[ProjectList.DeployAspect(0x76EA)]= 29;
			pathAvailable[ProjectList.DeployAspect(0x76F5)]= 30;
			pathAvailable[ProjectList.DeployAspect(0x7704)]= 31;
			pathAvailable[ProjectList.DeployAspect(0x7715)]= 32;
			pathAvailable[ProjectList.DeployAspect(0x771A)]= 33;
			pathAvailable[ProjectList.DeployAspect(0x771D)]= 34;
			pathAvailable[ProjectList.DeployAspect(0x7720)]= 35;
			pathAvailable[ProjectList.DeployAspect(0x7723)]= 36;
			pathAvailable[ProjectList.DeployAspect(0x7726)]= 37;
			pathAvailable[ProjectList.DeployAspect(0x7729)]= 38;
			pathAvailable[ProjectList.DeployAspect(0x772C)]= 39;
			pathAvailable[ProjectList.DeployAspect(0x772F)]= 40;
			pathAvailable[ProjectList.DeployAspect(0x7732)]= 41;
			pathAvailable[ProjectList.DeployAspect(0x7735)]= 42;
			pathAvailable[ProjectList.DeployAspect(0x7738)]= 43;
			pathAvailable[ProjectList.DeployAspect(0x773B)]= 44;
			pathAvailable[ProjectList.DeployAspect(0x773E)]= 45;
			pathAvailable[ProjectList.DeployAspect(0x7741)]= 46;
			pathAvailable[ProjectList.DeployAspect(0x7744)]= 47;
			pathAvailable[ProjectList.DeployAspect(0x7747)]= 48;
			pathAvailable[ProjectList.DeployAspect(0x774A)]= 49;
			pathAvailable[ProjectList.DeployAspect(0x774D)]= 50;
			pathAvailable[ProjectList.DeployAspect(0x7750)]= 51;
			pathAvailable[ProjectList.DeployAspect(0x7753)]= 52;
			pathAvailable[ProjectList.DeployAspect(0x7756)]= 53;
			pathAvailable[ProjectList.DeployAspect(0x7759)]= 54;
			pathAvailable[ProjectList.DeployAspect(0x775C)]= 55;
			pathAvailable[ProjectList.DeployAspect(0x775F)]= 56;
			pathAvailable[ProjectList.DeployAspect(0x7762)]= 57;
			pathAvailable[ProjectList.DeployAspect(0x7765)]= 58;
			pathAvailable[ProjectList.DeployAspect(0x7768)]= 59;
			pathAvailable[ProjectList.DeployAspect(0x777F)]= 60;
			pathAvailable[ProjectList.DeployAspect(0x7792)]= 61;
			pathAvailable[ProjectList.DeployAspect(0x77AB)]= 62;
			pathAvailable[ProjectList.DeployAspect(0x77C2)]= 63;
			pathAvailable[ProjectList.DeployAspect(0x7A90)]= 64;
			pathAvailable[ProjectList.DeployAspect(0x77EA)]= 65;
			pathAvailable[ProjectList.DeployAspect(0x77ED)]= 66;
			pathAvailable[ProjectList.DeployAspect(0x77F0)]= 67;
			pathAvailable[ProjectList.DeployAspect(0x708C)]= 68;
			pathAvailable[ProjectList.DeployAspect(0x77F3)]= 69;
			pathAvailable[ProjectList.DeployAspect(0x77F6)]= 70;
			pathAvailable[ProjectList.DeployAspect(0x721A)]= 71;
			pathAvailable[ProjectList.DeployAspect(0x77F9)]= 72;
			pathAvailable[ProjectList.DeployAspect(0x77FC)]= 73;
			pathAvailable[ProjectList.DeployAspect(0x77FF)]= 74;
			pathAvailable[ProjectList.DeployAspect(0x7802)]= 75;
			pathAvailable[ProjectList.DeployAspect(0x7805)]= 76;
			pathAvailable[ProjectList.DeployAspect(0x7808)]= 77;
			pathAvailable[ProjectList.DeployAspect(0x780B)]= 78;
			pathAvailable[ProjectList.DeployAspect(0x780E)]= 79;
			pathAvailable[ProjectList.DeployAspect(0x7811)]= 80;
			pathAvailable[ProjectList.DeployAspect(0x7814)]= 81;
			pathAvailable[ProjectList.DeployAspect(0x7817)]= 82;
			pathAvailable[ProjectList.DeployAspect(0x781A)]= 83;
			pathAvailable[ProjectList.DeployAspect(0x781D)]= 84;
			pathAvailable[ProjectList.DeployAspect(0x7820)]= 85;
			pathAvailable[ProjectList.DeployAspect(0x7823)]= 86;
			pathAvailable[ProjectList.DeployAspect(0x7826)]= 87;
			pathAvailable[ProjectList.DeployAspect(0x7829)]= 88;
			pathAvailable[ProjectList.DeployAspect(0x782C)]= 89;
			pathAvailable[ProjectList.DeployAspect(0x782F)]= 90;
			pathAvailable[ProjectList.DeployAspect(0x7832)]= 91;
			pathAvailable[ProjectList.DeployAspect(0x7845)]= 92;
			pathAvailable[ProjectList.DeployAspect(0x784C)]= 93;
			pathAvailable[ProjectList.DeployAspect(0x7861)]= 94;
			// 0x79D4 is passed here for 95 and again for 97, 109, 111, 112, 117 and 125. If
			// DeployAspect returns equal strings for equal arguments, each later write replaces
			// the earlier one. Traced through: 95, then 97, 109, 111, 112, 117, and finally 125 on
			// the last of these lines. Lookups for that string then return 125, and 95, 97, 109,
			// 111, 112 and 117 do not appear among the table's values.
			pathAvailable[ProjectList.DeployAspect(0x79D4)]= 95;
			pathAvailable[ProjectList.DeployAspect(0x912A)]= 96;
			// Under the same condition, this second write for 0x79D4 already replaces the 95
			// stored two lines above.
			pathAvailable[ProjectList.DeployAspect(0x79D4)]= 97;
			pathAvailable[ProjectList.DeployAspect(0x79E1)]= 98;
			pathAvailable[ProjectList.DeployAspect(0x78BD)]= 99;
			pathAvailable[ProjectList.DeployAspect(0x79FE)]= 100;
			pathAvailable[ProjectList.DeployAspect(0x7A4F)]= 101;
			pathAvailable[ProjectList.DeployAspect(0x7984)]= 102;
			pathAvailable[ProjectList.DeployAspect(0x7991)]= 103;
			pathAvailable[ProjectList.DeployAspect(0x7AA6)]= 104;
			pathAvailable[ProjectList.DeployAspect(0x7A60)]= 105;
			pathAvailable[ProjectList.DeployAspect(0x7EA6)]= 106;
			pathAvailable[ProjectList.DeployAspect(0x7935)]= 107;
			pathAvailable[ProjectList.DeployAspect(0x7B8E)]= 108;
			pathAvailable[ProjectList.DeployAspect(0x79D4)]= 109;
			pathAvailable[ProjectList.DeployAspect(0x7F17)]= 110;
			pathAvailable[ProjectList.DeployAspect(0x79D4)]= 111;
			pathAvailable[ProjectList.DeployAspect(0x79D4)]= 112;
			pathAvailable[ProjectList.DeployAspect(0x77D7)]= 113;
			pathAvailable[ProjectList.DeployAspect(0x75E2)]= 114;
			pathAvailable[ProjectList.DeployAspect(0x7901)]= 115;
			pathAvailable[ProjectList.DeployAspect(0x7A17)]= 116;
			pathAvailable[ProjectList.DeployAspect(0x79D4)]= 117;
			pathAvailable[ProjectList.DeployAspect(0x7977)]= 118;
			pathAvailable[ProjectList.DeployAspect(0x7B4B)]= 119;
			pathAvailable[ProjectList.DeployAspect(0x7ABB)]= 120;
			pathAvailable[ProjectList.DeployAspect(0x7C27)]= 121;
			pathAvailable[ProjectList.DeployAspect(0x8077)]= 122;
			pathAvailable[ProjectList.DeployAspect(0x7950)]= 123;
			pathAvailable[ProjectList.DeployAspect(0x7BDC)]= 124;
			// This is the last write for 0x79D4, so under the same condition 125 is the number
			// that remains for that string.
			pathAvailable[ProjectList.DeployAspect(0x79D4)]= 125;
			pathAvailable[ProjectList.DeployAspect(0x80E8)]= 126;
			pathAvailable[ProjectList.DeployAspect(0x7F04)]= 127;
			pathAvailable[ProjectList.DeployAspect(0x7876)]= 128;
			pathAvailable[ProjectList.DeployAspect(0x788B)]= 129;
			pathAvailable[ProjectList.DeployAspect(0x7894)]= 130;
			pathAvailable[ProjectList.DeployAspect(0x78D9)]= 131;
			pathAvailable[ProjectList.DeployAspect(0x78B6)]= 132;
			pathAvailable[ProjectList.DeployAspect(0x7C90)]= 133;
			pathAvailable[ProjectList.DeployAspect(0x78CA)]= 134;
			pathAvailable[ProjectList.DeployAspect(0x7AF1)]= 135;
			pathAvailable[ProjectList.DeployAspect(0x7D40)]= 136;
			pathAvailable[ProjectList.DeployAspect(0x7B5D)]= 137;
			pathAvailable[ProjectList.DeployAspect(0x791A)]= 138;
			pathAvailable[ProjectList.DeployAspect(0x7C0D)]= 139;
			// 0x7644 was already passed for 13. Under the same condition, this line replaces 13
			// with 140 for that string, so the table's values skip 13.
			pathAvailable[ProjectList.DeployAspect(0x7644)]= 140;
			pathAvailable[ProjectList.DeployAspect(0x7CED)]= 141;
			pathAvailable[ProjectList.DeployAspect(0x7AC6)]= 142;
			pathAvailable[ProjectList.DeployAspect(0x7CA3)]= 143;
			pathAvailable[ProjectList.DeployAspect(0x7C50)]= 144;
			pathAvailable[ProjectList.DeployAspect(0x7CD6)]= 145;
			pathAvailable[ProjectList.DeployAspect(0x7D25)]= 146;
			pathAvailable[ProjectList.DeployAspect(0x7A9B)]= 147;
			pathAvailable[ProjectList.DeployAspect(0x7C22)]= 148;
			pathAvailable[ProjectList.DeployAspect(0x79C1)]= 149;
			pathAvailable[ProjectList.DeployAspect(0x79A4)]= 150;
			pathAvailable[ProjectList.DeployAspect(0x7B0B)]= 151;
			pathAvailable[ProjectList.DeployAspect(0x7BF6)]= 152;
			pathAvailable[ProjectList.DeployAspect(0x7B93)]= 153;
			pathAvailable[ProjectList.DeployAspect(0x7A32)]= 154;
			pathAvailable[ProjectList.DeployAspect(0x7C6E)]= 155;
			pathAvailable[ProjectList.DeployAspect(0x7C41)]= 156;
			pathAvailable[ProjectList.DeployAspect(0x7CBB)]= 157;
			pathAvailable[ProjectList.DeployAspect(0x7A77)]= 158;
			pathAvailable[ProjectList.DeployAspect(0x7D8A)]= 159;
			pathAvailable[ProjectList.DeployAspect(0x7D53)]= 160;
			pathAvailable[ProjectList.DeployAspect(0x7D60)]= 161;
			pathAvailable[ProjectList.DeployAspect(0x7DA2)]= 162;
			pathAvailable[ProjectList.DeployAspect(0x7D77)]= 163;
			pathAvailable[ProjectList.DeployAspect(0x7D97)]= 164;
			pathAvailable[ProjectList.DeployAspect(0x7B58)]= 165;
			pathAvailable[ProjectList.DeployAspect(0x7DAF)]= 166;
			pathAvailable[ProjectList.DeployAspect(0x7DF7)]= 167;
			pathAvailable[ProjectList.DeployAspect(0x7DC0)]= 168;
			pathAvailable[ProjectList.DeployAspect(0x7DCD)]= 169;
			pathAvailable[ProjectList.DeployAspect(0x7DE4)]= 170;
			pathAvailable[ProjectList.DeployAspect(0x7E3B)]= 171;
			pathAvailable[ProjectList.DeployAspect(0x7E04)]= 172;
			pathAvailable[ProjectList.DeployAspect(0x7E11)]= 173;
			pathAvailable[ProjectList.DeployAspect(0x7E28)]= 174;
			pathAvailable[ProjectList.DeployAspect(0x7C3A)]= 175;
			pathAvailable[ProjectList.DeployAspect(0x7E48)]= 176;
			pathAvailable[ProjectList.DeployAspect(0x7E8C)]= 177;
			pathAvailable[ProjectList.DeployAspect(0x7E55)]= 178;
			pathAvailable[ProjectList.DeployAspect(0x7E62)]= 179;
			pathAvailable[ProjectList.DeployAspect(0x7E99)]= 180;
			pathAvailable[ProjectList.DeployAspect(0x7E79)]= 181;
			pathAvailable[ProjectList.DeployAspect(0x7D14)]= 182;
			pathAvailable[ProjectList.DeployAspect(0x7B81)]= 183;
			pathAvailable[ProjectList.DeployAspect(0x7EEA)]= 184;
			pathAvailable[ProjectList.DeployAspect(0x7EB3)]= 185;
			pathAvailable[ProjectList.DeployAspect(0x7EC0)]= 186;
			pathAvailable[ProjectList.DeployAspect(0x7ED7)]= 187;
			pathAvailable[ProjectList.DeployAspect(0x7EF7)]= 188;
			pathAvailable[ProjectList.DeployAspect(0x7C63)]= 189;
			pathAvailable[ProjectList.DeployAspect(0x7BE1)]= 190;
			pathAvailable[ProjectList.DeployAspect(0x7F5B)]= 191;
			pathAvailable[ProjectList.DeployAspect(0x7F24)]= 192;
			pathAvailable[ProjectList.DeployAspect(0x7F31)]= 193;
			pathAvailable[ProjectList.DeployAspect(0x7F73)]= 194;
			pathAvailable[ProjectList.DeployAspect(0x7F48)]= 195;
			pathAvailable[ProjectList.DeployAspect(0x7F68)]= 196;
			pathAvailable[ProjectList.DeployAspect(0x7BAC)]= 197;
			pathAvailable[ProjectList.DeployAspect(0x7F80)]= 198;
			pathAvailable[ProjectList.DeployAspect(0x7FC8)]= 199;
			pathAvailable[ProjectList.DeployAspect(0x7F91)]= 200;
			pathAvailable[ProjectList.DeployAspect(0x7F9E)]= 201;
			pathAvailable[ProjectList.DeployAspect(0x7FB5)]= 202;
			pathAvailable[ProjectList.DeployAspect(0x800C)]= 203;
			pathAvailable[ProjectList.DeployAspect(0x7FD5)]= 204;
			pathAvailable[ProjectList.DeployAspect(0x7FE2)]= 205;
			pathAvailable[ProjectList.DeployAspect(0x7FF9)]= 206;
			pathAvailable[ProjectList.DeployAspect(0x7D0D)]= 207;
			pathAvailable[ProjectList.DeployAspect(0x8019)]= 208;
			pathAvailable[ProjectList.DeployAspect(0x805D)]= 209;
			pathAvailable[ProjectList.DeployAspect(0x8026)]= 210;
			pathAvailable[ProjectList.DeployAspect(0x8033)]= 211;
			pathAvailable[ProjectList.DeployAspect(0x806A)]= 212;
			pathAvailable[ProjectList.DeployAspect(0x804A)]= 213;
			pathAvailable[ProjectList.DeployAspect(0x7C83)]= 214;
			pathAvailable[ProjectList.DeployAspect(0x7BCF)]= 215;
			pathAvailable[ProjectList.DeployAspect(0x80BB)]= 216;
			pathAvailable[ProjectList.DeployAspect(0x8084)]= 217;
			pathAvailable[ProjectList.DeployAspect(0x8091)]= 218;
			pathAvailable[ProjectList.DeployAspect(0x80A8)]= 219;
			pathAvailable[ProjectList.DeployAspect(0x80C8)]= 220;
			pathAvailable[ProjectList.DeployAspect(0x7CB0)]= 221;
			// This is the highest number written. The values therefore lie between 0 and 222.
			// Because of replaced keys, they are not every number in that range, and Count can be
			// below 223.
			pathAvailable[ProjectList.DeployAspect(0x80D5)]= 222;
		}
	}
}
