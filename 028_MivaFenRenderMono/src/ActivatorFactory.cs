/*
 * Builds seven string tables from OutlineManager.ReduceCondition calls when the class is first
 * initialized, and hands out a fresh copy of one of them through SplitOutline. SplitOutline checks
 * its argument against six names, in a fixed order, and copies the matching 256-slot table into a
 * new array. If the argument is unknown or null, the caller gets 256 nulls instead of an
 * exception. Many tables use the same ReduceCondition argument at the same index, so a change to
 * one table's layout can make it drift from its neighbours. Nothing here writes to the tables
 * after their initializers run.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds only static members, so every use goes through the fields or SplitOutline, and an
    /// instance adds nothing. The field initializers run once, in the order they appear, during
    /// type initialization. The first access to the type therefore pays for every ReduceCondition
    /// call in all seven tables at once. If any of those calls throws, the runtime raises a
    /// TypeInitializationException, and later uses of the type keep failing the same way. The
    /// fields are internal, static and not readonly, so other code in the assembly can replace them
    /// or change their slots, and SplitOutline copies whatever they hold at the time.
    /// </summary>
    internal class ActivatorFactory
    {
        #region Characters
        /// <summary>
        /// Has exactly 256 slots, matching the 0–255 range that SplitOutline copies. Slots 0–31 are
        /// null, and slots 32–126 hold a continuous run of 95 call results. Nulls then return at
        /// 127 and recur in the upper range; the last four slots, 252–255, are null. A null slot is
        /// the only marker this table has for an index with no entry, so callers must test for null
        /// before using a slot. SplitOutline's parameter has the same name as this field, which is
        /// why the method has to write ActivatorFactory.fontMap to reach it.
        /// </summary>
        internal static string[] fontMap = {
            
	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(29111) ,

	OutlineManager.ReduceCondition(29124) ,

	OutlineManager.ReduceCondition(29141) ,

	OutlineManager.ReduceCondition(29162) ,

	OutlineManager.ReduceCondition(29175) ,

	OutlineManager.ReduceCondition(29190) ,

	OutlineManager.ReduceCondition(29209) ,

	OutlineManager.ReduceCondition(29230) ,

	OutlineManager.ReduceCondition(29249) ,

	OutlineManager.ReduceCondition(29270) ,

	OutlineManager.ReduceCondition(29287) ,

	OutlineManager.ReduceCondition(29296) ,

	OutlineManager.ReduceCondition(29307) ,

	OutlineManager.ReduceCondition(29320) ,

	OutlineManager.ReduceCondition(29333) ,

	OutlineManager.ReduceCondition(29344) ,

	OutlineManager.ReduceCondition(29353) ,

	OutlineManager.ReduceCondition(29360) ,

	OutlineManager.ReduceCondition(29367) ,

	OutlineManager.ReduceCondition(29378) ,

	OutlineManager.ReduceCondition(29387) ,

	OutlineManager.ReduceCondition(29396) ,

	OutlineManager.ReduceCondition(29403) ,

	OutlineManager.ReduceCondition(29414) ,

	OutlineManager.ReduceCondition(29425) ,

	OutlineManager.ReduceCondition(29434) ,

	OutlineManager.ReduceCondition(29445) ,

	OutlineManager.ReduceCondition(29464) ,

	OutlineManager.ReduceCondition(29473) ,

	OutlineManager.ReduceCondition(29484) ,

	OutlineManager.ReduceCondition(29499) ,

	OutlineManager.ReduceCondition(29516) ,

	OutlineManager.ReduceCondition(29521) ,

	OutlineManager.ReduceCondition(29524) ,

	OutlineManager.ReduceCondition(29527) ,

	OutlineManager.ReduceCondition(29530) ,

	OutlineManager.ReduceCondition(29533) ,

	OutlineManager.ReduceCondition(29536) ,

	OutlineManager.ReduceCondition(29539) ,

	OutlineManager.ReduceCondition(29542) ,

	OutlineManager.ReduceCondition(29545) ,

	OutlineManager.ReduceCondition(29548) ,

	OutlineManager.ReduceCondition(29551) ,

	OutlineManager.ReduceCondition(29554) ,

	OutlineManager.ReduceCondition(29557) ,

	OutlineManager.ReduceCondition(29560) ,

	OutlineManager.ReduceCondition(29563) ,

	OutlineManager.ReduceCondition(29566) ,

	OutlineManager.ReduceCondition(29569) ,

	OutlineManager.ReduceCondition(29572) ,

	OutlineManager.ReduceCondition(29575) ,

	OutlineManager.ReduceCondition(29578) ,

	OutlineManager.ReduceCondition(29581) ,

	OutlineManager.ReduceCondition(29584) ,

	OutlineManager.ReduceCondition(29587) ,

	OutlineManager.ReduceCondition(29590) ,

	OutlineManager.ReduceCondition(29593) ,

	OutlineManager.ReduceCondition(29596) ,

	OutlineManager.ReduceCondition(29599) ,

	OutlineManager.ReduceCondition(29622) ,

	OutlineManager.ReduceCondition(29641) ,

	OutlineManager.ReduceCondition(29666) ,

	OutlineManager.ReduceCondition(29689) ,

	OutlineManager.ReduceCondition(29710) ,

	OutlineManager.ReduceCondition(29729) ,

	OutlineManager.ReduceCondition(29732) ,

	OutlineManager.ReduceCondition(29735) ,

	OutlineManager.ReduceCondition(29738) ,

	OutlineManager.ReduceCondition(29741) ,

	OutlineManager.ReduceCondition(29744) ,

	OutlineManager.ReduceCondition(29747) ,

	OutlineManager.ReduceCondition(29750) ,

	OutlineManager.ReduceCondition(29753) ,

	OutlineManager.ReduceCondition(29756) ,

	OutlineManager.ReduceCondition(29759) ,

	OutlineManager.ReduceCondition(29762) ,

	OutlineManager.ReduceCondition(29765) ,

	OutlineManager.ReduceCondition(29768) ,

	OutlineManager.ReduceCondition(29771) ,

	OutlineManager.ReduceCondition(29774) ,

	OutlineManager.ReduceCondition(29777) ,

	OutlineManager.ReduceCondition(29780) ,

	OutlineManager.ReduceCondition(29783) ,

	OutlineManager.ReduceCondition(29786) ,

	OutlineManager.ReduceCondition(29789) ,

	OutlineManager.ReduceCondition(29792) ,

	OutlineManager.ReduceCondition(29795) ,

	OutlineManager.ReduceCondition(29798) ,

	OutlineManager.ReduceCondition(29801) ,

	OutlineManager.ReduceCondition(29804) ,

	OutlineManager.ReduceCondition(29807) ,

	OutlineManager.ReduceCondition(29826) ,

	OutlineManager.ReduceCondition(29833) ,

	OutlineManager.ReduceCondition(29854) ,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(29875) ,

	OutlineManager.ReduceCondition(29896) ,

	OutlineManager.ReduceCondition(29905) ,

	OutlineManager.ReduceCondition(29922) ,

	OutlineManager.ReduceCondition(29939) ,

	OutlineManager.ReduceCondition(29946) ,

	OutlineManager.ReduceCondition(29959) ,

	OutlineManager.ReduceCondition(29974) ,

	OutlineManager.ReduceCondition(29991) ,

	OutlineManager.ReduceCondition(30014) ,

	OutlineManager.ReduceCondition(30039) ,

	OutlineManager.ReduceCondition(30066) ,

	OutlineManager.ReduceCondition(30093) ,

	OutlineManager.ReduceCondition(30122) ,

	OutlineManager.ReduceCondition(30127) ,

	null,

	OutlineManager.ReduceCondition(30132) ,

	OutlineManager.ReduceCondition(30145) ,

	OutlineManager.ReduceCondition(30158) ,

	OutlineManager.ReduceCondition(30177) ,

	null,

	OutlineManager.ReduceCondition(30206) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(30238) ,

	OutlineManager.ReduceCondition(30267) ,

	OutlineManager.ReduceCondition(30292) ,

	OutlineManager.ReduceCondition(30319) ,

	OutlineManager.ReduceCondition(30348) ,

	OutlineManager.ReduceCondition(30365) ,

	null,

	OutlineManager.ReduceCondition(30388) ,

	null,

	OutlineManager.ReduceCondition(30413) ,

	OutlineManager.ReduceCondition(30424) ,

	OutlineManager.ReduceCondition(30435) ,

	OutlineManager.ReduceCondition(30456) ,

	OutlineManager.ReduceCondition(30467) ,

	OutlineManager.ReduceCondition(30480) ,

	OutlineManager.ReduceCondition(30491) ,

	OutlineManager.ReduceCondition(30510) ,

	null,

	OutlineManager.ReduceCondition(30527) ,

	OutlineManager.ReduceCondition(30536) ,

	null,

	OutlineManager.ReduceCondition(30551) ,

	OutlineManager.ReduceCondition(30576) ,

	OutlineManager.ReduceCondition(30589) ,

	OutlineManager.ReduceCondition(30600) ,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(30613) ,

	null,

	OutlineManager.ReduceCondition(30618) ,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(30641) ,

	OutlineManager.ReduceCondition(30654) ,

	OutlineManager.ReduceCondition(30667) ,

	OutlineManager.ReduceCondition(30672) ,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(30697) ,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(30702) ,

	null,

	null,

	OutlineManager.ReduceCondition(30719) ,

	OutlineManager.ReduceCondition(30732) ,

	OutlineManager.ReduceCondition(30745) ,

	OutlineManager.ReduceCondition(30750) ,

	null,

	null,

	null,

	null
};


        /// <summary>
        /// Unlike the other tables, it has 258 slots and no nulls, and SplitOutline never selects
        /// it, so indexes 256 and 257 exist only here. From index 3 onward its arguments mostly
        /// follow the non-null order of pathPosition starting at index 32. The offset is 29 at
        /// first and becomes 30 once pathPosition's null at 127 is passed: pathPosition[32] and
        /// namesMap[3] both call ReduceCondition(29100), and pathPosition[128] and namesMap[98]
        /// both call ReduceCondition(31156). Where pathPosition has a null, this table often has an
        /// argument of its own, such as 35766 right after 30510.
        /// </summary>
        internal static string[] namesMap = {
            
	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(35722) ,

	OutlineManager.ReduceCondition(35733) ,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(29111) ,

	OutlineManager.ReduceCondition(29124) ,

	OutlineManager.ReduceCondition(29141) ,

	OutlineManager.ReduceCondition(29162) ,

	OutlineManager.ReduceCondition(29175) ,

	OutlineManager.ReduceCondition(29190) ,

	OutlineManager.ReduceCondition(29991) ,

	OutlineManager.ReduceCondition(29230) ,

	OutlineManager.ReduceCondition(29249) ,

	OutlineManager.ReduceCondition(29270) ,

	OutlineManager.ReduceCondition(29287) ,

	OutlineManager.ReduceCondition(29296) ,

	OutlineManager.ReduceCondition(29307) ,

	OutlineManager.ReduceCondition(29320) ,

	OutlineManager.ReduceCondition(29333) ,

	OutlineManager.ReduceCondition(29344) ,

	OutlineManager.ReduceCondition(29353) ,

	OutlineManager.ReduceCondition(29360) ,

	OutlineManager.ReduceCondition(29367) ,

	OutlineManager.ReduceCondition(29378) ,

	OutlineManager.ReduceCondition(29387) ,

	OutlineManager.ReduceCondition(29396) ,

	OutlineManager.ReduceCondition(29403) ,

	OutlineManager.ReduceCondition(29414) ,

	OutlineManager.ReduceCondition(29425) ,

	OutlineManager.ReduceCondition(29434) ,

	OutlineManager.ReduceCondition(29445) ,

	OutlineManager.ReduceCondition(29464) ,

	OutlineManager.ReduceCondition(29473) ,

	OutlineManager.ReduceCondition(29484) ,

	OutlineManager.ReduceCondition(29499) ,

	OutlineManager.ReduceCondition(29516) ,

	OutlineManager.ReduceCondition(29521) ,

	OutlineManager.ReduceCondition(29524) ,

	OutlineManager.ReduceCondition(29527) ,

	OutlineManager.ReduceCondition(29530) ,

	OutlineManager.ReduceCondition(29533) ,

	OutlineManager.ReduceCondition(29536) ,

	OutlineManager.ReduceCondition(29539) ,

	OutlineManager.ReduceCondition(29542) ,

	OutlineManager.ReduceCondition(29545) ,

	OutlineManager.ReduceCondition(29548) ,

	OutlineManager.ReduceCondition(29551) ,

	OutlineManager.ReduceCondition(29554) ,

	OutlineManager.ReduceCondition(29557) ,

	OutlineManager.ReduceCondition(29560) ,

	OutlineManager.ReduceCondition(29563) ,

	OutlineManager.ReduceCondition(29566) ,

	OutlineManager.ReduceCondition(29569) ,

	OutlineManager.ReduceCondition(29572) ,

	OutlineManager.ReduceCondition(29575) ,

	OutlineManager.ReduceCondition(29578) ,

	OutlineManager.ReduceCondition(29581) ,

	OutlineManager.ReduceCondition(29584) ,

	OutlineManager.ReduceCondition(29587) ,

	OutlineManager.ReduceCondition(29590) ,

	OutlineManager.ReduceCondition(29593) ,

	OutlineManager.ReduceCondition(29596) ,

	OutlineManager.ReduceCondition(29599) ,

	OutlineManager.ReduceCondition(29622) ,

	OutlineManager.ReduceCondition(29641) ,

	OutlineManager.ReduceCondition(29666) ,

	OutlineManager.ReduceCondition(29689) ,

	OutlineManager.ReduceCondition(30413) ,

	OutlineManager.ReduceCondition(29729) ,

	OutlineManager.ReduceCondition(29732) ,

	OutlineManager.ReduceCondition(29735) ,

	OutlineManager.ReduceCondition(29738) ,

	OutlineManager.ReduceCondition(29741) ,

	OutlineManager.ReduceCondition(29744) ,

	OutlineManager.ReduceCondition(29747) ,

	OutlineManager.ReduceCondition(29750) ,

	OutlineManager.ReduceCondition(29753) ,

	OutlineManager.ReduceCondition(29756) ,

	OutlineManager.ReduceCondition(29759) ,

	OutlineManager.ReduceCondition(29762) ,

	OutlineManager.ReduceCondition(29765) ,

	OutlineManager.ReduceCondition(29768) ,

	OutlineManager.ReduceCondition(29771) ,

	OutlineManager.ReduceCondition(29774) ,

	OutlineManager.ReduceCondition(29777) ,

	OutlineManager.ReduceCondition(29780) ,

	OutlineManager.ReduceCondition(29783) ,

	OutlineManager.ReduceCondition(29786) ,

	OutlineManager.ReduceCondition(29789) ,

	OutlineManager.ReduceCondition(29792) ,

	OutlineManager.ReduceCondition(29795) ,

	OutlineManager.ReduceCondition(29798) ,

	OutlineManager.ReduceCondition(29801) ,

	OutlineManager.ReduceCondition(29804) ,

	OutlineManager.ReduceCondition(29807) ,

	OutlineManager.ReduceCondition(29826) ,

	OutlineManager.ReduceCondition(29833) ,

	OutlineManager.ReduceCondition(29854) ,

	OutlineManager.ReduceCondition(31156) ,

	OutlineManager.ReduceCondition(31188) ,

	OutlineManager.ReduceCondition(31212) ,

	OutlineManager.ReduceCondition(31229) ,

	OutlineManager.ReduceCondition(31365) ,

	OutlineManager.ReduceCondition(31414) ,

	OutlineManager.ReduceCondition(31508) ,

	OutlineManager.ReduceCondition(31585) ,

	OutlineManager.ReduceCondition(31640) ,

	OutlineManager.ReduceCondition(31598) ,

	OutlineManager.ReduceCondition(31621) ,

	OutlineManager.ReduceCondition(31664) ,

	OutlineManager.ReduceCondition(31653) ,

	OutlineManager.ReduceCondition(31677) ,

	OutlineManager.ReduceCondition(31694) ,

	OutlineManager.ReduceCondition(31749) ,

	OutlineManager.ReduceCondition(31707) ,

	OutlineManager.ReduceCondition(31730) ,

	OutlineManager.ReduceCondition(31762) ,

	OutlineManager.ReduceCondition(31817) ,

	OutlineManager.ReduceCondition(31775) ,

	OutlineManager.ReduceCondition(31798) ,

	OutlineManager.ReduceCondition(31830) ,

	OutlineManager.ReduceCondition(31843) ,

	OutlineManager.ReduceCondition(31898) ,

	OutlineManager.ReduceCondition(31856) ,

	OutlineManager.ReduceCondition(31879) ,

	OutlineManager.ReduceCondition(31911) ,

	OutlineManager.ReduceCondition(31937) ,

	OutlineManager.ReduceCondition(31992) ,

	OutlineManager.ReduceCondition(31950) ,

	OutlineManager.ReduceCondition(31973) ,

	OutlineManager.ReduceCondition(30145) ,

	OutlineManager.ReduceCondition(30944) ,

	OutlineManager.ReduceCondition(29896) ,

	OutlineManager.ReduceCondition(29905) ,

	OutlineManager.ReduceCondition(29959) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(30206) ,

	OutlineManager.ReduceCondition(30750) ,

	OutlineManager.ReduceCondition(31018) ,

	OutlineManager.ReduceCondition(31101) ,

	OutlineManager.ReduceCondition(30820) ,

	OutlineManager.ReduceCondition(30424) ,

	OutlineManager.ReduceCondition(30510) ,

	OutlineManager.ReduceCondition(35766) ,

	OutlineManager.ReduceCondition(30613) ,

	OutlineManager.ReduceCondition(30654) ,

	OutlineManager.ReduceCondition(35783) ,

	OutlineManager.ReduceCondition(30861) ,

	OutlineManager.ReduceCondition(35800) ,

	OutlineManager.ReduceCondition(35819) ,

	OutlineManager.ReduceCondition(29939) ,

	OutlineManager.ReduceCondition(30815) ,

	OutlineManager.ReduceCondition(35844) ,

	OutlineManager.ReduceCondition(35867) ,

	OutlineManager.ReduceCondition(35886) ,

	OutlineManager.ReduceCondition(35901) ,

	OutlineManager.ReduceCondition(35906) ,

	OutlineManager.ReduceCondition(30618) ,

	OutlineManager.ReduceCondition(30672) ,

	OutlineManager.ReduceCondition(35923) ,

	OutlineManager.ReduceCondition(30697) ,

	OutlineManager.ReduceCondition(30732) ,

	OutlineManager.ReduceCondition(30388) ,

	OutlineManager.ReduceCondition(29875) ,

	OutlineManager.ReduceCondition(30794) ,

	OutlineManager.ReduceCondition(35934) ,

	OutlineManager.ReduceCondition(29946) ,

	OutlineManager.ReduceCondition(35949) ,

	OutlineManager.ReduceCondition(35972) ,

	OutlineManager.ReduceCondition(30039) ,

	OutlineManager.ReduceCondition(30319) ,

	OutlineManager.ReduceCondition(30348) ,

	OutlineManager.ReduceCondition(35983) ,

	OutlineManager.ReduceCondition(31175) ,

	OutlineManager.ReduceCondition(31199) ,

	OutlineManager.ReduceCondition(31446) ,

	OutlineManager.ReduceCondition(30667) ,

	OutlineManager.ReduceCondition(30745) ,

	OutlineManager.ReduceCondition(30132) ,

	OutlineManager.ReduceCondition(30600) ,

	OutlineManager.ReduceCondition(30014) ,

	OutlineManager.ReduceCondition(30292) ,

	OutlineManager.ReduceCondition(29710) ,

	OutlineManager.ReduceCondition(29209) ,

	OutlineManager.ReduceCondition(30912) ,

	OutlineManager.ReduceCondition(36016) ,

	OutlineManager.ReduceCondition(32018) ,

	OutlineManager.ReduceCondition(31553) ,

	OutlineManager.ReduceCondition(29922) ,

	OutlineManager.ReduceCondition(29974) ,

	OutlineManager.ReduceCondition(30066) ,

	OutlineManager.ReduceCondition(30093) ,

	OutlineManager.ReduceCondition(30122) ,

	OutlineManager.ReduceCondition(30127) ,

	OutlineManager.ReduceCondition(30158) ,

	OutlineManager.ReduceCondition(30177) ,

	OutlineManager.ReduceCondition(30238) ,

	OutlineManager.ReduceCondition(30267) ,

	OutlineManager.ReduceCondition(30365) ,

	OutlineManager.ReduceCondition(31133) ,

	OutlineManager.ReduceCondition(31242) ,

	OutlineManager.ReduceCondition(31120) ,

	OutlineManager.ReduceCondition(31265) ,

	OutlineManager.ReduceCondition(31284) ,

	OutlineManager.ReduceCondition(31297) ,

	OutlineManager.ReduceCondition(31310) ,

	OutlineManager.ReduceCondition(31333) ,

	OutlineManager.ReduceCondition(31352) ,

	OutlineManager.ReduceCondition(31378) ,

	OutlineManager.ReduceCondition(31391) ,

	OutlineManager.ReduceCondition(36031) ,

	OutlineManager.ReduceCondition(31433) ,

	OutlineManager.ReduceCondition(31472) ,

	OutlineManager.ReduceCondition(31485) ,

	OutlineManager.ReduceCondition(31527) ,

	OutlineManager.ReduceCondition(30702) ,

	OutlineManager.ReduceCondition(30435) ,

	OutlineManager.ReduceCondition(30456) ,

	OutlineManager.ReduceCondition(30467) ,

	OutlineManager.ReduceCondition(30480) ,

	OutlineManager.ReduceCondition(30491) ,

	OutlineManager.ReduceCondition(30527) ,

	OutlineManager.ReduceCondition(30536) ,

	OutlineManager.ReduceCondition(30551) ,

	OutlineManager.ReduceCondition(30576) ,

	OutlineManager.ReduceCondition(30589) ,

	OutlineManager.ReduceCondition(30641) ,

	OutlineManager.ReduceCondition(30719) ,

	OutlineManager.ReduceCondition(31459) ,

	OutlineManager.ReduceCondition(31924) ,

	OutlineManager.ReduceCondition(31572) ,

	OutlineManager.ReduceCondition(32037) ,

	OutlineManager.ReduceCondition(30925) ,

	OutlineManager.ReduceCondition(30839) ,

	OutlineManager.ReduceCondition(31050) ,

	OutlineManager.ReduceCondition(31540) ,

	OutlineManager.ReduceCondition(32005) ,

	OutlineManager.ReduceCondition(30880) ,

	OutlineManager.ReduceCondition(30957) ,

	OutlineManager.ReduceCondition(31039) ,

	OutlineManager.ReduceCondition(31057) ,

	OutlineManager.ReduceCondition(30771) ,

	OutlineManager.ReduceCondition(30995) ,

	OutlineManager.ReduceCondition(31074) ,

	OutlineManager.ReduceCondition(30846) ,

	OutlineManager.ReduceCondition(30891) ,

	OutlineManager.ReduceCondition(30968) ,

	OutlineManager.ReduceCondition(36042) ,

	OutlineManager.ReduceCondition(36053) ,

	OutlineManager.ReduceCondition(36066) ,

	OutlineManager.ReduceCondition(36079) ,

	OutlineManager.ReduceCondition(36100) ,

	OutlineManager.ReduceCondition(36117) ,

	OutlineManager.ReduceCondition(36134) ,

	OutlineManager.ReduceCondition(36147) ,

	OutlineManager.ReduceCondition(36160) ,

	OutlineManager.ReduceCondition(36173) ,

	OutlineManager.ReduceCondition(36186)
};


        /// <summary>
        /// Same shape as fontMap in slots 0–126: nulls at 0–31 and a run from 32, with two
        /// differences. Index 39 calls ReduceCondition(29991) where fontMap calls 29209, and index
        /// 96 calls 30413 where fontMap calls 29710. Slot 127 is null. From 128 the table follows
        /// its own sequence of arguments, with nulls scattered among them, and slot 255 holds a
        /// result rather than a null. One later slot repeats ReduceCondition(29100), the same call
        /// as index 32.
        /// </summary>
        internal static string[] pathPosition = {
            
	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(29111) ,

	OutlineManager.ReduceCondition(29124) ,

	OutlineManager.ReduceCondition(29141) ,

	OutlineManager.ReduceCondition(29162) ,

	OutlineManager.ReduceCondition(29175) ,

	OutlineManager.ReduceCondition(29190) ,

	OutlineManager.ReduceCondition(29991) ,

	OutlineManager.ReduceCondition(29230) ,

	OutlineManager.ReduceCondition(29249) ,

	OutlineManager.ReduceCondition(29270) ,

	OutlineManager.ReduceCondition(29287) ,

	OutlineManager.ReduceCondition(29296) ,

	OutlineManager.ReduceCondition(29307) ,

	OutlineManager.ReduceCondition(29320) ,

	OutlineManager.ReduceCondition(29333) ,

	OutlineManager.ReduceCondition(29344) ,

	OutlineManager.ReduceCondition(29353) ,

	OutlineManager.ReduceCondition(29360) ,

	OutlineManager.ReduceCondition(29367) ,

	OutlineManager.ReduceCondition(29378) ,

	OutlineManager.ReduceCondition(29387) ,

	OutlineManager.ReduceCondition(29396) ,

	OutlineManager.ReduceCondition(29403) ,

	OutlineManager.ReduceCondition(29414) ,

	OutlineManager.ReduceCondition(29425) ,

	OutlineManager.ReduceCondition(29434) ,

	OutlineManager.ReduceCondition(29445) ,

	OutlineManager.ReduceCondition(29464) ,

	OutlineManager.ReduceCondition(29473) ,

	OutlineManager.ReduceCondition(29484) ,

	OutlineManager.ReduceCondition(29499) ,

	OutlineManager.ReduceCondition(29516) ,

	OutlineManager.ReduceCondition(29521) ,

	OutlineManager.ReduceCondition(29524) ,

	OutlineManager.ReduceCondition(29527) ,

	OutlineManager.ReduceCondition(29530) ,

	OutlineManager.ReduceCondition(29533) ,

	OutlineManager.ReduceCondition(29536) ,

	OutlineManager.ReduceCondition(29539) ,

	OutlineManager.ReduceCondition(29542) ,

	OutlineManager.ReduceCondition(29545) ,

	OutlineManager.ReduceCondition(29548) ,

	OutlineManager.ReduceCondition(29551) ,

	OutlineManager.ReduceCondition(29554) ,

	OutlineManager.ReduceCondition(29557) ,

	OutlineManager.ReduceCondition(29560) ,

	OutlineManager.ReduceCondition(29563) ,

	OutlineManager.ReduceCondition(29566) ,

	OutlineManager.ReduceCondition(29569) ,

	OutlineManager.ReduceCondition(29572) ,

	OutlineManager.ReduceCondition(29575) ,

	OutlineManager.ReduceCondition(29578) ,

	OutlineManager.ReduceCondition(29581) ,

	OutlineManager.ReduceCondition(29584) ,

	OutlineManager.ReduceCondition(29587) ,

	OutlineManager.ReduceCondition(29590) ,

	OutlineManager.ReduceCondition(29593) ,

	OutlineManager.ReduceCondition(29596) ,

	OutlineManager.ReduceCondition(29599) ,

	OutlineManager.ReduceCondition(29622) ,

	OutlineManager.ReduceCondition(29641) ,

	OutlineManager.ReduceCondition(29666) ,

	OutlineManager.ReduceCondition(29689) ,

	OutlineManager.ReduceCondition(30413) ,

	OutlineManager.ReduceCondition(29729) ,

	OutlineManager.ReduceCondition(29732) ,

	OutlineManager.ReduceCondition(29735) ,

	OutlineManager.ReduceCondition(29738) ,

	OutlineManager.ReduceCondition(29741) ,

	OutlineManager.ReduceCondition(29744) ,

	OutlineManager.ReduceCondition(29747) ,

	OutlineManager.ReduceCondition(29750) ,

	OutlineManager.ReduceCondition(29753) ,

	OutlineManager.ReduceCondition(29756) ,

	OutlineManager.ReduceCondition(29759) ,

	OutlineManager.ReduceCondition(29762) ,

	OutlineManager.ReduceCondition(29765) ,

	OutlineManager.ReduceCondition(29768) ,

	OutlineManager.ReduceCondition(29771) ,

	OutlineManager.ReduceCondition(29774) ,

	OutlineManager.ReduceCondition(29777) ,

	OutlineManager.ReduceCondition(29780) ,

	OutlineManager.ReduceCondition(29783) ,

	OutlineManager.ReduceCondition(29786) ,

	OutlineManager.ReduceCondition(29789) ,

	OutlineManager.ReduceCondition(29792) ,

	OutlineManager.ReduceCondition(29795) ,

	OutlineManager.ReduceCondition(29798) ,

	OutlineManager.ReduceCondition(29801) ,

	OutlineManager.ReduceCondition(29804) ,

	OutlineManager.ReduceCondition(29807) ,

	OutlineManager.ReduceCondition(29826) ,

	OutlineManager.ReduceCondition(29833) ,

	OutlineManager.ReduceCondition(29854) ,

	null,

	OutlineManager.ReduceCondition(31156) ,

	OutlineManager.ReduceCondition(31188) ,

	OutlineManager.ReduceCondition(31212) ,

	OutlineManager.ReduceCondition(31229) ,

	OutlineManager.ReduceCondition(31365) ,

	OutlineManager.ReduceCondition(31414) ,

	OutlineManager.ReduceCondition(31508) ,

	OutlineManager.ReduceCondition(31585) ,

	OutlineManager.ReduceCondition(31640) ,

	OutlineManager.ReduceCondition(31598) ,

	OutlineManager.ReduceCondition(31621) ,

	OutlineManager.ReduceCondition(31664) ,

	OutlineManager.ReduceCondition(31653) ,

	OutlineManager.ReduceCondition(31677) ,

	OutlineManager.ReduceCondition(31694) ,

	OutlineManager.ReduceCondition(31749) ,

	OutlineManager.ReduceCondition(31707) ,

	OutlineManager.ReduceCondition(31730) ,

	OutlineManager.ReduceCondition(31762) ,

	OutlineManager.ReduceCondition(31817) ,

	OutlineManager.ReduceCondition(31775) ,

	OutlineManager.ReduceCondition(31798) ,

	OutlineManager.ReduceCondition(31830) ,

	OutlineManager.ReduceCondition(31843) ,

	OutlineManager.ReduceCondition(31898) ,

	OutlineManager.ReduceCondition(31856) ,

	OutlineManager.ReduceCondition(31879) ,

	OutlineManager.ReduceCondition(31911) ,

	OutlineManager.ReduceCondition(31937) ,

	OutlineManager.ReduceCondition(31992) ,

	OutlineManager.ReduceCondition(31950) ,

	OutlineManager.ReduceCondition(31973) ,

	OutlineManager.ReduceCondition(30145) ,

	OutlineManager.ReduceCondition(30944) ,

	OutlineManager.ReduceCondition(29896) ,

	OutlineManager.ReduceCondition(29905) ,

	OutlineManager.ReduceCondition(29959) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(30206) ,

	OutlineManager.ReduceCondition(30750) ,

	OutlineManager.ReduceCondition(31018) ,

	OutlineManager.ReduceCondition(31101) ,

	OutlineManager.ReduceCondition(30820) ,

	OutlineManager.ReduceCondition(30424) ,

	OutlineManager.ReduceCondition(30510) ,

	null,

	OutlineManager.ReduceCondition(30613) ,

	OutlineManager.ReduceCondition(30654) ,

	null,

	OutlineManager.ReduceCondition(30861) ,

	null,

	null,

	OutlineManager.ReduceCondition(29939) ,

	OutlineManager.ReduceCondition(30815) ,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(30618) ,

	OutlineManager.ReduceCondition(30672) ,

	null,

	OutlineManager.ReduceCondition(30697) ,

	OutlineManager.ReduceCondition(30732) ,

	OutlineManager.ReduceCondition(30388) ,

	OutlineManager.ReduceCondition(29875) ,

	OutlineManager.ReduceCondition(30794) ,

	null,

	OutlineManager.ReduceCondition(29946) ,

	null,

	null,

	OutlineManager.ReduceCondition(30039) ,

	OutlineManager.ReduceCondition(30319) ,

	OutlineManager.ReduceCondition(30348) ,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(31175) ,

	OutlineManager.ReduceCondition(31199) ,

	OutlineManager.ReduceCondition(31446) ,

	OutlineManager.ReduceCondition(30667) ,

	OutlineManager.ReduceCondition(30745) ,

	OutlineManager.ReduceCondition(30132) ,

	OutlineManager.ReduceCondition(30600) ,

	OutlineManager.ReduceCondition(30014) ,

	OutlineManager.ReduceCondition(30292) ,

	OutlineManager.ReduceCondition(29710) ,

	OutlineManager.ReduceCondition(29209) ,

	OutlineManager.ReduceCondition(30912) ,

	null,

	OutlineManager.ReduceCondition(32018) ,

	OutlineManager.ReduceCondition(31553) ,

	OutlineManager.ReduceCondition(29922) ,

	OutlineManager.ReduceCondition(29974) ,

	OutlineManager.ReduceCondition(30066) ,

	OutlineManager.ReduceCondition(30093) ,

	OutlineManager.ReduceCondition(30122) ,

	OutlineManager.ReduceCondition(30127) ,

	OutlineManager.ReduceCondition(30158) ,

	OutlineManager.ReduceCondition(30177) ,

	OutlineManager.ReduceCondition(30238) ,

	OutlineManager.ReduceCondition(30267) ,

	OutlineManager.ReduceCondition(30365) ,

	OutlineManager.ReduceCondition(31133) ,

	OutlineManager.ReduceCondition(31242) ,

	OutlineManager.ReduceCondition(31120) ,

	OutlineManager.ReduceCondition(31265) ,

	OutlineManager.ReduceCondition(31284) ,

	OutlineManager.ReduceCondition(31297) ,

	OutlineManager.ReduceCondition(31310) ,

	OutlineManager.ReduceCondition(31333) ,

	OutlineManager.ReduceCondition(31352) ,

	OutlineManager.ReduceCondition(31378) ,

	OutlineManager.ReduceCondition(31391) ,

	null,

	OutlineManager.ReduceCondition(31433) ,

	OutlineManager.ReduceCondition(31472) ,

	OutlineManager.ReduceCondition(31485) ,

	OutlineManager.ReduceCondition(31527) ,

	OutlineManager.ReduceCondition(30702) ,

	OutlineManager.ReduceCondition(30435) ,

	OutlineManager.ReduceCondition(30456) ,

	OutlineManager.ReduceCondition(30467) ,

	OutlineManager.ReduceCondition(30480) ,

	OutlineManager.ReduceCondition(30491) ,

	OutlineManager.ReduceCondition(30527) ,

	OutlineManager.ReduceCondition(30536) ,

	OutlineManager.ReduceCondition(30551) ,

	OutlineManager.ReduceCondition(30576) ,

	OutlineManager.ReduceCondition(30589)
};


        /// <summary>
        /// Starts like the other null-filled tables, with nulls at 0–31 and ReduceCondition(29100)
        /// at 32. From 33 onward it mostly uses arguments of its own, such as 32050 and 32073.
        /// Slots 44–46 (29296, 29307, 29320) are among the few that line up with fontMap. Nulls are
        /// spread through the whole upper range, including the last four slots, 252–255. A caller
        /// of SplitOutline that gets this table must therefore expect nulls anywhere outside slot
        /// 32.
        /// </summary>
        internal static string[] filterDisposed = {
            
	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(32050) ,

	OutlineManager.ReduceCondition(32073) ,

	OutlineManager.ReduceCondition(33592) ,

	OutlineManager.ReduceCondition(32108) ,

	OutlineManager.ReduceCondition(32137) ,

	OutlineManager.ReduceCondition(32166) ,

	OutlineManager.ReduceCondition(32195) ,

	OutlineManager.ReduceCondition(32216) ,

	OutlineManager.ReduceCondition(32251) ,

	OutlineManager.ReduceCondition(32288) ,

	OutlineManager.ReduceCondition(32317) ,

	OutlineManager.ReduceCondition(29296) ,

	OutlineManager.ReduceCondition(29307) ,

	OutlineManager.ReduceCondition(29320) ,

	OutlineManager.ReduceCondition(29922) ,

	OutlineManager.ReduceCondition(32346) ,

	OutlineManager.ReduceCondition(32371) ,

	OutlineManager.ReduceCondition(32394) ,

	OutlineManager.ReduceCondition(32417) ,

	OutlineManager.ReduceCondition(32444) ,

	OutlineManager.ReduceCondition(32469) ,

	OutlineManager.ReduceCondition(32494) ,

	OutlineManager.ReduceCondition(32517) ,

	OutlineManager.ReduceCondition(32544) ,

	OutlineManager.ReduceCondition(32571) ,

	OutlineManager.ReduceCondition(29434) ,

	OutlineManager.ReduceCondition(29445) ,

	null,

	OutlineManager.ReduceCondition(32623) ,

	null,

	OutlineManager.ReduceCondition(32691) ,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(35034) ,

	null,

	null,

	OutlineManager.ReduceCondition(30891) ,

	OutlineManager.ReduceCondition(30846) ,

	OutlineManager.ReduceCondition(30968) ,

	OutlineManager.ReduceCondition(33959) ,

	OutlineManager.ReduceCondition(33978) ,

	OutlineManager.ReduceCondition(34003) ,

	OutlineManager.ReduceCondition(34026) ,

	OutlineManager.ReduceCondition(34051) ,

	OutlineManager.ReduceCondition(34068) ,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(32971) ,

	OutlineManager.ReduceCondition(30122) ,

	OutlineManager.ReduceCondition(30127) ,

	OutlineManager.ReduceCondition(32976) ,

	OutlineManager.ReduceCondition(32983) ,

	OutlineManager.ReduceCondition(32990) ,

	null,

	OutlineManager.ReduceCondition(33025) ,

	OutlineManager.ReduceCondition(33062) ,

	OutlineManager.ReduceCondition(33828) ,

	OutlineManager.ReduceCondition(33122) ,

	OutlineManager.ReduceCondition(33143) ,

	OutlineManager.ReduceCondition(33156) ,

	OutlineManager.ReduceCondition(33169) ,

	OutlineManager.ReduceCondition(33182) ,

	OutlineManager.ReduceCondition(33195) ,

	OutlineManager.ReduceCondition(33208) ,

	OutlineManager.ReduceCondition(33221) ,

	OutlineManager.ReduceCondition(33234) ,

	OutlineManager.ReduceCondition(33247) ,

	OutlineManager.ReduceCondition(33260) ,

	OutlineManager.ReduceCondition(33273) ,

	OutlineManager.ReduceCondition(33286) ,

	OutlineManager.ReduceCondition(33299) ,

	OutlineManager.ReduceCondition(33312) ,

	OutlineManager.ReduceCondition(33325) ,

	OutlineManager.ReduceCondition(33338) ,

	OutlineManager.ReduceCondition(33351) ,

	OutlineManager.ReduceCondition(33364) ,

	OutlineManager.ReduceCondition(33377) ,

	OutlineManager.ReduceCondition(33390) ,

	OutlineManager.ReduceCondition(33403) ,

	OutlineManager.ReduceCondition(33416) ,

	OutlineManager.ReduceCondition(33429) ,

	OutlineManager.ReduceCondition(33442) ,

	OutlineManager.ReduceCondition(33455) ,

	OutlineManager.ReduceCondition(33468) ,

	OutlineManager.ReduceCondition(33481) ,

	OutlineManager.ReduceCondition(33508) ,

	OutlineManager.ReduceCondition(33527) ,

	OutlineManager.ReduceCondition(33540) ,

	null,

	null,

	OutlineManager.ReduceCondition(32718) ,

	OutlineManager.ReduceCondition(32756) ,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(34647) ,

	OutlineManager.ReduceCondition(34624) ,

	OutlineManager.ReduceCondition(34670) ,

	OutlineManager.ReduceCondition(34726) ,

	OutlineManager.ReduceCondition(34703) ,

	OutlineManager.ReduceCondition(34755) ,

	OutlineManager.ReduceCondition(34791) ,

	OutlineManager.ReduceCondition(34841) ,

	OutlineManager.ReduceCondition(34818) ,

	OutlineManager.ReduceCondition(34864) ,

	OutlineManager.ReduceCondition(34897) ,

	OutlineManager.ReduceCondition(34949) ,

	OutlineManager.ReduceCondition(34926) ,

	OutlineManager.ReduceCondition(34972) ,

	OutlineManager.ReduceCondition(35005) ,

	OutlineManager.ReduceCondition(35051) ,

	OutlineManager.ReduceCondition(35097) ,

	OutlineManager.ReduceCondition(35074) ,

	OutlineManager.ReduceCondition(35120) ,

	OutlineManager.ReduceCondition(35176) ,

	OutlineManager.ReduceCondition(35153) ,

	OutlineManager.ReduceCondition(35266) ,

	OutlineManager.ReduceCondition(35243) ,

	OutlineManager.ReduceCondition(35289) ,

	OutlineManager.ReduceCondition(35322) ,

	null,

	OutlineManager.ReduceCondition(34212) ,

	OutlineManager.ReduceCondition(34362) ,

	OutlineManager.ReduceCondition(34335) ,

	OutlineManager.ReduceCondition(34412) ,

	OutlineManager.ReduceCondition(34462) ,

	OutlineManager.ReduceCondition(34435) ,

	OutlineManager.ReduceCondition(33640) ,

	null,

	OutlineManager.ReduceCondition(34514) ,

	OutlineManager.ReduceCondition(34312) ,

	null,

	OutlineManager.ReduceCondition(33686) ,

	null,

	OutlineManager.ReduceCondition(33734) ,

	OutlineManager.ReduceCondition(32895) ,

	OutlineManager.ReduceCondition(34387) ,

	null,

	OutlineManager.ReduceCondition(34597) ,

	OutlineManager.ReduceCondition(34568) ,

	OutlineManager.ReduceCondition(35351) ,

	null,

	OutlineManager.ReduceCondition(34539) ,

	null,

	null,

	OutlineManager.ReduceCondition(35374) ,

	null,

	OutlineManager.ReduceCondition(34489) ,

	OutlineManager.ReduceCondition(34264) ,

	OutlineManager.ReduceCondition(33663) ,

	OutlineManager.ReduceCondition(34776) ,

	OutlineManager.ReduceCondition(35220) ,

	OutlineManager.ReduceCondition(33924) ,

	OutlineManager.ReduceCondition(34289) ,

	OutlineManager.ReduceCondition(33617) ,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(33899) ,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(35205) ,

	OutlineManager.ReduceCondition(33807) ,

	OutlineManager.ReduceCondition(33093) ,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(33561) ,

	null,

	OutlineManager.ReduceCondition(35395) ,

	null,

	OutlineManager.ReduceCondition(30771) ,

	OutlineManager.ReduceCondition(30995) ,

	OutlineManager.ReduceCondition(31074) ,

	OutlineManager.ReduceCondition(34112) ,

	OutlineManager.ReduceCondition(34137) ,

	OutlineManager.ReduceCondition(34162) ,

	OutlineManager.ReduceCondition(34185) ,

	OutlineManager.ReduceCondition(34239) ,

	OutlineManager.ReduceCondition(34087) ,

	null,

	OutlineManager.ReduceCondition(32800) ,

	OutlineManager.ReduceCondition(32914) ,

	OutlineManager.ReduceCondition(32952) ,

	null,

	null,

	OutlineManager.ReduceCondition(32819) ,

	OutlineManager.ReduceCondition(32933) ,

	OutlineManager.ReduceCondition(32781) ,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(32838) ,

	OutlineManager.ReduceCondition(33857) ,

	OutlineManager.ReduceCondition(33713) ,

	OutlineManager.ReduceCondition(33784) ,

	OutlineManager.ReduceCondition(32737) ,

	OutlineManager.ReduceCondition(32876) ,

	OutlineManager.ReduceCondition(32857) ,

	OutlineManager.ReduceCondition(32596) ,

	OutlineManager.ReduceCondition(32662) ,

	OutlineManager.ReduceCondition(33755) ,

	OutlineManager.ReduceCondition(33880) ,

	null,

	null,

	null,

	null
};


        /// <summary>
        /// Of the four tables that mark empty slots with null, this is the only one with entries
        /// below index 32. Slots 0 and 9 both call ReduceCondition(29100), the same call as slot
        /// 32, and the other low slots are null. Slots 32–126 follow pathPosition's run, including
        /// 29991 at 39 and 30413 at 96. Every slot from 127 to 255 holds a result. Some arguments
        /// repeat in that range: ReduceCondition(30225) is called at 127, 129 and several later
        /// slots, so different indexes can make the identical call.
        /// </summary>
        internal static string[] previousOutput = {
            
	OutlineManager.ReduceCondition(29100) ,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(29100) ,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	null,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(29111) ,

	OutlineManager.ReduceCondition(29124) ,

	OutlineManager.ReduceCondition(29141) ,

	OutlineManager.ReduceCondition(29162) ,

	OutlineManager.ReduceCondition(29175) ,

	OutlineManager.ReduceCondition(29190) ,

	OutlineManager.ReduceCondition(29991) ,

	OutlineManager.ReduceCondition(29230) ,

	OutlineManager.ReduceCondition(29249) ,

	OutlineManager.ReduceCondition(29270) ,

	OutlineManager.ReduceCondition(29287) ,

	OutlineManager.ReduceCondition(29296) ,

	OutlineManager.ReduceCondition(29307) ,

	OutlineManager.ReduceCondition(29320) ,

	OutlineManager.ReduceCondition(29333) ,

	OutlineManager.ReduceCondition(29344) ,

	OutlineManager.ReduceCondition(29353) ,

	OutlineManager.ReduceCondition(29360) ,

	OutlineManager.ReduceCondition(29367) ,

	OutlineManager.ReduceCondition(29378) ,

	OutlineManager.ReduceCondition(29387) ,

	OutlineManager.ReduceCondition(29396) ,

	OutlineManager.ReduceCondition(29403) ,

	OutlineManager.ReduceCondition(29414) ,

	OutlineManager.ReduceCondition(29425) ,

	OutlineManager.ReduceCondition(29434) ,

	OutlineManager.ReduceCondition(29445) ,

	OutlineManager.ReduceCondition(29464) ,

	OutlineManager.ReduceCondition(29473) ,

	OutlineManager.ReduceCondition(29484) ,

	OutlineManager.ReduceCondition(29499) ,

	OutlineManager.ReduceCondition(29516) ,

	OutlineManager.ReduceCondition(29521) ,

	OutlineManager.ReduceCondition(29524) ,

	OutlineManager.ReduceCondition(29527) ,

	OutlineManager.ReduceCondition(29530) ,

	OutlineManager.ReduceCondition(29533) ,

	OutlineManager.ReduceCondition(29536) ,

	OutlineManager.ReduceCondition(29539) ,

	OutlineManager.ReduceCondition(29542) ,

	OutlineManager.ReduceCondition(29545) ,

	OutlineManager.ReduceCondition(29548) ,

	OutlineManager.ReduceCondition(29551) ,

	OutlineManager.ReduceCondition(29554) ,

	OutlineManager.ReduceCondition(29557) ,

	OutlineManager.ReduceCondition(29560) ,

	OutlineManager.ReduceCondition(29563) ,

	OutlineManager.ReduceCondition(29566) ,

	OutlineManager.ReduceCondition(29569) ,

	OutlineManager.ReduceCondition(29572) ,

	OutlineManager.ReduceCondition(29575) ,

	OutlineManager.ReduceCondition(29578) ,

	OutlineManager.ReduceCondition(29581) ,

	OutlineManager.ReduceCondition(29584) ,

	OutlineManager.ReduceCondition(29587) ,

	OutlineManager.ReduceCondition(29590) ,

	OutlineManager.ReduceCondition(29593) ,

	OutlineManager.ReduceCondition(29596) ,

	OutlineManager.ReduceCondition(29599) ,

	OutlineManager.ReduceCondition(29622) ,

	OutlineManager.ReduceCondition(29641) ,

	OutlineManager.ReduceCondition(29666) ,

	OutlineManager.ReduceCondition(29689) ,

	OutlineManager.ReduceCondition(30413) ,

	OutlineManager.ReduceCondition(29729) ,

	OutlineManager.ReduceCondition(29732) ,

	OutlineManager.ReduceCondition(29735) ,

	OutlineManager.ReduceCondition(29738) ,

	OutlineManager.ReduceCondition(29741) ,

	OutlineManager.ReduceCondition(29744) ,

	OutlineManager.ReduceCondition(29747) ,

	OutlineManager.ReduceCondition(29750) ,

	OutlineManager.ReduceCondition(29753) ,

	OutlineManager.ReduceCondition(29756) ,

	OutlineManager.ReduceCondition(29759) ,

	OutlineManager.ReduceCondition(29762) ,

	OutlineManager.ReduceCondition(29765) ,

	OutlineManager.ReduceCondition(29768) ,

	OutlineManager.ReduceCondition(29771) ,

	OutlineManager.ReduceCondition(29774) ,

	OutlineManager.ReduceCondition(29777) ,

	OutlineManager.ReduceCondition(29780) ,

	OutlineManager.ReduceCondition(29783) ,

	OutlineManager.ReduceCondition(29786) ,

	OutlineManager.ReduceCondition(29789) ,

	OutlineManager.ReduceCondition(29792) ,

	OutlineManager.ReduceCondition(29795) ,

	OutlineManager.ReduceCondition(29798) ,

	OutlineManager.ReduceCondition(29801) ,

	OutlineManager.ReduceCondition(29804) ,

	OutlineManager.ReduceCondition(29807) ,

	OutlineManager.ReduceCondition(29826) ,

	OutlineManager.ReduceCondition(29833) ,

	OutlineManager.ReduceCondition(29854) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(36199) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(30238) ,

	OutlineManager.ReduceCondition(29946) ,

	OutlineManager.ReduceCondition(30267) ,

	OutlineManager.ReduceCondition(30348) ,

	OutlineManager.ReduceCondition(30145) ,

	OutlineManager.ReduceCondition(30158) ,

	OutlineManager.ReduceCondition(30435) ,

	OutlineManager.ReduceCondition(30365) ,

	OutlineManager.ReduceCondition(31459) ,

	OutlineManager.ReduceCondition(30066) ,

	OutlineManager.ReduceCondition(30667) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(31572) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(29710) ,

	OutlineManager.ReduceCondition(29209) ,

	OutlineManager.ReduceCondition(30014) ,

	OutlineManager.ReduceCondition(30292) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(30132) ,

	OutlineManager.ReduceCondition(30600) ,

	OutlineManager.ReduceCondition(30456) ,

	OutlineManager.ReduceCondition(30820) ,

	OutlineManager.ReduceCondition(31924) ,

	OutlineManager.ReduceCondition(30093) ,

	OutlineManager.ReduceCondition(30745) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(32037) ,

	OutlineManager.ReduceCondition(31553) ,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(29875) ,

	OutlineManager.ReduceCondition(29896) ,

	OutlineManager.ReduceCondition(29905) ,

	OutlineManager.ReduceCondition(29974) ,

	OutlineManager.ReduceCondition(29939) ,

	OutlineManager.ReduceCondition(30925) ,

	OutlineManager.ReduceCondition(29959) ,

	OutlineManager.ReduceCondition(30510) ,

	OutlineManager.ReduceCondition(31101) ,

	OutlineManager.ReduceCondition(30618) ,

	OutlineManager.ReduceCondition(30039) ,

	OutlineManager.ReduceCondition(30794) ,

	OutlineManager.ReduceCondition(29307) ,

	OutlineManager.ReduceCondition(31018) ,

	OutlineManager.ReduceCondition(30467) ,

	OutlineManager.ReduceCondition(30944) ,

	OutlineManager.ReduceCondition(30861) ,

	OutlineManager.ReduceCondition(30995) ,

	OutlineManager.ReduceCondition(31074) ,

	OutlineManager.ReduceCondition(30424) ,

	OutlineManager.ReduceCondition(30815) ,

	OutlineManager.ReduceCondition(30206) ,

	OutlineManager.ReduceCondition(30177) ,

	OutlineManager.ReduceCondition(30536) ,

	OutlineManager.ReduceCondition(30771) ,

	OutlineManager.ReduceCondition(30672) ,

	OutlineManager.ReduceCondition(30319) ,

	OutlineManager.ReduceCondition(30891) ,

	OutlineManager.ReduceCondition(30846) ,

	OutlineManager.ReduceCondition(30968) ,

	OutlineManager.ReduceCondition(30388) ,

	OutlineManager.ReduceCondition(31175) ,

	OutlineManager.ReduceCondition(31120) ,

	OutlineManager.ReduceCondition(31133) ,

	OutlineManager.ReduceCondition(31199) ,

	OutlineManager.ReduceCondition(31156) ,

	OutlineManager.ReduceCondition(31188) ,

	OutlineManager.ReduceCondition(30613) ,

	OutlineManager.ReduceCondition(31212) ,

	OutlineManager.ReduceCondition(31284) ,

	OutlineManager.ReduceCondition(31229) ,

	OutlineManager.ReduceCondition(31242) ,

	OutlineManager.ReduceCondition(31265) ,

	OutlineManager.ReduceCondition(31352) ,

	OutlineManager.ReduceCondition(31297) ,

	OutlineManager.ReduceCondition(31310) ,

	OutlineManager.ReduceCondition(31333) ,

	OutlineManager.ReduceCondition(30839) ,

	OutlineManager.ReduceCondition(31365) ,

	OutlineManager.ReduceCondition(31433) ,

	OutlineManager.ReduceCondition(31378) ,

	OutlineManager.ReduceCondition(31391) ,

	OutlineManager.ReduceCondition(31446) ,

	OutlineManager.ReduceCondition(31414) ,

	OutlineManager.ReduceCondition(31057) ,

	OutlineManager.ReduceCondition(30654) ,

	OutlineManager.ReduceCondition(31527) ,

	OutlineManager.ReduceCondition(31472) ,

	OutlineManager.ReduceCondition(31485) ,

	OutlineManager.ReduceCondition(31508) ,

	OutlineManager.ReduceCondition(31540) ,

	OutlineManager.ReduceCondition(30880) ,

	OutlineManager.ReduceCondition(30750) ,

	OutlineManager.ReduceCondition(31640) ,

	OutlineManager.ReduceCondition(31585) ,

	OutlineManager.ReduceCondition(31598) ,

	OutlineManager.ReduceCondition(31664) ,

	OutlineManager.ReduceCondition(31621) ,

	OutlineManager.ReduceCondition(31653) ,

	OutlineManager.ReduceCondition(30697) ,

	OutlineManager.ReduceCondition(31677) ,

	OutlineManager.ReduceCondition(31749) ,

	OutlineManager.ReduceCondition(31694) ,

	OutlineManager.ReduceCondition(31707) ,

	OutlineManager.ReduceCondition(31730) ,

	OutlineManager.ReduceCondition(31817) ,

	OutlineManager.ReduceCondition(31762) ,

	OutlineManager.ReduceCondition(31775) ,

	OutlineManager.ReduceCondition(31798) ,

	OutlineManager.ReduceCondition(31050) ,

	OutlineManager.ReduceCondition(31830) ,

	OutlineManager.ReduceCondition(31898) ,

	OutlineManager.ReduceCondition(31843) ,

	OutlineManager.ReduceCondition(31856) ,

	OutlineManager.ReduceCondition(31911) ,

	OutlineManager.ReduceCondition(31879) ,

	OutlineManager.ReduceCondition(30912) ,

	OutlineManager.ReduceCondition(30732) ,

	OutlineManager.ReduceCondition(31992) ,

	OutlineManager.ReduceCondition(31937) ,

	OutlineManager.ReduceCondition(31950) ,

	OutlineManager.ReduceCondition(31973) ,

	OutlineManager.ReduceCondition(32005) ,

	OutlineManager.ReduceCondition(30957) ,

	OutlineManager.ReduceCondition(32018)
};


        /// <summary>
        /// Fills the slots it leaves unassigned with ReduceCondition(29085) instead of null: slots
        /// 0–31, a block starting at 127, slot 240 and slot 255. A caller therefore gets a non-null
        /// string at every index, so a null check alone cannot tell filler slots from real entries.
        /// In 32–126 it agrees with fontMap at many slots but uses its own arguments at others, for
        /// example 36208 at index 34 where fontMap has 29124, and 36250 at index 39. Slot 126 is
        /// ReduceCondition(36840), the end of that run.
        /// </summary>
        internal static string[] fontHeader = {
            
	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(29111) ,

	OutlineManager.ReduceCondition(36208) ,

	OutlineManager.ReduceCondition(29141) ,

	OutlineManager.ReduceCondition(36227) ,

	OutlineManager.ReduceCondition(29175) ,

	OutlineManager.ReduceCondition(29190) ,

	OutlineManager.ReduceCondition(36250) ,

	OutlineManager.ReduceCondition(29230) ,

	OutlineManager.ReduceCondition(29249) ,

	OutlineManager.ReduceCondition(36267) ,

	OutlineManager.ReduceCondition(29287) ,

	OutlineManager.ReduceCondition(29296) ,

	OutlineManager.ReduceCondition(31039) ,

	OutlineManager.ReduceCondition(29320) ,

	OutlineManager.ReduceCondition(29333) ,

	OutlineManager.ReduceCondition(29344) ,

	OutlineManager.ReduceCondition(29353) ,

	OutlineManager.ReduceCondition(29360) ,

	OutlineManager.ReduceCondition(29367) ,

	OutlineManager.ReduceCondition(29378) ,

	OutlineManager.ReduceCondition(29387) ,

	OutlineManager.ReduceCondition(29396) ,

	OutlineManager.ReduceCondition(29403) ,

	OutlineManager.ReduceCondition(29414) ,

	OutlineManager.ReduceCondition(29425) ,

	OutlineManager.ReduceCondition(29434) ,

	OutlineManager.ReduceCondition(29445) ,

	OutlineManager.ReduceCondition(29464) ,

	OutlineManager.ReduceCondition(29473) ,

	OutlineManager.ReduceCondition(29484) ,

	OutlineManager.ReduceCondition(29499) ,

	OutlineManager.ReduceCondition(36292) ,

	OutlineManager.ReduceCondition(36311) ,

	OutlineManager.ReduceCondition(36322) ,

	OutlineManager.ReduceCondition(36331) ,

	OutlineManager.ReduceCondition(35972) ,

	OutlineManager.ReduceCondition(36338) ,

	OutlineManager.ReduceCondition(36353) ,

	OutlineManager.ReduceCondition(36360) ,

	OutlineManager.ReduceCondition(36371) ,

	OutlineManager.ReduceCondition(36378) ,

	OutlineManager.ReduceCondition(36387) ,

	OutlineManager.ReduceCondition(36400) ,

	OutlineManager.ReduceCondition(36411) ,

	OutlineManager.ReduceCondition(36424) ,

	OutlineManager.ReduceCondition(36429) ,

	OutlineManager.ReduceCondition(36434) ,

	OutlineManager.ReduceCondition(36449) ,

	OutlineManager.ReduceCondition(36454) ,

	OutlineManager.ReduceCondition(36465) ,

	OutlineManager.ReduceCondition(36472) ,

	OutlineManager.ReduceCondition(36483) ,

	OutlineManager.ReduceCondition(36490) ,

	OutlineManager.ReduceCondition(36505) ,

	OutlineManager.ReduceCondition(35923) ,

	OutlineManager.ReduceCondition(36518) ,

	OutlineManager.ReduceCondition(36523) ,

	OutlineManager.ReduceCondition(36530) ,

	OutlineManager.ReduceCondition(29599) ,

	OutlineManager.ReduceCondition(36539) ,

	OutlineManager.ReduceCondition(29641) ,

	OutlineManager.ReduceCondition(36558) ,

	OutlineManager.ReduceCondition(29689) ,

	OutlineManager.ReduceCondition(36585) ,

	OutlineManager.ReduceCondition(36604) ,

	OutlineManager.ReduceCondition(36615) ,

	OutlineManager.ReduceCondition(36624) ,

	OutlineManager.ReduceCondition(36631) ,

	OutlineManager.ReduceCondition(36642) ,

	OutlineManager.ReduceCondition(36657) ,

	OutlineManager.ReduceCondition(36664) ,

	OutlineManager.ReduceCondition(36675) ,

	OutlineManager.ReduceCondition(36682) ,

	OutlineManager.ReduceCondition(36691) ,

	OutlineManager.ReduceCondition(36700) ,

	OutlineManager.ReduceCondition(36711) ,

	OutlineManager.ReduceCondition(30815) ,

	OutlineManager.ReduceCondition(36724) ,

	OutlineManager.ReduceCondition(36729) ,

	OutlineManager.ReduceCondition(35901) ,

	OutlineManager.ReduceCondition(36744) ,

	OutlineManager.ReduceCondition(36755) ,

	OutlineManager.ReduceCondition(36762) ,

	OutlineManager.ReduceCondition(36773) ,

	OutlineManager.ReduceCondition(36780) ,

	OutlineManager.ReduceCondition(36795) ,

	OutlineManager.ReduceCondition(36808) ,

	OutlineManager.ReduceCondition(36819) ,

	OutlineManager.ReduceCondition(36824) ,

	OutlineManager.ReduceCondition(36831) ,

	OutlineManager.ReduceCondition(29807) ,

	OutlineManager.ReduceCondition(29826) ,

	OutlineManager.ReduceCondition(29833) ,

	OutlineManager.ReduceCondition(36840) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(36199) ,

	OutlineManager.ReduceCondition(36855) ,

	OutlineManager.ReduceCondition(36872) ,

	OutlineManager.ReduceCondition(35800) ,

	OutlineManager.ReduceCondition(29922) ,

	OutlineManager.ReduceCondition(35783) ,

	OutlineManager.ReduceCondition(29946) ,

	OutlineManager.ReduceCondition(36885) ,

	OutlineManager.ReduceCondition(36894) ,

	OutlineManager.ReduceCondition(36909) ,

	OutlineManager.ReduceCondition(36920) ,

	OutlineManager.ReduceCondition(36931) ,

	OutlineManager.ReduceCondition(36950) ,

	OutlineManager.ReduceCondition(36969) ,

	OutlineManager.ReduceCondition(36984) ,

	OutlineManager.ReduceCondition(37005) ,

	OutlineManager.ReduceCondition(30944) ,

	OutlineManager.ReduceCondition(30861) ,

	OutlineManager.ReduceCondition(37024) ,

	OutlineManager.ReduceCondition(35819) ,

	OutlineManager.ReduceCondition(31057) ,

	OutlineManager.ReduceCondition(37037) ,

	OutlineManager.ReduceCondition(35844) ,

	OutlineManager.ReduceCondition(30225) ,

	OutlineManager.ReduceCondition(30912) ,

	OutlineManager.ReduceCondition(35766) ,

	OutlineManager.ReduceCondition(37062) ,

	OutlineManager.ReduceCondition(35949) ,

	OutlineManager.ReduceCondition(30348) ,

	OutlineManager.ReduceCondition(37085) ,

	OutlineManager.ReduceCondition(37108) ,

	OutlineManager.ReduceCondition(37133) ,

	OutlineManager.ReduceCondition(37162) ,

	OutlineManager.ReduceCondition(37173) ,

	OutlineManager.ReduceCondition(37190) ,

	OutlineManager.ReduceCondition(37207) ,

	OutlineManager.ReduceCondition(37230) ,

	OutlineManager.ReduceCondition(37259) ,

	OutlineManager.ReduceCondition(37280) ,

	OutlineManager.ReduceCondition(37297) ,

	OutlineManager.ReduceCondition(37322) ,

	OutlineManager.ReduceCondition(37333) ,

	OutlineManager.ReduceCondition(37362) ,

	OutlineManager.ReduceCondition(37391) ,

	OutlineManager.ReduceCondition(37410) ,

	OutlineManager.ReduceCondition(37435) ,

	OutlineManager.ReduceCondition(37460) ,

	OutlineManager.ReduceCondition(37475) ,

	OutlineManager.ReduceCondition(37496) ,

	OutlineManager.ReduceCondition(37507) ,

	OutlineManager.ReduceCondition(37524) ,

	OutlineManager.ReduceCondition(37551) ,

	OutlineManager.ReduceCondition(37580) ,

	OutlineManager.ReduceCondition(35886) ,

	OutlineManager.ReduceCondition(35934) ,

	OutlineManager.ReduceCondition(37609) ,

	OutlineManager.ReduceCondition(30794) ,

	OutlineManager.ReduceCondition(37624) ,

	OutlineManager.ReduceCondition(37645) ,

	OutlineManager.ReduceCondition(37664) ,

	OutlineManager.ReduceCondition(37689) ,

	OutlineManager.ReduceCondition(37714) ,

	OutlineManager.ReduceCondition(37735) ,

	OutlineManager.ReduceCondition(37762) ,

	OutlineManager.ReduceCondition(36016) ,

	OutlineManager.ReduceCondition(37787) ,

	OutlineManager.ReduceCondition(37806) ,

	OutlineManager.ReduceCondition(37831) ,

	OutlineManager.ReduceCondition(37858) ,

	OutlineManager.ReduceCondition(35867) ,

	OutlineManager.ReduceCondition(37885) ,

	OutlineManager.ReduceCondition(37908) ,

	OutlineManager.ReduceCondition(37931) ,

	OutlineManager.ReduceCondition(37954) ,

	OutlineManager.ReduceCondition(37981) ,

	OutlineManager.ReduceCondition(38008) ,

	OutlineManager.ReduceCondition(38035) ,

	OutlineManager.ReduceCondition(38058) ,

	OutlineManager.ReduceCondition(38083) ,

	OutlineManager.ReduceCondition(38106) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(38121) ,

	OutlineManager.ReduceCondition(35906) ,

	OutlineManager.ReduceCondition(38142) ,

	OutlineManager.ReduceCondition(38163) ,

	OutlineManager.ReduceCondition(38184) ,

	OutlineManager.ReduceCondition(38205) ,

	OutlineManager.ReduceCondition(38230) ,

	OutlineManager.ReduceCondition(38255) ,

	OutlineManager.ReduceCondition(38280) ,

	OutlineManager.ReduceCondition(38309) ,

	OutlineManager.ReduceCondition(38338) ,

	OutlineManager.ReduceCondition(38367) ,

	OutlineManager.ReduceCondition(38392) ,

	OutlineManager.ReduceCondition(38419) ,

	OutlineManager.ReduceCondition(29085)
};


        /// <summary>
        /// Uses the same ReduceCondition(29085) filler as fontHeader, here at slots 0–31, 127,
        /// 142–160, 240 and 255. Slot 32 is the only place it shares an argument with the other
        /// tables: ReduceCondition(29100). Every other slot uses an argument that appears in no
        /// other table shown. Most of them rise in steps of 7 or 9: 38667 to 38982 fills slots
        /// 66–111 in steps of 7, and 39202 to 39904 fills slots 161–239 in steps of 9. Inserting or
        /// removing a slot shifts every later index, so callers indexing the copy would read a
        /// different entry.
        /// </summary>
        internal static string[] rootReason = {
            
	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29100) ,

	OutlineManager.ReduceCondition(38444) ,

	OutlineManager.ReduceCondition(38449) ,

	OutlineManager.ReduceCondition(38454) ,

	OutlineManager.ReduceCondition(38463) ,

	OutlineManager.ReduceCondition(38468) ,

	OutlineManager.ReduceCondition(38473) ,

	OutlineManager.ReduceCondition(38478) ,

	OutlineManager.ReduceCondition(38487) ,

	OutlineManager.ReduceCondition(38496) ,

	OutlineManager.ReduceCondition(38505) ,

	OutlineManager.ReduceCondition(38512) ,

	OutlineManager.ReduceCondition(38519) ,

	OutlineManager.ReduceCondition(38526) ,

	OutlineManager.ReduceCondition(38533) ,

	OutlineManager.ReduceCondition(38540) ,

	OutlineManager.ReduceCondition(38547) ,

	OutlineManager.ReduceCondition(38556) ,

	OutlineManager.ReduceCondition(38563) ,

	OutlineManager.ReduceCondition(38570) ,

	OutlineManager.ReduceCondition(38577) ,

	OutlineManager.ReduceCondition(38584) ,

	OutlineManager.ReduceCondition(38591) ,

	OutlineManager.ReduceCondition(38598) ,

	OutlineManager.ReduceCondition(38605) ,

	OutlineManager.ReduceCondition(38612) ,

	OutlineManager.ReduceCondition(38619) ,

	OutlineManager.ReduceCondition(38626) ,

	OutlineManager.ReduceCondition(38633) ,

	OutlineManager.ReduceCondition(38640) ,

	OutlineManager.ReduceCondition(38645) ,

	OutlineManager.ReduceCondition(38650) ,

	OutlineManager.ReduceCondition(38655) ,

	OutlineManager.ReduceCondition(38660) ,

	OutlineManager.ReduceCondition(38667) ,

	OutlineManager.ReduceCondition(38674) ,

	OutlineManager.ReduceCondition(38681) ,

	OutlineManager.ReduceCondition(38688) ,

	OutlineManager.ReduceCondition(38695) ,

	OutlineManager.ReduceCondition(38702) ,

	OutlineManager.ReduceCondition(38709) ,

	OutlineManager.ReduceCondition(38716) ,

	OutlineManager.ReduceCondition(38723) ,

	OutlineManager.ReduceCondition(38730) ,

	OutlineManager.ReduceCondition(38737) ,

	OutlineManager.ReduceCondition(38744) ,

	OutlineManager.ReduceCondition(38751) ,

	OutlineManager.ReduceCondition(38758) ,

	OutlineManager.ReduceCondition(38765) ,

	OutlineManager.ReduceCondition(38772) ,

	OutlineManager.ReduceCondition(38779) ,

	OutlineManager.ReduceCondition(38786) ,

	OutlineManager.ReduceCondition(38793) ,

	OutlineManager.ReduceCondition(38800) ,

	OutlineManager.ReduceCondition(38807) ,

	OutlineManager.ReduceCondition(38814) ,

	OutlineManager.ReduceCondition(38821) ,

	OutlineManager.ReduceCondition(38828) ,

	OutlineManager.ReduceCondition(38835) ,

	OutlineManager.ReduceCondition(38842) ,

	OutlineManager.ReduceCondition(38849) ,

	OutlineManager.ReduceCondition(38856) ,

	OutlineManager.ReduceCondition(38863) ,

	OutlineManager.ReduceCondition(38870) ,

	OutlineManager.ReduceCondition(38877) ,

	OutlineManager.ReduceCondition(38884) ,

	OutlineManager.ReduceCondition(38891) ,

	OutlineManager.ReduceCondition(38898) ,

	OutlineManager.ReduceCondition(38905) ,

	OutlineManager.ReduceCondition(38912) ,

	OutlineManager.ReduceCondition(38919) ,

	OutlineManager.ReduceCondition(38926) ,

	OutlineManager.ReduceCondition(38933) ,

	OutlineManager.ReduceCondition(38940) ,

	OutlineManager.ReduceCondition(38947) ,

	OutlineManager.ReduceCondition(38954) ,

	OutlineManager.ReduceCondition(38961) ,

	OutlineManager.ReduceCondition(38968) ,

	OutlineManager.ReduceCondition(38975) ,

	OutlineManager.ReduceCondition(38982) ,

	OutlineManager.ReduceCondition(38989) ,

	OutlineManager.ReduceCondition(38998) ,

	OutlineManager.ReduceCondition(39005) ,

	OutlineManager.ReduceCondition(39014) ,

	OutlineManager.ReduceCondition(39021) ,

	OutlineManager.ReduceCondition(39028) ,

	OutlineManager.ReduceCondition(39035) ,

	OutlineManager.ReduceCondition(39042) ,

	OutlineManager.ReduceCondition(39049) ,

	OutlineManager.ReduceCondition(39056) ,

	OutlineManager.ReduceCondition(39063) ,

	OutlineManager.ReduceCondition(39070) ,

	OutlineManager.ReduceCondition(39077) ,

	OutlineManager.ReduceCondition(39084) ,

	OutlineManager.ReduceCondition(39091) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(39100) ,

	OutlineManager.ReduceCondition(39107) ,

	OutlineManager.ReduceCondition(39114) ,

	OutlineManager.ReduceCondition(39121) ,

	OutlineManager.ReduceCondition(39128) ,

	OutlineManager.ReduceCondition(39135) ,

	OutlineManager.ReduceCondition(39142) ,

	OutlineManager.ReduceCondition(39151) ,

	OutlineManager.ReduceCondition(39158) ,

	OutlineManager.ReduceCondition(39167) ,

	OutlineManager.ReduceCondition(39174) ,

	OutlineManager.ReduceCondition(39181) ,

	OutlineManager.ReduceCondition(39188) ,

	OutlineManager.ReduceCondition(39195) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(39202) ,

	OutlineManager.ReduceCondition(39211) ,

	OutlineManager.ReduceCondition(39220) ,

	OutlineManager.ReduceCondition(39229) ,

	OutlineManager.ReduceCondition(39238) ,

	OutlineManager.ReduceCondition(39247) ,

	OutlineManager.ReduceCondition(39256) ,

	OutlineManager.ReduceCondition(39265) ,

	OutlineManager.ReduceCondition(39274) ,

	OutlineManager.ReduceCondition(39283) ,

	OutlineManager.ReduceCondition(39292) ,

	OutlineManager.ReduceCondition(39301) ,

	OutlineManager.ReduceCondition(39310) ,

	OutlineManager.ReduceCondition(39319) ,

	OutlineManager.ReduceCondition(39328) ,

	OutlineManager.ReduceCondition(39337) ,

	OutlineManager.ReduceCondition(39346) ,

	OutlineManager.ReduceCondition(39355) ,

	OutlineManager.ReduceCondition(39364) ,

	OutlineManager.ReduceCondition(39373) ,

	OutlineManager.ReduceCondition(39382) ,

	OutlineManager.ReduceCondition(39391) ,

	OutlineManager.ReduceCondition(39400) ,

	OutlineManager.ReduceCondition(39409) ,

	OutlineManager.ReduceCondition(39418) ,

	OutlineManager.ReduceCondition(39427) ,

	OutlineManager.ReduceCondition(39436) ,

	OutlineManager.ReduceCondition(39445) ,

	OutlineManager.ReduceCondition(39454) ,

	OutlineManager.ReduceCondition(39463) ,

	OutlineManager.ReduceCondition(39472) ,

	OutlineManager.ReduceCondition(39481) ,

	OutlineManager.ReduceCondition(39490) ,

	OutlineManager.ReduceCondition(39499) ,

	OutlineManager.ReduceCondition(39508) ,

	OutlineManager.ReduceCondition(39517) ,

	OutlineManager.ReduceCondition(39526) ,

	OutlineManager.ReduceCondition(39535) ,

	OutlineManager.ReduceCondition(39544) ,

	OutlineManager.ReduceCondition(39553) ,

	OutlineManager.ReduceCondition(39562) ,

	OutlineManager.ReduceCondition(39571) ,

	OutlineManager.ReduceCondition(39580) ,

	OutlineManager.ReduceCondition(39589) ,

	OutlineManager.ReduceCondition(39598) ,

	OutlineManager.ReduceCondition(39607) ,

	OutlineManager.ReduceCondition(39616) ,

	OutlineManager.ReduceCondition(39625) ,

	OutlineManager.ReduceCondition(39634) ,

	OutlineManager.ReduceCondition(39643) ,

	OutlineManager.ReduceCondition(39652) ,

	OutlineManager.ReduceCondition(39661) ,

	OutlineManager.ReduceCondition(39670) ,

	OutlineManager.ReduceCondition(39679) ,

	OutlineManager.ReduceCondition(39688) ,

	OutlineManager.ReduceCondition(39697) ,

	OutlineManager.ReduceCondition(39706) ,

	OutlineManager.ReduceCondition(39715) ,

	OutlineManager.ReduceCondition(39724) ,

	OutlineManager.ReduceCondition(39733) ,

	OutlineManager.ReduceCondition(39742) ,

	OutlineManager.ReduceCondition(39751) ,

	OutlineManager.ReduceCondition(39760) ,

	OutlineManager.ReduceCondition(39769) ,

	OutlineManager.ReduceCondition(39778) ,

	OutlineManager.ReduceCondition(39787) ,

	OutlineManager.ReduceCondition(39796) ,

	OutlineManager.ReduceCondition(39805) ,

	OutlineManager.ReduceCondition(39814) ,

	OutlineManager.ReduceCondition(39823) ,

	OutlineManager.ReduceCondition(39832) ,

	OutlineManager.ReduceCondition(39841) ,

	OutlineManager.ReduceCondition(39850) ,

	OutlineManager.ReduceCondition(39859) ,

	OutlineManager.ReduceCondition(39868) ,

	OutlineManager.ReduceCondition(39877) ,

	OutlineManager.ReduceCondition(39886) ,

	OutlineManager.ReduceCondition(39895) ,

	OutlineManager.ReduceCondition(39904) ,

	OutlineManager.ReduceCondition(29085) ,

	OutlineManager.ReduceCondition(39913) ,

	OutlineManager.ReduceCondition(39922) ,

	OutlineManager.ReduceCondition(39931) ,

	OutlineManager.ReduceCondition(39940) ,

	OutlineManager.ReduceCondition(39949) ,

	OutlineManager.ReduceCondition(39958) ,

	OutlineManager.ReduceCondition(39967) ,

	OutlineManager.ReduceCondition(39976) ,

	OutlineManager.ReduceCondition(39985) ,

	OutlineManager.ReduceCondition(39994) ,

	OutlineManager.ReduceCondition(40003) ,

	OutlineManager.ReduceCondition(40012) ,

	OutlineManager.ReduceCondition(40021) ,

	OutlineManager.ReduceCondition(40030) ,

	OutlineManager.ReduceCondition(29085)
};

        /// <summary>
        /// SplitOutline
        /// </summary>
        internal static string[] SplitOutline(string fontMap)
        {
            // Allocates a new 256-slot array on every call, so a caller can overwrite its slots
            // without touching the static tables or another caller's copy. If no name matches,
            // this array is returned as it stands, with all 256 slots null.
            var result = new string[256];
            // Stays null unless one of the six comparisons below matches; the guard after them
            // tests this to choose between copying a table and returning the all-null result.
            string[] map = null;

            // Each branch compares the argument by value using string ==, which is ordinal and
            // case-sensitive, with a name freshly produced by ReduceCondition. The names are
            // computed one at a time until one matches, so selecting rootReason, the last branch,
            // costs six calls on every invocation. A null argument never equals a non-null name
            // and falls through every branch. If two names ever came out equal, the earlier branch
            // would always win and the later table could not be reached.
            if (fontMap == OutlineManager.ReduceCondition(35588))
            {
                // Inside this method the parameter fontMap hides the static field of the same
                // name, so the class-qualified name is needed. Plain fontMap here would mean the
                // string argument, and assigning a string to a string[] does not compile.
                map = ActivatorFactory.fontMap;
            }
            else if (fontMap == OutlineManager.ReduceCondition(35623))
            {
                // Chosen for ReduceCondition(35623). The table is bound by reference, not copied
                // here, so the loop below reads the live static array, including any slot changes
                // other code has made since initialization.
                map = pathPosition;
            }
            else if (fontMap == OutlineManager.ReduceCondition(35658))
            {
                // Chosen for ReduceCondition(35658). The result keeps this table's nulls, so slots
                // 0–31, 252–255 and the scattered upper null slots come back null exactly as for
                // an unmatched name.
                map = filterDisposed;
            }
            else if (fontMap == OutlineManager.ReduceCondition(1040))
            {
                // Chosen for ReduceCondition(1040). Worked case: the first three comparisons fail,
                // the fourth matches, and the loop then gives result[0] and result[9] the string
                // from ReduceCondition(29100), leaves result[1] through result[8] and result[10]
                // through result[31] null, and gives result[32] the ReduceCondition(29100) string
                // again.
                map = previousOutput;
            }
            else if (fontMap == OutlineManager.ReduceCondition(1073))
            {
                // Chosen for ReduceCondition(1073). Because this table and rootReason use
                // ReduceCondition(29085) instead of null as filler, a caller that treats null as
                // "no entry" will find an entry at every slot of the result.
                map = fontHeader;
            }
            else if (fontMap == OutlineManager.ReduceCondition(35695))
            {
                // Reached only after the five earlier names have been computed and rejected.
                // Selecting this table yields the ReduceCondition(29085) string in slots 0–31 and
                // 255, ReduceCondition(29100) in slot 32 and ReduceCondition(38444) in slot 33.
                map = rootReason;
            }


            // Keeps the copy loop from reading through a null map. An unrecognized or null name
            // therefore returns the untouched all-null result instead of throwing a
            // NullReferenceException.
            if (map != null)
            {
                // The fixed bound of 256 requires the chosen table to have at least 256 slots.
                // Each of the six selectable tables has exactly 256, so every slot is copied once.
                // A shorter table would throw IndexOutOfRangeException at its length, and any
                // slots past 255 would never be copied, as with namesMap's last two.
                for (int i = 0; i < 256; i++)
                {
                    // Copies references slot by slot. Strings are immutable, so both arrays can
                    // share the same instances. A later write to result[i] only replaces the
                    // reference in result, and a null slot is copied as null.
                    result[i] = map[i];
                }
            }
            // Always 256 slots long, whichever branch ran, so callers can index 0–255 without a
            // length check. They must still handle null slots, which come from the null-filled
            // tables or from an unmatched name.
            return result;
        }

        #endregion
    }
}
