/*
 * Holds a text run as a list of FileLoader fragments plus a direction, and turns it into lines for
 * layout or output. Measuring sums the fragments. NavigateGroup and FindPane feed the fragments
 * through a reader into a line: left-to-right runs use a TextFileFactory in list order, and other
 * directions use a DriveContext with a ReverseReader. Output builds a plain ProcessLoader over the
 * list in stored order.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;


namespace MivaFen.Xamarin.Mac
{
    internal class MethodQueue : MenuService
    {
	    private List<FileLoader> fragmentList;

        internal List<FileLoader> CheckDomain
        {
            get
            {
                return fragmentList;
            }
        }

        internal MethodQueue(List<FileLoader> fragments, PdfTextDirection direction)
            : base("", null)
        {
            fragmentList = fragments;
            this.activeOptions = direction;
        }

        internal override void BuildAspect(FileLoader fragment)
        {
            fragmentList.Add(fragment);
        }

        /// <summary>
        /// Drops leading fragments whose ClearBookmark is VectorInvoker.NodeSequence or
        /// VectorInvoker.parentFilter; trimChars is not consulted. OrderMenuItem does the same from
        /// the end of the list.
        /// </summary>
        internal override void CheckNode(char[] trimChars)
        {
            while (fragmentList.Count > 0 && (fragmentList[0].ClearBookmark == VectorInvoker.NodeSequence || fragmentList[0].ClearBookmark == VectorInvoker.parentFilter))
            {
                fragmentList.RemoveAt(0);
            }
        }

        internal override void OrderMenuItem(char[] trimChars)
        {
            while (fragmentList.Count > 0 && (fragmentList[fragmentList.Count - 1].ClearBookmark == VectorInvoker.NodeSequence || fragmentList[fragmentList.Count - 1].ClearBookmark == VectorInvoker.parentFilter))
            {
                fragmentList.RemoveAt(fragmentList.Count - 1);
            }
        }

        internal override double CheckVector(double[] positions, bool measureFlag)
        {
            double num = 0;
            for (int i = 0; i < fragmentList.Count; i++)
            {
                num += fragmentList[i].RebuildSolution(measureFlag);
            }
            return num;
        }

        /// <summary>
        /// Greedy line breaking: num is the width left on the current line, and flag is true while
        /// nothing has been added since the last break. Fragments with OrderProcess set always join
        /// the current line, and one whose ClearBookmark is VectorInvoker.parentFilter then forces
        /// a new line. Other fragments start a new line only when they exceed the space left and
        /// the line is not fresh, so an over-wide fragment still fills an empty line. Example:
        /// width 100 with widths 60 and 50: 60 fits, leaving 40, and 50 breaks.
        /// </summary>
        internal override PdfTextLineCollection NavigateGroup(PdfStringLayoutOptions layoutOptions)
        {
            List<PdfTextLine> list = new List<PdfTextLine>();
            ProcessLoader processLoader = null;
            FragmentReader reader = null;
            if (this.activeOptions == PdfTextDirection.LeftToRight)
            {
                processLoader = new TextFileFactory();
                reader = new ForwardReader(fragmentList);
            }
            else
            {
                processLoader = new DriveContext();
                reader = new ReverseReader(fragmentList);
            }
            list.Add(processLoader);
            double num = layoutOptions.Width;
            bool flag = true;
            FileLoader fragment = null;
            while ((fragment = reader.Next()) != null)
            {
                double num2 = fragment.RebuildSolution(true);
                if (fragment.OrderProcess)
                {
                    flag = false;
                    processLoader.DisableComponent(fragment);
                    num -= num2;
                    if (fragment.ClearBookmark == VectorInvoker.parentFilter)
                    {
                        processLoader = processLoader.RebuildSolution();
                        list.Add(processLoader);
                        num = layoutOptions.Width;
                        flag = true;
                    }
                    continue;
                }
                if (num2 > num && !flag)
                {
                    processLoader = processLoader.RebuildSolution();
                    list.Add(processLoader);
                    num = layoutOptions.Width;
                }
                processLoader.DisableComponent(fragment);
                num -= num2;
                flag = false;
            }
            return new PdfTextLineCollection(list);
        }

        internal override PdfTextLine FindPane()
        {
            ProcessLoader processLoader = null;
            FragmentReader reader = null;
            if (activeOptions == PdfTextDirection.LeftToRight)
            {
                processLoader = new TextFileFactory();
                reader = new ForwardReader(fragmentList);
            }
            else
            {
                processLoader = new DriveContext();
                reader = new ReverseReader(fragmentList);
            }
            FileLoader fragment = null;
            while ((fragment = reader.Next()) != null)
            {
                processLoader.DisableComponent(fragment);
            }
            return processLoader;
        }

        /// <summary>
        /// The fragments are written in stored order through a ProcessLoader, so its gap
        /// distribution for a positive width applies; the result is false.
        /// </summary>
        internal override bool RebuildSolution(System.IO.Stream stream, byte[] prefix, byte[] suffix, double width)
        {
            ProcessLoader processLoader = new ProcessLoader();
            for (int i = 0; i < this.fragmentList.Count; i++)
            {
                processLoader.DisableComponent(this.fragmentList[i]);
            }
            processLoader.FindPane(stream, prefix, suffix, width);
            return false;
        }

        /// <summary>
        /// The text state and font size come from the first fragment's font, so the list must hold
        /// at least one fragment. The content is then written with width 0, which makes
        /// ProcessLoader.FindPane skip gap distribution, before RegisterMenuItem closes the output.
        /// </summary>
        internal override void DisableComponent(System.IO.Stream stream, byte[] prefix, byte[] suffix, string fontName, PdfTextRenderingMode renderingMode, double wordSpacing, double[] glyphPositions, double leading, double textRise)
        {
            DockingPaneEditor.ViewPackage(stream, (int)renderingMode, this.fragmentList[0].AddStub.CharacterSpacing, this.fragmentList[0].AddStub.HorizontalScaling, wordSpacing, leading, textRise);
            DockingPaneEditor.DisconnectAssistant(stream, fontName, this.fragmentList[0].AddStub.Size);
            bool flag = RebuildSolution(stream, prefix, suffix, 0);
            DockingPaneEditor.RegisterMenuItem(stream);
        }

	    /// <summary>
	    /// Hands out fragments in list order, one per Next call, and returns null once the list is
	    /// exhausted.
	    /// </summary>
	    private class FragmentReader
	    {
		    protected List<FileLoader> fragments;

		    protected int position;

		    internal FragmentReader(List<FileLoader> fragments)
		    {
			    this.fragments = fragments;
			    position = 0;
		    }

		    internal virtual FileLoader Next()
		    {
			    FileLoader result = null;
			    if (position < fragments.Count)
			    {
				    result = fragments[position++];
			    }
			    return result;
		    }
	    }

        private class ForwardReader : FragmentReader
        {
            internal ForwardReader(List<FileLoader> fragments) : base(fragments)
            {
            }
        }

        /// <summary>
        /// Copies the list so the caller's list is untouched, reverses the copy, then reverses back
        /// each run of consecutive left-to-right fragments so that each run reads forward. Example:
        /// [L1, L2, R1, R2] becomes [R2, R1, L2, L1], then [R2, R1, L1, L2].
        /// </summary>
        private class ReverseReader : FragmentReader
        {
            internal ReverseReader(List<FileLoader> fragments) : base(fragments)
            {
                this.fragments = new List<FileLoader>();
                this.fragments.AddRange(fragments);
                this.fragments.Reverse();
                for (int i = 0; i < this.fragments.Count; i++)
                {
                    if (this.fragments[i].CheckDomain == PdfTextDirection.LeftToRight)
                    {
                        int num = i + 1;
                        while (num < this.fragments.Count && this.fragments[num].CheckDomain == PdfTextDirection.LeftToRight)
                        {
                            num++;
                        }
                        int num2 = num - i;
                        if (num2 > 1)
                        {
                            this.fragments.Reverse(i, num2);
                        }
                        // Moves past the run just handled; a single left-to-right fragment gives
                        // num2 of 1 and stays in place.
                        i += num2 - 1;
                    }
                }
            }
        }
    }
}
