/*
 * Builds five static lookup tables, charWidths8 through charWidths12, each mapping a char to an
 * int. Every key and every value comes from a call to PaneManagerContextEditor.SaveLine with an
 * integer argument, cast to char for the key and to int for the value. The first four methods each
 * produce a one-entry table, and FillCharWidths12 produces a much larger one. None of the methods
 * reads another's field or shares state apart from SaveLine. Each method writes only its own
 * field, and none of them depends on another having run first.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The standard font metrics.
    /// </summary>
    internal partial class StandardFontMetrics
    {
		/// <summary>
		/// Fills charWidths8.
		/// </summary>
		private static void FillCharWidths8()
        {
			// Builds a one-entry table and assigns it to charWidths8 only after the initializer has
			// finished. If SaveLine throws, charWidths8 keeps its previous value, which may be null if
			// nothing set it before. The key comes from argument 10235800 and the value from
			// 10235806, six apart. That same key-then-value spacing is used in every table here.
			// Each call replaces the whole dictionary rather than changing it in place, so a
			// caller still holding the old reference keeps seeing the old table.
			charWidths8 = new Dictionary<char, int>
			{
				{ (char)PaneManagerContextEditor.SaveLine(10235800), (int)PaneManagerContextEditor.SaveLine(10235806) },
				
			};
		}

		/// <summary>
		/// Fills charWidths9.
		/// </summary>
		private static void FillCharWidths9()
        {
			// Same one-entry form as FillCharWidths8, using key argument 10235812 and value argument
			// 10235818. That is twelve past the previous table's pair, so the arguments run on in
			// a single sequence across all five methods. Renumbering one entry shifts nothing
			// else, but reusing an argument from another table would repeat that table's pair.
			// charWidths9 is only assigned if both SaveLine calls return.
			charWidths9 = new Dictionary<char, int>
			{
				{ (char)PaneManagerContextEditor.SaveLine(10235812), (int)PaneManagerContextEditor.SaveLine(10235818) },
				
			};
		}

		/// <summary>
		/// Fills charWidths10.
		/// </summary>
		private static void FillCharWidths10()
        {
			// One-entry table for charWidths10, with the key from 10235824 and the value from
			// 10235830. The key is produced by casting SaveLine's result to char and the value by
			// casting it to int. Whatever SaveLine returns must therefore fit those casts, or the
			// conversion rules of the return type decide the stored value. The field is replaced
			// as a whole, not merged with any earlier contents.
			charWidths10 = new Dictionary<char, int>
			{
				{ (char)PaneManagerContextEditor.SaveLine(10235824), (int)PaneManagerContextEditor.SaveLine(10235830) },
				
			};
		}

		/// <summary>
		/// Fills charWidths11.
		/// </summary>
		private static void FillCharWidths11()
        {
			// One-entry table for charWidths11, with the key from 10235836 and the value from
			// 10235842. This is the last single-entry table. The next argument, 10235848, starts
			// the charWidths12 table in FillCharWidths12. As in the other methods, an exception from
			// SaveLine leaves charWidths11 unassigned by this call.
			charWidths11 = new Dictionary<char, int>
			{
				{ (char)PaneManagerContextEditor.SaveLine(10235836), (int)PaneManagerContextEditor.SaveLine(10235842) },
				
			};
		}

		/// <summary>
		/// Fills charWidths12.
		/// </summary>
		private static void FillCharWidths12()
        {
			// Builds 275 entries, with key arguments running from 10235848 to 10239136 in steps of
			// 12: (10239136 − 10235848) / 12 = 274 steps, so 275 keys. Each value argument is its
			// key argument plus 6, so the third entry pairs 10235872 with 10235878, and the last
			// pairs 10239136 with 10239142. The initializer calls Add for each entry in order, 550
			// SaveLine calls in all, each key call before its value call. If two key arguments
			// cast to the same char, Add throws ArgumentException and charWidths12 is not
			// assigned. To add or remove an entry, keep the step-of-12 sequence so no argument is
			// reused.
			charWidths12 = new Dictionary<char, int>
			{
				{ (char)PaneManagerContextEditor.SaveLine(10235848), (int)PaneManagerContextEditor.SaveLine(10235854) },
				{ (char)PaneManagerContextEditor.SaveLine(10235860), (int)PaneManagerContextEditor.SaveLine(10235866) },
				{ (char)PaneManagerContextEditor.SaveLine(10235872), (int)PaneManagerContextEditor.SaveLine(10235878) },
				{ (char)PaneManagerContextEditor.SaveLine(10235884), (int)PaneManagerContextEditor.SaveLine(10235890) },
				{ (char)PaneManagerContextEditor.SaveLine(10235896), (int)PaneManagerContextEditor.SaveLine(10235902) },
				{ (char)PaneManagerContextEditor.SaveLine(10235908), (int)PaneManagerContextEditor.SaveLine(10235914) },
				{ (char)PaneManagerContextEditor.SaveLine(10235920), (int)PaneManagerContextEditor.SaveLine(10235926) },
				{ (char)PaneManagerContextEditor.SaveLine(10235932), (int)PaneManagerContextEditor.SaveLine(10235938) },
				{ (char)PaneManagerContextEditor.SaveLine(10235944), (int)PaneManagerContextEditor.SaveLine(10235950) },
				{ (char)PaneManagerContextEditor.SaveLine(10235956), (int)PaneManagerContextEditor.SaveLine(10235962) },
				{ (char)PaneManagerContextEditor.SaveLine(10235968), (int)PaneManagerContextEditor.SaveLine(10235974) },
				{ (char)PaneManagerContextEditor.SaveLine(10235980), (int)PaneManagerContextEditor.SaveLine(10235986) },
				{ (char)PaneManagerContextEditor.SaveLine(10235992), (int)PaneManagerContextEditor.SaveLine(10235998) },
				{ (char)PaneManagerContextEditor.SaveLine(10236004), (int)PaneManagerContextEditor.SaveLine(10236010) },
				{ (char)PaneManagerContextEditor.SaveLine(10236016), (int)PaneManagerContextEditor.SaveLine(10236022) },
				{ (char)PaneManagerContextEditor.SaveLine(10236028), (int)PaneManagerContextEditor.SaveLine(10236034) },
				{ (char)PaneManagerContextEditor.SaveLine(10236040), (int)PaneManagerContextEditor.SaveLine(10236046) },
				{ (char)PaneManagerContextEditor.SaveLine(10236052), (int)PaneManagerContextEditor.SaveLine(10236058) },
				{ (char)PaneManagerContextEditor.SaveLine(10236064), (int)PaneManagerContextEditor.SaveLine(10236070) },
				{ (char)PaneManagerContextEditor.SaveLine(10236076), (int)PaneManagerContextEditor.SaveLine(10236082) },
				{ (char)PaneManagerContextEditor.SaveLine(10236088), (int)PaneManagerContextEditor.SaveLine(10236094) },
				{ (char)PaneManagerContextEditor.SaveLine(10236100), (int)PaneManagerContextEditor.SaveLine(10236106) },
				{ (char)PaneManagerContextEditor.SaveLine(10236112), (int)PaneManagerContextEditor.SaveLine(10236118) },
				{ (char)PaneManagerContextEditor.SaveLine(10236124), (int)PaneManagerContextEditor.SaveLine(10236130) },
				{ (char)PaneManagerContextEditor.SaveLine(10236136), (int)PaneManagerContextEditor.SaveLine(10236142) },
				{ (char)PaneManagerContextEditor.SaveLine(10236148), (int)PaneManagerContextEditor.SaveLine(10236154) },
				{ (char)PaneManagerContextEditor.SaveLine(10236160), (int)PaneManagerContextEditor.SaveLine(10236166) },
				{ (char)PaneManagerContextEditor.SaveLine(10236172), (int)PaneManagerContextEditor.SaveLine(10236178) },
				{ (char)PaneManagerContextEditor.SaveLine(10236184), (int)PaneManagerContextEditor.SaveLine(10236190) },
				{ (char)PaneManagerContextEditor.SaveLine(10236196), (int)PaneManagerContextEditor.SaveLine(10236202) },
				{ (char)PaneManagerContextEditor.SaveLine(10236208), (int)PaneManagerContextEditor.SaveLine(10236214) },
				{ (char)PaneManagerContextEditor.SaveLine(10236220), (int)PaneManagerContextEditor.SaveLine(10236226) },
				{ (char)PaneManagerContextEditor.SaveLine(10236232), (int)PaneManagerContextEditor.SaveLine(10236238) },
				{ (char)PaneManagerContextEditor.SaveLine(10236244), (int)PaneManagerContextEditor.SaveLine(10236250) },
				{ (char)PaneManagerContextEditor.SaveLine(10236256), (int)PaneManagerContextEditor.SaveLine(10236262) },
				{ (char)PaneManagerContextEditor.SaveLine(10236268), (int)PaneManagerContextEditor.SaveLine(10236274) },
				{ (char)PaneManagerContextEditor.SaveLine(10236280), (int)PaneManagerContextEditor.SaveLine(10236286) },
				{ (char)PaneManagerContextEditor.SaveLine(10236292), (int)PaneManagerContextEditor.SaveLine(10236298) },
				{ (char)PaneManagerContextEditor.SaveLine(10236304), (int)PaneManagerContextEditor.SaveLine(10236310) },
				{ (char)PaneManagerContextEditor.SaveLine(10236316), (int)PaneManagerContextEditor.SaveLine(10236322) },
				{ (char)PaneManagerContextEditor.SaveLine(10236328), (int)PaneManagerContextEditor.SaveLine(10236334) },
				{ (char)PaneManagerContextEditor.SaveLine(10236340), (int)PaneManagerContextEditor.SaveLine(10236346) },
				{ (char)PaneManagerContextEditor.SaveLine(10236352), (int)PaneManagerContextEditor.SaveLine(10236358) },
				{ (char)PaneManagerContextEditor.SaveLine(10236364), (int)PaneManagerContextEditor.SaveLine(10236370) },
				{ (char)PaneManagerContextEditor.SaveLine(10236376), (int)PaneManagerContextEditor.SaveLine(10236382) },
				{ (char)PaneManagerContextEditor.SaveLine(10236388), (int)PaneManagerContextEditor.SaveLine(10236394) },
				{ (char)PaneManagerContextEditor.SaveLine(10236400), (int)PaneManagerContextEditor.SaveLine(10236406) },
				{ (char)PaneManagerContextEditor.SaveLine(10236412), (int)PaneManagerContextEditor.SaveLine(10236418) },
				{ (char)PaneManagerContextEditor.SaveLine(10236424), (int)PaneManagerContextEditor.SaveLine(10236430) },
				{ (char)PaneManagerContextEditor.SaveLine(10236436), (int)PaneManagerContextEditor.SaveLine(10236442) },
				{ (char)PaneManagerContextEditor.SaveLine(10236448), (int)PaneManagerContextEditor.SaveLine(10236454) },
				{ (char)PaneManagerContextEditor.SaveLine(10236460), (int)PaneManagerContextEditor.SaveLine(10236466) },
				{ (char)PaneManagerContextEditor.SaveLine(10236472), (int)PaneManagerContextEditor.SaveLine(10236478) },
				{ (char)PaneManagerContextEditor.SaveLine(10236484), (int)PaneManagerContextEditor.SaveLine(10236490) },
				{ (char)PaneManagerContextEditor.SaveLine(10236496), (int)PaneManagerContextEditor.SaveLine(10236502) },
				{ (char)PaneManagerContextEditor.SaveLine(10236508), (int)PaneManagerContextEditor.SaveLine(10236514) },
				{ (char)PaneManagerContextEditor.SaveLine(10236520), (int)PaneManagerContextEditor.SaveLine(10236526) },
				{ (char)PaneManagerContextEditor.SaveLine(10236532), (int)PaneManagerContextEditor.SaveLine(10236538) },
				{ (char)PaneManagerContextEditor.SaveLine(10236544), (int)PaneManagerContextEditor.SaveLine(10236550) },
				{ (char)PaneManagerContextEditor.SaveLine(10236556), (int)PaneManagerContextEditor.SaveLine(10236562) },
				{ (char)PaneManagerContextEditor.SaveLine(10236568), (int)PaneManagerContextEditor.SaveLine(10236574) },
				{ (char)PaneManagerContextEditor.SaveLine(10236580), (int)PaneManagerContextEditor.SaveLine(10236586) },
				{ (char)PaneManagerContextEditor.SaveLine(10236592), (int)PaneManagerContextEditor.SaveLine(10236598) },
				{ (char)PaneManagerContextEditor.SaveLine(10236604), (int)PaneManagerContextEditor.SaveLine(10236610) },
				{ (char)PaneManagerContextEditor.SaveLine(10236616), (int)PaneManagerContextEditor.SaveLine(10236622) },
				{ (char)PaneManagerContextEditor.SaveLine(10236628), (int)PaneManagerContextEditor.SaveLine(10236634) },
				{ (char)PaneManagerContextEditor.SaveLine(10236640), (int)PaneManagerContextEditor.SaveLine(10236646) },
				{ (char)PaneManagerContextEditor.SaveLine(10236652), (int)PaneManagerContextEditor.SaveLine(10236658) },
				{ (char)PaneManagerContextEditor.SaveLine(10236664), (int)PaneManagerContextEditor.SaveLine(10236670) },
				{ (char)PaneManagerContextEditor.SaveLine(10236676), (int)PaneManagerContextEditor.SaveLine(10236682) },
				{ (char)PaneManagerContextEditor.SaveLine(10236688), (int)PaneManagerContextEditor.SaveLine(10236694) },
				{ (char)PaneManagerContextEditor.SaveLine(10236700), (int)PaneManagerContextEditor.SaveLine(10236706) },
				{ (char)PaneManagerContextEditor.SaveLine(10236712), (int)PaneManagerContextEditor.SaveLine(10236718) },
				{ (char)PaneManagerContextEditor.SaveLine(10236724), (int)PaneManagerContextEditor.SaveLine(10236730) },
				{ (char)PaneManagerContextEditor.SaveLine(10236736), (int)PaneManagerContextEditor.SaveLine(10236742) },
				{ (char)PaneManagerContextEditor.SaveLine(10236748), (int)PaneManagerContextEditor.SaveLine(10236754) },
				{ (char)PaneManagerContextEditor.SaveLine(10236760), (int)PaneManagerContextEditor.SaveLine(10236766) },
				{ (char)PaneManagerContextEditor.SaveLine(10236772), (int)PaneManagerContextEditor.SaveLine(10236778) },
				{ (char)PaneManagerContextEditor.SaveLine(10236784), (int)PaneManagerContextEditor.SaveLine(10236790) },
				{ (char)PaneManagerContextEditor.SaveLine(10236796), (int)PaneManagerContextEditor.SaveLine(10236802) },
				{ (char)PaneManagerContextEditor.SaveLine(10236808), (int)PaneManagerContextEditor.SaveLine(10236814) },
				{ (char)PaneManagerContextEditor.SaveLine(10236820), (int)PaneManagerContextEditor.SaveLine(10236826) },
				{ (char)PaneManagerContextEditor.SaveLine(10236832), (int)PaneManagerContextEditor.SaveLine(10236838) },
				{ (char)PaneManagerContextEditor.SaveLine(10236844), (int)PaneManagerContextEditor.SaveLine(10236850) },
				{ (char)PaneManagerContextEditor.SaveLine(10236856), (int)PaneManagerContextEditor.SaveLine(10236862) },
				{ (char)PaneManagerContextEditor.SaveLine(10236868), (int)PaneManagerContextEditor.SaveLine(10236874) },
				{ (char)PaneManagerContextEditor.SaveLine(10236880), (int)PaneManagerContextEditor.SaveLine(10236886) },
				{ (char)PaneManagerContextEditor.SaveLine(10236892), (int)PaneManagerContextEditor.SaveLine(10236898) },
				{ (char)PaneManagerContextEditor.SaveLine(10236904), (int)PaneManagerContextEditor.SaveLine(10236910) },
				{ (char)PaneManagerContextEditor.SaveLine(10236916), (int)PaneManagerContextEditor.SaveLine(10236922) },
				{ (char)PaneManagerContextEditor.SaveLine(10236928), (int)PaneManagerContextEditor.SaveLine(10236934) },
				{ (char)PaneManagerContextEditor.SaveLine(10236940), (int)PaneManagerContextEditor.SaveLine(10236946) },
				{ (char)PaneManagerContextEditor.SaveLine(10236952), (int)PaneManagerContextEditor.SaveLine(10236958) },
				{ (char)PaneManagerContextEditor.SaveLine(10236964), (int)PaneManagerContextEditor.SaveLine(10236970) },
				{ (char)PaneManagerContextEditor.SaveLine(10236976), (int)PaneManagerContextEditor.SaveLine(10236982) },
				{ (char)PaneManagerContextEditor.SaveLine(10236988), (int)PaneManagerContextEditor.SaveLine(10236994) },
				{ (char)PaneManagerContextEditor.SaveLine(10237000), (int)PaneManagerContextEditor.SaveLine(10237006) },
				{ (char)PaneManagerContextEditor.SaveLine(10237012), (int)PaneManagerContextEditor.SaveLine(10237018) },
				{ (char)PaneManagerContextEditor.SaveLine(10237024), (int)PaneManagerContextEditor.SaveLine(10237030) },
				{ (char)PaneManagerContextEditor.SaveLine(10237036), (int)PaneManagerContextEditor.SaveLine(10237042) },
				{ (char)PaneManagerContextEditor.SaveLine(10237048), (int)PaneManagerContextEditor.SaveLine(10237054) },
				{ (char)PaneManagerContextEditor.SaveLine(10237060), (int)PaneManagerContextEditor.SaveLine(10237066) },
				{ (char)PaneManagerContextEditor.SaveLine(10237072), (int)PaneManagerContextEditor.SaveLine(10237078) },
				{ (char)PaneManagerContextEditor.SaveLine(10237084), (int)PaneManagerContextEditor.SaveLine(10237090) },
				{ (char)PaneManagerContextEditor.SaveLine(10237096), (int)PaneManagerContextEditor.SaveLine(10237102) },
				{ (char)PaneManagerContextEditor.SaveLine(10237108), (int)PaneManagerContextEditor.SaveLine(10237114) },
				{ (char)PaneManagerContextEditor.SaveLine(10237120), (int)PaneManagerContextEditor.SaveLine(10237126) },
				{ (char)PaneManagerContextEditor.SaveLine(10237132), (int)PaneManagerContextEditor.SaveLine(10237138) },
				{ (char)PaneManagerContextEditor.SaveLine(10237144), (int)PaneManagerContextEditor.SaveLine(10237150) },
				{ (char)PaneManagerContextEditor.SaveLine(10237156), (int)PaneManagerContextEditor.SaveLine(10237162) },
				{ (char)PaneManagerContextEditor.SaveLine(10237168), (int)PaneManagerContextEditor.SaveLine(10237174) },
				{ (char)PaneManagerContextEditor.SaveLine(10237180), (int)PaneManagerContextEditor.SaveLine(10237186) },
				{ (char)PaneManagerContextEditor.SaveLine(10237192), (int)PaneManagerContextEditor.SaveLine(10237198) },
				{ (char)PaneManagerContextEditor.SaveLine(10237204), (int)PaneManagerContextEditor.SaveLine(10237210) },
				{ (char)PaneManagerContextEditor.SaveLine(10237216), (int)PaneManagerContextEditor.SaveLine(10237222) },
				{ (char)PaneManagerContextEditor.SaveLine(10237228), (int)PaneManagerContextEditor.SaveLine(10237234) },
				{ (char)PaneManagerContextEditor.SaveLine(10237240), (int)PaneManagerContextEditor.SaveLine(10237246) },
				{ (char)PaneManagerContextEditor.SaveLine(10237252), (int)PaneManagerContextEditor.SaveLine(10237258) },
				{ (char)PaneManagerContextEditor.SaveLine(10237264), (int)PaneManagerContextEditor.SaveLine(10237270) },
				{ (char)PaneManagerContextEditor.SaveLine(10237276), (int)PaneManagerContextEditor.SaveLine(10237282) },
				{ (char)PaneManagerContextEditor.SaveLine(10237288), (int)PaneManagerContextEditor.SaveLine(10237294) },
				{ (char)PaneManagerContextEditor.SaveLine(10237300), (int)PaneManagerContextEditor.SaveLine(10237306) },
				{ (char)PaneManagerContextEditor.SaveLine(10237312), (int)PaneManagerContextEditor.SaveLine(10237318) },
				{ (char)PaneManagerContextEditor.SaveLine(10237324), (int)PaneManagerContextEditor.SaveLine(10237330) },
				{ (char)PaneManagerContextEditor.SaveLine(10237336), (int)PaneManagerContextEditor.SaveLine(10237342) },
				{ (char)PaneManagerContextEditor.SaveLine(10237348), (int)PaneManagerContextEditor.SaveLine(10237354) },
				{ (char)PaneManagerContextEditor.SaveLine(10237360), (int)PaneManagerContextEditor.SaveLine(10237366) },
				{ (char)PaneManagerContextEditor.SaveLine(10237372), (int)PaneManagerContextEditor.SaveLine(10237378) },
				{ (char)PaneManagerContextEditor.SaveLine(10237384), (int)PaneManagerContextEditor.SaveLine(10237390) },
				{ (char)PaneManagerContextEditor.SaveLine(10237396), (int)PaneManagerContextEditor.SaveLine(10237402) },
				{ (char)PaneManagerContextEditor.SaveLine(10237408), (int)PaneManagerContextEditor.SaveLine(10237414) },
				{ (char)PaneManagerContextEditor.SaveLine(10237420), (int)PaneManagerContextEditor.SaveLine(10237426) },
				{ (char)PaneManagerContextEditor.SaveLine(10237432), (int)PaneManagerContextEditor.SaveLine(10237438) },
				{ (char)PaneManagerContextEditor.SaveLine(10237444), (int)PaneManagerContextEditor.SaveLine(10237450) },
				{ (char)PaneManagerContextEditor.SaveLine(10237456), (int)PaneManagerContextEditor.SaveLine(10237462) },
				{ (char)PaneManagerContextEditor.SaveLine(10237468), (int)PaneManagerContextEditor.SaveLine(10237474) },
				{ (char)PaneManagerContextEditor.SaveLine(10237480), (int)PaneManagerContextEditor.SaveLine(10237486) },
				{ (char)PaneManagerContextEditor.SaveLine(10237492), (int)PaneManagerContextEditor.SaveLine(10237498) },
				{ (char)PaneManagerContextEditor.SaveLine(10237504), (int)PaneManagerContextEditor.SaveLine(10237510) },
				{ (char)PaneManagerContextEditor.SaveLine(10237516), (int)PaneManagerContextEditor.SaveLine(10237522) },
				{ (char)PaneManagerContextEditor.SaveLine(10237528), (int)PaneManagerContextEditor.SaveLine(10237534) },
				{ (char)PaneManagerContextEditor.SaveLine(10237540), (int)PaneManagerContextEditor.SaveLine(10237546) },
				{ (char)PaneManagerContextEditor.SaveLine(10237552), (int)PaneManagerContextEditor.SaveLine(10237558) },
				{ (char)PaneManagerContextEditor.SaveLine(10237564), (int)PaneManagerContextEditor.SaveLine(10237570) },
				{ (char)PaneManagerContextEditor.SaveLine(10237576), (int)PaneManagerContextEditor.SaveLine(10237582) },
				{ (char)PaneManagerContextEditor.SaveLine(10237588), (int)PaneManagerContextEditor.SaveLine(10237594) },
				{ (char)PaneManagerContextEditor.SaveLine(10237600), (int)PaneManagerContextEditor.SaveLine(10237606) },
				{ (char)PaneManagerContextEditor.SaveLine(10237612), (int)PaneManagerContextEditor.SaveLine(10237618) },
				{ (char)PaneManagerContextEditor.SaveLine(10237624), (int)PaneManagerContextEditor.SaveLine(10237630) },
				{ (char)PaneManagerContextEditor.SaveLine(10237636), (int)PaneManagerContextEditor.SaveLine(10237642) },
				{ (char)PaneManagerContextEditor.SaveLine(10237648), (int)PaneManagerContextEditor.SaveLine(10237654) },
				{ (char)PaneManagerContextEditor.SaveLine(10237660), (int)PaneManagerContextEditor.SaveLine(10237666) },
				{ (char)PaneManagerContextEditor.SaveLine(10237672), (int)PaneManagerContextEditor.SaveLine(10237678) },
				{ (char)PaneManagerContextEditor.SaveLine(10237684), (int)PaneManagerContextEditor.SaveLine(10237690) },
				{ (char)PaneManagerContextEditor.SaveLine(10237696), (int)PaneManagerContextEditor.SaveLine(10237702) },
				{ (char)PaneManagerContextEditor.SaveLine(10237708), (int)PaneManagerContextEditor.SaveLine(10237714) },
				{ (char)PaneManagerContextEditor.SaveLine(10237720), (int)PaneManagerContextEditor.SaveLine(10237726) },
				{ (char)PaneManagerContextEditor.SaveLine(10237732), (int)PaneManagerContextEditor.SaveLine(10237738) },
				{ (char)PaneManagerContextEditor.SaveLine(10237744), (int)PaneManagerContextEditor.SaveLine(10237750) },
				{ (char)PaneManagerContextEditor.SaveLine(10237756), (int)PaneManagerContextEditor.SaveLine(10237762) },
				{ (char)PaneManagerContextEditor.SaveLine(10237768), (int)PaneManagerContextEditor.SaveLine(10237774) },
				{ (char)PaneManagerContextEditor.SaveLine(10237780), (int)PaneManagerContextEditor.SaveLine(10237786) },
				{ (char)PaneManagerContextEditor.SaveLine(10237792), (int)PaneManagerContextEditor.SaveLine(10237798) },
				{ (char)PaneManagerContextEditor.SaveLine(10237804), (int)PaneManagerContextEditor.SaveLine(10237810) },
				{ (char)PaneManagerContextEditor.SaveLine(10237816), (int)PaneManagerContextEditor.SaveLine(10237822) },
				{ (char)PaneManagerContextEditor.SaveLine(10237828), (int)PaneManagerContextEditor.SaveLine(10237834) },
				{ (char)PaneManagerContextEditor.SaveLine(10237840), (int)PaneManagerContextEditor.SaveLine(10237846) },
				{ (char)PaneManagerContextEditor.SaveLine(10237852), (int)PaneManagerContextEditor.SaveLine(10237858) },
				{ (char)PaneManagerContextEditor.SaveLine(10237864), (int)PaneManagerContextEditor.SaveLine(10237870) },
				{ (char)PaneManagerContextEditor.SaveLine(10237876), (int)PaneManagerContextEditor.SaveLine(10237882) },
				{ (char)PaneManagerContextEditor.SaveLine(10237888), (int)PaneManagerContextEditor.SaveLine(10237894) },
				{ (char)PaneManagerContextEditor.SaveLine(10237900), (int)PaneManagerContextEditor.SaveLine(10237906) },
				{ (char)PaneManagerContextEditor.SaveLine(10237912), (int)PaneManagerContextEditor.SaveLine(10237918) },
				{ (char)PaneManagerContextEditor.SaveLine(10237924), (int)PaneManagerContextEditor.SaveLine(10237930) },
				{ (char)PaneManagerContextEditor.SaveLine(10237936), (int)PaneManagerContextEditor.SaveLine(10237942) },
				{ (char)PaneManagerContextEditor.SaveLine(10237948), (int)PaneManagerContextEditor.SaveLine(10237954) },
				{ (char)PaneManagerContextEditor.SaveLine(10237960), (int)PaneManagerContextEditor.SaveLine(10237966) },
				{ (char)PaneManagerContextEditor.SaveLine(10237972), (int)PaneManagerContextEditor.SaveLine(10237978) },
				{ (char)PaneManagerContextEditor.SaveLine(10237984), (int)PaneManagerContextEditor.SaveLine(10237990) },
				{ (char)PaneManagerContextEditor.SaveLine(10237996), (int)PaneManagerContextEditor.SaveLine(10238002) },
				{ (char)PaneManagerContextEditor.SaveLine(10238008), (int)PaneManagerContextEditor.SaveLine(10238014) },
				{ (char)PaneManagerContextEditor.SaveLine(10238020), (int)PaneManagerContextEditor.SaveLine(10238026) },
				{ (char)PaneManagerContextEditor.SaveLine(10238032), (int)PaneManagerContextEditor.SaveLine(10238038) },
				{ (char)PaneManagerContextEditor.SaveLine(10238044), (int)PaneManagerContextEditor.SaveLine(10238050) },
				{ (char)PaneManagerContextEditor.SaveLine(10238056), (int)PaneManagerContextEditor.SaveLine(10238062) },
				{ (char)PaneManagerContextEditor.SaveLine(10238068), (int)PaneManagerContextEditor.SaveLine(10238074) },
				{ (char)PaneManagerContextEditor.SaveLine(10238080), (int)PaneManagerContextEditor.SaveLine(10238086) },
				{ (char)PaneManagerContextEditor.SaveLine(10238092), (int)PaneManagerContextEditor.SaveLine(10238098) },
				{ (char)PaneManagerContextEditor.SaveLine(10238104), (int)PaneManagerContextEditor.SaveLine(10238110) },
				{ (char)PaneManagerContextEditor.SaveLine(10238116), (int)PaneManagerContextEditor.SaveLine(10238122) },
				{ (char)PaneManagerContextEditor.SaveLine(10238128), (int)PaneManagerContextEditor.SaveLine(10238134) },
				{ (char)PaneManagerContextEditor.SaveLine(10238140), (int)PaneManagerContextEditor.SaveLine(10238146) },
				{ (char)PaneManagerContextEditor.SaveLine(10238152), (int)PaneManagerContextEditor.SaveLine(10238158) },
				{ (char)PaneManagerContextEditor.SaveLine(10238164), (int)PaneManagerContextEditor.SaveLine(10238170) },
				{ (char)PaneManagerContextEditor.SaveLine(10238176), (int)PaneManagerContextEditor.SaveLine(10238182) },
				{ (char)PaneManagerContextEditor.SaveLine(10238188), (int)PaneManagerContextEditor.SaveLine(10238194) },
				{ (char)PaneManagerContextEditor.SaveLine(10238200), (int)PaneManagerContextEditor.SaveLine(10238206) },
				{ (char)PaneManagerContextEditor.SaveLine(10238212), (int)PaneManagerContextEditor.SaveLine(10238218) },
				{ (char)PaneManagerContextEditor.SaveLine(10238224), (int)PaneManagerContextEditor.SaveLine(10238230) },
				{ (char)PaneManagerContextEditor.SaveLine(10238236), (int)PaneManagerContextEditor.SaveLine(10238242) },
				{ (char)PaneManagerContextEditor.SaveLine(10238248), (int)PaneManagerContextEditor.SaveLine(10238254) },
				{ (char)PaneManagerContextEditor.SaveLine(10238260), (int)PaneManagerContextEditor.SaveLine(10238266) },
				{ (char)PaneManagerContextEditor.SaveLine(10238272), (int)PaneManagerContextEditor.SaveLine(10238278) },
				{ (char)PaneManagerContextEditor.SaveLine(10238284), (int)PaneManagerContextEditor.SaveLine(10238290) },
				{ (char)PaneManagerContextEditor.SaveLine(10238296), (int)PaneManagerContextEditor.SaveLine(10238302) },
				{ (char)PaneManagerContextEditor.SaveLine(10238308), (int)PaneManagerContextEditor.SaveLine(10238314) },
				{ (char)PaneManagerContextEditor.SaveLine(10238320), (int)PaneManagerContextEditor.SaveLine(10238326) },
				{ (char)PaneManagerContextEditor.SaveLine(10238332), (int)PaneManagerContextEditor.SaveLine(10238338) },
				{ (char)PaneManagerContextEditor.SaveLine(10238344), (int)PaneManagerContextEditor.SaveLine(10238350) },
				{ (char)PaneManagerContextEditor.SaveLine(10238356), (int)PaneManagerContextEditor.SaveLine(10238362) },
				{ (char)PaneManagerContextEditor.SaveLine(10238368), (int)PaneManagerContextEditor.SaveLine(10238374) },
				{ (char)PaneManagerContextEditor.SaveLine(10238380), (int)PaneManagerContextEditor.SaveLine(10238386) },
				{ (char)PaneManagerContextEditor.SaveLine(10238392), (int)PaneManagerContextEditor.SaveLine(10238398) },
				{ (char)PaneManagerContextEditor.SaveLine(10238404), (int)PaneManagerContextEditor.SaveLine(10238410) },
				{ (char)PaneManagerContextEditor.SaveLine(10238416), (int)PaneManagerContextEditor.SaveLine(10238422) },
				{ (char)PaneManagerContextEditor.SaveLine(10238428), (int)PaneManagerContextEditor.SaveLine(10238434) },
				{ (char)PaneManagerContextEditor.SaveLine(10238440), (int)PaneManagerContextEditor.SaveLine(10238446) },
				{ (char)PaneManagerContextEditor.SaveLine(10238452), (int)PaneManagerContextEditor.SaveLine(10238458) },
				{ (char)PaneManagerContextEditor.SaveLine(10238464), (int)PaneManagerContextEditor.SaveLine(10238470) },
				{ (char)PaneManagerContextEditor.SaveLine(10238476), (int)PaneManagerContextEditor.SaveLine(10238482) },
				{ (char)PaneManagerContextEditor.SaveLine(10238488), (int)PaneManagerContextEditor.SaveLine(10238494) },
				{ (char)PaneManagerContextEditor.SaveLine(10238500), (int)PaneManagerContextEditor.SaveLine(10238506) },
				{ (char)PaneManagerContextEditor.SaveLine(10238512), (int)PaneManagerContextEditor.SaveLine(10238518) },
				{ (char)PaneManagerContextEditor.SaveLine(10238524), (int)PaneManagerContextEditor.SaveLine(10238530) },
				{ (char)PaneManagerContextEditor.SaveLine(10238536), (int)PaneManagerContextEditor.SaveLine(10238542) },
				{ (char)PaneManagerContextEditor.SaveLine(10238548), (int)PaneManagerContextEditor.SaveLine(10238554) },
				{ (char)PaneManagerContextEditor.SaveLine(10238560), (int)PaneManagerContextEditor.SaveLine(10238566) },
				{ (char)PaneManagerContextEditor.SaveLine(10238572), (int)PaneManagerContextEditor.SaveLine(10238578) },
				{ (char)PaneManagerContextEditor.SaveLine(10238584), (int)PaneManagerContextEditor.SaveLine(10238590) },
				{ (char)PaneManagerContextEditor.SaveLine(10238596), (int)PaneManagerContextEditor.SaveLine(10238602) },
				{ (char)PaneManagerContextEditor.SaveLine(10238608), (int)PaneManagerContextEditor.SaveLine(10238614) },
				{ (char)PaneManagerContextEditor.SaveLine(10238620), (int)PaneManagerContextEditor.SaveLine(10238626) },
				{ (char)PaneManagerContextEditor.SaveLine(10238632), (int)PaneManagerContextEditor.SaveLine(10238638) },
				{ (char)PaneManagerContextEditor.SaveLine(10238644), (int)PaneManagerContextEditor.SaveLine(10238650) },
				{ (char)PaneManagerContextEditor.SaveLine(10238656), (int)PaneManagerContextEditor.SaveLine(10238662) },
				{ (char)PaneManagerContextEditor.SaveLine(10238668), (int)PaneManagerContextEditor.SaveLine(10238674) },
				{ (char)PaneManagerContextEditor.SaveLine(10238680), (int)PaneManagerContextEditor.SaveLine(10238686) },
				{ (char)PaneManagerContextEditor.SaveLine(10238692), (int)PaneManagerContextEditor.SaveLine(10238698) },
				{ (char)PaneManagerContextEditor.SaveLine(10238704), (int)PaneManagerContextEditor.SaveLine(10238710) },
				{ (char)PaneManagerContextEditor.SaveLine(10238716), (int)PaneManagerContextEditor.SaveLine(10238722) },
				{ (char)PaneManagerContextEditor.SaveLine(10238728), (int)PaneManagerContextEditor.SaveLine(10238734) },
				{ (char)PaneManagerContextEditor.SaveLine(10238740), (int)PaneManagerContextEditor.SaveLine(10238746) },
				{ (char)PaneManagerContextEditor.SaveLine(10238752), (int)PaneManagerContextEditor.SaveLine(10238758) },
				{ (char)PaneManagerContextEditor.SaveLine(10238764), (int)PaneManagerContextEditor.SaveLine(10238770) },
				{ (char)PaneManagerContextEditor.SaveLine(10238776), (int)PaneManagerContextEditor.SaveLine(10238782) },
				{ (char)PaneManagerContextEditor.SaveLine(10238788), (int)PaneManagerContextEditor.SaveLine(10238794) },
				{ (char)PaneManagerContextEditor.SaveLine(10238800), (int)PaneManagerContextEditor.SaveLine(10238806) },
				{ (char)PaneManagerContextEditor.SaveLine(10238812), (int)PaneManagerContextEditor.SaveLine(10238818) },
				{ (char)PaneManagerContextEditor.SaveLine(10238824), (int)PaneManagerContextEditor.SaveLine(10238830) },
				{ (char)PaneManagerContextEditor.SaveLine(10238836), (int)PaneManagerContextEditor.SaveLine(10238842) },
				{ (char)PaneManagerContextEditor.SaveLine(10238848), (int)PaneManagerContextEditor.SaveLine(10238854) },
				{ (char)PaneManagerContextEditor.SaveLine(10238860), (int)PaneManagerContextEditor.SaveLine(10238866) },
				{ (char)PaneManagerContextEditor.SaveLine(10238872), (int)PaneManagerContextEditor.SaveLine(10238878) },
				{ (char)PaneManagerContextEditor.SaveLine(10238884), (int)PaneManagerContextEditor.SaveLine(10238890) },
				{ (char)PaneManagerContextEditor.SaveLine(10238896), (int)PaneManagerContextEditor.SaveLine(10238902) },
				{ (char)PaneManagerContextEditor.SaveLine(10238908), (int)PaneManagerContextEditor.SaveLine(10238914) },
				{ (char)PaneManagerContextEditor.SaveLine(10238920), (int)PaneManagerContextEditor.SaveLine(10238926) },
				{ (char)PaneManagerContextEditor.SaveLine(10238932), (int)PaneManagerContextEditor.SaveLine(10238938) },
				{ (char)PaneManagerContextEditor.SaveLine(10238944), (int)PaneManagerContextEditor.SaveLine(10238950) },
				{ (char)PaneManagerContextEditor.SaveLine(10238956), (int)PaneManagerContextEditor.SaveLine(10238962) },
				{ (char)PaneManagerContextEditor.SaveLine(10238968), (int)PaneManagerContextEditor.SaveLine(10238974) },
				{ (char)PaneManagerContextEditor.SaveLine(10238980), (int)PaneManagerContextEditor.SaveLine(10238986) },
				{ (char)PaneManagerContextEditor.SaveLine(10238992), (int)PaneManagerContextEditor.SaveLine(10238998) },
				{ (char)PaneManagerContextEditor.SaveLine(10239004), (int)PaneManagerContextEditor.SaveLine(10239010) },
				{ (char)PaneManagerContextEditor.SaveLine(10239016), (int)PaneManagerContextEditor.SaveLine(10239022) },
				{ (char)PaneManagerContextEditor.SaveLine(10239028), (int)PaneManagerContextEditor.SaveLine(10239034) },
				{ (char)PaneManagerContextEditor.SaveLine(10239040), (int)PaneManagerContextEditor.SaveLine(10239046) },
				{ (char)PaneManagerContextEditor.SaveLine(10239052), (int)PaneManagerContextEditor.SaveLine(10239058) },
				{ (char)PaneManagerContextEditor.SaveLine(10239064), (int)PaneManagerContextEditor.SaveLine(10239070) },
				{ (char)PaneManagerContextEditor.SaveLine(10239076), (int)PaneManagerContextEditor.SaveLine(10239082) },
				{ (char)PaneManagerContextEditor.SaveLine(10239088), (int)PaneManagerContextEditor.SaveLine(10239094) },
				{ (char)PaneManagerContextEditor.SaveLine(10239100), (int)PaneManagerContextEditor.SaveLine(10239106) },
				{ (char)PaneManagerContextEditor.SaveLine(10239112), (int)PaneManagerContextEditor.SaveLine(10239118) },
				{ (char)PaneManagerContextEditor.SaveLine(10239124), (int)PaneManagerContextEditor.SaveLine(10239130) },
				{ (char)PaneManagerContextEditor.SaveLine(10239136), (int)PaneManagerContextEditor.SaveLine(10239142) }
			};
		}
	}
}
