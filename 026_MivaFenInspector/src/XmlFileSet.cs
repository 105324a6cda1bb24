/*
 * Splits the code values of each PathEditor into runs that share a character category, and wraps
 * each run as a Resource. AddProcess walks every editor's currentNode array in order and asks
 * BuildDomain to place each code by numeric range. It closes a run when the category changes in a
 * way its merge rule does not absorb. Each run's ServerType carries the run's category and a
 * CommandQueue chosen from the editor's userDataDisposed. The category is reset between editors,
 * so no run spans two of them.
 */
using MivaFen;

namespace MivaFen.Inspector
{
    using System.Collections.Generic;

    /// <summary>
    /// Collects what approach must be applied to a sequence of sections
    /// </summary>
    internal class XmlFileSet
    {
        /// <summary>
        /// Generates a sequence of approaches based on a collection of sections
        /// </summary>
        /// <param name="occupied">The collection of sections to be analyzed</param>
        /// <returns>A generic list of Approaches defining approaches to apply and indexes where these approaches need to be applied</returns>
        internal static List<Resource> AddProcess(List<PathEditor> occupied)
        {
            var approach = new List<Resource>();
            // Holds the category of the run being built; RequireInteraction marks a run with no
            // category yet, so the first code of each editor always joins it.
            ImageQueue cat = ImageQueue.RequireInteraction;
            var startIndex = new List<int>();

            for (int i = 0; i <= occupied.Count - 1; i++)
            {
                var boundaryList = occupied[i].currentNode;
                for (int iJ = 0; iJ <= boundaryList.Length - 1; iJ++)
                {
                    var newCat = BuildDomain(boundaryList[iJ], occupied[i].userDataDisposed);
                    // A code joins the current run if its category matches, if the run is still
                    // uncategorized, or if the code is a symbol. Trace with a target other than
                    // ProcessPage and codes [65, 1040]: 65 joins the empty run and cat becomes
                    // MenuEnabled. Then 1040 gives PullTemplate, which matches none of the three
                    // tests, so the run [65] is closed.
                    if (newCat == cat || (cat == ImageQueue.RequireInteraction || newCat == ImageQueue.MenuEnabled))
                    {
                        startIndex.Add(boundaryList[iJ]);
                    }
                    else
                    {
                        // Closes the current run under the category it had so far, then starts a
                        // new run holding only this code; startIndex is never empty here, because
                        // the run is reset to uncategorized at the start of each editor.
                        CommandQueue setting = occupied[i].userDataDisposed == DialogManager.EqualChild ? CommandQueue.Unpress : CommandQueue.Notified;
                        var setAssess = new ServerType(setting, cat, "");
                        var approval = new Resource(startIndex.ToArray(), setAssess);
                        approach.Add(approval);
                        startIndex.Clear();
                        startIndex.Add(boundaryList[iJ]);
                    }

                    // A code classed AbandonSetting can still close a run when it differs, but it
                    // leaves cat unchanged. The run it starts keeps the previous category, and
                    // later codes of that category join it.
                    if (newCat != ImageQueue.AbandonSetting)
                    {
                        cat = newCat;
                    }
                }

                // Emits the last open run of the editor. An editor with an empty currentNode array
                // still yields one Resource, with no indexes and the uncategorized category.
                CommandQueue queueAt = occupied[i].userDataDisposed == DialogManager.EqualChild ? CommandQueue.Unpress : CommandQueue.Notified;
                var putReveal = new ServerType(queueAt, cat, "");
                var priority = new Resource(startIndex.ToArray(), putReveal);
                approach.Add(priority);
                startIndex.Clear();
                // Resetting here lets the next editor's first code open a fresh run instead of
                // being compared with this editor's last category.
                cat = ImageQueue.RequireInteraction;
            }

            return approach;
        }

        /// <summary>
        /// Determines exclusion category based on code provided
        /// </summary>
        /// <param name="profileMirror">The Unicode code of the current character</param>
        /// <param name="renderTarget">A value indicating whether to aim at letters or symbols</param>
        /// <returns>An exclusion category appropriate for the character</returns>
        private static ImageQueue BuildDomain(int profileMirror, DialogManager renderTarget)
        {
            ImageQueue cat = ImageQueue.RequireInteraction; // uncategorized
            // The operators & and | here do not short-circuit, and & binds tighter than |, so a &
            // b | c & d reads as (a & b) | (c & d). The branches are tested in order and the first
            // match wins. In the first range, renderTarget ProcessPage yields EmitAssess and any
            // other target yields PullTemplate.
            if (profileMirror >= 1024 & profileMirror <= 1279)
            {
                // cyrillic
                if (renderTarget == DialogManager.ProcessPage)
                {
                    cat = ImageQueue.EmitAssess;
                }
                else
                {
                    cat = ImageQueue.PullTemplate;
                }
            }
            else if (profileMirror >= 880 & profileMirror <= 1023 | profileMirror >= PaneScopeAspectDesigner.HideSolution(1401837) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1401841))
            {
                cat = ImageQueue.RemoveSlider; // greek
            }
            else if (profileMirror >= 0 & profileMirror <= 127 | (profileMirror >= 160 & profileMirror <= 191) | profileMirror == 215 | profileMirror == 247 | (profileMirror >= 9632 & profileMirror <= 10101) | (profileMirror >= 10132 & profileMirror <= 10223))
            {
                // Covers the ASCII range 0 to 127, the range 160 to 191, two single codes and two
                // higher ranges. Because AddProcess lets MenuEnabled codes join any run, these
                // codes never split a run by themselves.
                cat = ImageQueue.MenuEnabled; // mostly symbols
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1401925) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1401929) | profileMirror >= PaneScopeAspectDesigner.HideSolution(1401933) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1401937) | profileMirror >= PaneScopeAspectDesigner.HideSolution(1401941) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1401945))
            {
                cat = ImageQueue.DrawnGenerate; // right-left
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1401965) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1401969))
            {
                // From here on, both the range bounds and the resulting category come from
                // HideSolution calls, cast to ImageQueue. The category is whatever value that call
                // returns, not a named member.
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1401981);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1401985) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1401989))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402001);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402005) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402009))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402021);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402025) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402029))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402041);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402045) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402049))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402061);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402065) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402069))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402081);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402085) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402089))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402101);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402105) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402109))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402121);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402125) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402129))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402141);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402145) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402149))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402161);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402165) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402169) | profileMirror >= PaneScopeAspectDesigner.HideSolution(1402173) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402177) | profileMirror >= PaneScopeAspectDesigner.HideSolution(1402181) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402185))
            {
                cat = (ImageQueue)PaneScopeAspectDesigner.HideSolution(1402201);
            }
            else if (profileMirror >= PaneScopeAspectDesigner.HideSolution(1402205) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402209) | profileMirror >= PaneScopeAspectDesigner.HideSolution(1402213) & profileMirror <= PaneScopeAspectDesigner.HideSolution(1402217))
            {
                cat = ImageQueue.StayOctave;
            }

            // Codes matching no range stay RequireInteraction. In AddProcess such a code closes a
            // categorized run, and because it then leaves cat uncategorized, the next code joins
            // its run whatever that code's category.
            return cat;
        }
    }
}
