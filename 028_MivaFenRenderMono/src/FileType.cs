/*
 * Holds six 256-slot string tables plus one further table, all filled from
 * SolutionSettings.OrderToolbar calls when the type initializes, and hands out copies of the six
 * on request. CopyActivity compares a caller-supplied name with six OrderToolbar strings in turn.
 * It picks the table tied to the first match and returns a fresh 256-element array with the same
 * entries, or an all-null array when nothing matches. The tables are static and writable and are
 * shared by every caller, so any element assigned elsewhere in the assembly shows up in every
 * later copy. No call order is needed beyond type initialization finishing.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Declares only static members, so all state lives in the seven table fields below. Their
	/// initializers run once, in declaration order, no later than the first access to a static
	/// field. An exception thrown by any of the many OrderToolbar calls surfaces as a
	/// TypeInitializationException and leaves the type unusable for the rest of the process. In the
	/// six selectable tables the slot position (0 to 255) is the lookup key. Entries may be
	/// replaced in place but must never be inserted or removed, or every later slot would shift.
	/// </summary>
	internal class FileType
	{
		/// <summary>
		/// Returns a new 256-element array copied from the table that the name selects, or all
		/// nulls. Matching uses the string == operator (ordinal equality) against six OrderToolbar
		/// strings, tested in a fixed order, and the first match decides. If two of those strings
		/// were ever equal, the later branch could never be reached. The mapping is: 35588 to the
		/// previousName field, 35623 to variableCache, 35658 to dataHeader, 1040 to pathToken, 1073
		/// to reasonCount, 35695 to parentAddress. idInstance is not among the choices.
		/// </summary>
		internal static string[] CopyActivity(string previousName)
		{
			// Allocated before any matching so that every path returns exactly 256 slots. When no
			// table matches, this array is returned untouched with every slot null, which is the
			// default for a new string array, rather than returning null itself. Callers can
			// therefore index 0 to 255 on the result without checking its length or testing it for
			// null first.
			string[] array = new string[256];
			// Stays null unless one of the six branches matches. That null is the only signal the
			// copy step uses to tell an unrecognized name from a recognized one. When set, it
			// points straight at one of the shared static tables and not at a copy, so writing
			// through it would change the table for every later caller.
			string[] array2 = null;
			// Inside this method the bare identifier previousName is the parameter. It hides the
			// static field of the same name, which is reached only through the FileType qualifier
			// on the line below. Renaming either one can silently change which of the two a line
			// refers to. Each test calls OrderToolbar again, so a name that matches nothing costs
			// six OrderToolbar calls per invocation.
			if (previousName == SolutionSettings.OrderToolbar(35588))
			{
				// Chosen for OrderToolbar(35588). Example: a name equal to that string points
				// array2 at the static previousName table. The copy then has result[31] null and
				// result[32] holding the OrderToolbar(29100) string, which is the first non-null
				// slot of that table.
				array2 = FileType.previousName;
			}
			else if (previousName == SolutionSettings.OrderToolbar(35623))
			{
				// Chosen for OrderToolbar(35623). In slots 32 to 126 this table uses the same
				// OrderToolbar arguments as the previousName table except at two slots: slot 39
				// (29991 instead of 29209) and slot 96 (30413 instead of 29710). Above slot 127
				// the two tables differ widely.
				array2 = FileType.variableCache;
			}
			else if (previousName == SolutionSettings.OrderToolbar(35658))
			{
				// Chosen for OrderToolbar(35658). This table departs from the shared 32-to-126 run
				// early: slot 33 uses argument 32050 where the two tables above use 29111. It also
				// keeps null slots below 127, so a copy of it can contain nulls anywhere above
				// slot 31, not only in the upper half.
				array2 = FileType.dataHeader;
			}
			else if (previousName == SolutionSettings.OrderToolbar(1040))
			{
				// Chosen for OrderToolbar(1040), one of the two short arguments among the six
				// tests. Of the tables that pad slots 0 to 31 with null, this is the only one with
				// exceptions there. Slots 0 and 9 carry OrderToolbar(29100), the same argument
				// that fills slot 32.
				array2 = FileType.pathToken;
			}
			else if (previousName == SolutionSettings.OrderToolbar(1073))
			{
				// Chosen for OrderToolbar(1073). This table and parentAddress contain no null
				// elements at all. Where the other tables hold null, these two hold
				// OrderToolbar(29085). A copy of either one is therefore filled in every slot,
				// unless OrderToolbar itself yields null for some argument.
				array2 = FileType.reasonCount;
			}
			else if (previousName == SolutionSettings.OrderToolbar(35695))
			{
				// Chosen for OrderToolbar(35695), the last test. A name that gets past this branch
				// matches none of the six, and array2 stays null.
				array2 = FileType.parentAddress;
			}
			// This null test is the only thing that separates a matched name from an unmatched
			// one. Without it, the copy loop would dereference a null array2 and throw
			// NullReferenceException for every unrecognized name.
			bool flag = array2 != null;
			// When false, control goes straight to the return, and the caller receives the
			// all-null array allocated at the start.
			if (flag)
			{
				// The bound is the literal 256, not array2.Length. Every selectable table
				// currently holds exactly 256 elements (slots 0 to 255), so the copy is complete.
				// A table shortened below 256 would make this loop throw IndexOutOfRangeException
				// at the first missing slot. A table lengthened past 256 would have its extra
				// elements dropped without any error.
				for (int i = 0; i < 256; i++)
				{
					// Copies references slot by slot into the fresh array, so a caller may
					// overwrite slots of the result without touching the shared static table. The
					// string instances themselves are immutable in .NET, so only the array needs
					// copying. Example: with pathToken selected, i = 9 stores the
					// OrderToolbar(29100) string and i = 10 stores null.
					array[i] = array2[i];
				}
			}
			// Always non-null and always 256 long: either a copy of the chosen table or the
			// untouched all-null array from the first step.
			return array;
		}

		/// <summary>
		/// Table chosen by key 35588, and the field that the CopyActivity parameter of the same
		/// name hides. Layout: slots 0 to 31 null, 32 to 126 filled (95 entries), 127 to 160 null
		/// (34 slots), then 161 to 255 partly filled. That upper range has scattered nulls such as
		/// 176, 181, 190 and 192, and slots 209 to 224 are entirely null. The field is not
		/// readonly, so assigning a different array here, especially one that is not 256 long,
		/// changes or breaks every later copy.
		/// </summary>
		internal static string[] previousName = new string[]
		{
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null,
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(29111), SolutionSettings.OrderToolbar(29124), SolutionSettings.OrderToolbar(29141), SolutionSettings.OrderToolbar(29162), SolutionSettings.OrderToolbar(29175), SolutionSettings.OrderToolbar(29190), SolutionSettings.OrderToolbar(29209),
			SolutionSettings.OrderToolbar(29230), SolutionSettings.OrderToolbar(29249), SolutionSettings.OrderToolbar(29270), SolutionSettings.OrderToolbar(29287), SolutionSettings.OrderToolbar(29296), SolutionSettings.OrderToolbar(29307), SolutionSettings.OrderToolbar(29320), SolutionSettings.OrderToolbar(29333),
			SolutionSettings.OrderToolbar(29344), SolutionSettings.OrderToolbar(29353), SolutionSettings.OrderToolbar(29360), SolutionSettings.OrderToolbar(29367), SolutionSettings.OrderToolbar(29378), SolutionSettings.OrderToolbar(29387), SolutionSettings.OrderToolbar(29396), SolutionSettings.OrderToolbar(29403),
			SolutionSettings.OrderToolbar(29414), SolutionSettings.OrderToolbar(29425), SolutionSettings.OrderToolbar(29434), SolutionSettings.OrderToolbar(29445), SolutionSettings.OrderToolbar(29464), SolutionSettings.OrderToolbar(29473), SolutionSettings.OrderToolbar(29484), SolutionSettings.OrderToolbar(29499),
			SolutionSettings.OrderToolbar(29516), SolutionSettings.OrderToolbar(29521), SolutionSettings.OrderToolbar(29524), SolutionSettings.OrderToolbar(29527), SolutionSettings.OrderToolbar(29530), SolutionSettings.OrderToolbar(29533), SolutionSettings.OrderToolbar(29536), SolutionSettings.OrderToolbar(29539),
			SolutionSettings.OrderToolbar(29542), SolutionSettings.OrderToolbar(29545), SolutionSettings.OrderToolbar(29548), SolutionSettings.OrderToolbar(29551), SolutionSettings.OrderToolbar(29554), SolutionSettings.OrderToolbar(29557), SolutionSettings.OrderToolbar(29560), SolutionSettings.OrderToolbar(29563),
			SolutionSettings.OrderToolbar(29566), SolutionSettings.OrderToolbar(29569), SolutionSettings.OrderToolbar(29572), SolutionSettings.OrderToolbar(29575), SolutionSettings.OrderToolbar(29578), SolutionSettings.OrderToolbar(29581), SolutionSettings.OrderToolbar(29584), SolutionSettings.OrderToolbar(29587),
			SolutionSettings.OrderToolbar(29590), SolutionSettings.OrderToolbar(29593), SolutionSettings.OrderToolbar(29596), SolutionSettings.OrderToolbar(29599), SolutionSettings.OrderToolbar(29622), SolutionSettings.OrderToolbar(29641), SolutionSettings.OrderToolbar(29666), SolutionSettings.OrderToolbar(29689),
			SolutionSettings.OrderToolbar(29710), SolutionSettings.OrderToolbar(29729), SolutionSettings.OrderToolbar(29732), SolutionSettings.OrderToolbar(29735), SolutionSettings.OrderToolbar(29738), SolutionSettings.OrderToolbar(29741), SolutionSettings.OrderToolbar(29744), SolutionSettings.OrderToolbar(29747),
			SolutionSettings.OrderToolbar(29750), SolutionSettings.OrderToolbar(29753), SolutionSettings.OrderToolbar(29756), SolutionSettings.OrderToolbar(29759), SolutionSettings.OrderToolbar(29762), SolutionSettings.OrderToolbar(29765), SolutionSettings.OrderToolbar(29768), SolutionSettings.OrderToolbar(29771),
			SolutionSettings.OrderToolbar(29774), SolutionSettings.OrderToolbar(29777), SolutionSettings.OrderToolbar(29780), SolutionSettings.OrderToolbar(29783), SolutionSettings.OrderToolbar(29786), SolutionSettings.OrderToolbar(29789), SolutionSettings.OrderToolbar(29792), SolutionSettings.OrderToolbar(29795),
			SolutionSettings.OrderToolbar(29798), SolutionSettings.OrderToolbar(29801), SolutionSettings.OrderToolbar(29804), SolutionSettings.OrderToolbar(29807), SolutionSettings.OrderToolbar(29826), SolutionSettings.OrderToolbar(29833), SolutionSettings.OrderToolbar(29854),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null,
			SolutionSettings.OrderToolbar(29875), SolutionSettings.OrderToolbar(29896), SolutionSettings.OrderToolbar(29905), SolutionSettings.OrderToolbar(29922), SolutionSettings.OrderToolbar(29939), SolutionSettings.OrderToolbar(29946), SolutionSettings.OrderToolbar(29959), SolutionSettings.OrderToolbar(29974),
			SolutionSettings.OrderToolbar(29991), SolutionSettings.OrderToolbar(30014), SolutionSettings.OrderToolbar(30039), SolutionSettings.OrderToolbar(30066), SolutionSettings.OrderToolbar(30093), SolutionSettings.OrderToolbar(30122), SolutionSettings.OrderToolbar(30127), null,
			SolutionSettings.OrderToolbar(30132), SolutionSettings.OrderToolbar(30145), SolutionSettings.OrderToolbar(30158), SolutionSettings.OrderToolbar(30177), null, SolutionSettings.OrderToolbar(30206), SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(30238),
			SolutionSettings.OrderToolbar(30267), SolutionSettings.OrderToolbar(30292), SolutionSettings.OrderToolbar(30319), SolutionSettings.OrderToolbar(30348), SolutionSettings.OrderToolbar(30365), null, SolutionSettings.OrderToolbar(30388), null,
			SolutionSettings.OrderToolbar(30413), SolutionSettings.OrderToolbar(30424), SolutionSettings.OrderToolbar(30435), SolutionSettings.OrderToolbar(30456), SolutionSettings.OrderToolbar(30467), SolutionSettings.OrderToolbar(30480), SolutionSettings.OrderToolbar(30491), SolutionSettings.OrderToolbar(30510),
			null, SolutionSettings.OrderToolbar(30527), SolutionSettings.OrderToolbar(30536), null, SolutionSettings.OrderToolbar(30551), SolutionSettings.OrderToolbar(30576), SolutionSettings.OrderToolbar(30589), SolutionSettings.OrderToolbar(30600),
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			SolutionSettings.OrderToolbar(30613), null, SolutionSettings.OrderToolbar(30618), null, null, null, null, SolutionSettings.OrderToolbar(30641),
			SolutionSettings.OrderToolbar(30654), SolutionSettings.OrderToolbar(30667), SolutionSettings.OrderToolbar(30672), null, null, null, null, null,
			SolutionSettings.OrderToolbar(30697), null, null, null, SolutionSettings.OrderToolbar(30702), null, null, SolutionSettings.OrderToolbar(30719),
			SolutionSettings.OrderToolbar(30732), SolutionSettings.OrderToolbar(30745), SolutionSettings.OrderToolbar(30750), null, null, null, null
		};

		/// <summary>
		/// Has no null elements, like reasonCount and parentAddress, but CopyActivity never selects
		/// it, so its contents are reachable only through the field itself. It starts with
		/// OrderToolbar(29085), the argument the two null-free 256-slot tables use as filler. It
		/// does not begin with the 32 padding slots the other tables share: its fourth element
		/// already carries OrderToolbar(29100), which those tables place at slot 32. A slot number
		/// taken from the other tables therefore does not point to the same argument here.
		/// </summary>
		internal static string[] idInstance = new string[]
		{
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(35722), SolutionSettings.OrderToolbar(35733),
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(29111), SolutionSettings.OrderToolbar(29124), SolutionSettings.OrderToolbar(29141), SolutionSettings.OrderToolbar(29162), SolutionSettings.OrderToolbar(29175), SolutionSettings.OrderToolbar(29190), SolutionSettings.OrderToolbar(29991),
			SolutionSettings.OrderToolbar(29230), SolutionSettings.OrderToolbar(29249), SolutionSettings.OrderToolbar(29270), SolutionSettings.OrderToolbar(29287), SolutionSettings.OrderToolbar(29296), SolutionSettings.OrderToolbar(29307), SolutionSettings.OrderToolbar(29320), SolutionSettings.OrderToolbar(29333),
			SolutionSettings.OrderToolbar(29344), SolutionSettings.OrderToolbar(29353), SolutionSettings.OrderToolbar(29360), SolutionSettings.OrderToolbar(29367), SolutionSettings.OrderToolbar(29378), SolutionSettings.OrderToolbar(29387), SolutionSettings.OrderToolbar(29396), SolutionSettings.OrderToolbar(29403),
			SolutionSettings.OrderToolbar(29414), SolutionSettings.OrderToolbar(29425), SolutionSettings.OrderToolbar(29434), SolutionSettings.OrderToolbar(29445), SolutionSettings.OrderToolbar(29464), SolutionSettings.OrderToolbar(29473), SolutionSettings.OrderToolbar(29484), SolutionSettings.OrderToolbar(29499),
			SolutionSettings.OrderToolbar(29516), SolutionSettings.OrderToolbar(29521), SolutionSettings.OrderToolbar(29524), SolutionSettings.OrderToolbar(29527), SolutionSettings.OrderToolbar(29530), SolutionSettings.OrderToolbar(29533), SolutionSettings.OrderToolbar(29536), SolutionSettings.OrderToolbar(29539),
			SolutionSettings.OrderToolbar(29542), SolutionSettings.OrderToolbar(29545), SolutionSettings.OrderToolbar(29548), SolutionSettings.OrderToolbar(29551), SolutionSettings.OrderToolbar(29554), SolutionSettings.OrderToolbar(29557), SolutionSettings.OrderToolbar(29560), SolutionSettings.OrderToolbar(29563),
			SolutionSettings.OrderToolbar(29566), SolutionSettings.OrderToolbar(29569), SolutionSettings.OrderToolbar(29572), SolutionSettings.OrderToolbar(29575), SolutionSettings.OrderToolbar(29578), SolutionSettings.OrderToolbar(29581), SolutionSettings.OrderToolbar(29584), SolutionSettings.OrderToolbar(29587),
			SolutionSettings.OrderToolbar(29590), SolutionSettings.OrderToolbar(29593), SolutionSettings.OrderToolbar(29596), SolutionSettings.OrderToolbar(29599), SolutionSettings.OrderToolbar(29622), SolutionSettings.OrderToolbar(29641), SolutionSettings.OrderToolbar(29666), SolutionSettings.OrderToolbar(29689),
			SolutionSettings.OrderToolbar(30413), SolutionSettings.OrderToolbar(29729), SolutionSettings.OrderToolbar(29732), SolutionSettings.OrderToolbar(29735), SolutionSettings.OrderToolbar(29738), SolutionSettings.OrderToolbar(29741), SolutionSettings.OrderToolbar(29744), SolutionSettings.OrderToolbar(29747),
			SolutionSettings.OrderToolbar(29750), SolutionSettings.OrderToolbar(29753), SolutionSettings.OrderToolbar(29756), SolutionSettings.OrderToolbar(29759), SolutionSettings.OrderToolbar(29762), SolutionSettings.OrderToolbar(29765), SolutionSettings.OrderToolbar(29768), SolutionSettings.OrderToolbar(29771),
			SolutionSettings.OrderToolbar(29774), SolutionSettings.OrderToolbar(29777), SolutionSettings.OrderToolbar(29780), SolutionSettings.OrderToolbar(29783), SolutionSettings.OrderToolbar(29786), SolutionSettings.OrderToolbar(29789), SolutionSettings.OrderToolbar(29792), SolutionSettings.OrderToolbar(29795),
			SolutionSettings.OrderToolbar(29798), SolutionSettings.OrderToolbar(29801), SolutionSettings.OrderToolbar(29804), SolutionSettings.OrderToolbar(29807), SolutionSettings.OrderToolbar(29826), SolutionSettings.OrderToolbar(29833), SolutionSettings.OrderToolbar(29854),
			SolutionSettings.OrderToolbar(31156), SolutionSettings.OrderToolbar(31188), SolutionSettings.OrderToolbar(31212), SolutionSettings.OrderToolbar(31229), SolutionSettings.OrderToolbar(31365), SolutionSettings.OrderToolbar(31414), SolutionSettings.OrderToolbar(31508), SolutionSettings.OrderToolbar(31585),
			SolutionSettings.OrderToolbar(31640), SolutionSettings.OrderToolbar(31598), SolutionSettings.OrderToolbar(31621), SolutionSettings.OrderToolbar(31664), SolutionSettings.OrderToolbar(31653), SolutionSettings.OrderToolbar(31677), SolutionSettings.OrderToolbar(31694), SolutionSettings.OrderToolbar(31749),
			SolutionSettings.OrderToolbar(31707), SolutionSettings.OrderToolbar(31730), SolutionSettings.OrderToolbar(31762), SolutionSettings.OrderToolbar(31817), SolutionSettings.OrderToolbar(31775), SolutionSettings.OrderToolbar(31798), SolutionSettings.OrderToolbar(31830), SolutionSettings.OrderToolbar(31843),
			SolutionSettings.OrderToolbar(31898), SolutionSettings.OrderToolbar(31856), SolutionSettings.OrderToolbar(31879), SolutionSettings.OrderToolbar(31911), SolutionSettings.OrderToolbar(31937), SolutionSettings.OrderToolbar(31992), SolutionSettings.OrderToolbar(31950), SolutionSettings.OrderToolbar(31973),
			SolutionSettings.OrderToolbar(30145), SolutionSettings.OrderToolbar(30944), SolutionSettings.OrderToolbar(29896), SolutionSettings.OrderToolbar(29905), SolutionSettings.OrderToolbar(29959), SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(30206), SolutionSettings.OrderToolbar(30750),
			SolutionSettings.OrderToolbar(31018), SolutionSettings.OrderToolbar(31101), SolutionSettings.OrderToolbar(30820), SolutionSettings.OrderToolbar(30424), SolutionSettings.OrderToolbar(30510), SolutionSettings.OrderToolbar(35766), SolutionSettings.OrderToolbar(30613), SolutionSettings.OrderToolbar(30654),
			SolutionSettings.OrderToolbar(35783), SolutionSettings.OrderToolbar(30861), SolutionSettings.OrderToolbar(35800), SolutionSettings.OrderToolbar(35819), SolutionSettings.OrderToolbar(29939), SolutionSettings.OrderToolbar(30815), SolutionSettings.OrderToolbar(35844), SolutionSettings.OrderToolbar(35867),
			SolutionSettings.OrderToolbar(35886), SolutionSettings.OrderToolbar(35901), SolutionSettings.OrderToolbar(35906), SolutionSettings.OrderToolbar(30618), SolutionSettings.OrderToolbar(30672), SolutionSettings.OrderToolbar(35923), SolutionSettings.OrderToolbar(30697), SolutionSettings.OrderToolbar(30732),
			SolutionSettings.OrderToolbar(30388), SolutionSettings.OrderToolbar(29875), SolutionSettings.OrderToolbar(30794), SolutionSettings.OrderToolbar(35934), SolutionSettings.OrderToolbar(29946), SolutionSettings.OrderToolbar(35949), SolutionSettings.OrderToolbar(35972), SolutionSettings.OrderToolbar(30039),
			SolutionSettings.OrderToolbar(30319), SolutionSettings.OrderToolbar(30348), SolutionSettings.OrderToolbar(35983), SolutionSettings.OrderToolbar(31175), SolutionSettings.OrderToolbar(31199), SolutionSettings.OrderToolbar(31446), SolutionSettings.OrderToolbar(30667), SolutionSettings.OrderToolbar(30745),
			SolutionSettings.OrderToolbar(30132), SolutionSettings.OrderToolbar(30600), SolutionSettings.OrderToolbar(30014), SolutionSettings.OrderToolbar(30292), SolutionSettings.OrderToolbar(29710), SolutionSettings.OrderToolbar(29209), SolutionSettings.OrderToolbar(30912), SolutionSettings.OrderToolbar(36016),
			SolutionSettings.OrderToolbar(32018), SolutionSettings.OrderToolbar(31553), SolutionSettings.OrderToolbar(29922), SolutionSettings.OrderToolbar(29974), SolutionSettings.OrderToolbar(30066), SolutionSettings.OrderToolbar(30093), SolutionSettings.OrderToolbar(30122), SolutionSettings.OrderToolbar(30127),
			SolutionSettings.OrderToolbar(30158), SolutionSettings.OrderToolbar(30177), SolutionSettings.OrderToolbar(30238), SolutionSettings.OrderToolbar(30267), SolutionSettings.OrderToolbar(30365), SolutionSettings.OrderToolbar(31133), SolutionSettings.OrderToolbar(31242), SolutionSettings.OrderToolbar(31120),
			SolutionSettings.OrderToolbar(31265), SolutionSettings.OrderToolbar(31284), SolutionSettings.OrderToolbar(31297), SolutionSettings.OrderToolbar(31310), SolutionSettings.OrderToolbar(31333), SolutionSettings.OrderToolbar(31352), SolutionSettings.OrderToolbar(31378), SolutionSettings.OrderToolbar(31391),
			SolutionSettings.OrderToolbar(36031), SolutionSettings.OrderToolbar(31433), SolutionSettings.OrderToolbar(31472), SolutionSettings.OrderToolbar(31485), SolutionSettings.OrderToolbar(31527), SolutionSettings.OrderToolbar(30702), SolutionSettings.OrderToolbar(30435), SolutionSettings.OrderToolbar(30456),
			SolutionSettings.OrderToolbar(30467), SolutionSettings.OrderToolbar(30480), SolutionSettings.OrderToolbar(30491), SolutionSettings.OrderToolbar(30527), SolutionSettings.OrderToolbar(30536), SolutionSettings.OrderToolbar(30551), SolutionSettings.OrderToolbar(30576), SolutionSettings.OrderToolbar(30589),
			SolutionSettings.OrderToolbar(30641), SolutionSettings.OrderToolbar(30719), SolutionSettings.OrderToolbar(31459), SolutionSettings.OrderToolbar(31924), SolutionSettings.OrderToolbar(31572), SolutionSettings.OrderToolbar(32037), SolutionSettings.OrderToolbar(30925), SolutionSettings.OrderToolbar(30839),
			SolutionSettings.OrderToolbar(31050), SolutionSettings.OrderToolbar(31540), SolutionSettings.OrderToolbar(32005), SolutionSettings.OrderToolbar(30880), SolutionSettings.OrderToolbar(30957), SolutionSettings.OrderToolbar(31039), SolutionSettings.OrderToolbar(31057), SolutionSettings.OrderToolbar(30771),
			SolutionSettings.OrderToolbar(30995), SolutionSettings.OrderToolbar(31074), SolutionSettings.OrderToolbar(30846), SolutionSettings.OrderToolbar(30891), SolutionSettings.OrderToolbar(30968), SolutionSettings.OrderToolbar(36042), SolutionSettings.OrderToolbar(36053), SolutionSettings.OrderToolbar(36066),
			SolutionSettings.OrderToolbar(36079), SolutionSettings.OrderToolbar(36100), SolutionSettings.OrderToolbar(36117), SolutionSettings.OrderToolbar(36134), SolutionSettings.OrderToolbar(36147), SolutionSettings.OrderToolbar(36160), SolutionSettings.OrderToolbar(36173), SolutionSettings.OrderToolbar(36186)
		};

		/// <summary>
		/// Table chosen by key 35623. Slots 0 to 31 and slot 127 are null. In the upper half, slots
		/// 128 to 172 are all filled, while slots 173 to 198 hold most of its nulls, for example
		/// 176, 178, 179, 182 to 186, 195, 197 and 198. Slots 215 and 240 are also null. Slot 202
		/// repeats the OrderToolbar(29100) argument of slot 32, so two different positions map to
		/// the same lookup result.
		/// </summary>
		internal static string[] variableCache = new string[]
		{
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null,
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(29111), SolutionSettings.OrderToolbar(29124), SolutionSettings.OrderToolbar(29141), SolutionSettings.OrderToolbar(29162), SolutionSettings.OrderToolbar(29175), SolutionSettings.OrderToolbar(29190), SolutionSettings.OrderToolbar(29991),
			SolutionSettings.OrderToolbar(29230), SolutionSettings.OrderToolbar(29249), SolutionSettings.OrderToolbar(29270), SolutionSettings.OrderToolbar(29287), SolutionSettings.OrderToolbar(29296), SolutionSettings.OrderToolbar(29307), SolutionSettings.OrderToolbar(29320), SolutionSettings.OrderToolbar(29333),
			SolutionSettings.OrderToolbar(29344), SolutionSettings.OrderToolbar(29353), SolutionSettings.OrderToolbar(29360), SolutionSettings.OrderToolbar(29367), SolutionSettings.OrderToolbar(29378), SolutionSettings.OrderToolbar(29387), SolutionSettings.OrderToolbar(29396), SolutionSettings.OrderToolbar(29403),
			SolutionSettings.OrderToolbar(29414), SolutionSettings.OrderToolbar(29425), SolutionSettings.OrderToolbar(29434), SolutionSettings.OrderToolbar(29445), SolutionSettings.OrderToolbar(29464), SolutionSettings.OrderToolbar(29473), SolutionSettings.OrderToolbar(29484), SolutionSettings.OrderToolbar(29499),
			SolutionSettings.OrderToolbar(29516), SolutionSettings.OrderToolbar(29521), SolutionSettings.OrderToolbar(29524), SolutionSettings.OrderToolbar(29527), SolutionSettings.OrderToolbar(29530), SolutionSettings.OrderToolbar(29533), SolutionSettings.OrderToolbar(29536), SolutionSettings.OrderToolbar(29539),
			SolutionSettings.OrderToolbar(29542), SolutionSettings.OrderToolbar(29545), SolutionSettings.OrderToolbar(29548), SolutionSettings.OrderToolbar(29551), SolutionSettings.OrderToolbar(29554), SolutionSettings.OrderToolbar(29557), SolutionSettings.OrderToolbar(29560), SolutionSettings.OrderToolbar(29563),
			SolutionSettings.OrderToolbar(29566), SolutionSettings.OrderToolbar(29569), SolutionSettings.OrderToolbar(29572), SolutionSettings.OrderToolbar(29575), SolutionSettings.OrderToolbar(29578), SolutionSettings.OrderToolbar(29581), SolutionSettings.OrderToolbar(29584), SolutionSettings.OrderToolbar(29587),
			SolutionSettings.OrderToolbar(29590), SolutionSettings.OrderToolbar(29593), SolutionSettings.OrderToolbar(29596), SolutionSettings.OrderToolbar(29599), SolutionSettings.OrderToolbar(29622), SolutionSettings.OrderToolbar(29641), SolutionSettings.OrderToolbar(29666), SolutionSettings.OrderToolbar(29689),
			SolutionSettings.OrderToolbar(30413), SolutionSettings.OrderToolbar(29729), SolutionSettings.OrderToolbar(29732), SolutionSettings.OrderToolbar(29735), SolutionSettings.OrderToolbar(29738), SolutionSettings.OrderToolbar(29741), SolutionSettings.OrderToolbar(29744), SolutionSettings.OrderToolbar(29747),
			SolutionSettings.OrderToolbar(29750), SolutionSettings.OrderToolbar(29753), SolutionSettings.OrderToolbar(29756), SolutionSettings.OrderToolbar(29759), SolutionSettings.OrderToolbar(29762), SolutionSettings.OrderToolbar(29765), SolutionSettings.OrderToolbar(29768), SolutionSettings.OrderToolbar(29771),
			SolutionSettings.OrderToolbar(29774), SolutionSettings.OrderToolbar(29777), SolutionSettings.OrderToolbar(29780), SolutionSettings.OrderToolbar(29783), SolutionSettings.OrderToolbar(29786), SolutionSettings.OrderToolbar(29789), SolutionSettings.OrderToolbar(29792), SolutionSettings.OrderToolbar(29795),
			SolutionSettings.OrderToolbar(29798), SolutionSettings.OrderToolbar(29801), SolutionSettings.OrderToolbar(29804), SolutionSettings.OrderToolbar(29807), SolutionSettings.OrderToolbar(29826), SolutionSettings.OrderToolbar(29833), SolutionSettings.OrderToolbar(29854), null,
			SolutionSettings.OrderToolbar(31156), SolutionSettings.OrderToolbar(31188), SolutionSettings.OrderToolbar(31212), SolutionSettings.OrderToolbar(31229), SolutionSettings.OrderToolbar(31365), SolutionSettings.OrderToolbar(31414), SolutionSettings.OrderToolbar(31508), SolutionSettings.OrderToolbar(31585),
			SolutionSettings.OrderToolbar(31640), SolutionSettings.OrderToolbar(31598), SolutionSettings.OrderToolbar(31621), SolutionSettings.OrderToolbar(31664), SolutionSettings.OrderToolbar(31653), SolutionSettings.OrderToolbar(31677), SolutionSettings.OrderToolbar(31694), SolutionSettings.OrderToolbar(31749),
			SolutionSettings.OrderToolbar(31707), SolutionSettings.OrderToolbar(31730), SolutionSettings.OrderToolbar(31762), SolutionSettings.OrderToolbar(31817), SolutionSettings.OrderToolbar(31775), SolutionSettings.OrderToolbar(31798), SolutionSettings.OrderToolbar(31830), SolutionSettings.OrderToolbar(31843),
			SolutionSettings.OrderToolbar(31898), SolutionSettings.OrderToolbar(31856), SolutionSettings.OrderToolbar(31879), SolutionSettings.OrderToolbar(31911), SolutionSettings.OrderToolbar(31937), SolutionSettings.OrderToolbar(31992), SolutionSettings.OrderToolbar(31950), SolutionSettings.OrderToolbar(31973),
			SolutionSettings.OrderToolbar(30145), SolutionSettings.OrderToolbar(30944), SolutionSettings.OrderToolbar(29896), SolutionSettings.OrderToolbar(29905), SolutionSettings.OrderToolbar(29959), SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(30206), SolutionSettings.OrderToolbar(30750),
			SolutionSettings.OrderToolbar(31018), SolutionSettings.OrderToolbar(31101), SolutionSettings.OrderToolbar(30820), SolutionSettings.OrderToolbar(30424), SolutionSettings.OrderToolbar(30510), null, SolutionSettings.OrderToolbar(30613), SolutionSettings.OrderToolbar(30654),
			null, SolutionSettings.OrderToolbar(30861), null, null, SolutionSettings.OrderToolbar(29939), SolutionSettings.OrderToolbar(30815), null, null,
			null, null, null, SolutionSettings.OrderToolbar(30618), SolutionSettings.OrderToolbar(30672), null, SolutionSettings.OrderToolbar(30697), SolutionSettings.OrderToolbar(30732),
			SolutionSettings.OrderToolbar(30388), SolutionSettings.OrderToolbar(29875), SolutionSettings.OrderToolbar(30794), null, SolutionSettings.OrderToolbar(29946), null, null, SolutionSettings.OrderToolbar(30039),
			SolutionSettings.OrderToolbar(30319), SolutionSettings.OrderToolbar(30348), SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(31175), SolutionSettings.OrderToolbar(31199), SolutionSettings.OrderToolbar(31446), SolutionSettings.OrderToolbar(30667), SolutionSettings.OrderToolbar(30745),
			SolutionSettings.OrderToolbar(30132), SolutionSettings.OrderToolbar(30600), SolutionSettings.OrderToolbar(30014), SolutionSettings.OrderToolbar(30292), SolutionSettings.OrderToolbar(29710), SolutionSettings.OrderToolbar(29209), SolutionSettings.OrderToolbar(30912), null,
			SolutionSettings.OrderToolbar(32018), SolutionSettings.OrderToolbar(31553), SolutionSettings.OrderToolbar(29922), SolutionSettings.OrderToolbar(29974), SolutionSettings.OrderToolbar(30066), SolutionSettings.OrderToolbar(30093), SolutionSettings.OrderToolbar(30122), SolutionSettings.OrderToolbar(30127),
			SolutionSettings.OrderToolbar(30158), SolutionSettings.OrderToolbar(30177), SolutionSettings.OrderToolbar(30238), SolutionSettings.OrderToolbar(30267), SolutionSettings.OrderToolbar(30365), SolutionSettings.OrderToolbar(31133), SolutionSettings.OrderToolbar(31242), SolutionSettings.OrderToolbar(31120),
			SolutionSettings.OrderToolbar(31265), SolutionSettings.OrderToolbar(31284), SolutionSettings.OrderToolbar(31297), SolutionSettings.OrderToolbar(31310), SolutionSettings.OrderToolbar(31333), SolutionSettings.OrderToolbar(31352), SolutionSettings.OrderToolbar(31378), SolutionSettings.OrderToolbar(31391),
			null, SolutionSettings.OrderToolbar(31433), SolutionSettings.OrderToolbar(31472), SolutionSettings.OrderToolbar(31485), SolutionSettings.OrderToolbar(31527), SolutionSettings.OrderToolbar(30702), SolutionSettings.OrderToolbar(30435), SolutionSettings.OrderToolbar(30456),
			SolutionSettings.OrderToolbar(30467), SolutionSettings.OrderToolbar(30480), SolutionSettings.OrderToolbar(30491), SolutionSettings.OrderToolbar(30527), SolutionSettings.OrderToolbar(30536), SolutionSettings.OrderToolbar(30551), SolutionSettings.OrderToolbar(30576), SolutionSettings.OrderToolbar(30589)
		};

		/// <summary>
		/// Table chosen by key 35658, and the one with the most gaps. Besides the null slots 0 to
		/// 31, it has nulls inside the lower half at 60, 62, 64 to 67, 69, 70, 80 to 85, 92 and
		/// 127. Runs of nulls continue higher, such as 195 to 206 (except 201) and 252 to 255. Only
		/// a few slots in 32 to 126 share arguments with the previousName table, for example 44 to
		/// 46 (29296, 29307, 29320) and 58 to 59 (29434, 29445).
		/// </summary>
		internal static string[] dataHeader = new string[]
		{
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null,
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(32050), SolutionSettings.OrderToolbar(32073), SolutionSettings.OrderToolbar(33592), SolutionSettings.OrderToolbar(32108), SolutionSettings.OrderToolbar(32137), SolutionSettings.OrderToolbar(32166), SolutionSettings.OrderToolbar(32195),
			SolutionSettings.OrderToolbar(32216), SolutionSettings.OrderToolbar(32251), SolutionSettings.OrderToolbar(32288), SolutionSettings.OrderToolbar(32317), SolutionSettings.OrderToolbar(29296), SolutionSettings.OrderToolbar(29307), SolutionSettings.OrderToolbar(29320), SolutionSettings.OrderToolbar(29922),
			SolutionSettings.OrderToolbar(32346), SolutionSettings.OrderToolbar(32371), SolutionSettings.OrderToolbar(32394), SolutionSettings.OrderToolbar(32417), SolutionSettings.OrderToolbar(32444), SolutionSettings.OrderToolbar(32469), SolutionSettings.OrderToolbar(32494), SolutionSettings.OrderToolbar(32517),
			SolutionSettings.OrderToolbar(32544), SolutionSettings.OrderToolbar(32571), SolutionSettings.OrderToolbar(29434), SolutionSettings.OrderToolbar(29445), null, SolutionSettings.OrderToolbar(32623), null, SolutionSettings.OrderToolbar(32691),
			null, null, null, null, SolutionSettings.OrderToolbar(35034), null, null, SolutionSettings.OrderToolbar(30891),
			SolutionSettings.OrderToolbar(30846), SolutionSettings.OrderToolbar(30968), SolutionSettings.OrderToolbar(33959), SolutionSettings.OrderToolbar(33978), SolutionSettings.OrderToolbar(34003), SolutionSettings.OrderToolbar(34026), SolutionSettings.OrderToolbar(34051), SolutionSettings.OrderToolbar(34068),
			null, null, null, null, null, null, SolutionSettings.OrderToolbar(32971), SolutionSettings.OrderToolbar(30122),
			SolutionSettings.OrderToolbar(30127), SolutionSettings.OrderToolbar(32976), SolutionSettings.OrderToolbar(32983), SolutionSettings.OrderToolbar(32990), null, SolutionSettings.OrderToolbar(33025), SolutionSettings.OrderToolbar(33062), SolutionSettings.OrderToolbar(33828),
			SolutionSettings.OrderToolbar(33122), SolutionSettings.OrderToolbar(33143), SolutionSettings.OrderToolbar(33156), SolutionSettings.OrderToolbar(33169), SolutionSettings.OrderToolbar(33182), SolutionSettings.OrderToolbar(33195), SolutionSettings.OrderToolbar(33208), SolutionSettings.OrderToolbar(33221),
			SolutionSettings.OrderToolbar(33234), SolutionSettings.OrderToolbar(33247), SolutionSettings.OrderToolbar(33260), SolutionSettings.OrderToolbar(33273), SolutionSettings.OrderToolbar(33286), SolutionSettings.OrderToolbar(33299), SolutionSettings.OrderToolbar(33312), SolutionSettings.OrderToolbar(33325),
			SolutionSettings.OrderToolbar(33338), SolutionSettings.OrderToolbar(33351), SolutionSettings.OrderToolbar(33364), SolutionSettings.OrderToolbar(33377), SolutionSettings.OrderToolbar(33390), SolutionSettings.OrderToolbar(33403), SolutionSettings.OrderToolbar(33416), SolutionSettings.OrderToolbar(33429),
			SolutionSettings.OrderToolbar(33442), SolutionSettings.OrderToolbar(33455), SolutionSettings.OrderToolbar(33468), SolutionSettings.OrderToolbar(33481), SolutionSettings.OrderToolbar(33508), SolutionSettings.OrderToolbar(33527), SolutionSettings.OrderToolbar(33540), null,
			null, SolutionSettings.OrderToolbar(32718), SolutionSettings.OrderToolbar(32756), null, null, null, null, SolutionSettings.OrderToolbar(34647),
			SolutionSettings.OrderToolbar(34624), SolutionSettings.OrderToolbar(34670), SolutionSettings.OrderToolbar(34726), SolutionSettings.OrderToolbar(34703), SolutionSettings.OrderToolbar(34755), SolutionSettings.OrderToolbar(34791), SolutionSettings.OrderToolbar(34841), SolutionSettings.OrderToolbar(34818),
			SolutionSettings.OrderToolbar(34864), SolutionSettings.OrderToolbar(34897), SolutionSettings.OrderToolbar(34949), SolutionSettings.OrderToolbar(34926), SolutionSettings.OrderToolbar(34972), SolutionSettings.OrderToolbar(35005), SolutionSettings.OrderToolbar(35051), SolutionSettings.OrderToolbar(35097),
			SolutionSettings.OrderToolbar(35074), SolutionSettings.OrderToolbar(35120), SolutionSettings.OrderToolbar(35176), SolutionSettings.OrderToolbar(35153), SolutionSettings.OrderToolbar(35266), SolutionSettings.OrderToolbar(35243), SolutionSettings.OrderToolbar(35289), SolutionSettings.OrderToolbar(35322),
			null, SolutionSettings.OrderToolbar(34212), SolutionSettings.OrderToolbar(34362), SolutionSettings.OrderToolbar(34335), SolutionSettings.OrderToolbar(34412), SolutionSettings.OrderToolbar(34462), SolutionSettings.OrderToolbar(34435), SolutionSettings.OrderToolbar(33640),
			null, SolutionSettings.OrderToolbar(34514), SolutionSettings.OrderToolbar(34312), null, SolutionSettings.OrderToolbar(33686), null, SolutionSettings.OrderToolbar(33734), SolutionSettings.OrderToolbar(32895),
			SolutionSettings.OrderToolbar(34387), null, SolutionSettings.OrderToolbar(34597), SolutionSettings.OrderToolbar(34568), SolutionSettings.OrderToolbar(35351), null, SolutionSettings.OrderToolbar(34539), null,
			null, SolutionSettings.OrderToolbar(35374), null, SolutionSettings.OrderToolbar(34489), SolutionSettings.OrderToolbar(34264), SolutionSettings.OrderToolbar(33663), SolutionSettings.OrderToolbar(34776), SolutionSettings.OrderToolbar(35220),
			SolutionSettings.OrderToolbar(33924), SolutionSettings.OrderToolbar(34289), SolutionSettings.OrderToolbar(33617), null, null, null, null, null,
			null, SolutionSettings.OrderToolbar(33899), null, null, null, null, null, SolutionSettings.OrderToolbar(35205),
			SolutionSettings.OrderToolbar(33807), SolutionSettings.OrderToolbar(33093), null, null, null, null, SolutionSettings.OrderToolbar(33561), null,
			SolutionSettings.OrderToolbar(35395), null, SolutionSettings.OrderToolbar(30771), SolutionSettings.OrderToolbar(30995), SolutionSettings.OrderToolbar(31074), SolutionSettings.OrderToolbar(34112), SolutionSettings.OrderToolbar(34137), SolutionSettings.OrderToolbar(34162),
			SolutionSettings.OrderToolbar(34185), SolutionSettings.OrderToolbar(34239), SolutionSettings.OrderToolbar(34087), null, SolutionSettings.OrderToolbar(32800), SolutionSettings.OrderToolbar(32914), SolutionSettings.OrderToolbar(32952), null,
			null, SolutionSettings.OrderToolbar(32819), SolutionSettings.OrderToolbar(32933), SolutionSettings.OrderToolbar(32781), null, null, null, null,
			null, SolutionSettings.OrderToolbar(32838), SolutionSettings.OrderToolbar(33857), SolutionSettings.OrderToolbar(33713), SolutionSettings.OrderToolbar(33784), SolutionSettings.OrderToolbar(32737), SolutionSettings.OrderToolbar(32876), SolutionSettings.OrderToolbar(32857),
			SolutionSettings.OrderToolbar(32596), SolutionSettings.OrderToolbar(32662), SolutionSettings.OrderToolbar(33755), SolutionSettings.OrderToolbar(33880), null, null, null, null
		};

		/// <summary>
		/// Table chosen by key 1040. Slots 1 to 8 and 10 to 31 are null, while slots 0 and 9 hold
		/// OrderToolbar(29100), and from slot 32 onward every slot is filled. The argument 29100
		/// occurs at slots 0, 9, 32 and 160. The argument 30225 occurs at seven slots: 127, 129,
		/// 141, 143, 144, 149 and 157. Many distinct positions therefore resolve to the same
		/// string. Slots 32 to 126 use the same arguments as variableCache.
		/// </summary>
		internal static string[] pathToken = new string[]
		{
			SolutionSettings.OrderToolbar(29100), null, null, null, null, null, null, null, null, SolutionSettings.OrderToolbar(29100),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null,
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(29111), SolutionSettings.OrderToolbar(29124), SolutionSettings.OrderToolbar(29141), SolutionSettings.OrderToolbar(29162), SolutionSettings.OrderToolbar(29175), SolutionSettings.OrderToolbar(29190), SolutionSettings.OrderToolbar(29991),
			SolutionSettings.OrderToolbar(29230), SolutionSettings.OrderToolbar(29249), SolutionSettings.OrderToolbar(29270), SolutionSettings.OrderToolbar(29287), SolutionSettings.OrderToolbar(29296), SolutionSettings.OrderToolbar(29307), SolutionSettings.OrderToolbar(29320), SolutionSettings.OrderToolbar(29333),
			SolutionSettings.OrderToolbar(29344), SolutionSettings.OrderToolbar(29353), SolutionSettings.OrderToolbar(29360), SolutionSettings.OrderToolbar(29367), SolutionSettings.OrderToolbar(29378), SolutionSettings.OrderToolbar(29387), SolutionSettings.OrderToolbar(29396), SolutionSettings.OrderToolbar(29403),
			SolutionSettings.OrderToolbar(29414), SolutionSettings.OrderToolbar(29425), SolutionSettings.OrderToolbar(29434), SolutionSettings.OrderToolbar(29445), SolutionSettings.OrderToolbar(29464), SolutionSettings.OrderToolbar(29473), SolutionSettings.OrderToolbar(29484), SolutionSettings.OrderToolbar(29499),
			SolutionSettings.OrderToolbar(29516), SolutionSettings.OrderToolbar(29521), SolutionSettings.OrderToolbar(29524), SolutionSettings.OrderToolbar(29527), SolutionSettings.OrderToolbar(29530), SolutionSettings.OrderToolbar(29533), SolutionSettings.OrderToolbar(29536), SolutionSettings.OrderToolbar(29539),
			SolutionSettings.OrderToolbar(29542), SolutionSettings.OrderToolbar(29545), SolutionSettings.OrderToolbar(29548), SolutionSettings.OrderToolbar(29551), SolutionSettings.OrderToolbar(29554), SolutionSettings.OrderToolbar(29557), SolutionSettings.OrderToolbar(29560), SolutionSettings.OrderToolbar(29563),
			SolutionSettings.OrderToolbar(29566), SolutionSettings.OrderToolbar(29569), SolutionSettings.OrderToolbar(29572), SolutionSettings.OrderToolbar(29575), SolutionSettings.OrderToolbar(29578), SolutionSettings.OrderToolbar(29581), SolutionSettings.OrderToolbar(29584), SolutionSettings.OrderToolbar(29587),
			SolutionSettings.OrderToolbar(29590), SolutionSettings.OrderToolbar(29593), SolutionSettings.OrderToolbar(29596), SolutionSettings.OrderToolbar(29599), SolutionSettings.OrderToolbar(29622), SolutionSettings.OrderToolbar(29641), SolutionSettings.OrderToolbar(29666), SolutionSettings.OrderToolbar(29689),
			SolutionSettings.OrderToolbar(30413), SolutionSettings.OrderToolbar(29729), SolutionSettings.OrderToolbar(29732), SolutionSettings.OrderToolbar(29735), SolutionSettings.OrderToolbar(29738), SolutionSettings.OrderToolbar(29741), SolutionSettings.OrderToolbar(29744), SolutionSettings.OrderToolbar(29747),
			SolutionSettings.OrderToolbar(29750), SolutionSettings.OrderToolbar(29753), SolutionSettings.OrderToolbar(29756), SolutionSettings.OrderToolbar(29759), SolutionSettings.OrderToolbar(29762), SolutionSettings.OrderToolbar(29765), SolutionSettings.OrderToolbar(29768), SolutionSettings.OrderToolbar(29771),
			SolutionSettings.OrderToolbar(29774), SolutionSettings.OrderToolbar(29777), SolutionSettings.OrderToolbar(29780), SolutionSettings.OrderToolbar(29783), SolutionSettings.OrderToolbar(29786), SolutionSettings.OrderToolbar(29789), SolutionSettings.OrderToolbar(29792), SolutionSettings.OrderToolbar(29795),
			SolutionSettings.OrderToolbar(29798), SolutionSettings.OrderToolbar(29801), SolutionSettings.OrderToolbar(29804), SolutionSettings.OrderToolbar(29807), SolutionSettings.OrderToolbar(29826), SolutionSettings.OrderToolbar(29833), SolutionSettings.OrderToolbar(29854), SolutionSettings.OrderToolbar(30225),
			SolutionSettings.OrderToolbar(36199), SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(30238), SolutionSettings.OrderToolbar(29946), SolutionSettings.OrderToolbar(30267), SolutionSettings.OrderToolbar(30348), SolutionSettings.OrderToolbar(30145), SolutionSettings.OrderToolbar(30158),
			SolutionSettings.OrderToolbar(30435), SolutionSettings.OrderToolbar(30365), SolutionSettings.OrderToolbar(31459), SolutionSettings.OrderToolbar(30066), SolutionSettings.OrderToolbar(30667), SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(31572), SolutionSettings.OrderToolbar(30225),
			SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(29710), SolutionSettings.OrderToolbar(29209), SolutionSettings.OrderToolbar(30014), SolutionSettings.OrderToolbar(30292), SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(30132), SolutionSettings.OrderToolbar(30600),
			SolutionSettings.OrderToolbar(30456), SolutionSettings.OrderToolbar(30820), SolutionSettings.OrderToolbar(31924), SolutionSettings.OrderToolbar(30093), SolutionSettings.OrderToolbar(30745), SolutionSettings.OrderToolbar(30225), SolutionSettings.OrderToolbar(32037), SolutionSettings.OrderToolbar(31553),
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(29875), SolutionSettings.OrderToolbar(29896), SolutionSettings.OrderToolbar(29905), SolutionSettings.OrderToolbar(29974), SolutionSettings.OrderToolbar(29939), SolutionSettings.OrderToolbar(30925), SolutionSettings.OrderToolbar(29959),
			SolutionSettings.OrderToolbar(30510), SolutionSettings.OrderToolbar(31101), SolutionSettings.OrderToolbar(30618), SolutionSettings.OrderToolbar(30039), SolutionSettings.OrderToolbar(30794), SolutionSettings.OrderToolbar(29307), SolutionSettings.OrderToolbar(31018), SolutionSettings.OrderToolbar(30467),
			SolutionSettings.OrderToolbar(30944), SolutionSettings.OrderToolbar(30861), SolutionSettings.OrderToolbar(30995), SolutionSettings.OrderToolbar(31074), SolutionSettings.OrderToolbar(30424), SolutionSettings.OrderToolbar(30815), SolutionSettings.OrderToolbar(30206), SolutionSettings.OrderToolbar(30177),
			SolutionSettings.OrderToolbar(30536), SolutionSettings.OrderToolbar(30771), SolutionSettings.OrderToolbar(30672), SolutionSettings.OrderToolbar(30319), SolutionSettings.OrderToolbar(30891), SolutionSettings.OrderToolbar(30846), SolutionSettings.OrderToolbar(30968), SolutionSettings.OrderToolbar(30388),
			SolutionSettings.OrderToolbar(31175), SolutionSettings.OrderToolbar(31120), SolutionSettings.OrderToolbar(31133), SolutionSettings.OrderToolbar(31199), SolutionSettings.OrderToolbar(31156), SolutionSettings.OrderToolbar(31188), SolutionSettings.OrderToolbar(30613), SolutionSettings.OrderToolbar(31212),
			SolutionSettings.OrderToolbar(31284), SolutionSettings.OrderToolbar(31229), SolutionSettings.OrderToolbar(31242), SolutionSettings.OrderToolbar(31265), SolutionSettings.OrderToolbar(31352), SolutionSettings.OrderToolbar(31297), SolutionSettings.OrderToolbar(31310), SolutionSettings.OrderToolbar(31333),
			SolutionSettings.OrderToolbar(30839), SolutionSettings.OrderToolbar(31365), SolutionSettings.OrderToolbar(31433), SolutionSettings.OrderToolbar(31378), SolutionSettings.OrderToolbar(31391), SolutionSettings.OrderToolbar(31446), SolutionSettings.OrderToolbar(31414), SolutionSettings.OrderToolbar(31057),
			SolutionSettings.OrderToolbar(30654), SolutionSettings.OrderToolbar(31527), SolutionSettings.OrderToolbar(31472), SolutionSettings.OrderToolbar(31485), SolutionSettings.OrderToolbar(31508), SolutionSettings.OrderToolbar(31540), SolutionSettings.OrderToolbar(30880), SolutionSettings.OrderToolbar(30750),
			SolutionSettings.OrderToolbar(31640), SolutionSettings.OrderToolbar(31585), SolutionSettings.OrderToolbar(31598), SolutionSettings.OrderToolbar(31664), SolutionSettings.OrderToolbar(31621), SolutionSettings.OrderToolbar(31653), SolutionSettings.OrderToolbar(30697), SolutionSettings.OrderToolbar(31677),
			SolutionSettings.OrderToolbar(31749), SolutionSettings.OrderToolbar(31694), SolutionSettings.OrderToolbar(31707), SolutionSettings.OrderToolbar(31730), SolutionSettings.OrderToolbar(31817), SolutionSettings.OrderToolbar(31762), SolutionSettings.OrderToolbar(31775), SolutionSettings.OrderToolbar(31798),
			SolutionSettings.OrderToolbar(31050), SolutionSettings.OrderToolbar(31830), SolutionSettings.OrderToolbar(31898), SolutionSettings.OrderToolbar(31843), SolutionSettings.OrderToolbar(31856), SolutionSettings.OrderToolbar(31911), SolutionSettings.OrderToolbar(31879), SolutionSettings.OrderToolbar(30912),
			SolutionSettings.OrderToolbar(30732), SolutionSettings.OrderToolbar(31992), SolutionSettings.OrderToolbar(31937), SolutionSettings.OrderToolbar(31950), SolutionSettings.OrderToolbar(31973), SolutionSettings.OrderToolbar(32005), SolutionSettings.OrderToolbar(30957), SolutionSettings.OrderToolbar(32018)
		};

		/// <summary>
		/// Table chosen by key 1073, filled in all 256 slots. OrderToolbar(29085) fills slots 0 to
		/// 31, 127, 128 to 159, 240 and 255. Within 32 to 63 it follows the previousName table
		/// except at slots 34, 36, 39, 42 and 45 (arguments 36208, 36227, 36250, 36267 and 31039).
		/// From slot 64 onward its arguments mostly differ from every other table here.
		/// </summary>
		internal static string[] reasonCount = new string[]
		{
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(29111), SolutionSettings.OrderToolbar(36208), SolutionSettings.OrderToolbar(29141), SolutionSettings.OrderToolbar(36227), SolutionSettings.OrderToolbar(29175), SolutionSettings.OrderToolbar(29190), SolutionSettings.OrderToolbar(36250),
			SolutionSettings.OrderToolbar(29230), SolutionSettings.OrderToolbar(29249), SolutionSettings.OrderToolbar(36267), SolutionSettings.OrderToolbar(29287), SolutionSettings.OrderToolbar(29296), SolutionSettings.OrderToolbar(31039), SolutionSettings.OrderToolbar(29320), SolutionSettings.OrderToolbar(29333),
			SolutionSettings.OrderToolbar(29344), SolutionSettings.OrderToolbar(29353), SolutionSettings.OrderToolbar(29360), SolutionSettings.OrderToolbar(29367), SolutionSettings.OrderToolbar(29378), SolutionSettings.OrderToolbar(29387), SolutionSettings.OrderToolbar(29396), SolutionSettings.OrderToolbar(29403),
			SolutionSettings.OrderToolbar(29414), SolutionSettings.OrderToolbar(29425), SolutionSettings.OrderToolbar(29434), SolutionSettings.OrderToolbar(29445), SolutionSettings.OrderToolbar(29464), SolutionSettings.OrderToolbar(29473), SolutionSettings.OrderToolbar(29484), SolutionSettings.OrderToolbar(29499),
			SolutionSettings.OrderToolbar(36292), SolutionSettings.OrderToolbar(36311), SolutionSettings.OrderToolbar(36322), SolutionSettings.OrderToolbar(36331), SolutionSettings.OrderToolbar(35972), SolutionSettings.OrderToolbar(36338), SolutionSettings.OrderToolbar(36353), SolutionSettings.OrderToolbar(36360),
			SolutionSettings.OrderToolbar(36371), SolutionSettings.OrderToolbar(36378), SolutionSettings.OrderToolbar(36387), SolutionSettings.OrderToolbar(36400), SolutionSettings.OrderToolbar(36411), SolutionSettings.OrderToolbar(36424), SolutionSettings.OrderToolbar(36429), SolutionSettings.OrderToolbar(36434),
			SolutionSettings.OrderToolbar(36449), SolutionSettings.OrderToolbar(36454), SolutionSettings.OrderToolbar(36465), SolutionSettings.OrderToolbar(36472), SolutionSettings.OrderToolbar(36483), SolutionSettings.OrderToolbar(36490), SolutionSettings.OrderToolbar(36505), SolutionSettings.OrderToolbar(35923),
			SolutionSettings.OrderToolbar(36518), SolutionSettings.OrderToolbar(36523), SolutionSettings.OrderToolbar(36530), SolutionSettings.OrderToolbar(29599), SolutionSettings.OrderToolbar(36539), SolutionSettings.OrderToolbar(29641), SolutionSettings.OrderToolbar(36558), SolutionSettings.OrderToolbar(29689),
			SolutionSettings.OrderToolbar(36585), SolutionSettings.OrderToolbar(36604), SolutionSettings.OrderToolbar(36615), SolutionSettings.OrderToolbar(36624), SolutionSettings.OrderToolbar(36631), SolutionSettings.OrderToolbar(36642), SolutionSettings.OrderToolbar(36657), SolutionSettings.OrderToolbar(36664),
			SolutionSettings.OrderToolbar(36675), SolutionSettings.OrderToolbar(36682), SolutionSettings.OrderToolbar(36691), SolutionSettings.OrderToolbar(36700), SolutionSettings.OrderToolbar(36711), SolutionSettings.OrderToolbar(30815), SolutionSettings.OrderToolbar(36724), SolutionSettings.OrderToolbar(36729),
			SolutionSettings.OrderToolbar(35901), SolutionSettings.OrderToolbar(36744), SolutionSettings.OrderToolbar(36755), SolutionSettings.OrderToolbar(36762), SolutionSettings.OrderToolbar(36773), SolutionSettings.OrderToolbar(36780), SolutionSettings.OrderToolbar(36795), SolutionSettings.OrderToolbar(36808),
			SolutionSettings.OrderToolbar(36819), SolutionSettings.OrderToolbar(36824), SolutionSettings.OrderToolbar(36831), SolutionSettings.OrderToolbar(29807), SolutionSettings.OrderToolbar(29826), SolutionSettings.OrderToolbar(29833), SolutionSettings.OrderToolbar(36840), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(36199), SolutionSettings.OrderToolbar(36855), SolutionSettings.OrderToolbar(36872), SolutionSettings.OrderToolbar(35800), SolutionSettings.OrderToolbar(29922), SolutionSettings.OrderToolbar(35783), SolutionSettings.OrderToolbar(29946), SolutionSettings.OrderToolbar(36885),
			SolutionSettings.OrderToolbar(36894), SolutionSettings.OrderToolbar(36909), SolutionSettings.OrderToolbar(36920), SolutionSettings.OrderToolbar(36931), SolutionSettings.OrderToolbar(36950), SolutionSettings.OrderToolbar(36969), SolutionSettings.OrderToolbar(36984), SolutionSettings.OrderToolbar(37005),
			SolutionSettings.OrderToolbar(30944), SolutionSettings.OrderToolbar(30861), SolutionSettings.OrderToolbar(37024), SolutionSettings.OrderToolbar(35819), SolutionSettings.OrderToolbar(31057), SolutionSettings.OrderToolbar(37037), SolutionSettings.OrderToolbar(35844), SolutionSettings.OrderToolbar(30225),
			SolutionSettings.OrderToolbar(30912), SolutionSettings.OrderToolbar(35766), SolutionSettings.OrderToolbar(37062), SolutionSettings.OrderToolbar(35949), SolutionSettings.OrderToolbar(30348), SolutionSettings.OrderToolbar(37085), SolutionSettings.OrderToolbar(37108), SolutionSettings.OrderToolbar(37133),
			SolutionSettings.OrderToolbar(37162), SolutionSettings.OrderToolbar(37173), SolutionSettings.OrderToolbar(37190), SolutionSettings.OrderToolbar(37207), SolutionSettings.OrderToolbar(37230), SolutionSettings.OrderToolbar(37259), SolutionSettings.OrderToolbar(37280), SolutionSettings.OrderToolbar(37297),
			SolutionSettings.OrderToolbar(37322), SolutionSettings.OrderToolbar(37333), SolutionSettings.OrderToolbar(37362), SolutionSettings.OrderToolbar(37391), SolutionSettings.OrderToolbar(37410), SolutionSettings.OrderToolbar(37435), SolutionSettings.OrderToolbar(37460), SolutionSettings.OrderToolbar(37475),
			SolutionSettings.OrderToolbar(37496), SolutionSettings.OrderToolbar(37507), SolutionSettings.OrderToolbar(37524), SolutionSettings.OrderToolbar(37551), SolutionSettings.OrderToolbar(37580), SolutionSettings.OrderToolbar(35886), SolutionSettings.OrderToolbar(35934), SolutionSettings.OrderToolbar(37609),
			SolutionSettings.OrderToolbar(30794), SolutionSettings.OrderToolbar(37624), SolutionSettings.OrderToolbar(37645), SolutionSettings.OrderToolbar(37664), SolutionSettings.OrderToolbar(37689), SolutionSettings.OrderToolbar(37714), SolutionSettings.OrderToolbar(37735), SolutionSettings.OrderToolbar(37762),
			SolutionSettings.OrderToolbar(36016), SolutionSettings.OrderToolbar(37787), SolutionSettings.OrderToolbar(37806), SolutionSettings.OrderToolbar(37831), SolutionSettings.OrderToolbar(37858), SolutionSettings.OrderToolbar(35867), SolutionSettings.OrderToolbar(37885), SolutionSettings.OrderToolbar(37908),
			SolutionSettings.OrderToolbar(37931), SolutionSettings.OrderToolbar(37954), SolutionSettings.OrderToolbar(37981), SolutionSettings.OrderToolbar(38008), SolutionSettings.OrderToolbar(38035), SolutionSettings.OrderToolbar(38058), SolutionSettings.OrderToolbar(38083), SolutionSettings.OrderToolbar(38106),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(38121), SolutionSettings.OrderToolbar(35906), SolutionSettings.OrderToolbar(38142), SolutionSettings.OrderToolbar(38163), SolutionSettings.OrderToolbar(38184), SolutionSettings.OrderToolbar(38205), SolutionSettings.OrderToolbar(38230),
			SolutionSettings.OrderToolbar(38255), SolutionSettings.OrderToolbar(38280), SolutionSettings.OrderToolbar(38309), SolutionSettings.OrderToolbar(38338), SolutionSettings.OrderToolbar(38367), SolutionSettings.OrderToolbar(38392), SolutionSettings.OrderToolbar(38419), SolutionSettings.OrderToolbar(29085)
		};

		/// <summary>
		/// Table chosen by key 35695, filled in all 256 slots. OrderToolbar(29085) fills slots 0 to
		/// 31, 127, 142 to 160, 240 and 255. Slot 32 carries 29100, as it does in every 256-slot
		/// table here. Apart from 29085 and 29100, none of its arguments appear in any other table
		/// in this class. Each of those arguments is 38444 or higher, above anything the other
		/// tables pass to OrderToolbar.
		/// </summary>
		internal static string[] parentAddress = new string[]
		{
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29100), SolutionSettings.OrderToolbar(38444), SolutionSettings.OrderToolbar(38449), SolutionSettings.OrderToolbar(38454), SolutionSettings.OrderToolbar(38463), SolutionSettings.OrderToolbar(38468), SolutionSettings.OrderToolbar(38473), SolutionSettings.OrderToolbar(38478),
			SolutionSettings.OrderToolbar(38487), SolutionSettings.OrderToolbar(38496), SolutionSettings.OrderToolbar(38505), SolutionSettings.OrderToolbar(38512), SolutionSettings.OrderToolbar(38519), SolutionSettings.OrderToolbar(38526), SolutionSettings.OrderToolbar(38533), SolutionSettings.OrderToolbar(38540),
			SolutionSettings.OrderToolbar(38547), SolutionSettings.OrderToolbar(38556), SolutionSettings.OrderToolbar(38563), SolutionSettings.OrderToolbar(38570), SolutionSettings.OrderToolbar(38577), SolutionSettings.OrderToolbar(38584), SolutionSettings.OrderToolbar(38591), SolutionSettings.OrderToolbar(38598),
			SolutionSettings.OrderToolbar(38605), SolutionSettings.OrderToolbar(38612), SolutionSettings.OrderToolbar(38619), SolutionSettings.OrderToolbar(38626), SolutionSettings.OrderToolbar(38633), SolutionSettings.OrderToolbar(38640), SolutionSettings.OrderToolbar(38645), SolutionSettings.OrderToolbar(38650),
			SolutionSettings.OrderToolbar(38655), SolutionSettings.OrderToolbar(38660), SolutionSettings.OrderToolbar(38667), SolutionSettings.OrderToolbar(38674), SolutionSettings.OrderToolbar(38681), SolutionSettings.OrderToolbar(38688), SolutionSettings.OrderToolbar(38695), SolutionSettings.OrderToolbar(38702),
			SolutionSettings.OrderToolbar(38709), SolutionSettings.OrderToolbar(38716), SolutionSettings.OrderToolbar(38723), SolutionSettings.OrderToolbar(38730), SolutionSettings.OrderToolbar(38737), SolutionSettings.OrderToolbar(38744), SolutionSettings.OrderToolbar(38751), SolutionSettings.OrderToolbar(38758),
			SolutionSettings.OrderToolbar(38765), SolutionSettings.OrderToolbar(38772), SolutionSettings.OrderToolbar(38779), SolutionSettings.OrderToolbar(38786), SolutionSettings.OrderToolbar(38793), SolutionSettings.OrderToolbar(38800), SolutionSettings.OrderToolbar(38807), SolutionSettings.OrderToolbar(38814),
			SolutionSettings.OrderToolbar(38821), SolutionSettings.OrderToolbar(38828), SolutionSettings.OrderToolbar(38835), SolutionSettings.OrderToolbar(38842), SolutionSettings.OrderToolbar(38849), SolutionSettings.OrderToolbar(38856), SolutionSettings.OrderToolbar(38863), SolutionSettings.OrderToolbar(38870),
			SolutionSettings.OrderToolbar(38877), SolutionSettings.OrderToolbar(38884), SolutionSettings.OrderToolbar(38891), SolutionSettings.OrderToolbar(38898), SolutionSettings.OrderToolbar(38905), SolutionSettings.OrderToolbar(38912), SolutionSettings.OrderToolbar(38919), SolutionSettings.OrderToolbar(38926),
			SolutionSettings.OrderToolbar(38933), SolutionSettings.OrderToolbar(38940), SolutionSettings.OrderToolbar(38947), SolutionSettings.OrderToolbar(38954), SolutionSettings.OrderToolbar(38961), SolutionSettings.OrderToolbar(38968), SolutionSettings.OrderToolbar(38975), SolutionSettings.OrderToolbar(38982),
			SolutionSettings.OrderToolbar(38989), SolutionSettings.OrderToolbar(38998), SolutionSettings.OrderToolbar(39005), SolutionSettings.OrderToolbar(39014), SolutionSettings.OrderToolbar(39021), SolutionSettings.OrderToolbar(39028), SolutionSettings.OrderToolbar(39035), SolutionSettings.OrderToolbar(39042),
			SolutionSettings.OrderToolbar(39049), SolutionSettings.OrderToolbar(39056), SolutionSettings.OrderToolbar(39063), SolutionSettings.OrderToolbar(39070), SolutionSettings.OrderToolbar(39077), SolutionSettings.OrderToolbar(39084), SolutionSettings.OrderToolbar(39091), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(39100), SolutionSettings.OrderToolbar(39107), SolutionSettings.OrderToolbar(39114), SolutionSettings.OrderToolbar(39121), SolutionSettings.OrderToolbar(39128), SolutionSettings.OrderToolbar(39135), SolutionSettings.OrderToolbar(39142), SolutionSettings.OrderToolbar(39151),
			SolutionSettings.OrderToolbar(39158), SolutionSettings.OrderToolbar(39167), SolutionSettings.OrderToolbar(39174), SolutionSettings.OrderToolbar(39181), SolutionSettings.OrderToolbar(39188), SolutionSettings.OrderToolbar(39195), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(29085),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(39202), SolutionSettings.OrderToolbar(39211), SolutionSettings.OrderToolbar(39220), SolutionSettings.OrderToolbar(39229), SolutionSettings.OrderToolbar(39238), SolutionSettings.OrderToolbar(39247), SolutionSettings.OrderToolbar(39256),
			SolutionSettings.OrderToolbar(39265), SolutionSettings.OrderToolbar(39274), SolutionSettings.OrderToolbar(39283), SolutionSettings.OrderToolbar(39292), SolutionSettings.OrderToolbar(39301), SolutionSettings.OrderToolbar(39310), SolutionSettings.OrderToolbar(39319), SolutionSettings.OrderToolbar(39328),
			SolutionSettings.OrderToolbar(39337), SolutionSettings.OrderToolbar(39346), SolutionSettings.OrderToolbar(39355), SolutionSettings.OrderToolbar(39364), SolutionSettings.OrderToolbar(39373), SolutionSettings.OrderToolbar(39382), SolutionSettings.OrderToolbar(39391), SolutionSettings.OrderToolbar(39400),
			SolutionSettings.OrderToolbar(39409), SolutionSettings.OrderToolbar(39418), SolutionSettings.OrderToolbar(39427), SolutionSettings.OrderToolbar(39436), SolutionSettings.OrderToolbar(39445), SolutionSettings.OrderToolbar(39454), SolutionSettings.OrderToolbar(39463), SolutionSettings.OrderToolbar(39472),
			SolutionSettings.OrderToolbar(39481), SolutionSettings.OrderToolbar(39490), SolutionSettings.OrderToolbar(39499), SolutionSettings.OrderToolbar(39508), SolutionSettings.OrderToolbar(39517), SolutionSettings.OrderToolbar(39526), SolutionSettings.OrderToolbar(39535), SolutionSettings.OrderToolbar(39544),
			SolutionSettings.OrderToolbar(39553), SolutionSettings.OrderToolbar(39562), SolutionSettings.OrderToolbar(39571), SolutionSettings.OrderToolbar(39580), SolutionSettings.OrderToolbar(39589), SolutionSettings.OrderToolbar(39598), SolutionSettings.OrderToolbar(39607), SolutionSettings.OrderToolbar(39616),
			SolutionSettings.OrderToolbar(39625), SolutionSettings.OrderToolbar(39634), SolutionSettings.OrderToolbar(39643), SolutionSettings.OrderToolbar(39652), SolutionSettings.OrderToolbar(39661), SolutionSettings.OrderToolbar(39670), SolutionSettings.OrderToolbar(39679), SolutionSettings.OrderToolbar(39688),
			SolutionSettings.OrderToolbar(39697), SolutionSettings.OrderToolbar(39706), SolutionSettings.OrderToolbar(39715), SolutionSettings.OrderToolbar(39724), SolutionSettings.OrderToolbar(39733), SolutionSettings.OrderToolbar(39742), SolutionSettings.OrderToolbar(39751), SolutionSettings.OrderToolbar(39760),
			SolutionSettings.OrderToolbar(39769), SolutionSettings.OrderToolbar(39778), SolutionSettings.OrderToolbar(39787), SolutionSettings.OrderToolbar(39796), SolutionSettings.OrderToolbar(39805), SolutionSettings.OrderToolbar(39814), SolutionSettings.OrderToolbar(39823), SolutionSettings.OrderToolbar(39832),
			SolutionSettings.OrderToolbar(39841), SolutionSettings.OrderToolbar(39850), SolutionSettings.OrderToolbar(39859), SolutionSettings.OrderToolbar(39868), SolutionSettings.OrderToolbar(39877), SolutionSettings.OrderToolbar(39886), SolutionSettings.OrderToolbar(39895), SolutionSettings.OrderToolbar(39904),
			SolutionSettings.OrderToolbar(29085), SolutionSettings.OrderToolbar(39913), SolutionSettings.OrderToolbar(39922), SolutionSettings.OrderToolbar(39931), SolutionSettings.OrderToolbar(39940), SolutionSettings.OrderToolbar(39949), SolutionSettings.OrderToolbar(39958), SolutionSettings.OrderToolbar(39967),
			SolutionSettings.OrderToolbar(39976), SolutionSettings.OrderToolbar(39985), SolutionSettings.OrderToolbar(39994), SolutionSettings.OrderToolbar(40003), SolutionSettings.OrderToolbar(40012), SolutionSettings.OrderToolbar(40021), SolutionSettings.OrderToolbar(40030), SolutionSettings.OrderToolbar(29085)
		};
	}
}
