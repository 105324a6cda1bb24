/*
 * Builds a static lookup from strings to small integers. AddActivity replaces propStoreHeader with
 * a new Dictionary<String, Int32> and fills it with 223 assignments, one per line. Each key is the
 * string that PartitionStream.FindBuilder returns for a fixed integer argument, and the values run
 * from 0 to 222 in source order. Entries are written through the indexer setter rather than Add,
 * so a key produced more than once keeps the last value written instead of raising an error. Each
 * value is a literal on its own line, so moving lines around changes no values, but editing a
 * value changes what every lookup of that key returns.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class TeltanexType : MenuStack
    {
        /// <summary>
        /// Takes no parameters and returns nothing; its whole effect is the reassignment of the
        /// static field propStoreHeader. Calling it again builds another dictionary from the same
        /// calls and drops the field's reference to the earlier one. Code that still holds the
        /// earlier instance keeps reading that instance, not the new one.
        /// </summary>
        static void AddActivity()
		{
			// Creating a new instance instead of clearing the existing one means no entry from an
			// earlier call can survive into this table. The dictionary uses the default comparer,
			// which for String compares ordinally and case-sensitively, so a lookup must supply
			// exactly the characters FindBuilder returned.
			propStoreHeader = new Dictionary<String, Int32>();
			// Each line pairs one FindBuilder argument with the next index. The value is the
			// line's position in the run, starting at 0 here and rising by one per line. If
			// FindBuilder returned null for an argument, the Dictionary indexer setter would throw
			// ArgumentNullException, leaving the map filled only up to the preceding line.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29100)] = 0;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29111)] = 1;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29124)] = 2;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29141)] = 3;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29162)] = 4;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29175)] = 5;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29190)] = 6;
			// Index values follow line order, not the size of the argument. 29991 sits between
			// 29190 and 29230, yet it receives 7, just as its neighbours receive 6 and 8.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29991)] = 7;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29230)] = 8;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29249)] = 9;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29270)] = 10;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29287)] = 11;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29296)] = 12;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29307)] = 13;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29320)] = 14;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29333)] = 15;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29344)] = 16;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29353)] = 17;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29360)] = 18;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29367)] = 19;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29378)] = 20;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29387)] = 21;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29396)] = 22;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29403)] = 23;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29414)] = 24;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29425)] = 25;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29434)] = 26;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29445)] = 27;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29464)] = 28;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29473)] = 29;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29484)] = 30;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29499)] = 31;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29516)] = 32;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29521)] = 33;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29524)] = 34;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29527)] = 35;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29530)] = 36;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29533)] = 37;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29536)] = 38;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29539)] = 39;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29542)] = 40;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29545)] = 41;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29548)] = 42;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29551)] = 43;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29554)] = 44;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29557)] = 45;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29560)] = 46;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29563)] = 47;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29566)] = 48;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29569)] = 49;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29572)] = 50;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29575)] = 51;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29578)] = 52;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29581)] = 53;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29584)] = 54;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29587)] = 55;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29590)] = 56;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29593)] = 57;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29596)] = 58;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29599)] = 59;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29622)] = 60;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29641)] = 61;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29666)] = 62;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29689)] = 63;
			// Same rule again: 30413 gets 64, between 29689 with 63 and 29729 with 65, because
			// only its position in the sequence sets the value.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30413)] = 64;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29729)] = 65;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29732)] = 66;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29735)] = 67;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29738)] = 68;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29741)] = 69;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29744)] = 70;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29747)] = 71;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29750)] = 72;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29753)] = 73;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29756)] = 74;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29759)] = 75;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29762)] = 76;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29765)] = 77;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29768)] = 78;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29771)] = 79;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29774)] = 80;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29777)] = 81;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29780)] = 82;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29783)] = 83;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29786)] = 84;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29789)] = 85;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29792)] = 86;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29795)] = 87;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29798)] = 88;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29801)] = 89;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29804)] = 90;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29807)] = 91;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29826)] = 92;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29833)] = 93;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29854)] = 94;
			// Argument 30225 first appears here with value 95 and is passed again for 97, 109,
			// 111, 112, 117 and 125. The indexer setter replaces an existing key's value instead
			// of throwing. So if FindBuilder returns the same string for the same argument, that
			// key ends up mapped to 125, the last write, and the dictionary holds fewer than 223
			// entries.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30225)] = 95;
			// 36199 lies well outside the range of the surrounding arguments but is handled no
			// differently: FindBuilder is called with it and the result is stored with value 96.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(36199)] = 96;
			// Second use of 30225. If it yields the same string as the line before last, this
			// write turns that key's value from 95 into 97, and each later repeat overwrites it
			// again.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30225)] = 97;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30238)] = 98;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29946)] = 99;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30267)] = 100;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30348)] = 101;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30145)] = 102;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30158)] = 103;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30435)] = 104;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30365)] = 105;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31459)] = 106;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30066)] = 107;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30667)] = 108;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30225)] = 109;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31572)] = 110;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30225)] = 111;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30225)] = 112;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29710)] = 113;
			// 29209 falls numerically between the arguments for indices 6 and 8, but because of
			// where it sits in the run it gets 114.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29209)] = 114;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30014)] = 115;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30292)] = 116;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30225)] = 117;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30132)] = 118;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30600)] = 119;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30456)] = 120;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30820)] = 121;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31924)] = 122;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30093)] = 123;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30745)] = 124;
			// Last use of 30225 in the table. If all seven calls yield the same string, 125 is the
			// value the key keeps. Moving or deleting this line would then change what a lookup of
			// that key returns, even though no other line changes.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30225)] = 125;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(32037)] = 126;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31553)] = 127;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29875)] = 128;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29896)] = 129;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29905)] = 130;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29974)] = 131;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29939)] = 132;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30925)] = 133;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(29959)] = 134;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30510)] = 135;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31101)] = 136;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30618)] = 137;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30039)] = 138;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30794)] = 139;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31039)] = 140;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31018)] = 141;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30467)] = 142;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30944)] = 143;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30861)] = 144;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30995)] = 145;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31074)] = 146;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30424)] = 147;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30815)] = 148;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30206)] = 149;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30177)] = 150;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30536)] = 151;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30771)] = 152;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30672)] = 153;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30319)] = 154;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30891)] = 155;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30846)] = 156;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30968)] = 157;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30388)] = 158;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31175)] = 159;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31120)] = 160;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31133)] = 161;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31199)] = 162;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31156)] = 163;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31188)] = 164;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30613)] = 165;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31212)] = 166;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31284)] = 167;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31229)] = 168;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31242)] = 169;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31265)] = 170;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31352)] = 171;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31297)] = 172;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31310)] = 173;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31333)] = 174;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30839)] = 175;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31365)] = 176;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31433)] = 177;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31378)] = 178;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31391)] = 179;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31446)] = 180;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31414)] = 181;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31057)] = 182;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30654)] = 183;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31527)] = 184;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31472)] = 185;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31485)] = 186;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31508)] = 187;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31540)] = 188;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30880)] = 189;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30750)] = 190;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31640)] = 191;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31585)] = 192;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31598)] = 193;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31664)] = 194;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31621)] = 195;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31653)] = 196;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30697)] = 197;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31677)] = 198;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31749)] = 199;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31694)] = 200;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31707)] = 201;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31730)] = 202;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31817)] = 203;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31762)] = 204;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31775)] = 205;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31798)] = 206;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31050)] = 207;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31830)] = 208;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31898)] = 209;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31843)] = 210;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31856)] = 211;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31911)] = 212;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31879)] = 213;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30912)] = 214;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30732)] = 215;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31992)] = 216;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31937)] = 217;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31950)] = 218;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(31973)] = 219;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(32005)] = 220;
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(30957)] = 221;
			// Final entry, value 222, for 223 assignments in all. An entry appended after it would
			// need value 223 to keep the values matching line positions, as every line above does.
			propStoreHeader[MivaFen.Render.Mono.PartitionStream.FindBuilder(32018)] = 222;
        }
    }
}
