/*
 * Represents a run of text tied to a font and picks how it is measured, split into lines and
 * written to a stream. ReferenceEditor holds the text, the font and a direction, and its virtual
 * operations do nothing or return zero, null or false. DialogEditor overrides them to work
 * directly on its stored string. The trim and append calls replace that string, so any later
 * measuring, line splitting or writing sees the changed text. NavigateAction is the entry point
 * that chooses which kind of object a caller receives.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class ReferenceEditor
    {
        protected PdfTextDirection sessionCount;
        protected string activePath;
        protected PdfFont filterInitialized;

        /// <summary>
        /// The string argument becomes the text and the font argument becomes the font. The
        /// direction always starts as left-to-right, and only the CheckActivator setter changes it
        /// afterwards.
        /// </summary>
        protected ReferenceEditor(string sessionCount, PdfFont activePath)
        {
            this.activePath = sessionCount;
            this.filterInitialized = activePath;
            this.sessionCount = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection CheckActivator
        {
            get
            {
                return this.sessionCount;
            }

            set
            {
                this.sessionCount = value;
            }
        }

        internal string ReduceMenu
        {
            get
            {
                return this.activePath;
            }
        }

        internal PdfFont NavigateEditor
        {
            get
            {
                return this.filterInitialized;
            }
        }

        /// <summary>
        /// The base versions of the trim and append hooks leave the text unchanged.
        /// </summary>
        internal virtual void EnableToolbar(char[] sessionCount)
        {
        }

        internal virtual void DisposeDialog(char[] sessionCount)
        {
        }

        internal virtual void BatchBuildAction(PaneFactory sessionCount)
        {
        }

        /// <summary>
        /// Measures with no per-character positions, so DialogEditor measures the whole string
        /// through the font.
        /// </summary>
        internal double LoadDialog()
        {
            return this.LoadDialog(null, true);
        }

        internal virtual double LoadDialog(double[] sessionCount, bool activePath)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection FindClient(PdfStringLayoutOptions sessionCount)
        {
            return null;
        }

        internal virtual PdfTextLine OpenAddin()
        {
            return null;
        }

        /// <summary>
        /// The base version writes nothing and returns false.
        /// </summary>
        internal virtual bool EnableForm(Stream sessionCount, byte[] activePath, byte[] filterInitialized, double parentQuery)
        {
            return false;
        }

        internal virtual void NavigateNode(Stream sessionCount, byte[] activePath, byte[] filterInitialized, string parentQuery, PdfTextRenderingMode optionsCollection, double parentFilter, double[] logToken, double urlSet, double lastNames)
        {
        }

        /// <summary>
        /// Picks the layout for a text run. Only when PaneFactory.EnableAction accepts the text and
        /// font is the text passed through TeltanexSet with the requested direction, and its result
        /// wrapped in a BuilderService. Otherwise the run becomes a DialogEditor, which keeps the
        /// default left-to-right direction.
        /// </summary>
        internal static ReferenceEditor NavigateAction(string sessionCount, PdfFont activePath, PdfTextDirection filterInitialized)
        {
            // A null font throws before the PaneFactory check runs. A null text is not checked
            // here.
            if (activePath == null)
            {
                throw new ArgumentNullException(PaneToken.SplitClient(82284));
            }

            if (PaneFactory.EnableAction(sessionCount, activePath))
            {
                var requestBackend = new TeltanexSet(sessionCount, activePath, filterInitialized).LoadDialog();
                return new BuilderService(requestBackend, filterInitialized);
            }

            return new DialogEditor(sessionCount, activePath);
        }
    }

    internal class DialogEditor : ReferenceEditor
    {
        internal DialogEditor(string sessionCount, PdfFont activePath)
            : base(sessionCount, activePath)
        {
        }

        /// <summary>
        /// Replaces the stored text. With a null or empty array, String.TrimStart removes leading
        /// whitespace.
        /// </summary>
        internal override void EnableToolbar(char[] sessionCount)
        {
            this.activePath = this.activePath.TrimStart(sessionCount);
        }

        internal override void DisposeDialog(char[] sessionCount)
        {
            this.activePath = this.activePath.TrimEnd(sessionCount);
        }

        internal override void BatchBuildAction(PaneFactory sessionCount)
        {
            // Only a ServerTree argument appends its DetachQueue value. Any other PaneFactory
            // leaves the text unchanged.
            ServerTree activePath = (object)sessionCount as ServerTree;

            if (activePath != null)
            {
                this.activePath += activePath.DetachQueue;
            }
        }

        internal override double LoadDialog(double[] sessionCount, bool activePath)
        {
            double filterInitialized = 0;

            // With no positions, the font's OpenView gives the width of the whole text in one
            // call.
            if (sessionCount == null || sessionCount.Length == 0)
            {
                filterInitialized = this.filterInitialized.OpenView(this.activePath);
            }
            else
            {
                // Each character's width is Size times GetCharWidth divided by 1000. For each
                // later character that has a position, the gap between its position and the end of
                // the previous character is also added. For example, with size 10, every width 500
                // (so 5 each), text "ab" and positions [0, 7], the total is 5 + 5 + (7 − 0 − 5) =
                // 12. That equals the last position plus its width, measured from positions[0].
                double parentQuery = sessionCount[0];
                double previousWidth = 0;

                for (int urlSet = 0; urlSet < this.activePath.Length; urlSet++)
                {
                    double lastNames = this.filterInitialized.Size * this.filterInitialized.GetCharWidth(this.activePath[urlSet]) / 1000;
                    filterInitialized += lastNames;

                    // Characters past the end of the positions array add only their own width.
                    if (urlSet > 0 && urlSet < sessionCount.Length)
                    {
                        double parentFilter = sessionCount[urlSet];

                        // A NaN position places the character straight after the previous one, so
                        // it adds no gap.
                        if (double.IsNaN(parentFilter))
                        {
                            parentFilter = parentQuery + previousWidth;
                        }

                        filterInitialized += parentFilter - parentQuery - previousWidth;
                        parentQuery = parentFilter;
                    }

                    previousWidth = lastNames;
                }
            }

            return filterInitialized;
        }

        internal override PdfTextLineCollection FindClient(PdfStringLayoutOptions sessionCount)
        {
            if (sessionCount == null)
            {
                throw new ArgumentNullException(PaneToken.SplitClient(82350));
            }

            // A zero or negative layout width is rejected before any line is built.
            if (sessionCount.Width <= 0)
            {
                throw new ArgumentOutOfRangeException(PaneToken.SplitClient(82409));
            }

            List<PdfTextLine> filterInitialized = new List<PdfTextLine>();
            List<string> parentQuery = AddinFactory.EnableToolbar(this.activePath, this.filterInitialized, sessionCount);

            for (int urlSet = 0; urlSet < parentQuery.Count; urlSet++)
            {
                // Each line gets a rectangle at the origin. Its width comes from OpenView on that
                // line's own string, and its height is the font's SplitLine.
                PdfTextLine lastNames = new AssistantDesigner(
                        parentQuery[urlSet],
                        this.filterInitialized,
                        new PdfVisualRectangle(0, 0, this.filterInitialized.OpenView(parentQuery[urlSet]), this.filterInitialized.SplitLine));

                filterInitialized.Add(lastNames);
            }

            return new PdfTextLineCollection(filterInitialized);
        }

        internal override PdfTextLine OpenAddin()
        {
            // Builds one line from the whole stored text as it stands now, without splitting or
            // trimming it.
            return new AssistantDesigner(
                this.activePath,
                this.filterInitialized,
                new PdfVisualRectangle(0, 0, this.filterInitialized.OpenView(this.activePath), this.filterInitialized.SplitLine));
        }

        internal override bool EnableForm(Stream sessionCount, byte[] activePath, byte[] filterInitialized, double parentQuery)
        {
            byte[] urlSet = null;

            // Whitespace is trimmed only for encoding; the stored text is unchanged.
            string lastNames = this.activePath.Trim();

            // A positive value selects the EditVector encoding, which takes the value as an extra
            // argument. Zero or a negative value uses the plain EnableAction encoding.
            if (parentQuery > 0)
            {
                urlSet = this.filterInitialized.EditVector(lastNames, parentQuery, this.filterInitialized.ShowBitmap);
            }
            else
            {
                urlSet = this.filterInitialized.EnableAction(lastNames, this.filterInitialized.ShowBitmap);
            }

            SymbolManager.CloseView(sessionCount, urlSet);
            // Always reports false after writing the encoded bytes.
            return false;
        }

        internal override void NavigateNode(Stream sessionCount, byte[] activePath, byte[] filterInitialized, string parentQuery, PdfTextRenderingMode optionsCollection, double parentFilter, double[] logToken, double urlSet, double lastNames)
        {
            // The font's ViewDrive gets the untrimmed text before encoding, so it sees the same
            // string that is encoded next.
            this.filterInitialized.ViewDrive(this.activePath);
            // Unlike EnableForm, this encodes the untrimmed text with an explicit encoding taken
            // from DialogLoader.RebuildSelection and the per-character positions in logToken.
            byte[] buffer = this.filterInitialized.EnableAction((PdfEncoding)DialogLoader.RebuildSelection, this.activePath, logToken, this.filterInitialized.ShowBitmap);
            // The rendering mode is passed as its integer value, together with the font's size,
            // character spacing and horizontal scaling.
            SymbolManager.SaveTextFile(sessionCount, buffer, parentQuery, this.filterInitialized.Size, (int)optionsCollection, this.filterInitialized.CharacterSpacing, this.filterInitialized.HorizontalScaling, parentFilter, urlSet, lastNames);
        }
    }

}
