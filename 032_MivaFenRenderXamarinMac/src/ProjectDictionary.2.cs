/*
 * Builds a lookup table from strings to small integers: NavigatePartition asks
 * BuilderSettings.HideMenu for one string per numeric argument and records, for each string, the
 * position (0 through 222) at which it was stored. The table lives in the shared static field
 * previousHandler. Each call replaces that field with a fresh dictionary rather than clearing the
 * old one. Entries are written through the indexer, so a key produced more than once keeps only
 * its last position and no exception is raised.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ProjectDictionary : ActivityType
	{
		/// <summary>
		/// Takes no input and returns nothing; its whole effect is the new contents of
		/// previousHandler. Each of the 223 assignments pairs one HideMenu result with the next
		/// integer in sequence. The integer therefore records the assignment's position in this
		/// list, not anything computed from the argument. Calling it again discards the previous
		/// table and rebuilds an equivalent one, provided HideMenu returns the same strings for the
		/// same arguments.
		/// </summary>
		static void	NavigatePartition ()
		{
			// The field is pointed at the new, empty dictionary before any entry is added. Code
			// that reads previousHandler while this method runs sees only the entries stored so
			// far, and if a HideMenu call throws, the field is left holding that partial table.
			// The default string comparer is used, so keys match by exact, case-sensitive content.
			previousHandler	=	new	System	.	Collections	.	Generic	.	Dictionary	<	string	,	int	>	(	)	;
			// Each line stores value n for the string HideMenu returns for its argument. Setting
			// through the indexer adds the key when it is absent and overwrites it when present,
			// whereas Add would throw on a repeated key. A null key would make the indexer throw
			// ArgumentNullException and stop the fill at that line.
			previousHandler	[	BuilderSettings	.	HideMenu	(	30922	)	]	=	0;
			previousHandler	[	BuilderSettings	.	HideMenu	(	30933	)	]	=	1;
			previousHandler	[	BuilderSettings	.	HideMenu	(	30946	)	]	=	2;
			previousHandler	[	BuilderSettings	.	HideMenu	(	30963	)	]	=	3;
			previousHandler	[	BuilderSettings	.	HideMenu	(	30984	)	]	=	4;
			previousHandler	[	BuilderSettings	.	HideMenu	(	30997	)	]	=	5;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31012	)	]	=	6;
			// The arguments do not rise in step with the stored values; this one sits out of
			// numeric order between its neighbours. The value for a key can be found only from its
			// line's position in this list, never from the size of its argument.
			previousHandler	[	BuilderSettings	.	HideMenu	(	31807	)	]	=	7;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31052	)	]	=	8;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31071	)	]	=	9;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31092	)	]	=	10;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31109	)	]	=	11;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31118	)	]	=	12;
			// HideMenu(31129) is called again further down with value 140. If both calls return
			// the same string, that later line overwrites this entry, so the key ends with 140 and
			// no key in the finished table holds 13.
			previousHandler	[	BuilderSettings	.	HideMenu	(	31129	)	]	=	13;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31142	)	]	=	14;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31155	)	]	=	15;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31166	)	]	=	16;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31175	)	]	=	17;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31182	)	]	=	18;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31189	)	]	=	19;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31200	)	]	=	20;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31209	)	]	=	21;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31218	)	]	=	22;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31225	)	]	=	23;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31236	)	]	=	24;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31247	)	]	=	25;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31256	)	]	=	26;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31267	)	]	=	27;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31286	)	]	=	28;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31295	)	]	=	29;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31306	)	]	=	30;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31321	)	]	=	31;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31338	)	]	=	32;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31343	)	]	=	33;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31346	)	]	=	34;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31349	)	]	=	35;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31352	)	]	=	36;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31355	)	]	=	37;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31358	)	]	=	38;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31361	)	]	=	39;
			// This argument and the one at value 54 are far smaller than those around them. Like
			// every other argument, they are passed to HideMenu unchanged, and the stored value
			// still follows the running position (40 here).
			previousHandler	[	BuilderSettings	.	HideMenu	(	166	)	]	=	40;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31364	)	]	=	41;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31367	)	]	=	42;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31370	)	]	=	43;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31373	)	]	=	44;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31376	)	]	=	45;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31379	)	]	=	46;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31382	)	]	=	47;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31385	)	]	=	48;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31388	)	]	=	49;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31391	)	]	=	50;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31394	)	]	=	51;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31397	)	]	=	52;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31400	)	]	=	53;
			previousHandler	[	BuilderSettings	.	HideMenu	(	163	)	]	=	54;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31403	)	]	=	55;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31406	)	]	=	56;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31409	)	]	=	57;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31412	)	]	=	58;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31415	)	]	=	59;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31438	)	]	=	60;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31457	)	]	=	61;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31482	)	]	=	62;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31505	)	]	=	63;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32229	)	]	=	64;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31545	)	]	=	65;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31548	)	]	=	66;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31551	)	]	=	67;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31554	)	]	=	68;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31557	)	]	=	69;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31560	)	]	=	70;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31563	)	]	=	71;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31566	)	]	=	72;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31569	)	]	=	73;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31572	)	]	=	74;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31575	)	]	=	75;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31578	)	]	=	76;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31581	)	]	=	77;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31584	)	]	=	78;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31587	)	]	=	79;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31590	)	]	=	80;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31593	)	]	=	81;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31596	)	]	=	82;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31599	)	]	=	83;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31602	)	]	=	84;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31605	)	]	=	85;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31608	)	]	=	86;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31611	)	]	=	87;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31614	)	]	=	88;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31617	)	]	=	89;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31620	)	]	=	90;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31623	)	]	=	91;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31642	)	]	=	92;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31649	)	]	=	93;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31670	)	]	=	94;
			// The argument 32041 is passed here and six more times below, with values 97, 109,
			// 111, 112, 117 and 125. When every call returns the same string, each assignment
			// replaces the last, so the value runs 95, 97, 109, 111, 112, 117, 125. A lookup of
			// that string finally yields 125, and none of the six earlier numbers is left in the
			// table under that key.
			previousHandler	[	BuilderSettings	.	HideMenu	(	32041	)	]	=	95;
			previousHandler	[	BuilderSettings	.	HideMenu	(	38015	)	]	=	96;
			// Second use of 32041, overwriting the 95 stored two lines up when the strings are
			// equal. The 38015 on the line between gets its own key with 96, which this line does
			// not touch.
			previousHandler	[	BuilderSettings	.	HideMenu	(	32041	)	]	=	97;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32054	)	]	=	98;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31762	)	]	=	99;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32083	)	]	=	100;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32164	)	]	=	101;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31961	)	]	=	102;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31974	)	]	=	103;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32251	)	]	=	104;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32181	)	]	=	105;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33275	)	]	=	106;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31882	)	]	=	107;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32483	)	]	=	108;
			// Third of the repeated 32041 calls. Together with the repeats at values 111, 112 and
			// 117 it only moves that key's value forward and adds no new entry when the strings
			// match.
			previousHandler	[	BuilderSettings	.	HideMenu	(	32041	)	]	=	109;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33388	)	]	=	110;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32041	)	]	=	111;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32041	)	]	=	112;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31526	)	]	=	113;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31031	)	]	=	114;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31830	)	]	=	115;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32108	)	]	=	116;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32041	)	]	=	117;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31948	)	]	=	118;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32416	)	]	=	119;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32272	)	]	=	120;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32636	)	]	=	121;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33740	)	]	=	122;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31909	)	]	=	123;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32561	)	]	=	124;
			// Last use of 32041, so 125 is the value that key keeps after the method returns, as
			// long as equal arguments give equal strings.
			previousHandler	[	BuilderSettings	.	HideMenu	(	32041	)	]	=	125;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33853	)	]	=	126;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33369	)	]	=	127;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31691	)	]	=	128;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31712	)	]	=	129;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31721	)	]	=	130;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31790	)	]	=	131;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31755	)	]	=	132;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32741	)	]	=	133;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31775	)	]	=	134;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32326	)	]	=	135;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32917	)	]	=	136;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32434	)	]	=	137;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31855	)	]	=	138;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32610	)	]	=	139;
			// Repeat of 31129, which was first stored with 13. Under equal strings this replaces
			// 13 with 140 for that key, and 140 is what a later lookup returns.
			previousHandler	[	BuilderSettings	.	HideMenu	(	31129	)	]	=	140;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32834	)	]	=	141;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32283	)	]	=	142;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32760	)	]	=	143;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32677	)	]	=	144;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32811	)	]	=	145;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32890	)	]	=	146;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32240	)	]	=	147;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32631	)	]	=	148;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32022	)	]	=	149;
			previousHandler	[	BuilderSettings	.	HideMenu	(	31993	)	]	=	150;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32352	)	]	=	151;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32587	)	]	=	152;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32488	)	]	=	153;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32135	)	]	=	154;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32707	)	]	=	155;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32662	)	]	=	156;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32784	)	]	=	157;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32204	)	]	=	158;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32991	)	]	=	159;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32936	)	]	=	160;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32949	)	]	=	161;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33015	)	]	=	162;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32972	)	]	=	163;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33004	)	]	=	164;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32429	)	]	=	165;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33028	)	]	=	166;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33100	)	]	=	167;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33045	)	]	=	168;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33058	)	]	=	169;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33081	)	]	=	170;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33168	)	]	=	171;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33113	)	]	=	172;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33126	)	]	=	173;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33149	)	]	=	174;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32655	)	]	=	175;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33181	)	]	=	176;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33249	)	]	=	177;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33194	)	]	=	178;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33207	)	]	=	179;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33262	)	]	=	180;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33230	)	]	=	181;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32873	)	]	=	182;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32470	)	]	=	183;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33343	)	]	=	184;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33288	)	]	=	185;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33301	)	]	=	186;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33324	)	]	=	187;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33356	)	]	=	188;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32696	)	]	=	189;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32566	)	]	=	190;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33456	)	]	=	191;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33401	)	]	=	192;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33414	)	]	=	193;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33480	)	]	=	194;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33437	)	]	=	195;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33469	)	]	=	196;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32513	)	]	=	197;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33493	)	]	=	198;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33565	)	]	=	199;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33510	)	]	=	200;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33523	)	]	=	201;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33546	)	]	=	202;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33633	)	]	=	203;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33578	)	]	=	204;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33591	)	]	=	205;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33614	)	]	=	206;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32866	)	]	=	207;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33646	)	]	=	208;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33714	)	]	=	209;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33659	)	]	=	210;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33672	)	]	=	211;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33727	)	]	=	212;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33695	)	]	=	213;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32728	)	]	=	214;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32548	)	]	=	215;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33808	)	]	=	216;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33753	)	]	=	217;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33766	)	]	=	218;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33789	)	]	=	219;
			previousHandler	[	BuilderSettings	.	HideMenu	(	33821	)	]	=	220;
			previousHandler	[	BuilderSettings	.	HideMenu	(	32773	)	]	=	221;
			// Last entry, value 222, so across 223 assignments the values span 0 to 222. If the
			// repeats of 32041 and 31129 produce equal strings, the table ends with 216 keys, and
			// the values 13, 95, 97, 109, 111, 112 and 117 appear under no key. Distinct arguments
			// that return equal strings would merge further entries and lower the count again,
			// with the later line's value winning each time.
			previousHandler	[	BuilderSettings	.	HideMenu	(	33834	)	]	=	222;
		}
	}
}
