/*
 * Renders a parsed node tree as PDF drawing operations inside this form XObject. RenderSvgDrawing
 * runs the work at most once per instance and passes the root node to ExitResource. ExitResource
 * sizes the form from the root's attributes and hands each child to IncreaseStore, which walks the
 * tree depth first. For each node it runs a pre step, a draw step, the children, then a post step,
 * each picked by the node's UpdateXmlFile string from one of three lookup tables built lazily into
 * fields on PageTable. Pre and post steps are paired so every graphics-state save is matched by a
 * restore, and the lastNode dictionary records which nodes saved state. Path-data strings are
 * parsed by DeployFunction and CloneActivator, and clip paths are built by GenerateEmulator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Svg
{
    /// <summary>
    /// Represents SVG drawing object.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {
        /// <summary>
        /// Reports whether RenderSvgDrawing has already run; it reads the same flag that guards
        /// that method.
        /// </summary>
        internal bool SavePartition
        {
            get
            {
                return this.cancelMap;
            }
        }

        /// <summary>
        /// Renders SVG drawing (static snapshot of SVG drawing).
        /// </summary>
        public void RenderSvgDrawing()
        {
            // The flag is set before drawing starts, so a second call does nothing even if the
            // first call stops partway through with an exception.
            if (this.cancelMap == false)
            {
                this.cancelMap = true;
                ExitResource(timerID.DisposeGroup);
            }
        }

        /// <summary>
        /// Draws SVG drawing.
        /// </summary>
        private void ExitResource(MivaFen.Xamarin.Android.ToolboxStream queryCache)
        {
            // The root node yields two target sizes (padParameter, threadParameter) and four
            // numbers from a separate attribute; the third minus the first and the fourth minus
            // the second give the content spans that the sizes are compared with. Each of the four
            // numbers stays 0.0 unless parsed.
            double contextSpan = 0.0;
            double storagePath = 0.0;
            double screenSpan = 0.0;
            double minTableParameter = 0.0;
            bool flagScan = false;
            bool flagName = false;

            // CloneStream returns 0.0 when the attribute gives no value and sets the out flag;
            // when the flag is true the code below treats the value as a percentage of the content
            // span.
            double padParameter = MivaFen.Xamarin.Android.PageTree.CloneStream(queryCache, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270196)), 0.0, out flagScan);
            double threadParameter = MivaFen.Xamarin.Android.PageTree.CloneStream(queryCache, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270207)), 0.0, out flagName);

            string value = string.Empty;
            // The four-number string is split on spaces and commas with empty entries dropped, so
            // "0, 0, 400, 200" yields four items. With fewer than four items nothing is parsed and
            // both spans stay zero. Invariant culture makes '.' the decimal separator whatever the
            // device locale.
            bool flag = queryCache.BuildServer.TryGetValue(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270220)), out value);
            if (value != null)
            {
                string[] viewXmlFile = value.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (viewXmlFile.Length >= 4)
                {
                    bool flagHandle = Double.TryParse(viewXmlFile[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out contextSpan);
                    Double.TryParse(viewXmlFile[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out minTableParameter);
                    bool flagMask = Double.TryParse(viewXmlFile[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out storagePath);
                    bool flagPath = Double.TryParse(viewXmlFile[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out screenSpan);
                }
            }

            // A missing or non-positive size falls back to the content span: with items 0 0 400
            // 200 and no size, padParameter becomes 400.
            if (padParameter <= 0)
            {
                padParameter = storagePath - contextSpan;
            }
            else if (flagScan)
            {
                // Percentage case: a size of 50 with the flag set and a span of 400 gives 50 * 400
                // / 100 = 200.
                padParameter = padParameter * (storagePath - contextSpan) / 100;
            }

            if (threadParameter <= 0)
            {
                threadParameter = screenSpan - minTableParameter;
            }
            else if (flagName)
            {
                threadParameter = threadParameter * (screenSpan - minTableParameter) / 100;
            }

            // Nothing is drawn and no BBox is written unless both final sizes are positive, so a
            // root with no sizes and no four-number attribute produces an empty form.
            if (padParameter > 0 && threadParameter > 0)
            {
                // The bounding box starts at the origin and spans the computed target size, e.g.
                // [0 0 200 100].
                double[] viewImage = new double[] { 0, 0, padParameter, threadParameter };
                MivaFen.Core.Cos.PdfCosArray portManager = new MivaFen.Core.Cos.PdfCosArray(viewImage);
                contentStreamContainer[MivaFen.Core.PdfNames.BBox] = portManager;
                // A fresh PdfBlockStream replaces the graphics' internal stream before
                // BookmarkContext.CloneXmlFile is given the size, so that call sees an empty
                // stream rather than earlier content.
                this.Graphics.GenerateCondition.InternalStream = new MivaFen.Core.PdfBlockStream();
                MivaFen.Xamarin.Android.BookmarkContext.CloneXmlFile(this.Graphics.GenerateCondition.InternalStream, 0, 0, padParameter, threadParameter, 0);

                // Children draw straight onto this form's graphics unless both spans are positive,
                // in which case they are redirected to a nested form below.
                MivaFen.Graphics.PdfGraphics maskFrame = this.Graphics;
                // Scales the target size over the content span. Example: sizes 200x100 and spans
                // 400x200 give a scale of 0.5 on both axes.
                if (storagePath - contextSpan > 0 && screenSpan - minTableParameter > 0)
                {
                    //SCALE ADD
                    this.Graphics.ScaleTransform(padParameter / (storagePath - contextSpan), threadParameter / (screenSpan - minTableParameter));

                    // The nested form is sized to the unscaled content span and placed at the
                    // origin. Because the scale transform is already active, drawing it at its own
                    // width and height maps it onto the target size.
                    PdfFormXObject cacheFolder = new PdfFormXObject(storagePath - contextSpan, screenSpan - minTableParameter);
                    this.Graphics.DrawFormXObject(cacheFolder, 0, 0, cacheFolder.Width, cacheFolder.Height);
                    maskFrame = cacheFolder.Graphics;
                }

                // Only the root's children enter the recursive walk; the root itself goes through
                // none of the pre, draw or post tables.
                for (int i = 0; i < queryCache.ChangeNetwork.Count; i++)
                {
                    IncreaseStore(maskFrame, queryCache.ChangeNetwork[i]);
                }
            }
        }

        /// <summary>
        /// Depth-first walk over one node and its subtree. The order pre step, draw step, children,
        /// post step matters: the pre step may save graphics state and apply a transform or clip
        /// that the children inherit, and the post step restores it only after the whole subtree is
        /// drawn.
        /// </summary>
        private void IncreaseStore(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            // Nodes whose SelectDomain equals DockingPaneLoader.session, or whose
            // ChangeTextFile.LoadDevice matches either of two strings, are skipped together with
            // their whole subtree.
            if (session.SelectDomain == MivaFen.Xamarin.Android.DockingPaneLoader.session
                || session.ChangeTextFile.LoadDevice == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270235)
                || session.ChangeTextFile.LoadDevice == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270244))
            {
                return;
            }

            // For one node kind the node is replaced by what PageTree.SplitEmulator returns for a
            // reference attribute; a null result skips the node and its children.
            if (session.ChangeTextFile.LoadDevice == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270261))
            {
                session = MivaFen.Xamarin.Android.PageTree.SplitEmulator(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270268)));
            }

            if (session != null)
            {
                DisablePartition(queryCache, session);
                InsertImage(queryCache, session);
                for (int i = 0; i < session.ChangeNetwork.Count; i++)
                {
                    IncreaseStore(queryCache, session.ChangeNetwork[i]);
                }
                DisableAddin(queryCache, session);
            }
        }

        /// <summary>
        /// Pre step. UpdateXmlFile selects a handler from the first table; a null key or a key not
        /// in the table does nothing, so unknown node kinds still get their children drawn by
        /// IncreaseStore.
        /// </summary>
        private void DisablePartition(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            string pageContext = session.ChangeTextFile.UpdateXmlFile;
            if (pageContext != null)
            {
                // The table is built on first use and stored in a PageTable field, so every later
                // node and every instance of this class reuses the same dictionary.
                if (MivaFen.Xamarin.Android.PageTable.activeOutputAndsession == null)
                {
                    // Ten keys map to indices 0 to 9. DisableAddin builds the same keys with the
                    // same indices, which is how each pre handler here lines up with its post
                    // handler there.
                    Dictionary<string, int> operators = new Dictionary<string, int>(10);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270134), 0);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(75504), 1);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270289), 2);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(63578), 3);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270298), 4);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270313), 5);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270322), 6);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270339), 7);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270354), 8);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(143300), 9);
                    MivaFen.Xamarin.Android.PageTable.activeOutputAndsession = operators;
                }
                int seedImage;
                if (MivaFen.Xamarin.Android.PageTable.activeOutputAndsession.TryGetValue(pageContext, out seedImage))
                {
                    switch (seedImage)
                    {
                        case 0:
                            // Index 0 always saves graphics state (SplitReference), matching
                            // EditLine at index 0 in the post table, which always restores.
                            SplitReference(queryCache, session);
                            break;
                        case 1:
                            // Index 1 always saves state and may apply a matrix and clip
                            // (AddPane); ExtractOutline at the same post index restores it.
                            AddPane(queryCache, session);
                            break;
                        case 2:
                            // Indices 2 to 9 all reach CheckStore, which saves state only when
                            // there is a matrix or clip to apply and records the node in lastNode
                            // so the matching post step knows to restore.
                            FreeCommand(queryCache, session);
                            break;
                        case 3:
                            UpdateTemplate(queryCache, session);
                            break;
                        case 4:
                            ConnectActivity(queryCache, session);
                            break;
                        case 5:
                            CleanControl(queryCache, session);
                            break;
                        case 6:
                        // Indices 6 and 7 fall through to one handler; the post table pairs the
                        // same two indices in the same way.
                        case 7:
                            ListDatabase(queryCache, session);
                            break;
                        case 8:
                            ReduceQueue(queryCache, session);
                            break;
                        case 9:
                            AddDomain(queryCache, session);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draw step. It uses the same lazy-table pattern as DisablePartition, but the mapped
        /// handlers emit the node's own shape or text rather than managing graphics state.
        /// </summary>
        private void InsertImage(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            string pageContext = session.ChangeTextFile.UpdateXmlFile;
            if (pageContext != null)
            {
                if (MivaFen.Xamarin.Android.PageTable.currentFontAndsession == null)
                {
                    // Nine keys: the 75504 key from the pre and post tables is absent, so the
                    // indices shift. For example, the 270289 key is index 2 in the pre and post
                    // tables but index 1 here, selecting QuoteResource.
                    Dictionary<string, int> operators = new Dictionary<string, int>(9);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270134), 0);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270289), 1);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(63578), 2);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270298), 3);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270313), 4);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270322), 5);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270339), 6);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270354), 7);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(143300), 8);
                    MivaFen.Xamarin.Android.PageTable.currentFontAndsession = operators;
                }
                int seedImage;
                if (MivaFen.Xamarin.Android.PageTable.currentFontAndsession.TryGetValue(pageContext, out seedImage))
                {
                    switch (seedImage)
                    {
                        case 0:
                            // Index 0 shares its key with SplitReference in the pre table, so for
                            // that node kind state is saved first, FormatPackage sets the clip and
                            // view transform for the children, and EditLine restores afterwards.
                            FormatPackage(queryCache, session);
                            break;
                        case 1:
                            QuoteResource(queryCache, session);
                            break;
                        case 2:
                            ViewView(queryCache, session);
                            break;
                        case 3:
                            TestProject(queryCache, session);
                            break;
                        case 4:
                            HideImage(queryCache, session);
                            break;
                        case 5:
                            // Indices 5 and 6 share DeleteAddin; only the second passes true,
                            // which closes the point list into a loop.
                            DeleteAddin(queryCache, session, false);
                            break;
                        case 6:
                            DeleteAddin(queryCache, session, true);
                            break;
                        case 7:
                            FormatMethod(queryCache, session);
                            break;
                        case 8:
                            CloseMenuItem(queryCache, session);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Post step, the mirror of DisablePartition: identical keys and indices, with each handler
        /// undoing what the pre handler at the same index did.
        /// </summary>
        private void DisableAddin(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            string pageContext = session.ChangeTextFile.UpdateXmlFile;
            if (pageContext != null)
            {
                if (MivaFen.Xamarin.Android.PageTable.firstNameAndsession == null)
                {
                    // Must keep the same key-to-index mapping as the pre table; if an index moved
                    // in only one table, a save and its restore would land on different node kinds
                    // and the graphics-state stack would drift.
                    Dictionary<string, int> operators = new Dictionary<string, int>(10);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270134), 0);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(75504), 1);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270289), 2);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(63578), 3);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270298), 4);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270313), 5);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270322), 6);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270339), 7);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270354), 8);
                    operators.Add(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(143300), 9);
                    MivaFen.Xamarin.Android.PageTable.firstNameAndsession = operators;
                }
                int seedImage;
                if (MivaFen.Xamarin.Android.PageTable.firstNameAndsession.TryGetValue(pageContext, out seedImage))
                {
                    switch (seedImage)
                    {
                        case 0:
                            EditLine(queryCache, session);
                            break;
                        case 1:
                            ExtractOutline(queryCache, session);
                            break;
                        case 2:
                            FormatTreeNode(queryCache, session);
                            break;
                        case 3:
                            DisableDialog(queryCache, session);
                            break;
                        case 4:
                            ReduceCondition(queryCache, session);
                            break;
                        case 5:
                            ClearXmlFile(queryCache, session);
                            break;
                        case 6:
                        case 7:
                            DeleteOptions(queryCache, session);
                            break;
                        case 8:
                            InsertConnection(queryCache, session);
                            break;
                        case 9:
                            CloseBitmap(queryCache, session);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves state unconditionally because ExtractOutline restores unconditionally. A matrix
        /// from PageTree.ResolveBitmap is multiplied into the current transform, then an optional
        /// clip node found by PageTree.LoadDevice is applied through GenerateEmulator.
        /// </summary>
        private void AddPane(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            queryCache.SaveGraphicsState();
            PdfMatrix portImage = MivaFen.Xamarin.Android.PageTree.ResolveBitmap(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270363)));
            if (portImage != null)
            {
                // The matrix is applied before the clip, so clip geometry is interpreted in the
                // transformed coordinate system.
                queryCache.MultiplyTransform(portImage.M11, portImage.M12, portImage.M21, portImage.M22, portImage.TX, portImage.TY);
            }
            MivaFen.Xamarin.Android.ToolboxStream resetField = MivaFen.Xamarin.Android.PageTree.LoadDevice(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270382)));
            if (resetField != null)
            {
                this.GenerateEmulator(queryCache, session, resetField);
            }
        }

        /// <summary>
        /// Unconditional restore paired with AddPane's unconditional save.
        /// </summary>
        private void ExtractOutline(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            queryCache.RestoreGraphicsState();
        }

        /// <summary>
        /// Same as AddPane but with no matrix: always saves, then applies the optional clip.
        /// EditLine is its unconditional restore.
        /// </summary>
        private void SplitReference(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            queryCache.SaveGraphicsState();
            MivaFen.Xamarin.Android.ToolboxStream resetField = MivaFen.Xamarin.Android.PageTree.LoadDevice(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270382)));
            if (resetField != null)
            {
                this.GenerateEmulator(queryCache, session, resetField);
            }
        }

        /// <summary>
        /// Sets up the coordinate system for a nested viewport: clips to a rectangle of the node's
        /// two sizes at the origin, then maps the four-number content box into that rectangle with
        /// either a uniform scale plus offset or a per-axis stretch. Nothing drawn here is visible;
        /// the effect is on the children, and the saved state is restored by the paired post step.
        /// </summary>
        private void FormatPackage(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            double padParameter = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270196)), 0.0);
            double threadParameter = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270207)), 0.0);

            PdfPath DownloadData = new PdfPath();
            DownloadData.AddRectangle(0, 0, padParameter, threadParameter);
            // The clip is set even when the content box below is missing or has non-positive
            // spans.
            queryCache.SetClip(DownloadData);

            string value = string.Empty;
            bool flag = session.BuildServer.TryGetValue(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270220)), out value);
            if (value != null)
            {
                // The string is split on single spaces and commas without dropping empty entries,
                // and items 0 to 3 are read directly. Unlike ExitResource, a failed TryParse here
                // leaves that number at zero.
                string[] viewXmlFile = value.Split(new char[] { ' ', ',' });
                double contextSpan = 0.0;
                Double.TryParse(viewXmlFile[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out contextSpan);

                double minTableParameter = 0.0;
                Double.TryParse(viewXmlFile[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out minTableParameter);

                double storagePath = 0.0;
                Double.TryParse(viewXmlFile[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out storagePath);

                double screenSpan = 0.0;
                Double.TryParse(viewXmlFile[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out screenSpan);

                // With a non-positive span in either axis no transform is applied, so the children
                // draw in the clipped but unscaled space.
                if (storagePath - contextSpan > 0 && screenSpan - minTableParameter > 0)
                {
                    double WriteMode = storagePath - contextSpan;
                    double PackageManager = screenSpan - minTableParameter;

                    // Starts true so the per-axis stretch at the end applies unless an alignment
                    // value below switches to uniform scaling.
                    bool flagPath = true;

                    string preserveCount = string.Empty;
                    // The alignment string is split on spaces. With three or more tokens the
                    // second and third are used; with two, the first is either the 270458 marker,
                    // in which case only the second counts, or the two tokens are alignment and
                    // mode; with one token it is the alignment alone.
                    bool flagStore = session.BuildServer.TryGetValue(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270401)), out preserveCount);
                    if (preserveCount != null)
                    {
                        string[] shadowImage = preserveCount.Split(new char[] { ' ' });
                        string canvasPath = MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270440);
                        string fontOption = MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270449);
                        if (shadowImage.Length >= 3)
                        {
                            canvasPath = shadowImage[1].Trim();
                            fontOption = shadowImage[2].Trim();
                        }
                        else if (shadowImage.Length == 2)
                        {
                            if (shadowImage[0].Trim() == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270458))
                            {
                                canvasPath = shadowImage[1].Trim();
                            }
                            else
                            {
                                canvasPath = shadowImage[0].Trim();
                                fontOption = shadowImage[1].Trim();
                            }
                        }
                        else if (shadowImage.Length == 1)
                        {
                            canvasPath = shadowImage[0].Trim();
                        }

                        // Uniform scaling is used only when the alignment differs from the 270440
                        // default and is not empty; otherwise the stretch at the end applies.
                        if (canvasPath != MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270440) && canvasPath != string.Empty)
                        {
                            flagPath = false;
                            // CloneServer is the viewport's width-to-height ratio and portHandle
                            // the content's; comparing them tells which axis limits a uniform
                            // scale.
                            double CloneServer = padParameter / threadParameter;
                            double portHandle = WriteMode / PackageManager;

                            // Per-axis scale factors: target size over content span. The smaller
                            // factor fits the content entirely inside the viewport, while the
                            // larger one fills it and lets the content overflow on one axis.
                            double bufferSpan = padParameter / WriteMode;
                            double resetWindow = threadParameter / PackageManager;

                            // Content relatively wider than the viewport: bufferSpan is the
                            // smaller factor, so fitting leaves spare space vertically and filling
                            // overflows horizontally. The else branch is the mirror case.
                            if (portHandle > CloneServer)
                            {
                                // A mode equal to the 270449 default picks the smaller factor
                                // (fit); any other mode picks the larger (fill).
                                if (fontOption == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270449))
                                {
                                    // Example: viewport 200x100, spans 400x100. The ratios are 2
                                    // and 4, bufferSpan is 0.5 and resetWindow 1, so the scale is
                                    // 0.5 and the scaled height is 50, leaving 50 spare.
                                    double contextImage = Math.Min(bufferSpan, resetWindow);

                                    if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270520)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270537)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270554))
                                    {
                                        // One group of three alignment values offsets by half the
                                        // spare height (25 in the example above) and another by
                                        // all of it (50); any other value leaves the content at
                                        // the top.
                                        queryCache.TranslateTransform(0, (threadParameter - contextImage * PackageManager) / 2);
                                    }
                                    else if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270571)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270588)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270605))
                                    {
                                        queryCache.TranslateTransform(0, threadParameter - contextImage * PackageManager);
                                    }

                                    // The translation is applied before the scale, so the offset
                                    // is in viewport units rather than content units.
                                    queryCache.ScaleTransform(contextImage, contextImage);
                                }
                                else
                                {
                                    // Fill case: the larger factor makes the width overflow, so
                                    // the offset computed below is negative and shifts content
                                    // left by half or all of the overflow.
                                    double cachePath = Math.Max(bufferSpan, resetWindow);

                                    if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270486)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270537)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270588))
                                    {
                                        // Horizontal offsets use a different pair of three-value
                                        // groups than the vertical ones; the 270537 value appears
                                        // in both middle groups and 270605 in both far groups.
                                        queryCache.TranslateTransform((padParameter - cachePath * WriteMode) / 2, 0);
                                    }
                                    else if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270503)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270554)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270605))
                                    {
                                        queryCache.TranslateTransform(padParameter - cachePath * WriteMode, 0);
                                    }

                                    queryCache.ScaleTransform(cachePath, cachePath);
                                }

                            }
                            else
                            {
                                if (fontOption == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270449))
                                {
                                    // Content relatively taller or equal: fitting now leaves spare
                                    // space horizontally, so the offsets move along x.
                                    double activeImage = Math.Min(bufferSpan, resetWindow);

                                    if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270486)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270537)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270588))
                                    {
                                        queryCache.TranslateTransform((padParameter - activeImage * WriteMode) / 2, 0);
                                    }
                                    else if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270503)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270554)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270605))
                                    {
                                        queryCache.TranslateTransform(padParameter - activeImage * WriteMode, 0);
                                    }

                                    queryCache.ScaleTransform(activeImage, activeImage);
                                }
                                else
                                {
                                    // Filling a relatively tall box overflows vertically, so the
                                    // offsets move along y and are zero or negative.
                                    double capabilityData = Math.Max(bufferSpan, resetWindow);

                                    if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270520)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270537)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270554))
                                    {
                                        queryCache.TranslateTransform(0, (threadParameter - capabilityData * PackageManager) / 2);
                                    }
                                    else if (canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270571)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270588)
                                       || canvasPath == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270605))
                                    {
                                        queryCache.TranslateTransform(0, threadParameter - capabilityData * PackageManager);
                                    }

                                    queryCache.ScaleTransform(capabilityData, capabilityData);
                                }

                            }
                        }
                    }
                    // Per-axis stretch: viewport 200x100 with spans 400x400 gives scales 0.5 and
                    // 0.25, distorting the aspect ratio.
                    if (flagPath)
                    {
                        queryCache.ScaleTransform(padParameter / (storagePath - contextSpan), threadParameter / (screenSpan - minTableParameter));
                    }
                }
            }
        }

        private void EditLine(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            queryCache.RestoreGraphicsState();
        }

        /// <summary>
        /// FreeCommand, UpdateTemplate, ConnectActivity, CleanControl, ListDatabase, ReduceQueue
        /// and AddDomain all delegate to CheckStore, so these pre-step node kinds share one
        /// conditional save.
        /// </summary>
        private void FreeCommand(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            CheckStore(queryCache, session);
        }

        /// <summary>
        /// Draws a rectangle, rounded when either corner radius is positive. Position, size and the
        /// two radii each default to 0.0 when the attribute is absent.
        /// </summary>
        private void QuoteResource(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            double oddHandle = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(130947)), 0.0);
            double evenHandle = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(131124)), 0.0);
            double ConformDlg = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270196)), 0.0);
            double useEnviron = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270207)), 0.0);
            double cursorX = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270622)), 0.0);
            double rectColumn = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270627)), 0.0);

            PdfPen rectanglePen = null;
            PdfBrush subscriptLibrary = null;
            // PageTree.SelectControl supplies the pen and brush for this node, given the shape's
            // bounding rectangle; either may come back null, and both are passed on as they are.
            MivaFen.Xamarin.Android.PageTree.SelectControl(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270632)), addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270645)), new PdfVisualRectangle(oddHandle, evenHandle, ConformDlg, useEnviron), out rectanglePen, out subscriptLibrary);

            // A non-positive width or height draws nothing.
            if (ConformDlg > 0 && useEnviron > 0)
            {
                if (cursorX > 0 || rectColumn > 0)
                {
                    // A missing radius copies the other one, so only rx=6 gives a 6 by 6 corner.
                    if (cursorX <= 0)
                    {
                        cursorX = rectColumn;
                    }
                    if (rectColumn <= 0)
                    {
                        rectColumn = cursorX;
                    }

                    // Radii are clamped to half the size so corners cannot overlap: width 10 with
                    // rx 8 becomes rx 5.
                    if (cursorX > ConformDlg / 2)
                    {
                        cursorX = ConformDlg / 2;
                    }
                    if (rectColumn > useEnviron / 2)
                    {
                        rectColumn = useEnviron / 2;
                    }

                    // DrawRoundRectangle takes the corner width and height rather than radii,
                    // hence the doubling.
                    queryCache.DrawRoundRectangle(rectanglePen, subscriptLibrary, oddHandle, evenHandle, ConformDlg, useEnviron, cursorX * 2, rectColumn * 2);
                }
                else
                {
                    queryCache.DrawRectangle(rectanglePen, subscriptLibrary, oddHandle, evenHandle, ConformDlg, useEnviron);
                }
            }
        }

        /// <summary>
        /// FormatTreeNode, DisableDialog, ReduceCondition, ClearXmlFile, DeleteOptions,
        /// InsertConnection and CloseBitmap delegate to DisconnectBookmark, the conditional restore
        /// paired with CheckStore.
        /// </summary>
        private void FormatTreeNode(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            DisconnectBookmark(queryCache, session);
        }

        private void UpdateTemplate(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            CheckStore(queryCache, session);
        }

        /// <summary>
        /// Draws a circle from a centre and one radius as an ellipse in its bounding box.
        /// </summary>
        private void ViewView(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            double QuickCanvas = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270654)), 0.0);
            double formBuilder = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270659)), 0.0);
            double actionKeyboard = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(107954)), 0.0);

            PdfPen restBehavior = null;
            PdfBrush fontExpression = null;
            // Bounding box from the centre minus the radius with side 2r: centre (50,40) and r=10
            // give (40,30,20,20). The same box is given to SelectControl before the size check.
            MivaFen.Xamarin.Android.PageTree.SelectControl(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270632)), addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270645)), new PdfVisualRectangle(QuickCanvas - actionKeyboard, formBuilder - actionKeyboard, 2 * actionKeyboard, 2 * actionKeyboard), out restBehavior, out fontExpression);

            // A zero or negative radius skips drawing, although pen and brush were already
            // resolved.
            if (actionKeyboard > 0)
            {
                queryCache.DrawEllipse(restBehavior, fontExpression, QuickCanvas - actionKeyboard, formBuilder - actionKeyboard, 2 * actionKeyboard, 2 * actionKeyboard);
            }
        }

        private void DisableDialog(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            DisconnectBookmark(queryCache, session);
        }

        private void ConnectActivity(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            CheckStore(queryCache, session);
        }

        /// <summary>
        /// Ellipse with separate horizontal and vertical radii, laid out the same way as ViewView's
        /// box.
        /// </summary>
        private void TestProject(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            double QuickCanvas = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270654)), 0.0);
            double formBuilder = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270659)), 0.0);
            double actionKeyboard = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270622)), 0.0);
            double whereOrQuery = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270627)), 0.0);

            PdfPen restBehavior = null;
            PdfBrush fontExpression = null;
            MivaFen.Xamarin.Android.PageTree.SelectControl(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270632)), addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270645)), new PdfVisualRectangle(QuickCanvas - actionKeyboard, formBuilder - whereOrQuery, 2 * actionKeyboard, 2 * whereOrQuery), out restBehavior, out fontExpression);

            // Only the horizontal radius is tested before drawing.
            if (actionKeyboard > 0)
            {
                queryCache.DrawEllipse(restBehavior, fontExpression, QuickCanvas - actionKeyboard, formBuilder - whereOrQuery, 2 * actionKeyboard, 2 * whereOrQuery);
            }
        }

        private void ReduceCondition(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            DisconnectBookmark(queryCache, session);
        }

        private void CleanControl(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            CheckStore(queryCache, session);
        }

        /// <summary>
        /// Draws a straight line between two points with the pen only; the brush from SelectControl
        /// is unused.
        /// </summary>
        private void HideImage(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            double bitNature = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270664)), 0.0);
            double onStart = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270669)), 0.0);
            double confirmNode = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270674)), 0.0);
            double longValue = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270679)), 0.0);

            // Min and max normalise the bounding box whatever the point order: (10,5) to (2,8)
            // gives the box (2,5,8,3).
            double lineEngine = Math.Min(bitNature, confirmNode);
            double knownData = Math.Max(bitNature, confirmNode);
            double timeRow = Math.Min(onStart, longValue);
            double processImage = Math.Max(onStart, longValue);

            PdfPen orEngine = null;
            PdfBrush lineBrush = null;
            MivaFen.Xamarin.Android.PageTree.SelectControl(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270632)), addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270645)), new PdfVisualRectangle(lineEngine, timeRow, knownData - lineEngine, processImage - timeRow), out orEngine, out lineBrush);

            queryCache.DrawLine(orEngine, bitNature, onStart, confirmNode, longValue);
        }

        private void ClearXmlFile(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            DisconnectBookmark(queryCache, session);
        }

        private void ListDatabase(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            CheckStore(queryCache, session);
        }

        /// <summary>
        /// Builds a polyline, or a closed polygon when lockSet is true, from a list of points:
        /// whitespace separates points and a comma separates x from y inside each point.
        /// </summary>
        private void DeleteAddin(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session, bool lockSet)
        {
            PdfPath Limits = new PdfPath();
            string packageScope = string.Empty;
            if (session.BuildServer.ContainsKey(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(267998))))
            {
                packageScope = session.BuildServer[addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(267998))];
            }
            // A missing attribute leaves the string empty, so the split yields no tokens and an
            // empty path is drawn.
            string[] colorGroup = packageScope.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            bool flagInteract = true;
            for (int i = 0; i < colorGroup.Length; i++)
            {
                // A token without a comma supplies only x, and y stays 0; a part that fails to
                // parse also stays 0.
                string[] bitmapFactory = colorGroup[i].Split(new char[] { ',' });
                double editImage = 0, editFont = 0;
                bool flagHandle = Double.TryParse(bitmapFactory[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out editImage);
                if (bitmapFactory.Length > 1)
                {
                    Double.TryParse(bitmapFactory[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out editFont);
                }

                // The first point starts the subpath and every later one adds a line: "0,0 10,0
                // 10,10" gives a start at (0,0) and lines to (10,0) and (10,10).
                if (flagInteract == true)
                {
                    Limits.StartSubpath(editImage, editFont);
                    flagInteract = false;
                }
                else
                {
                    Limits.AddLineTo(editImage, editFont);
                }
            }
            if (lockSet == true)
            {
                Limits.CloseSubpath();
            }

            PdfPen writePath = null;
            PdfBrush spanCanvas = null;
            // The path's CloseDirectory value is passed as the bounding area when resolving pen
            // and brush.
            MivaFen.Xamarin.Android.PageTree.SelectControl(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270632)), addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270645)), Limits.CloseDirectory, out writePath, out spanCanvas);
            queryCache.DrawPath(writePath, spanCanvas, Limits);
        }

        private void DeleteOptions(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            DisconnectBookmark(queryCache, session);
        }

        private void ReduceQueue(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            CheckStore(queryCache, session);
        }

        /// <summary>
        /// Draws a node whose geometry is a path-data string; an absent or empty string returns
        /// before any path or paint is created.
        /// </summary>
        private void FormatMethod(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            string packageScope = string.Empty;
            if (session.BuildServer.ContainsKey(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(66063))))
            {
                packageScope = session.BuildServer[addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(66063))];
            }
            if (packageScope.Length == 0)
            {
                return;
            }

            PdfPath Limits = new PdfPath();
            // DeployFunction fills the path in place from the string; the same parser also serves
            // clip-path children in GenerateEmulator.
            this.DeployFunction(Limits, packageScope);

            PdfPen writePath = null;
            PdfBrush spanCanvas = null;
            MivaFen.Xamarin.Android.PageTree.SelectControl(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270632)), addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270645)), Limits.CloseDirectory, out writePath, out spanCanvas);
            queryCache.DrawPath(writePath, spanCanvas, Limits);
        }

        /// <summary>
        /// Single-pass path-data parser with no substring allocation. Numbers are built digit by
        /// digit in cloneDlg, with signTolerance as the sign and backupConformDlg as a power-of-ten
        /// divisor started by '.'. Finished numbers collect in statusValue, and each command letter
        /// flushes the numbers gathered for the previous command to CloneActivator.
        /// </summary>
        private void DeployFunction(MivaFen.Graphics.PdfPath queryCache, string session)
        {
            char screenParameter = '\0';

            // Starts with room for 1024 numbers; GrowArguments doubles it before any write that
            // would overflow.
            double[] statusValue = new double[1024];
            int listData = 0;

            bool flagUpdate = false;

            double cloneDlg = 0;
            int signTolerance = 1;
            double backupConformDlg = 1;

            bool flagGroup = false;

            for (int i = 0; i < session.Length; i++)
            {
                // A command letter first finishes a pending number, then emits the previous
                // command with its numbers and starts a new one. The first letter emits the '\0'
                // command with zero numbers, which CloneActivator ignores.
                if (session[i] == 'M' ||
                    session[i] == 'm' ||
                    session[i] == 'L' ||
                    session[i] == 'l' ||
                    session[i] == 'H' ||
                    session[i] == 'h' ||
                    session[i] == 'V' ||
                    session[i] == 'v' ||
                    session[i] == 'C' ||
                    session[i] == 'c' ||
                    session[i] == 'S' ||
                    session[i] == 's' ||
                    session[i] == 'Q' ||
                    session[i] == 'q' ||
                    session[i] == 'T' ||
                    session[i] == 't' ||
                    session[i] == 'A' ||
                    session[i] == 'a')
                {
                    if (flagUpdate == true)
                    {
                        GrowArguments(ref statusValue, listData);
                        statusValue[listData] = signTolerance * cloneDlg / backupConformDlg;
                        listData++;
                        cloneDlg = 0;
                        signTolerance = 1;
                        backupConformDlg = 1;
                        flagGroup = false;
                    }
                    flagUpdate = false;
                    // listData is reset only after emitting, so numbers collected since the last
                    // letter all belong to the previous command.
                    CloneActivator(queryCache, screenParameter, statusValue, listData);
                    screenParameter = session[i];
                    listData = 0;
                }
                // Closing letters emit the pending command and then close the subpath. Resetting
                // the command to '\0' means any numbers that follow without a new letter are
                // ignored.
                if (session[i] == 'Z' || session[i] == 'z')
                {
                    if (flagUpdate == true)
                    {
                        GrowArguments(ref statusValue, listData);
                        statusValue[listData] = signTolerance * cloneDlg / backupConformDlg;
                        listData++;
                        cloneDlg = 0;
                        signTolerance = 1;
                        backupConformDlg = 1;
                        flagGroup = false;
                    }
                    flagUpdate = false;
                    CloneActivator(queryCache, screenParameter, statusValue, listData);
                    listData = 0;
                    screenParameter = '\0';
                    queryCache.CloseSubpath();
                }
                // Separators only end a number; they never emit a command.
                if (session[i] == ' ' ||
                    session[i] == ',' ||
                    session[i] == '\t' ||
                    session[i] == '\n' ||
                    session[i] == '\r')
                {
                    if (flagUpdate == true)
                    {
                        GrowArguments(ref statusValue, listData);
                        statusValue[listData] = signTolerance * cloneDlg / backupConformDlg;
                        listData++;
                        cloneDlg = 0;
                        signTolerance = 1;
                        backupConformDlg = 1;
                        flagGroup = false;
                    }
                    flagUpdate = false;
                }
                if (session[i] >= '0' && session[i] <= '9')
                {
                    flagUpdate = true;
                    // Example "10.5": digits give 1, 10, then '.' sets the flag, then 5 gives 105
                    // with divisor 10, so the flushed value is 10.5.
                    cloneDlg = cloneDlg * 10 + (session[i] - '0');
                    if (flagGroup == true)
                    {
                        backupConformDlg = backupConformDlg * 10;
                    }
                }
                // A minus both ends the previous number and starts a negative one, so "3-4" yields
                // 3 and -4 without a separator.
                if (session[i] == '-')
                {
                    if (flagUpdate == true)
                    {
                        GrowArguments(ref statusValue, listData);
                        statusValue[listData] = signTolerance * cloneDlg / backupConformDlg;
                        listData++;
                        cloneDlg = 0;
                        signTolerance = 1;
                        backupConformDlg = 1;
                        flagGroup = false;
                    }
                    flagUpdate = false;
                    signTolerance = -1;
                }
                // Only the first '.' matters since the flag is merely set again; this character
                // does not end the current number.
                if (session[i] == '.')
                {
                    flagGroup = true;
                }
            }
            // A number still being read at the end of the string is flushed here, since no further
            // character would do it.
            if (flagUpdate == true)
            {
                GrowArguments(ref statusValue, listData);
                statusValue[listData] = signTolerance * cloneDlg / backupConformDlg;
                listData++;
                cloneDlg = 0;
                signTolerance = 1;
                backupConformDlg = 1;
                flagGroup = false;
            }
            // Emits the last command; with "M10.5-3" this calls CloneActivator with 'M' and the
            // values 10.5 and -3.
            if (listData > 0)
            {
                CloneActivator(queryCache, screenParameter, statusValue, listData);
            }
        }

        /// <summary>
        /// Grows at most once per call, which is enough because the parser writes one value at a
        /// time right after calling this. Example: count 1024 with length 1024 resizes to 2048.
        /// </summary>
        private static void GrowArguments(ref double[] values, int count)
        {
            if (count >= values.Length)
            {
                Array.Resize(ref values, values.Length * 2);
            }
        }

        /// <summary>
        /// Applies one path command to the path with lockSet as its numbers. Each case consumes
        /// numbers in fixed-size groups (pairs, sixes, fours or sevens) and ignores an incomplete
        /// trailing group, so 'L' with five numbers draws two lines. Unknown letters, including
        /// '\0', do nothing.
        /// </summary>
        private void CloneActivator(MivaFen.Graphics.PdfPath queryCache, char session, double[] lockSet, int pathHandle)
        {
            switch (session)
            {
                case 'M':
                    // Every pair given to 'M' starts a new subpath.
                    for (int i = 0; i < pathHandle - 1; i += 2)
                    {
                        queryCache.StartSubpath(lockSet[i], lockSet[i + 1]);
                    }
                    break;
                case 'm':
                    for (int i = 0; i < pathHandle - 1; i += 2)
                    {
                        queryCache.ChangeTextFile(lockSet[i], lockSet[i + 1]);
                    }
                    break;
                case 'L':
                    for (int i = 0; i < pathHandle - 1; i += 2)
                    {
                        queryCache.AddLineTo(lockSet[i], lockSet[i + 1]);
                    }
                    break;
                case 'l':
                    for (int i = 0; i < pathHandle - 1; i += 2)
                    {
                        queryCache.SelectDomain(lockSet[i], lockSet[i + 1]);
                    }
                    break;
                case 'H':
                    // 'H' draws to each x while keeping the path's SelectControl Y; 'V' keeps
                    // SelectControl X.
                    for (int i = 0; i < pathHandle; i++)
                    {
                        queryCache.AddLineTo(lockSet[i], queryCache.SelectControl.Y);
                    }
                    break;
                case 'h':
                    for (int i = 0; i < pathHandle; i++)
                    {
                        // The lowercase h and v cases pass zero for the other coordinate to
                        // SelectDomain.
                        queryCache.SelectDomain(lockSet[i], 0);
                    }
                    break;
                case 'V':
                    for (int i = 0; i < pathHandle; i++)
                    {
                        queryCache.AddLineTo(queryCache.SelectControl.X, lockSet[i]);
                    }
                    break;
                case 'v':
                    for (int i = 0; i < pathHandle; i++)
                    {
                        queryCache.SelectDomain(0, lockSet[i]);
                    }
                    break;
                case 'C':
                    // Bezier commands take six numbers per segment: the loop bound pathHandle - 5
                    // stops before a group that would read past the collected count.
                    for (int i = 0; i < pathHandle - 5; i += 6)
                    {
                        queryCache.AddBezierTo(lockSet[i], lockSet[i + 1], lockSet[i + 2], lockSet[i + 3], lockSet[i + 4], lockSet[i + 5]);
                    }
                    break;
                case 'c':
                    for (int i = 0; i < pathHandle - 5; i += 6)
                    {
                        queryCache.CloneXmlFile(lockSet[i], lockSet[i + 1], lockSet[i + 2], lockSet[i + 3], lockSet[i + 4], lockSet[i + 5]);
                    }
                    break;
                case 'S':
                    for (int i = 0; i < pathHandle - 3; i += 4)
                    {
                        queryCache.ResolveBitmap(lockSet[i], lockSet[i + 1], lockSet[i + 2], lockSet[i + 3]);
                    }
                    break;
                case 's':
                    for (int i = 0; i < pathHandle - 3; i += 4)
                    {
                        queryCache.BuildServer(lockSet[i], lockSet[i + 1], lockSet[i + 2], lockSet[i + 3]);
                    }
                    break;
                case 'Q':
                    for (int i = 0; i < pathHandle - 3; i += 4)
                    {
                        queryCache.ChangeBuilder(lockSet[i], lockSet[i + 1], lockSet[i + 2], lockSet[i + 3]);
                    }
                    break;
                case 'q':
                    for (int i = 0; i < pathHandle - 3; i += 4)
                    {
                        queryCache.TestEmulator(lockSet[i], lockSet[i + 1], lockSet[i + 2], lockSet[i + 3]);
                    }
                    break;
                case 'T':
                    for (int i = 0; i < pathHandle - 1; i += 2)
                    {
                        queryCache.ChangeNetwork(lockSet[i], lockSet[i + 1]);
                    }
                    break;
                case 't':
                    for (int i = 0; i < pathHandle - 1; i += 2)
                    {
                        queryCache.RemoveIcon(lockSet[i], lockSet[i + 1]);
                    }
                    break;
                case 'A':
                case 'a':
                    double[] ParameterStore = null;
                    double[] UseContext = null;
                    PdfMatrix resetManager = null;
                    PdfPoint canvasState = null;

                    // Each arc takes seven numbers; pathHandle / 7 truncates, so surplus numbers
                    // are dropped. The fourth and fifth values are treated as flags, where any
                    // non-zero value counts as true.
                    for (int i = 0, iMax = pathHandle / 7, j; i < iMax; i++)
                    {
                        double tableParameter = lockSet[7 * i + 0];
                        double activeGroup = lockSet[7 * i + 1];
                        double QuickGroup = lockSet[7 * i + 2];
                        bool BackupManager = lockSet[7 * i + 3] == 0 ? false : true;
                        bool handleXmlFile = lockSet[7 * i + 4] == 0 ? false : true;
                        double readConfirmDlg = lockSet[7 * i + 5];
                        double bindEnviron = lockSet[7 * i + 6];

                        // A zero first or second value degenerates the arc to a straight line to
                        // the end point, taken as given even for the lowercase command.
                        if (tableParameter == 0 || activeGroup == 0)
                        {
                            queryCache.AddLineTo(readConfirmDlg, bindEnviron);
                        }
                        else
                        {
                            // For the lowercase command the end point is offset by the path's
                            // SelectControl coordinates before the arc is computed.
                            canvasState = new PdfPoint(readConfirmDlg, bindEnviron);
                            if (session == 'a')
                            {
                                canvasState.X += queryCache.SelectControl.X;
                                canvasState.Y += queryCache.SelectControl.Y;
                            }
                            // PageTree.ChangeBuilder takes the path's SelectControl point, the end
                            // point and the arc values and returns an array; its items 2 and 3
                            // serve below as the pivot for rotation, items 0 and 1 are doubled,
                            // and items 4 and 5 are negated.
                            ParameterStore = MivaFen.Xamarin.Android.PageTree.ChangeBuilder(queryCache.SelectControl, canvasState, tableParameter, activeGroup, QuickGroup, BackupManager, handleXmlFile);
                            readConfirmDlg = ParameterStore[2] - ParameterStore[0];
                            bindEnviron = ParameterStore[3] - ParameterStore[1];
                            double handleGroup = ParameterStore[0] * 2;
                            double resetServer = ParameterStore[1] * 2;
                            double registerUtil = -ParameterStore[4];
                            double loadUtil = -ParameterStore[5];

                            // BookmarkContext.SelectDomain returns a flat array of coordinates,
                            // which the three matrices below transform in place.
                            UseContext = MivaFen.Xamarin.Android.BookmarkContext.SelectDomain(readConfirmDlg, bindEnviron, handleGroup, resetServer, registerUtil, loadUtil);

                            // Translate to the pivot, rotate by the arc's third value, translate
                            // back: together these rotate the points around (ParameterStore[2],
                            // ParameterStore[3]). Each step is a new matrix applied to the array,
                            // so the order must not change.
                            resetManager = new PdfMatrix();
                            resetManager.Translate(-ParameterStore[2], -ParameterStore[3]);
                            resetManager.TransformPoints(UseContext);

                            resetManager = new PdfMatrix();
                            resetManager.Rotate(QuickGroup);
                            resetManager.TransformPoints(UseContext);

                            resetManager = new PdfMatrix();
                            resetManager.Translate(ParameterStore[2], ParameterStore[3]);
                            resetManager.TransformPoints(UseContext);

                            // The array is read in blocks of eight: one line-to point followed by
                            // a cubic Bezier's two control points and end point.
                            for (j = 0; j < UseContext.Length; j += 8)
                            {
                                queryCache.AddLineTo(UseContext[j], UseContext[j + 1]);
                                queryCache.AddBezierTo(UseContext[j + 2], UseContext[j + 3], UseContext[j + 4], UseContext[j + 5], UseContext[j + 6], UseContext[j + 7]);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void InsertConnection(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            DisconnectBookmark(queryCache, session);
        }

        private void AddDomain(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            CheckStore(queryCache, session);
        }

        /// <summary>
        /// Lays out a run of text children left to right. Each child gets the container's running
        /// position as its default and returns how far it advanced, which is added before the next
        /// child.
        /// </summary>
        private void CloseMenuItem(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            double packagePath = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(130947)), 0.0);
            double blockPath = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(131124)), 0.0);

            PdfSize writeLine = new PdfSize(0, 0);
            // Example: start x 10, first child offset 5 and text width 40 advances by 45, so the
            // next child defaults to x 55 plus its own offset. A child's own absolute position
            // does not feed back into the running total.
            for (int i = 0; i < session.ChangeNetwork.Count; i++)
            {
                writeLine = ChangeActivator(queryCache, session.ChangeNetwork[i], packagePath, blockPath);
                packagePath += writeLine.Width;
                blockPath += writeLine.Height;
            }
        }

        private void CloseBitmap(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            DisconnectBookmark(queryCache, session);
        }

        /// <summary>
        /// Draws one text child and returns its advance. The explicit position overrides the passed
        /// defaults, offset attributes are added, and the text is drawn only when a positive font
        /// size parses. Width is the x offset plus the measured string; height is the y offset
        /// alone.
        /// </summary>
        private PdfSize ChangeActivator(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session, double oddHandle, double evenHandle)
        {
            // A matrix on the child saves state before being applied; the restore at the end
            // checks the same attribute key rather than the matrix.
            PdfMatrix portImage = MivaFen.Xamarin.Android.PageTree.ResolveBitmap(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270363)));
            if (portImage != null)
            {
                queryCache.SaveGraphicsState();
                queryCache.MultiplyTransform(portImage.M11, portImage.M12, portImage.M21, portImage.M22, portImage.TX, portImage.TY);
            }

            PdfSize writeLine = new PdfSize(0, 0);

            // The passed-in coordinates serve as defaults, so an unset child continues from where
            // the previous child ended.
            oddHandle = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(130947)), oddHandle);
            evenHandle = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(131124)), evenHandle);

            double blockTable = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270684)), 0.0);
            double patternNode = MivaFen.Xamarin.Android.PageTree.CloneStream(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270689)), 0.0);

            oddHandle = oddHandle + blockTable;
            evenHandle = evenHandle + patternNode;

            string signMark = MivaFen.Xamarin.Android.PageTree.BuildServer(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270694)));
            double originalFont = 0.0;
            if (signMark.Length > 0)
            {
                // PageTree.CloseDirectory parses the size string with 0.0 as fallback; an empty
                // string keeps 0.0, which skips drawing and returns a zero size.
                originalFont = MivaFen.Xamarin.Android.PageTree.CloseDirectory(signMark, originalFont);
            }

            if (originalFont > 0)
            {
                PdfStringHorizontalAlign horizontalIndex = PdfStringHorizontalAlign.Left;
                // Vertical alignment stays Bottom; only the horizontal alignment comes from the
                // node, with Left kept for any unmatched value.
                PdfStringVerticalAlign verticalIndex = PdfStringVerticalAlign.Bottom;

                string useEnviron = MivaFen.Xamarin.Android.PageTree.BuildServer(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270713)));
                if (useEnviron == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270736))
                {
                    horizontalIndex = PdfStringHorizontalAlign.Left;
                }
                else if (useEnviron == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270747))
                {
                    horizontalIndex = PdfStringHorizontalAlign.Center;
                }
                else if (useEnviron == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270760))
                {
                    horizontalIndex = PdfStringHorizontalAlign.Right;
                }

                // this.nextLog is the default font; the two flags choose one of three other font
                // fields, with the combination of both taking priority.
                PdfFont launchFont = this.nextLog;

                string ArrayQuery = MivaFen.Xamarin.Android.PageTree.BuildServer(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270767)));
                bool flagContext = ArrayQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270788) || ArrayQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270801);

                string LogQuery = MivaFen.Xamarin.Android.PageTree.BuildServer(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270816)));
                bool flagMatrix = LogQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270839)
                    || LogQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270848)
                    || LogQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270861)
                    || LogQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270868)
                    || LogQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270875)
                    || LogQuery == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270882);

                if (flagMatrix && flagContext)
                {
                    launchFont = this.userDataCollection;
                }
                else if (flagMatrix)
                {
                    launchFont = this.dataLength;
                }
                else if (flagContext)
                {
                    launchFont = this.lastAddress;
                }

                // The font objects are shared fields, so the size is set temporarily and put back
                // after drawing, and underline and strikethrough are cleared afterwards so the
                // next text does not inherit them.
                double oldQuery = launchFont.Size;
                launchFont.Size = originalFont;

                string APathValue = MivaFen.Xamarin.Android.PageTree.BuildServer(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270889)));
                if (APathValue == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270920))
                {
                    launchFont.Underline = true;
                }
                else if (APathValue == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270939))
                {
                    launchFont.Strikethrough = true;
                }

                PdfPen pathScope = null;
                PdfBrush deviceToken = null;
                // The measured width of the text and the font size form the rectangle for pen and
                // brush resolution.
                MivaFen.Xamarin.Android.PageTree.SelectControl(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270632)), addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270645)), new PdfVisualRectangle(oddHandle, evenHandle, launchFont.FormatImage(session.CloneXmlFile), originalFont), out pathScope, out deviceToken);

                PdfStringLayoutOptions gemImage = new PdfStringLayoutOptions();
                gemImage.X = oddHandle;
                gemImage.Y = evenHandle;
                gemImage.HorizontalAlign = horizontalIndex;
                gemImage.VerticalAlign = verticalIndex;

                PdfStringAppearanceOptions rectImage = new PdfStringAppearanceOptions();
                rectImage.Font = launchFont;
                rectImage.Brush = deviceToken;
                rectImage.Pen = pathScope;

                // A fixed suffix is appended both when drawing and when measuring, so the advance
                // includes it.
                queryCache.DrawString(session.CloneXmlFile + MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(12395), rectImage, gemImage);

                double shadowServer = launchFont.FormatImage(session.CloneXmlFile + MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(12395));
                writeLine.Width = blockTable + shadowServer;
                writeLine.Height = patternNode;

                // The underline and strikethrough flags are set to false rather than to earlier
                // values.
                launchFont.Size = oldQuery;
                launchFont.Underline = false;
                launchFont.Strikethrough = false;
            }

            if (session.BuildServer.ContainsKey(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270363))))
            {
                queryCache.RestoreGraphicsState();
            }
            return writeLine;
        }

        /// <summary>
        /// Conditional save: graphics state is pushed only when the node has a matrix or a clip
        /// reference, and the node is recorded in lastNode so DisconnectBookmark restores exactly
        /// once in the post step.
        /// </summary>
        private void CheckStore(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            PdfMatrix portImage = MivaFen.Xamarin.Android.PageTree.ResolveBitmap(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270363)));
            MivaFen.Xamarin.Android.ToolboxStream resetField = MivaFen.Xamarin.Android.PageTree.LoadDevice(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270382)));
            if (portImage != null || resetField != null)
            {
                queryCache.SaveGraphicsState();
                // Keyed by the node object, so a node visited twice without the post step in
                // between simply overwrites the same entry.
                this.lastNode[session] = true;
            }
            if (portImage != null)
            {
                // Matrix first, then clip, so the clip shape uses the transformed coordinates.
                queryCache.MultiplyTransform(portImage.M11, portImage.M12, portImage.M21, portImage.M22, portImage.TX, portImage.TY);
            }
            if (resetField != null)
            {
                this.GenerateEmulator(queryCache, session, resetField);
            }
        }

        /// <summary>
        /// Restores only for nodes that CheckStore recorded and removes the entry, so a post step
        /// for a node that saved nothing leaves the state stack untouched.
        /// </summary>
        private void DisconnectBookmark(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session)
        {
            if (this.lastNode.ContainsKey(session))
            {
                queryCache.RestoreGraphicsState();
                bool flag = this.lastNode.Remove(session);
            }
        }

        /// <summary>
        /// Builds one clip path from the children of the clip node lockSet and sets it on the
        /// graphics. Path-data children are parsed by DeployFunction, and rectangle children get
        /// the same radius rules as QuoteResource. Other children are ignored, and all accepted
        /// shapes go into the same path.
        /// </summary>
        private void GenerateEmulator(MivaFen.Graphics.PdfGraphics queryCache, MivaFen.Xamarin.Android.ToolboxStream session, MivaFen.Xamarin.Android.ToolboxStream lockSet)
        {
            MivaFen.Xamarin.Android.ToolboxStream closeFont = null;
            PdfPath TreeToken = new PdfPath();
            for (int i = 0; i < lockSet.ChangeNetwork.Count; i++)
            {
                closeFont = lockSet.ChangeNetwork[i];
                // The node kind is compared with strings that also appear as keys in the handler
                // tables (270354, 270289); a child whose path-data attribute is absent adds
                // nothing.
                if (closeFont.ChangeTextFile.LoadDevice == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270354))
                {
                    string startUpdate = null;
                    closeFont.BuildServer.TryGetValue(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(66063)), out startUpdate);
                    if (startUpdate != null)
                    {
                        this.DeployFunction(TreeToken, startUpdate);
                    }
                }
                if (closeFont.ChangeTextFile.LoadDevice == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270289))
                {
                    double tableParameter = MivaFen.Xamarin.Android.PageTree.CloneStream(closeFont, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(130947)), 0.0);
                    double activeGroup = MivaFen.Xamarin.Android.PageTree.CloneStream(closeFont, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(131124)), 0.0);
                    double urlParameter = MivaFen.Xamarin.Android.PageTree.CloneStream(closeFont, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270196)), 0.0);
                    double fileParameter = MivaFen.Xamarin.Android.PageTree.CloneStream(closeFont, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270207)), 0.0);
                    double eachNode = MivaFen.Xamarin.Android.PageTree.CloneStream(closeFont, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270622)), 0.0);
                    double refreshTemplate = MivaFen.Xamarin.Android.PageTree.CloneStream(closeFont, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270627)), 0.0);
                    // A rectangle with non-positive size adds nothing, so an empty clip path can
                    // result if every child is skipped.
                    if (urlParameter > 0 && fileParameter > 0)
                    {
                        if (eachNode > 0 || refreshTemplate > 0)
                        {
                            if (eachNode <= 0)
                            {
                                eachNode = refreshTemplate;
                            }
                            if (refreshTemplate <= 0)
                            {
                                refreshTemplate = eachNode;
                            }

                            // Radii are clamped to half the size, as in QuoteResource, and doubled
                            // for AddRoundRectangle.
                            if (eachNode > urlParameter / 2)
                            {
                                eachNode = urlParameter / 2;
                            }
                            if (refreshTemplate > fileParameter / 2)
                            {
                                refreshTemplate = fileParameter / 2;
                            }

                            TreeToken.AddRoundRectangle(tableParameter, activeGroup, urlParameter, fileParameter, eachNode * 2, refreshTemplate * 2);
                        }
                        else
                        {
                            TreeToken.AddRectangle(tableParameter, activeGroup, urlParameter, fileParameter);
                        }

                    }
                }

            }

            // The fill rule comes from the clip node first; when it has none, PageTree.BuildServer
            // looks it up on the node that refers to the clip.
            string SessionToken = null;
            lockSet.BuildServer.TryGetValue(addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270964)), out SessionToken);
            if (SessionToken == null)
            {
                SessionToken = MivaFen.Xamarin.Android.PageTree.BuildServer(session, addressToken.LoadDevice(MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270964)));
            }

            // Only an exact match with the 270983 string selects EvenOdd; any other value,
            // including null, gives Nonzero.
            queryCache.SetClip(TreeToken, SessionToken == MivaFen.Xamarin.Android.ComponentDictionary.LoadDevice(270983) ? MivaFen.Graphics.PdfFillMode.EvenOdd : MivaFen.Graphics.PdfFillMode.Nonzero);
        }
    }
}
