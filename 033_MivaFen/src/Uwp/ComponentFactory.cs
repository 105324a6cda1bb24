/*
 * Looks up a string in one fixed table and returns the string at the same index in a second table,
 * or an empty string when there is no match.
 */
namespace MivaFen.Uwp
{
    internal partial class ComponentFactory
    {
        /// <summary>
        /// Source table searched by CloseEmulator. Its eight entries are compared whole and in
        /// order, and only the first three have a partner in childLock.
        /// </summary>
        private static string[] parentLine = { "r,[:U13N", "U&g6\\Pt[tp~t1Pd=r_m5c0kl|DELQ<:RL%OgaO\"x@`UD&FzU|'pY{Giz`]Yq",
                                                    "<9U?g@:9KUbk`DfIyMkp5@_d4F+dRXasV]Ai9?iB~Lf#9X7@z} zq~w!B&r@TS 5vrApPt)Jj(U|vk%d9\"Ca+%C|Y~>,z}XJ`m9z|LVC5'(zD+Q2c@|&v%'(\"y(1)qu:k%=Blw~7['<",
                                                    "GUcZl`!Bx% _=lv=kuTHqz]n+\"2CWa_ jUH#k!5hJTl|b~tz7Y]k4N/IqXZ_[m7J?{\"pX\\,ze<L\"C,9CjN$lS8.WK]^WndrpFz",
                                                    ".]Y%n5XJKSTf=Y6FEmvL~',XUa:_^E<u.p>CGY)#65%2*j1g]1{0<SqGOi-EE3\\ro3c\"'tn.,@Pk<K?M w&nCuwv{Jd%,gFG>A<bc",
                                                    "rS*6^K.>RD|.b{5b#dG2GokdodPm_G0,Dl?.I*a\"!LeW>;QKj\" ~PZT<_2GDy:({'YOJe_;:QB_:q~{+),j`,6LQI<:bt@.Ys&kY6",
                                                    "vs$K;]rQ%X\\@$lxzP \\*p5+hbSJF=}Az-Fu5^j zs?ac{ASauAoO@P.0kG:2vDWzTn0ysuG.K>J6KO?6hpcuz&,_pnRLR?&:{7!R5",
                                                    "8`9)-}=R8!.T%v^(@?(;Py2Ebvw=\"*q@='0c {7n9]~$ALd@_,w$PviPZJR~<;q<#g.Q0YwaI_~ip3i/.l?ot%wK1a2*nKm+=LI#AT"
                                                  };

	    /// <summary>
	    /// Result table: entry k is returned when the argument matches entry k of the source table.
	    /// </summary>
	    private static string[] childLock = { "'/ljM", "4>mu395<Y3oy6w;=s6ovR021O%*!s3g5p: #L", "C>[,ub $d!06\"<?s6l8@.6()`%J44fNjO #/p-" };

        internal static string CloseEmulator(string parentLine)
        {
            string result = "";

            // The class name is needed because the parameter hides the static field of the same
            // name. An argument that is null or matches no entry gives -1.
            int index = System.Array.IndexOf(ComponentFactory.parentLine, parentLine);
            // A match at index three or higher fails this bound, so the result stays empty.
            if (index >= 0 && index < childLock.Length)
            {
                result = childLock[index];
            }
            return result;
        }
    }
}
