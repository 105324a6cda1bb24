/*
 * Builds a static lookup table in the shared field userDataLength of the partial ConditionInfo
 * class. Each key is the string that ViewEditor.EditServer returns for a fixed integer argument,
 * and each value is a small integer code. The single method discards any earlier table and fills a
 * new one in a set order, so other members of the class see the full table only after it has run.
 * Many codes are reached by two distinct keys. The codes run from 0 to 94, then jump to 129
 * through 222 with nothing in between. A few key arguments appear twice, and for those the later
 * assignment decides the stored code.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ConditionInfo:ToolboxLoader
    {
        /// <summary>
        /// Takes no parameters and returns nothing; its only effect is replacing userDataLength.
        /// Because it rebuilds from scratch, a second call produces the same table as the first,
        /// provided EditServer returns the same strings for the same arguments. Code that already
        /// holds the old dictionary instance keeps that instance and does not see the new one.
        /// </summary>
        static void AttachIcon()
        {
            // Creates a fresh dictionary with the default string comparer, so keys match ordinally
            // and case-sensitively; a string that differs from a stored key only in letter case is
            // not found. Nothing is carried over from an earlier table, and the field points at
            // this empty dictionary before any entry is added.
            userDataLength = new Dictionary<string, int>();
            // Every entry goes through the indexer setter rather than Add, so a repeated key does
            // not throw but replaces the code stored earlier. If EditServer returned null here,
            // the setter would throw ArgumentNullException, and the table, already assigned to the
            // field, would stay partly filled. A reader that uses the indexer on a string absent
            // from this table gets KeyNotFoundException.
            userDataLength[ViewEditor.EditServer(30673)] = 0;
            userDataLength[ViewEditor.EditServer(30684)] = 1;
            userDataLength[ViewEditor.EditServer(37775)] = 2;
            // Two different keys share one code here: looking up the strings for 37775 and 30697
            // both yields 2. The same pairing of two keys to one code recurs for many codes
            // further down, so a code alone does not tell which key produced it.
            userDataLength[ViewEditor.EditServer(30697)] = 2;
            // Not every code has two keys; 3 is reached only through the string from 30714. Any
            // reverse lookup from code to key cannot assume a fixed number of keys per code.
            userDataLength[ViewEditor.EditServer(30714)] = 3;
            userDataLength[ViewEditor.EditServer(37794)] = 4;
            userDataLength[ViewEditor.EditServer(30735)] = 4;
            userDataLength[ViewEditor.EditServer(30748)] = 5;
            userDataLength[ViewEditor.EditServer(30763)] = 6;
            userDataLength[ViewEditor.EditServer(37817)] = 7;
            userDataLength[ViewEditor.EditServer(31558)] = 7;
            userDataLength[ViewEditor.EditServer(30803)] = 8;
            userDataLength[ViewEditor.EditServer(30822)] = 9;
            userDataLength[ViewEditor.EditServer(37834)] = 10;
            userDataLength[ViewEditor.EditServer(30843)] = 10;
            userDataLength[ViewEditor.EditServer(30860)] = 11;
            userDataLength[ViewEditor.EditServer(30869)] = 12;
            userDataLength[ViewEditor.EditServer(32606)] = 13;
            // The string from 30880 is assigned again further down with code 141. If EditServer
            // returns the same string both times, that later statement leaves this key mapped to
            // 141, not 13, and reordering the two statements would flip the result.
            userDataLength[ViewEditor.EditServer(30880)] = 13;
            // From 14 through 31, each code is given by exactly one key, one statement per code,
            // in ascending order.
            userDataLength[ViewEditor.EditServer(30893)] = 14;
            userDataLength[ViewEditor.EditServer(30906)] = 15;
            userDataLength[ViewEditor.EditServer(30917)] = 16;
            userDataLength[ViewEditor.EditServer(30926)] = 17;
            userDataLength[ViewEditor.EditServer(30933)] = 18;
            userDataLength[ViewEditor.EditServer(30940)] = 19;
            userDataLength[ViewEditor.EditServer(30951)] = 20;
            userDataLength[ViewEditor.EditServer(30960)] = 21;
            userDataLength[ViewEditor.EditServer(30969)] = 22;
            userDataLength[ViewEditor.EditServer(30976)] = 23;
            userDataLength[ViewEditor.EditServer(30987)] = 24;
            userDataLength[ViewEditor.EditServer(30998)] = 25;
            userDataLength[ViewEditor.EditServer(31007)] = 26;
            userDataLength[ViewEditor.EditServer(31018)] = 27;
            userDataLength[ViewEditor.EditServer(31037)] = 28;
            userDataLength[ViewEditor.EditServer(31046)] = 29;
            userDataLength[ViewEditor.EditServer(31057)] = 30;
            userDataLength[ViewEditor.EditServer(31072)] = 31;
            // From 32 on, the pattern returns to pairs: each code up to 58 is set by two
            // consecutive statements with different arguments.
            userDataLength[ViewEditor.EditServer(37859)] = 32;
            userDataLength[ViewEditor.EditServer(31089)] = 32;
            userDataLength[ViewEditor.EditServer(37878)] = 33;
            userDataLength[ViewEditor.EditServer(31094)] = 33;
            userDataLength[ViewEditor.EditServer(37889)] = 34;
            userDataLength[ViewEditor.EditServer(31097)] = 34;
            userDataLength[ViewEditor.EditServer(37898)] = 35;
            userDataLength[ViewEditor.EditServer(31100)] = 35;
            userDataLength[ViewEditor.EditServer(37539)] = 36;
            userDataLength[ViewEditor.EditServer(31103)] = 36;
            userDataLength[ViewEditor.EditServer(37905)] = 37;
            userDataLength[ViewEditor.EditServer(31106)] = 37;
            userDataLength[ViewEditor.EditServer(37920)] = 38;
            userDataLength[ViewEditor.EditServer(31109)] = 38;
            userDataLength[ViewEditor.EditServer(37927)] = 39;
            userDataLength[ViewEditor.EditServer(31112)] = 39;
            userDataLength[ViewEditor.EditServer(37938)] = 40;
            userDataLength[ViewEditor.EditServer(166)] = 40;
            userDataLength[ViewEditor.EditServer(37945)] = 41;
            userDataLength[ViewEditor.EditServer(31115)] = 41;
            userDataLength[ViewEditor.EditServer(37954)] = 42;
            userDataLength[ViewEditor.EditServer(31118)] = 42;
            userDataLength[ViewEditor.EditServer(37967)] = 43;
            userDataLength[ViewEditor.EditServer(31121)] = 43;
            userDataLength[ViewEditor.EditServer(37978)] = 44;
            userDataLength[ViewEditor.EditServer(31124)] = 44;
            userDataLength[ViewEditor.EditServer(37991)] = 45;
            userDataLength[ViewEditor.EditServer(31127)] = 45;
            userDataLength[ViewEditor.EditServer(37996)] = 46;
            userDataLength[ViewEditor.EditServer(31130)] = 46;
            userDataLength[ViewEditor.EditServer(38001)] = 47;
            userDataLength[ViewEditor.EditServer(31133)] = 47;
            userDataLength[ViewEditor.EditServer(38016)] = 48;
            userDataLength[ViewEditor.EditServer(31136)] = 48;
            userDataLength[ViewEditor.EditServer(38021)] = 49;
            userDataLength[ViewEditor.EditServer(31139)] = 49;
            userDataLength[ViewEditor.EditServer(38032)] = 50;
            userDataLength[ViewEditor.EditServer(31142)] = 50;
            userDataLength[ViewEditor.EditServer(38039)] = 51;
            userDataLength[ViewEditor.EditServer(31145)] = 51;
            userDataLength[ViewEditor.EditServer(38050)] = 52;
            userDataLength[ViewEditor.EditServer(31148)] = 52;
            userDataLength[ViewEditor.EditServer(38057)] = 53;
            userDataLength[ViewEditor.EditServer(31151)] = 53;
            userDataLength[ViewEditor.EditServer(38072)] = 54;
            userDataLength[ViewEditor.EditServer(163)] = 54;
            userDataLength[ViewEditor.EditServer(37490)] = 55;
            userDataLength[ViewEditor.EditServer(31154)] = 55;
            userDataLength[ViewEditor.EditServer(38085)] = 56;
            userDataLength[ViewEditor.EditServer(31157)] = 56;
            userDataLength[ViewEditor.EditServer(38090)] = 57;
            userDataLength[ViewEditor.EditServer(31160)] = 57;
            userDataLength[ViewEditor.EditServer(38097)] = 58;
            userDataLength[ViewEditor.EditServer(31163)] = 58;
            // Code 59 has a single key, as do 61 and 63 below it, while 60, 62 and 64 each keep
            // two.
            userDataLength[ViewEditor.EditServer(31166)] = 59;
            userDataLength[ViewEditor.EditServer(38106)] = 60;
            userDataLength[ViewEditor.EditServer(31189)] = 60;
            userDataLength[ViewEditor.EditServer(31208)] = 61;
            userDataLength[ViewEditor.EditServer(38125)] = 62;
            userDataLength[ViewEditor.EditServer(31233)] = 62;
            userDataLength[ViewEditor.EditServer(31256)] = 63;
            userDataLength[ViewEditor.EditServer(38152)] = 64;
            userDataLength[ViewEditor.EditServer(31980)] = 64;
            userDataLength[ViewEditor.EditServer(38171)] = 65;
            userDataLength[ViewEditor.EditServer(31296)] = 65;
            userDataLength[ViewEditor.EditServer(38182)] = 66;
            userDataLength[ViewEditor.EditServer(31299)] = 66;
            userDataLength[ViewEditor.EditServer(38191)] = 67;
            userDataLength[ViewEditor.EditServer(31302)] = 67;
            userDataLength[ViewEditor.EditServer(38198)] = 68;
            userDataLength[ViewEditor.EditServer(31305)] = 68;
            userDataLength[ViewEditor.EditServer(38209)] = 69;
            userDataLength[ViewEditor.EditServer(31308)] = 69;
            userDataLength[ViewEditor.EditServer(38224)] = 70;
            userDataLength[ViewEditor.EditServer(31311)] = 70;
            userDataLength[ViewEditor.EditServer(38231)] = 71;
            userDataLength[ViewEditor.EditServer(31314)] = 71;
            userDataLength[ViewEditor.EditServer(38242)] = 72;
            userDataLength[ViewEditor.EditServer(31317)] = 72;
            userDataLength[ViewEditor.EditServer(38249)] = 73;
            userDataLength[ViewEditor.EditServer(31320)] = 73;
            userDataLength[ViewEditor.EditServer(38258)] = 74;
            userDataLength[ViewEditor.EditServer(31323)] = 74;
            userDataLength[ViewEditor.EditServer(38267)] = 75;
            userDataLength[ViewEditor.EditServer(31326)] = 75;
            userDataLength[ViewEditor.EditServer(38278)] = 76;
            userDataLength[ViewEditor.EditServer(31329)] = 76;
            // The string from 32382 is written again later with 149, so under the same
            // repeat-string condition the 77 stored here does not survive the method.
            userDataLength[ViewEditor.EditServer(32382)] = 77;
            userDataLength[ViewEditor.EditServer(31332)] = 77;
            userDataLength[ViewEditor.EditServer(38291)] = 78;
            userDataLength[ViewEditor.EditServer(31335)] = 78;
            userDataLength[ViewEditor.EditServer(38296)] = 79;
            userDataLength[ViewEditor.EditServer(31338)] = 79;
            userDataLength[ViewEditor.EditServer(37468)] = 80;
            userDataLength[ViewEditor.EditServer(31341)] = 80;
            userDataLength[ViewEditor.EditServer(38311)] = 81;
            userDataLength[ViewEditor.EditServer(31344)] = 81;
            userDataLength[ViewEditor.EditServer(38322)] = 82;
            userDataLength[ViewEditor.EditServer(31347)] = 82;
            userDataLength[ViewEditor.EditServer(38329)] = 83;
            userDataLength[ViewEditor.EditServer(31350)] = 83;
            userDataLength[ViewEditor.EditServer(38340)] = 84;
            userDataLength[ViewEditor.EditServer(31353)] = 84;
            userDataLength[ViewEditor.EditServer(38347)] = 85;
            userDataLength[ViewEditor.EditServer(31356)] = 85;
            userDataLength[ViewEditor.EditServer(38362)] = 86;
            userDataLength[ViewEditor.EditServer(31359)] = 86;
            userDataLength[ViewEditor.EditServer(38375)] = 87;
            userDataLength[ViewEditor.EditServer(31362)] = 87;
            userDataLength[ViewEditor.EditServer(38386)] = 88;
            userDataLength[ViewEditor.EditServer(31365)] = 88;
            userDataLength[ViewEditor.EditServer(38391)] = 89;
            userDataLength[ViewEditor.EditServer(31368)] = 89;
            userDataLength[ViewEditor.EditServer(38398)] = 90;
            userDataLength[ViewEditor.EditServer(31371)] = 90;
            // Codes 91, 92 and 93 are each set once, and then 94 takes two keys, which closes the
            // lower block of codes.
            userDataLength[ViewEditor.EditServer(31374)] = 91;
            userDataLength[ViewEditor.EditServer(31393)] = 92;
            userDataLength[ViewEditor.EditServer(31400)] = 93;
            userDataLength[ViewEditor.EditServer(38407)] = 94;
            userDataLength[ViewEditor.EditServer(31421)] = 94;
            // The codes jump from 94 straight to 129; no statement stores any value from 95 to
            // 128, so a lookup in this table never returns a code in that range.
            userDataLength[ViewEditor.EditServer(38422)] = 129;
            userDataLength[ViewEditor.EditServer(31442)] = 129;
            userDataLength[ViewEditor.EditServer(38439)] = 130;
            userDataLength[ViewEditor.EditServer(31463)] = 130;
            userDataLength[ViewEditor.EditServer(37367)] = 131;
            userDataLength[ViewEditor.EditServer(31472)] = 131;
            userDataLength[ViewEditor.EditServer(31489)] = 132;
            userDataLength[ViewEditor.EditServer(31541)] = 132;
            userDataLength[ViewEditor.EditServer(37350)] = 133;
            userDataLength[ViewEditor.EditServer(31506)] = 133;
            userDataLength[ViewEditor.EditServer(31513)] = 134;
            userDataLength[ViewEditor.EditServer(32492)] = 134;
            userDataLength[ViewEditor.EditServer(38452)] = 135;
            userDataLength[ViewEditor.EditServer(31526)] = 135;
            userDataLength[ViewEditor.EditServer(38461)] = 136;
            userDataLength[ViewEditor.EditServer(32077)] = 136;
            userDataLength[ViewEditor.EditServer(38476)] = 137;
            userDataLength[ViewEditor.EditServer(32668)] = 137;
            userDataLength[ViewEditor.EditServer(38487)] = 138;
            userDataLength[ViewEditor.EditServer(32185)] = 138;
            userDataLength[ViewEditor.EditServer(38498)] = 139;
            userDataLength[ViewEditor.EditServer(31606)] = 139;
            userDataLength[ViewEditor.EditServer(38517)] = 140;
            // The string from 32361 takes 140 here but 184 further down, so once the method
            // returns, code 140 is reachable only through the key from 38517.
            userDataLength[ViewEditor.EditServer(32361)] = 140;
            userDataLength[ViewEditor.EditServer(38536)] = 141;
            // This is the second assignment for the string from 30880. It replaces the 13 stored
            // earlier, so this key ends mapped to 141, and code 13 remains reachable only through
            // the key from 32606.
            userDataLength[ViewEditor.EditServer(30880)] = 141;
            userDataLength[ViewEditor.EditServer(38551)] = 142;
            userDataLength[ViewEditor.EditServer(32585)] = 142;
            userDataLength[ViewEditor.EditServer(38572)] = 143;
            userDataLength[ViewEditor.EditServer(32034)] = 143;
            // Codes 144 and 145 each have a single key, unlike their neighbours on both sides.
            userDataLength[ViewEditor.EditServer(32511)] = 144;
            userDataLength[ViewEditor.EditServer(32428)] = 145;
            userDataLength[ViewEditor.EditServer(38591)] = 146;
            userDataLength[ViewEditor.EditServer(32562)] = 146;
            userDataLength[ViewEditor.EditServer(37386)] = 147;
            userDataLength[ViewEditor.EditServer(32641)] = 147;
            // The string from 32624 is set to 148 here and reassigned to 183 later, so its final
            // code is 183, and 148 stays reachable through the key from 31991.
            userDataLength[ViewEditor.EditServer(32624)] = 148;
            userDataLength[ViewEditor.EditServer(31991)] = 148;
            userDataLength[ViewEditor.EditServer(38604)] = 149;
            // This overwrites the 77 stored earlier for the string from 32382, so that key now
            // maps to 149, and code 77 is reached only through the key from 31332.
            userDataLength[ViewEditor.EditServer(32382)] = 149;
            userDataLength[ViewEditor.EditServer(37411)] = 150;
            userDataLength[ViewEditor.EditServer(31773)] = 150;
            userDataLength[ViewEditor.EditServer(31792)] = 151;
            userDataLength[ViewEditor.EditServer(31744)] = 151;
            // The key from 32479 holds 152 only until the later assignment of 215. After that, 152
            // is reached only through the key from 32103.
            userDataLength[ViewEditor.EditServer(32479)] = 152;
            userDataLength[ViewEditor.EditServer(32103)] = 152;
            userDataLength[ViewEditor.EditServer(37333)] = 153;
            userDataLength[ViewEditor.EditServer(32338)] = 153;
            userDataLength[ViewEditor.EditServer(38629)] = 154;
            userDataLength[ViewEditor.EditServer(32239)] = 154;
            userDataLength[ViewEditor.EditServer(37516)] = 155;
            userDataLength[ViewEditor.EditServer(31886)] = 155;
            userDataLength[ViewEditor.EditServer(31915)] = 156;
            userDataLength[ViewEditor.EditServer(32458)] = 156;
            userDataLength[ViewEditor.EditServer(38652)] = 157;
            userDataLength[ViewEditor.EditServer(32413)] = 157;
            userDataLength[ViewEditor.EditServer(38675)] = 158;
            userDataLength[ViewEditor.EditServer(32535)] = 158;
            userDataLength[ViewEditor.EditServer(38700)] = 159;
            userDataLength[ViewEditor.EditServer(31955)] = 159;
            userDataLength[ViewEditor.EditServer(38729)] = 160;
            // Within a pair, the arguments follow no numeric order; 32742 comes after 38729. What
            // ties keys together is the shared code on consecutive statements, not the argument
            // values.
            userDataLength[ViewEditor.EditServer(32742)] = 160;
            userDataLength[ViewEditor.EditServer(38740)] = 161;
            userDataLength[ViewEditor.EditServer(32687)] = 161;
            userDataLength[ViewEditor.EditServer(38757)] = 162;
            userDataLength[ViewEditor.EditServer(32700)] = 162;
            userDataLength[ViewEditor.EditServer(38774)] = 163;
            userDataLength[ViewEditor.EditServer(32766)] = 163;
            userDataLength[ViewEditor.EditServer(38797)] = 164;
            userDataLength[ViewEditor.EditServer(32723)] = 164;
            userDataLength[ViewEditor.EditServer(38826)] = 165;
            userDataLength[ViewEditor.EditServer(32755)] = 165;
            userDataLength[ViewEditor.EditServer(38847)] = 166;
            userDataLength[ViewEditor.EditServer(32180)] = 166;
            userDataLength[ViewEditor.EditServer(38864)] = 167;
            userDataLength[ViewEditor.EditServer(32779)] = 167;
            userDataLength[ViewEditor.EditServer(38889)] = 168;
            userDataLength[ViewEditor.EditServer(32851)] = 168;
            userDataLength[ViewEditor.EditServer(38900)] = 169;
            userDataLength[ViewEditor.EditServer(32796)] = 169;
            userDataLength[ViewEditor.EditServer(38929)] = 170;
            userDataLength[ViewEditor.EditServer(32809)] = 170;
            userDataLength[ViewEditor.EditServer(38958)] = 171;
            userDataLength[ViewEditor.EditServer(32832)] = 171;
            userDataLength[ViewEditor.EditServer(38977)] = 172;
            userDataLength[ViewEditor.EditServer(32919)] = 172;
            userDataLength[ViewEditor.EditServer(39002)] = 173;
            userDataLength[ViewEditor.EditServer(32864)] = 173;
            userDataLength[ViewEditor.EditServer(39027)] = 174;
            userDataLength[ViewEditor.EditServer(32877)] = 174;
            userDataLength[ViewEditor.EditServer(39042)] = 175;
            userDataLength[ViewEditor.EditServer(32900)] = 175;
            userDataLength[ViewEditor.EditServer(39063)] = 176;
            userDataLength[ViewEditor.EditServer(32406)] = 176;
            userDataLength[ViewEditor.EditServer(39074)] = 177;
            userDataLength[ViewEditor.EditServer(32932)] = 177;
            userDataLength[ViewEditor.EditServer(39091)] = 178;
            userDataLength[ViewEditor.EditServer(33000)] = 178;
            userDataLength[ViewEditor.EditServer(39118)] = 179;
            userDataLength[ViewEditor.EditServer(32945)] = 179;
            userDataLength[ViewEditor.EditServer(39147)] = 180;
            userDataLength[ViewEditor.EditServer(32958)] = 180;
            userDataLength[ViewEditor.EditServer(37453)] = 181;
            userDataLength[ViewEditor.EditServer(33013)] = 181;
            userDataLength[ViewEditor.EditServer(37501)] = 182;
            userDataLength[ViewEditor.EditServer(32981)] = 182;
            userDataLength[ViewEditor.EditServer(39176)] = 183;
            // This is the last write for the string from 32624: its final code is 183, which it
            // shares with the key from 39176.
            userDataLength[ViewEditor.EditServer(32624)] = 183;
            // This is the final write for the string from 32361, giving 184, which it shares with
            // the key from 32221.
            userDataLength[ViewEditor.EditServer(32361)] = 184;
            userDataLength[ViewEditor.EditServer(32221)] = 184;
            userDataLength[ViewEditor.EditServer(39191)] = 185;
            userDataLength[ViewEditor.EditServer(33094)] = 185;
            userDataLength[ViewEditor.EditServer(39212)] = 186;
            userDataLength[ViewEditor.EditServer(33039)] = 186;
            userDataLength[ViewEditor.EditServer(39231)] = 187;
            userDataLength[ViewEditor.EditServer(33052)] = 187;
            userDataLength[ViewEditor.EditServer(39256)] = 188;
            userDataLength[ViewEditor.EditServer(33075)] = 188;
            userDataLength[ViewEditor.EditServer(39281)] = 189;
            userDataLength[ViewEditor.EditServer(33107)] = 189;
            userDataLength[ViewEditor.EditServer(39302)] = 190;
            userDataLength[ViewEditor.EditServer(32447)] = 190;
            userDataLength[ViewEditor.EditServer(39329)] = 191;
            userDataLength[ViewEditor.EditServer(32317)] = 191;
            userDataLength[ViewEditor.EditServer(37583)] = 192;
            userDataLength[ViewEditor.EditServer(33207)] = 192;
            userDataLength[ViewEditor.EditServer(39354)] = 193;
            userDataLength[ViewEditor.EditServer(33152)] = 193;
            userDataLength[ViewEditor.EditServer(39373)] = 194;
            userDataLength[ViewEditor.EditServer(33165)] = 194;
            userDataLength[ViewEditor.EditServer(39398)] = 195;
            userDataLength[ViewEditor.EditServer(33231)] = 195;
            userDataLength[ViewEditor.EditServer(39425)] = 196;
            userDataLength[ViewEditor.EditServer(33188)] = 196;
            userDataLength[ViewEditor.EditServer(37434)] = 197;
            userDataLength[ViewEditor.EditServer(33220)] = 197;
            userDataLength[ViewEditor.EditServer(39452)] = 198;
            userDataLength[ViewEditor.EditServer(32264)] = 198;
            userDataLength[ViewEditor.EditServer(39475)] = 199;
            userDataLength[ViewEditor.EditServer(33244)] = 199;
            userDataLength[ViewEditor.EditServer(39498)] = 200;
            userDataLength[ViewEditor.EditServer(33316)] = 200;
            userDataLength[ViewEditor.EditServer(39521)] = 201;
            userDataLength[ViewEditor.EditServer(33261)] = 201;
            userDataLength[ViewEditor.EditServer(39548)] = 202;
            userDataLength[ViewEditor.EditServer(33274)] = 202;
            userDataLength[ViewEditor.EditServer(39575)] = 203;
            userDataLength[ViewEditor.EditServer(33297)] = 203;
            userDataLength[ViewEditor.EditServer(39602)] = 204;
            userDataLength[ViewEditor.EditServer(33384)] = 204;
            userDataLength[ViewEditor.EditServer(39625)] = 205;
            userDataLength[ViewEditor.EditServer(33329)] = 205;
            userDataLength[ViewEditor.EditServer(39650)] = 206;
            userDataLength[ViewEditor.EditServer(33342)] = 206;
            userDataLength[ViewEditor.EditServer(39673)] = 207;
            userDataLength[ViewEditor.EditServer(33365)] = 207;
            // Code 208 has one key and is the last single-key code in the table; every code from
            // 209 to 222 below has two.
            userDataLength[ViewEditor.EditServer(32617)] = 208;
            userDataLength[ViewEditor.EditServer(39688)] = 209;
            userDataLength[ViewEditor.EditServer(33397)] = 209;
            userDataLength[ViewEditor.EditServer(37473)] = 210;
            userDataLength[ViewEditor.EditServer(33465)] = 210;
            userDataLength[ViewEditor.EditServer(39709)] = 211;
            userDataLength[ViewEditor.EditServer(33410)] = 211;
            userDataLength[ViewEditor.EditServer(39730)] = 212;
            userDataLength[ViewEditor.EditServer(33423)] = 212;
            userDataLength[ViewEditor.EditServer(39751)] = 213;
            userDataLength[ViewEditor.EditServer(33478)] = 213;
            userDataLength[ViewEditor.EditServer(39772)] = 214;
            userDataLength[ViewEditor.EditServer(33446)] = 214;
            userDataLength[ViewEditor.EditServer(39797)] = 215;
            // This is the final write for the string from 32479: it maps to 215 together with the
            // key from 39797, replacing the 152 set earlier.
            userDataLength[ViewEditor.EditServer(32479)] = 215;
            userDataLength[ViewEditor.EditServer(39822)] = 216;
            userDataLength[ViewEditor.EditServer(32299)] = 216;
            userDataLength[ViewEditor.EditServer(39847)] = 217;
            userDataLength[ViewEditor.EditServer(33559)] = 217;
            userDataLength[ViewEditor.EditServer(39876)] = 218;
            userDataLength[ViewEditor.EditServer(33504)] = 218;
            userDataLength[ViewEditor.EditServer(39905)] = 219;
            userDataLength[ViewEditor.EditServer(33517)] = 219;
            userDataLength[ViewEditor.EditServer(39934)] = 220;
            userDataLength[ViewEditor.EditServer(33540)] = 220;
            userDataLength[ViewEditor.EditServer(39959)] = 221;
            userDataLength[ViewEditor.EditServer(33572)] = 221;
            userDataLength[ViewEditor.EditServer(39986)] = 222;
            // This is the last entry and stores 222, the highest code in the table. Nothing marks
            // the table as complete, so a read of userDataLength between its assignment at the top
            // and this line sees only the entries written so far.
            userDataLength[ViewEditor.EditServer(32524)] = 222;
        }
    }
}
