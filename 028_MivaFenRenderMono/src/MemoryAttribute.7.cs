/*
 * Builds two static lookup tables that turn strings returned by IconManager.UpdateDrive into
 * integer indexes from 0 to 222. ExitImage fills captionHeader and HideSymbol fills nextHandler.
 * Each method creates a fresh Dictionary, stores it in its field, then makes 223 indexer writes
 * with the values in ascending order, so a later write under an equal key replaces the earlier
 * value. The two methods use the same argument list except at value 140, which makes the finished
 * tables differ in two keys. Both fields stay null until their builder runs, and both builders are
 * private, so only code inside MemoryAttribute can fill them.
 */
using MivaFen;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Derives from MenuItemSite, but every member declared here is static. The tables therefore
	/// belong to the type rather than to an instance, and all instances see whatever dictionary the
	/// most recent builder call stored.
	/// </summary>
	internal class MemoryAttribute : MenuItemSite
	{
		/// <summary>
		/// Maps each string from UpdateDrive to the value it was last written with in ExitImage, or
		/// holds null if ExitImage has not run yet, so reading through it first would dereference
		/// null. Values span 0 to 222, but some values cannot be reached by any key, because a
		/// repeated key keeps only its final value.
		/// </summary>
		static Dictionary<string, int> captionHeader;
		/// <summary>
		/// Has the same shape as captionHeader but is filled by HideSymbol. At value 140 HideSymbol
		/// passes 0x727b, so in this table that key ends at 140 rather than 13, and the string from
		/// 0x793f is never added.
		/// </summary>
		static Dictionary<string, int> nextHandler;

		/// <summary>
		/// Rebuilds captionHeader from scratch on every call, throwing away the previous dictionary
		/// and everything in it. The keys depend only on what UpdateDrive returns for the fixed
		/// arguments below. Apart from building that string, the method reads no other input.
		/// </summary>
		static void ExitImage ()
		{
			// A Dictionary<string, int> with no comparer argument uses the default string
			// equality, which is ordinal and case-sensitive. Two keys must match character for
			// character to be treated as the same. If UpdateDrive returned null, the indexer would
			// throw ArgumentNullException at that line.
			captionHeader = new Dictionary<string, int>();
			// The indexer setter adds a missing key or silently overwrites an existing one. This
			// lets the repeated arguments further down replace earlier values instead of throwing,
			// which is what Add would do on a duplicate.
			captionHeader[IconManager.UpdateDrive(0x71ac)] = 0;
			// Worked example: once ExitImage finishes, indexing captionHeader with
			// UpdateDrive(0x71b7) returns 1, as long as no later line in the method writes an
			// equal string.
			captionHeader[IconManager.UpdateDrive(0x71b7)] = 1;
			captionHeader[IconManager.UpdateDrive(0x71c4)] = 2;
			captionHeader[IconManager.UpdateDrive(0x71d5)] = 3;
			captionHeader[IconManager.UpdateDrive(0x71ea)] = 4;
			captionHeader[IconManager.UpdateDrive(0x71f7)] = 5;
			captionHeader[IconManager.UpdateDrive(0x7206)] = 6;
			captionHeader[IconManager.UpdateDrive(0x7527)] = 7;
			captionHeader[IconManager.UpdateDrive(0x722e)] = 8;
			captionHeader[IconManager.UpdateDrive(0x7241)] = 9;
			captionHeader[IconManager.UpdateDrive(0x7256)] = 10;
			captionHeader[IconManager.UpdateDrive(0x7267)] = 11;
			captionHeader[IconManager.UpdateDrive(0x7270)] = 12;
			captionHeader[IconManager.UpdateDrive(0x727b)] = 13;
			captionHeader[IconManager.UpdateDrive(0x7288)] = 14;
			captionHeader[IconManager.UpdateDrive(0x7295)] = 15;
			captionHeader[IconManager.UpdateDrive(0x72a0)] = 16;
			captionHeader[IconManager.UpdateDrive(0x72a9)] = 17;
			captionHeader[IconManager.UpdateDrive(0x72b0)] = 18;
			captionHeader[IconManager.UpdateDrive(0x72b7)] = 19;
			captionHeader[IconManager.UpdateDrive(0x72c2)] = 20;
			captionHeader[IconManager.UpdateDrive(0x72cb)] = 21;
			captionHeader[IconManager.UpdateDrive(0x72d4)] = 22;
			captionHeader[IconManager.UpdateDrive(0x72db)] = 23;
			captionHeader[IconManager.UpdateDrive(0x72e6)] = 24;
			captionHeader[IconManager.UpdateDrive(0x72f1)] = 25;
			captionHeader[IconManager.UpdateDrive(0x72fa)] = 26;
			captionHeader[IconManager.UpdateDrive(0x7305)] = 27;
			captionHeader[IconManager.UpdateDrive(0x7318)] = 28;
			captionHeader[IconManager.UpdateDrive(0x7321)] = 29;
			captionHeader[IconManager.UpdateDrive(0x732c)] = 30;
			captionHeader[IconManager.UpdateDrive(0x733b)] = 31;
			captionHeader[IconManager.UpdateDrive(0x734c)] = 32;
			captionHeader[IconManager.UpdateDrive(0x7351)] = 33;
			captionHeader[IconManager.UpdateDrive(0x7354)] = 34;
			captionHeader[IconManager.UpdateDrive(0x7357)] = 35;
			captionHeader[IconManager.UpdateDrive(0x735a)] = 36;
			captionHeader[IconManager.UpdateDrive(0x735d)] = 37;
			captionHeader[IconManager.UpdateDrive(0x7360)] = 38;
			captionHeader[IconManager.UpdateDrive(0x7363)] = 39;
			captionHeader[IconManager.UpdateDrive(0x7366)] = 40;
			captionHeader[IconManager.UpdateDrive(0x7369)] = 41;
			captionHeader[IconManager.UpdateDrive(0x736c)] = 42;
			captionHeader[IconManager.UpdateDrive(0x736f)] = 43;
			captionHeader[IconManager.UpdateDrive(0x7372)] = 44;
			captionHeader[IconManager.UpdateDrive(0x7375)] = 45;
			captionHeader[IconManager.UpdateDrive(0x7378)] = 46;
			captionHeader[IconManager.UpdateDrive(0x737b)] = 47;
			captionHeader[IconManager.UpdateDrive(0x737e)] = 48;
			captionHeader[IconManager.UpdateDrive(0x7381)] = 49;
			captionHeader[IconManager.UpdateDrive(0x7384)] = 50;
			captionHeader[IconManager.UpdateDrive(0x7387)] = 51;
			captionHeader[IconManager.UpdateDrive(0x738a)] = 52;
			captionHeader[IconManager.UpdateDrive(0x738d)] = 53;
			captionHeader[IconManager.UpdateDrive(0x7390)] = 54;
			captionHeader[IconManager.UpdateDrive(0x7393)] = 55;
			captionHeader[IconManager.UpdateDrive(0x7396)] = 56;
			captionHeader[IconManager.UpdateDrive(0x7399)] = 57;
			captionHeader[IconManager.UpdateDrive(0x739c)] = 58;
			captionHeader[IconManager.UpdateDrive(0x739f)] = 59;
			captionHeader[IconManager.UpdateDrive(0x73b6)] = 60;
			captionHeader[IconManager.UpdateDrive(0x73c9)] = 61;
			captionHeader[IconManager.UpdateDrive(0x73e2)] = 62;
			captionHeader[IconManager.UpdateDrive(0x73f9)] = 63;
			captionHeader[IconManager.UpdateDrive(0x76cd)] = 64;
			captionHeader[IconManager.UpdateDrive(0x7421)] = 65;
			captionHeader[IconManager.UpdateDrive(0x7424)] = 66;
			captionHeader[IconManager.UpdateDrive(0x7427)] = 67;
			captionHeader[IconManager.UpdateDrive(0x742a)] = 68;
			captionHeader[IconManager.UpdateDrive(0x742d)] = 69;
			captionHeader[IconManager.UpdateDrive(0x7430)] = 70;
			captionHeader[IconManager.UpdateDrive(0x7433)] = 71;
			captionHeader[IconManager.UpdateDrive(0x7436)] = 72;
			captionHeader[IconManager.UpdateDrive(0x7439)] = 73;
			captionHeader[IconManager.UpdateDrive(0x743c)] = 74;
			captionHeader[IconManager.UpdateDrive(0x743f)] = 75;
			captionHeader[IconManager.UpdateDrive(0x7442)] = 76;
			captionHeader[IconManager.UpdateDrive(0x7445)] = 77;
			captionHeader[IconManager.UpdateDrive(0x7448)] = 78;
			captionHeader[IconManager.UpdateDrive(0x744b)] = 79;
			captionHeader[IconManager.UpdateDrive(0x744e)] = 80;
			captionHeader[IconManager.UpdateDrive(0x7451)] = 81;
			captionHeader[IconManager.UpdateDrive(0x7454)] = 82;
			captionHeader[IconManager.UpdateDrive(0x7457)] = 83;
			captionHeader[IconManager.UpdateDrive(0x745a)] = 84;
			captionHeader[IconManager.UpdateDrive(0x745d)] = 85;
			captionHeader[IconManager.UpdateDrive(0x7460)] = 86;
			captionHeader[IconManager.UpdateDrive(0x7463)] = 87;
			captionHeader[IconManager.UpdateDrive(0x7466)] = 88;
			captionHeader[IconManager.UpdateDrive(0x7469)] = 89;
			captionHeader[IconManager.UpdateDrive(0x746c)] = 90;
			captionHeader[IconManager.UpdateDrive(0x746f)] = 91;
			captionHeader[IconManager.UpdateDrive(0x7482)] = 92;
			captionHeader[IconManager.UpdateDrive(0x7489)] = 93;
			captionHeader[IconManager.UpdateDrive(0x749e)] = 94;
			// This is the first of seven writes that use 0x7611 in this method, carrying the
			// values 95, 97, 109, 111, 112, 117 and 125. Only the last one survives, so none of
			// the earlier six values can be found under any key in the finished table.
			captionHeader[IconManager.UpdateDrive(0x7611)] = 95;
			captionHeader[IconManager.UpdateDrive(0x8d67)] = 96;
			// Writes to the same key as value 95 two lines up, so 97 replaces 95 and the entry
			// count does not grow.
			captionHeader[IconManager.UpdateDrive(0x7611)] = 97;
			captionHeader[IconManager.UpdateDrive(0x761e)] = 98;
			captionHeader[IconManager.UpdateDrive(0x74fa)] = 99;
			captionHeader[IconManager.UpdateDrive(0x763b)] = 100;
			captionHeader[IconManager.UpdateDrive(0x768c)] = 101;
			captionHeader[IconManager.UpdateDrive(0x75c1)] = 102;
			captionHeader[IconManager.UpdateDrive(0x75ce)] = 103;
			captionHeader[IconManager.UpdateDrive(0x76e3)] = 104;
			captionHeader[IconManager.UpdateDrive(0x769d)] = 105;
			captionHeader[IconManager.UpdateDrive(0x7ae3)] = 106;
			captionHeader[IconManager.UpdateDrive(0x7572)] = 107;
			captionHeader[IconManager.UpdateDrive(0x77cb)] = 108;
			// Same key again, and its stored value moves from 97 to 109.
			captionHeader[IconManager.UpdateDrive(0x7611)] = 109;
			captionHeader[IconManager.UpdateDrive(0x7b54)] = 110;
			// This write and the next one hit the same key back to back. The key goes from 109 to
			// 111 and then to 112.
			captionHeader[IconManager.UpdateDrive(0x7611)] = 111;
			captionHeader[IconManager.UpdateDrive(0x7611)] = 112;
			captionHeader[IconManager.UpdateDrive(0x740e)] = 113;
			captionHeader[IconManager.UpdateDrive(0x7219)] = 114;
			captionHeader[IconManager.UpdateDrive(0x753e)] = 115;
			captionHeader[IconManager.UpdateDrive(0x7654)] = 116;
			// The key written for 95 now changes to 117.
			captionHeader[IconManager.UpdateDrive(0x7611)] = 117;
			captionHeader[IconManager.UpdateDrive(0x75b4)] = 118;
			captionHeader[IconManager.UpdateDrive(0x7788)] = 119;
			captionHeader[IconManager.UpdateDrive(0x76f8)] = 120;
			captionHeader[IconManager.UpdateDrive(0x7864)] = 121;
			captionHeader[IconManager.UpdateDrive(0x7cb4)] = 122;
			captionHeader[IconManager.UpdateDrive(0x758d)] = 123;
			captionHeader[IconManager.UpdateDrive(0x7819)] = 124;
			// This is the last write to the 0x7611 key, so it reads 125 after the method returns.
			// Seven writes to one key mean 223 writes leave at most 217 entries. There are fewer
			// if UpdateDrive gives equal strings for any other pair of arguments.
			captionHeader[IconManager.UpdateDrive(0x7611)] = 125;
			captionHeader[IconManager.UpdateDrive(0x7d25)] = 126;
			captionHeader[IconManager.UpdateDrive(0x7b41)] = 127;
			captionHeader[IconManager.UpdateDrive(0x74b3)] = 128;
			captionHeader[IconManager.UpdateDrive(0x74c8)] = 129;
			captionHeader[IconManager.UpdateDrive(0x74d1)] = 130;
			captionHeader[IconManager.UpdateDrive(0x7516)] = 131;
			captionHeader[IconManager.UpdateDrive(0x74f3)] = 132;
			captionHeader[IconManager.UpdateDrive(0x78cd)] = 133;
			captionHeader[IconManager.UpdateDrive(0x7507)] = 134;
			captionHeader[IconManager.UpdateDrive(0x772e)] = 135;
			captionHeader[IconManager.UpdateDrive(0x797d)] = 136;
			captionHeader[IconManager.UpdateDrive(0x779a)] = 137;
			captionHeader[IconManager.UpdateDrive(0x7557)] = 138;
			captionHeader[IconManager.UpdateDrive(0x784a)] = 139;
			// Here value 140 goes under the key from 0x793f. HideSymbol passes a different
			// argument at this point, so this key exists only in captionHeader.
			captionHeader[IconManager.UpdateDrive(0x793f)] = 140;
			captionHeader[IconManager.UpdateDrive(0x792a)] = 141;
			captionHeader[IconManager.UpdateDrive(0x7703)] = 142;
			captionHeader[IconManager.UpdateDrive(0x78e0)] = 143;
			captionHeader[IconManager.UpdateDrive(0x788d)] = 144;
			captionHeader[IconManager.UpdateDrive(0x7913)] = 145;
			captionHeader[IconManager.UpdateDrive(0x7962)] = 146;
			captionHeader[IconManager.UpdateDrive(0x76d8)] = 147;
			captionHeader[IconManager.UpdateDrive(0x785f)] = 148;
			captionHeader[IconManager.UpdateDrive(0x75fe)] = 149;
			captionHeader[IconManager.UpdateDrive(0x75e1)] = 150;
			captionHeader[IconManager.UpdateDrive(0x7748)] = 151;
			captionHeader[IconManager.UpdateDrive(0x7833)] = 152;
			captionHeader[IconManager.UpdateDrive(0x77d0)] = 153;
			captionHeader[IconManager.UpdateDrive(0x766f)] = 154;
			captionHeader[IconManager.UpdateDrive(0x78ab)] = 155;
			captionHeader[IconManager.UpdateDrive(0x787e)] = 156;
			captionHeader[IconManager.UpdateDrive(0x78f8)] = 157;
			captionHeader[IconManager.UpdateDrive(0x76b4)] = 158;
			captionHeader[IconManager.UpdateDrive(0x79c7)] = 159;
			captionHeader[IconManager.UpdateDrive(0x7990)] = 160;
			captionHeader[IconManager.UpdateDrive(0x799d)] = 161;
			captionHeader[IconManager.UpdateDrive(0x79df)] = 162;
			captionHeader[IconManager.UpdateDrive(0x79b4)] = 163;
			captionHeader[IconManager.UpdateDrive(0x79d4)] = 164;
			captionHeader[IconManager.UpdateDrive(0x7795)] = 165;
			captionHeader[IconManager.UpdateDrive(0x79ec)] = 166;
			captionHeader[IconManager.UpdateDrive(0x7a34)] = 167;
			captionHeader[IconManager.UpdateDrive(0x79fd)] = 168;
			captionHeader[IconManager.UpdateDrive(0x7a0a)] = 169;
			captionHeader[IconManager.UpdateDrive(0x7a21)] = 170;
			captionHeader[IconManager.UpdateDrive(0x7a78)] = 171;
			captionHeader[IconManager.UpdateDrive(0x7a41)] = 172;
			captionHeader[IconManager.UpdateDrive(0x7a4e)] = 173;
			captionHeader[IconManager.UpdateDrive(0x7a65)] = 174;
			captionHeader[IconManager.UpdateDrive(0x7877)] = 175;
			captionHeader[IconManager.UpdateDrive(0x7a85)] = 176;
			captionHeader[IconManager.UpdateDrive(0x7ac9)] = 177;
			captionHeader[IconManager.UpdateDrive(0x7a92)] = 178;
			captionHeader[IconManager.UpdateDrive(0x7a9f)] = 179;
			captionHeader[IconManager.UpdateDrive(0x7ad6)] = 180;
			captionHeader[IconManager.UpdateDrive(0x7ab6)] = 181;
			captionHeader[IconManager.UpdateDrive(0x7951)] = 182;
			captionHeader[IconManager.UpdateDrive(0x77be)] = 183;
			captionHeader[IconManager.UpdateDrive(0x7b27)] = 184;
			captionHeader[IconManager.UpdateDrive(0x7af0)] = 185;
			captionHeader[IconManager.UpdateDrive(0x7afd)] = 186;
			captionHeader[IconManager.UpdateDrive(0x7b14)] = 187;
			captionHeader[IconManager.UpdateDrive(0x7b34)] = 188;
			captionHeader[IconManager.UpdateDrive(0x78a0)] = 189;
			captionHeader[IconManager.UpdateDrive(0x781e)] = 190;
			captionHeader[IconManager.UpdateDrive(0x7b98)] = 191;
			captionHeader[IconManager.UpdateDrive(0x7b61)] = 192;
			captionHeader[IconManager.UpdateDrive(0x7b6e)] = 193;
			captionHeader[IconManager.UpdateDrive(0x7bb0)] = 194;
			captionHeader[IconManager.UpdateDrive(0x7b85)] = 195;
			captionHeader[IconManager.UpdateDrive(0x7ba5)] = 196;
			captionHeader[IconManager.UpdateDrive(0x77e9)] = 197;
			captionHeader[IconManager.UpdateDrive(0x7bbd)] = 198;
			captionHeader[IconManager.UpdateDrive(0x7c05)] = 199;
			captionHeader[IconManager.UpdateDrive(0x7bce)] = 200;
			captionHeader[IconManager.UpdateDrive(0x7bdb)] = 201;
			captionHeader[IconManager.UpdateDrive(0x7bf2)] = 202;
			captionHeader[IconManager.UpdateDrive(0x7c49)] = 203;
			captionHeader[IconManager.UpdateDrive(0x7c12)] = 204;
			captionHeader[IconManager.UpdateDrive(0x7c1f)] = 205;
			captionHeader[IconManager.UpdateDrive(0x7c36)] = 206;
			captionHeader[IconManager.UpdateDrive(0x794a)] = 207;
			captionHeader[IconManager.UpdateDrive(0x7c56)] = 208;
			captionHeader[IconManager.UpdateDrive(0x7c9a)] = 209;
			captionHeader[IconManager.UpdateDrive(0x7c63)] = 210;
			captionHeader[IconManager.UpdateDrive(0x7c70)] = 211;
			captionHeader[IconManager.UpdateDrive(0x7ca7)] = 212;
			captionHeader[IconManager.UpdateDrive(0x7c87)] = 213;
			captionHeader[IconManager.UpdateDrive(0x78c0)] = 214;
			captionHeader[IconManager.UpdateDrive(0x780c)] = 215;
			captionHeader[IconManager.UpdateDrive(0x7cf8)] = 216;
			captionHeader[IconManager.UpdateDrive(0x7cc1)] = 217;
			captionHeader[IconManager.UpdateDrive(0x7cce)] = 218;
			captionHeader[IconManager.UpdateDrive(0x7ce5)] = 219;
			captionHeader[IconManager.UpdateDrive(0x7d05)] = 220;
			captionHeader[IconManager.UpdateDrive(0x78ed)] = 221;
			// Last write of the method. The largest value either table can hold is 222, so any
			// index read from these tables falls in 0 to 222.
			captionHeader[IconManager.UpdateDrive(0x7d12)] = 222;
		}

		/// <summary>
		/// Rebuilds nextHandler using the same argument and value sequence as ExitImage, except at
		/// value 140. Nothing in the code checks that the two lists stay in step, so an edit to one
		/// list changes only its own table.
		/// </summary>
		static void HideSymbol ()
		{
			// The new dictionary is stored in the field before any entry is written, and the same
			// is true in ExitImage. If UpdateDrive throws partway through, the field is left
			// holding a partly filled dictionary, not null and not the previous table.
			nextHandler = new Dictionary<string, int>();
			// Values follow write order from 0 upward. For every key whose final write carries the
			// same value in both methods, nextHandler and captionHeader return the same number.
			nextHandler[IconManager.UpdateDrive(0x71ac)] = 0;
			// Worked example: after HideSymbol runs, nextHandler[UpdateDrive(0x71b7)] is 1, the
			// same result captionHeader gives for that string.
			nextHandler[IconManager.UpdateDrive(0x71b7)] = 1;
			nextHandler[IconManager.UpdateDrive(0x71c4)] = 2;
			nextHandler[IconManager.UpdateDrive(0x71d5)] = 3;
			nextHandler[IconManager.UpdateDrive(0x71ea)] = 4;
			nextHandler[IconManager.UpdateDrive(0x71f7)] = 5;
			nextHandler[IconManager.UpdateDrive(0x7206)] = 6;
			nextHandler[IconManager.UpdateDrive(0x7527)] = 7;
			nextHandler[IconManager.UpdateDrive(0x722e)] = 8;
			nextHandler[IconManager.UpdateDrive(0x7241)] = 9;
			nextHandler[IconManager.UpdateDrive(0x7256)] = 10;
			nextHandler[IconManager.UpdateDrive(0x7267)] = 11;
			nextHandler[IconManager.UpdateDrive(0x7270)] = 12;
			// This value is not final in this table. The same argument is written again for value
			// 140 later in this method, so nextHandler reads 140 for this key while captionHeader
			// keeps 13.
			nextHandler[IconManager.UpdateDrive(0x727b)] = 13;
			nextHandler[IconManager.UpdateDrive(0x7288)] = 14;
			nextHandler[IconManager.UpdateDrive(0x7295)] = 15;
			nextHandler[IconManager.UpdateDrive(0x72a0)] = 16;
			nextHandler[IconManager.UpdateDrive(0x72a9)] = 17;
			nextHandler[IconManager.UpdateDrive(0x72b0)] = 18;
			nextHandler[IconManager.UpdateDrive(0x72b7)] = 19;
			nextHandler[IconManager.UpdateDrive(0x72c2)] = 20;
			nextHandler[IconManager.UpdateDrive(0x72cb)] = 21;
			nextHandler[IconManager.UpdateDrive(0x72d4)] = 22;
			nextHandler[IconManager.UpdateDrive(0x72db)] = 23;
			nextHandler[IconManager.UpdateDrive(0x72e6)] = 24;
			nextHandler[IconManager.UpdateDrive(0x72f1)] = 25;
			nextHandler[IconManager.UpdateDrive(0x72fa)] = 26;
			nextHandler[IconManager.UpdateDrive(0x7305)] = 27;
			nextHandler[IconManager.UpdateDrive(0x7318)] = 28;
			nextHandler[IconManager.UpdateDrive(0x7321)] = 29;
			nextHandler[IconManager.UpdateDrive(0x732c)] = 30;
			nextHandler[IconManager.UpdateDrive(0x733b)] = 31;
			nextHandler[IconManager.UpdateDrive(0x734c)] = 32;
			nextHandler[IconManager.UpdateDrive(0x7351)] = 33;
			nextHandler[IconManager.UpdateDrive(0x7354)] = 34;
			nextHandler[IconManager.UpdateDrive(0x7357)] = 35;
			nextHandler[IconManager.UpdateDrive(0x735a)] = 36;
			nextHandler[IconManager.UpdateDrive(0x735d)] = 37;
			nextHandler[IconManager.UpdateDrive(0x7360)] = 38;
			nextHandler[IconManager.UpdateDrive(0x7363)] = 39;
			nextHandler[IconManager.UpdateDrive(0x7366)] = 40;
			nextHandler[IconManager.UpdateDrive(0x7369)] = 41;
			nextHandler[IconManager.UpdateDrive(0x736c)] = 42;
			nextHandler[IconManager.UpdateDrive(0x736f)] = 43;
			nextHandler[IconManager.UpdateDrive(0x7372)] = 44;
			nextHandler[IconManager.UpdateDrive(0x7375)] = 45;
			nextHandler[IconManager.UpdateDrive(0x7378)] = 46;
			nextHandler[IconManager.UpdateDrive(0x737b)] = 47;
			nextHandler[IconManager.UpdateDrive(0x737e)] = 48;
			nextHandler[IconManager.UpdateDrive(0x7381)] = 49;
			nextHandler[IconManager.UpdateDrive(0x7384)] = 50;
			nextHandler[IconManager.UpdateDrive(0x7387)] = 51;
			nextHandler[IconManager.UpdateDrive(0x738a)] = 52;
			nextHandler[IconManager.UpdateDrive(0x738d)] = 53;
			nextHandler[IconManager.UpdateDrive(0x7390)] = 54;
			nextHandler[IconManager.UpdateDrive(0x7393)] = 55;
			nextHandler[IconManager.UpdateDrive(0x7396)] = 56;
			nextHandler[IconManager.UpdateDrive(0x7399)] = 57;
			nextHandler[IconManager.UpdateDrive(0x739c)] = 58;
			nextHandler[IconManager.UpdateDrive(0x739f)] = 59;
			nextHandler[IconManager.UpdateDrive(0x73b6)] = 60;
			nextHandler[IconManager.UpdateDrive(0x73c9)] = 61;
			nextHandler[IconManager.UpdateDrive(0x73e2)] = 62;
			nextHandler[IconManager.UpdateDrive(0x73f9)] = 63;
			nextHandler[IconManager.UpdateDrive(0x76cd)] = 64;
			nextHandler[IconManager.UpdateDrive(0x7421)] = 65;
			nextHandler[IconManager.UpdateDrive(0x7424)] = 66;
			nextHandler[IconManager.UpdateDrive(0x7427)] = 67;
			nextHandler[IconManager.UpdateDrive(0x742a)] = 68;
			nextHandler[IconManager.UpdateDrive(0x742d)] = 69;
			nextHandler[IconManager.UpdateDrive(0x7430)] = 70;
			nextHandler[IconManager.UpdateDrive(0x7433)] = 71;
			nextHandler[IconManager.UpdateDrive(0x7436)] = 72;
			nextHandler[IconManager.UpdateDrive(0x7439)] = 73;
			nextHandler[IconManager.UpdateDrive(0x743c)] = 74;
			nextHandler[IconManager.UpdateDrive(0x743f)] = 75;
			nextHandler[IconManager.UpdateDrive(0x7442)] = 76;
			nextHandler[IconManager.UpdateDrive(0x7445)] = 77;
			nextHandler[IconManager.UpdateDrive(0x7448)] = 78;
			nextHandler[IconManager.UpdateDrive(0x744b)] = 79;
			nextHandler[IconManager.UpdateDrive(0x744e)] = 80;
			nextHandler[IconManager.UpdateDrive(0x7451)] = 81;
			nextHandler[IconManager.UpdateDrive(0x7454)] = 82;
			nextHandler[IconManager.UpdateDrive(0x7457)] = 83;
			nextHandler[IconManager.UpdateDrive(0x745a)] = 84;
			nextHandler[IconManager.UpdateDrive(0x745d)] = 85;
			nextHandler[IconManager.UpdateDrive(0x7460)] = 86;
			nextHandler[IconManager.UpdateDrive(0x7463)] = 87;
			nextHandler[IconManager.UpdateDrive(0x7466)] = 88;
			nextHandler[IconManager.UpdateDrive(0x7469)] = 89;
			nextHandler[IconManager.UpdateDrive(0x746c)] = 90;
			nextHandler[IconManager.UpdateDrive(0x746f)] = 91;
			nextHandler[IconManager.UpdateDrive(0x7482)] = 92;
			nextHandler[IconManager.UpdateDrive(0x7489)] = 93;
			nextHandler[IconManager.UpdateDrive(0x749e)] = 94;
			// The 0x7611 key receives the same seven writes as in ExitImage, for values 95 through
			// 125. It likewise ends at 125 once the method finishes.
			nextHandler[IconManager.UpdateDrive(0x7611)] = 95;
			nextHandler[IconManager.UpdateDrive(0x8d67)] = 96;
			nextHandler[IconManager.UpdateDrive(0x7611)] = 97;
			nextHandler[IconManager.UpdateDrive(0x761e)] = 98;
			nextHandler[IconManager.UpdateDrive(0x74fa)] = 99;
			nextHandler[IconManager.UpdateDrive(0x763b)] = 100;
			nextHandler[IconManager.UpdateDrive(0x768c)] = 101;
			nextHandler[IconManager.UpdateDrive(0x75c1)] = 102;
			nextHandler[IconManager.UpdateDrive(0x75ce)] = 103;
			nextHandler[IconManager.UpdateDrive(0x76e3)] = 104;
			nextHandler[IconManager.UpdateDrive(0x769d)] = 105;
			nextHandler[IconManager.UpdateDrive(0x7ae3)] = 106;
			nextHandler[IconManager.UpdateDrive(0x7572)] = 107;
			nextHandler[IconManager.UpdateDrive(0x77cb)] = 108;
			nextHandler[IconManager.UpdateDrive(0x7611)] = 109;
			nextHandler[IconManager.UpdateDrive(0x7b54)] = 110;
			nextHandler[IconManager.UpdateDrive(0x7611)] = 111;
			nextHandler[IconManager.UpdateDrive(0x7611)] = 112;
			nextHandler[IconManager.UpdateDrive(0x740e)] = 113;
			nextHandler[IconManager.UpdateDrive(0x7219)] = 114;
			nextHandler[IconManager.UpdateDrive(0x753e)] = 115;
			nextHandler[IconManager.UpdateDrive(0x7654)] = 116;
			nextHandler[IconManager.UpdateDrive(0x7611)] = 117;
			nextHandler[IconManager.UpdateDrive(0x75b4)] = 118;
			nextHandler[IconManager.UpdateDrive(0x7788)] = 119;
			nextHandler[IconManager.UpdateDrive(0x76f8)] = 120;
			nextHandler[IconManager.UpdateDrive(0x7864)] = 121;
			nextHandler[IconManager.UpdateDrive(0x7cb4)] = 122;
			nextHandler[IconManager.UpdateDrive(0x758d)] = 123;
			nextHandler[IconManager.UpdateDrive(0x7819)] = 124;
			nextHandler[IconManager.UpdateDrive(0x7611)] = 125;
			nextHandler[IconManager.UpdateDrive(0x7d25)] = 126;
			nextHandler[IconManager.UpdateDrive(0x7b41)] = 127;
			nextHandler[IconManager.UpdateDrive(0x74b3)] = 128;
			nextHandler[IconManager.UpdateDrive(0x74c8)] = 129;
			nextHandler[IconManager.UpdateDrive(0x74d1)] = 130;
			nextHandler[IconManager.UpdateDrive(0x7516)] = 131;
			nextHandler[IconManager.UpdateDrive(0x74f3)] = 132;
			nextHandler[IconManager.UpdateDrive(0x78cd)] = 133;
			nextHandler[IconManager.UpdateDrive(0x7507)] = 134;
			nextHandler[IconManager.UpdateDrive(0x772e)] = 135;
			nextHandler[IconManager.UpdateDrive(0x797d)] = 136;
			nextHandler[IconManager.UpdateDrive(0x779a)] = 137;
			nextHandler[IconManager.UpdateDrive(0x7557)] = 138;
			nextHandler[IconManager.UpdateDrive(0x784a)] = 139;
			// Reuses 0x727b, the argument already written for value 13, so 140 replaces 13 under
			// that key. No write in this method uses 0x793f, so that string has no entry here and
			// a lookup for it finds nothing. With this repeat and the six extra 0x7611 writes, at
			// most 216 distinct keys remain after 223 writes.
			nextHandler[IconManager.UpdateDrive(0x727b)] = 140;
			// From this line to the end, the arguments and values match ExitImage again one for
			// one. Keys written only once in this stretch get identical values in both tables.
			nextHandler[IconManager.UpdateDrive(0x792a)] = 141;
			nextHandler[IconManager.UpdateDrive(0x7703)] = 142;
			nextHandler[IconManager.UpdateDrive(0x78e0)] = 143;
			nextHandler[IconManager.UpdateDrive(0x788d)] = 144;
			nextHandler[IconManager.UpdateDrive(0x7913)] = 145;
			nextHandler[IconManager.UpdateDrive(0x7962)] = 146;
			nextHandler[IconManager.UpdateDrive(0x76d8)] = 147;
			nextHandler[IconManager.UpdateDrive(0x785f)] = 148;
			nextHandler[IconManager.UpdateDrive(0x75fe)] = 149;
			nextHandler[IconManager.UpdateDrive(0x75e1)] = 150;
			nextHandler[IconManager.UpdateDrive(0x7748)] = 151;
			nextHandler[IconManager.UpdateDrive(0x7833)] = 152;
			nextHandler[IconManager.UpdateDrive(0x77d0)] = 153;
			nextHandler[IconManager.UpdateDrive(0x766f)] = 154;
			nextHandler[IconManager.UpdateDrive(0x78ab)] = 155;
			nextHandler[IconManager.UpdateDrive(0x787e)] = 156;
			nextHandler[IconManager.UpdateDrive(0x78f8)] = 157;
			nextHandler[IconManager.UpdateDrive(0x76b4)] = 158;
			nextHandler[IconManager.UpdateDrive(0x79c7)] = 159;
			nextHandler[IconManager.UpdateDrive(0x7990)] = 160;
			nextHandler[IconManager.UpdateDrive(0x799d)] = 161;
			nextHandler[IconManager.UpdateDrive(0x79df)] = 162;
			nextHandler[IconManager.UpdateDrive(0x79b4)] = 163;
			nextHandler[IconManager.UpdateDrive(0x79d4)] = 164;
			nextHandler[IconManager.UpdateDrive(0x7795)] = 165;
			nextHandler[IconManager.UpdateDrive(0x79ec)] = 166;
			nextHandler[IconManager.UpdateDrive(0x7a34)] = 167;
			nextHandler[IconManager.UpdateDrive(0x79fd)] = 168;
			nextHandler[IconManager.UpdateDrive(0x7a0a)] = 169;
			nextHandler[IconManager.UpdateDrive(0x7a21)] = 170;
			nextHandler[IconManager.UpdateDrive(0x7a78)] = 171;
			nextHandler[IconManager.UpdateDrive(0x7a41)] = 172;
			nextHandler[IconManager.UpdateDrive(0x7a4e)] = 173;
			nextHandler[IconManager.UpdateDrive(0x7a65)] = 174;
			nextHandler[IconManager.UpdateDrive(0x7877)] = 175;
			nextHandler[IconManager.UpdateDrive(0x7a85)] = 176;
			nextHandler[IconManager.UpdateDrive(0x7ac9)] = 177;
			nextHandler[IconManager.UpdateDrive(0x7a92)] = 178;
			nextHandler[IconManager.UpdateDrive(0x7a9f)] = 179;
			nextHandler[IconManager.UpdateDrive(0x7ad6)] = 180;
			nextHandler[IconManager.UpdateDrive(0x7ab6)] = 181;
			nextHandler[IconManager.UpdateDrive(0x7951)] = 182;
			nextHandler[IconManager.UpdateDrive(0x77be)] = 183;
			nextHandler[IconManager.UpdateDrive(0x7b27)] = 184;
			nextHandler[IconManager.UpdateDrive(0x7af0)] = 185;
			nextHandler[IconManager.UpdateDrive(0x7afd)] = 186;
			nextHandler[IconManager.UpdateDrive(0x7b14)] = 187;
			nextHandler[IconManager.UpdateDrive(0x7b34)] = 188;
			nextHandler[IconManager.UpdateDrive(0x78a0)] = 189;
			nextHandler[IconManager.UpdateDrive(0x781e)] = 190;
			nextHandler[IconManager.UpdateDrive(0x7b98)] = 191;
			nextHandler[IconManager.UpdateDrive(0x7b61)] = 192;
			nextHandler[IconManager.UpdateDrive(0x7b6e)] = 193;
			nextHandler[IconManager.UpdateDrive(0x7bb0)] = 194;
			nextHandler[IconManager.UpdateDrive(0x7b85)] = 195;
			nextHandler[IconManager.UpdateDrive(0x7ba5)] = 196;
			nextHandler[IconManager.UpdateDrive(0x77e9)] = 197;
			nextHandler[IconManager.UpdateDrive(0x7bbd)] = 198;
			nextHandler[IconManager.UpdateDrive(0x7c05)] = 199;
			nextHandler[IconManager.UpdateDrive(0x7bce)] = 200;
			nextHandler[IconManager.UpdateDrive(0x7bdb)] = 201;
			nextHandler[IconManager.UpdateDrive(0x7bf2)] = 202;
			nextHandler[IconManager.UpdateDrive(0x7c49)] = 203;
			nextHandler[IconManager.UpdateDrive(0x7c12)] = 204;
			nextHandler[IconManager.UpdateDrive(0x7c1f)] = 205;
			nextHandler[IconManager.UpdateDrive(0x7c36)] = 206;
			nextHandler[IconManager.UpdateDrive(0x794a)] = 207;
			nextHandler[IconManager.UpdateDrive(0x7c56)] = 208;
			nextHandler[IconManager.UpdateDrive(0x7c9a)] = 209;
			nextHandler[IconManager.UpdateDrive(0x7c63)] = 210;
			nextHandler[IconManager.UpdateDrive(0x7c70)] = 211;
			nextHandler[IconManager.UpdateDrive(0x7ca7)] = 212;
			nextHandler[IconManager.UpdateDrive(0x7c87)] = 213;
			nextHandler[IconManager.UpdateDrive(0x78c0)] = 214;
			nextHandler[IconManager.UpdateDrive(0x780c)] = 215;
			nextHandler[IconManager.UpdateDrive(0x7cf8)] = 216;
			nextHandler[IconManager.UpdateDrive(0x7cc1)] = 217;
			nextHandler[IconManager.UpdateDrive(0x7cce)] = 218;
			nextHandler[IconManager.UpdateDrive(0x7ce5)] = 219;
			nextHandler[IconManager.UpdateDrive(0x7d05)] = 220;
			nextHandler[IconManager.UpdateDrive(0x78ed)] = 221;
			// After this final write nextHandler is complete. A string that UpdateDrive does not
			// return for any argument listed here has no entry in this table.
			nextHandler[IconManager.UpdateDrive(0x7d12)] = 222;
		}
	}
}
