/*
 * Renders a parsed SVG node tree into the content stream of this form XObject. RenderSvgDrawing
 * runs once: it sizes the form from the root node's width, height and viewBox, then
 * GenerateTemplate walks the tree depth first. For each node three dispatchers run in a fixed
 * order. AttachActivator opens graphics state, transform and clip, JoinBuilder draws the node's
 * own shape, path or text, the children are walked, and ReducePage closes what the first step
 * opened. Saves and restores must pair up, and variableList records which nodes actually saved.
 * Path data goes through a small tokenizer, SplitEmulator, which hands each command to
 * SearchRegistry.
 */
namespace MivaFen.Graphics.Svg
{
	using System;
	using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
    public partial class PdfSvgDrawing : PdfFormXObject
    {
        /// <summary>
        /// Reports whether RenderSvgDrawing has already started drawing the tree. It reads the same
        /// flag that stops a second render.
        /// </summary>
        internal bool SortAssistant 
        {
            get
            {
                return rootSession;
            }
        }

        /// <summary>
        /// Draws the SVG tree at most once per instance. The flag is set before drawing starts, so
        /// any later call returns without touching the content stream again, even one made while
        /// drawing is still in progress.
        /// </summary>
        public void RenderSvgDrawing()
        {
            if(rootSession == false)
            {
                rootSession = true;
                // Drawing starts from the node held in currentSyncObject.ChangeToolbar. Its
                // attributes size the form, and its children are the content that gets drawn.
                EditOutline(currentSyncObject.ChangeToolbar);
            }
        }

        /// <summary>
        /// Sizes the form from the root node and then draws the root's children. When width or
        /// height is missing or not positive, it falls back to the viewBox extent. When
        /// ReduceToolbox sets its out flag, the value is instead taken as that percentage of the
        /// viewBox extent. Nothing is drawn unless both final sizes are positive.
        /// </summary>
        private void EditOutline(DiskLoader previousQuery)
        {
            // The four viewBox numbers stay zero when no viewBox is present. Both extents are then
            // zero, which skips the viewBox scaling block below.
            double startUpdate = 0.0;
            double searchVersion = 0.0;
            double originalSolution = 0.0;
            double addingObject = 0.0;
            bool compositorJoin = false;
            bool httpInjection = false;
            // The out flag marks a width that is scaled as a percentage of the viewBox extent
            // further down; the height below uses its own flag the same way.
            double drawingWidth = TextFileProvider.ReduceToolbox(previousQuery, addressLength.JoinPlugin("width"), 0.0, out compositorJoin);

            double securityProvider = TextFileProvider.ReduceToolbox(previousQuery, addressLength.JoinPlugin("height"), 0.0, out httpInjection);
            
            string aspectDictionary = "";
            // The viewBox string is looked up under the SvgViewBox key. When the lookup fails, the
            // code relies on aspectDictionary coming back null so that parsing is skipped.
            bool emulatorRunning = previousQuery.HideForm.TryGetValue(addressLength.JoinPlugin("SvgViewBox"), out aspectDictionary);
            
            if(aspectDictionary != null)
            {
                // Spaces and commas both separate values and empty entries are dropped, so "0 0
                // 200 100" and "0,0,200,100" both give four tokens. Any value that fails to parse
                // stays 0.
                string[] svgViewBox = aspectDictionary.Split(new char[]{' ',','}, StringSplitOptions.RemoveEmptyEntries);
                double.TryParse(svgViewBox[0],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out startUpdate);
                bool sessionVersion = double.TryParse(svgViewBox[1],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out originalSolution);
                double.TryParse(svgViewBox[2],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out searchVersion);
                bool inputPlugin = double.TryParse(svgViewBox[3],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out addingObject);
            }
            
            // The horizontal extent is the third viewBox value minus the first. Example: with no
            // width and viewBox 0 0 200 100, drawingWidth becomes 200. A width of 50 flagged as a
            // percentage with the same viewBox gives 50 * 200 / 100 = 100. A positive, unflagged
            // width is used as given.
            if(drawingWidth <= 0)
            {
                drawingWidth = searchVersion - startUpdate;
            }
            else if(compositorJoin == true)
            {
                drawingWidth = drawingWidth * (searchVersion - startUpdate) / 100;
            }
            // Height follows the same rules, using the fourth viewBox value minus the second. With
            // viewBox 0 0 200 100, a flagged height of 50 gives 50.
            if(securityProvider <= 0)
            {
                securityProvider = addingObject - originalSolution;
            }
            else if(httpInjection == true)
            {
                securityProvider = securityProvider * (addingObject - originalSolution) / 100;
            }
            #region add stream bbox operators
            // Both sizes must be positive. Otherwise no BBox is written and none of the root's
            // children are drawn.
            if(drawingWidth > 0 && securityProvider > 0)
            {
                // The BBox runs from the origin to the computed size, so the form's visible area
                // is exactly that rectangle.
                PdfCosArray bbox = new PdfCosArray(new double[]{0.0,0.0,drawingWidth,securityProvider});
                contentStreamContainer[PdfNames.BBox] = bbox;
                // A new block stream replaces the form's internal stream before
                // RegistryHelper.ResolveDevice is called on it with the form's width and height.
                this.Graphics.FormatComponent.InternalStream = new PdfBlockStream();
                RegistryHelper.ResolveDevice(this.Graphics.FormatComponent.InternalStream,0,0,drawingWidth,securityProvider,0);
                // Children draw into this context unless a usable viewBox switches them to the
                // nested form below.
                PdfGraphics graphicsContext =  this.Graphics;
                // With positive viewBox extents, the outer graphics are scaled so that viewBox
                // units map onto the form size. A nested form exactly the size of the viewBox is
                // then drawn at the origin. Example: a 100 x 50 form with viewBox 0 0 200 100 is
                // scaled by 0.5 on both axes. The children then draw into the nested form's
                // graphics in viewBox units.
                if(searchVersion - startUpdate > 0 && addingObject - originalSolution >0)
                {
                    this.Graphics.ScaleTransform(drawingWidth / (searchVersion - startUpdate),securityProvider / (addingObject - originalSolution));
                    PdfFormXObject svgXObject = new PdfFormXObject(searchVersion - startUpdate,addingObject - originalSolution);
                    this.Graphics.DrawFormXObject(svgXObject,0,0,svgXObject.Width,svgXObject.Height);
                    graphicsContext = svgXObject.Graphics;                    
                }                
                // Only the root's children go through GenerateTemplate. The root itself gets no
                // prologue, drawing or epilogue from the dispatchers.
                for(int drillBit = 0;drillBit < previousQuery.AttachTextFile.Count;drillBit++)
                {
                    GenerateTemplate(graphicsContext,previousQuery.AttachTextFile[drillBit]);
                }
            }
            #endregion
        }

        /// <summary>
        /// Walks one node and its subtree depth first. The order prologue, own drawing, children,
        /// epilogue means a transform, clip or saved state set up by AttachActivator covers the
        /// whole subtree. ReducePage then undoes it before the next sibling is drawn.
        /// </summary>
        private void GenerateTemplate(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            // Nodes whose UnregisterStub equals LineFactory.parentMessage are skipped together
            // with their whole subtree.
            if(parentMessage.UnregisterStub == LineFactory.parentMessage)
            {
                return;
            }
            // Nodes of these two kinds are never drawn, and their children are not walked either.
            if(parentMessage.RemoveSelection.JoinPlugin == DeviceStack.JoinPlugin(269281) ||                
                parentMessage.RemoveSelection.JoinPlugin == DeviceStack.JoinPlugin(269290))
            {
                return;
            }
            
            // For this kind, the node is replaced by whatever TextFileProvider.ExitConnection
            // returns for the selected attribute. If that is null, nothing from this branch is
            // drawn.
            if(parentMessage.RemoveSelection.JoinPlugin == DeviceStack.JoinPlugin(269307))
            {
                parentMessage = TextFileProvider.ExitConnection(parentMessage, addressLength.JoinPlugin("selected"));
            }

            if(parentMessage != null)
            {
                 // The prologue runs before the node's own drawing, so the node's transform and
                 // clip already apply to its shape.
                 AttachActivator(previousQuery, parentMessage);
                 JoinBuilder(previousQuery, parentMessage);
                
                // Children are walked recursively inside the state opened by the prologue, in the
                // order they appear in AttachTextFile.
                for(int drillBit = 0;drillBit < parentMessage.AttachTextFile.Count;drillBit++)
                {
                    GenerateTemplate(previousQuery, parentMessage.AttachTextFile[drillBit]);
                }
                // The epilogue runs after every child, so a state saved in the prologue is
                // restored only once the whole subtree is done.
                ReducePage(previousQuery, parentMessage);
            }
            
        }
        #region primary drawing
        /// <summary>
        /// Prologue dispatcher, keyed on the node's BatchBuildToolbox name. Two kinds always save
        /// the graphics state. The others listed go through BuildMenuItem, which saves only when
        /// there is a transform or clip. Kinds not listed get no prologue. ReducePage mirrors this
        /// table so that each save meets exactly one restore.
        /// </summary>
        private void AttachActivator(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            string elementName = parentMessage.RemoveSelection.BatchBuildToolbox;
            if (elementName == DeviceStack.JoinPlugin(269180))
            {
                ChangeContext (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(75401))
            {
                ExitSelection (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269335))
            {
                ClearMenuItem (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(63475))
            {
                RegisterAspect (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269344))
            {
                HideRegistry (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269359))
            {
                SplitMemory (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269368) || elementName == DeviceStack.JoinPlugin(269385))
            {
                // The two point-list kinds share one prologue. It matches the single shared case
                // in ReducePage.
                JoinDrive(previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269400))
            {
                RemoveGroup(previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(143262))
            {
                ToggleMenuItem(previousQuery, parentMessage);
            }
        }

        /// <summary>
        /// Draws the node's own content, keyed the same way as AttachActivator. The kind opened by
        /// ChangeContext sets up its viewport through PublishTemplate. The two point-list kinds
        /// differ only in the closing flag. Kinds with no case here, such as the one ExitSelection
        /// opens, draw nothing themselves and only host their children.
        /// </summary>
        private void JoinBuilder(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            string elementName = parentMessage.RemoveSelection.BatchBuildToolbox;
            if (elementName == DeviceStack.JoinPlugin(269180))
            {
                PublishTemplate(previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269335))
            {
                ResolveDatabase (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(63475))
            {
                QuoteControl (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269344))
            {
                InsertBuilder (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269359))
            {
                RegisterMenuItem (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269368))
            {
                // false leaves the point list as an open path.
                DisposeComponent (previousQuery, parentMessage, false);
            }
            else if (elementName == DeviceStack.JoinPlugin(269385))
            {
                // true closes the path after its last point.
                DisposeComponent(previousQuery, parentMessage, true);
            }
            else if (elementName == DeviceStack.JoinPlugin(269400))
            {
                EditActivity (previousQuery, parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(143262))
            {
                HideAspect(previousQuery, parentMessage);
            }
        }
        
        /// <summary>
        /// Epilogue, run after all children. Each case undoes the matching AttachActivator case:
        /// the two kinds that always saved restore unconditionally, and the rest go through
        /// RemoveWindow. RemoveWindow restores only if BuildMenuItem recorded a save.
        /// </summary>
        private void ReducePage(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            string elementName = parentMessage.RemoveSelection.BatchBuildToolbox;
            if (elementName == DeviceStack.JoinPlugin(269180))
            {
                SearchAssembly (previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(75401))
            {
                DetachDialog (previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269335))
            {
                FormatSolution (previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(63475))
            {
                BuildOptions (previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269344))
            {
                ReducePlugin (previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269359))
            {
                ListReference (previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269368) || elementName == DeviceStack.JoinPlugin(269385))
            {
                EnableTeltanex(previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(269400))
            {
                SaveCommand (previousQuery,parentMessage);
            }
            else if (elementName == DeviceStack.JoinPlugin(143262))
            {
                ReduceDockingPane (previousQuery,parentMessage);
            }
        }
        
        #region container primitives
        
        /// <summary>
        /// Prologue for a grouping kind. It always saves state, then applies the node's transform
        /// and clip, and DetachDialog is its unconditional restore. The transform is applied before
        /// the clip, so the clip path is interpreted in the transformed coordinates.
        /// </summary>
        private void ExitSelection(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
			//Save graphics state
			previousQuery.SaveGraphicsState();
             //  if transform
            PdfMatrix transform = TextFileProvider.OpenActivity(parentMessage,addressLength.JoinPlugin("transform"));
            // A null matrix means no usable transform attribute. The state has still been saved,
            // so the restore in DetachDialog stays paired.
            if(transform != null){
            	previousQuery.MultiplyTransform(transform.M11,
            	                                  transform.M12,
				            	                  transform.M21,
				            	                  transform.M22,
				            	                  transform.TX,
				            	                  transform.TY);
			}            
            // The show attribute resolves to a referenced clip node. DisconnectSymbol turns that
            // node's children into the clip.
            DiskLoader  enableParameter = TextFileProvider.JoinPlugin(parentMessage, addressLength.JoinPlugin("show"));
            if(enableParameter != null)
            {
                DisconnectSymbol(previousQuery,parentMessage, enableParameter);                
            }	
        }
        
        /// <summary>
        /// Pairs with the unconditional save in ExitSelection. Restoring without that save would
        /// pop a state that belongs to an ancestor.
        /// </summary>
        private void DetachDialog(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
			//restore graphics state
            previousQuery.RestoreGraphicsState();
        }
        
        /// <summary>
        /// Prologue for the kind whose viewport PublishTemplate sets up. The save made here also
        /// covers the clip and scaling that PublishTemplate adds afterwards, so SearchAssembly
        /// removes them all together.
        /// </summary>
        private void ChangeContext(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
			//save graphics state
			previousQuery.SaveGraphicsState();

            // The clip from a show reference is set before the viewport clip in PublishTemplate,
            // so both limit what the children can paint.
            DiskLoader enableParameter = TextFileProvider.JoinPlugin(parentMessage, addressLength.JoinPlugin("show"));
            if(enableParameter != null)
            {
                DisconnectSymbol(previousQuery,parentMessage, enableParameter);                
            }
        }

        /// <summary>
        /// Maps a nested viewport onto its viewBox. It first clips to the rectangle from the origin
        /// to the node's width and height. If a viewBox with positive extents exists, it then
        /// scales, and possibly shifts, the coordinate system following preserveAspectRatio. With
        /// no viewBox, or a non-positive extent, only the clip is applied.
        /// </summary>
        private void PublishTemplate(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            double logicalWidth = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("width"), 0);
            double logicalHeight = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("height"), 0);
            
            PdfPath clipPath = new PdfPath();
            // The clip starts at the origin, not at any x or y attribute. A missing width or
            // height reads as 0 and gives an empty clip rectangle.
            clipPath.AddRectangle(0, 0, logicalWidth, logicalHeight);
            previousQuery.SetClip(clipPath);            
            
            string aspectDictionary = "";
            // Same lookup and separator handling as in EditOutline, and values that fail to parse
            // stay 0.
            bool emulatorRunning = parentMessage.HideForm.TryGetValue(addressLength.JoinPlugin("SvgViewBox"), out aspectDictionary);
              
            if(aspectDictionary != null)
            {
                string[] svgViewBox = aspectDictionary.Split(new char[]{' ',','}, StringSplitOptions.RemoveEmptyEntries);
                double darkLightResult = 0, removeAssociation = 0, activateSetting = 0, removeRule = 0;
                
                double.TryParse(svgViewBox[0],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out darkLightResult);
                double.TryParse(svgViewBox[1],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out removeAssociation);
                double.TryParse(svgViewBox[2],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out activateSetting);
                double.TryParse(svgViewBox[3],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out removeRule);

                // Example: viewBox 0 0 400 100 gives contentWidth 400 and contentHeight 100, and
                // both checks pass.
                if(activateSetting-darkLightResult>0 && removeRule-removeAssociation>0)
                {                    
                    double contentWidth = activateSetting-darkLightResult;
                    double contentHeight = removeRule-removeAssociation;
                
                    // Stays true when there is no preserveAspectRatio, or when align is none or
                    // empty. All of these fall back to stretching each axis on its own at the end.
                    bool autoScale = true;
                    
                    string preserveAspect = "";
                    // The preserveAspectRatio value is read only once a usable viewBox exists,
                    // because without one there is nothing to align.
                    bool emulatonModeRunning = parentMessage.HideForm.TryGetValue(addressLength.JoinPlugin("SvgPreserveAspectRatio"), out preserveAspect);

                    if(preserveAspect != null)
                    {
                    	//preserve aspect just for meet or slice value
                        string[] svgPreserveAspectRatio = preserveAspect.Split(new char[]{' '});
                        // Align defaults to xMidYMid and meetOrSlice to meet. The split above uses
                        // single spaces and keeps empty entries, so the token count depends on the
                        // exact spacing.
                        string align = "xMidYMid", meetOrSlice = "meet"; 
                        // Three or more tokens are read as a leading word, then align, then
                        // meet-or-slice; the leading word is not checked. Two tokens are either
                        // defer plus align, or align plus meet-or-slice. One token is align alone,
                        // with meet kept.
                        if (svgPreserveAspectRatio.Length >=3 )
                        {
                            align = svgPreserveAspectRatio[1].Trim();
                            meetOrSlice = svgPreserveAspectRatio[2].Trim();
                        }
                        else if(svgPreserveAspectRatio.Length == 2)
                        {
                            if(svgPreserveAspectRatio[0].Trim() == "defer")
                            {
                                align = svgPreserveAspectRatio[1].Trim();
                            }
                            else
                            {
                                align = svgPreserveAspectRatio[0].Trim();
                                meetOrSlice = svgPreserveAspectRatio[1].Trim();
                            }
                        }
                        else if (svgPreserveAspectRatio.Length == 1)
                        {
                            align = svgPreserveAspectRatio[0].Trim();
                        }
                        
                        // Any align other than none or empty uses one uniform scale. An align
                        // value the switches do not list still gets that scale, but no shift.
                        if(align != "none")
                        {
                            if(align != "")
                            {
                                autoScale = false;
                                
                                double aspectRatio = (double)logicalWidth / (double)logicalHeight;
                                double contentAspectRatio = (double)contentWidth / (double)contentHeight;
                                
                                // These are the per-axis scales that would fit the width or the
                                // height exactly. Meet takes the smaller and slice takes the
                                // larger.
                                double proportionScale = logicalWidth / contentWidth;
                                double proportionScale2 = logicalHeight / contentHeight;
                                
                                // True when the content is relatively wider than the viewport.
                                // Under meet the width then fits and the slack is vertical, so
                                // only the Y part of align shifts. Under slice the height fills
                                // and the overflow is horizontal, so only the X part shifts. The
                                // else branch swaps these roles.
                                if(contentAspectRatio > aspectRatio)
                                {
                                	#region supporting meet
                                    // Any value other than exactly meet, including an unexpected
                                    // word, takes the slice branch.
                                    if(meetOrSlice == "meet")
                                    {
                                        // Example: viewport 200 x 100 and content 400 x 100 give
                                        // scales 0.5 and 1, so the smaller is 0.5. The scaled
                                        // content is 50 high, so YMid shifts down by (100 - 50) /
                                        // 2 = 25 and YMax by 50.
                                        double smallerScale = Math.Min(proportionScale, proportionScale2);
                                        switch(align)
                                        {
                                            case "xMinYMin":
                                                break;
                                            case "xMidYMin":
                                                break;
                                            case "xMaxYMin":
                                                break;                                                                                
                                            case "xMinYMid":
                                                previousQuery.TranslateTransform(0, (logicalHeight - smallerScale * contentHeight) / 2);
                                                break;
                                            case "xMidYMid":
                                                previousQuery.TranslateTransform(0, (logicalHeight - smallerScale * contentHeight) / 2);
                                                break;
                                            case "xMaxYMid":
                                                previousQuery.TranslateTransform(0, (logicalHeight - smallerScale * contentHeight) / 2);
                                                break;
                                            case "xMinYMax":
                                                previousQuery.TranslateTransform(0, (logicalHeight - smallerScale * contentHeight));
                                                break;
                                            case "xMidYMax":
                                                previousQuery.TranslateTransform(0, (logicalHeight - smallerScale * contentHeight));
                                                break;
                                            case "xMaxYMax":
                                                previousQuery.TranslateTransform(0, (logicalHeight - smallerScale * contentHeight));
                                                break;
                                        }
                                        // The translation comes before the scale, so its amounts
                                        // are in viewport units, not viewBox units.
                                        previousQuery.ScaleTransform(smallerScale, smallerScale);
                                    }
                                    #endregion
                                    #region supporting slice
                                    else
                                    {
                                        // Same example under slice: the larger scale is 1 and the
                                        // content stays 400 wide. xMid shifts by (200 - 400) / 2 =
                                        // -100 and xMax by -200, which pushes the overflow evenly
                                        // out of the clip or entirely to the left.
                                        double biggerScale = Math.Max(proportionScale, proportionScale2);
                                    	switch(align)
                                        {
                                            case "xMinYMin":
                                                break;
                                            case "xMidYMin":
                                                previousQuery.TranslateTransform((logicalWidth - biggerScale * contentWidth) / 2,0);
                                                break;
                                            case "xMaxYMin":
                                                previousQuery.TranslateTransform(logicalWidth - biggerScale * contentWidth,0);
                                                break;
                                            case "xMinYMid":
                                                break;
                                            case "xMidYMid":
                                                previousQuery.TranslateTransform((logicalWidth - biggerScale * contentWidth) / 2,0);
                                                break;
                                            case "xMaxYMid":
                                                previousQuery.TranslateTransform(logicalWidth - biggerScale * contentWidth,0);
                                                break;
                                            case "xMinYMax":
                                                break;
                                            case "xMidYMax":
                                                previousQuery.TranslateTransform((logicalWidth - biggerScale * contentWidth) / 2,0);
                                                break;
                                            case "xMaxYMax":
                                                previousQuery.TranslateTransform(logicalWidth - biggerScale * contentWidth,0);                                            
                                                break;
                                            }
                                    // Uniform scale applied after any shift, so both axes keep the
                                    // content's proportions.
                                    previousQuery.ScaleTransform(biggerScale, biggerScale);
                                    }                                                                        
                                    #endregion
                                }
                                else
                                {
                                    // Here the content is relatively taller than, or as wide as,
                                    // the viewport. Example: viewport 200 x 100 and content 100 x
                                    // 100 give scales 2 and 1.
                                    if(meetOrSlice == "meet")
                                    {
                                        // In that example meet takes 1, and the scaled width is
                                        // 100. xMid shifts right by 50 and xMax by 100, and the Y
                                        // part of align has no effect.
                                        double smallerScale = Math.Min(proportionScale, proportionScale2);
                                        switch(align)
                                        {
                                            case "xMinYMin":
                                                break;
                                            case "xMidYMin":
                                                previousQuery.TranslateTransform((logicalWidth - smallerScale * contentWidth) / 2,0);
                                                break;
                                            case "xMaxYMin":
                                                previousQuery.TranslateTransform(logicalWidth - smallerScale * contentWidth,0);
                                                break;
                                            case "xMinYMid":
                                                break;
                                            case "xMidYMid":
                                                previousQuery.TranslateTransform((logicalWidth - smallerScale * contentWidth) / 2,0);
                                                break;
                                            case "xMaxYMid":
                                                previousQuery.TranslateTransform(logicalWidth - smallerScale * contentWidth,0);
                                                break;
                                            case "xMinYMax":
                                                break;
                                            case "xMidYMax":
                                                previousQuery.TranslateTransform((logicalWidth - smallerScale * contentWidth) / 2,0);
                                                break;
                                            case "xMaxYMax":
                                                previousQuery.TranslateTransform(logicalWidth - smallerScale * contentWidth,0);
                                                break;
                                        }
                                        previousQuery.ScaleTransform(smallerScale, smallerScale);
                                    }
                                    else
                                    {
                                        // In the same example slice takes 2, and the scaled height
                                        // is 200. YMid shifts by (100 - 200) / 2 = -50 and YMax by
                                        // -100, and the X part of align has no effect.
                                        double biggerScale = Math.Max(proportionScale, proportionScale2); 
                                        switch(align)
                                        {
                                            case "xMinYMin":
                                                break;
                                            case "xMidYMin":
                                                break;
                                            case "xMaxYMin":
                                                break;
                                            case "xMinYMid":
                                                previousQuery.TranslateTransform(0,(logicalHeight - biggerScale * contentHeight) / 2);
                                                break;
                                            case "xMidYMid":
                                                previousQuery.TranslateTransform(0,(logicalHeight - biggerScale * contentHeight) / 2);
                                                break;
                                            case "xMaxYMid":
                                                previousQuery.TranslateTransform(0,(logicalHeight - biggerScale * contentHeight) / 2);
                                                break;                                                
                                            case "xMinYMax":
                                                previousQuery.TranslateTransform(0,logicalHeight - biggerScale * contentHeight);
                                                break;
                                            case "xMidYMax":
                                                previousQuery.TranslateTransform(0,logicalHeight - biggerScale * contentHeight);
                                                break;
                                            case "xMaxYMax":
                                                previousQuery.TranslateTransform(0,logicalHeight - biggerScale * contentHeight);
                                                break;                                             
                                            }    
                                        previousQuery.ScaleTransform(biggerScale, biggerScale);
                                    }
                                }
                            }
                        }
                    }
                    // Non-uniform stretch used when no aspect handling applied. Example: viewport
                    // 200 x 100 with viewBox 0 0 400 400 scales x by 0.5 and y by 0.25.
                    if(autoScale)
                    {
                        previousQuery.ScaleTransform(logicalWidth / (activateSetting-darkLightResult), logicalHeight / (removeRule-removeAssociation));
                    }
                }                
            }
        }
        #endregion
        #region special graphics state operators
        
        /// <summary>
        /// Undoes the save from ChangeContext. This also discards the viewport clip and viewBox
        /// scaling that PublishTemplate added.
        /// </summary>
        private void SearchAssembly(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            previousQuery.RestoreGraphicsState();
        }
                
        /// <summary>
        /// Conditional prologue for the rectangle kind. Its epilogue FormatSolution has to restore
        /// through RemoveWindow rather than directly.
        /// </summary>
        private void ClearMenuItem(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            BuildMenuItem(previousQuery,parentMessage);
        }

        #endregion

        #region path construction operators
        
        /// <summary>
        /// Draws a rectangle from x, y, width and height, rounded when rx or ry is positive.
        /// Missing attributes read as 0. Pen and brush are resolved from fill and stroke against
        /// the rectangle's bounds before the size checks.
        /// </summary>
        private void ResolveDatabase(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            double originalX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("x"), 0);
            double originalY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("y"), 0);
            double logicalWidth = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("width"), 0);
            double logicalHeight = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("height"), 0);
            double cornerX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("rx"), 0);
            double exitY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("ry"), 0);
            
            PdfPen versionPen = null;
            PdfBrush activatePen = null;
            TextFileProvider.TestSymbol(parentMessage,addressLength.JoinPlugin("fill"),addressLength.JoinPlugin("stroke"), new PdfVisualRectangle(originalX,originalY,logicalWidth,logicalHeight),out versionPen,out activatePen);
            
            // Nothing is drawn unless width and height are both positive.
            if(logicalWidth > 0)
            {
                if(logicalHeight > 0)
                {
                    // A single given radius is copied to the other axis, and then each radius is
                    // capped at half its side. Example: width 100, height 40, rx 30 and no ry. ry
                    // becomes 30 and is then capped to 20, while rx stays 30 because it is under
                    // 50.
                    if(cornerX > 0 || exitY > 0)
                    {
                        if(cornerX <=0)
                        {
                            cornerX = exitY;
                        }
                        if(exitY <=0)
                        {
                            exitY = cornerX;
                        }
                        if(cornerX > logicalWidth/2)
                        {
                            cornerX = logicalWidth/2;
                        }
                        if(exitY > logicalHeight/2)
                        {
                            exitY = logicalHeight/2;
                        }                        
                        // DrawRoundRectangle receives the corner radii doubled, as full corner
                        // ellipse sizes.
                        previousQuery.DrawRoundRectangle(versionPen,activatePen,originalX,originalY,logicalWidth,logicalHeight,cornerX*2,exitY*2);
                    }
                    else
                    {
                        // With no positive radius the corners stay square.
                        previousQuery.DrawRectangle(versionPen,activatePen,originalX,originalY,logicalWidth,logicalHeight);                    
                    }
                }
            }
        }
        
        /// <summary>
        /// Epilogue for the rectangle kind. It restores only if ClearMenuItem's call to
        /// BuildMenuItem actually saved.
        /// </summary>
        private void FormatSolution(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            RemoveWindow(previousQuery,parentMessage);            
        }
        
        /// <summary>
        /// Conditional prologue for the kind drawn by QuoteControl; BuildOptions is its epilogue.
        /// </summary>
        private void RegisterAspect(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            BuildMenuItem(previousQuery,parentMessage);
        }
        
        /// <summary>
        /// Draws a circle as an ellipse inside the square that starts at cx - r, cy - r with side
        /// 2r. Example: cx 50, cy 40 and r 10 give the box 40, 30, 20, 20. The same box is the
        /// paint bounds.
        /// </summary>
        private void QuoteControl(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            double circleX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("cx"), 0);
            double circleY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("cy"), 0);
            double radius = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("r"), 0);
            PdfPen versionPen = null;
            PdfBrush activatePen = null;
            TextFileProvider.TestSymbol(parentMessage,addressLength.JoinPlugin("fill"),addressLength.JoinPlugin("stroke"), new PdfVisualRectangle(circleX-radius,circleY-radius,2*radius,2*radius),out versionPen,out activatePen);
            // A radius of zero or less draws nothing, but pen and brush have already been
            // resolved.
            if(radius > 0)
            {
                previousQuery.DrawEllipse(versionPen,activatePen,circleX-radius,circleY-radius,2*radius,2*radius);
            }                                    
        }

        /// <summary>
        /// Epilogue paired with RegisterAspect; it restores only when that prologue saved.
        /// </summary>
        private void BuildOptions(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            RemoveWindow(previousQuery,parentMessage);            
        }

        /// <summary>
        /// Conditional prologue for the kind drawn by InsertBuilder; ReducePlugin is its epilogue.
        /// </summary>
        private void HideRegistry(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            BuildMenuItem(previousQuery,parentMessage);
        }
        
        /// <summary>
        /// Like the circle, but with separate radii. The box is cx - rx, cy - ry, 2rx by 2ry, so cx
        /// 50, cy 40, rx 20 and ry 10 give 30, 30, 40, 20.
        /// </summary>
        private void InsertBuilder(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            double centerX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("cx"), 0);
            double centerY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("cy"), 0);
            double radiusX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("rx"), 0);
            double radiusY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("ry"), 0);
            
            PdfPen versionPen = null;
            PdfBrush activatePen = null;
            TextFileProvider.TestSymbol(parentMessage,addressLength.JoinPlugin("fill"),addressLength.JoinPlugin("stroke"), new PdfVisualRectangle(centerX-radiusX,centerY-radiusY,2*radiusX,2*radiusY),out versionPen,out activatePen);
            if(radiusX > 0)
            {
                previousQuery.DrawEllipse(versionPen,activatePen,centerX-radiusX,centerY-radiusY,2*radiusX,2*radiusY);
            }                                
        }
        
        /// <summary>
        /// Epilogue paired with HideRegistry; it restores only when that prologue saved.
        /// </summary>
        private void ReducePlugin(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            RemoveWindow(previousQuery,parentMessage);            
        }

        /// <summary>
        /// Conditional prologue for the line kind drawn by RegisterMenuItem; ListReference is its
        /// epilogue.
        /// </summary>
        private void SplitMemory(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            BuildMenuItem(previousQuery ,parentMessage);
        }

        /// <summary>
        /// Draws a straight segment from x1, y1 to x2, y2. The locals named logicalWidth and
        /// logicalHeight hold the end point, not a size.
        /// </summary>
        private void RegisterMenuItem(PdfGraphics previousQuery ,DiskLoader parentMessage) 
        {
            double originalX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("x1"), 0);
            double originalY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("y1"), 0);
            double logicalWidth = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("x2"), 0);
            double logicalHeight = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("y2"), 0);

            // The paint bounds are the box around both points, whatever their order. From 10, 50
            // to 30, 20 the box is 10, 20, 20, 30.
            double minX = Math.Min(originalX, logicalWidth);
            double maxX = Math.Max(originalX, logicalWidth);
            double minY = Math.Min(originalY, logicalHeight);
            double maxY = Math.Max(originalY, logicalHeight);
            
            PdfPen versionPen = null;
            PdfBrush activatePen = null;
            TextFileProvider.TestSymbol(parentMessage,addressLength.JoinPlugin("fill"),addressLength.JoinPlugin("stroke"), new PdfVisualRectangle(minX,minY,maxX - minX,maxY - minY),out versionPen,out activatePen);
            // Only the pen is passed to DrawLine. The brush resolved above is not used for this
            // shape.
            previousQuery.DrawLine(versionPen,originalX,originalY,logicalWidth,logicalHeight);
        }

        /// <summary>
        /// Epilogue paired with SplitMemory; it restores only when that prologue saved.
        /// </summary>
        private void ListReference(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            RemoveWindow(previousQuery,parentMessage);            
        }

        /// <summary>
        /// Conditional prologue for both point-list kinds; EnableTeltanex is their shared epilogue.
        /// </summary>
        private void JoinDrive(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            BuildMenuItem(previousQuery,parentMessage);
        }        
        
        /// <summary>
        /// Builds a path from the SvgPoints attribute and draws it with the resolved pen and brush.
        /// When pathInitialized is true, the subpath is closed after the last point.
        /// </summary>
        private void DisposeComponent(PdfGraphics previousQuery, DiskLoader parentMessage, bool pathInitialized)
        {
            PdfPath polyPath = new PdfPath();
            
            string points = "";
            
            // When the attribute is missing the string stays empty and the point list is empty.
            if(parentMessage.HideForm.ContainsKey(addressLength.JoinPlugin("SvgPoints")))
            {
                points = parentMessage.HideForm[addressLength.JoinPlugin("SvgPoints")];
            }
            
            // Points are separated by whitespace, and each token is an x,y pair. "10,20 30,40"
            // gives two points.
            string[] pointArray = points.Split(new char[]{' ', '\t','\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
            bool firstPoint = true;
            
            for(int pointIndex = 0 ; pointIndex < pointArray.Length; pointIndex++)
            {
                // Each token is split on commas, and any value that fails to parse stays 0.
                string[] xyPair = pointArray[pointIndex].Split(new Char[]{ ',' });

                double nextX= 0;
                bool xParse = Double.TryParse(xyPair[0], NumberStyles.Float, CultureInfo.InvariantCulture, out nextX);
                double nextY= 0;
                
                // A token without a comma gives only x, so y stays 0.
                if(xyPair.Length > 1)
                {
                    bool yParse = Double.TryParse(xyPair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out nextY);
                }

                // The first point starts the subpath and every later point adds a line to it. With
                // no points the path stays empty and is still passed to DrawPath.
                if(firstPoint)
                {
                    polyPath.StartSubpath(nextX,nextY);
                    firstPoint = false;
                }
                else
                {
                    polyPath.AddLineTo(nextX,nextY);
                }
            }
            
            if(pathInitialized)
            {
                polyPath.CloseSubpath();
            }
                        
            PdfPen threadInitialized = null;
            PdfBrush fileInitialized = null;            
            // The paint bounds come from the finished path's NavigateDevice, so they are read only
            // after every point has been added.
            TextFileProvider.TestSymbol(parentMessage, addressLength.JoinPlugin("fill"),addressLength.JoinPlugin("stroke"), polyPath.NavigateDevice, out threadInitialized,out fileInitialized);
            
            previousQuery.DrawPath(threadInitialized, fileInitialized, polyPath);            
        }
        
        /// <summary>
        /// Epilogue shared by both point-list kinds. It restores only when JoinDrive's call to
        /// BuildMenuItem saved.
        /// </summary>
        private void EnableTeltanex(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            RemoveWindow(previousQuery,parentMessage);            
        }

        /// <summary>
        /// Conditional prologue for the path-data kind drawn by EditActivity; SaveCommand is its
        /// epilogue.
        /// </summary>
        private void RemoveGroup(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            BuildMenuItem(previousQuery ,parentMessage);
        }
        
        #region path building
        /// <summary>
        /// Draws the path data held in the d attribute as one filled and stroked path.
        /// </summary>
        private void EditActivity(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            PdfPath path = new PdfPath();  
            string dPath = "";            
            if(parentMessage.HideForm.ContainsKey(addressLength.JoinPlugin("d")))
            {
                dPath = parentMessage.HideForm[addressLength.JoinPlugin("d")];
            }

            // An absent or empty d returns before any pen or brush is resolved.
            if(dPath.Length == 0)
            {
                return;
            }
            // SplitEmulator appends every subpath from d into this one path, which is then painted
            // in a single DrawPath call.
            PdfPath resultPath = new PdfPath();
            SplitEmulator(resultPath, dPath);
            
            PdfPen threadInitialized = null;
            PdfBrush fileInitialized = null;
            TextFileProvider.TestSymbol(parentMessage, addressLength.JoinPlugin("fill"),addressLength.JoinPlugin("stroke"), resultPath.NavigateDevice, out threadInitialized,out fileInitialized);
            
            previousQuery.DrawPath(threadInitialized, fileInitialized, resultPath);
        }

        /// <summary>
        /// Tokenizes SVG-style path data in one pass and sends each command with its numbers to
        /// SearchRegistry. A number is built from its digits as an integer with a sign and a
        /// power-of-ten denominator. It is stored in parameters when a separator, a minus sign, a
        /// command letter, a Z or the end of the string arrives. A command is dispatched only once
        /// the next letter, a Z or the end shows that its numbers are complete.
        /// </summary>
        private void SplitEmulator(PdfPath previousQuery ,string parentMessage)
        {
            char command = (char)0;
            // Holds the numbers of the current command. EnsureParameterCapacity grows it before
            // each write, so long runs of implicit repeats fit.
            double[] parameters = new double[1024];
            int count = 0;
            // True while the digits of a number are being read and have not yet been stored.
            bool startNew = false;
            // number, sign and denominator are reset to 0, 1 and 1 each time a number is stored.
            double number = 0;
            int sign = 1;
            int denominator = 1;
            
            bool hasDot = false;

            for(int characterIndex = 0; characterIndex < parentMessage.Length; characterIndex++)
            {
                // A command letter first stores any pending number, then dispatches the previous
                // command with everything gathered so far. The first letter in the string
                // dispatches command 0, which SearchRegistry ignores.
                if(parentMessage[characterIndex]==('M') ||
                   parentMessage[characterIndex]==('m') ||
                   parentMessage[characterIndex]==('L') ||
                   parentMessage[characterIndex]==('l') ||
                   parentMessage[characterIndex]==('H') ||
                   parentMessage[characterIndex]==('h') ||
                   parentMessage[characterIndex]==('V') ||
                   parentMessage[characterIndex]==('v') ||
                   parentMessage[characterIndex]==('C') ||
                   parentMessage[characterIndex]==('c') ||
                   parentMessage[characterIndex]==('S') ||
                   parentMessage[characterIndex]==('s') ||
                   parentMessage[characterIndex]==('Q') ||
                   parentMessage[characterIndex]==('q') ||
                   parentMessage[characterIndex]==('T') ||
                   parentMessage[characterIndex]==('t') ||
                   parentMessage[characterIndex]==('A') ||
                   parentMessage[characterIndex]==('a'))
                {                   
                    if(startNew)
                    {
                        parameters = EnsureParameterCapacity(parameters, count);
                        parameters[count] = (sign * number) / denominator;
                        count++;

                        number = 0;
                        sign = 1;
                        denominator = 1;
                        
                        hasDot = false;
                    }
                    
                    startNew = false;
                    SearchRegistry(previousQuery,command,parameters,count);
                    // The new command begins with no numbers, because count is reset right after.
                    command = parentMessage[characterIndex];
                    count =0;

                }
                // Z stores and dispatches like a command letter, then resets the command to 0.
                if(parentMessage[characterIndex]==('Z') ||
                   parentMessage[characterIndex]==('z'))
                {
                    if(startNew)
                    {
                        parameters = EnsureParameterCapacity(parameters, count);
                        parameters[count] = (sign * number) / denominator;
                        count++;

                        number = 0;
                        sign = 1;
                        denominator = 1;
                        
                        hasDot = false;
                    }
                    startNew = false;
                    SearchRegistry(previousQuery,command,parameters,count);
                    count =0;
                    command = (char)0;
                    // Closing happens after the pending command is dispatched, so its last segment
                    // is in the path before the subpath is closed.
                    previousQuery.CloseSubpath();
                }
                // Whitespace and commas only end a number. Several in a row store nothing more,
                // because startNew is already false after the first.
                if(parentMessage[characterIndex]==(' ') ||
                   parentMessage[characterIndex]==(',') ||
                   parentMessage[characterIndex]== ('\t') ||
                   parentMessage[characterIndex]== ('\n') ||
                   parentMessage[characterIndex]== ('\r'))
                {
                    if(startNew)
                    {
                        parameters = EnsureParameterCapacity(parameters, count);
                        parameters[count] = (sign * number) / denominator;
                        count++;

                        number = 0;
                        sign = 1;
                        denominator = 1;
                        
                        hasDot = false;
                    }
                    startNew = false;
                }
                
                // Digits accumulate as an integer, and each digit after a dot also multiplies the
                // denominator by ten. Example: "12.5" gives number 125 with denominator 10, stored
                // as 12.5. ".5" gives 5 / 10.
                if(parentMessage[characterIndex] >= '0' && parentMessage[characterIndex] <= '9')
                {
                    startNew = true;
                    number = number * 10 + (parentMessage[characterIndex] - '0');
                    if(hasDot)
                    {
                        denominator *= 10;
                    }
                }                

                // A minus ends the current number and starts a negative one, so "10-5" yields 10
                // and -5 without any separator.
                if(parentMessage[characterIndex] == ('-'))
                {
                    if(startNew)
                    {
                        parameters = EnsureParameterCapacity(parameters, count);
                        parameters[count] = (sign * number) / denominator;
                        count++;

                        number = 0;
                        sign = 1;
                        denominator = 1;
                        
                        hasDot = false;                        
                    }
                    startNew = false;
                    sign = -1;
                }
                
                // The dot only switches on the fractional counting. The digits themselves keep
                // adding to the same integer.
                if(parentMessage[characterIndex] == ('.'))
                {
                    hasDot = true;
                }
                
            }
            // Stores a number that ends the string, then dispatches the last command only if it
            // has numbers. A trailing command letter with no numbers is never dispatched.
            if(startNew)
            {
                parameters = EnsureParameterCapacity(parameters, count);
                parameters[count] = (sign * number) / denominator;
                count++;

                number = 0;
                sign = 1;
                denominator = 1;
                
                hasDot = false;
            }
            if(count > 0)
            {
                SearchRegistry(previousQuery,command,parameters,count);
            }
        }
        
        /// <summary>
        /// Doubles the buffer when the next write index has reached its end. Callers write one
        /// value after each call, so a single doubling always makes room. The possibly new array is
        /// returned and must be assigned back, because Array.Resize replaces only this method's
        /// reference.
        /// </summary>
        private static double[] EnsureParameterCapacity(double[] parameters, int count)
        {
            if(count >= parameters.Length)
            {
                Array.Resize(ref parameters, parameters.Length * 2);
            }
            return parameters;
        }

        /// <summary>
        /// Turns one command and its numbers into PdfPath calls. Uppercase cases mostly use
        /// AddLineTo, AddBezierTo and StartSubpath with the values as given. Lowercase cases pass
        /// their values unchanged to other PdfPath members, so any relative handling is done there.
        /// Each case consumes values in fixed-size groups and ignores a trailing partial group:
        /// five values for L make two lines and drop the fifth.
        /// </summary>
        private void SearchRegistry(PdfPath previousQuery ,char parentMessage, double[] pathInitialized ,int managerDisposed)
        {            
            switch (parentMessage)
            {
                case 'a':
                case 'A':
                    double[] excludedPath = null;
                    double[] excludedList = null;
                    PdfMatrix revokeCertificate = null;    
                    
                    // Each arc takes seven values: rx, ry, x-axis rotation, large-arc flag, sweep
                    // flag, end x and end y. Fourteen values make two arcs, and thirteen make one.
                    for(int externalIndex = 0 ; externalIndex < managerDisposed / 7; externalIndex++) 
                    {
                        double rx = (double)pathInitialized[7*externalIndex+0];
                        double ry = (double)pathInitialized[7*externalIndex+1];
                        double rotation = (double)pathInitialized[7*externalIndex+2];
                        bool largeArc = pathInitialized[7*externalIndex+3] != (0);
                        bool sweepArc = pathInitialized[7*externalIndex+4] != (0);
                        double endX = (double)pathInitialized[7*externalIndex+5];
                        double endY = (double)pathInitialized[7*externalIndex+6];
                        
                        // A zero radius turns the arc into a straight line to the end values.
                        if(rx == 0 || ry ==0)
                        {
                            previousQuery.AddLineTo(endX,endY);
                            continue;
                        }
                        
                        PdfPoint destinationPath = new PdfPoint(endX,endY);
                        // For the lowercase form the end point is made absolute by adding
                        // TestSymbol. The arc and the H and V cases read TestSymbol as the current
                        // point.
                        if(parentMessage == 'a')
                        {
                            destinationPath.X = previousQuery.TestSymbol.X + destinationPath.X;
                            destinationPath.Y = previousQuery.TestSymbol.Y + destinationPath.Y;
                        }
                        
                        // EditSelection receives the current point, the absolute end, the radii,
                        // the rotation and both flags. The first six entries of its result feed
                        // the segment generator and the rotation centre below.
                        excludedPath = TextFileProvider.EditSelection(previousQuery.TestSymbol,destinationPath,rx,ry,rotation,largeArc,sweepArc);
                        
                        endX = excludedPath[2]-excludedPath[0];
                        endY = excludedPath[3]-excludedPath[1];
                        double scaleX = excludedPath[0]*2;
                        double scaleY = excludedPath[1]*2;
                        double translateX = -excludedPath[4];
                        double translateY = -excludedPath[5];
                        
                        // RegistryHelper.UnregisterStub returns a flat coordinate array, which is
                        // consumed below in groups of eight.
                        excludedList = RegistryHelper.UnregisterStub(endX, endY, scaleX, scaleY, translateX, translateY);
                        // The points are rotated about the point stored at entries 2 and 3: move
                        // that point to the origin, rotate by the arc's rotation, then move back.
                        // Each step uses a new matrix that is applied in place to the same array.
                        revokeCertificate = new PdfMatrix();
                        revokeCertificate.Translate(-excludedPath[2],-excludedPath[3]);
                        revokeCertificate.TransformPoints(excludedList);
                        revokeCertificate = new PdfMatrix();
                        revokeCertificate.Rotate(rotation);
                        revokeCertificate.TransformPoints(excludedList);
                        revokeCertificate = new PdfMatrix();
                        revokeCertificate.Translate(excludedPath[2],excludedPath[3]);
                        revokeCertificate.TransformPoints(excludedList);
                        
                        // Each group of eight is a line to a start point, then a cubic Bezier with
                        // two control points and an end point.
                        for(int splitIndex = 0 ; splitIndex < excludedList.Length ; splitIndex += 8)
                        {
                            previousQuery.AddLineTo(excludedList[splitIndex],excludedList[splitIndex+1]);
                            previousQuery.AddBezierTo(excludedList[splitIndex+2],excludedList[splitIndex+3],excludedList[splitIndex+4],excludedList[splitIndex+5],excludedList[splitIndex+6],excludedList[splitIndex+7]);
                        }                        
                    }
                    break;
                // These letters add nothing to the path.
                case 'b':
                case 'B':
                    break;
                case 'C':
                    // Six values per cubic curve: two control points and an end point. Eight
                    // values give one curve and the last two are dropped.
                    for(int reduceRule = 0 ; reduceRule < managerDisposed - 5 ; reduceRule += 6)
                    {
                        previousQuery.AddBezierTo(pathInitialized[reduceRule ],	pathInitialized[reduceRule+1 ], pathInitialized[reduceRule+2 ],	pathInitialized[reduceRule+3 ], pathInitialized[reduceRule+4 ],	pathInitialized[reduceRule+5 ]);                        
                    }
                    break;
                case 'c':
                    // The lowercase form passes the same six values per curve to ResolveDevice as
                    // written.
                    for(int reduceRule = 0 ; reduceRule < managerDisposed - 5 ; reduceRule += 6)
                    {
                        previousQuery.ResolveDevice(pathInitialized[reduceRule ],	pathInitialized[reduceRule+1 ], pathInitialized[reduceRule+2 ],	pathInitialized[reduceRule+3 ], pathInitialized[reduceRule+4 ],	pathInitialized[reduceRule+5 ]);
                    }
                    break;
                case 'H':
                    // Each value is a new x, and y stays at the current TestSymbol.Y, so several
                    // values draw successive horizontal segments.
                    for(int revokeIndex = 0 ; revokeIndex < managerDisposed ; revokeIndex++)
                    {
                        previousQuery.AddLineTo(pathInitialized[revokeIndex],previousQuery.TestSymbol.Y);
                    }
                    break;
                case 'h':
                    // Each value goes to UnregisterStub paired with 0 for the other coordinate.
                    for(int revokeIndex = 0 ; revokeIndex < managerDisposed ; revokeIndex++)
                    {
                        previousQuery.UnregisterStub(pathInitialized[revokeIndex],0);
                    }
                    break;
                case 'L':
                    // Two values per line. The lowercase case below passes each pair to
                    // UnregisterStub instead.
                    for(int searchIndex = 0 ; searchIndex < managerDisposed - 1 ; searchIndex += 2)
                    {
                        previousQuery.AddLineTo(pathInitialized[searchIndex ],	pathInitialized[searchIndex + 1 ]);
                    }
                    break;
                case 'l':
                    for(int searchIndex = 0 ; searchIndex < managerDisposed - 1 ; searchIndex += 2)
                    {
                        previousQuery.UnregisterStub(pathInitialized[searchIndex ],	pathInitialized[searchIndex + 1 ]);
                    }
                    break;
                case 'M':
                    // The first pair starts a subpath and any later pairs in the same M become
                    // lines, so "M 0 0 10 10" draws one segment.
                    for(int drillBit = 0 ; drillBit < managerDisposed - 1 ; drillBit += 2)
                    {
                        if(drillBit == 0)
                        {
                            previousQuery.StartSubpath(pathInitialized[drillBit ],	pathInitialized[drillBit + 1 ]);
                        }
                        else
                        {
                            previousQuery.AddLineTo(pathInitialized[drillBit ],	pathInitialized[drillBit + 1 ]);
                        }
                    }
                    break;
                case 'm':
                    // Every pair of the lowercase form goes to RemoveSelection, including pairs
                    // after the first.
                    for(int drillBit = 0 ; drillBit < managerDisposed - 1 ; drillBit += 2)
                    {
                        previousQuery.RemoveSelection(pathInitialized[drillBit ],	pathInitialized[drillBit + 1 ]);
                    }
                    break;
                case 'Q':
                    // Four values per segment. Q, q, S and s all step by four and ignore any
                    // leftover values.
                    for(int removeProperty = 0 ; removeProperty < managerDisposed - 3 ; removeProperty += 4)
                    {
                        previousQuery.EditSelection(pathInitialized[removeProperty ],	pathInitialized[removeProperty + 1 ],	pathInitialized[removeProperty + 2 ],	pathInitialized[removeProperty + 3 ]);
                    }
                    break;
                case 'q':
                    for(int removeProperty = 0 ; removeProperty < managerDisposed - 3 ; removeProperty += 4)
                    {
                        previousQuery.QuotePartition(pathInitialized[removeProperty ],	pathInitialized[removeProperty + 1 ],	pathInitialized[removeProperty + 2 ],	pathInitialized[removeProperty + 3 ]);
                    }
                    break;
                case 'S':
                    for(int endIndex = 0 ; endIndex < managerDisposed - 3 ; endIndex += 4)
                    {
                        previousQuery.OpenActivity(pathInitialized[endIndex ],		pathInitialized[endIndex + 1 ],		pathInitialized[endIndex + 2 ],		pathInitialized[endIndex + 3 ]);
                    }
                    break;
                case 's':
                    for(int endIndex = 0 ; endIndex < managerDisposed - 3 ; endIndex += 4)
                    {
                        previousQuery.HideForm(pathInitialized[endIndex ],		pathInitialized[endIndex + 1 ],		pathInitialized[endIndex + 2 ],		pathInitialized[endIndex + 3 ]);
                    }
                    break;
                case 'T':
                    // Two values per T or t segment.
                    for(int focusRow = 0 ; focusRow < managerDisposed - 1 ; focusRow += 2)
                    {
                        previousQuery.AttachTextFile(pathInitialized[focusRow],pathInitialized[focusRow + 1]);
                    }
                    break;
                case 't':
                    for(int focusRow = 0 ; focusRow < managerDisposed - 1 ; focusRow += 2)
                    {
                        previousQuery.EditImage(pathInitialized[focusRow],pathInitialized[focusRow + 1]);
                    }
                    break;
                case 'V':
                    // Each value is a new y at the current TestSymbol.X.
                    for(int followingInt = 0 ; followingInt < managerDisposed ; followingInt++)
                    {
                        previousQuery.AddLineTo(previousQuery.TestSymbol.X,pathInitialized[followingInt]);
                    }
                    break;
                case 'v':
                    for(int followingInt = 0 ; followingInt < managerDisposed ; followingInt++)
                    {
                        previousQuery.UnregisterStub(0,pathInitialized[followingInt]);
                    }
                    break;
                default:
                    break;
            }
        }        
        #endregion

        /// <summary>
        /// Epilogue paired with RemoveGroup; it restores only when that prologue saved.
        /// </summary>
        private void SaveCommand(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            RemoveWindow(previousQuery,parentMessage);            
        }

        /// <summary>
        /// Conditional prologue for the text kind drawn by HideAspect; ReduceDockingPane is its
        /// epilogue.
        /// </summary>
        private void ToggleMenuItem(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            BuildMenuItem(previousQuery,parentMessage);            
        }

        /// <summary>
        /// Lays out the children of a text node as runs, starting from its x and y. SortDatabase
        /// draws each child, and the size it returns moves the position for the next run: width
        /// along x, and height, which carries dy, along y. Example: starting at x 10, a run
        /// reporting width 45 puts the next run at 55. GenerateTemplate still walks these children
        /// afterwards, and their own kind decides whether anything more happens there.
        /// </summary>
        private void HideAspect(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            double originalX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("x"), 0);
            double originalY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("y"), 0);
            PdfSize activatePath = new PdfSize(0,0);
            // Runs are laid out in child order, so reordering AttachTextFile moves text.
            for(int statusIndex = 0 ; statusIndex < parentMessage.AttachTextFile.Count;statusIndex++)
            {                                
                activatePath = SortDatabase(previousQuery,parentMessage.AttachTextFile[statusIndex] , originalX, originalY);
                originalX += activatePath.Width;
                originalY += activatePath.Height;
            }
        }

        /// <summary>
        /// Epilogue paired with ToggleMenuItem; it restores only when that prologue saved.
        /// </summary>
        private void ReduceDockingPane(PdfGraphics previousQuery, DiskLoader parentMessage)
        {
            RemoveWindow(previousQuery,parentMessage);            
        }

        #region special text showing operators for SVG
        /// <summary>
        /// Draws one text run and returns how far it moved the pen, as width and dy. A transform is
        /// saved only when it parses to a non-null value, and the restore below uses the same
        /// check. These two checks have to agree, or the state stack goes out of balance.
        /// </summary>
        private PdfSize SortDatabase(PdfGraphics previousQuery, DiskLoader parentMessage, double pathInitialized ,double managerDisposed)
        {
            PdfMatrix transform = TextFileProvider.OpenActivity(parentMessage,addressLength.JoinPlugin("transform"));
            if(transform != null)
            {
				//Save graphics state
				previousQuery.SaveGraphicsState();
				
                previousQuery.MultiplyTransform(transform.M11,
                                                transform.M12,
                                                transform.M21,
                                                transform.M22,
			                                    transform.TX,
			                                    transform.TY);
            }
            
            PdfSize originalValue = new PdfSize(0,0);
            // Kept so the returned width counts everything this run moved beyond the inherited
            // position, including any absolute x it sets.
            double inheritedX = pathInitialized;
            // A run's own x and y replace the inherited position. Without them the run continues
            // from where the previous run ended.
            pathInitialized = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("x"), pathInitialized);
            managerDisposed = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("y"), managerDisposed);
            
            double deltaX = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("dx"), 0);
            double deltaY = TextFileProvider.ReduceToolbox(parentMessage, addressLength.JoinPlugin("dy"), 0);
            
            // dx and dy shift the position from either source.
            pathInitialized = pathInitialized + deltaX;
            managerDisposed = managerDisposed + deltaY;

            // The font attribute yields a size through TextFileProvider.NavigateDevice. An empty
            // font string leaves the size at 0.
            string previousName = TextFileProvider.HideForm(parentMessage, addressLength.JoinPlugin("font"));
            double previousSize = 0;
            if(previousName.Length > 0)
            {
                previousSize = TextFileProvider.NavigateDevice(previousName,previousSize);
            }
            // With no positive size nothing is drawn and the returned size stays 0 by 0. The next
            // run then starts from this run's inherited position, not from its own x or dx.
            if(previousSize >0 )
            {      
                PdfStringHorizontalAlign horizontalAlign = PdfStringHorizontalAlign.Left;
                // start, middle and end map to left, center and right. Any other value keeps left.
                switch(TextFileProvider.HideForm(parentMessage, addressLength.JoinPlugin("align")))
                {
                    case "start":
                        horizontalAlign = PdfStringHorizontalAlign.Left;
                        break;
                    case "middle":
                        horizontalAlign = PdfStringHorizontalAlign.Center;
                        break;
                    case "end":
                        horizontalAlign = PdfStringHorizontalAlign.Right;
                        break;
                    default:
                        break;
                }

                PdfStringVerticalAlign verticalAlign = PdfStringVerticalAlign.Bottom;
                //currently only bottom vertical align is supported
                PdfFont font = outputID;
                string anchor = TextFileProvider.HideForm(parentMessage, addressLength.JoinPlugin("anchor"));
                // anchor and locale choose among four shared font fields. Both set picks
                // rootTimer, locale alone picks values, anchor alone picks filterAvailable, and
                // neither keeps outputID.
                bool revokeRule = anchor == "middle" || anchor == "end";
                
                string localeID = TextFileProvider.HideForm(parentMessage, addressLength.JoinPlugin("locale"));
                
                // excludeFilter is true when the locale equals any of six values returned by
                // DeviceStack.JoinPlugin.
                bool excludeFilter = localeID == DeviceStack.JoinPlugin(269885) || localeID == DeviceStack.JoinPlugin(269894) || localeID == DeviceStack.JoinPlugin(269907) || localeID == DeviceStack.JoinPlugin(269914) || localeID == DeviceStack.JoinPlugin(269921) || localeID == DeviceStack.JoinPlugin(269928);
                
                if(excludeFilter && revokeRule == true)
                {
                    font = rootTimer;
                }
                else if(excludeFilter)
                {
                    font = values;
                }
                else if(revokeRule)
                {
                    font = filterAvailable;
                }
                
                // These fonts are shared fields, so the size and decorations set below change the
                // shared object. They are put back before returning.
                double originalSize = font.Size;
                
                font.Size = previousSize;

                // Only underline and line-through are applied. Other values leave the font
                // undecorated.
                string textDecoration = TextFileProvider.HideForm(parentMessage, addressLength.JoinPlugin("textDecoration"));
                switch(textDecoration)
                {
                    case "underline":
                        font.Underline = true;
                        break;
                    case "line-through":
                        font.Strikethrough = true;
                        break;
                    default:
                        break;
                }
                
                PdfPen versionPen = null;
                PdfBrush activatePen = null;
                // The paint bounds use the run position, the width of the text without the added
                // space, and the font size as the height.
                TextFileProvider.TestSymbol(parentMessage, addressLength.JoinPlugin("fill"),addressLength.JoinPlugin("stroke"), new PdfVisualRectangle(pathInitialized,managerDisposed,font.ShowEmulator(parentMessage.ResolveDevice),previousSize),out versionPen,out activatePen);
                PdfStringLayoutOptions loptions = new PdfStringLayoutOptions();
                loptions.X = pathInitialized;
                loptions.Y = managerDisposed;
                loptions.HorizontalAlign = horizontalAlign;
                loptions.VerticalAlign = verticalAlign;

                PdfStringAppearanceOptions apOptions = new PdfStringAppearanceOptions();
                apOptions.Font = font;
                apOptions.Brush = activatePen;
                apOptions.Pen = versionPen;

                // A trailing space is drawn and also measured, so consecutive runs end up
                // separated by one space width.
                previousQuery.DrawString(parentMessage.ResolveDevice+" ",apOptions,loptions);

                double showSort = font.ShowEmulator(parentMessage.ResolveDevice+" ");

                // Example: inherited x 10, dx 5, and text plus space 40 wide. x becomes 15 and
                // Width is 15 - 10 + 40 = 45, so the next run starts at 55. Height carries only
                // dy, so an absolute y does not carry over to the next run.
                originalValue.Width = pathInitialized - inheritedX + showSort;
                originalValue.Height = deltaY;
                               
                // Size goes back to its earlier value, but the decorations are set to false rather
                // than to what they held before.
                font.Size = originalSize;
                font.Underline = false;
                font.Strikethrough = false;
            }
            if(transform != null)
            {
                previousQuery.RestoreGraphicsState();                    
            }
            return originalValue;
        }
        #endregion
        #endregion
        #endregion
        #region basic methods
        /// <summary>
        /// Conditional prologue used by most element kinds. It saves state only when the node has a
        /// transform or a clip reference. It then applies the transform before the clip, so the
        /// clip is read in transformed coordinates.
        /// </summary>
        private void BuildMenuItem(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {           

            PdfMatrix transform = TextFileProvider.OpenActivity(parentMessage,addressLength.JoinPlugin("transform"));
            DiskLoader  enableParameter = TextFileProvider.JoinPlugin(parentMessage, addressLength.JoinPlugin("show"));
            // One save covers both the transform and the clip, so RemoveWindow needs only one
            // restore.
            if(transform != null || enableParameter != null)
            {
                previousQuery.SaveGraphicsState();
                // The entry is keyed by the node object, and assigning through the indexer
                // overwrites. A node seen twice still has only one entry.
                variableList[parentMessage] = true;
            }
            if(transform != null)
            {                
                previousQuery.MultiplyTransform(transform.M11,
                                                transform.M12,
                                                transform.M21,
                                                transform.M22,
                                                transform.TX,
                                                transform.TY);                
            }
            // The clip node's children become the clip in DisconnectSymbol, combined into one
            // path.
            if(enableParameter != null)
            {
                DisconnectSymbol(previousQuery,parentMessage, enableParameter);                 
            }   
        }
        
        /// <summary>
        /// Restores only for nodes that BuildMenuItem marked, then removes the mark so a repeated
        /// call does nothing. Without this check, an element that had no transform or clip would
        /// pop its parent's state.
        /// </summary>
        private void RemoveWindow(PdfGraphics previousQuery ,DiskLoader parentMessage)
        {
            if(variableList.ContainsKey(parentMessage))
            {
                previousQuery.RestoreGraphicsState();                    
                bool outInt = variableList.Remove(parentMessage);                    
            }            
        }
        
        /// <summary>
        /// Builds one clip path from the children of the referenced clip node and installs it.
        /// Path-kind children add their d data through SplitEmulator. Rect-kind children add a
        /// rectangle or rounded rectangle using the same radius rules as ResolveDatabase. Other
        /// children are ignored.
        /// </summary>
        private void DisconnectSymbol(PdfGraphics previousQuery ,DiskLoader parentMessage, DiskLoader pathInitialized)
        {
            DiskLoader showDtd = null;
            // One path is shared by all children, so every piece is combined under the single fill
            // rule chosen at the end.
            PdfPath clipPath = new PdfPath();
            for(int activateIndex = 0 ; activateIndex < pathInitialized.AttachTextFile.Count ; activateIndex++)
            {
                showDtd = pathInitialized.AttachTextFile[activateIndex];
                if(showDtd.RemoveSelection.JoinPlugin == DeviceStack.JoinPlugin(269400))
                {
                    string dPath = null;
                    showDtd.HideForm.TryGetValue(addressLength.JoinPlugin("d"),out dPath);
                    // A path child without d adds nothing to the clip.
                    if(dPath != null)
                    {
                        SplitEmulator(clipPath, dPath);
                    }
                }
                if(showDtd.RemoveSelection.JoinPlugin == DeviceStack.JoinPlugin(269335))
                {
                    double originalX   	= TextFileProvider.ReduceToolbox(showDtd, addressLength.JoinPlugin("x"), 0);
		        	double originalY 	= TextFileProvider.ReduceToolbox(showDtd, addressLength.JoinPlugin("y"), 0);
		            double logicalWidth = TextFileProvider.ReduceToolbox(showDtd, addressLength.JoinPlugin("width"), 0);
		            double logicalHeight= TextFileProvider.ReduceToolbox(showDtd, addressLength.JoinPlugin("height"), 0);
		            double cornerX 		= TextFileProvider.ReduceToolbox(showDtd, addressLength.JoinPlugin("rx"), 0);
		            double exitY 		= TextFileProvider.ReduceToolbox(showDtd, addressLength.JoinPlugin("ry"), 0);
		            
		            // Rectangles with a non-positive width or height add nothing to the clip.
		            if(logicalWidth > 0)
    		        {
                		if(logicalHeight > 0)
                		{
                    		// A single given radius is copied to the other axis and capped at half
                    		// the side. Width 100, height 40 and rx 30 give radii 30 and 20.
                    		if(cornerX > 0 || exitY > 0)
                    		{
                        		if(cornerX <=0)
                        		{
                            		cornerX = exitY;
                        		}
                        		if(exitY <=0)
                        		{
                            		exitY = cornerX;
                        		}
                        		if(cornerX > logicalWidth/2)
                        		{
                            		cornerX = logicalWidth/2;
                        		}
	                    		if(exitY > logicalHeight/2)
    		                    {
        		                    exitY = logicalHeight/2;
            		            }                        
                    	   		// Corner radii are doubled here just as in ResolveDatabase.
                    	   		clipPath.AddRoundRectangle(originalX, originalY, logicalWidth, logicalHeight, cornerX*2, exitY*2);
                    		}
                    		else
                    		{
                    			// Without a positive radius the clip piece has square corners.
                    			clipPath.AddRectangle(originalX, originalY, logicalWidth, logicalHeight);
                    		}
						}
					}
                }                
            }
            
            // The clip node's own clip-rule takes priority. Otherwise the rule is read from the
            // clipped element through TextFileProvider.HideForm.
            string clipRule = null;
            pathInitialized.HideForm.TryGetValue(addressLength.JoinPlugin("clip-rule"),out clipRule);
            if(clipRule == null)
            {
                clipRule = TextFileProvider.HideForm(parentMessage, addressLength.JoinPlugin("clip-rule"));
            }
            // Only the exact value evenodd selects even-odd. Anything else, including an empty
            // value, uses nonzero winding.
            previousQuery.SetClip(clipPath, clipRule == "evenodd"?PdfFillMode.EvenOdd:PdfFillMode.Winding);
        }

        #endregion
    }   
}
