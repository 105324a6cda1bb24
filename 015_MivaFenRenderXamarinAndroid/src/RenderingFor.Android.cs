/*
 * Builds two static lookup tables for ConditionInfo, each mapping the strings that
 * ViewEditor.EditServer returns to integers counting up from 0 to 222 in the order the entries are
 * written. ExitPath fills categoryInitialized and BuildComponent fills idCount. Both walk the same
 * sequence of EditServer arguments with the same values, so both tables receive identical writes
 * in identical order. Each method gives its field a fresh Dictionary before filling it, so a
 * repeat call replaces the earlier table rather than adding to it. Every write uses the indexer
 * setter, so a string that comes back more than once keeps its last value instead of throwing.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ConditionInfo : ToolboxLoader
    {
        /// <summary>
        /// Fills categoryInitialized with 223 writes, each pairing EditServer's result for one
        /// integer argument with a value equal to that write's position, from 0 to 222. It has no
        /// parameters or return value; its only effect is to replace and fill the static field.
        /// With no access modifier it is private, so only ConditionInfo's own members can call it,
        /// in any of its partial parts. A lookup in this table answers with the position of the
        /// last write that produced that string. When two writes produce equal strings, the earlier
        /// position is lost.
        /// </summary>
        static void ExitPath()
        {
            // The default string comparer matches keys by exact ordinal content, so strings that
            // differ only in letter case become separate keys. The field is assigned before any
            // write, so all of the writes below land in this new instance. Any other reference to
            // the previous dictionary keeps that table's old contents, because nothing here clears
            // or edits it.
            categoryInitialized = new Dictionary<string, int>();
            // The indexer setter adds a missing key or replaces the value of an existing one, and
            // it never throws on a repeat the way Add would. If EditServer returned null, this
            // setter would throw ArgumentNullException and stop the fill at that point.
            // categoryInitialized would then stay pointed at a partly filled table holding only
            // the earlier writes.
            categoryInitialized[ViewEditor.EditServer(30673)] = 0;
            categoryInitialized[ViewEditor.EditServer(30684)] = 1;
            categoryInitialized[ViewEditor.EditServer(30697)] = 2;
            categoryInitialized[ViewEditor.EditServer(30714)] = 3;
            categoryInitialized[ViewEditor.EditServer(30735)] = 4;
            categoryInitialized[ViewEditor.EditServer(30748)] = 5;
            categoryInitialized[ViewEditor.EditServer(30763)] = 6;
            // The values come from the write's position, not from the argument's size. 31558 is
            // written between 30763 and 30803, yet it gets 7 because it is the eighth write. Later
            // in the sequence, 31277 and 30782 likewise sit far from their numeric neighbours and
            // receive 113 and 114.
            categoryInitialized[ViewEditor.EditServer(31558)] = 7;
            categoryInitialized[ViewEditor.EditServer(30803)] = 8;
            categoryInitialized[ViewEditor.EditServer(30822)] = 9;
            categoryInitialized[ViewEditor.EditServer(30843)] = 10;
            categoryInitialized[ViewEditor.EditServer(30860)] = 11;
            categoryInitialized[ViewEditor.EditServer(30869)] = 12;
            categoryInitialized[ViewEditor.EditServer(30880)] = 13;
            categoryInitialized[ViewEditor.EditServer(30893)] = 14;
            categoryInitialized[ViewEditor.EditServer(30906)] = 15;
            categoryInitialized[ViewEditor.EditServer(30917)] = 16;
            categoryInitialized[ViewEditor.EditServer(30926)] = 17;
            categoryInitialized[ViewEditor.EditServer(30933)] = 18;
            categoryInitialized[ViewEditor.EditServer(30940)] = 19;
            categoryInitialized[ViewEditor.EditServer(30951)] = 20;
            categoryInitialized[ViewEditor.EditServer(30960)] = 21;
            categoryInitialized[ViewEditor.EditServer(30969)] = 22;
            categoryInitialized[ViewEditor.EditServer(30976)] = 23;
            categoryInitialized[ViewEditor.EditServer(30987)] = 24;
            categoryInitialized[ViewEditor.EditServer(30998)] = 25;
            categoryInitialized[ViewEditor.EditServer(31007)] = 26;
            categoryInitialized[ViewEditor.EditServer(31018)] = 27;
            categoryInitialized[ViewEditor.EditServer(31037)] = 28;
            categoryInitialized[ViewEditor.EditServer(31046)] = 29;
            categoryInitialized[ViewEditor.EditServer(31057)] = 30;
            categoryInitialized[ViewEditor.EditServer(31072)] = 31;
            categoryInitialized[ViewEditor.EditServer(31089)] = 32;
            categoryInitialized[ViewEditor.EditServer(31094)] = 33;
            categoryInitialized[ViewEditor.EditServer(31097)] = 34;
            categoryInitialized[ViewEditor.EditServer(31100)] = 35;
            categoryInitialized[ViewEditor.EditServer(31103)] = 36;
            categoryInitialized[ViewEditor.EditServer(31106)] = 37;
            categoryInitialized[ViewEditor.EditServer(31109)] = 38;
            categoryInitialized[ViewEditor.EditServer(31112)] = 39;
            // The small arguments 166 here and 163 at value 54 break into the otherwise rising run
            // of arguments. They still take their values, 40 and 54, purely from where they fall
            // in the sequence.
            categoryInitialized[ViewEditor.EditServer(166)] = 40;
            categoryInitialized[ViewEditor.EditServer(31115)] = 41;
            categoryInitialized[ViewEditor.EditServer(31118)] = 42;
            categoryInitialized[ViewEditor.EditServer(31121)] = 43;
            categoryInitialized[ViewEditor.EditServer(31124)] = 44;
            categoryInitialized[ViewEditor.EditServer(31127)] = 45;
            categoryInitialized[ViewEditor.EditServer(31130)] = 46;
            categoryInitialized[ViewEditor.EditServer(31133)] = 47;
            categoryInitialized[ViewEditor.EditServer(31136)] = 48;
            categoryInitialized[ViewEditor.EditServer(31139)] = 49;
            categoryInitialized[ViewEditor.EditServer(31142)] = 50;
            categoryInitialized[ViewEditor.EditServer(31145)] = 51;
            categoryInitialized[ViewEditor.EditServer(31148)] = 52;
            categoryInitialized[ViewEditor.EditServer(31151)] = 53;
            categoryInitialized[ViewEditor.EditServer(163)] = 54;
            categoryInitialized[ViewEditor.EditServer(31154)] = 55;
            categoryInitialized[ViewEditor.EditServer(31157)] = 56;
            categoryInitialized[ViewEditor.EditServer(31160)] = 57;
            categoryInitialized[ViewEditor.EditServer(31163)] = 58;
            categoryInitialized[ViewEditor.EditServer(31166)] = 59;
            categoryInitialized[ViewEditor.EditServer(31189)] = 60;
            categoryInitialized[ViewEditor.EditServer(31208)] = 61;
            categoryInitialized[ViewEditor.EditServer(31233)] = 62;
            categoryInitialized[ViewEditor.EditServer(31256)] = 63;
            // The arguments from value 0 to 94 mostly rise, in steps of 3 for long stretches. This
            // one, 31980, jumps out of that order and still receives the next position, 64.
            categoryInitialized[ViewEditor.EditServer(31980)] = 64;
            categoryInitialized[ViewEditor.EditServer(31296)] = 65;
            categoryInitialized[ViewEditor.EditServer(31299)] = 66;
            categoryInitialized[ViewEditor.EditServer(31302)] = 67;
            categoryInitialized[ViewEditor.EditServer(31305)] = 68;
            categoryInitialized[ViewEditor.EditServer(31308)] = 69;
            categoryInitialized[ViewEditor.EditServer(31311)] = 70;
            categoryInitialized[ViewEditor.EditServer(31314)] = 71;
            categoryInitialized[ViewEditor.EditServer(31317)] = 72;
            categoryInitialized[ViewEditor.EditServer(31320)] = 73;
            categoryInitialized[ViewEditor.EditServer(31323)] = 74;
            categoryInitialized[ViewEditor.EditServer(31326)] = 75;
            categoryInitialized[ViewEditor.EditServer(31329)] = 76;
            categoryInitialized[ViewEditor.EditServer(31332)] = 77;
            categoryInitialized[ViewEditor.EditServer(31335)] = 78;
            categoryInitialized[ViewEditor.EditServer(31338)] = 79;
            categoryInitialized[ViewEditor.EditServer(31341)] = 80;
            categoryInitialized[ViewEditor.EditServer(31344)] = 81;
            categoryInitialized[ViewEditor.EditServer(31347)] = 82;
            categoryInitialized[ViewEditor.EditServer(31350)] = 83;
            categoryInitialized[ViewEditor.EditServer(31353)] = 84;
            categoryInitialized[ViewEditor.EditServer(31356)] = 85;
            categoryInitialized[ViewEditor.EditServer(31359)] = 86;
            categoryInitialized[ViewEditor.EditServer(31362)] = 87;
            categoryInitialized[ViewEditor.EditServer(31365)] = 88;
            categoryInitialized[ViewEditor.EditServer(31368)] = 89;
            categoryInitialized[ViewEditor.EditServer(31371)] = 90;
            categoryInitialized[ViewEditor.EditServer(31374)] = 91;
            categoryInitialized[ViewEditor.EditServer(31393)] = 92;
            categoryInitialized[ViewEditor.EditServer(31400)] = 93;
            categoryInitialized[ViewEditor.EditServer(31421)] = 94;
            // Argument 31792 is written seven times, at values 95, 97, 109, 111, 112, 117 and 125.
            // If EditServer returns equal strings for equal arguments, each later write replaces
            // this one. The key then ends at 125, and 95 is left nowhere in the table.
            categoryInitialized[ViewEditor.EditServer(31792)] = 95;
            // 37766 lies well above every other argument, which otherwise range from 30673 to
            // 33604 apart from 163 and 166. Its value is still just its position: 96.
            categoryInitialized[ViewEditor.EditServer(37766)] = 96;
            // This is the second write with 31792. With equal strings for equal arguments, this
            // write replaces 95 with 97 under the same key. It is itself replaced later in the
            // sequence.
            categoryInitialized[ViewEditor.EditServer(31792)] = 97;
            categoryInitialized[ViewEditor.EditServer(31805)] = 98;
            categoryInitialized[ViewEditor.EditServer(31513)] = 99;
            categoryInitialized[ViewEditor.EditServer(31834)] = 100;
            categoryInitialized[ViewEditor.EditServer(31915)] = 101;
            categoryInitialized[ViewEditor.EditServer(31712)] = 102;
            categoryInitialized[ViewEditor.EditServer(31725)] = 103;
            categoryInitialized[ViewEditor.EditServer(32002)] = 104;
            categoryInitialized[ViewEditor.EditServer(31932)] = 105;
            categoryInitialized[ViewEditor.EditServer(33026)] = 106;
            categoryInitialized[ViewEditor.EditServer(31633)] = 107;
            categoryInitialized[ViewEditor.EditServer(32234)] = 108;
            // This write with 31792 at value 109 replaces whatever that key held from the earlier
            // writes, again assuming equal strings for equal arguments.
            categoryInitialized[ViewEditor.EditServer(31792)] = 109;
            categoryInitialized[ViewEditor.EditServer(33139)] = 110;
            // Two consecutive writes with 31792, at 111 and then 112. When both calls return equal
            // strings, the write at 111 has no lasting effect, because the very next write
            // replaces it.
            categoryInitialized[ViewEditor.EditServer(31792)] = 111;
            categoryInitialized[ViewEditor.EditServer(31792)] = 112;
            categoryInitialized[ViewEditor.EditServer(31277)] = 113;
            categoryInitialized[ViewEditor.EditServer(30782)] = 114;
            categoryInitialized[ViewEditor.EditServer(31581)] = 115;
            categoryInitialized[ViewEditor.EditServer(31859)] = 116;
            // 31792 again, at value 117. One more write with this argument follows, at 125.
            categoryInitialized[ViewEditor.EditServer(31792)] = 117;
            categoryInitialized[ViewEditor.EditServer(31699)] = 118;
            categoryInitialized[ViewEditor.EditServer(32167)] = 119;
            categoryInitialized[ViewEditor.EditServer(32023)] = 120;
            categoryInitialized[ViewEditor.EditServer(32387)] = 121;
            categoryInitialized[ViewEditor.EditServer(33491)] = 122;
            categoryInitialized[ViewEditor.EditServer(31660)] = 123;
            categoryInitialized[ViewEditor.EditServer(32312)] = 124;
            // This is the last write with 31792, so 125 is the value that key keeps when
            // EditServer returns equal strings for equal arguments.
            categoryInitialized[ViewEditor.EditServer(31792)] = 125;
            categoryInitialized[ViewEditor.EditServer(33604)] = 126;
            categoryInitialized[ViewEditor.EditServer(33120)] = 127;
            categoryInitialized[ViewEditor.EditServer(31442)] = 128;
            categoryInitialized[ViewEditor.EditServer(31463)] = 129;
            categoryInitialized[ViewEditor.EditServer(31472)] = 130;
            categoryInitialized[ViewEditor.EditServer(31541)] = 131;
            categoryInitialized[ViewEditor.EditServer(31506)] = 132;
            categoryInitialized[ViewEditor.EditServer(32492)] = 133;
            categoryInitialized[ViewEditor.EditServer(31526)] = 134;
            categoryInitialized[ViewEditor.EditServer(32077)] = 135;
            categoryInitialized[ViewEditor.EditServer(32668)] = 136;
            categoryInitialized[ViewEditor.EditServer(32185)] = 137;
            categoryInitialized[ViewEditor.EditServer(31606)] = 138;
            categoryInitialized[ViewEditor.EditServer(32361)] = 139;
            // 30880 was already written at value 13, so this write gives that key 140 under the
            // same assumption about equal strings. Counting the seven writes with 31792 and the
            // two with 30880, the 223 writes use 216 distinct arguments. The table therefore ends
            // with at most 216 entries when equal arguments yield equal strings.
            categoryInitialized[ViewEditor.EditServer(30880)] = 140;
            categoryInitialized[ViewEditor.EditServer(32585)] = 141;
            categoryInitialized[ViewEditor.EditServer(32034)] = 142;
            categoryInitialized[ViewEditor.EditServer(32511)] = 143;
            categoryInitialized[ViewEditor.EditServer(32428)] = 144;
            categoryInitialized[ViewEditor.EditServer(32562)] = 145;
            categoryInitialized[ViewEditor.EditServer(32641)] = 146;
            categoryInitialized[ViewEditor.EditServer(31991)] = 147;
            categoryInitialized[ViewEditor.EditServer(32382)] = 148;
            categoryInitialized[ViewEditor.EditServer(31773)] = 149;
            categoryInitialized[ViewEditor.EditServer(31744)] = 150;
            categoryInitialized[ViewEditor.EditServer(32103)] = 151;
            categoryInitialized[ViewEditor.EditServer(32338)] = 152;
            categoryInitialized[ViewEditor.EditServer(32239)] = 153;
            categoryInitialized[ViewEditor.EditServer(31886)] = 154;
            categoryInitialized[ViewEditor.EditServer(32458)] = 155;
            categoryInitialized[ViewEditor.EditServer(32413)] = 156;
            categoryInitialized[ViewEditor.EditServer(32535)] = 157;
            categoryInitialized[ViewEditor.EditServer(31955)] = 158;
            categoryInitialized[ViewEditor.EditServer(32742)] = 159;
            categoryInitialized[ViewEditor.EditServer(32687)] = 160;
            categoryInitialized[ViewEditor.EditServer(32700)] = 161;
            categoryInitialized[ViewEditor.EditServer(32766)] = 162;
            categoryInitialized[ViewEditor.EditServer(32723)] = 163;
            categoryInitialized[ViewEditor.EditServer(32755)] = 164;
            // 32180 and 32185, at value 137, are close but distinct arguments. Each one gets its
            // own write and its own position value.
            categoryInitialized[ViewEditor.EditServer(32180)] = 165;
            categoryInitialized[ViewEditor.EditServer(32779)] = 166;
            categoryInitialized[ViewEditor.EditServer(32851)] = 167;
            categoryInitialized[ViewEditor.EditServer(32796)] = 168;
            categoryInitialized[ViewEditor.EditServer(32809)] = 169;
            categoryInitialized[ViewEditor.EditServer(32832)] = 170;
            categoryInitialized[ViewEditor.EditServer(32919)] = 171;
            categoryInitialized[ViewEditor.EditServer(32864)] = 172;
            categoryInitialized[ViewEditor.EditServer(32877)] = 173;
            categoryInitialized[ViewEditor.EditServer(32900)] = 174;
            categoryInitialized[ViewEditor.EditServer(32406)] = 175;
            categoryInitialized[ViewEditor.EditServer(32932)] = 176;
            categoryInitialized[ViewEditor.EditServer(33000)] = 177;
            categoryInitialized[ViewEditor.EditServer(32945)] = 178;
            categoryInitialized[ViewEditor.EditServer(32958)] = 179;
            categoryInitialized[ViewEditor.EditServer(33013)] = 180;
            categoryInitialized[ViewEditor.EditServer(32981)] = 181;
            categoryInitialized[ViewEditor.EditServer(32624)] = 182;
            categoryInitialized[ViewEditor.EditServer(32221)] = 183;
            categoryInitialized[ViewEditor.EditServer(33094)] = 184;
            categoryInitialized[ViewEditor.EditServer(33039)] = 185;
            categoryInitialized[ViewEditor.EditServer(33052)] = 186;
            categoryInitialized[ViewEditor.EditServer(33075)] = 187;
            categoryInitialized[ViewEditor.EditServer(33107)] = 188;
            categoryInitialized[ViewEditor.EditServer(32447)] = 189;
            categoryInitialized[ViewEditor.EditServer(32317)] = 190;
            categoryInitialized[ViewEditor.EditServer(33207)] = 191;
            categoryInitialized[ViewEditor.EditServer(33152)] = 192;
            categoryInitialized[ViewEditor.EditServer(33165)] = 193;
            categoryInitialized[ViewEditor.EditServer(33231)] = 194;
            categoryInitialized[ViewEditor.EditServer(33188)] = 195;
            categoryInitialized[ViewEditor.EditServer(33220)] = 196;
            categoryInitialized[ViewEditor.EditServer(32264)] = 197;
            categoryInitialized[ViewEditor.EditServer(33244)] = 198;
            categoryInitialized[ViewEditor.EditServer(33316)] = 199;
            categoryInitialized[ViewEditor.EditServer(33261)] = 200;
            categoryInitialized[ViewEditor.EditServer(33274)] = 201;
            categoryInitialized[ViewEditor.EditServer(33297)] = 202;
            categoryInitialized[ViewEditor.EditServer(33384)] = 203;
            categoryInitialized[ViewEditor.EditServer(33329)] = 204;
            categoryInitialized[ViewEditor.EditServer(33342)] = 205;
            categoryInitialized[ViewEditor.EditServer(33365)] = 206;
            categoryInitialized[ViewEditor.EditServer(32617)] = 207;
            categoryInitialized[ViewEditor.EditServer(33397)] = 208;
            categoryInitialized[ViewEditor.EditServer(33465)] = 209;
            categoryInitialized[ViewEditor.EditServer(33410)] = 210;
            categoryInitialized[ViewEditor.EditServer(33423)] = 211;
            categoryInitialized[ViewEditor.EditServer(33478)] = 212;
            categoryInitialized[ViewEditor.EditServer(33446)] = 213;
            categoryInitialized[ViewEditor.EditServer(32479)] = 214;
            categoryInitialized[ViewEditor.EditServer(32299)] = 215;
            categoryInitialized[ViewEditor.EditServer(33559)] = 216;
            categoryInitialized[ViewEditor.EditServer(33504)] = 217;
            categoryInitialized[ViewEditor.EditServer(33517)] = 218;
            categoryInitialized[ViewEditor.EditServer(33540)] = 219;
            categoryInitialized[ViewEditor.EditServer(33572)] = 220;
            categoryInitialized[ViewEditor.EditServer(32524)] = 221;
            // This is the final write, so 222 is the highest value the table can hold. The table's
            // contents are complete only once the method reaches this line without an exception.
            categoryInitialized[ViewEditor.EditServer(33585)] = 222;
        }
        /// <summary>
        /// Fills idCount with the same 223 writes that ExitPath makes to categoryInitialized: the
        /// same EditServer arguments in the same order, with values 0 to 222 by position. Because
        /// each method builds its own Dictionary, the two tables are separate objects. Writing to,
        /// clearing or replacing one leaves the other untouched. Calling only one of the two
        /// methods fills only its own field. Like ExitPath it is private and static, and each call
        /// swaps in a new table for idCount.
        /// </summary>
        static void BuildComponent()
        {
            // This is a new instance for idCount, distinct from the one ExitPath creates. It uses
            // the same ordinal, case-sensitive default comparison, so lookups in the two tables
            // treat keys alike.
            idCount = new Dictionary<string, int>();
            // Here the first write matches ExitPath's first write, 30673 with 0. A change to the
            // argument order or values in one method does not carry over to the other. Keeping the
            // two tables in agreement depends on editing both sequences the same way.
            idCount[ViewEditor.EditServer(30673)] = 0;
            idCount[ViewEditor.EditServer(30684)] = 1;
            idCount[ViewEditor.EditServer(30697)] = 2;
            idCount[ViewEditor.EditServer(30714)] = 3;
            idCount[ViewEditor.EditServer(30735)] = 4;
            idCount[ViewEditor.EditServer(30748)] = 5;
            idCount[ViewEditor.EditServer(30763)] = 6;
            // 31558 at value 7 mirrors the matching write in ExitPath. Here too the value is set
            // by position, so inserting or removing a write earlier in the sequence would shift
            // every later value by one.
            idCount[ViewEditor.EditServer(31558)] = 7;
            idCount[ViewEditor.EditServer(30803)] = 8;
            idCount[ViewEditor.EditServer(30822)] = 9;
            idCount[ViewEditor.EditServer(30843)] = 10;
            idCount[ViewEditor.EditServer(30860)] = 11;
            idCount[ViewEditor.EditServer(30869)] = 12;
            idCount[ViewEditor.EditServer(30880)] = 13;
            idCount[ViewEditor.EditServer(30893)] = 14;
            idCount[ViewEditor.EditServer(30906)] = 15;
            idCount[ViewEditor.EditServer(30917)] = 16;
            idCount[ViewEditor.EditServer(30926)] = 17;
            idCount[ViewEditor.EditServer(30933)] = 18;
            idCount[ViewEditor.EditServer(30940)] = 19;
            idCount[ViewEditor.EditServer(30951)] = 20;
            idCount[ViewEditor.EditServer(30960)] = 21;
            idCount[ViewEditor.EditServer(30969)] = 22;
            idCount[ViewEditor.EditServer(30976)] = 23;
            idCount[ViewEditor.EditServer(30987)] = 24;
            idCount[ViewEditor.EditServer(30998)] = 25;
            idCount[ViewEditor.EditServer(31007)] = 26;
            idCount[ViewEditor.EditServer(31018)] = 27;
            idCount[ViewEditor.EditServer(31037)] = 28;
            idCount[ViewEditor.EditServer(31046)] = 29;
            idCount[ViewEditor.EditServer(31057)] = 30;
            idCount[ViewEditor.EditServer(31072)] = 31;
            idCount[ViewEditor.EditServer(31089)] = 32;
            idCount[ViewEditor.EditServer(31094)] = 33;
            idCount[ViewEditor.EditServer(31097)] = 34;
            idCount[ViewEditor.EditServer(31100)] = 35;
            idCount[ViewEditor.EditServer(31103)] = 36;
            idCount[ViewEditor.EditServer(31106)] = 37;
            idCount[ViewEditor.EditServer(31109)] = 38;
            idCount[ViewEditor.EditServer(31112)] = 39;
            idCount[ViewEditor.EditServer(166)] = 40;
            idCount[ViewEditor.EditServer(31115)] = 41;
            idCount[ViewEditor.EditServer(31118)] = 42;
            idCount[ViewEditor.EditServer(31121)] = 43;
            idCount[ViewEditor.EditServer(31124)] = 44;
            idCount[ViewEditor.EditServer(31127)] = 45;
            idCount[ViewEditor.EditServer(31130)] = 46;
            idCount[ViewEditor.EditServer(31133)] = 47;
            idCount[ViewEditor.EditServer(31136)] = 48;
            idCount[ViewEditor.EditServer(31139)] = 49;
            idCount[ViewEditor.EditServer(31142)] = 50;
            idCount[ViewEditor.EditServer(31145)] = 51;
            idCount[ViewEditor.EditServer(31148)] = 52;
            idCount[ViewEditor.EditServer(31151)] = 53;
            idCount[ViewEditor.EditServer(163)] = 54;
            idCount[ViewEditor.EditServer(31154)] = 55;
            idCount[ViewEditor.EditServer(31157)] = 56;
            idCount[ViewEditor.EditServer(31160)] = 57;
            idCount[ViewEditor.EditServer(31163)] = 58;
            idCount[ViewEditor.EditServer(31166)] = 59;
            idCount[ViewEditor.EditServer(31189)] = 60;
            idCount[ViewEditor.EditServer(31208)] = 61;
            idCount[ViewEditor.EditServer(31233)] = 62;
            idCount[ViewEditor.EditServer(31256)] = 63;
            idCount[ViewEditor.EditServer(31980)] = 64;
            idCount[ViewEditor.EditServer(31296)] = 65;
            idCount[ViewEditor.EditServer(31299)] = 66;
            idCount[ViewEditor.EditServer(31302)] = 67;
            idCount[ViewEditor.EditServer(31305)] = 68;
            idCount[ViewEditor.EditServer(31308)] = 69;
            idCount[ViewEditor.EditServer(31311)] = 70;
            idCount[ViewEditor.EditServer(31314)] = 71;
            idCount[ViewEditor.EditServer(31317)] = 72;
            idCount[ViewEditor.EditServer(31320)] = 73;
            idCount[ViewEditor.EditServer(31323)] = 74;
            idCount[ViewEditor.EditServer(31326)] = 75;
            idCount[ViewEditor.EditServer(31329)] = 76;
            idCount[ViewEditor.EditServer(31332)] = 77;
            idCount[ViewEditor.EditServer(31335)] = 78;
            idCount[ViewEditor.EditServer(31338)] = 79;
            idCount[ViewEditor.EditServer(31341)] = 80;
            idCount[ViewEditor.EditServer(31344)] = 81;
            idCount[ViewEditor.EditServer(31347)] = 82;
            idCount[ViewEditor.EditServer(31350)] = 83;
            idCount[ViewEditor.EditServer(31353)] = 84;
            idCount[ViewEditor.EditServer(31356)] = 85;
            idCount[ViewEditor.EditServer(31359)] = 86;
            idCount[ViewEditor.EditServer(31362)] = 87;
            idCount[ViewEditor.EditServer(31365)] = 88;
            idCount[ViewEditor.EditServer(31368)] = 89;
            idCount[ViewEditor.EditServer(31371)] = 90;
            idCount[ViewEditor.EditServer(31374)] = 91;
            idCount[ViewEditor.EditServer(31393)] = 92;
            idCount[ViewEditor.EditServer(31400)] = 93;
            idCount[ViewEditor.EditServer(31421)] = 94;
            // This is the first of seven writes with 31792 in this method too: 95 here, then 97,
            // 109, 111, 112, 117 and 125. With equal strings for equal arguments, only 125
            // survives.
            idCount[ViewEditor.EditServer(31792)] = 95;
            // 37766 gets 96, matching ExitPath. This write sits between two writes of 31792
            // without affecting either, since it uses a different argument.
            idCount[ViewEditor.EditServer(37766)] = 96;
            idCount[ViewEditor.EditServer(31792)] = 97;
            idCount[ViewEditor.EditServer(31805)] = 98;
            idCount[ViewEditor.EditServer(31513)] = 99;
            idCount[ViewEditor.EditServer(31834)] = 100;
            idCount[ViewEditor.EditServer(31915)] = 101;
            idCount[ViewEditor.EditServer(31712)] = 102;
            idCount[ViewEditor.EditServer(31725)] = 103;
            idCount[ViewEditor.EditServer(32002)] = 104;
            idCount[ViewEditor.EditServer(31932)] = 105;
            idCount[ViewEditor.EditServer(33026)] = 106;
            idCount[ViewEditor.EditServer(31633)] = 107;
            idCount[ViewEditor.EditServer(32234)] = 108;
            idCount[ViewEditor.EditServer(31792)] = 109;
            idCount[ViewEditor.EditServer(33139)] = 110;
            // These are back-to-back writes with 31792 at 111 and 112. As in ExitPath, the first
            // is replaced at once whenever both calls return equal strings.
            idCount[ViewEditor.EditServer(31792)] = 111;
            idCount[ViewEditor.EditServer(31792)] = 112;
            idCount[ViewEditor.EditServer(31277)] = 113;
            idCount[ViewEditor.EditServer(30782)] = 114;
            idCount[ViewEditor.EditServer(31581)] = 115;
            idCount[ViewEditor.EditServer(31859)] = 116;
            idCount[ViewEditor.EditServer(31792)] = 117;
            idCount[ViewEditor.EditServer(31699)] = 118;
            idCount[ViewEditor.EditServer(32167)] = 119;
            idCount[ViewEditor.EditServer(32023)] = 120;
            idCount[ViewEditor.EditServer(32387)] = 121;
            idCount[ViewEditor.EditServer(33491)] = 122;
            idCount[ViewEditor.EditServer(31660)] = 123;
            idCount[ViewEditor.EditServer(32312)] = 124;
            // This is the final write with 31792 in this method, so 125 is what a lookup of that
            // key returns under the equal-strings assumption.
            idCount[ViewEditor.EditServer(31792)] = 125;
            idCount[ViewEditor.EditServer(33604)] = 126;
            idCount[ViewEditor.EditServer(33120)] = 127;
            idCount[ViewEditor.EditServer(31442)] = 128;
            idCount[ViewEditor.EditServer(31463)] = 129;
            idCount[ViewEditor.EditServer(31472)] = 130;
            idCount[ViewEditor.EditServer(31541)] = 131;
            idCount[ViewEditor.EditServer(31506)] = 132;
            idCount[ViewEditor.EditServer(32492)] = 133;
            idCount[ViewEditor.EditServer(31526)] = 134;
            idCount[ViewEditor.EditServer(32077)] = 135;
            idCount[ViewEditor.EditServer(32668)] = 136;
            idCount[ViewEditor.EditServer(32185)] = 137;
            idCount[ViewEditor.EditServer(31606)] = 138;
            idCount[ViewEditor.EditServer(32361)] = 139;
            // 30880, first written at value 13, is written again here at 140, exactly as in
            // ExitPath. idCount therefore also ends with at most 216 entries when equal arguments
            // give equal strings.
            idCount[ViewEditor.EditServer(30880)] = 140;
            idCount[ViewEditor.EditServer(32585)] = 141;
            idCount[ViewEditor.EditServer(32034)] = 142;
            idCount[ViewEditor.EditServer(32511)] = 143;
            idCount[ViewEditor.EditServer(32428)] = 144;
            idCount[ViewEditor.EditServer(32562)] = 145;
            idCount[ViewEditor.EditServer(32641)] = 146;
            idCount[ViewEditor.EditServer(31991)] = 147;
            idCount[ViewEditor.EditServer(32382)] = 148;
            idCount[ViewEditor.EditServer(31773)] = 149;
            idCount[ViewEditor.EditServer(31744)] = 150;
            idCount[ViewEditor.EditServer(32103)] = 151;
            idCount[ViewEditor.EditServer(32338)] = 152;
            idCount[ViewEditor.EditServer(32239)] = 153;
            idCount[ViewEditor.EditServer(31886)] = 154;
            idCount[ViewEditor.EditServer(32458)] = 155;
            idCount[ViewEditor.EditServer(32413)] = 156;
            idCount[ViewEditor.EditServer(32535)] = 157;
            idCount[ViewEditor.EditServer(31955)] = 158;
            idCount[ViewEditor.EditServer(32742)] = 159;
            idCount[ViewEditor.EditServer(32687)] = 160;
            idCount[ViewEditor.EditServer(32700)] = 161;
            idCount[ViewEditor.EditServer(32766)] = 162;
            idCount[ViewEditor.EditServer(32723)] = 163;
            idCount[ViewEditor.EditServer(32755)] = 164;
            idCount[ViewEditor.EditServer(32180)] = 165;
            idCount[ViewEditor.EditServer(32779)] = 166;
            idCount[ViewEditor.EditServer(32851)] = 167;
            idCount[ViewEditor.EditServer(32796)] = 168;
            idCount[ViewEditor.EditServer(32809)] = 169;
            idCount[ViewEditor.EditServer(32832)] = 170;
            idCount[ViewEditor.EditServer(32919)] = 171;
            idCount[ViewEditor.EditServer(32864)] = 172;
            idCount[ViewEditor.EditServer(32877)] = 173;
            idCount[ViewEditor.EditServer(32900)] = 174;
            idCount[ViewEditor.EditServer(32406)] = 175;
            idCount[ViewEditor.EditServer(32932)] = 176;
            idCount[ViewEditor.EditServer(33000)] = 177;
            idCount[ViewEditor.EditServer(32945)] = 178;
            idCount[ViewEditor.EditServer(32958)] = 179;
            idCount[ViewEditor.EditServer(33013)] = 180;
            idCount[ViewEditor.EditServer(32981)] = 181;
            idCount[ViewEditor.EditServer(32624)] = 182;
            idCount[ViewEditor.EditServer(32221)] = 183;
            idCount[ViewEditor.EditServer(33094)] = 184;
            idCount[ViewEditor.EditServer(33039)] = 185;
            idCount[ViewEditor.EditServer(33052)] = 186;
            idCount[ViewEditor.EditServer(33075)] = 187;
            idCount[ViewEditor.EditServer(33107)] = 188;
            idCount[ViewEditor.EditServer(32447)] = 189;
            idCount[ViewEditor.EditServer(32317)] = 190;
            idCount[ViewEditor.EditServer(33207)] = 191;
            idCount[ViewEditor.EditServer(33152)] = 192;
            idCount[ViewEditor.EditServer(33165)] = 193;
            idCount[ViewEditor.EditServer(33231)] = 194;
            idCount[ViewEditor.EditServer(33188)] = 195;
            idCount[ViewEditor.EditServer(33220)] = 196;
            idCount[ViewEditor.EditServer(32264)] = 197;
            idCount[ViewEditor.EditServer(33244)] = 198;
            idCount[ViewEditor.EditServer(33316)] = 199;
            idCount[ViewEditor.EditServer(33261)] = 200;
            idCount[ViewEditor.EditServer(33274)] = 201;
            idCount[ViewEditor.EditServer(33297)] = 202;
            idCount[ViewEditor.EditServer(33384)] = 203;
            idCount[ViewEditor.EditServer(33329)] = 204;
            idCount[ViewEditor.EditServer(33342)] = 205;
            idCount[ViewEditor.EditServer(33365)] = 206;
            idCount[ViewEditor.EditServer(32617)] = 207;
            idCount[ViewEditor.EditServer(33397)] = 208;
            idCount[ViewEditor.EditServer(33465)] = 209;
            idCount[ViewEditor.EditServer(33410)] = 210;
            idCount[ViewEditor.EditServer(33423)] = 211;
            idCount[ViewEditor.EditServer(33478)] = 212;
            idCount[ViewEditor.EditServer(33446)] = 213;
            idCount[ViewEditor.EditServer(32479)] = 214;
            idCount[ViewEditor.EditServer(32299)] = 215;
            idCount[ViewEditor.EditServer(33559)] = 216;
            idCount[ViewEditor.EditServer(33504)] = 217;
            idCount[ViewEditor.EditServer(33517)] = 218;
            idCount[ViewEditor.EditServer(33540)] = 219;
            idCount[ViewEditor.EditServer(33572)] = 220;
            idCount[ViewEditor.EditServer(32524)] = 221;
            // This is the last write, at 222, matching ExitPath's last write. The table is fully
            // built only after this line runs. An exception on any earlier write leaves idCount
            // pointed at the partial dictionary.
            idCount[ViewEditor.EditServer(33585)] = 222;
        }
    }
}
