/*
 * Renders one PDF page through a BuilderResolver. ConnectView builds the page matrix and stores
 * the resolver, then DisconnectMenu joins the page content streams, parses them with a ConfigInfo
 * parser and draws each visible annotation appearance as a form. Each parser's events are wired to
 * this class's handler methods, which mostly forward to the resolver. Some handlers (forms, soft
 * masks, tiling patterns, glyph streams) start nested parsers wired the same way, so drawing
 * recurses through the same handlers. Settings, the page matrix, the error list and one 1024 ×
 * 1024 byte buffer are kept in fields and passed to every nested parser. InsertDatabase stops
 * rendering by setting a flag, which is checked between content streams and annotations, and by
 * calling Stop on each parser in the active list.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class TemplateInfo
    {
        /// <summary>
        /// Passed to every ConfigInfo. DisconnectMenu sets it to true when the settings are a
        /// viewer context or ask for render threads, or when the resolver is a TemplateSite.
        /// </summary>
        private bool nextData;

        /// <summary>
        /// Render thread count passed to every ConfigInfo; a setting of zero is stored as 1.
        /// </summary>
        private int pathCache;

        /// <summary>
        /// Buffer of 1048576 bytes (1024 × 1024), made once per instance and handed to every
        /// ConfigInfo this instance creates, so nested parsers share it.
        /// </summary>
        private byte[] managerAvailable;

        /// <summary>
        /// When true, the boxes of forms and soft masks are not transformed here; see QuoteTeltanex
        /// and SaveDevice. ConnectView sets it from either of two settings keys, and DisconnectMenu
        /// then sets it again from the first key alone.
        /// </summary>
        private bool namesAvailable;

        /// <summary>
        /// The page being rendered; its boxes, rotation, content, resources and annotations are all
        /// read from here.
        /// </summary>
        private PdfPage messageToken;

        /// <summary>
        /// Page index given to the constructor, exposed by DetachProcess and stored in every
        /// recorded rendering error.
        /// </summary>
        private int parentFilter;

        /// <summary>
        /// Error list supplied by the caller; recorded errors are appended here, and the list is
        /// passed to each parser.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> nextMessage;

        /// <summary>
        /// Error handling mode copied from the settings, used by QuoteTeltanex to decide whether a
        /// form's content error is rethrown.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingErrorHandling lastTimer;

        /// <summary>
        /// Page matrix built in ConnectView; pattern painting and the box transforms in
        /// DisableServer and SaveDevice use it.
        /// </summary>
        private MivaFen.Graphics.PdfMatrix childPropStore;

        /// <summary>
        /// Resolver stored by ConnectView. Every drawing handler forwards to it, so it must be set
        /// before DisconnectMenu parses anything.
        /// </summary>
        private BuilderResolver timerHandle;

        /// <summary>
        /// Parsers currently parsing page or form content; InsertDatabase calls Stop on each.
        /// Tiling pattern parsers are not added.
        /// </summary>
        private System.Collections.Generic.List<ConfigInfo> idHeader;

        /// <summary>
        /// Image decoding options built from the settings keys in DisconnectMenu and given to each
        /// parser.
        /// </summary>
        private MivaFen.Imaging.PdfImageDecoderContext filterHeader;

        /// <summary>
        /// Font substitution from the settings, assigned to the page and form parsers.
        /// </summary>
        private MivaFen.Rendering.PdfFontSubstitution parentCancel;

        /// <summary>
        /// Dictionary taken from the settings' OpenPartition and passed to each parser.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, object> pathList;

        /// <summary>
        /// Layer target from the settings. Nested form parsers receive it, while tiling pattern
        /// parsers get AllContent instead.
        /// </summary>
        private MivaFen.Rendering.PdfLayerRenderTarget activeFont;

        /// <summary>
        /// The settings' BatchBuildSymbol value, passed on to every nested parser.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosDictionary userDataEnabled;

        /// <summary>
        /// Stop flag set by InsertDatabase. Once it is true, ConnectView skips rendering and
        /// DisconnectMenu returns at its next check.
        /// </summary>
        private bool variableSet;

        /// <summary>
        /// The second argument is stored as the page index and the third as the shared error list;
        /// the stop flag and the box flag start false.
        /// </summary>
        internal TemplateInfo(PdfPage nextData, int pathCache, System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> managerAvailable)
        {
            messageToken = nextData;
            idHeader = new System.Collections.Generic.List<ConfigInfo>();
            variableSet = false;
            namesAvailable = false;
            parentFilter = pathCache;
            nextMessage = managerAvailable;
            this.managerAvailable = new byte[1048576];
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int DetachProcess
        {
            get
            {
                return this.parentFilter;
            }
        }

        /// <summary>
        /// Must run before anything draws. It builds the page matrix from the crop box (or the
        /// media box when the crop box is null) and the page rotation, then, unless InsertDatabase
        /// already ran, stores the resolver and renders. Parameter names shadow fields here:
        /// messageToken is the settings and parentFilter the settings key dictionary, while
        /// this.messageToken is still the page.
        /// </summary>
        internal void ConnectView(MivaFen.Rendering.PdfTileRenderer nextData, BuilderResolver pathCache, double managerAvailable, double namesAvailable, MivaFen.Rendering.PdfRendererSettings messageToken, System.Collections.Generic.Dictionary<string, string> parentFilter)
        {
            MivaFen.Graphics.PdfStandardRectangle a = this.messageToken.CropBox;
            if (a == null)
            {
                a = this.messageToken.MediaBox;
            }

            // The page box is rebuilt from a BoundingBox made from its corners, and the following
            // lines use the rebuilt rectangle.
            MivaFen.Rendering.Core.BoundingBox b = new MivaFen.Rendering.Core.BoundingBox(a.LLX, a.LLY, a.URX, a.URY);
            a = new MivaFen.Graphics.PdfStandardRectangle(b.X1, b.Y1, b.X2, b.Y2);
            childPropStore = new MivaFen.Graphics.PdfMatrix();
            double c = 1d;
            double d = 1d;
            // A translation by the negated lower-left x and upper y, a y scale of -1 and the page
            // rotation are combined into the page matrix.
            childPropStore.Translate(-a.LLX, -a.URY);
            childPropStore.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(c, -d), true);
            childPropStore.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix(this.messageToken.Rotation), true);
            // With either settings key present, the surface bounds are moved to the origin while
            // keeping their width and height. A tile renderer, when given, then supplies the page
            // matrix in place of the one built above.
            if (parentFilter.ContainsKey(PluginInfo.OpenPath(3463)) || parentFilter.ContainsKey(PluginInfo.OpenPath(30219)))
            {
                this.namesAvailable = true;
                if (messageToken.RenderingSurface != null)
                {
                    messageToken.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, messageToken.RenderingSurface.BaseSurface.Bounds.Width, messageToken.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (nextData != null)
                {
                    childPropStore = nextData.GraphicRenderer.GetRenderingMatrix(a.LLX, a.LLY, a.URX, a.URY, this.messageToken.Rotation);
                }
            }

            // If a stop was requested before this call, rendering is skipped and the resolver
            // stays unset.
            if (!variableSet)
            {
                timerHandle = pathCache;
                DisconnectMenu(pathCache, managerAvailable, namesAvailable, messageToken, parentFilter);
            }
        }

        /// <summary>
        /// Requests a stop. The flag is read between content streams and between annotations, and
        /// Stop is called on each parser in idHeader so a parse already under way can end too.
        /// </summary>
        internal void InsertDatabase()
        {
            variableSet = true;
            for (int a = 0; a < idHeader.Count; a++)
            {
                idHeader[a].Stop();
            }
        }

        /// <summary>
        /// Renders the page. It copies settings into fields, builds the decoder options, assembles
        /// the content into one stream, parses it with a ConfigInfo wired to this class's handlers,
        /// then draws the annotations. Here nextData is the resolver, namesAvailable the settings
        /// and messageToken the key dictionary.
        /// </summary>
        private void DisconnectMenu(BuilderResolver nextData, double pathCache, double managerAvailable, MivaFen.Rendering.PdfRendererSettings namesAvailable, System.Collections.Generic.Dictionary<string, string> messageToken)
        {
            activeFont = namesAvailable.LayerRenderTarget;
            userDataEnabled = namesAvailable.BatchBuildSymbol;
            parentCancel = namesAvailable.FontSubstitution;
            pathList = namesAvailable.OpenPartition;
            // The box flag is set again from the first key only, so a call that had only the
            // second key in ConnectView ends with the flag false.
            this.namesAvailable = messageToken.ContainsKey(PluginInfo.OpenPath(3463));
            lastTimer = namesAvailable.ErrorHandling;
            MivaFen.Graphics.PdfStandardRectangle a = this.messageToken.CropBox;
            if (a == null)
            {
                a = this.messageToken.MediaBox;
            }

            filterHeader = new MivaFen.Imaging.PdfImageDecoderContext();
            filterHeader.DecodeForRendering = messageToken.ContainsKey(PluginInfo.OpenPath(30244));
            filterHeader.DecodeForNextGenEngine = messageToken.ContainsKey(PluginInfo.OpenPath(3463));
            filterHeader.DecodeForNextGenNativeEngine = messageToken.ContainsKey(PluginInfo.OpenPath(30277));
            filterHeader.DecodeToBgra = messageToken.ContainsKey(PluginInfo.OpenPath(30314));
            filterHeader.AlignStrideTo4Bytes = messageToken.ContainsKey(PluginInfo.OpenPath(30339));
            filterHeader.Force32BitImages = messageToken.ContainsKey(PluginInfo.OpenPath(30378));
            // An array of content streams is joined into a new block stream. Each stream's decoded
            // bytes are followed by one separator byte, and a two-byte sequence is written before
            // and after the whole run.
            MivaFen.Core.Cos.PdfCosArray b = this.messageToken.CosDictionary[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosArray;
            MivaFen.Core.PdfStream c = null;
            if (b != null)
            {
                c = new MivaFen.Core.PdfBlockStream();
                c.WriteByte(113);
                c.WriteByte(10);
                int d = 0;
                while (d < b.Length)
                {
                    // A stop between streams returns before anything is parsed or any annotation
                    // is drawn.
                    if (variableSet)
                    {
                        return;
                    }

                    // Array entries that are not streams are skipped.
                    MivaFen.Core.Cos.PdfCosStream e = b[d] as MivaFen.Core.Cos.PdfCosStream;
                    if (e != null)
                    {
                        e.DecodedStream.WriteTo(c);
                        c.WriteByte(32);
                    }

                    d++;
                }

                c.WriteByte(81);
                c.WriteByte(10);
                MivaFen.Rendering.PdfPageRenderer.SelectNode(c, a);
            }
            else
            {
                // A single content stream is used as its decoded stream with one byte appended. If
                // Contents is neither an array nor a stream, c stays null, no page content is
                // parsed, and the annotations are still drawn.
                MivaFen.Core.Cos.PdfCosStream f = this.messageToken.CosDictionary[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosStream;
                if (f != null)
                {
                    c = f.DecodedStream;
                    c.WriteByte(10);
                    MivaFen.Rendering.PdfPageRenderer.SelectNode(c, a);
                }
            }

            if (variableSet)
            {
                return;
            }

            // For example, a RenderThreadCount of 0 in a non-viewer context with a plain resolver
            // gives false and a stored count of 1; a count of 4 gives true and 4. Only zero is
            // replaced, so a negative count is stored as it is.
            this.nextData = namesAvailable.IsViewerContext || namesAvailable.RenderThreadCount > 0 || nextData is TemplateSite;
            this.pathCache = namesAvailable.RenderThreadCount;
            if (this.pathCache == 0)
            {
                this.pathCache = 1;
            }

            try
            {
                // The parser is built even when there is no content, because the annotation loop
                // uses it to evaluate optional content dictionaries.
                ConfigInfo g = new ConfigInfo(pathList, parentFilter, nextMessage, this.managerAvailable, namesAvailable.LayerRenderTarget, namesAvailable.BatchBuildSymbol, this.nextData, this.pathCache);
                if (c != null)
                {
                    // The stream was just written to, so it is rewound before parsing.
                    c.Position = 0;
                    g.activeId = parentCancel;
                    g.CopyMenuItem = filterHeader;
                    g.Context = this.messageToken;
                    g.PublishToolbox = lastTimer;
                    // While it parses, the parser is in idHeader so InsertDatabase can stop it,
                    // and its events are wired so drawing calls reach this class. Both are undone
                    // once ParseContent returns.
                    idHeader.Add(g);
                    UncheckReference(g);
                    g.ParseContent(c, true, true);
                    OpenPartition(g);
                    idHeader.Remove(g);
                }

                // Annotation appearances are drawn with text, images and graphics forced on,
                // whatever the page settings say. The saved flags are put back after the loop,
                // also when the loop returns early on stop or throws.
                bool h = namesAvailable.RenderText;
                bool i = namesAvailable.RenderImages;
                bool j = namesAvailable.RenderGraphics;
                namesAvailable.RenderText = true;
                namesAvailable.RenderImages = true;
                namesAvailable.RenderGraphics = true;
                try
                {
                bool k;
                int l = 0;
                while (l < this.messageToken.Annotations.Count)
                {
                    if (variableSet)
                    {
                        return;
                    }

                    k = true;
                    // An annotation with an OC dictionary is drawn only when the parser's
                    // DeleteResource accepts it for the settings' layer target; an annotation
                    // without one passes this check.
                    MivaFen.Core.Cos.PdfCosDictionary m = this.messageToken.Annotations[l].CosDictionary[MivaFen.Core.PdfNames.OC] as MivaFen.Core.Cos.PdfCosDictionary;
                    if (m != null)
                    {
                        k = g.DeleteResource(m, namesAvailable.LayerRenderTarget);
                    }

                    if (k)
                    {
                        bool p;
                        // Widgets are gated by their field visibility and RenderFormFields. Other
                        // annotations are gated by RenderAnnotations and their Hidden and
                        // Invisible flags.
                        if (this.messageToken.Annotations[l].Type == MivaFen.Annotations.PdfAnnotationType.Widget)
                        {
                            p = (this.messageToken.Annotations[l] as MivaFen.Forms.PdfFieldWidget).Visibility != MivaFen.Forms.PdfFieldWidgetVisibility.NoView && namesAvailable.RenderFormFields;
                        }
                        else
                        {
                            p = namesAvailable.RenderAnnotations && !this.messageToken.Annotations[l].Hidden && !this.messageToken.Annotations[l].Invisible;
                        }

                        if (p)
                        {
                            SearchTreeNode(this.messageToken.Annotations[l]);
                        }
                    }

                    l++;
                }
                }
                finally
                {
                namesAvailable.RenderText = h;
                namesAvailable.RenderImages = i;
                namesAvailable.RenderGraphics = j;
                }
            }
            catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under the default mode or
                // ThrowExceptionForAnyErrors, and invalid data only under
                // ThrowExceptionForAnyErrors. In other modes both end rendering with no entry
                // added to the error list.
                if (namesAvailable.ErrorHandling == default(MivaFen.Rendering.PdfRenderingErrorHandling) || namesAvailable.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
            {
                if (namesAvailable.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (System.Exception n)
            {
                // Any other exception is rethrown only under ThrowExceptionForAnyErrors. Otherwise
                // it is recorded as a GenericError with the page index, and rendering ends.
                if (namesAvailable.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                MivaFen.Rendering.PdfRenderingError o = new MivaFen.Rendering.PdfRenderingError(parentFilter, MivaFen.Rendering.PdfRenderingErrorType.GenericError, n.Message);
                nextMessage.Add(o);
            }
        }

        /// <summary>
        /// Draws one annotation's normal appearance stream as a form scaled into the annotation's
        /// Rect. Check widgets use the checked or unchecked state appearance; other annotations use
        /// NormalAppearance.
        /// </summary>
        private void SearchTreeNode(MivaFen.Annotations.PdfAnnotation nextData)
        {
            MivaFen.Core.Cos.PdfCosStream a = null;
            MivaFen.Forms.PdfCheckWidget b = nextData as MivaFen.Forms.PdfCheckWidget;
            if (b != null)
            {
                MivaFen.Annotations.PdfAnnotationAppearance c = b.Checked ? b.CheckedStateNormalAppearance : b.UncheckedStateNormalAppearance;
                if (c != null)
                {
                    a = c.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
                }
            }
            else
            {
                if (nextData.NormalAppearance != null)
                {
                    a = nextData.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
                }
            }

            // An annotation that is not a check widget and has no appearance stream gets one
            // generated, but only when its visual rectangle has positive width and height. A check
            // widget without a state appearance is not drawn.
            if (a == null && b == null && nextData.VisualRectangle != null)
            {
                MivaFen.Graphics.PdfVisualRectangle d = nextData.VisualRectangle;
                if (d.Width > 0)
                {
                    if (d.Height > 0)
                    {
                        nextData.CreateAppearance(true);
                        if (nextData.NormalAppearance != null)
                        {
                            a = nextData.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
                        }
                    }
                }
            }

            if (a != null)
            {
                MivaFen.Core.Cos.PdfCosArray e = nextData.CosDictionary[MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
                if (e != null)
                {
                    double f = e.GetElementAsNumber(0);
                    double g = e.GetElementAsNumber(1);
                    double h = e.GetElementAsNumber(2);
                    double i = e.GetElementAsNumber(3);
                    // Rect corners are swapped where needed so that (f, g) is the lower-left
                    // corner and (h, i) the upper-right.
                    if (h < f)
                    {
                        double al = h;
                        h = f;
                        f = al;
                    }

                    if (i < g)
                    {
                        double am = i;
                        i = g;
                        g = am;
                    }

                    double j = h - f;
                    double k = i - g;
                    MivaFen.Core.Cos.PdfCosArray l = ((MivaFen.Core.Cos.PdfCosDictionary)a)[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
                    // Nothing is drawn when the appearance has no BBox, or when the Rect has zero
                    // width or height or a side of 65535 or more.
                    if (l != null && j != 0d && k != 0d && j < 65535d && k < 65535d)
                    {
                        double[] m = new double[]{
				l.GetElementAsNumber(0),
				l.GetElementAsNumber(1),
				l.GetElementAsNumber(2),
				l.GetElementAsNumber(3)
			};
                        if (m[2] < m[0])
                        {
                            double t = m[2];
                            m[2] = m[0];
                            m[0] = t;
                        }

                        if (m[3] < m[1])
                        {
                            double u = m[3];
                            m[3] = m[1];
                            m[1] = u;
                        }

                        MivaFen.Core.Cos.PdfCosArray n = ((MivaFen.Core.Cos.PdfCosDictionary)a)[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
                        // The BBox array m, normalized like the Rect, is passed with the
                        // appearance Matrix (identity when absent) to ClientCollection.OpenDialog.
                        // The scale and offset below are computed from m after that call.
                        ClientCollection.OpenDialog(n != null ? ClientCollection.ShowGroup(n) : new MivaFen.Graphics.PdfMatrix(), m);
                        // The scale and offset map the box onto the Rect. For example, Rect (100,
                        // 200, 300, 250) and box (0, 0, 100, 25) give o = 200 / 100 = 2, p = 50 /
                        // 25 = 2, q = 100 and r = 200, so box point (100, 25) lands at (300, 250).
                        // A box with zero width or height gives a scale of 0 on that axis.
                        double o = m[2] == m[0] ? 0 : j / (m[2] - m[0]);
                        double p = m[3] == m[1] ? 0 : k / (m[3] - m[1]);
                        double q = f - m[0] * o;
                        double r = g - m[1] * p;
                        // A fresh graphics state carries only this mapping as its CTM, so the
                        // appearance does not depend on the state left by the page content.
                        MivaFen.Rendering.PdfRenderingGraphicsState s = new MivaFen.Rendering.PdfRenderingGraphicsState();
                        s.CTM = new MivaFen.Graphics.PdfMatrix(o, 0d, 0d, p, q, r);
                        QuoteTeltanex(a, s, false);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes fourteen handlers of this instance to a parser's events. OpenPartition
        /// removes the same fourteen, so the two lists must be changed together.
        /// </summary>
        private void UncheckReference(ConfigInfo nextData)
        {
            nextData.previousAddress += new TemplateTree(BatchBuildSymbol);
            nextData.parentName += new MenuScope(RegisterTeltanex);
            nextData.activeReason += new PackageHelper(ChangeFile);
            nextData.nodeMap += new ResourceEditor(PrintFunction);
            nextData.lastName += new ComponentManager(CleanProject);
            nextData.syncObjectID += new ContextInfo(CopyConnection);
            nextData.valuesHandle += new ComponentDictionary(PrintEditor);
            nextData.lastValues += new ActionCollection(DetachOptions);
            nextData.filterInstance += new IconCollection(SaveDevice);
            nextData.idAvailable += new ProjectCollection(CopyAssistant);
            nextData.urlCollection += new ProjectCollection(ShowContext);
            nextData.propStoreInstance += new MenuItemToken(QuoteTeltanex);
            nextData.lastPath += new DeploymentDesigner(CleanWindow);
            nextData.currentUserData += new TextFileSerializer(ConnectXmlFile);
        }

        /// <summary>
        /// Removal works with new delegate instances because C# delegates compare equal when they
        /// have the same target and method.
        /// </summary>
        private void OpenPartition(ConfigInfo nextData)
        {
            nextData.previousAddress -= new TemplateTree(BatchBuildSymbol);
            nextData.parentName -= new MenuScope(RegisterTeltanex);
            nextData.activeReason -= new PackageHelper(ChangeFile);
            nextData.nodeMap -= new ResourceEditor(PrintFunction);
            nextData.lastName -= new ComponentManager(CleanProject);
            nextData.syncObjectID -= new ContextInfo(CopyConnection);
            nextData.valuesHandle -= new ComponentDictionary(PrintEditor);
            nextData.lastValues -= new ActionCollection(DetachOptions);
            nextData.filterInstance -= new IconCollection(SaveDevice);
            nextData.idAvailable -= new ProjectCollection(CopyAssistant);
            nextData.urlCollection -= new ProjectCollection(ShowContext);
            nextData.propStoreInstance -= new MenuItemToken(QuoteTeltanex);
            nextData.lastPath -= new DeploymentDesigner(CleanWindow);
            nextData.currentUserData -= new TextFileSerializer(ConnectXmlFile);
        }

        /// <summary>
        /// Forwards to DisableDevice. It pairs with RegisterTeltanex, which forwards to ListLine,
        /// around form content and pattern painting.
        /// </summary>
        private void BatchBuildSymbol(MivaFen.Rendering.PdfRenderingGraphicsState nextData)
        {
            timerHandle.DisableDevice(nextData);
        }

        private void RegisterTeltanex(MivaFen.Rendering.PdfRenderingGraphicsState nextData)
        {
            timerHandle.ListLine(nextData);
        }

        private void ChangeFile(MivaFen.Rendering.PdfRenderingGraphicsState nextData)
        {
            timerHandle.InsertActivator(nextData);
        }

        /// <summary>
        /// Strokes a path. When the stroke color space is a pattern and a pattern is set, the work
        /// is bracketed by DisableDevice and ListLine. Inside the bracket the path becomes a clip
        /// through JoinDatabase, then either the shading is painted or, for a tiling pattern,
        /// ConnectView fills using the page matrix. Any other case with a stroke color space is a
        /// plain stroke; without a stroke color space nothing is drawn.
        /// </summary>
        private void PrintFunction(MivaFen.Rendering.Core.GraphicPath nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache, bool managerAvailable)
        {
            if (pathCache.StrokeColorSpace != null)
            {
                if (pathCache.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
                {
                    if (pathCache.StrokePattern != null)
                    {
                        if (pathCache.StrokePattern.Shading != null)
                        {
                            timerHandle.DisableDevice(pathCache);
                            timerHandle.JoinDatabase(nextData, pathCache);
                            timerHandle.ListServer(pathCache.StrokePattern.Shading, pathCache, false, true);
                            pathCache.ClipDepth = pathCache.ClipDepth - 1;
                            timerHandle.ListLine(pathCache);
                        }
                        else
                        {
                            timerHandle.DisableDevice(pathCache);
                            timerHandle.JoinDatabase(nextData, pathCache);
                            timerHandle.ConnectView(nextData, pathCache, childPropStore, true);
                            pathCache.ClipDepth--;
                            timerHandle.ListLine(pathCache);
                        }

                        return;
                    }
                }

                timerHandle.SelectNode(nextData, pathCache, managerAvailable);
            }
        }

        /// <summary>
        /// Fill counterpart of PrintFunction: the pattern cases clip with BuildDirectory, and a
        /// plain fill goes to ProcessBitmap. Without a fill color space nothing is drawn.
        /// </summary>
        private void CleanProject(MivaFen.Rendering.Core.GraphicPath nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache, MivaFen.Graphics.PdfFillMode managerAvailable, bool namesAvailable)
        {
            if (pathCache.FillColorSpace != null)
            {
                if (pathCache.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
                {
                    if (pathCache.FillPattern != null)
                    {
                        if (pathCache.FillPattern.Shading != null)
                        {
                            timerHandle.DisableDevice(pathCache);
                            timerHandle.BuildDirectory(nextData, pathCache, managerAvailable, namesAvailable);
                            timerHandle.ListServer(pathCache.FillPattern.Shading, pathCache, namesAvailable, false);
                            pathCache.ClipDepth = pathCache.ClipDepth - 1;
                            timerHandle.ListLine(pathCache);
                        }
                        else
                        {
                            timerHandle.DisableDevice(pathCache);
                            timerHandle.BuildDirectory(nextData, pathCache, managerAvailable, namesAvailable);
                            timerHandle.ConnectView(nextData, pathCache, childPropStore, namesAvailable);
                            pathCache.ClipDepth = pathCache.ClipDepth - 1;
                            timerHandle.ListLine(pathCache);
                        }

                        return;
                    }
                }

                timerHandle.ProcessBitmap(nextData, pathCache, managerAvailable, namesAvailable);
            }
        }

        /// <summary>
        /// Fills, then strokes, the same path. With a zero line width the miter limit is set to 0
        /// for the stroke and put back afterwards, so a limit of 10 becomes 0 and then 10 again.
        /// The saved value is restored only if the width is still 0 after the stroke.
        /// </summary>
        private void CopyConnection(MivaFen.Rendering.Core.GraphicPath nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache, MivaFen.Graphics.PdfFillMode managerAvailable, bool namesAvailable)
        {
            CleanProject(nextData, pathCache, managerAvailable, namesAvailable);
            double a = pathCache.MiterLimit;
            if (pathCache.LineWidth == 0d)
            {
                pathCache.MiterLimit = 0d;
            }

            PrintFunction(nextData, pathCache, namesAvailable);
            if (pathCache.LineWidth == 0d)
            {
                pathCache.MiterLimit = a;
            }
        }

        /// <summary>
        /// Clips: the path goes through its ExtractAddin and then to BuildDirectory. Form boxes and
        /// the clipping text modes both come through here.
        /// </summary>
        private void PrintEditor(MivaFen.Rendering.Core.GraphicPath nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache, MivaFen.Graphics.PdfFillMode managerAvailable, bool namesAvailable)
        {
            nextData.ExtractAddin();
            timerHandle.BuildDirectory(nextData, pathCache, managerAvailable, namesAvailable);
        }

        /// <summary>
        /// Shading paint: the shading goes to ListServer with the flags true and false, while the
        /// pattern cases of PrintFunction and CleanProject pass other values.
        /// </summary>
        private void DetachOptions(MivaFen.Rendering.Core.GraphicShading nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache)
        {
            timerHandle.ListServer(nextData, pathCache, true, false);
        }

        /// <summary>
        /// Image events: idAvailable reaches this method and urlCollection reaches ShowContext,
        /// though both use the ProjectCollection delegate type.
        /// </summary>
        private void CopyAssistant(MivaFen.Rendering.Core.GraphicImage nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache)
        {
            timerHandle.ExtractAddin(nextData, pathCache);
        }

        private void ShowContext(MivaFen.Rendering.Core.GraphicImage nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache)
        {
            timerHandle.FreeProcess(nextData, pathCache);
        }

        /// <summary>
        /// Draws a form XObject stream. It combines the CTM with the form's Matrix, clips to the
        /// form's BBox, parses the form content with a nested ConfigInfo wired to this class and,
        /// for transparency groups, wraps the drawing in the resolver's group calls. Forms inside
        /// that content come back here through the propStoreInstance event, so nesting recurses.
        /// </summary>
        private void QuoteTeltanex(MivaFen.Core.Cos.PdfCosStream nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache, bool managerAvailable)
        {
            MivaFen.Graphics.PdfMatrix a = new MivaFen.Graphics.PdfMatrix(pathCache.CTM);
            MivaFen.Graphics.PdfFormXObject b = new MivaFen.Graphics.PdfFormXObject(nextData);
            MivaFen.Graphics.PdfMatrix c = b.Matrix;
            if (c != null)
            {
                a.Multiply(c, false);
            }

            // The form draws with a new state built from the caller's, which carries the combined
            // matrix and the ConnectLine value.
            MivaFen.Rendering.PdfRenderingGraphicsState d = new MivaFen.Rendering.PdfRenderingGraphicsState(pathCache);
            d.ChangeToolbox = true;
            d.CTM = a;
            d.ConnectLine = PluginInfo.OpenPath(30411);
            MivaFen.Core.Cos.PdfCosArray e = ((MivaFen.Core.Cos.PdfCosDictionary)nextData)[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
            if (e != null)
            {
                double[] f = TreeNodeContext.OpenPath(e);
                // A box whose corners are (32768, 32768) and (-32768, -32768) ends the call with
                // nothing drawn, and so does a box with fewer than four numbers.
                if (f.Length >= 4 && f[0] == 32768 && f[1] == 32768 && f[2] == -32768 && f[3] == -32768)
                {
                    return;
                }

                if (f.Length >= 4)
                {
                    // The clip path is built from the untransformed box, before any of the
                    // transforms below change f.
                    MivaFen.Rendering.Core.GraphicPath g = DeployComponent(f);
                    // When the box flag is false, f is transformed by the form matrix here for a
                    // blend mode other than Normal or when a soft mask is present.
                    if (pathCache.BlendMode != MivaFen.Graphics.PdfBlendMode.Normal || pathCache.RemoveTextFile != null)
                    {
                        if (!namesAvailable)
                        {
                            // A transparency group with normal blending and no soft mask
                            // transforms the box here instead, so the box is transformed at most
                            // once when either branch applies.
                            ClientCollection.OpenDialog(a, f);
                        }
                    }

                    MivaFen.Graphics.PdfTransparencyGroup h = b.TransparencyGroup as MivaFen.Graphics.PdfTransparencyGroup;
                    if (h != null)
                    {
                        if (pathCache.BlendMode == MivaFen.Graphics.PdfBlendMode.Normal && pathCache.RemoveTextFile == null)
                        {
                            if (!namesAvailable)
                            {
                                ClientCollection.OpenDialog(a, f);
                            }
                        }

                        // DisableServer passes the box, together with a copy transformed by the
                        // page matrix, to the resolver. SaveDockingPane is called after the
                        // content is drawn.
                        DisableServer(f, d, h);
                    }

                    // DisableDevice runs before the clip, and ListLine runs after the form
                    // content, matching the order used on the pattern paths.
                    BatchBuildSymbol(d);
                    a = d.CTM;
                    PrintEditor(g, d, MivaFen.Graphics.PdfFillMode.Winding, false);
                    // The nested parser receives the new state d and the same shared fields as the
                    // page parser, and it is listed in idHeader so InsertDatabase can stop it.
                    ConfigInfo i = new ConfigInfo(d, pathList, parentFilter, nextMessage, this.managerAvailable, activeFont, userDataEnabled, this.nextData, this.pathCache);
                    i.PublishToolbox = lastTimer;
                    i.activeId = parentCancel;
                    i.Context = new MivaFen.Graphics.PdfFormXObject(nextData);
                    i.CopyMenuItem = filterHeader;
                    idHeader.Add(i);
                    UncheckReference(i);
                    try
                    {
                        i.ParseContent(nextData.DecodedStream, true, false);
                    }
                    catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
                    {
                        // Invalid content in a form is rethrown under the default mode or
                        // ThrowExceptionForAnyErrors; under other modes drawing continues with
                        // what was parsed.
                        if (lastTimer == default(MivaFen.Rendering.PdfRenderingErrorHandling) || lastTimer == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // HandleEndParsing is called before the handlers are unwired.
                    i.HandleEndParsing();
                    OpenPartition(i);
                    idHeader.Remove(i);
                    RegisterTeltanex(d);
                    if (h != null)
                    {
                        SaveDockingPane(pathCache, h);
                    }
                }
            }
        }

        /// <summary>
        /// Process the soft mask, if any.
        /// </summary>
        private void SaveDevice(MivaFen.Rendering.PdfRenderingGraphicsState nextData)
        {
            // With a soft mask, its BBox is read and the mask matrix is combined into a copy of
            // the CTM. With the box flag false, the box is transformed by that matrix and then by
            // the page matrix. With the flag true, the combined matrix is set as the CTM for the
            // InsertDatabase call, and the original CTM is restored afterwards.
            if (nextData.RemoveTextFile != null)
            {
                double[] a = TreeNodeContext.OpenPath(nextData.RemoveTextFile.Mask.CosDictionary[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray);
                MivaFen.Graphics.PdfMatrix b = new MivaFen.Graphics.PdfMatrix(nextData.CTM);
                MivaFen.Graphics.PdfMatrix c = nextData.CTM;
                if (nextData.RemoveTextFile.Mask.Matrix != null)
                {
                    b.Multiply(nextData.RemoveTextFile.Mask.Matrix, false);
                }

                if (!namesAvailable)
                {
                    ClientCollection.OpenDialog(b, a);
                    ClientCollection.OpenDialog(childPropStore, a);
                }
                else
                {
                    nextData.CTM = b;
                }

                timerHandle.InsertDatabase(a, nextData);
                nextData.CTM = c;
                // The mask content is drawn with a state that has no soft mask, Normal blending
                // and alphas of 1, so drawing it through QuoteTeltanex does not apply the mask
                // again or fade it.
                MivaFen.Rendering.PdfRenderingGraphicsState d = new MivaFen.Rendering.PdfRenderingGraphicsState(nextData);
                d.RemoveTextFile = null;
                d.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
                d.FillAlpha = 1d;
                d.StrokeAlpha = 1d;
                MivaFen.Graphics.PdfGroupXObject e = nextData.RemoveTextFile.Mask.TransparencyGroup;
                // The mask's group is removed for the draw and put back afterwards, so
                // QuoteTeltanex does not open a second group for it.
                nextData.RemoveTextFile.Mask.TransparencyGroup = null;
                QuoteTeltanex(nextData.RemoveTextFile.Mask.CosDictionary as MivaFen.Core.Cos.PdfCosStream, d, false);
                nextData.RemoveTextFile.Mask.TransparencyGroup = e;
                // The resolver's InsertDatabase and DisconnectMenu calls surround the drawing of
                // the mask content.
                timerHandle.DisconnectMenu(nextData);
            }

            // SearchTreeNode on the resolver runs on every call, with or without a soft mask.
            timerHandle.SearchTreeNode(nextData);
        }

        /// <summary>
        /// We got a float array with 4 values, build a GraphicPath.
        /// </summary>
        private MivaFen.Rendering.Core.GraphicPath DeployComponent(double[] nextData)
        {
            // Needs at least four numbers; every caller checks the length first. The points run
            // (x0, y0), (x2, y1), (x2, y3), (x0, y3), using command 1 for the first, 2 for the
            // next three, and a final item with command 6 and no points. For [0, 0, 10, 20] that
            // gives (0, 0), (10, 0), (10, 20), (0, 20).
            MivaFen.Rendering.Core.GraphicPathItem a = new MivaFen.Rendering.Core.GraphicPathItem();
            a.ItemCommand = 1;
            a.Points = new double[]{
			nextData[0],
			nextData[1]
		};
            MivaFen.Rendering.Core.GraphicPath b = new MivaFen.Rendering.Core.GraphicPath(a);
            MivaFen.Rendering.Core.GraphicPathItem c = new MivaFen.Rendering.Core.GraphicPathItem();
            c.ItemCommand = 2;
            c.Points = new double[]{
			nextData[2],
			nextData[1]
		};
            b.BuildDirectory(c);
            MivaFen.Rendering.Core.GraphicPathItem d = new MivaFen.Rendering.Core.GraphicPathItem();
            d.ItemCommand = 2;
            d.Points = new double[]{
			nextData[2],
			nextData[3]
		};
            b.BuildDirectory(d);
            MivaFen.Rendering.Core.GraphicPathItem e = new MivaFen.Rendering.Core.GraphicPathItem();
            e.ItemCommand = 2;
            e.Points = new double[]{
			nextData[0],
			nextData[3]
		};
            b.BuildDirectory(e);
            MivaFen.Rendering.Core.GraphicPathItem f = new MivaFen.Rendering.Core.GraphicPathItem();
            f.ItemCommand = 6;
            f.Points = new double[0];
            b.BuildDirectory(f);
            return b;
        }

        /// <summary>
        /// Called before a tiling pattern's cell is parsed, with AllocateOptions called after; the
        /// two forward to the resolver's DetachTeltanex and DetachProcess.
        /// </summary>
        private void ReduceReference(MivaFen.Rendering.Core.GraphicPattern nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache)
        {
            timerHandle.DetachTeltanex(nextData, pathCache);
        }

        private void AllocateOptions(MivaFen.Rendering.Core.GraphicPattern nextData)
        {
            timerHandle.DetachProcess(nextData);
        }

        /// <summary>
        /// Sets up a tiling pattern for the fill or, when the flag is true, for the stroke. Only
        /// PatternType 1 (the default when the key is missing) is handled; other types leave the
        /// state unchanged. PaintType 1, also the default, makes a colored pattern, and any other
        /// value makes an uncolored one.
        /// </summary>
        private void CleanWindow(MivaFen.Core.Cos.PdfCosDictionary nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache, bool managerAvailable)
        {
            if ((int)nextData.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PatternType, 1d) == 1)
            {
                MivaFen.Graphics.PdfTilingPattern a = null;
                int b = (int)nextData.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PaintType, 1d);
                if (b == 1)
                {
                    a = new MivaFen.Graphics.PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    a = new MivaFen.Graphics.PdfUncoloredTilingPattern(1, 1);
                }

                a.PatternContainer = new MivaFen.Graphics.PdfFormXObject(nextData as MivaFen.Core.Cos.PdfCosStream);
                MivaFen.Rendering.Core.GraphicPattern c = new MivaFen.Rendering.Core.GraphicPattern();
                // A missing XStep or YStep becomes 0, and a missing Matrix becomes the identity [1
                // 0 0 1 0 0].
                c.XStep = nextData.GetKeyValueAsNumber(MivaFen.Core.PdfNames.XStep, 0d);
                c.YStep = nextData.GetKeyValueAsNumber(MivaFen.Core.PdfNames.YStep, 0d);
                double[] d = new double[]{
			1d,
			0d,
			0d,
			1d,
			0d,
			0d
		};
                MivaFen.Core.Cos.PdfCosArray e = nextData[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
                if (e != null)
                {
                    d = TreeNodeContext.OpenPath(e);
                }

                c.Matrix = new MivaFen.Graphics.PdfMatrix(d[0], d[1], d[2], d[3], d[4], d[5]);
                // The cell is drawn with a fresh state whose CTM is the pattern matrix, not the
                // current CTM.
                MivaFen.Rendering.PdfRenderingGraphicsState f = new MivaFen.Rendering.PdfRenderingGraphicsState();
                f.CTM = new MivaFen.Graphics.PdfMatrix(c.Matrix);
                MivaFen.Core.Cos.PdfCosArray g = nextData[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
                MivaFen.Graphics.PdfPatternColorSpace h;
                double[] i;
                if (g != null)
                {
                    double[] j = TreeNodeContext.OpenPath(g);
                    // The cell content is parsed only when the BBox has at least four numbers.
                    // Without such a box, the pattern is still assigned to the state below.
                    if (j.Length >= 4)
                    {
                        c.Bbox = j;
                        ReduceReference(c, f);
                        // The cell parser uses AllContent as its layer target and is not added to
                        // idHeader, so InsertDatabase does not call Stop on it.
                        ConfigInfo k = new ConfigInfo(f, pathList, parentFilter, nextMessage, this.managerAvailable, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, userDataEnabled, this.nextData, this.pathCache);
                        k.Context = a.PatternContainer;
                        k.CopyMenuItem = filterHeader;
                        k.PublishToolbox = lastTimer;
                        UncheckReference(k);
                        k.ParseContent((nextData as MivaFen.Core.Cos.PdfCosStream).DecodedStream, true, true);
                        OpenPartition(k);
                        AllocateOptions(c);
                    }
                }

                if (managerAvailable)
                {
                    i = pathCache.StrokeColor;
                    pathCache.StrokePattern = c;
                    h = pathCache.StrokeColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
                }
                else
                {
                    i = pathCache.FillColor;
                    pathCache.FillPattern = c;
                    h = pathCache.FillColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
                }

                // For PaintType 2, the current color is converted to RGB through the base color
                // space named as the second entry of the pattern color space array, then packed
                // into ArgbFill. -16777216 is 0xFF000000, so alpha is 255; color bytes (255, 128,
                // 0) give 0xFFFF8000. An unrecognized name leaves ArgbFill unset.
                if (b == 2)
                {
                    MivaFen.Graphics.PdfColorSpace l = null;
                    MivaFen.Core.Cos.PdfCosArray m = ((MivaFen.Graphics.PdfColorSpace)h).CosObject as MivaFen.Core.Cos.PdfCosArray;
                    if (m != null)
                    {
                        if (m.Length > 1)
                        {
                            if (m[1] is MivaFen.Core.Cos.PdfCosName)
                            {
                                string n = (m[1] as MivaFen.Core.Cos.PdfCosName).Value;
                                if (n == PluginInfo.OpenPath(2875))
                                {
                                    l = new MivaFen.Graphics.PdfRgbColorSpace();
                                }
                                else
                                {
                                    if (n == PluginInfo.OpenPath(2896))
                                    {
                                        l = new MivaFen.Graphics.PdfCmykColorSpace();
                                    }
                                    else
                                    {
                                        if (n == PluginInfo.OpenPath(2919))
                                        {
                                            l = new MivaFen.Graphics.PdfGrayColorSpace();
                                        }
                                    }
                                }

                                if (l != null)
                                {
                                    byte[] o = new byte[3];
                                    l.ConvertToRgb(i, 0, o, 0);
                                    c.ArgbFill = -16777216 + (o[0] << 16) + (o[1] << 8) + o[2];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles shown text. Fonts whose type matches ConnectionInvoker.messageToken are drawn
        /// glyph by glyph from content streams in ExitDatabase. For other fonts, every glyph
        /// outline is gathered into one path, which is then filled, stroked or clipped according to
        /// the text rendering mode.
        /// </summary>
        private void ConnectXmlFile(MivaFen.Rendering.PdfRenderingGraphicsState nextData)
        {
            if (nextData.BatchBuildWindow.ChangeFile.InsertActivator.OpenToolbar == ConnectionInvoker.messageToken)
            {
                ExitDatabase(nextData);
            }
            else
            {
                MivaFen.Graphics.PdfMatrix a = null;
                MivaFen.Rendering.Core.GraphicPath b = new MivaFen.Rendering.Core.GraphicPath();
                int c = 0;
                while (c < nextData.AttachBitmap.Count)
                {
                    // Each glyph uses the text matrix with its translation replaced by the glyph's
                    // position; a glyph without a VectorGlyph adds nothing to the path.
                    a = new MivaFen.Graphics.PdfMatrix(nextData.IncreaseAssistant);
                    a.TX = nextData.AttachBitmap[c].X;
                    a.TY = nextData.AttachBitmap[c].Y;
                    if (nextData.AttachBitmap[c].VectorGlyph != null)
                    {
                        int d = 0;
                        while (d < nextData.AttachBitmap[c].VectorGlyph.OpenPath.Count)
                        {
                            MivaFen.Rendering.Core.GraphicPath e = new MivaFen.Rendering.Core.GraphicPath(nextData.AttachBitmap[c].VectorGlyph.OpenPath[d]);
                            e.BatchBuildSymbol(a);
                            e.ListServer(a.TX, a.TY);
                            e.ExtractAddin();
                            b.ProcessBitmap(e);
                            d++;
                        }
                    }

                    c++;
                }

                b.JoinDatabase();
                // A clip path saved by earlier clip-only text is applied and cleared before any
                // text that is not clip-only.
                if (nextData.TextRenderingMode != MivaFen.Graphics.Text.PdfTextRenderingMode.Clip)
                {
                    if (nextData.ProcessOptions != null)
                    {
                        PrintEditor(nextData.ProcessOptions, nextData, MivaFen.Graphics.PdfFillMode.Winding, false);
                        nextData.ProcessOptions = null;
                    }
                }

                // The clipping modes call PrintEditor with true as the last argument, while the
                // pending clip above passes false. Modes not listed here draw nothing.
                switch (nextData.TextRenderingMode)
                {
                    case MivaFen.Graphics.Text.PdfTextRenderingMode.Fill:
                        CleanProject(b, nextData, MivaFen.Graphics.PdfFillMode.Winding, true);
                        break;

                    case MivaFen.Graphics.Text.PdfTextRenderingMode.Stroke:
                        PrintFunction(b, nextData, true);
                        break;

                    case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStroke:
                        CleanProject(b, nextData, MivaFen.Graphics.PdfFillMode.Winding, true);
                        PrintFunction(b, nextData, true);
                        break;

                    case MivaFen.Graphics.Text.PdfTextRenderingMode.FillClip:
                        CleanProject(b, nextData, MivaFen.Graphics.PdfFillMode.Winding, true);
                        PrintEditor(b, nextData, MivaFen.Graphics.PdfFillMode.Winding, true);
                        break;

                    case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeClip:
                        PrintFunction(b, nextData, true);
                        PrintEditor(b, nextData, MivaFen.Graphics.PdfFillMode.Winding, true);
                        break;

                    case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeClip:
                        CleanProject(b, nextData, MivaFen.Graphics.PdfFillMode.Winding, true);
                        PrintFunction(b, nextData, true);
                        PrintEditor(b, nextData, MivaFen.Graphics.PdfFillMode.Winding, true);
                        break;

                    // Clip-only text draws nothing now. Its path is kept in ProcessOptions,
                    // appended to any path already saved, until later text that is not clip-only
                    // applies it.
                    case MivaFen.Graphics.Text.PdfTextRenderingMode.Clip:
                        if (nextData.ProcessOptions != null)
                        {
                            nextData.ProcessOptions.ProcessBitmap(b);
                        }
                        else
                        {
                            nextData.ProcessOptions = b;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Draws glyphs whose shapes are content streams. Each glyph stream becomes a form with a
        /// BBox plus the font's matrix and resources, drawn through QuoteTeltanex with the glyph's
        /// CTM.
        /// </summary>
        private void ExitDatabase(MivaFen.Rendering.PdfRenderingGraphicsState nextData)
        {
            MivaFen.Graphics.PdfMatrix a = null;
            ConnectionQueue b = nextData.BatchBuildWindow.ChangeFile.InsertActivator as ConnectionQueue;
            // A font dictionary without Resources is given the page's Resources so that glyph
            // streams have resources to resolve names against.
            if (nextData.FontDictionary[MivaFen.Core.PdfNames.Resources] == null)
            {
                nextData.FontDictionary[MivaFen.Core.PdfNames.Resources] = this.messageToken.CosDictionary[MivaFen.Core.PdfNames.Resources];
            }

            MivaFen.Rendering.PdfRenderingGraphicsState c = new MivaFen.Rendering.PdfRenderingGraphicsState(nextData);
            // The glyph state's stroke color and color space are set to the fill values, so glyph
            // streams start with the stroke color equal to the fill color.
            c.StrokeColor = nextData.FillColor;
            c.StrokeColorSpace = nextData.FillColorSpace;
            double[] d = new double[3];
            int e = 0;
            while (e < c.AttachBitmap.Count)
            {
                a = new MivaFen.Graphics.PdfMatrix(c.IncreaseAssistant);
                a.TX = c.AttachBitmap[e].X;
                a.TY = c.AttachBitmap[e].Y;
                // The CTM is updated from the text state's CTM for every glyph before the glyph
                // matrix is multiplied in, so each glyph starts from the same base.
                c.CTM.UpdateFrom(nextData.CTM);
                c.CTM.Multiply(a);
                MivaFen.Graphics.PdfMatrix f = b.ExtractFunction;
                // Glyphs with no stream are skipped.
                MivaFen.Core.PdfStream g = b.RegisterMethod(c.AttachBitmap[e].GlyphIndex);
                if (g != null)
                {
                    // d is reused across glyphs, and a third value of zero becomes 10. The BBox is
                    // ±10 × d[2], so d[2] = 10 gives (-100, -100, 100, 100).
                    bool an = c.BatchBuildWindow.AllocateOptions(c.AttachBitmap[e].GlyphIndex, d);
                    if (d[2] == 0)
                    {
                        d[2] = 10;
                    }

                    g.Position = 0;
                    // The stream's bytes from position 0 are copied into a new COS stream, so the
                    // BBox, Matrix and Resources are set on that new object and not on the font's
                    // glyph stream.
                    byte[] h = new byte[g.Length];
                    int ap = g.Read(h, 0, h.Length);
                    MivaFen.Core.Cos.PdfCosStream i = new MivaFen.Core.Cos.PdfCosStream();
                    i.Stream = h;
                    MivaFen.Core.Cos.PdfCosArray j = new MivaFen.Core.Cos.PdfCosArray();
                    j.Add(new MivaFen.Core.Cos.PdfCosNumber(-d[2] * 10));
                    j.Add(new MivaFen.Core.Cos.PdfCosNumber(-d[2] * 10));
                    j.Add(new MivaFen.Core.Cos.PdfCosNumber(d[2] * 10));
                    j.Add(new MivaFen.Core.Cos.PdfCosNumber(d[2] * 10));
                    ((MivaFen.Core.Cos.PdfCosDictionary)i)[MivaFen.Core.PdfNames.BBox] = j;
                    MivaFen.Core.Cos.PdfCosArray k = new MivaFen.Core.Cos.PdfCosArray();
                    k.Add(new MivaFen.Core.Cos.PdfCosNumber(f.M11));
                    k.Add(new MivaFen.Core.Cos.PdfCosNumber(f.M12));
                    k.Add(new MivaFen.Core.Cos.PdfCosNumber(f.M21));
                    k.Add(new MivaFen.Core.Cos.PdfCosNumber(f.M22));
                    k.Add(new MivaFen.Core.Cos.PdfCosNumber(f.TX));
                    k.Add(new MivaFen.Core.Cos.PdfCosNumber(f.TY));
                    ((MivaFen.Core.Cos.PdfCosDictionary)i)[MivaFen.Core.PdfNames.Matrix] = k;
                    ((MivaFen.Core.Cos.PdfCosDictionary)i)[MivaFen.Core.PdfNames.Resources] = c.FontDictionary[MivaFen.Core.PdfNames.Resources];
                    QuoteTeltanex(i, c, true);
                }

                e++;
            }
        }

        /// <summary>
        /// Transforms a copy of the box by the page matrix, leaving the caller's array unchanged,
        /// then passes both boxes, the state and the group to the resolver's UncheckReference.
        /// </summary>
        private void DisableServer(double[] nextData, MivaFen.Rendering.PdfRenderingGraphicsState pathCache, MivaFen.Graphics.PdfTransparencyGroup managerAvailable)
        {
            double[] a = new double[nextData.Length];
            System.Array.Copy(nextData, a, nextData.Length);
            ClientCollection.OpenDialog(childPropStore, a);
            timerHandle.UncheckReference(nextData, a, pathCache, managerAvailable);
        }

        /// <summary>
        /// Called after the group's content is drawn, matching the DisableServer call made before
        /// that content.
        /// </summary>
        private void SaveDockingPane(MivaFen.Rendering.PdfRenderingGraphicsState nextData, MivaFen.Graphics.PdfTransparencyGroup pathCache)
        {
            timerHandle.OpenPartition(nextData, pathCache);
        }
    }
}
