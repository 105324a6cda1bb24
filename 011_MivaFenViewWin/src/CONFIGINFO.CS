using System;
using System.Collections.Generic;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;
using MivaFen.View.Forms;
using System.Drawing;
using MivaFen.Rendering;
using MivaFen;
using MivaFen.Annotations;

namespace MivaFen.View.Win {
    internal class ConfigInfo : FileQueue {
        private bool outputPosition;
        private int rootLog;
        private int currentCategory;
        private double generatorEnabled;
        private double optionsEnabled;

        #region Constructors

        protected ConfigInfo(PdfVisualAnnotation userDataCollection, RegistryCollection urlDisposed) {
            wrapperMap = urlDisposed; colorInstance = userDataCollection;
            generatorEnabled = optionsEnabled = 1d; outputPosition = false;
            childOutput = (double) userDataCollection.VisualRectangle.Width / userDataCollection.VisualRectangle.Height;
		}

		#endregion

		#region Properties

		protected RegistryCollection wrapperMap;
		internal RegistryCollection CleanConnection { 
			get { return wrapperMap; } set { wrapperMap = value; }
		}

		protected PdfVisualAnnotation colorInstance;
		internal PdfVisualAnnotation ViewActivator { 
			get { return colorInstance; } set { colorInstance = value; }
		}

        private double childOutput;
        internal double ChangeControl {
            get { return childOutput; }
        }

        internal int BuildDomain { 
			get { return dataList + wrapperMap.BuildAspect; }
		}

        internal int ListBookmark { 
			get { return nodeAvailable + wrapperMap.UpdateMenu; }
		}

		internal override PdfStandardRectangle CloseAssistant {
			get {
				PdfStandardRectangle sr = colorInstance.Annotation.Page.ConvertVisualRectangleToStandardRectangle(colorInstance.Annotation.VisualRectangle);
				sr = new  PdfStandardRectangle(0, 0, sr.URX - sr.LLX, sr.URY - sr.LLY);
				return sr;
			}
		}

		internal override int LoadPackage {
			get {
				return colorInstance.Annotation.Page.Rotation;
			}
		}

		private bool parentOutput;
		internal bool UnregisterDatabase {
			get { return parentOutput; } set { parentOutput =value; }
		}

		private bool firstNames;
		internal bool InsertControl {
			get { return firstNames; } set { firstNames = value; }
		}

		private object cancelHandle;
		internal object DetachXmlFile {
			get { return cancelHandle; } set { cancelHandle = value; }
		}


        #endregion
        
        #region Methods
        internal void ConnectIcon(bool userDataCollection) {
            generatorEnabled = (double) parentMessage / (double) rootLog;
            optionsEnabled = (double) firstKeywords / (double) currentCategory;
            if (userDataCollection) {
                rootLog = parentMessage; currentCategory = firstKeywords;
            }
        }

        internal void EditConnection() {
            outputPosition = true;
        }

        internal override bool ReplaceReference(int userDataCollection, int urlDisposed) {
            return FileQueue.ReplaceReference(wrapperMap.BuildAspect + dataList, wrapperMap.UpdateMenu + nodeAvailable, parentMessage, firstKeywords,
												   0, 0, userDataCollection, urlDisposed);
        }

        internal override void AllocateStore(System.Drawing.Graphics userDataCollection) {
            if (!captionSet) 
				return;

            int o = FreePackage();
            foreach (KeyValuePair<long, ImageContext> vip in variableHeader [o]) {
                ImageContext pij = vip.Value;
                if (vip.Value.DeployPath != null) {
                    userDataCollection.DrawImageUnscaled((Image)vip.Value.DeployPath.JoinSelection, 
						wrapperMap.BuildAspect + BuildAspect + pij.CheckSelection, 
						wrapperMap.UpdateMenu + UpdateMenu + pij.ShowMenuItem);
                }
            }

            if (parentOutput) 
				EnableDatabase(userDataCollection, InsertControl);
        }

        internal override void DisconnectAspect(IEnumerable<ImageContext> userDataCollection, bool urlDisposed, int valuesAvailable) {
            if (urlDisposed) 
				DeleteNetwork(userDataCollection, true, valuesAvailable);

            if (!captionSet || FreePackage() != valuesAvailable) 
				return;

            CloneNode(userDataCollection);
            PdfDocumentView pov; Size ss;
            if (wrapperMap != null) {
                pov = wrapperMap.ClosePartition;
                if (pov != null) {
                    if (!pov.IsDisposed) {
                        ss = pov.OrderLine;
                        if (ReplaceReference(ss.Width, ss.Height)) {
                            using (System.Drawing.Graphics grs = pov.CreateGraphics()) {
                                if (outputPosition) {
                                    wrapperMap.CloseForm(grs, new Rectangle(wrapperMap.BuildAspect + dataList, 
										wrapperMap.UpdateMenu + nodeAvailable, parentMessage, firstKeywords), false, null);
                                    outputPosition = false;
                                }
                                else {
                                    grs.SetClip(new Rectangle( 0, 0, ss.Width, ss.Height));
                                    foreach (ImageContext vi in userDataCollection) {
                                        if (variableHeader [valuesAvailable].ContainsKey(vi.SaveForm)) {
                                            if (vi.ViewStore == UncheckOptions) 
                                                grs.DrawImageUnscaled((Image)vi.DeployPath.JoinSelection, 
													wrapperMap.BuildAspect + BuildAspect + vi.CheckSelection, wrapperMap.UpdateMenu + UpdateMenu + vi.ShowMenuItem);
                                        }
                                    }
                                }

                                if (CloneReference && parentOutput) {
                                    bool f = AttachBuilder() != 0; EnableDatabase(grs,f && firstNames);
                                }
                            }
                        }
                    }
                }
            }
            else {
                foreach (ImageContext vi in userDataCollection) {
                    vi.Dispose();
                }

                foreach (KeyValuePair<long, ImageContext> vip in variableHeader[valuesAvailable]) {
                    vip.Value.Dispose();
                }

                variableHeader[valuesAvailable].Clear();
            }
        }

        internal void CloseForm(System.Drawing.Graphics userDataCollection, Rectangle urlDisposed, bool valuesAvailable) {
            if (!captionSet) 
				return;

            int o = FreePackage() ;
            if (valuesAvailable) {
                foreach (KeyValuePair<long, ImageContext> vip in variableHeader [o]) {
                    ImageContext pi = vip.Value;
                    int x = wrapperMap.BuildAspect + dataList + (int) (generatorEnabled * pi.CheckSelection + 0.5);
                    int y = wrapperMap.UpdateMenu + nodeAvailable + (int) (optionsEnabled * pi.ShowMenuItem + 0.5);
                    int w = (int) (generatorEnabled * pi.IncreaseDeployment + 0.5);
                    int ht = (int) (optionsEnabled * pi.CloseAssistant + 0.5);
                    if (urlDisposed.IntersectsWith(new Rectangle(x, y, w, ht))) {
                        if (pi.DeployPath != null) 
                            userDataCollection.DrawImage((Image)pi.DeployPath.JoinSelection, x, y, w, ht);
                    }
                }
            }
            else {
                foreach (KeyValuePair<long, ImageContext> vip in variableHeader [o]) {
                    ImageContext pi = vip.Value;
                    if (urlDisposed.IntersectsWith(new Rectangle(wrapperMap.BuildAspect + dataList + pi.CheckSelection, 
						wrapperMap.UpdateMenu + nodeAvailable + pi.ShowMenuItem, pi.IncreaseDeployment, pi.CloseAssistant))) {
                    
                        if (pi.DeployPath != null) 
                            userDataCollection.DrawImageUnscaled((Image)pi.DeployPath.JoinSelection, wrapperMap.BuildAspect + 
							    dataList + pi.CheckSelection, wrapperMap.UpdateMenu + nodeAvailable + pi.ShowMenuItem);
                    }
                }
            }

            if (parentOutput) 
				EnableDatabase(userDataCollection, InsertControl);
        }
        

        protected virtual void EnableDatabase(System.Drawing.Graphics userDataCollection, bool urlDisposed) {
            if (!captionSet) 
				return;

            int i = firstNames ? AttachBuilder() : 0;
            parentWrapper.LoadProcess(i)
				         .TestToolbar(userDataCollection, new Rectangle( wrapperMap.BuildAspect + BuildAspect, 
							wrapperMap.UpdateMenu + UpdateMenu, parentMessage, firstKeywords), 
				         parentWrapper.AnnotationSelectionRectangleAppearance);
        }

        protected virtual void CloneNode(IEnumerable<ImageContext> userDataCollection) {}



        internal override void UncheckPane(int userDataCollection, double urlDisposed) {
            urlHandle ++; 
			valuesAvailable = userDataCollection;
            PdfPage page = colorInstance.Annotation.Page;
            PdfVisualRectangle vr = colorInstance.Annotation.VisualRectangle;
			int[] ibox1 = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(vr), page.Rotation, 
				page.UserUnit * urlDisposed, page.UserUnit * urlDisposed);

			parentMessage = ibox1[2] - ibox1[0]; rootLog = parentMessage; 
			firstKeywords = ibox1[3] - ibox1[1]; currentCategory = firstKeywords; 
			activeManager = ibox1[0]; previousNode = ibox1[1];

            Point pac = wrapperMap.UnregisterConfig(vr.Left, vr.Top);
			dataList = pac.X; nodeAvailable = pac.Y; 
			generatorEnabled = optionsEnabled = 1d;
        }

        internal override bool ReplaceDrive(int userDataCollection, int urlDisposed) {
            if (userDataCollection >= wrapperMap.BuildAspect + dataList && userDataCollection < wrapperMap.BuildAspect + dataList + parentMessage && 
                urlDisposed >= wrapperMap.UpdateMenu + nodeAvailable && urlDisposed < wrapperMap.UpdateMenu + nodeAvailable + firstKeywords) 
				return true;

            return false;
        }

        internal virtual bool DisconnectActivity(Rectangle userDataCollection) {
            return FileQueue.ReplaceReference(userDataCollection.Left, userDataCollection.Top, userDataCollection.Width, 
				userDataCollection.Height, wrapperMap.BuildAspect + dataList, wrapperMap.UpdateMenu + nodeAvailable, 
				parentMessage, firstKeywords);
        }

        internal override void ResolveVector(int userDataCollection, int urlDisposed, int valuesAvailable, int captionSet) {
			PdfDocumentView pov = wrapperMap.ClosePartition;
			Dictionary<long, ImageContext> assibk = new Dictionary<long, ImageContext>();

			int tnros = (firstKeywords + 512 - 1) / 512;
			int tncol = (parentMessage + 512 - 1) / 512;
			for (int r = 0; r < tnros; r++) {
				for (int c = 0; c < tncol; c++) {
					int imgcol = c * 512;
					int imgrow = r * 512;
					int imgw = Math.Min(parentMessage - imgcol, 512);
					int imgh = Math.Min(firstKeywords - imgrow, 512);

					if (ReplaceReference(wrapperMap.BuildAspect + dataList + imgcol, wrapperMap.UpdateMenu + nodeAvailable + imgrow, imgw, imgh, 0, 0, valuesAvailable, captionSet)) {
						ImageContext imgcxt = new ImageContext(this, userDataCollection, urlDisposed, r, c, imgw, imgh);
						assibk.Add(imgcxt.SaveForm, imgcxt);
					}
				}
			}

			int cnt = Math.Max(variableHeader[userDataCollection].Count, assibk.Count);
			if (cnt > 0) {
				long[] crkeys = new long[cnt];
				variableHeader[userDataCollection].Keys.CopyTo(crkeys, 0);
				for (int i = variableHeader[userDataCollection].Count - 1; i >= 0; i--) {
					if (!assibk.ContainsKey(crkeys[i])) {
						pov.NavigateConnection.EditMethod.EditMethod(variableHeader[userDataCollection][crkeys[i]]);
						variableHeader[userDataCollection].Remove(crkeys[i]);
					}
				}

				assibk.Keys.CopyTo(crkeys, 0);
				for (int i = assibk.Count - 1; i >= 0; i--) {
					if (variableHeader[userDataCollection].ContainsKey(crkeys[i])) {
						bool f = assibk.Remove(crkeys[i]);
					}
				}
			}

			double actscal = pov.Zoom / 100.0 * pov.UpdateDrive / 72;
			double actrscal = pov.Zoom / 100.0 * pov.UpdateDrive / 72;
			foreach (KeyValuePair<long, ImageContext> kvnimgcxt in pov.NavigateConnection.BuildReference(assibk, outputDisposed, userDataCollection, actscal, actrscal)) {
				variableHeader[userDataCollection][kvnimgcxt.Key] = kvnimgcxt.Value;
			}
        }

        internal override void FormatPlugin(int userDataCollection) {
			PdfDocumentView pov = wrapperMap.ClosePartition;
			foreach (KeyValuePair<long, ImageContext> kvnimgcxt in variableHeader[userDataCollection]) {
				pov.NavigateConnection.EditMethod.EditMethod(kvnimgcxt.Value);
			}
			variableHeader[userDataCollection].Clear();

			outputDisposed.TogglePage(userDataCollection);
        }

        internal override bool InsertXmlFile(ImageContext userDataCollection, int urlDisposed, int valuesAvailable) {
            return FileQueue.ReplaceReference(userDataCollection.CheckSelection + dataList + wrapperMap.BuildAspect, userDataCollection.ShowMenuItem + 
				nodeAvailable + wrapperMap.UpdateMenu, userDataCollection.IncreaseDeployment, userDataCollection.CloseAssistant, 
				0, 0, urlDisposed, valuesAvailable);
        }

        protected override void DeleteNetwork(IEnumerable<ImageContext> userDataCollection, bool urlDisposed, int valuesAvailable) {
            if (outputDisposed.UpdateGroup > 0) {
                foreach (ImageContext vi in userDataCollection) {
                    if (!outputDisposed.UnregisterDirectory(vi)) vi.Dispose();
                }
            }
        }

        internal void CheckProject() {}

        internal void ExitIcon() {}

        internal void RegisterFile(int userDataCollection) {
            if (userDataCollection == 0) urlHandle ++;
            ConnectIcon(true);
            FormatPlugin(userDataCollection);
			parentWrapper.NavigateConnection.CheckWindow(colorInstance.ViewStore);
            outputPosition = true;
            ResolveVector(userDataCollection, parentWrapper.Zoom, parentWrapper.OrderLine.Width, parentWrapper.OrderLine.Height);
        }

        #endregion

        #region Virtual Methods

        protected virtual int AttachBuilder() {
            return 0;
        }

        internal virtual DockingPaneManager BatchBuildConfig(int userDataCollection, int urlDisposed, Rectangle valuesAvailable) {
            return parentWrapper.LoadProcess(AttachBuilder()).IncreaseXmlFile(userDataCollection, urlDisposed, valuesAvailable);
        }

        internal virtual ProcessAttribute RebuildSymbol(object userDataCollection) { return null; }

        #endregion

        internal static ConfigInfo ChangeProject(PdfVisualAnnotation userDataCollection, RegistryCollection urlDisposed) {
            ConfigInfo pa = null;
			switch (userDataCollection.Annotation.Type) {
				case PdfAnnotationType.Text:
						pa = new ActionList(userDataCollection as PdfVisualTextAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.FileAttachment:
						pa = new QueueStream(userDataCollection as PdfVisualFileAttachmentAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Circle:
						pa = new DriveService(userDataCollection as PdfVisualCircleAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Highlight:
						pa = new AddinTable(userDataCollection as PdfVisualSquareAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Link:
						pa = new ServerFactory(userDataCollection as PdfVisualLinkAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Stamp:
						pa = new GroupOptions(userDataCollection as PdfVisualRubberStampAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Line:
						pa = new WindowSettings(userDataCollection as PdfVisualLineAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Ink:
						pa = new RegistryService(userDataCollection as PdfVisualInkAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.PolygonCloud:
						pa = new ConfigOptions(userDataCollection as PdfVisualPolylineAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.TextMarkup:
						pa = new ConnectionDictionary(userDataCollection as PdfVisualTextMarkupAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.FreeText:
						pa = new BuilderList(userDataCollection as PdfVisualFreeTextAnnotation, urlDisposed);
						break;
				case PdfAnnotationType.Widget:
						PdfVisualFieldWidget widget = userDataCollection as PdfVisualFieldWidget;
						switch (widget.Widget.Field.Type) {
							case PdfFieldType.CheckBox:
							case PdfFieldType.RadioButton:
									pa = new ClientOptions(widget as PdfVisualCheckWidget, urlDisposed);
									break;
							default:
									pa = new NodeLayout(widget, urlDisposed);
									break;
						}
						break;
				default:
						pa = new ConfigInfo(userDataCollection, urlDisposed);
						break;
            }

            return pa;
        }
    }
}
