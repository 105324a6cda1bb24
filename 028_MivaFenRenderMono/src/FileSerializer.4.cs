/*
 * Builds a static lookup from strings produced by GroupDictionary.PrintGroup to integer codes,
 * giving codes 0 through 0xde in the order the entries appear. ListBitmap is the only writer: each
 * call creates a new dictionary and fills it, so readers of managerInstance see null until it has
 * run once. Lookups use the dictionary's default string comparer, which is ordinal and
 * case-sensitive. Some PrintGroup arguments repeat, and because the indexer overwrites, the last
 * assignment for a given string is the one that stays.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	partial class FileSerializer : BitmapDictionary
	{
		/// <summary>
		/// Shared by every caller, because the field is static. It is null until ListBitmap runs
		/// and is replaced by a new instance on each later call. Code that keeps a reference to an
		/// older instance will not see the contents of the newer one.
		/// </summary>
		static Dictionary<string, int> managerInstance;

		/// <summary>
		/// Fills managerInstance with one assignment per entry, in order. For a repeated key, the
		/// order of the statements decides which code ends up in the map. Running it again rebuilds
		/// the same content in a new object rather than adding to the old one. It is not
		/// synchronized, so a reader on another thread can see a dictionary that is still being
		/// filled.
		/// </summary>
		static void ListBitmap()
		{
			// A fresh dictionary is created before filling, so entries from an earlier call never
			// mix with this one. It also means no leftover key can hold a stale code after a
			// rebuild.
			managerInstance = new Dictionary<string, int>();

			// Indexer assignment is used rather than Add, so a key that repeats replaces the
			// earlier value instead of throwing ArgumentException. A null string returned by
			// PrintGroup would still throw ArgumentNullException, because Dictionary does not
			// accept null keys.
			managerInstance[GroupDictionary.PrintGroup(0x71ac)] = 0x0000;
			// Each entry's code is one more than the one before it, so the codes follow the
			// position of the statement. Inserting or removing a line shifts the code of every
			// entry below it. Other code that depends on a given code would then get a different
			// key.
			managerInstance[GroupDictionary.PrintGroup(0x71b7)] = 0x0001;
			managerInstance[GroupDictionary.PrintGroup(0x71c4)] = 0x0002;
			managerInstance[GroupDictionary.PrintGroup(0x71d5)] = 0x0003;
			managerInstance[GroupDictionary.PrintGroup(0x71ea)] = 0x0004;
			managerInstance[GroupDictionary.PrintGroup(0x71f7)] = 0x0005;
			managerInstance[GroupDictionary.PrintGroup(0x7206)] = 0x0006;
			managerInstance[GroupDictionary.PrintGroup(0x7527)] = 0x0007;
			managerInstance[GroupDictionary.PrintGroup(0x722e)] = 0x0008;
			managerInstance[GroupDictionary.PrintGroup(0x7241)] = 0x0009;
			managerInstance[GroupDictionary.PrintGroup(0x7256)] = 0x000a;
			managerInstance[GroupDictionary.PrintGroup(0x7267)] = 0x000b;
			managerInstance[GroupDictionary.PrintGroup(0x7270)] = 0x000c;
			// The argument 0x727b is used again further down with code 0x8c. If PrintGroup returns
			// equal strings for equal arguments, this 0x0d entry is overwritten later. In that
			// case no key maps to 0x0d once the method finishes.
			managerInstance[GroupDictionary.PrintGroup(0x727b)] = 0x000d;
			managerInstance[GroupDictionary.PrintGroup(0x7288)] = 0x000e;
			managerInstance[GroupDictionary.PrintGroup(0x7295)] = 0x000f;
			managerInstance[GroupDictionary.PrintGroup(0x72a0)] = 0x0010;
			managerInstance[GroupDictionary.PrintGroup(0x72a9)] = 0x0011;
			managerInstance[GroupDictionary.PrintGroup(0x72b0)] = 0x0012;
			managerInstance[GroupDictionary.PrintGroup(0x72b7)] = 0x0013;
			managerInstance[GroupDictionary.PrintGroup(0x72c2)] = 0x0014;
			managerInstance[GroupDictionary.PrintGroup(0x72cb)] = 0x0015;
			managerInstance[GroupDictionary.PrintGroup(0x72d4)] = 0x0016;
			managerInstance[GroupDictionary.PrintGroup(0x72db)] = 0x0017;
			managerInstance[GroupDictionary.PrintGroup(0x72e6)] = 0x0018;
			managerInstance[GroupDictionary.PrintGroup(0x72f1)] = 0x0019;
			managerInstance[GroupDictionary.PrintGroup(0x72fa)] = 0x001a;
			managerInstance[GroupDictionary.PrintGroup(0x7305)] = 0x001b;
			managerInstance[GroupDictionary.PrintGroup(0x7318)] = 0x001c;
			managerInstance[GroupDictionary.PrintGroup(0x7321)] = 0x001d;
			managerInstance[GroupDictionary.PrintGroup(0x732c)] = 0x001e;
			managerInstance[GroupDictionary.PrintGroup(0x733b)] = 0x001f;
			managerInstance[GroupDictionary.PrintGroup(0x734c)] = 0x0020;
			managerInstance[GroupDictionary.PrintGroup(0x7351)] = 0x0021;
			managerInstance[GroupDictionary.PrintGroup(0x7354)] = 0x0022;
			managerInstance[GroupDictionary.PrintGroup(0x7357)] = 0x0023;
			managerInstance[GroupDictionary.PrintGroup(0x735a)] = 0x0024;
			managerInstance[GroupDictionary.PrintGroup(0x735d)] = 0x0025;
			managerInstance[GroupDictionary.PrintGroup(0x7360)] = 0x0026;
			managerInstance[GroupDictionary.PrintGroup(0x7363)] = 0x0027;
			managerInstance[GroupDictionary.PrintGroup(0x7366)] = 0x0028;
			managerInstance[GroupDictionary.PrintGroup(0x7369)] = 0x0029;
			managerInstance[GroupDictionary.PrintGroup(0x736c)] = 0x002a;
			managerInstance[GroupDictionary.PrintGroup(0x736f)] = 0x002b;
			managerInstance[GroupDictionary.PrintGroup(0x7372)] = 0x002c;
			managerInstance[GroupDictionary.PrintGroup(0x7375)] = 0x002d;
			managerInstance[GroupDictionary.PrintGroup(0x7378)] = 0x002e;
			managerInstance[GroupDictionary.PrintGroup(0x737b)] = 0x002f;
			managerInstance[GroupDictionary.PrintGroup(0x737e)] = 0x0030;
			managerInstance[GroupDictionary.PrintGroup(0x7381)] = 0x0031;
			managerInstance[GroupDictionary.PrintGroup(0x7384)] = 0x0032;
			managerInstance[GroupDictionary.PrintGroup(0x7387)] = 0x0033;
			managerInstance[GroupDictionary.PrintGroup(0x738a)] = 0x0034;
			managerInstance[GroupDictionary.PrintGroup(0x738d)] = 0x0035;
			managerInstance[GroupDictionary.PrintGroup(0x7390)] = 0x0036;
			managerInstance[GroupDictionary.PrintGroup(0x7393)] = 0x0037;
			managerInstance[GroupDictionary.PrintGroup(0x7396)] = 0x0038;
			managerInstance[GroupDictionary.PrintGroup(0x7399)] = 0x0039;
			managerInstance[GroupDictionary.PrintGroup(0x739c)] = 0x003a;
			managerInstance[GroupDictionary.PrintGroup(0x739f)] = 0x003b;
			managerInstance[GroupDictionary.PrintGroup(0x73b6)] = 0x003c;
			managerInstance[GroupDictionary.PrintGroup(0x73c9)] = 0x003d;
			managerInstance[GroupDictionary.PrintGroup(0x73e2)] = 0x003e;
			managerInstance[GroupDictionary.PrintGroup(0x73f9)] = 0x003f;
			managerInstance[GroupDictionary.PrintGroup(0x76cd)] = 0x0040;
			managerInstance[GroupDictionary.PrintGroup(0x7421)] = 0x0041;
			managerInstance[GroupDictionary.PrintGroup(0x7424)] = 0x0042;
			managerInstance[GroupDictionary.PrintGroup(0x7427)] = 0x0043;
			managerInstance[GroupDictionary.PrintGroup(0x742a)] = 0x0044;
			managerInstance[GroupDictionary.PrintGroup(0x742d)] = 0x0045;
			managerInstance[GroupDictionary.PrintGroup(0x7430)] = 0x0046;
			managerInstance[GroupDictionary.PrintGroup(0x7433)] = 0x0047;
			managerInstance[GroupDictionary.PrintGroup(0x7436)] = 0x0048;
			managerInstance[GroupDictionary.PrintGroup(0x7439)] = 0x0049;
			managerInstance[GroupDictionary.PrintGroup(0x743c)] = 0x004a;
			managerInstance[GroupDictionary.PrintGroup(0x743f)] = 0x004b;
			managerInstance[GroupDictionary.PrintGroup(0x7442)] = 0x004c;
			managerInstance[GroupDictionary.PrintGroup(0x7445)] = 0x004d;
			managerInstance[GroupDictionary.PrintGroup(0x7448)] = 0x004e;
			managerInstance[GroupDictionary.PrintGroup(0x744b)] = 0x004f;
			managerInstance[GroupDictionary.PrintGroup(0x744e)] = 0x0050;
			managerInstance[GroupDictionary.PrintGroup(0x7451)] = 0x0051;
			managerInstance[GroupDictionary.PrintGroup(0x7454)] = 0x0052;
			managerInstance[GroupDictionary.PrintGroup(0x7457)] = 0x0053;
			managerInstance[GroupDictionary.PrintGroup(0x745a)] = 0x0054;
			managerInstance[GroupDictionary.PrintGroup(0x745d)] = 0x0055;
			managerInstance[GroupDictionary.PrintGroup(0x7460)] = 0x0056;
			managerInstance[GroupDictionary.PrintGroup(0x7463)] = 0x0057;
			managerInstance[GroupDictionary.PrintGroup(0x7466)] = 0x0058;
			managerInstance[GroupDictionary.PrintGroup(0x7469)] = 0x0059;
			managerInstance[GroupDictionary.PrintGroup(0x746c)] = 0x005a;
			managerInstance[GroupDictionary.PrintGroup(0x746f)] = 0x005b;
			managerInstance[GroupDictionary.PrintGroup(0x7482)] = 0x005c;
			managerInstance[GroupDictionary.PrintGroup(0x7489)] = 0x005d;
			managerInstance[GroupDictionary.PrintGroup(0x749e)] = 0x005e;
			// 0x7611 is the first of several identical arguments in this run. It receives codes
			// 0x5f, 0x61, 0x6d, 0x6f, 0x70, 0x75 and 0x7d in turn. With equal strings for equal
			// arguments, only the final code 0x7d survives, and the earlier six codes have no key.
			managerInstance[GroupDictionary.PrintGroup(0x7611)] = 0x005f;
			managerInstance[GroupDictionary.PrintGroup(0x8d67)] = 0x0060;
			// This is the second assignment for 0x7611. It replaces 0x5f with 0x61 while leaving
			// the entry count unchanged, because the key is already present.
			managerInstance[GroupDictionary.PrintGroup(0x7611)] = 0x0061;
			managerInstance[GroupDictionary.PrintGroup(0x761e)] = 0x0062;
			managerInstance[GroupDictionary.PrintGroup(0x74fa)] = 0x0063;
			managerInstance[GroupDictionary.PrintGroup(0x763b)] = 0x0064;
			managerInstance[GroupDictionary.PrintGroup(0x768c)] = 0x0065;
			managerInstance[GroupDictionary.PrintGroup(0x75c1)] = 0x0066;
			managerInstance[GroupDictionary.PrintGroup(0x75ce)] = 0x0067;
			managerInstance[GroupDictionary.PrintGroup(0x76e3)] = 0x0068;
			managerInstance[GroupDictionary.PrintGroup(0x769d)] = 0x0069;
			managerInstance[GroupDictionary.PrintGroup(0x7ae3)] = 0x006a;
			managerInstance[GroupDictionary.PrintGroup(0x7572)] = 0x006b;
			managerInstance[GroupDictionary.PrintGroup(0x77cb)] = 0x006c;
			managerInstance[GroupDictionary.PrintGroup(0x7611)] = 0x006d;
			managerInstance[GroupDictionary.PrintGroup(0x7b54)] = 0x006e;
			managerInstance[GroupDictionary.PrintGroup(0x7611)] = 0x006f;
			// Two assignments for 0x7611 in a row mean 0x6f is stored and then at once replaced by
			// 0x70. Reordering these lines changes nothing for this key, because a later 0x7611
			// line overwrites both.
			managerInstance[GroupDictionary.PrintGroup(0x7611)] = 0x0070;
			managerInstance[GroupDictionary.PrintGroup(0x740e)] = 0x0071;
			managerInstance[GroupDictionary.PrintGroup(0x7219)] = 0x0072;
			managerInstance[GroupDictionary.PrintGroup(0x753e)] = 0x0073;
			managerInstance[GroupDictionary.PrintGroup(0x7654)] = 0x0074;
			managerInstance[GroupDictionary.PrintGroup(0x7611)] = 0x0075;
			managerInstance[GroupDictionary.PrintGroup(0x75b4)] = 0x0076;
			managerInstance[GroupDictionary.PrintGroup(0x7788)] = 0x0077;
			managerInstance[GroupDictionary.PrintGroup(0x76f8)] = 0x0078;
			managerInstance[GroupDictionary.PrintGroup(0x7864)] = 0x0079;
			managerInstance[GroupDictionary.PrintGroup(0x7cb4)] = 0x007a;
			managerInstance[GroupDictionary.PrintGroup(0x758d)] = 0x007b;
			managerInstance[GroupDictionary.PrintGroup(0x7819)] = 0x007c;
			// This is the last assignment for 0x7611, so its code 0x7d is the one a lookup of that
			// string returns once the method has finished. Moving any earlier 0x7611 line below
			// this one would change that result.
			managerInstance[GroupDictionary.PrintGroup(0x7611)] = 0x007d;
			managerInstance[GroupDictionary.PrintGroup(0x7d25)] = 0x007e;
			managerInstance[GroupDictionary.PrintGroup(0x7b41)] = 0x007f;
			managerInstance[GroupDictionary.PrintGroup(0x74b3)] = 0x0080;
			managerInstance[GroupDictionary.PrintGroup(0x74c8)] = 0x0081;
			managerInstance[GroupDictionary.PrintGroup(0x74d1)] = 0x0082;
			managerInstance[GroupDictionary.PrintGroup(0x7516)] = 0x0083;
			managerInstance[GroupDictionary.PrintGroup(0x74f3)] = 0x0084;
			managerInstance[GroupDictionary.PrintGroup(0x78cd)] = 0x0085;
			managerInstance[GroupDictionary.PrintGroup(0x7507)] = 0x0086;
			managerInstance[GroupDictionary.PrintGroup(0x772e)] = 0x0087;
			managerInstance[GroupDictionary.PrintGroup(0x797d)] = 0x0088;
			managerInstance[GroupDictionary.PrintGroup(0x779a)] = 0x0089;
			managerInstance[GroupDictionary.PrintGroup(0x7557)] = 0x008a;
			managerInstance[GroupDictionary.PrintGroup(0x784a)] = 0x008b;
			// This is the second use of 0x727b. It overwrites the 0x0d stored earlier, so a lookup
			// of that string yields 0x8c. The dictionary's Count does not grow for this entry.
			managerInstance[GroupDictionary.PrintGroup(0x727b)] = 0x008c;
			managerInstance[GroupDictionary.PrintGroup(0x792a)] = 0x008d;
			managerInstance[GroupDictionary.PrintGroup(0x7703)] = 0x008e;
			managerInstance[GroupDictionary.PrintGroup(0x78e0)] = 0x008f;
			managerInstance[GroupDictionary.PrintGroup(0x788d)] = 0x0090;
			managerInstance[GroupDictionary.PrintGroup(0x7913)] = 0x0091;
			managerInstance[GroupDictionary.PrintGroup(0x7962)] = 0x0092;
			managerInstance[GroupDictionary.PrintGroup(0x76d8)] = 0x0093;
			managerInstance[GroupDictionary.PrintGroup(0x785f)] = 0x0094;
			managerInstance[GroupDictionary.PrintGroup(0x75fe)] = 0x0095;
			managerInstance[GroupDictionary.PrintGroup(0x75e1)] = 0x0096;
			managerInstance[GroupDictionary.PrintGroup(0x7748)] = 0x0097;
			managerInstance[GroupDictionary.PrintGroup(0x7833)] = 0x0098;
			managerInstance[GroupDictionary.PrintGroup(0x77d0)] = 0x0099;
			managerInstance[GroupDictionary.PrintGroup(0x766f)] = 0x009a;
			managerInstance[GroupDictionary.PrintGroup(0x78ab)] = 0x009b;
			managerInstance[GroupDictionary.PrintGroup(0x787e)] = 0x009c;
			managerInstance[GroupDictionary.PrintGroup(0x78f8)] = 0x009d;
			managerInstance[GroupDictionary.PrintGroup(0x76b4)] = 0x009e;
			managerInstance[GroupDictionary.PrintGroup(0x79c7)] = 0x009f;
			managerInstance[GroupDictionary.PrintGroup(0x7990)] = 0x00a0;
			managerInstance[GroupDictionary.PrintGroup(0x799d)] = 0x00a1;
			managerInstance[GroupDictionary.PrintGroup(0x79df)] = 0x00a2;
			managerInstance[GroupDictionary.PrintGroup(0x79b4)] = 0x00a3;
			managerInstance[GroupDictionary.PrintGroup(0x79d4)] = 0x00a4;
			managerInstance[GroupDictionary.PrintGroup(0x7795)] = 0x00a5;
			managerInstance[GroupDictionary.PrintGroup(0x79ec)] = 0x00a6;
			managerInstance[GroupDictionary.PrintGroup(0x7a34)] = 0x00a7;
			managerInstance[GroupDictionary.PrintGroup(0x79fd)] = 0x00a8;
			managerInstance[GroupDictionary.PrintGroup(0x7a0a)] = 0x00a9;
			managerInstance[GroupDictionary.PrintGroup(0x7a21)] = 0x00aa;
			managerInstance[GroupDictionary.PrintGroup(0x7a78)] = 0x00ab;
			managerInstance[GroupDictionary.PrintGroup(0x7a41)] = 0x00ac;
			managerInstance[GroupDictionary.PrintGroup(0x7a4e)] = 0x00ad;
			managerInstance[GroupDictionary.PrintGroup(0x7a65)] = 0x00ae;
			managerInstance[GroupDictionary.PrintGroup(0x7877)] = 0x00af;
			managerInstance[GroupDictionary.PrintGroup(0x7a85)] = 0x00b0;
			managerInstance[GroupDictionary.PrintGroup(0x7ac9)] = 0x00b1;
			managerInstance[GroupDictionary.PrintGroup(0x7a92)] = 0x00b2;
			managerInstance[GroupDictionary.PrintGroup(0x7a9f)] = 0x00b3;
			managerInstance[GroupDictionary.PrintGroup(0x7ad6)] = 0x00b4;
			managerInstance[GroupDictionary.PrintGroup(0x7ab6)] = 0x00b5;
			managerInstance[GroupDictionary.PrintGroup(0x7951)] = 0x00b6;
			managerInstance[GroupDictionary.PrintGroup(0x77be)] = 0x00b7;
			managerInstance[GroupDictionary.PrintGroup(0x7b27)] = 0x00b8;
			managerInstance[GroupDictionary.PrintGroup(0x7af0)] = 0x00b9;
			managerInstance[GroupDictionary.PrintGroup(0x7afd)] = 0x00ba;
			managerInstance[GroupDictionary.PrintGroup(0x7b14)] = 0x00bb;
			managerInstance[GroupDictionary.PrintGroup(0x7b34)] = 0x00bc;
			managerInstance[GroupDictionary.PrintGroup(0x78a0)] = 0x00bd;
			managerInstance[GroupDictionary.PrintGroup(0x781e)] = 0x00be;
			managerInstance[GroupDictionary.PrintGroup(0x7b98)] = 0x00bf;
			managerInstance[GroupDictionary.PrintGroup(0x7b61)] = 0x00c0;
			managerInstance[GroupDictionary.PrintGroup(0x7b6e)] = 0x00c1;
			managerInstance[GroupDictionary.PrintGroup(0x7bb0)] = 0x00c2;
			managerInstance[GroupDictionary.PrintGroup(0x7b85)] = 0x00c3;
			managerInstance[GroupDictionary.PrintGroup(0x7ba5)] = 0x00c4;
			managerInstance[GroupDictionary.PrintGroup(0x77e9)] = 0x00c5;
			managerInstance[GroupDictionary.PrintGroup(0x7bbd)] = 0x00c6;
			managerInstance[GroupDictionary.PrintGroup(0x7c05)] = 0x00c7;
			managerInstance[GroupDictionary.PrintGroup(0x7bce)] = 0x00c8;
			managerInstance[GroupDictionary.PrintGroup(0x7bdb)] = 0x00c9;
			managerInstance[GroupDictionary.PrintGroup(0x7bf2)] = 0x00ca;
			managerInstance[GroupDictionary.PrintGroup(0x7c49)] = 0x00cb;
			managerInstance[GroupDictionary.PrintGroup(0x7c12)] = 0x00cc;
			managerInstance[GroupDictionary.PrintGroup(0x7c1f)] = 0x00cd;
			managerInstance[GroupDictionary.PrintGroup(0x7c36)] = 0x00ce;
			managerInstance[GroupDictionary.PrintGroup(0x794a)] = 0x00cf;
			managerInstance[GroupDictionary.PrintGroup(0x7c56)] = 0x00d0;
			managerInstance[GroupDictionary.PrintGroup(0x7c9a)] = 0x00d1;
			managerInstance[GroupDictionary.PrintGroup(0x7c63)] = 0x00d2;
			managerInstance[GroupDictionary.PrintGroup(0x7c70)] = 0x00d3;
			managerInstance[GroupDictionary.PrintGroup(0x7ca7)] = 0x00d4;
			managerInstance[GroupDictionary.PrintGroup(0x7c87)] = 0x00d5;
			managerInstance[GroupDictionary.PrintGroup(0x78c0)] = 0x00d6;
			managerInstance[GroupDictionary.PrintGroup(0x780c)] = 0x00d7;
			managerInstance[GroupDictionary.PrintGroup(0x7cf8)] = 0x00d8;
			managerInstance[GroupDictionary.PrintGroup(0x7cc1)] = 0x00d9;
			managerInstance[GroupDictionary.PrintGroup(0x7cce)] = 0x00da;
			managerInstance[GroupDictionary.PrintGroup(0x7ce5)] = 0x00db;
			managerInstance[GroupDictionary.PrintGroup(0x7d05)] = 0x00dc;
			managerInstance[GroupDictionary.PrintGroup(0x78ed)] = 0x00dd;
			// This final entry sets the highest code, 0xde, which is 222. That makes 223
			// assignments in total. The dictionary's Count is lower by one for each repeated key,
			// for example by at least seven when 0x7611 and 0x727b repeat as shown.
			managerInstance[GroupDictionary.PrintGroup(0x7d12)] = 0x00de;
		}
	}
}
