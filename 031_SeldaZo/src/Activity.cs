/*
 * Builds a shared lookup from strings to small integers, and defines SelectionHelper, a
 * DatabaseList that hands almost all of its work to a RegistryEventArgs it creates itself. Each
 * key in the lookup is the string returned by Activity.ExtractEditor for a fixed integer argument,
 * and DisconnectTreeNode replaces the static namesHeader dictionary with a freshly filled one each
 * time it runs. A SelectionHelper starts empty, so RegisterAspect must be called first. That call
 * creates the RegistryEventArgs held in captionCount and copies two of its values into inherited
 * fields. Apart from the constructor, RegisterAspect and UpdateNode, every member reads through
 * captionCount, and DisconnectActivity also pulls one font table out of the wrapped object and
 * loads its bytes into a PageToken.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
    partial class VectorSite : DatabaseList
    {
        /// <summary>
        /// Rebuilds namesHeader from scratch: it creates a new Dictionary, then fills it with
        /// indexer assignments whose values run from 0 up to 222. The method is static, so
        /// namesHeader is a static member: every instance shares the table, and a second call
        /// throws away the earlier dictionary instead of merging into it. Most values get two keys,
        /// written on consecutive lines. A few get only one: 0, 95, 110 through 127, 207 and 222.
        /// No line assigns 128.
        /// </summary>
        static void DisconnectTreeNode()
        {
            // A new instance is assigned instead of clearing the old one, so code that still holds
            // a reference to the previous dictionary keeps seeing its old contents. The default
            // string comparer is used, so keys match ordinally and are case-sensitive.
            namesHeader = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add. A key that is already present
            // is overwritten instead of raising an exception, so when two ExtractEditor calls
            // yield equal strings, the value from the later line is the one that remains.
            namesHeader[Activity.ExtractEditor(31891)] = 0;
            namesHeader[Activity.ExtractEditor(41223)] = 1;
            namesHeader[Activity.ExtractEditor(31902)] = 1;
            namesHeader[Activity.ExtractEditor(41228)] = 2;
            namesHeader[Activity.ExtractEditor(31915)] = 2;
            namesHeader[Activity.ExtractEditor(41233)] = 3;
            namesHeader[Activity.ExtractEditor(31932)] = 3;
            namesHeader[Activity.ExtractEditor(41242)] = 4;
            namesHeader[Activity.ExtractEditor(31953)] = 4;
            namesHeader[Activity.ExtractEditor(41247)] = 5;
            namesHeader[Activity.ExtractEditor(31966)] = 5;
            namesHeader[Activity.ExtractEditor(41252)] = 6;
            namesHeader[Activity.ExtractEditor(31981)] = 6;
            namesHeader[Activity.ExtractEditor(41257)] = 7;
            namesHeader[Activity.ExtractEditor(32770)] = 7;
            namesHeader[Activity.ExtractEditor(41266)] = 8;
            namesHeader[Activity.ExtractEditor(32021)] = 8;
            namesHeader[Activity.ExtractEditor(41275)] = 9;
            namesHeader[Activity.ExtractEditor(32040)] = 9;
            namesHeader[Activity.ExtractEditor(41284)] = 10;
            namesHeader[Activity.ExtractEditor(32061)] = 10;
            namesHeader[Activity.ExtractEditor(41291)] = 11;
            namesHeader[Activity.ExtractEditor(32078)] = 11;
            namesHeader[Activity.ExtractEditor(41298)] = 12;
            namesHeader[Activity.ExtractEditor(32087)] = 12;
            namesHeader[Activity.ExtractEditor(41305)] = 13;
            namesHeader[Activity.ExtractEditor(32098)] = 13;
            namesHeader[Activity.ExtractEditor(41312)] = 14;
            namesHeader[Activity.ExtractEditor(32111)] = 14;
            namesHeader[Activity.ExtractEditor(41319)] = 15;
            namesHeader[Activity.ExtractEditor(32124)] = 15;
            namesHeader[Activity.ExtractEditor(41326)] = 16;
            namesHeader[Activity.ExtractEditor(32135)] = 16;
            namesHeader[Activity.ExtractEditor(41335)] = 17;
            namesHeader[Activity.ExtractEditor(32144)] = 17;
            namesHeader[Activity.ExtractEditor(41342)] = 18;
            namesHeader[Activity.ExtractEditor(32151)] = 18;
            namesHeader[Activity.ExtractEditor(41349)] = 19;
            namesHeader[Activity.ExtractEditor(32158)] = 19;
            namesHeader[Activity.ExtractEditor(41356)] = 20;
            namesHeader[Activity.ExtractEditor(32169)] = 20;
            namesHeader[Activity.ExtractEditor(41363)] = 21;
            namesHeader[Activity.ExtractEditor(32178)] = 21;
            namesHeader[Activity.ExtractEditor(41370)] = 22;
            namesHeader[Activity.ExtractEditor(32187)] = 22;
            namesHeader[Activity.ExtractEditor(41377)] = 23;
            namesHeader[Activity.ExtractEditor(32194)] = 23;
            namesHeader[Activity.ExtractEditor(41384)] = 24;
            namesHeader[Activity.ExtractEditor(32205)] = 24;
            namesHeader[Activity.ExtractEditor(41391)] = 25;
            namesHeader[Activity.ExtractEditor(32216)] = 25;
            namesHeader[Activity.ExtractEditor(41398)] = 26;
            namesHeader[Activity.ExtractEditor(32225)] = 26;
            namesHeader[Activity.ExtractEditor(41405)] = 27;
            namesHeader[Activity.ExtractEditor(32236)] = 27;
            namesHeader[Activity.ExtractEditor(41412)] = 28;
            namesHeader[Activity.ExtractEditor(32255)] = 28;
            namesHeader[Activity.ExtractEditor(41419)] = 29;
            namesHeader[Activity.ExtractEditor(32264)] = 29;
            namesHeader[Activity.ExtractEditor(41424)] = 30;
            namesHeader[Activity.ExtractEditor(32275)] = 30;
            namesHeader[Activity.ExtractEditor(41429)] = 31;
            namesHeader[Activity.ExtractEditor(32290)] = 31;
            namesHeader[Activity.ExtractEditor(41434)] = 32;
            namesHeader[Activity.ExtractEditor(32307)] = 32;
            namesHeader[Activity.ExtractEditor(41439)] = 33;
            namesHeader[Activity.ExtractEditor(32312)] = 33;
            namesHeader[Activity.ExtractEditor(41446)] = 34;
            namesHeader[Activity.ExtractEditor(32315)] = 34;
            namesHeader[Activity.ExtractEditor(41453)] = 35;
            namesHeader[Activity.ExtractEditor(32318)] = 35;
            namesHeader[Activity.ExtractEditor(41460)] = 36;
            namesHeader[Activity.ExtractEditor(32321)] = 36;
            namesHeader[Activity.ExtractEditor(41467)] = 37;
            namesHeader[Activity.ExtractEditor(32324)] = 37;
            namesHeader[Activity.ExtractEditor(41474)] = 38;
            namesHeader[Activity.ExtractEditor(32327)] = 38;
            namesHeader[Activity.ExtractEditor(41481)] = 39;
            namesHeader[Activity.ExtractEditor(32330)] = 39;
            namesHeader[Activity.ExtractEditor(41488)] = 40;
            namesHeader[Activity.ExtractEditor(166)] = 40;
            namesHeader[Activity.ExtractEditor(41495)] = 41;
            namesHeader[Activity.ExtractEditor(32333)] = 41;
            namesHeader[Activity.ExtractEditor(41502)] = 42;
            namesHeader[Activity.ExtractEditor(32336)] = 42;
            namesHeader[Activity.ExtractEditor(41509)] = 43;
            namesHeader[Activity.ExtractEditor(32339)] = 43;
            namesHeader[Activity.ExtractEditor(41516)] = 44;
            namesHeader[Activity.ExtractEditor(32342)] = 44;
            namesHeader[Activity.ExtractEditor(41523)] = 45;
            namesHeader[Activity.ExtractEditor(32345)] = 45;
            namesHeader[Activity.ExtractEditor(41530)] = 46;
            namesHeader[Activity.ExtractEditor(32348)] = 46;
            namesHeader[Activity.ExtractEditor(41537)] = 47;
            namesHeader[Activity.ExtractEditor(32351)] = 47;
            namesHeader[Activity.ExtractEditor(41544)] = 48;
            namesHeader[Activity.ExtractEditor(32354)] = 48;
            namesHeader[Activity.ExtractEditor(41551)] = 49;
            namesHeader[Activity.ExtractEditor(32357)] = 49;
            namesHeader[Activity.ExtractEditor(41558)] = 50;
            namesHeader[Activity.ExtractEditor(32360)] = 50;
            namesHeader[Activity.ExtractEditor(41565)] = 51;
            namesHeader[Activity.ExtractEditor(32363)] = 51;
            namesHeader[Activity.ExtractEditor(41572)] = 52;
            namesHeader[Activity.ExtractEditor(32366)] = 52;
            namesHeader[Activity.ExtractEditor(41579)] = 53;
            namesHeader[Activity.ExtractEditor(32369)] = 53;
            namesHeader[Activity.ExtractEditor(41586)] = 54;
            namesHeader[Activity.ExtractEditor(163)] = 54;
            namesHeader[Activity.ExtractEditor(41593)] = 55;
            namesHeader[Activity.ExtractEditor(32372)] = 55;
            namesHeader[Activity.ExtractEditor(41600)] = 56;
            namesHeader[Activity.ExtractEditor(32375)] = 56;
            namesHeader[Activity.ExtractEditor(41607)] = 57;
            namesHeader[Activity.ExtractEditor(32378)] = 57;
            namesHeader[Activity.ExtractEditor(41614)] = 58;
            namesHeader[Activity.ExtractEditor(32381)] = 58;
            namesHeader[Activity.ExtractEditor(41621)] = 59;
            namesHeader[Activity.ExtractEditor(32384)] = 59;
            namesHeader[Activity.ExtractEditor(41628)] = 60;
            namesHeader[Activity.ExtractEditor(32407)] = 60;
            namesHeader[Activity.ExtractEditor(41635)] = 61;
            namesHeader[Activity.ExtractEditor(32426)] = 61;
            namesHeader[Activity.ExtractEditor(41642)] = 62;
            namesHeader[Activity.ExtractEditor(32451)] = 62;
            namesHeader[Activity.ExtractEditor(41649)] = 63;
            namesHeader[Activity.ExtractEditor(32474)] = 63;
            namesHeader[Activity.ExtractEditor(41656)] = 64;
            namesHeader[Activity.ExtractEditor(33192)] = 64;
            namesHeader[Activity.ExtractEditor(41663)] = 65;
            namesHeader[Activity.ExtractEditor(32514)] = 65;
            namesHeader[Activity.ExtractEditor(41670)] = 66;
            namesHeader[Activity.ExtractEditor(32517)] = 66;
            namesHeader[Activity.ExtractEditor(41677)] = 67;
            namesHeader[Activity.ExtractEditor(32520)] = 67;
            namesHeader[Activity.ExtractEditor(41684)] = 68;
            namesHeader[Activity.ExtractEditor(30634)] = 68;
            namesHeader[Activity.ExtractEditor(41691)] = 69;
            namesHeader[Activity.ExtractEditor(32523)] = 69;
            namesHeader[Activity.ExtractEditor(41698)] = 70;
            namesHeader[Activity.ExtractEditor(32526)] = 70;
            namesHeader[Activity.ExtractEditor(41705)] = 71;
            namesHeader[Activity.ExtractEditor(31032)] = 71;
            namesHeader[Activity.ExtractEditor(41712)] = 72;
            namesHeader[Activity.ExtractEditor(32529)] = 72;
            namesHeader[Activity.ExtractEditor(41719)] = 73;
            namesHeader[Activity.ExtractEditor(32532)] = 73;
            namesHeader[Activity.ExtractEditor(41726)] = 74;
            namesHeader[Activity.ExtractEditor(32535)] = 74;
            namesHeader[Activity.ExtractEditor(41733)] = 75;
            namesHeader[Activity.ExtractEditor(32538)] = 75;
            namesHeader[Activity.ExtractEditor(41740)] = 76;
            namesHeader[Activity.ExtractEditor(32541)] = 76;
            namesHeader[Activity.ExtractEditor(41747)] = 77;
            namesHeader[Activity.ExtractEditor(32544)] = 77;
            namesHeader[Activity.ExtractEditor(41754)] = 78;
            namesHeader[Activity.ExtractEditor(32547)] = 78;
            namesHeader[Activity.ExtractEditor(41761)] = 79;
            namesHeader[Activity.ExtractEditor(32550)] = 79;
            namesHeader[Activity.ExtractEditor(41768)] = 80;
            namesHeader[Activity.ExtractEditor(32553)] = 80;
            namesHeader[Activity.ExtractEditor(41777)] = 81;
            namesHeader[Activity.ExtractEditor(32556)] = 81;
            namesHeader[Activity.ExtractEditor(41784)] = 82;
            namesHeader[Activity.ExtractEditor(32559)] = 82;
            namesHeader[Activity.ExtractEditor(41793)] = 83;
            namesHeader[Activity.ExtractEditor(32562)] = 83;
            namesHeader[Activity.ExtractEditor(41800)] = 84;
            namesHeader[Activity.ExtractEditor(32565)] = 84;
            namesHeader[Activity.ExtractEditor(41807)] = 85;
            namesHeader[Activity.ExtractEditor(32568)] = 85;
            namesHeader[Activity.ExtractEditor(41814)] = 86;
            namesHeader[Activity.ExtractEditor(32571)] = 86;
            namesHeader[Activity.ExtractEditor(41821)] = 87;
            namesHeader[Activity.ExtractEditor(32574)] = 87;
            namesHeader[Activity.ExtractEditor(41828)] = 88;
            namesHeader[Activity.ExtractEditor(32577)] = 88;
            namesHeader[Activity.ExtractEditor(41835)] = 89;
            namesHeader[Activity.ExtractEditor(32580)] = 89;
            namesHeader[Activity.ExtractEditor(41842)] = 90;
            namesHeader[Activity.ExtractEditor(32583)] = 90;
            namesHeader[Activity.ExtractEditor(41849)] = 91;
            namesHeader[Activity.ExtractEditor(32586)] = 91;
            namesHeader[Activity.ExtractEditor(41856)] = 92;
            namesHeader[Activity.ExtractEditor(32605)] = 92;
            namesHeader[Activity.ExtractEditor(41863)] = 93;
            namesHeader[Activity.ExtractEditor(32612)] = 93;
            namesHeader[Activity.ExtractEditor(41870)] = 94;
            namesHeader[Activity.ExtractEditor(32633)] = 94;
            // Value 95 gets a single key here, unlike the pairs around it. The argument 33004
            // comes back on later lines with 97, 109, 111, 112, 117 and 125. If ExtractEditor
            // returns the same string for the same argument, that key ends up mapped to 125, the
            // last of those assignments.
            namesHeader[Activity.ExtractEditor(33004)] = 95;
            namesHeader[Activity.ExtractEditor(41879)] = 96;
            namesHeader[Activity.ExtractEditor(38978)] = 96;
            namesHeader[Activity.ExtractEditor(41886)] = 97;
            namesHeader[Activity.ExtractEditor(33004)] = 97;
            namesHeader[Activity.ExtractEditor(41893)] = 98;
            namesHeader[Activity.ExtractEditor(33017)] = 98;
            namesHeader[Activity.ExtractEditor(41900)] = 99;
            namesHeader[Activity.ExtractEditor(32725)] = 99;
            namesHeader[Activity.ExtractEditor(41907)] = 100;
            namesHeader[Activity.ExtractEditor(33046)] = 100;
            namesHeader[Activity.ExtractEditor(41914)] = 101;
            namesHeader[Activity.ExtractEditor(33127)] = 101;
            namesHeader[Activity.ExtractEditor(41921)] = 102;
            namesHeader[Activity.ExtractEditor(32924)] = 102;
            namesHeader[Activity.ExtractEditor(41930)] = 103;
            namesHeader[Activity.ExtractEditor(32937)] = 103;
            namesHeader[Activity.ExtractEditor(41937)] = 104;
            namesHeader[Activity.ExtractEditor(33214)] = 104;
            namesHeader[Activity.ExtractEditor(41946)] = 105;
            namesHeader[Activity.ExtractEditor(33144)] = 105;
            namesHeader[Activity.ExtractEditor(41953)] = 106;
            namesHeader[Activity.ExtractEditor(34238)] = 106;
            namesHeader[Activity.ExtractEditor(41960)] = 107;
            namesHeader[Activity.ExtractEditor(32845)] = 107;
            namesHeader[Activity.ExtractEditor(41967)] = 108;
            namesHeader[Activity.ExtractEditor(33446)] = 108;
            namesHeader[Activity.ExtractEditor(41974)] = 109;
            namesHeader[Activity.ExtractEditor(33004)] = 109;
            // Each value from 110 through 127 is assigned on one line only. Several of these lines
            // reuse argument 33004, so under the overwrite rule they feed the same key rather than
            // adding new entries.
            namesHeader[Activity.ExtractEditor(34351)] = 110;
            namesHeader[Activity.ExtractEditor(33004)] = 111;
            namesHeader[Activity.ExtractEditor(33004)] = 112;
            namesHeader[Activity.ExtractEditor(32495)] = 113;
            namesHeader[Activity.ExtractEditor(32000)] = 114;
            namesHeader[Activity.ExtractEditor(32793)] = 115;
            namesHeader[Activity.ExtractEditor(33071)] = 116;
            namesHeader[Activity.ExtractEditor(33004)] = 117;
            namesHeader[Activity.ExtractEditor(32911)] = 118;
            namesHeader[Activity.ExtractEditor(33379)] = 119;
            namesHeader[Activity.ExtractEditor(33235)] = 120;
            namesHeader[Activity.ExtractEditor(33599)] = 121;
            namesHeader[Activity.ExtractEditor(34703)] = 122;
            namesHeader[Activity.ExtractEditor(32872)] = 123;
            namesHeader[Activity.ExtractEditor(33524)] = 124;
            namesHeader[Activity.ExtractEditor(33004)] = 125;
            namesHeader[Activity.ExtractEditor(34816)] = 126;
            namesHeader[Activity.ExtractEditor(34332)] = 127;
            // Numbering starts again at 129 with two keys per value. No line assigns 128, so no
            // lookup in this table can return that number.
            namesHeader[Activity.ExtractEditor(41981)] = 129;
            namesHeader[Activity.ExtractEditor(32654)] = 129;
            namesHeader[Activity.ExtractEditor(41990)] = 130;
            namesHeader[Activity.ExtractEditor(32675)] = 130;
            namesHeader[Activity.ExtractEditor(41999)] = 131;
            namesHeader[Activity.ExtractEditor(32684)] = 131;
            namesHeader[Activity.ExtractEditor(42008)] = 132;
            namesHeader[Activity.ExtractEditor(32753)] = 132;
            namesHeader[Activity.ExtractEditor(42017)] = 133;
            namesHeader[Activity.ExtractEditor(32718)] = 133;
            namesHeader[Activity.ExtractEditor(42026)] = 134;
            namesHeader[Activity.ExtractEditor(33704)] = 134;
            namesHeader[Activity.ExtractEditor(42035)] = 135;
            namesHeader[Activity.ExtractEditor(32738)] = 135;
            namesHeader[Activity.ExtractEditor(42044)] = 136;
            namesHeader[Activity.ExtractEditor(33289)] = 136;
            namesHeader[Activity.ExtractEditor(42053)] = 137;
            namesHeader[Activity.ExtractEditor(33880)] = 137;
            namesHeader[Activity.ExtractEditor(42062)] = 138;
            namesHeader[Activity.ExtractEditor(33397)] = 138;
            namesHeader[Activity.ExtractEditor(42071)] = 139;
            namesHeader[Activity.ExtractEditor(32818)] = 139;
            namesHeader[Activity.ExtractEditor(42080)] = 140;
            namesHeader[Activity.ExtractEditor(33573)] = 140;
            namesHeader[Activity.ExtractEditor(42089)] = 141;
            // The argument 32098 was already used on the line that assigns 13. If both calls
            // return the same string, that key finishes mapped to 141, because this line runs
            // later.
            namesHeader[Activity.ExtractEditor(32098)] = 141;
            namesHeader[Activity.ExtractEditor(42098)] = 142;
            namesHeader[Activity.ExtractEditor(33797)] = 142;
            namesHeader[Activity.ExtractEditor(42107)] = 143;
            namesHeader[Activity.ExtractEditor(33246)] = 143;
            namesHeader[Activity.ExtractEditor(42116)] = 144;
            namesHeader[Activity.ExtractEditor(33723)] = 144;
            namesHeader[Activity.ExtractEditor(42125)] = 145;
            namesHeader[Activity.ExtractEditor(33640)] = 145;
            namesHeader[Activity.ExtractEditor(42134)] = 146;
            namesHeader[Activity.ExtractEditor(33774)] = 146;
            namesHeader[Activity.ExtractEditor(42143)] = 147;
            namesHeader[Activity.ExtractEditor(33853)] = 147;
            namesHeader[Activity.ExtractEditor(42152)] = 148;
            namesHeader[Activity.ExtractEditor(33203)] = 148;
            namesHeader[Activity.ExtractEditor(42161)] = 149;
            namesHeader[Activity.ExtractEditor(33594)] = 149;
            namesHeader[Activity.ExtractEditor(42170)] = 150;
            namesHeader[Activity.ExtractEditor(32985)] = 150;
            namesHeader[Activity.ExtractEditor(42179)] = 151;
            namesHeader[Activity.ExtractEditor(32956)] = 151;
            namesHeader[Activity.ExtractEditor(42188)] = 152;
            namesHeader[Activity.ExtractEditor(33315)] = 152;
            namesHeader[Activity.ExtractEditor(42197)] = 153;
            namesHeader[Activity.ExtractEditor(33550)] = 153;
            namesHeader[Activity.ExtractEditor(42206)] = 154;
            namesHeader[Activity.ExtractEditor(33451)] = 154;
            namesHeader[Activity.ExtractEditor(42215)] = 155;
            namesHeader[Activity.ExtractEditor(33098)] = 155;
            namesHeader[Activity.ExtractEditor(42224)] = 156;
            namesHeader[Activity.ExtractEditor(33670)] = 156;
            namesHeader[Activity.ExtractEditor(42233)] = 157;
            namesHeader[Activity.ExtractEditor(33625)] = 157;
            namesHeader[Activity.ExtractEditor(42242)] = 158;
            namesHeader[Activity.ExtractEditor(33747)] = 158;
            namesHeader[Activity.ExtractEditor(42251)] = 159;
            namesHeader[Activity.ExtractEditor(33167)] = 159;
            namesHeader[Activity.ExtractEditor(42260)] = 160;
            namesHeader[Activity.ExtractEditor(33954)] = 160;
            namesHeader[Activity.ExtractEditor(42278)] = 161;
            namesHeader[Activity.ExtractEditor(33912)] = 161;
            namesHeader[Activity.ExtractEditor(42287)] = 162;
            namesHeader[Activity.ExtractEditor(33978)] = 162;
            namesHeader[Activity.ExtractEditor(42296)] = 163;
            namesHeader[Activity.ExtractEditor(33935)] = 163;
            namesHeader[Activity.ExtractEditor(42305)] = 164;
            namesHeader[Activity.ExtractEditor(33967)] = 164;
            namesHeader[Activity.ExtractEditor(42314)] = 165;
            namesHeader[Activity.ExtractEditor(33392)] = 165;
            namesHeader[Activity.ExtractEditor(42323)] = 166;
            namesHeader[Activity.ExtractEditor(33991)] = 166;
            namesHeader[Activity.ExtractEditor(42332)] = 167;
            namesHeader[Activity.ExtractEditor(34063)] = 167;
            namesHeader[Activity.ExtractEditor(42341)] = 168;
            namesHeader[Activity.ExtractEditor(34008)] = 168;
            namesHeader[Activity.ExtractEditor(42350)] = 169;
            namesHeader[Activity.ExtractEditor(34021)] = 169;
            namesHeader[Activity.ExtractEditor(42359)] = 170;
            namesHeader[Activity.ExtractEditor(34044)] = 170;
            namesHeader[Activity.ExtractEditor(42368)] = 171;
            namesHeader[Activity.ExtractEditor(34131)] = 171;
            namesHeader[Activity.ExtractEditor(42377)] = 172;
            namesHeader[Activity.ExtractEditor(34076)] = 172;
            namesHeader[Activity.ExtractEditor(42386)] = 173;
            namesHeader[Activity.ExtractEditor(34089)] = 173;
            namesHeader[Activity.ExtractEditor(42395)] = 174;
            namesHeader[Activity.ExtractEditor(34112)] = 174;
            namesHeader[Activity.ExtractEditor(42404)] = 175;
            namesHeader[Activity.ExtractEditor(33618)] = 175;
            namesHeader[Activity.ExtractEditor(42413)] = 176;
            namesHeader[Activity.ExtractEditor(34144)] = 176;
            namesHeader[Activity.ExtractEditor(42422)] = 177;
            namesHeader[Activity.ExtractEditor(34212)] = 177;
            namesHeader[Activity.ExtractEditor(42431)] = 178;
            namesHeader[Activity.ExtractEditor(34157)] = 178;
            namesHeader[Activity.ExtractEditor(42440)] = 179;
            namesHeader[Activity.ExtractEditor(34170)] = 179;
            namesHeader[Activity.ExtractEditor(42449)] = 180;
            namesHeader[Activity.ExtractEditor(34225)] = 180;
            namesHeader[Activity.ExtractEditor(42458)] = 181;
            namesHeader[Activity.ExtractEditor(34193)] = 181;
            namesHeader[Activity.ExtractEditor(42467)] = 182;
            namesHeader[Activity.ExtractEditor(33836)] = 182;
            namesHeader[Activity.ExtractEditor(42476)] = 183;
            namesHeader[Activity.ExtractEditor(33433)] = 183;
            namesHeader[Activity.ExtractEditor(42485)] = 184;
            namesHeader[Activity.ExtractEditor(34306)] = 184;
            namesHeader[Activity.ExtractEditor(42494)] = 185;
            namesHeader[Activity.ExtractEditor(34251)] = 185;
            namesHeader[Activity.ExtractEditor(42503)] = 186;
            namesHeader[Activity.ExtractEditor(34264)] = 186;
            namesHeader[Activity.ExtractEditor(42512)] = 187;
            namesHeader[Activity.ExtractEditor(34287)] = 187;
            namesHeader[Activity.ExtractEditor(42521)] = 188;
            namesHeader[Activity.ExtractEditor(34319)] = 188;
            namesHeader[Activity.ExtractEditor(42530)] = 189;
            namesHeader[Activity.ExtractEditor(33659)] = 189;
            namesHeader[Activity.ExtractEditor(42539)] = 190;
            namesHeader[Activity.ExtractEditor(33529)] = 190;
            namesHeader[Activity.ExtractEditor(42548)] = 191;
            namesHeader[Activity.ExtractEditor(34419)] = 191;
            namesHeader[Activity.ExtractEditor(42557)] = 192;
            namesHeader[Activity.ExtractEditor(34364)] = 192;
            namesHeader[Activity.ExtractEditor(42566)] = 193;
            namesHeader[Activity.ExtractEditor(34377)] = 193;
            namesHeader[Activity.ExtractEditor(42575)] = 194;
            namesHeader[Activity.ExtractEditor(34443)] = 194;
            namesHeader[Activity.ExtractEditor(42584)] = 195;
            namesHeader[Activity.ExtractEditor(34400)] = 195;
            namesHeader[Activity.ExtractEditor(42593)] = 196;
            namesHeader[Activity.ExtractEditor(34432)] = 196;
            namesHeader[Activity.ExtractEditor(42602)] = 197;
            namesHeader[Activity.ExtractEditor(33476)] = 197;
            namesHeader[Activity.ExtractEditor(42611)] = 198;
            namesHeader[Activity.ExtractEditor(34456)] = 198;
            namesHeader[Activity.ExtractEditor(42620)] = 199;
            namesHeader[Activity.ExtractEditor(34528)] = 199;
            namesHeader[Activity.ExtractEditor(42629)] = 200;
            namesHeader[Activity.ExtractEditor(34473)] = 200;
            namesHeader[Activity.ExtractEditor(42638)] = 201;
            namesHeader[Activity.ExtractEditor(34486)] = 201;
            namesHeader[Activity.ExtractEditor(42647)] = 202;
            namesHeader[Activity.ExtractEditor(34509)] = 202;
            namesHeader[Activity.ExtractEditor(42656)] = 203;
            namesHeader[Activity.ExtractEditor(34596)] = 203;
            namesHeader[Activity.ExtractEditor(42665)] = 204;
            namesHeader[Activity.ExtractEditor(34541)] = 204;
            namesHeader[Activity.ExtractEditor(42674)] = 205;
            namesHeader[Activity.ExtractEditor(34554)] = 205;
            namesHeader[Activity.ExtractEditor(42683)] = 206;
            namesHeader[Activity.ExtractEditor(34577)] = 206;
            // Value 207 gets one key only, between the paired entries for 206 and 208.
            namesHeader[Activity.ExtractEditor(33829)] = 207;
            namesHeader[Activity.ExtractEditor(42692)] = 208;
            namesHeader[Activity.ExtractEditor(34609)] = 208;
            namesHeader[Activity.ExtractEditor(42701)] = 209;
            namesHeader[Activity.ExtractEditor(34677)] = 209;
            namesHeader[Activity.ExtractEditor(42710)] = 210;
            namesHeader[Activity.ExtractEditor(34622)] = 210;
            namesHeader[Activity.ExtractEditor(42719)] = 211;
            namesHeader[Activity.ExtractEditor(34635)] = 211;
            namesHeader[Activity.ExtractEditor(42728)] = 212;
            namesHeader[Activity.ExtractEditor(34690)] = 212;
            namesHeader[Activity.ExtractEditor(42737)] = 213;
            namesHeader[Activity.ExtractEditor(34658)] = 213;
            namesHeader[Activity.ExtractEditor(42746)] = 214;
            namesHeader[Activity.ExtractEditor(33691)] = 214;
            namesHeader[Activity.ExtractEditor(42755)] = 215;
            namesHeader[Activity.ExtractEditor(33511)] = 215;
            namesHeader[Activity.ExtractEditor(42764)] = 216;
            namesHeader[Activity.ExtractEditor(34771)] = 216;
            namesHeader[Activity.ExtractEditor(42773)] = 217;
            namesHeader[Activity.ExtractEditor(34716)] = 217;
            namesHeader[Activity.ExtractEditor(42782)] = 218;
            namesHeader[Activity.ExtractEditor(34729)] = 218;
            namesHeader[Activity.ExtractEditor(42791)] = 219;
            namesHeader[Activity.ExtractEditor(34752)] = 219;
            namesHeader[Activity.ExtractEditor(42800)] = 220;
            namesHeader[Activity.ExtractEditor(34784)] = 220;
            namesHeader[Activity.ExtractEditor(42809)] = 221;
            namesHeader[Activity.ExtractEditor(33736)] = 221;
            // 222 is the largest value assigned, so a consumer that uses these values as positions
            // in a sequence needs at least 223 slots to cover every one of them.
            namesHeader[Activity.ExtractEditor(34797)] = 222;
        }
    }

    /// <summary>
    /// Adapts a RegistryEventArgs to the DatabaseList members. Each override either returns the
    /// same-named property of the wrapped object or passes its argument to the same-named method on
    /// it. The one exception is InsertVector, which builds a BuilderDictionary around the wrapped
    /// object for each call and remaps a zero argument first.
    /// </summary>
    internal class SelectionHelper : DatabaseList
    {

        /// <summary>
        /// The wrapped object. It is null from construction until RegisterAspect runs, so reading
        /// any member that uses it before then throws a NullReferenceException. Each RegisterAspect
        /// call replaces it with a new instance.
        /// </summary>
        RegistryEventArgs captionCount;

        /// <summary>
        /// Does no setup: the wrapped object and the inherited lockSet and handlerMap fields stay
        /// unset until RegisterAspect is called.
        /// </summary>
        public SelectionHelper()
        {
        }

        /// <summary>
        /// Read again from the current captionCount on every access, so after another
        /// RegisterAspect call it reflects the new wrapped object rather than the earlier one.
        /// </summary>
        internal override OtfEncodingRecordTable[] SearchCommand
        {
            get
            {
                return this.captionCount.SearchCommand;
            }
        }

        /// <summary>
        /// Unlike the other members, this one never touches captionCount. It returns the static
        /// ControlInfo.lastPropStore, so at any moment it gives the same result for every
        /// SelectionHelper and works even before RegisterAspect.
        /// </summary>
        internal ControlInfo UpdateNode
        {
            get
            {
                return ControlInfo.lastPropStore;
            }
        }

        /// <summary>
        /// Both accessors pass straight through to captionCount, so nothing is stored on this
        /// object. A value set here lives on the wrapped instance and is not carried over when
        /// RegisterAspect replaces it.
        /// </summary>
        internal override OtfEncodingRecordTable UncheckTeltanex
        {
            get
            {
                return captionCount.UncheckTeltanex;
            }
            set
            {
                captionCount.UncheckTeltanex = value;
            }
        }

        /// <summary>
        /// Creates a new RegistryEventArgs, hands it the string, then copies JoinBookmark and
        /// ConnectAssembly into the inherited lockSet and handlerMap fields. The copies are taken
        /// once, right after registration, so later reassignment of those properties on
        /// captionCount does not reach the inherited fields. Every path that returns gives true, so
        /// a failure inside the wrapped call can only surface as an exception.
        /// </summary>
        internal bool RegisterAspect(string lastPropStore)
        {
            this.captionCount = new RegistryEventArgs();
            // Runs before the two copies below, so they read the values as they stand after
            // registration, not those of a freshly constructed instance.
            this.captionCount.RegisterAspect(lastPropStore);

            // These assignments let inherited DatabaseList code use values taken from the wrapped
            // object without holding a reference to captionCount itself.
            this.lockSet = this.captionCount.JoinBookmark;
            this.handlerMap = this.captionCount.ConnectAssembly;

            return true;
        }


        /// <summary>
        /// Fetches one font table from the wrapped object's ReplaceProject, using a fixed integer
        /// tag. When the table is there, its bytes are loaded into a new PageToken. When it is not,
        /// the result is null, so callers must check before using it.
        /// </summary>
        internal PageToken DisconnectActivity()
        {
            PageToken result = null;

            // The lookup result decides the only branch in this method: a non-null table always
            // produces a PageToken, and a null one leaves the result null.
            OtfTable cff = this.captionCount.ReplaceProject.GetFontTable(1128678944);

            if (cff != null)
            {
                result = new PageToken();

                // new MemoryStream(byte[]) reads the existing TableData array rather than a copy,
                // so the PageToken parses the table's own bytes. The second argument is the
                // constant true on every call.
                result.RegisterAspect(new MemoryStream(cff.TableData), true);
            }

            return result;
        }

        /// <summary>
        /// Passes the string through unchanged and returns the wrapped result with no adjustment.
        /// </summary>
        internal override int  ExitTextFile(string lastPropStore)
        {
            return this.captionCount.ExitTextFile(lastPropStore);
        }

        /// <summary>
        /// No translation happens at this layer, unlike InsertVector, which remaps zero before
        /// forwarding.
        /// </summary>
        internal override int IncreaseBookmark(int lastPropStore)
        {
            return captionCount.IncreaseBookmark(lastPropStore);
        }

        /// <summary>
        /// Builds a fresh BuilderDictionary over captionCount on every call, so no builder state
        /// carries over from one call to the next. It then delegates to FindCommand, with
        /// BuildNode.SplitNode always as the second argument and the last two parameters passed
        /// through untouched.
        /// </summary>
        protected override GlyphDefinition InsertVector(int lastPropStore, double userDataSet, MivaFen.Rendering.Core.ExtensibleGraphicPath nextFilter)
        {
            // The builder is a local, so it is dropped once FindCommand returns; it shares nothing
            // with other calls except the wrapped captionCount it is constructed from.
            BuilderDictionary ystHandler = new BuilderDictionary(this.captionCount);


            // Zero is rewritten to -1 before the call, and every other value, negatives included,
            // passes through as it is. For example, 0 becomes -1, 5 stays 5 and -1 stays -1, so
            // FindCommand cannot tell an incoming 0 from an incoming -1.
            if (lastPropStore == 0)
            {
                lastPropStore = -1;
            }

            return ystHandler.FindCommand(lastPropStore, BuildNode.SplitNode, userDataSet, nextFilter);
        }

        /// <summary>
        /// Forwards to the wrapped object. Like the other delegating members, it throws if
        /// RegisterAspect has not yet set captionCount.
        /// </summary>
        internal override int SplitNetwork(int lastPropStore)
        {
            return this.captionCount.SplitNetwork(lastPropStore);
        }
    }
}
