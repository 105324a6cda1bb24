using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ViewQueue : DialogLayout
    {
        /// <summary>
        /// Fills the static name-to-code table. Every call replaces the whole table, so codes never
        /// carry over from an earlier fill. Keys come from CommandResolver.OrderProcess, and the
        /// table holds whatever strings that returns. Most codes get two keys, written as adjacent
        /// pairs, so two different names resolve to the same number.
        /// </summary>
        static void HideDomain()
        {
            // The field gets the new empty dictionary before any entry is added. Code that reads
            // userDataCount while this method runs can therefore see a partly filled table. The
            // default string comparer is ordinal and case-sensitive, so a lookup must match a
            // key's exact characters.
            userDataCount = new Dictionary<string, int>();
            // Entries use the indexer, not Add. If a key is already present, its value is
            // overwritten instead of throwing. When the same key is written twice, the later
            // line's value is the one that stays.
            userDataCount[CommandResolver.OrderProcess(31891)] = 0;
            userDataCount[CommandResolver.OrderProcess(41223)] = 1;
            userDataCount[CommandResolver.OrderProcess(31902)] = 1;
            userDataCount[CommandResolver.OrderProcess(41228)] = 2;
            userDataCount[CommandResolver.OrderProcess(31915)] = 2;
            userDataCount[CommandResolver.OrderProcess(41233)] = 3;
            userDataCount[CommandResolver.OrderProcess(31932)] = 3;
            userDataCount[CommandResolver.OrderProcess(41242)] = 4;
            userDataCount[CommandResolver.OrderProcess(31953)] = 4;
            userDataCount[CommandResolver.OrderProcess(41247)] = 5;
            userDataCount[CommandResolver.OrderProcess(31966)] = 5;
            userDataCount[CommandResolver.OrderProcess(41252)] = 6;
            userDataCount[CommandResolver.OrderProcess(31981)] = 6;
            userDataCount[CommandResolver.OrderProcess(41257)] = 7;
            userDataCount[CommandResolver.OrderProcess(32770)] = 7;
            userDataCount[CommandResolver.OrderProcess(41266)] = 8;
            userDataCount[CommandResolver.OrderProcess(32021)] = 8;
            userDataCount[CommandResolver.OrderProcess(41275)] = 9;
            userDataCount[CommandResolver.OrderProcess(32040)] = 9;
            userDataCount[CommandResolver.OrderProcess(41284)] = 10;
            userDataCount[CommandResolver.OrderProcess(32061)] = 10;
            userDataCount[CommandResolver.OrderProcess(41291)] = 11;
            userDataCount[CommandResolver.OrderProcess(32078)] = 11;
            userDataCount[CommandResolver.OrderProcess(41298)] = 12;
            userDataCount[CommandResolver.OrderProcess(32087)] = 12;
            userDataCount[CommandResolver.OrderProcess(41305)] = 13;
            // The key from OrderProcess(32098) is written again further down with 141. Because the
            // later write wins, this key ends up mapped to 141, not 13.
            userDataCount[CommandResolver.OrderProcess(32098)] = 13;
            userDataCount[CommandResolver.OrderProcess(41312)] = 14;
            userDataCount[CommandResolver.OrderProcess(32111)] = 14;
            userDataCount[CommandResolver.OrderProcess(41319)] = 15;
            userDataCount[CommandResolver.OrderProcess(32124)] = 15;
            userDataCount[CommandResolver.OrderProcess(41326)] = 16;
            userDataCount[CommandResolver.OrderProcess(32135)] = 16;
            userDataCount[CommandResolver.OrderProcess(41335)] = 17;
            userDataCount[CommandResolver.OrderProcess(32144)] = 17;
            userDataCount[CommandResolver.OrderProcess(41342)] = 18;
            userDataCount[CommandResolver.OrderProcess(32151)] = 18;
            userDataCount[CommandResolver.OrderProcess(41349)] = 19;
            userDataCount[CommandResolver.OrderProcess(32158)] = 19;
            userDataCount[CommandResolver.OrderProcess(41356)] = 20;
            userDataCount[CommandResolver.OrderProcess(32169)] = 20;
            userDataCount[CommandResolver.OrderProcess(41363)] = 21;
            userDataCount[CommandResolver.OrderProcess(32178)] = 21;
            userDataCount[CommandResolver.OrderProcess(41370)] = 22;
            userDataCount[CommandResolver.OrderProcess(32187)] = 22;
            userDataCount[CommandResolver.OrderProcess(41377)] = 23;
            userDataCount[CommandResolver.OrderProcess(32194)] = 23;
            userDataCount[CommandResolver.OrderProcess(41384)] = 24;
            userDataCount[CommandResolver.OrderProcess(32205)] = 24;
            userDataCount[CommandResolver.OrderProcess(41391)] = 25;
            userDataCount[CommandResolver.OrderProcess(32216)] = 25;
            userDataCount[CommandResolver.OrderProcess(41398)] = 26;
            userDataCount[CommandResolver.OrderProcess(32225)] = 26;
            userDataCount[CommandResolver.OrderProcess(41405)] = 27;
            userDataCount[CommandResolver.OrderProcess(32236)] = 27;
            userDataCount[CommandResolver.OrderProcess(41412)] = 28;
            userDataCount[CommandResolver.OrderProcess(32255)] = 28;
            userDataCount[CommandResolver.OrderProcess(41419)] = 29;
            userDataCount[CommandResolver.OrderProcess(32264)] = 29;
            userDataCount[CommandResolver.OrderProcess(41424)] = 30;
            userDataCount[CommandResolver.OrderProcess(32275)] = 30;
            userDataCount[CommandResolver.OrderProcess(41429)] = 31;
            userDataCount[CommandResolver.OrderProcess(32290)] = 31;
            userDataCount[CommandResolver.OrderProcess(41434)] = 32;
            userDataCount[CommandResolver.OrderProcess(32307)] = 32;
            userDataCount[CommandResolver.OrderProcess(41439)] = 33;
            userDataCount[CommandResolver.OrderProcess(32312)] = 33;
            userDataCount[CommandResolver.OrderProcess(41446)] = 34;
            userDataCount[CommandResolver.OrderProcess(32315)] = 34;
            userDataCount[CommandResolver.OrderProcess(41453)] = 35;
            userDataCount[CommandResolver.OrderProcess(32318)] = 35;
            userDataCount[CommandResolver.OrderProcess(41460)] = 36;
            userDataCount[CommandResolver.OrderProcess(32321)] = 36;
            userDataCount[CommandResolver.OrderProcess(41467)] = 37;
            userDataCount[CommandResolver.OrderProcess(32324)] = 37;
            userDataCount[CommandResolver.OrderProcess(41474)] = 38;
            userDataCount[CommandResolver.OrderProcess(32327)] = 38;
            userDataCount[CommandResolver.OrderProcess(41481)] = 39;
            userDataCount[CommandResolver.OrderProcess(32330)] = 39;
            userDataCount[CommandResolver.OrderProcess(41488)] = 40;
            // Small arguments such as 166 here and 163 further down go through the same
            // OrderProcess call as the others. They only decide which key is produced, not the
            // value stored.
            userDataCount[CommandResolver.OrderProcess(166)] = 40;
            userDataCount[CommandResolver.OrderProcess(41495)] = 41;
            userDataCount[CommandResolver.OrderProcess(32333)] = 41;
            userDataCount[CommandResolver.OrderProcess(41502)] = 42;
            userDataCount[CommandResolver.OrderProcess(32336)] = 42;
            userDataCount[CommandResolver.OrderProcess(41509)] = 43;
            userDataCount[CommandResolver.OrderProcess(32339)] = 43;
            userDataCount[CommandResolver.OrderProcess(41516)] = 44;
            userDataCount[CommandResolver.OrderProcess(32342)] = 44;
            userDataCount[CommandResolver.OrderProcess(41523)] = 45;
            userDataCount[CommandResolver.OrderProcess(32345)] = 45;
            userDataCount[CommandResolver.OrderProcess(41530)] = 46;
            userDataCount[CommandResolver.OrderProcess(32348)] = 46;
            userDataCount[CommandResolver.OrderProcess(41537)] = 47;
            userDataCount[CommandResolver.OrderProcess(32351)] = 47;
            userDataCount[CommandResolver.OrderProcess(41544)] = 48;
            userDataCount[CommandResolver.OrderProcess(32354)] = 48;
            userDataCount[CommandResolver.OrderProcess(41551)] = 49;
            userDataCount[CommandResolver.OrderProcess(32357)] = 49;
            userDataCount[CommandResolver.OrderProcess(41558)] = 50;
            userDataCount[CommandResolver.OrderProcess(32360)] = 50;
            userDataCount[CommandResolver.OrderProcess(41565)] = 51;
            userDataCount[CommandResolver.OrderProcess(32363)] = 51;
            userDataCount[CommandResolver.OrderProcess(41572)] = 52;
            userDataCount[CommandResolver.OrderProcess(32366)] = 52;
            userDataCount[CommandResolver.OrderProcess(41579)] = 53;
            userDataCount[CommandResolver.OrderProcess(32369)] = 53;
            userDataCount[CommandResolver.OrderProcess(41586)] = 54;
            userDataCount[CommandResolver.OrderProcess(163)] = 54;
            userDataCount[CommandResolver.OrderProcess(41593)] = 55;
            userDataCount[CommandResolver.OrderProcess(32372)] = 55;
            userDataCount[CommandResolver.OrderProcess(41600)] = 56;
            userDataCount[CommandResolver.OrderProcess(32375)] = 56;
            userDataCount[CommandResolver.OrderProcess(41607)] = 57;
            userDataCount[CommandResolver.OrderProcess(32378)] = 57;
            userDataCount[CommandResolver.OrderProcess(41614)] = 58;
            userDataCount[CommandResolver.OrderProcess(32381)] = 58;
            userDataCount[CommandResolver.OrderProcess(41621)] = 59;
            userDataCount[CommandResolver.OrderProcess(32384)] = 59;
            userDataCount[CommandResolver.OrderProcess(41628)] = 60;
            userDataCount[CommandResolver.OrderProcess(32407)] = 60;
            userDataCount[CommandResolver.OrderProcess(41635)] = 61;
            userDataCount[CommandResolver.OrderProcess(32426)] = 61;
            userDataCount[CommandResolver.OrderProcess(41642)] = 62;
            userDataCount[CommandResolver.OrderProcess(32451)] = 62;
            userDataCount[CommandResolver.OrderProcess(41649)] = 63;
            userDataCount[CommandResolver.OrderProcess(32474)] = 63;
            userDataCount[CommandResolver.OrderProcess(41656)] = 64;
            userDataCount[CommandResolver.OrderProcess(33192)] = 64;
            userDataCount[CommandResolver.OrderProcess(41663)] = 65;
            userDataCount[CommandResolver.OrderProcess(32514)] = 65;
            userDataCount[CommandResolver.OrderProcess(41670)] = 66;
            userDataCount[CommandResolver.OrderProcess(32517)] = 66;
            userDataCount[CommandResolver.OrderProcess(41677)] = 67;
            userDataCount[CommandResolver.OrderProcess(32520)] = 67;
            userDataCount[CommandResolver.OrderProcess(41684)] = 68;
            userDataCount[CommandResolver.OrderProcess(30634)] = 68;
            userDataCount[CommandResolver.OrderProcess(41691)] = 69;
            userDataCount[CommandResolver.OrderProcess(32523)] = 69;
            userDataCount[CommandResolver.OrderProcess(41698)] = 70;
            userDataCount[CommandResolver.OrderProcess(32526)] = 70;
            userDataCount[CommandResolver.OrderProcess(41705)] = 71;
            userDataCount[CommandResolver.OrderProcess(31032)] = 71;
            userDataCount[CommandResolver.OrderProcess(41712)] = 72;
            userDataCount[CommandResolver.OrderProcess(32529)] = 72;
            userDataCount[CommandResolver.OrderProcess(41719)] = 73;
            userDataCount[CommandResolver.OrderProcess(32532)] = 73;
            userDataCount[CommandResolver.OrderProcess(41726)] = 74;
            userDataCount[CommandResolver.OrderProcess(32535)] = 74;
            userDataCount[CommandResolver.OrderProcess(41733)] = 75;
            userDataCount[CommandResolver.OrderProcess(32538)] = 75;
            userDataCount[CommandResolver.OrderProcess(41740)] = 76;
            userDataCount[CommandResolver.OrderProcess(32541)] = 76;
            userDataCount[CommandResolver.OrderProcess(41747)] = 77;
            userDataCount[CommandResolver.OrderProcess(32544)] = 77;
            userDataCount[CommandResolver.OrderProcess(41754)] = 78;
            userDataCount[CommandResolver.OrderProcess(32547)] = 78;
            userDataCount[CommandResolver.OrderProcess(41761)] = 79;
            userDataCount[CommandResolver.OrderProcess(32550)] = 79;
            userDataCount[CommandResolver.OrderProcess(41768)] = 80;
            userDataCount[CommandResolver.OrderProcess(32553)] = 80;
            userDataCount[CommandResolver.OrderProcess(41777)] = 81;
            userDataCount[CommandResolver.OrderProcess(32556)] = 81;
            userDataCount[CommandResolver.OrderProcess(41784)] = 82;
            userDataCount[CommandResolver.OrderProcess(32559)] = 82;
            userDataCount[CommandResolver.OrderProcess(41793)] = 83;
            userDataCount[CommandResolver.OrderProcess(32562)] = 83;
            userDataCount[CommandResolver.OrderProcess(41800)] = 84;
            userDataCount[CommandResolver.OrderProcess(32565)] = 84;
            userDataCount[CommandResolver.OrderProcess(41807)] = 85;
            userDataCount[CommandResolver.OrderProcess(32568)] = 85;
            userDataCount[CommandResolver.OrderProcess(41814)] = 86;
            userDataCount[CommandResolver.OrderProcess(32571)] = 86;
            userDataCount[CommandResolver.OrderProcess(41821)] = 87;
            userDataCount[CommandResolver.OrderProcess(32574)] = 87;
            userDataCount[CommandResolver.OrderProcess(41828)] = 88;
            userDataCount[CommandResolver.OrderProcess(32577)] = 88;
            userDataCount[CommandResolver.OrderProcess(41835)] = 89;
            userDataCount[CommandResolver.OrderProcess(32580)] = 89;
            userDataCount[CommandResolver.OrderProcess(41842)] = 90;
            userDataCount[CommandResolver.OrderProcess(32583)] = 90;
            userDataCount[CommandResolver.OrderProcess(41849)] = 91;
            userDataCount[CommandResolver.OrderProcess(32586)] = 91;
            userDataCount[CommandResolver.OrderProcess(41856)] = 92;
            userDataCount[CommandResolver.OrderProcess(32605)] = 92;
            userDataCount[CommandResolver.OrderProcess(41863)] = 93;
            userDataCount[CommandResolver.OrderProcess(32612)] = 93;
            userDataCount[CommandResolver.OrderProcess(41870)] = 94;
            userDataCount[CommandResolver.OrderProcess(32633)] = 94;
            // Code 95 gets a single key here. The key from OrderProcess(33004) is reassigned
            // several more times below, so this line's 95 does not survive.
            userDataCount[CommandResolver.OrderProcess(33004)] = 95;
            userDataCount[CommandResolver.OrderProcess(41879)] = 96;
            userDataCount[CommandResolver.OrderProcess(38978)] = 96;
            userDataCount[CommandResolver.OrderProcess(41886)] = 97;
            // This is the same key as the line above. It is reassigned again, to 109, 111, 112,
            // 117 and finally 125. Its final value is 125, the last write in this method.
            userDataCount[CommandResolver.OrderProcess(33004)] = 97;
            userDataCount[CommandResolver.OrderProcess(41893)] = 98;
            userDataCount[CommandResolver.OrderProcess(33017)] = 98;
            userDataCount[CommandResolver.OrderProcess(41900)] = 99;
            userDataCount[CommandResolver.OrderProcess(32725)] = 99;
            userDataCount[CommandResolver.OrderProcess(41907)] = 100;
            userDataCount[CommandResolver.OrderProcess(33046)] = 100;
            userDataCount[CommandResolver.OrderProcess(41914)] = 101;
            userDataCount[CommandResolver.OrderProcess(33127)] = 101;
            userDataCount[CommandResolver.OrderProcess(41921)] = 102;
            userDataCount[CommandResolver.OrderProcess(32924)] = 102;
            userDataCount[CommandResolver.OrderProcess(41930)] = 103;
            userDataCount[CommandResolver.OrderProcess(32937)] = 103;
            userDataCount[CommandResolver.OrderProcess(41937)] = 104;
            userDataCount[CommandResolver.OrderProcess(33214)] = 104;
            userDataCount[CommandResolver.OrderProcess(41946)] = 105;
            userDataCount[CommandResolver.OrderProcess(33144)] = 105;
            userDataCount[CommandResolver.OrderProcess(41953)] = 106;
            userDataCount[CommandResolver.OrderProcess(34238)] = 106;
            userDataCount[CommandResolver.OrderProcess(41960)] = 107;
            userDataCount[CommandResolver.OrderProcess(32845)] = 107;
            userDataCount[CommandResolver.OrderProcess(41967)] = 108;
            userDataCount[CommandResolver.OrderProcess(33446)] = 108;
            userDataCount[CommandResolver.OrderProcess(41974)] = 109;
            // After this point each code between 110 and 127 gets only one key instead of a pair.
            userDataCount[CommandResolver.OrderProcess(33004)] = 109;
            // The pairing pattern stops here. Code 110 has only the key from OrderProcess(34351).
            userDataCount[CommandResolver.OrderProcess(34351)] = 110;
            userDataCount[CommandResolver.OrderProcess(33004)] = 111;
            // Two consecutive writes to the same key. Only the second matters for now, and that
            // value is overwritten again further down.
            userDataCount[CommandResolver.OrderProcess(33004)] = 112;
            userDataCount[CommandResolver.OrderProcess(32495)] = 113;
            userDataCount[CommandResolver.OrderProcess(32000)] = 114;
            userDataCount[CommandResolver.OrderProcess(32793)] = 115;
            userDataCount[CommandResolver.OrderProcess(33071)] = 116;
            userDataCount[CommandResolver.OrderProcess(33004)] = 117;
            userDataCount[CommandResolver.OrderProcess(32911)] = 118;
            userDataCount[CommandResolver.OrderProcess(33379)] = 119;
            userDataCount[CommandResolver.OrderProcess(33235)] = 120;
            userDataCount[CommandResolver.OrderProcess(33599)] = 121;
            userDataCount[CommandResolver.OrderProcess(34703)] = 122;
            userDataCount[CommandResolver.OrderProcess(32872)] = 123;
            userDataCount[CommandResolver.OrderProcess(33524)] = 124;
            // This is the last write for the OrderProcess(33004) key, so the value that key keeps
            // is 125.
            userDataCount[CommandResolver.OrderProcess(33004)] = 125;
            userDataCount[CommandResolver.OrderProcess(34816)] = 126;
            userDataCount[CommandResolver.OrderProcess(34332)] = 127;
            // No line in this method assigns 128, so a lookup never returns 128. Pairs resume
            // here, with two keys for 129.
            userDataCount[CommandResolver.OrderProcess(41981)] = 129;
            userDataCount[CommandResolver.OrderProcess(32654)] = 129;
            userDataCount[CommandResolver.OrderProcess(41990)] = 130;
            userDataCount[CommandResolver.OrderProcess(32675)] = 130;
            userDataCount[CommandResolver.OrderProcess(41999)] = 131;
            userDataCount[CommandResolver.OrderProcess(32684)] = 131;
            userDataCount[CommandResolver.OrderProcess(42008)] = 132;
            userDataCount[CommandResolver.OrderProcess(32753)] = 132;
            userDataCount[CommandResolver.OrderProcess(42017)] = 133;
            userDataCount[CommandResolver.OrderProcess(32718)] = 133;
            userDataCount[CommandResolver.OrderProcess(42026)] = 134;
            userDataCount[CommandResolver.OrderProcess(33704)] = 134;
            userDataCount[CommandResolver.OrderProcess(42035)] = 135;
            userDataCount[CommandResolver.OrderProcess(32738)] = 135;
            userDataCount[CommandResolver.OrderProcess(42044)] = 136;
            userDataCount[CommandResolver.OrderProcess(33289)] = 136;
            userDataCount[CommandResolver.OrderProcess(42053)] = 137;
            userDataCount[CommandResolver.OrderProcess(33880)] = 137;
            userDataCount[CommandResolver.OrderProcess(42062)] = 138;
            userDataCount[CommandResolver.OrderProcess(33397)] = 138;
            userDataCount[CommandResolver.OrderProcess(42071)] = 139;
            userDataCount[CommandResolver.OrderProcess(32818)] = 139;
            userDataCount[CommandResolver.OrderProcess(42080)] = 140;
            userDataCount[CommandResolver.OrderProcess(33573)] = 140;
            userDataCount[CommandResolver.OrderProcess(42089)] = 141;
            // OrderProcess(32098) was first given 13 near the top. This later write replaces it,
            // so both this key and its partner map to 141.
            userDataCount[CommandResolver.OrderProcess(32098)] = 141;
            userDataCount[CommandResolver.OrderProcess(42098)] = 142;
            userDataCount[CommandResolver.OrderProcess(33797)] = 142;
            userDataCount[CommandResolver.OrderProcess(42107)] = 143;
            userDataCount[CommandResolver.OrderProcess(33246)] = 143;
            userDataCount[CommandResolver.OrderProcess(42116)] = 144;
            userDataCount[CommandResolver.OrderProcess(33723)] = 144;
            userDataCount[CommandResolver.OrderProcess(42125)] = 145;
            userDataCount[CommandResolver.OrderProcess(33640)] = 145;
            userDataCount[CommandResolver.OrderProcess(42134)] = 146;
            userDataCount[CommandResolver.OrderProcess(33774)] = 146;
            userDataCount[CommandResolver.OrderProcess(42143)] = 147;
            userDataCount[CommandResolver.OrderProcess(33853)] = 147;
            userDataCount[CommandResolver.OrderProcess(42152)] = 148;
            userDataCount[CommandResolver.OrderProcess(33203)] = 148;
            userDataCount[CommandResolver.OrderProcess(42161)] = 149;
            userDataCount[CommandResolver.OrderProcess(33594)] = 149;
            userDataCount[CommandResolver.OrderProcess(42170)] = 150;
            userDataCount[CommandResolver.OrderProcess(32985)] = 150;
            userDataCount[CommandResolver.OrderProcess(42179)] = 151;
            userDataCount[CommandResolver.OrderProcess(32956)] = 151;
            userDataCount[CommandResolver.OrderProcess(42188)] = 152;
            userDataCount[CommandResolver.OrderProcess(33315)] = 152;
            userDataCount[CommandResolver.OrderProcess(42197)] = 153;
            userDataCount[CommandResolver.OrderProcess(33550)] = 153;
            userDataCount[CommandResolver.OrderProcess(42206)] = 154;
            userDataCount[CommandResolver.OrderProcess(33451)] = 154;
            userDataCount[CommandResolver.OrderProcess(42215)] = 155;
            userDataCount[CommandResolver.OrderProcess(33098)] = 155;
            userDataCount[CommandResolver.OrderProcess(42224)] = 156;
            userDataCount[CommandResolver.OrderProcess(33670)] = 156;
            userDataCount[CommandResolver.OrderProcess(42233)] = 157;
            userDataCount[CommandResolver.OrderProcess(33625)] = 157;
            userDataCount[CommandResolver.OrderProcess(42242)] = 158;
            userDataCount[CommandResolver.OrderProcess(33747)] = 158;
            userDataCount[CommandResolver.OrderProcess(42251)] = 159;
            userDataCount[CommandResolver.OrderProcess(33167)] = 159;
            userDataCount[CommandResolver.OrderProcess(42260)] = 160;
            userDataCount[CommandResolver.OrderProcess(33954)] = 160;
            // The argument in this line jumps by 18 instead of the usual 9 between consecutive
            // first keys. The code number itself still goes up by one, to 161.
            userDataCount[CommandResolver.OrderProcess(42278)] = 161;
            userDataCount[CommandResolver.OrderProcess(33912)] = 161;
            userDataCount[CommandResolver.OrderProcess(42287)] = 162;
            userDataCount[CommandResolver.OrderProcess(33978)] = 162;
            userDataCount[CommandResolver.OrderProcess(42296)] = 163;
            userDataCount[CommandResolver.OrderProcess(33935)] = 163;
            userDataCount[CommandResolver.OrderProcess(42305)] = 164;
            userDataCount[CommandResolver.OrderProcess(33967)] = 164;
            userDataCount[CommandResolver.OrderProcess(42314)] = 165;
            userDataCount[CommandResolver.OrderProcess(33392)] = 165;
            userDataCount[CommandResolver.OrderProcess(42323)] = 166;
            userDataCount[CommandResolver.OrderProcess(33991)] = 166;
            userDataCount[CommandResolver.OrderProcess(42332)] = 167;
            userDataCount[CommandResolver.OrderProcess(34063)] = 167;
            userDataCount[CommandResolver.OrderProcess(42341)] = 168;
            userDataCount[CommandResolver.OrderProcess(34008)] = 168;
            userDataCount[CommandResolver.OrderProcess(42350)] = 169;
            userDataCount[CommandResolver.OrderProcess(34021)] = 169;
            userDataCount[CommandResolver.OrderProcess(42359)] = 170;
            userDataCount[CommandResolver.OrderProcess(34044)] = 170;
            userDataCount[CommandResolver.OrderProcess(42368)] = 171;
            userDataCount[CommandResolver.OrderProcess(34131)] = 171;
            userDataCount[CommandResolver.OrderProcess(42377)] = 172;
            userDataCount[CommandResolver.OrderProcess(34076)] = 172;
            userDataCount[CommandResolver.OrderProcess(42386)] = 173;
            userDataCount[CommandResolver.OrderProcess(34089)] = 173;
            userDataCount[CommandResolver.OrderProcess(42395)] = 174;
            userDataCount[CommandResolver.OrderProcess(34112)] = 174;
            userDataCount[CommandResolver.OrderProcess(42404)] = 175;
            userDataCount[CommandResolver.OrderProcess(33618)] = 175;
            userDataCount[CommandResolver.OrderProcess(42413)] = 176;
            userDataCount[CommandResolver.OrderProcess(34144)] = 176;
            userDataCount[CommandResolver.OrderProcess(42422)] = 177;
            userDataCount[CommandResolver.OrderProcess(34212)] = 177;
            userDataCount[CommandResolver.OrderProcess(42431)] = 178;
            userDataCount[CommandResolver.OrderProcess(34157)] = 178;
            userDataCount[CommandResolver.OrderProcess(42440)] = 179;
            userDataCount[CommandResolver.OrderProcess(34170)] = 179;
            userDataCount[CommandResolver.OrderProcess(42449)] = 180;
            userDataCount[CommandResolver.OrderProcess(34225)] = 180;
            userDataCount[CommandResolver.OrderProcess(42458)] = 181;
            userDataCount[CommandResolver.OrderProcess(34193)] = 181;
            userDataCount[CommandResolver.OrderProcess(42467)] = 182;
            userDataCount[CommandResolver.OrderProcess(33836)] = 182;
            userDataCount[CommandResolver.OrderProcess(42476)] = 183;
            userDataCount[CommandResolver.OrderProcess(33433)] = 183;
            userDataCount[CommandResolver.OrderProcess(42485)] = 184;
            userDataCount[CommandResolver.OrderProcess(34306)] = 184;
            userDataCount[CommandResolver.OrderProcess(42494)] = 185;
            userDataCount[CommandResolver.OrderProcess(34251)] = 185;
            userDataCount[CommandResolver.OrderProcess(42503)] = 186;
            userDataCount[CommandResolver.OrderProcess(34264)] = 186;
            userDataCount[CommandResolver.OrderProcess(42512)] = 187;
            userDataCount[CommandResolver.OrderProcess(34287)] = 187;
            userDataCount[CommandResolver.OrderProcess(42521)] = 188;
            userDataCount[CommandResolver.OrderProcess(34319)] = 188;
            userDataCount[CommandResolver.OrderProcess(42530)] = 189;
            userDataCount[CommandResolver.OrderProcess(33659)] = 189;
            userDataCount[CommandResolver.OrderProcess(42539)] = 190;
            userDataCount[CommandResolver.OrderProcess(33529)] = 190;
            userDataCount[CommandResolver.OrderProcess(42548)] = 191;
            userDataCount[CommandResolver.OrderProcess(34419)] = 191;
            userDataCount[CommandResolver.OrderProcess(42557)] = 192;
            userDataCount[CommandResolver.OrderProcess(34364)] = 192;
            userDataCount[CommandResolver.OrderProcess(42566)] = 193;
            userDataCount[CommandResolver.OrderProcess(34377)] = 193;
            userDataCount[CommandResolver.OrderProcess(42575)] = 194;
            userDataCount[CommandResolver.OrderProcess(34443)] = 194;
            userDataCount[CommandResolver.OrderProcess(42584)] = 195;
            userDataCount[CommandResolver.OrderProcess(34400)] = 195;
            userDataCount[CommandResolver.OrderProcess(42593)] = 196;
            userDataCount[CommandResolver.OrderProcess(34432)] = 196;
            userDataCount[CommandResolver.OrderProcess(42602)] = 197;
            userDataCount[CommandResolver.OrderProcess(33476)] = 197;
            userDataCount[CommandResolver.OrderProcess(42611)] = 198;
            userDataCount[CommandResolver.OrderProcess(34456)] = 198;
            userDataCount[CommandResolver.OrderProcess(42620)] = 199;
            userDataCount[CommandResolver.OrderProcess(34528)] = 199;
            userDataCount[CommandResolver.OrderProcess(42629)] = 200;
            userDataCount[CommandResolver.OrderProcess(34473)] = 200;
            userDataCount[CommandResolver.OrderProcess(42638)] = 201;
            userDataCount[CommandResolver.OrderProcess(34486)] = 201;
            userDataCount[CommandResolver.OrderProcess(42647)] = 202;
            userDataCount[CommandResolver.OrderProcess(34509)] = 202;
            userDataCount[CommandResolver.OrderProcess(42656)] = 203;
            userDataCount[CommandResolver.OrderProcess(34596)] = 203;
            userDataCount[CommandResolver.OrderProcess(42665)] = 204;
            userDataCount[CommandResolver.OrderProcess(34541)] = 204;
            userDataCount[CommandResolver.OrderProcess(42674)] = 205;
            userDataCount[CommandResolver.OrderProcess(34554)] = 205;
            userDataCount[CommandResolver.OrderProcess(42683)] = 206;
            userDataCount[CommandResolver.OrderProcess(34577)] = 206;
            // Code 207 has only one key. Its partner would be the OrderProcess argument sitting
            // between the neighbouring first keys, and no line in this method uses it.
            userDataCount[CommandResolver.OrderProcess(33829)] = 207;
            userDataCount[CommandResolver.OrderProcess(42692)] = 208;
            userDataCount[CommandResolver.OrderProcess(34609)] = 208;
            userDataCount[CommandResolver.OrderProcess(42701)] = 209;
            userDataCount[CommandResolver.OrderProcess(34677)] = 209;
            userDataCount[CommandResolver.OrderProcess(42710)] = 210;
            userDataCount[CommandResolver.OrderProcess(34622)] = 210;
            userDataCount[CommandResolver.OrderProcess(42719)] = 211;
            userDataCount[CommandResolver.OrderProcess(34635)] = 211;
            userDataCount[CommandResolver.OrderProcess(42728)] = 212;
            userDataCount[CommandResolver.OrderProcess(34690)] = 212;
            userDataCount[CommandResolver.OrderProcess(42737)] = 213;
            userDataCount[CommandResolver.OrderProcess(34658)] = 213;
            userDataCount[CommandResolver.OrderProcess(42746)] = 214;
            userDataCount[CommandResolver.OrderProcess(33691)] = 214;
            userDataCount[CommandResolver.OrderProcess(42755)] = 215;
            userDataCount[CommandResolver.OrderProcess(33511)] = 215;
            userDataCount[CommandResolver.OrderProcess(42764)] = 216;
            userDataCount[CommandResolver.OrderProcess(34771)] = 216;
            userDataCount[CommandResolver.OrderProcess(42773)] = 217;
            userDataCount[CommandResolver.OrderProcess(34716)] = 217;
            userDataCount[CommandResolver.OrderProcess(42782)] = 218;
            userDataCount[CommandResolver.OrderProcess(34729)] = 218;
            userDataCount[CommandResolver.OrderProcess(42791)] = 219;
            userDataCount[CommandResolver.OrderProcess(34752)] = 219;
            userDataCount[CommandResolver.OrderProcess(42800)] = 220;
            userDataCount[CommandResolver.OrderProcess(34784)] = 220;
            userDataCount[CommandResolver.OrderProcess(42809)] = 221;
            userDataCount[CommandResolver.OrderProcess(33736)] = 221;
            // The final entry, code 222, has only one key. No value in this table is above 222 or
            // below 0. Any name not listed here is missing from the dictionary, and indexing with
            // it throws KeyNotFoundException, so callers that may meet unknown names should use
            // TryGetValue.
            userDataCount[CommandResolver.OrderProcess(34797)] = 222;
        }
    }
}
