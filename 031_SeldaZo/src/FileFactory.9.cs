using System.Collections.Generic;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;

namespace SeldaZo
{
	internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// Rebuilds the name-to-code table held in childUserData. Each call replaces the whole
        /// table, so any entries other code added to the old one are dropped. Anyone still holding
        /// the old instance keeps reading it unchanged. Codes run from 0 to 222 in the order the
        /// rows are written, so each code is tied to its row. Inserting or removing a row shifts
        /// every code after it, and the parts that pick a drawing behaviour by code would then get
        /// a different one.
        /// </summary>
        private static void FindPlugin()
		{
             // The field points at the new, empty table before any row is written. A reader on
             // another thread during this method can therefore see a partly filled table, or touch
             // a Dictionary while it is being written. The method has to finish before any lookup.
             // The default string comparer is used, so names match ordinally and case-sensitively.
             childUserData = new Dictionary<string, int>();
            // Rows use indexer assignment rather than Add, so writing a key that is already
            // present replaces its value instead of throwing ArgumentException. If ViewDomain
            // returns null for an argument, the indexer throws ArgumentNullException and every row
            // after it is left unwritten.
            childUserData[FormInvoker.ViewDomain(31891)] = 0;
            childUserData[FormInvoker.ViewDomain(31902)] = 1;
            childUserData[FormInvoker.ViewDomain(31915)] = 2;
            childUserData[FormInvoker.ViewDomain(31932)] = 3;
            childUserData[FormInvoker.ViewDomain(31953)] = 4;
            childUserData[FormInvoker.ViewDomain(31966)] = 5;
            childUserData[FormInvoker.ViewDomain(31981)] = 6;
            // The code comes from the row's position, not from the argument. Here 32770 gets 7
            // while the smaller 32021 on the next row gets 8, so sorting the rows by argument
            // would renumber them.
            childUserData[FormInvoker.ViewDomain(32770)] = 7;
            childUserData[FormInvoker.ViewDomain(32021)] = 8;
            childUserData[FormInvoker.ViewDomain(32040)] = 9;
            childUserData[FormInvoker.ViewDomain(32061)] = 10;
            childUserData[FormInvoker.ViewDomain(32078)] = 11;
            childUserData[FormInvoker.ViewDomain(32087)] = 12;
            // The argument 32098 is passed again for code 140 further down. Since the later write
            // wins, this key holds 140 once the method returns, not 13, provided both calls return
            // equal strings.
            childUserData[FormInvoker.ViewDomain(32098)] = 13;
            childUserData[FormInvoker.ViewDomain(32111)] = 14;
            childUserData[FormInvoker.ViewDomain(32124)] = 15;
            childUserData[FormInvoker.ViewDomain(32135)] = 16;
            childUserData[FormInvoker.ViewDomain(32144)] = 17;
            childUserData[FormInvoker.ViewDomain(32151)] = 18;
            childUserData[FormInvoker.ViewDomain(32158)] = 19;
            childUserData[FormInvoker.ViewDomain(32169)] = 20;
            childUserData[FormInvoker.ViewDomain(32178)] = 21;
            childUserData[FormInvoker.ViewDomain(32187)] = 22;
            childUserData[FormInvoker.ViewDomain(32194)] = 23;
            childUserData[FormInvoker.ViewDomain(32205)] = 24;
            childUserData[FormInvoker.ViewDomain(32216)] = 25;
            childUserData[FormInvoker.ViewDomain(32225)] = 26;
            childUserData[FormInvoker.ViewDomain(32236)] = 27;
            childUserData[FormInvoker.ViewDomain(32255)] = 28;
            childUserData[FormInvoker.ViewDomain(32264)] = 29;
            childUserData[FormInvoker.ViewDomain(32275)] = 30;
            childUserData[FormInvoker.ViewDomain(32290)] = 31;
            childUserData[FormInvoker.ViewDomain(32307)] = 32;
            childUserData[FormInvoker.ViewDomain(32312)] = 33;
            childUserData[FormInvoker.ViewDomain(32315)] = 34;
            childUserData[FormInvoker.ViewDomain(32318)] = 35;
            childUserData[FormInvoker.ViewDomain(32321)] = 36;
            childUserData[FormInvoker.ViewDomain(32324)] = 37;
            childUserData[FormInvoker.ViewDomain(32327)] = 38;
            childUserData[FormInvoker.ViewDomain(32330)] = 39;
            childUserData[FormInvoker.ViewDomain(166)] = 40;
            childUserData[FormInvoker.ViewDomain(32333)] = 41;
            childUserData[FormInvoker.ViewDomain(32336)] = 42;
            childUserData[FormInvoker.ViewDomain(32339)] = 43;
            childUserData[FormInvoker.ViewDomain(32342)] = 44;
            childUserData[FormInvoker.ViewDomain(32345)] = 45;
            childUserData[FormInvoker.ViewDomain(32348)] = 46;
            childUserData[FormInvoker.ViewDomain(32351)] = 47;
            childUserData[FormInvoker.ViewDomain(32354)] = 48;
            childUserData[FormInvoker.ViewDomain(32357)] = 49;
            childUserData[FormInvoker.ViewDomain(32360)] = 50;
            childUserData[FormInvoker.ViewDomain(32363)] = 51;
            childUserData[FormInvoker.ViewDomain(32366)] = 52;
            childUserData[FormInvoker.ViewDomain(32369)] = 53;
            childUserData[FormInvoker.ViewDomain(163)] = 54;
            childUserData[FormInvoker.ViewDomain(32372)] = 55;
            childUserData[FormInvoker.ViewDomain(32375)] = 56;
            childUserData[FormInvoker.ViewDomain(32378)] = 57;
            childUserData[FormInvoker.ViewDomain(32381)] = 58;
            childUserData[FormInvoker.ViewDomain(32384)] = 59;
            childUserData[FormInvoker.ViewDomain(32407)] = 60;
            childUserData[FormInvoker.ViewDomain(32426)] = 61;
            childUserData[FormInvoker.ViewDomain(32451)] = 62;
            childUserData[FormInvoker.ViewDomain(32474)] = 63;
            childUserData[FormInvoker.ViewDomain(33192)] = 64;
            childUserData[FormInvoker.ViewDomain(32514)] = 65;
            childUserData[FormInvoker.ViewDomain(32517)] = 66;
            childUserData[FormInvoker.ViewDomain(32520)] = 67;
            childUserData[FormInvoker.ViewDomain(30634)] = 68;
            childUserData[FormInvoker.ViewDomain(32523)] = 69;
            childUserData[FormInvoker.ViewDomain(32526)] = 70;
            childUserData[FormInvoker.ViewDomain(31032)] = 71;
            childUserData[FormInvoker.ViewDomain(32529)] = 72;
            childUserData[FormInvoker.ViewDomain(32532)] = 73;
            childUserData[FormInvoker.ViewDomain(32535)] = 74;
            childUserData[FormInvoker.ViewDomain(32538)] = 75;
            childUserData[FormInvoker.ViewDomain(32541)] = 76;
            childUserData[FormInvoker.ViewDomain(32544)] = 77;
            childUserData[FormInvoker.ViewDomain(32547)] = 78;
            childUserData[FormInvoker.ViewDomain(32550)] = 79;
            childUserData[FormInvoker.ViewDomain(32553)] = 80;
            childUserData[FormInvoker.ViewDomain(32556)] = 81;
            childUserData[FormInvoker.ViewDomain(32559)] = 82;
            childUserData[FormInvoker.ViewDomain(32562)] = 83;
            childUserData[FormInvoker.ViewDomain(32565)] = 84;
            childUserData[FormInvoker.ViewDomain(32568)] = 85;
            childUserData[FormInvoker.ViewDomain(32571)] = 86;
            childUserData[FormInvoker.ViewDomain(32574)] = 87;
            childUserData[FormInvoker.ViewDomain(32577)] = 88;
            childUserData[FormInvoker.ViewDomain(32580)] = 89;
            childUserData[FormInvoker.ViewDomain(32583)] = 90;
            childUserData[FormInvoker.ViewDomain(32586)] = 91;
            childUserData[FormInvoker.ViewDomain(32605)] = 92;
            childUserData[FormInvoker.ViewDomain(32612)] = 93;
            childUserData[FormInvoker.ViewDomain(32633)] = 94;
            // The argument 33004 is passed for codes 95, 97, 109, 111, 112, 117 and 125. Each
            // write replaces the one before, so after the method returns that key holds 125.
            // Moving one of those rows below the row for 125 would change the stored value to
            // whichever of them comes last.
            childUserData[FormInvoker.ViewDomain(33004)] = 95;
            childUserData[FormInvoker.ViewDomain(38978)] = 96;
            childUserData[FormInvoker.ViewDomain(33004)] = 97;
            childUserData[FormInvoker.ViewDomain(33017)] = 98;
            childUserData[FormInvoker.ViewDomain(32725)] = 99;
            childUserData[FormInvoker.ViewDomain(33046)] = 100;
            childUserData[FormInvoker.ViewDomain(33127)] = 101;
            childUserData[FormInvoker.ViewDomain(32924)] = 102;
            childUserData[FormInvoker.ViewDomain(32937)] = 103;
            childUserData[FormInvoker.ViewDomain(33214)] = 104;
            childUserData[FormInvoker.ViewDomain(33144)] = 105;
            childUserData[FormInvoker.ViewDomain(34238)] = 106;
            childUserData[FormInvoker.ViewDomain(32845)] = 107;
            childUserData[FormInvoker.ViewDomain(33446)] = 108;
            childUserData[FormInvoker.ViewDomain(33004)] = 109;
            childUserData[FormInvoker.ViewDomain(34351)] = 110;
            childUserData[FormInvoker.ViewDomain(33004)] = 111;
            childUserData[FormInvoker.ViewDomain(33004)] = 112;
            childUserData[FormInvoker.ViewDomain(32495)] = 113;
            childUserData[FormInvoker.ViewDomain(32000)] = 114;
            childUserData[FormInvoker.ViewDomain(32793)] = 115;
            childUserData[FormInvoker.ViewDomain(33071)] = 116;
            childUserData[FormInvoker.ViewDomain(33004)] = 117;
            childUserData[FormInvoker.ViewDomain(32911)] = 118;
            childUserData[FormInvoker.ViewDomain(33379)] = 119;
            childUserData[FormInvoker.ViewDomain(33235)] = 120;
            childUserData[FormInvoker.ViewDomain(33599)] = 121;
            childUserData[FormInvoker.ViewDomain(34703)] = 122;
            childUserData[FormInvoker.ViewDomain(32872)] = 123;
            childUserData[FormInvoker.ViewDomain(33524)] = 124;
            childUserData[FormInvoker.ViewDomain(33004)] = 125;
            childUserData[FormInvoker.ViewDomain(34816)] = 126;
            childUserData[FormInvoker.ViewDomain(34332)] = 127;
            childUserData[FormInvoker.ViewDomain(32654)] = 128;
            childUserData[FormInvoker.ViewDomain(32675)] = 129;
            childUserData[FormInvoker.ViewDomain(32684)] = 130;
            childUserData[FormInvoker.ViewDomain(32753)] = 131;
            childUserData[FormInvoker.ViewDomain(32718)] = 132;
            childUserData[FormInvoker.ViewDomain(33704)] = 133;
            childUserData[FormInvoker.ViewDomain(32738)] = 134;
            childUserData[FormInvoker.ViewDomain(33289)] = 135;
            childUserData[FormInvoker.ViewDomain(33880)] = 136;
            childUserData[FormInvoker.ViewDomain(33397)] = 137;
            childUserData[FormInvoker.ViewDomain(32818)] = 138;
            childUserData[FormInvoker.ViewDomain(33573)] = 139;
            // Second use of the argument 32098, after the one for code 13. Being the later write,
            // this row decides the stored value: 140.
            childUserData[FormInvoker.ViewDomain(32098)] = 140;
            childUserData[FormInvoker.ViewDomain(33797)] = 141;
            childUserData[FormInvoker.ViewDomain(33246)] = 142;
            childUserData[FormInvoker.ViewDomain(33723)] = 143;
            childUserData[FormInvoker.ViewDomain(33640)] = 144;
            childUserData[FormInvoker.ViewDomain(33774)] = 145;
            childUserData[FormInvoker.ViewDomain(33853)] = 146;
            childUserData[FormInvoker.ViewDomain(33203)] = 147;
            childUserData[FormInvoker.ViewDomain(33594)] = 148;
            childUserData[FormInvoker.ViewDomain(32985)] = 149;
            childUserData[FormInvoker.ViewDomain(32956)] = 150;
            childUserData[FormInvoker.ViewDomain(33315)] = 151;
            childUserData[FormInvoker.ViewDomain(33550)] = 152;
            childUserData[FormInvoker.ViewDomain(33451)] = 153;
            childUserData[FormInvoker.ViewDomain(33098)] = 154;
            childUserData[FormInvoker.ViewDomain(33670)] = 155;
            childUserData[FormInvoker.ViewDomain(33625)] = 156;
            childUserData[FormInvoker.ViewDomain(33747)] = 157;
            childUserData[FormInvoker.ViewDomain(33167)] = 158;
            childUserData[FormInvoker.ViewDomain(33954)] = 159;
            childUserData[FormInvoker.ViewDomain(33899)] = 160;
            childUserData[FormInvoker.ViewDomain(33912)] = 161;
            childUserData[FormInvoker.ViewDomain(33978)] = 162;
            childUserData[FormInvoker.ViewDomain(33935)] = 163;
            childUserData[FormInvoker.ViewDomain(33967)] = 164;
            childUserData[FormInvoker.ViewDomain(33392)] = 165;
            childUserData[FormInvoker.ViewDomain(33991)] = 166;
            childUserData[FormInvoker.ViewDomain(34063)] = 167;
            childUserData[FormInvoker.ViewDomain(34008)] = 168;
            childUserData[FormInvoker.ViewDomain(34021)] = 169;
            childUserData[FormInvoker.ViewDomain(34044)] = 170;
            childUserData[FormInvoker.ViewDomain(34131)] = 171;
            childUserData[FormInvoker.ViewDomain(34076)] = 172;
            childUserData[FormInvoker.ViewDomain(34089)] = 173;
            childUserData[FormInvoker.ViewDomain(34112)] = 174;
            childUserData[FormInvoker.ViewDomain(33618)] = 175;
            childUserData[FormInvoker.ViewDomain(34144)] = 176;
            childUserData[FormInvoker.ViewDomain(34212)] = 177;
            childUserData[FormInvoker.ViewDomain(34157)] = 178;
            childUserData[FormInvoker.ViewDomain(34170)] = 179;
            childUserData[FormInvoker.ViewDomain(34225)] = 180;
            childUserData[FormInvoker.ViewDomain(34193)] = 181;
            childUserData[FormInvoker.ViewDomain(33836)] = 182;
            childUserData[FormInvoker.ViewDomain(33433)] = 183;
            childUserData[FormInvoker.ViewDomain(34306)] = 184;
            childUserData[FormInvoker.ViewDomain(34251)] = 185;
            childUserData[FormInvoker.ViewDomain(34264)] = 186;
            childUserData[FormInvoker.ViewDomain(34287)] = 187;
            childUserData[FormInvoker.ViewDomain(34319)] = 188;
            childUserData[FormInvoker.ViewDomain(33659)] = 189;
            childUserData[FormInvoker.ViewDomain(33529)] = 190;
            childUserData[FormInvoker.ViewDomain(34419)] = 191;
            childUserData[FormInvoker.ViewDomain(34364)] = 192;
            childUserData[FormInvoker.ViewDomain(34377)] = 193;
            childUserData[FormInvoker.ViewDomain(34443)] = 194;
            childUserData[FormInvoker.ViewDomain(34400)] = 195;
            childUserData[FormInvoker.ViewDomain(34432)] = 196;
            childUserData[FormInvoker.ViewDomain(33476)] = 197;
            childUserData[FormInvoker.ViewDomain(34456)] = 198;
            childUserData[FormInvoker.ViewDomain(34528)] = 199;
            childUserData[FormInvoker.ViewDomain(34473)] = 200;
            childUserData[FormInvoker.ViewDomain(34486)] = 201;
            childUserData[FormInvoker.ViewDomain(34509)] = 202;
            childUserData[FormInvoker.ViewDomain(34596)] = 203;
            childUserData[FormInvoker.ViewDomain(34541)] = 204;
            childUserData[FormInvoker.ViewDomain(34554)] = 205;
            childUserData[FormInvoker.ViewDomain(34577)] = 206;
            childUserData[FormInvoker.ViewDomain(33829)] = 207;
            childUserData[FormInvoker.ViewDomain(34609)] = 208;
            childUserData[FormInvoker.ViewDomain(34677)] = 209;
            childUserData[FormInvoker.ViewDomain(34622)] = 210;
            childUserData[FormInvoker.ViewDomain(34635)] = 211;
            childUserData[FormInvoker.ViewDomain(34690)] = 212;
            childUserData[FormInvoker.ViewDomain(34658)] = 213;
            childUserData[FormInvoker.ViewDomain(33691)] = 214;
            childUserData[FormInvoker.ViewDomain(33511)] = 215;
            childUserData[FormInvoker.ViewDomain(34771)] = 216;
            childUserData[FormInvoker.ViewDomain(34716)] = 217;
            childUserData[FormInvoker.ViewDomain(34729)] = 218;
            childUserData[FormInvoker.ViewDomain(34752)] = 219;
            childUserData[FormInvoker.ViewDomain(34784)] = 220;
            childUserData[FormInvoker.ViewDomain(33736)] = 221;
            // Last row. There are 223 writes in total, but 33004 appears seven times and 32098
            // twice. The table therefore holds at most 223 - 6 - 1 = 216 keys, and fewer if
            // different arguments happen to yield equal strings. Count is not the number of codes,
            // and the highest code stored is 222.
            childUserData[FormInvoker.ViewDomain(34797)] = 222;
        }
		
		/// <summary>
		/// Builds activeContainer from the same arguments and codes, row for row, as FindPlugin
		/// builds childUserData. The two are separate Dictionary instances, so changing or
		/// replacing one leaves the other untouched. A row edited in one method but not the other
		/// makes the same name map to different codes depending on which table is read.
		/// </summary>
		private static void UpdateActivator()
		{
            // As in FindPlugin, the field is switched to the empty table before filling. A lookup
            // made before this method returns may miss names or see a Dictionary mid-write.
            // Ordinal, case-sensitive matching comes from the default comparer.
            activeContainer = new Dictionary<string, int>();
            // Indexer assignment replaces an existing key's value instead of throwing. A null
            // returned by ViewDomain throws ArgumentNullException here and leaves the later rows
            // unwritten.
            activeContainer[FormInvoker.ViewDomain(31891)] = 0;
            activeContainer[FormInvoker.ViewDomain(31902)] = 1;
            activeContainer[FormInvoker.ViewDomain(31915)] = 2;
            activeContainer[FormInvoker.ViewDomain(31932)] = 3;
            activeContainer[FormInvoker.ViewDomain(31953)] = 4;
            activeContainer[FormInvoker.ViewDomain(31966)] = 5;
            activeContainer[FormInvoker.ViewDomain(31981)] = 6;
            // As in the other table, the code follows row order, not the argument: 32770 gets 7
            // and 32021 on the next row gets 8.
            activeContainer[FormInvoker.ViewDomain(32770)] = 7;
            activeContainer[FormInvoker.ViewDomain(32021)] = 8;
            activeContainer[FormInvoker.ViewDomain(32040)] = 9;
            activeContainer[FormInvoker.ViewDomain(32061)] = 10;
            activeContainer[FormInvoker.ViewDomain(32078)] = 11;
            activeContainer[FormInvoker.ViewDomain(32087)] = 12;
            // The argument 32098 recurs for code 140 below, and that later write decides this
            // key's final value.
            activeContainer[FormInvoker.ViewDomain(32098)] = 13;
            activeContainer[FormInvoker.ViewDomain(32111)] = 14;
            activeContainer[FormInvoker.ViewDomain(32124)] = 15;
            activeContainer[FormInvoker.ViewDomain(32135)] = 16;
            activeContainer[FormInvoker.ViewDomain(32144)] = 17;
            activeContainer[FormInvoker.ViewDomain(32151)] = 18;
            activeContainer[FormInvoker.ViewDomain(32158)] = 19;
            activeContainer[FormInvoker.ViewDomain(32169)] = 20;
            activeContainer[FormInvoker.ViewDomain(32178)] = 21;
            activeContainer[FormInvoker.ViewDomain(32187)] = 22;
            activeContainer[FormInvoker.ViewDomain(32194)] = 23;
            activeContainer[FormInvoker.ViewDomain(32205)] = 24;
            activeContainer[FormInvoker.ViewDomain(32216)] = 25;
            activeContainer[FormInvoker.ViewDomain(32225)] = 26;
            activeContainer[FormInvoker.ViewDomain(32236)] = 27;
            activeContainer[FormInvoker.ViewDomain(32255)] = 28;
            activeContainer[FormInvoker.ViewDomain(32264)] = 29;
            activeContainer[FormInvoker.ViewDomain(32275)] = 30;
            activeContainer[FormInvoker.ViewDomain(32290)] = 31;
            activeContainer[FormInvoker.ViewDomain(32307)] = 32;
            activeContainer[FormInvoker.ViewDomain(32312)] = 33;
            activeContainer[FormInvoker.ViewDomain(32315)] = 34;
            activeContainer[FormInvoker.ViewDomain(32318)] = 35;
            activeContainer[FormInvoker.ViewDomain(32321)] = 36;
            activeContainer[FormInvoker.ViewDomain(32324)] = 37;
            activeContainer[FormInvoker.ViewDomain(32327)] = 38;
            activeContainer[FormInvoker.ViewDomain(32330)] = 39;
            activeContainer[FormInvoker.ViewDomain(166)] = 40;
            activeContainer[FormInvoker.ViewDomain(32333)] = 41;
            activeContainer[FormInvoker.ViewDomain(32336)] = 42;
            activeContainer[FormInvoker.ViewDomain(32339)] = 43;
            activeContainer[FormInvoker.ViewDomain(32342)] = 44;
            activeContainer[FormInvoker.ViewDomain(32345)] = 45;
            activeContainer[FormInvoker.ViewDomain(32348)] = 46;
            activeContainer[FormInvoker.ViewDomain(32351)] = 47;
            activeContainer[FormInvoker.ViewDomain(32354)] = 48;
            activeContainer[FormInvoker.ViewDomain(32357)] = 49;
            activeContainer[FormInvoker.ViewDomain(32360)] = 50;
            activeContainer[FormInvoker.ViewDomain(32363)] = 51;
            activeContainer[FormInvoker.ViewDomain(32366)] = 52;
            activeContainer[FormInvoker.ViewDomain(32369)] = 53;
            activeContainer[FormInvoker.ViewDomain(163)] = 54;
            activeContainer[FormInvoker.ViewDomain(32372)] = 55;
            activeContainer[FormInvoker.ViewDomain(32375)] = 56;
            activeContainer[FormInvoker.ViewDomain(32378)] = 57;
            activeContainer[FormInvoker.ViewDomain(32381)] = 58;
            activeContainer[FormInvoker.ViewDomain(32384)] = 59;
            activeContainer[FormInvoker.ViewDomain(32407)] = 60;
            activeContainer[FormInvoker.ViewDomain(32426)] = 61;
            activeContainer[FormInvoker.ViewDomain(32451)] = 62;
            activeContainer[FormInvoker.ViewDomain(32474)] = 63;
            activeContainer[FormInvoker.ViewDomain(33192)] = 64;
            activeContainer[FormInvoker.ViewDomain(32514)] = 65;
            activeContainer[FormInvoker.ViewDomain(32517)] = 66;
            activeContainer[FormInvoker.ViewDomain(32520)] = 67;
            activeContainer[FormInvoker.ViewDomain(30634)] = 68;
            activeContainer[FormInvoker.ViewDomain(32523)] = 69;
            activeContainer[FormInvoker.ViewDomain(32526)] = 70;
            activeContainer[FormInvoker.ViewDomain(31032)] = 71;
            activeContainer[FormInvoker.ViewDomain(32529)] = 72;
            activeContainer[FormInvoker.ViewDomain(32532)] = 73;
            activeContainer[FormInvoker.ViewDomain(32535)] = 74;
            activeContainer[FormInvoker.ViewDomain(32538)] = 75;
            activeContainer[FormInvoker.ViewDomain(32541)] = 76;
            activeContainer[FormInvoker.ViewDomain(32544)] = 77;
            activeContainer[FormInvoker.ViewDomain(32547)] = 78;
            activeContainer[FormInvoker.ViewDomain(32550)] = 79;
            activeContainer[FormInvoker.ViewDomain(32553)] = 80;
            activeContainer[FormInvoker.ViewDomain(32556)] = 81;
            activeContainer[FormInvoker.ViewDomain(32559)] = 82;
            activeContainer[FormInvoker.ViewDomain(32562)] = 83;
            activeContainer[FormInvoker.ViewDomain(32565)] = 84;
            activeContainer[FormInvoker.ViewDomain(32568)] = 85;
            activeContainer[FormInvoker.ViewDomain(32571)] = 86;
            activeContainer[FormInvoker.ViewDomain(32574)] = 87;
            activeContainer[FormInvoker.ViewDomain(32577)] = 88;
            activeContainer[FormInvoker.ViewDomain(32580)] = 89;
            activeContainer[FormInvoker.ViewDomain(32583)] = 90;
            activeContainer[FormInvoker.ViewDomain(32586)] = 91;
            activeContainer[FormInvoker.ViewDomain(32605)] = 92;
            activeContainer[FormInvoker.ViewDomain(32612)] = 93;
            activeContainer[FormInvoker.ViewDomain(32633)] = 94;
            // 33004 is written here and again for 97, 109, 111, 112, 117 and 125. The key ends
            // holding 125, the value from its last row.
            activeContainer[FormInvoker.ViewDomain(33004)] = 95;
            activeContainer[FormInvoker.ViewDomain(38978)] = 96;
            activeContainer[FormInvoker.ViewDomain(33004)] = 97;
            activeContainer[FormInvoker.ViewDomain(33017)] = 98;
            activeContainer[FormInvoker.ViewDomain(32725)] = 99;
            activeContainer[FormInvoker.ViewDomain(33046)] = 100;
            activeContainer[FormInvoker.ViewDomain(33127)] = 101;
            activeContainer[FormInvoker.ViewDomain(32924)] = 102;
            activeContainer[FormInvoker.ViewDomain(32937)] = 103;
            activeContainer[FormInvoker.ViewDomain(33214)] = 104;
            activeContainer[FormInvoker.ViewDomain(33144)] = 105;
            activeContainer[FormInvoker.ViewDomain(34238)] = 106;
            activeContainer[FormInvoker.ViewDomain(32845)] = 107;
            activeContainer[FormInvoker.ViewDomain(33446)] = 108;
            activeContainer[FormInvoker.ViewDomain(33004)] = 109;
            activeContainer[FormInvoker.ViewDomain(34351)] = 110;
            activeContainer[FormInvoker.ViewDomain(33004)] = 111;
            activeContainer[FormInvoker.ViewDomain(33004)] = 112;
            activeContainer[FormInvoker.ViewDomain(32495)] = 113;
            activeContainer[FormInvoker.ViewDomain(32000)] = 114;
            activeContainer[FormInvoker.ViewDomain(32793)] = 115;
            activeContainer[FormInvoker.ViewDomain(33071)] = 116;
            activeContainer[FormInvoker.ViewDomain(33004)] = 117;
            activeContainer[FormInvoker.ViewDomain(32911)] = 118;
            activeContainer[FormInvoker.ViewDomain(33379)] = 119;
            activeContainer[FormInvoker.ViewDomain(33235)] = 120;
            activeContainer[FormInvoker.ViewDomain(33599)] = 121;
            activeContainer[FormInvoker.ViewDomain(34703)] = 122;
            activeContainer[FormInvoker.ViewDomain(32872)] = 123;
            activeContainer[FormInvoker.ViewDomain(33524)] = 124;
            activeContainer[FormInvoker.ViewDomain(33004)] = 125;
            activeContainer[FormInvoker.ViewDomain(34816)] = 126;
            activeContainer[FormInvoker.ViewDomain(34332)] = 127;
            activeContainer[FormInvoker.ViewDomain(32654)] = 128;
            activeContainer[FormInvoker.ViewDomain(32675)] = 129;
            activeContainer[FormInvoker.ViewDomain(32684)] = 130;
            activeContainer[FormInvoker.ViewDomain(32753)] = 131;
            activeContainer[FormInvoker.ViewDomain(32718)] = 132;
            activeContainer[FormInvoker.ViewDomain(33704)] = 133;
            activeContainer[FormInvoker.ViewDomain(32738)] = 134;
            activeContainer[FormInvoker.ViewDomain(33289)] = 135;
            activeContainer[FormInvoker.ViewDomain(33880)] = 136;
            activeContainer[FormInvoker.ViewDomain(33397)] = 137;
            activeContainer[FormInvoker.ViewDomain(32818)] = 138;
            activeContainer[FormInvoker.ViewDomain(33573)] = 139;
            // Second write for the argument 32098, so this key ends holding 140 rather than the 13
            // set earlier.
            activeContainer[FormInvoker.ViewDomain(32098)] = 140;
            activeContainer[FormInvoker.ViewDomain(33797)] = 141;
            activeContainer[FormInvoker.ViewDomain(33246)] = 142;
            activeContainer[FormInvoker.ViewDomain(33723)] = 143;
            activeContainer[FormInvoker.ViewDomain(33640)] = 144;
            activeContainer[FormInvoker.ViewDomain(33774)] = 145;
            activeContainer[FormInvoker.ViewDomain(33853)] = 146;
            activeContainer[FormInvoker.ViewDomain(33203)] = 147;
            activeContainer[FormInvoker.ViewDomain(33594)] = 148;
            activeContainer[FormInvoker.ViewDomain(32985)] = 149;
            activeContainer[FormInvoker.ViewDomain(32956)] = 150;
            activeContainer[FormInvoker.ViewDomain(33315)] = 151;
            activeContainer[FormInvoker.ViewDomain(33550)] = 152;
            activeContainer[FormInvoker.ViewDomain(33451)] = 153;
            activeContainer[FormInvoker.ViewDomain(33098)] = 154;
            activeContainer[FormInvoker.ViewDomain(33670)] = 155;
            activeContainer[FormInvoker.ViewDomain(33625)] = 156;
            activeContainer[FormInvoker.ViewDomain(33747)] = 157;
            activeContainer[FormInvoker.ViewDomain(33167)] = 158;
            activeContainer[FormInvoker.ViewDomain(33954)] = 159;
            activeContainer[FormInvoker.ViewDomain(33899)] = 160;
            activeContainer[FormInvoker.ViewDomain(33912)] = 161;
            activeContainer[FormInvoker.ViewDomain(33978)] = 162;
            activeContainer[FormInvoker.ViewDomain(33935)] = 163;
            activeContainer[FormInvoker.ViewDomain(33967)] = 164;
            activeContainer[FormInvoker.ViewDomain(33392)] = 165;
            activeContainer[FormInvoker.ViewDomain(33991)] = 166;
            activeContainer[FormInvoker.ViewDomain(34063)] = 167;
            activeContainer[FormInvoker.ViewDomain(34008)] = 168;
            activeContainer[FormInvoker.ViewDomain(34021)] = 169;
            activeContainer[FormInvoker.ViewDomain(34044)] = 170;
            activeContainer[FormInvoker.ViewDomain(34131)] = 171;
            activeContainer[FormInvoker.ViewDomain(34076)] = 172;
            activeContainer[FormInvoker.ViewDomain(34089)] = 173;
            activeContainer[FormInvoker.ViewDomain(34112)] = 174;
            activeContainer[FormInvoker.ViewDomain(33618)] = 175;
            activeContainer[FormInvoker.ViewDomain(34144)] = 176;
            activeContainer[FormInvoker.ViewDomain(34212)] = 177;
            activeContainer[FormInvoker.ViewDomain(34157)] = 178;
            activeContainer[FormInvoker.ViewDomain(34170)] = 179;
            activeContainer[FormInvoker.ViewDomain(34225)] = 180;
            activeContainer[FormInvoker.ViewDomain(34193)] = 181;
            activeContainer[FormInvoker.ViewDomain(33836)] = 182;
            activeContainer[FormInvoker.ViewDomain(33433)] = 183;
            activeContainer[FormInvoker.ViewDomain(34306)] = 184;
            activeContainer[FormInvoker.ViewDomain(34251)] = 185;
            activeContainer[FormInvoker.ViewDomain(34264)] = 186;
            activeContainer[FormInvoker.ViewDomain(34287)] = 187;
            activeContainer[FormInvoker.ViewDomain(34319)] = 188;
            activeContainer[FormInvoker.ViewDomain(33659)] = 189;
            activeContainer[FormInvoker.ViewDomain(33529)] = 190;
            activeContainer[FormInvoker.ViewDomain(34419)] = 191;
            activeContainer[FormInvoker.ViewDomain(34364)] = 192;
            activeContainer[FormInvoker.ViewDomain(34377)] = 193;
            activeContainer[FormInvoker.ViewDomain(34443)] = 194;
            activeContainer[FormInvoker.ViewDomain(34400)] = 195;
            activeContainer[FormInvoker.ViewDomain(34432)] = 196;
            activeContainer[FormInvoker.ViewDomain(33476)] = 197;
            activeContainer[FormInvoker.ViewDomain(34456)] = 198;
            activeContainer[FormInvoker.ViewDomain(34528)] = 199;
            activeContainer[FormInvoker.ViewDomain(34473)] = 200;
            activeContainer[FormInvoker.ViewDomain(34486)] = 201;
            activeContainer[FormInvoker.ViewDomain(34509)] = 202;
            activeContainer[FormInvoker.ViewDomain(34596)] = 203;
            activeContainer[FormInvoker.ViewDomain(34541)] = 204;
            activeContainer[FormInvoker.ViewDomain(34554)] = 205;
            activeContainer[FormInvoker.ViewDomain(34577)] = 206;
            activeContainer[FormInvoker.ViewDomain(33829)] = 207;
            activeContainer[FormInvoker.ViewDomain(34609)] = 208;
            activeContainer[FormInvoker.ViewDomain(34677)] = 209;
            activeContainer[FormInvoker.ViewDomain(34622)] = 210;
            activeContainer[FormInvoker.ViewDomain(34635)] = 211;
            activeContainer[FormInvoker.ViewDomain(34690)] = 212;
            activeContainer[FormInvoker.ViewDomain(34658)] = 213;
            activeContainer[FormInvoker.ViewDomain(33691)] = 214;
            activeContainer[FormInvoker.ViewDomain(33511)] = 215;
            activeContainer[FormInvoker.ViewDomain(34771)] = 216;
            activeContainer[FormInvoker.ViewDomain(34716)] = 217;
            activeContainer[FormInvoker.ViewDomain(34729)] = 218;
            activeContainer[FormInvoker.ViewDomain(34752)] = 219;
            activeContainer[FormInvoker.ViewDomain(34784)] = 220;
            activeContainer[FormInvoker.ViewDomain(33736)] = 221;
            // Last row: the same arithmetic as in FindPlugin applies. There are 223 writes and at
            // most 216 keys, with codes stored up to 222.
            activeContainer[FormInvoker.ViewDomain(34797)] = 222;
        }
    }
}
