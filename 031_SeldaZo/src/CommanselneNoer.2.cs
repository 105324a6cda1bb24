/*
 * Builds a shared table that maps strings to integer codes and gives each new CommanselneNoer
 * instance two fixed starting values. The constructor runs after the implicit parameterless
 * SolutionEditor constructor and assigns previousData and NavigateQueue. ReducePath replaces the
 * static nodeEnabled field with a new Dictionary<string, int>. It then fills the table in one
 * fixed sequence: each key is the string EditorTable.CloneMenu returns for an integer argument,
 * and each value is the line's code, counting from 0 up to 222. Because nodeEnabled is static, all
 * instances share the table from the latest ReducePath call, so code that reads it depends on that
 * call having run first.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class CommanselneNoer : SolutionEditor
    {

        /// <summary>
        /// The parameterless SolutionEditor constructor runs before the body, so any value it or a
        /// field initializer gave previousData or NavigateQueue is replaced here. The constructor
        /// is internal, so only code in the same assembly can create an instance this way.
        /// </summary>
        internal CommanselneNoer()
        {
            // The constructor takes no arguments, so every instance built through it starts with
            // previousData at 2048 and NavigateQueue at 256. Nothing else is set here, so all
            // other state keeps whatever the base constructor or field declarations gave it.
            this.previousData = 2048;
            this.NavigateQueue = 256;
        }

        /// <summary>
        /// The method is static and takes no parameters, so it touches no instance state. It uses
        /// only the shared nodeEnabled field and EditorTable.CloneMenu, and each call rebuilds the
        /// whole table from scratch.
        /// </summary>
        private static void ReducePath()
        {
            // A new dictionary is created before any entry is added, so entries from an earlier
            // call are discarded rather than merged. Code still holding the old reference keeps
            // seeing the old table. Keys are compared with the default string comparer, which is
            // ordinal and case-sensitive.
            CommanselneNoer.nodeEnabled = new Dictionary<string, int>();
            // Each line stores the next code in order. For example, the string from
            // CloneMenu(31891) maps to 0, the one from CloneMenu(31902) maps to 1, and so on.
            // Assigning through the indexer adds a new key, or overwrites an existing one without
            // throwing, which matters where a key repeats below.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31891)] = 0;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31902)] = 1;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31915)] = 2;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31932)] = 3;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31953)] = 4;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31966)] = 5;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31981)] = 6;
            // The arguments are not in ascending order, and the codes do not follow them. Each
            // code is a literal written on its line rather than counted, so adding or moving a
            // line changes no other entry's code. Keeping the codes consecutive depends on whoever
            // edits the list.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32770)] = 7;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32021)] = 8;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32040)] = 9;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32061)] = 10;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32078)] = 11;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32087)] = 12;
            // CloneMenu(32098) is called again for code 140. If both calls return the same string,
            // the 13 written here is overwritten, so the key ends up mapping to 140 and no key
            // maps to 13.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32098)] = 13;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32111)] = 14;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32124)] = 15;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32135)] = 16;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32144)] = 17;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32151)] = 18;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32158)] = 19;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32169)] = 20;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32178)] = 21;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32187)] = 22;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32194)] = 23;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32205)] = 24;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32216)] = 25;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32225)] = 26;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32236)] = 27;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32255)] = 28;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32264)] = 29;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32275)] = 30;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32290)] = 31;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32307)] = 32;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32312)] = 33;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32315)] = 34;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32318)] = 35;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32321)] = 36;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32324)] = 37;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32327)] = 38;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32330)] = 39;
            // The argument drops to 166 here, and later to 163 for code 54, far below its
            // neighbours. The code still comes only from this line, so code 40 directly follows 39
            // regardless of the argument.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(166)] = 40;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32333)] = 41;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32336)] = 42;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32339)] = 43;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32342)] = 44;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32345)] = 45;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32348)] = 46;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32351)] = 47;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32354)] = 48;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32357)] = 49;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32360)] = 50;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32363)] = 51;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32366)] = 52;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32369)] = 53;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(163)] = 54;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32372)] = 55;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32375)] = 56;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32378)] = 57;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32381)] = 58;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32384)] = 59;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32407)] = 60;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32426)] = 61;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32451)] = 62;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32474)] = 63;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33192)] = 64;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32514)] = 65;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32517)] = 66;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32520)] = 67;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(30634)] = 68;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32523)] = 69;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32526)] = 70;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(31032)] = 71;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32529)] = 72;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32532)] = 73;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32535)] = 74;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32538)] = 75;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32541)] = 76;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32544)] = 77;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32547)] = 78;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32550)] = 79;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32553)] = 80;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32556)] = 81;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32559)] = 82;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32562)] = 83;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32565)] = 84;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32568)] = 85;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32571)] = 86;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32574)] = 87;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32577)] = 88;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32580)] = 89;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32583)] = 90;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32586)] = 91;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32605)] = 92;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32612)] = 93;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32633)] = 94;
            // CloneMenu(33004) is passed here and again for codes 97, 109, 111, 112, 117 and 125.
            // When these calls return equal strings, each write replaces the previous one. After
            // the method returns, that key holds 125, and codes 95, 97, 109, 111, 112 and 117
            // belong to no key.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33004)] = 95;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(38978)] = 96;
            // This is the second of seven writes for CloneMenu(33004). It replaces the 95 written
            // two lines above, and a later write replaces it in turn. A lookup run while the
            // method is still executing could therefore see an intermediate code, but once the
            // method returns only the last write remains.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33004)] = 97;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33017)] = 98;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32725)] = 99;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33046)] = 100;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33127)] = 101;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32924)] = 102;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32937)] = 103;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33214)] = 104;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33144)] = 105;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34238)] = 106;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32845)] = 107;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33446)] = 108;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33004)] = 109;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34351)] = 110;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33004)] = 111;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33004)] = 112;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32495)] = 113;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32000)] = 114;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32793)] = 115;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33071)] = 116;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33004)] = 117;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32911)] = 118;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33379)] = 119;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33235)] = 120;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33599)] = 121;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34703)] = 122;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32872)] = 123;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33524)] = 124;
            // This is the last write for CloneMenu(33004), so its 125 is the code that key keeps.
            // Moving this line above another 33004 line would change which code survives, so the
            // order of these lines is part of the table's meaning.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33004)] = 125;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34816)] = 126;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34332)] = 127;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32654)] = 128;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32675)] = 129;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32684)] = 130;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32753)] = 131;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32718)] = 132;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33704)] = 133;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32738)] = 134;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33289)] = 135;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33880)] = 136;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33397)] = 137;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32818)] = 138;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33573)] = 139;
            // This is the second write for CloneMenu(32098), first made with code 13. With equal
            // strings this later write wins, so the key reads 140. Reordering these two lines
            // would instead leave the key at 13 and orphan code 140.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32098)] = 140;
            // From here to the end, every argument differs from all earlier ones. Each remaining
            // code from 141 to 222 therefore gets its own key, unless CloneMenu returns equal
            // strings for two different arguments, in which case the later line again overwrites
            // the earlier one.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33797)] = 141;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33246)] = 142;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33723)] = 143;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33640)] = 144;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33774)] = 145;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33853)] = 146;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33203)] = 147;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33594)] = 148;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32985)] = 149;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(32956)] = 150;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33315)] = 151;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33550)] = 152;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33451)] = 153;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33098)] = 154;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33670)] = 155;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33625)] = 156;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33747)] = 157;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33167)] = 158;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33954)] = 159;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33899)] = 160;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33912)] = 161;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33978)] = 162;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33935)] = 163;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33967)] = 164;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33392)] = 165;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33991)] = 166;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34063)] = 167;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34008)] = 168;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34021)] = 169;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34044)] = 170;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34131)] = 171;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34076)] = 172;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34089)] = 173;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34112)] = 174;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33618)] = 175;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34144)] = 176;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34212)] = 177;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34157)] = 178;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34170)] = 179;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34225)] = 180;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34193)] = 181;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33836)] = 182;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33433)] = 183;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34306)] = 184;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34251)] = 185;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34264)] = 186;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34287)] = 187;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34319)] = 188;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33659)] = 189;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33529)] = 190;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34419)] = 191;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34364)] = 192;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34377)] = 193;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34443)] = 194;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34400)] = 195;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34432)] = 196;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33476)] = 197;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34456)] = 198;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34528)] = 199;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34473)] = 200;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34486)] = 201;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34509)] = 202;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34596)] = 203;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34541)] = 204;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34554)] = 205;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34577)] = 206;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33829)] = 207;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34609)] = 208;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34677)] = 209;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34622)] = 210;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34635)] = 211;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34690)] = 212;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34658)] = 213;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33691)] = 214;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33511)] = 215;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34771)] = 216;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34716)] = 217;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34729)] = 218;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34752)] = 219;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34784)] = 220;
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(33736)] = 221;
            // This last entry gives CloneMenu(34797) code 222, the highest, so valid codes run
            // from 0 to 222. The method makes 223 writes, and seven of them repeat an earlier
            // argument: six for 33004 and one for 32098. That leaves at most 216 keys when equal
            // arguments yield equal strings, and fewer if different arguments yield equal strings.
            CommanselneNoer.nodeEnabled[EditorTable.CloneMenu(34797)] = 222;
        }
    }
}
