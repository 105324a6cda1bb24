/*
 * A WinForms user control that shows one stream object in one of three views: a tree, editable
 * source text or a rendered image. DisposeGroup stores the page, copies its data into
 * pdfResourceDataStream, remembers the tree node's text and then runs the view handler. The viewer
 * combo box calls the same handler. Each view switch first calls DetachRegistry, so text edited in
 * the Source view is encoded back into the shared stream before another view or a save reads it.
 * SetupPDFResourceDataStream and the save buttons also work on that stream and on
 * lastExplodedPage.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MivaFen;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Shows a document object as a tree, as source text or as a rendered image.
	/// </summary>
	public partial class QueueType : XtraUserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private Bar barMain;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private BarManager barManager;
		private BarStaticItem barStaticItemViewer;
		private BarEditItem barEditItemViewer;
		private RepositoryItemComboBox repositoryItemComboBoxViewer;
		private DevExpress.Utils.ImageCollection imageCollection;
		private ProjectSerializer projectSerializer1;
		private SaveFileDialog saveFileDialog;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor;
		private PictureEdit pictureEdit;
		private BarButtonItem barButtonItemSave;
		private BarButtonItem barButtonItemObject;
		private BarButtonItem barButtonItemCopyImage;

		/// <summary>
		/// Holds the display text of the tree node passed to DisposeGroup, not the combo box value;
		/// the Source view matches it against the language names.
		/// </summary>
		private string selectedViewer = null;
		/// <summary>
		/// The working copy of the object's data; every view reads it and DetachRegistry replaces
		/// it with edited text.
		/// </summary>
		private DirectoryContext pdfResourceDataStream = null;
		/// <summary>
		/// SetupPDFResourceDataStream writes back to the page only while this is true.
		/// </summary>
		private bool readOnly = false;
		/// <summary>
		/// Set by DisposeGroup and used by Render, Save changes and SetupPDFResourceDataStream, all
		/// of which assume a page has been shown.
		/// </summary>
		private WindowType lastExplodedPage = null;

		public QueueType()
		{
			this.InitializeComponent();

			this.Initialize();
		}

		internal bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				this.readOnly = value;
			}
		}

		internal WindowType ExplodedPage
		{
			get
			{
				return this.lastExplodedPage;
			}
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Rewinds the page's RemoveImage stream, then asks the renderer for an image only when its
		/// DisposeGroup is the default value. Returns null when nothing was written, so the caller
		/// can show a failure message instead of a blank picture.
		/// </summary>
		private Bitmap RenderPDFPage(WindowType page)
		{
			MemoryStream imageStream = new MemoryStream();
			page.RemoveImage.Position = 0;

			StubDictionary renderer = AddinLoader.OrderPartition(page, false, false, false, null);
			TextFileStream renderState = renderer.DisposeGroup;

			if (renderState == default(TextFileStream))
			{
				renderer.LoadReference(imageStream, ProcessScope.lineAvailable);
			}

			Bitmap targetImage = null;

			if (imageStream.Length > 0)
			{
				imageStream.Position = 0;
				// Position is reset because the Bitmap constructor reads from the stream's current
				// position.
				targetImage = new Bitmap(imageStream);
			}

			return targetImage;
		}

		private void barMain_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Takes an edit made in the Source view back into the data stream (UTF-8, as it was
		/// loaded), so switching views and saving work on the edited text.
		/// </summary>
		private void DetachRegistry()
		{
			if (this.syntaxEditor.Visible && this.syntaxEditor.Document.Modified)
			{
				byte[] bytes = Encoding.GetEncoding(65001).GetBytes(this.syntaxEditor.Text);
				this.pdfResourceDataStream = new DirectoryContext();
				this.pdfResourceDataStream.Write(bytes, 0, bytes.Length);
				this.syntaxEditor.Document.Modified = false;
			}
		}

		/// <summary>
		/// Shows a stream object: its decoded data goes to the views, and the name of its tree node
		/// picks the source language (Contents, Annotation, Form, Dictionary).
		/// </summary>
		internal void DisposeGroup(WindowType page, DevExpress.XtraTreeList.Nodes.TreeListNode node)
		{
			this.lastExplodedPage = page;
			TeltanexManager data = page.SaveMenu;
			// Copies the page data into a new stream, or uses an empty one when the page has none,
			// so the views never read a null stream from here.
			this.pdfResourceDataStream = data != null ? new DirectoryContext(data) : new DirectoryContext();
			this.selectedViewer = node != null ? node.GetDisplayText(0) : null;
			this.barButtonItemView_ItemClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shared by the combo box's EditValueChanged and by DisposeGroup. A value other than Tree,
		/// Source or Render only commits edits and disables Save.
		/// </summary>
		private void barButtonItemView_ItemClick(object sender, EventArgs e)
		{
			string viewer = (string)this.barEditItemViewer.EditValue;
			// Must run before any view is cleared, or pending Source edits would be lost when
			// syntaxEditor.Text is reset.
			this.DetachRegistry();
			// Disabled for every view; only the Contents branch of Source turns it back on.
			this.barButtonItemSave.Enabled = false;

			if (viewer == "Tree")
			{
				this.pictureEdit.Visible = false;

				// The bitmap is detached from the control before it is disposed so the control
				// never holds a disposed image.
				if (this.pictureEdit.EditValue != null)
				{
					Bitmap bitmap = this.pictureEdit.EditValue as Bitmap;
					this.pictureEdit.EditValue = null;
					bitmap.Dispose();
				}

				this.syntaxEditor.Visible = false;
				this.syntaxEditor.Text = "";

				this.projectSerializer1.Visible = true;
				this.projectSerializer1.ProcessBookmark = new PartitionStack(this.pdfResourceDataStream);
			}

			if (viewer == "Source")
			{
				this.pictureEdit.Visible = false;

				if (this.pictureEdit.EditValue != null)
				{
					Bitmap bitmap = this.pictureEdit.EditValue as Bitmap;
					this.pictureEdit.EditValue = null;
					bitmap.Dispose();
				}

				this.projectSerializer1.Visible = false;
				this.projectSerializer1.ProcessBookmark = null;

				string resourceText = this.selectedViewer;
				// Node names without a case keep whatever language was loaded last.
				switch (resourceText)
				{
					case "Contents":
					{
						Stream syntaxResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.Inspector.Resources.content_script.xml");
						this.syntaxEditor.Document.LoadLanguageFromXml(syntaxResourceStream, 0);
						syntaxResourceStream.Close();

						this.barButtonItemSave.Enabled = true;

						break;
					}
						
					case "Annotation":
					{
						Stream syntaxResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.Inspector.Resources.xml.xshd");
						this.syntaxEditor.Document.LoadLanguageFromXml(syntaxResourceStream, 0);
						syntaxResourceStream.Close();

						break;
					}
						
					case "Form":
					{
						Stream syntaxResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.Inspector.Resources.xml.xshd");
						this.syntaxEditor.Document.LoadLanguageFromXml(syntaxResourceStream, 0);
						syntaxResourceStream.Close();

						break;
					}

					case "Dictionary":
					{
						Stream syntaxResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.Inspector.Resources.dictionary.xml");
						this.syntaxEditor.Document.LoadLanguageFromXml(syntaxResourceStream, 0);
						syntaxResourceStream.Close();

						break;
					}
				}

				// Decoded as UTF-8, matching DetachRegistry. Modified is cleared afterwards so
				// that loading the text does not count as an edit.
				this.syntaxEditor.Text = this.pdfResourceDataStream != null ? Encoding.GetEncoding(65001).GetString(this.pdfResourceDataStream.DetachVector()) : "";
				this.syntaxEditor.Document.Modified = false;
				this.syntaxEditor.Visible = true;
			}

			if (viewer == "Render")
			{
				this.syntaxEditor.Visible = false;
				this.syntaxEditor.Text = "";

				this.projectSerializer1.Visible = false;
				this.projectSerializer1.ProcessBookmark = null;

				// Reset on every render because a failed render replaces NullText with an error
				// message.
				this.pictureEdit.Properties.NullText = "Twoja wiadomoœæ";
				this.pictureEdit.Visible = true;

				Bitmap image = this.RenderPDFPage(this.lastExplodedPage);
				if (image != null)
				{
					this.pictureEdit.EditValue = image;
				}
				else
				{
					this.pictureEdit.EditValue = null;
					this.pictureEdit.Properties.NullText = "The page could not be rendered.";
				}
			}
		}

		/// <summary>
		/// Puts the current page into a SolutionList stored under SelectionLoader.pathPosition,
		/// runs NavigateXmlFile on it, then reads back the first element and shows its SaveMenu
		/// data as UTF-8 text.
		/// </summary>
		private void barButtonItemSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			PaneInvoker invoker = new PaneInvoker();

			SolutionList pageData = new SolutionList();
			pageData.ExtractOutline(this.lastExplodedPage);

			invoker.ClearResource[SelectionLoader.pathPosition] = pageData;

			WindowResolver resource = new WindowResolver();
			ActionCollection session = new ActionCollection(invoker);
			session.NavigateXmlFile(resource);

			pageData = invoker.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			WindowType contentCollection = pageData[0] as WindowType;

			this.syntaxEditor.Text = this.pdfResourceDataStream != null ? Encoding.GetEncoding(65001).GetString(contentCollection.SaveMenu.DetachVector()) : "";
			this.syntaxEditor.Document.Modified = false;
		}

		private void barButtonItemViewer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.SetupPDFResourceDataStream();
		}

		/// <summary>
		/// Both the object and image buttons come here. With a visible image it saves the bitmap;
		/// otherwise it saves the raw stream.
		/// </summary>
		private void barButtonItemPictureSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.pictureEdit.Visible && this.pictureEdit.EditValue != null)
			{
				String defaultFilter = "image.png";
				Bitmap image = this.pictureEdit.EditValue as Bitmap;
				// The suggested file name follows the bitmap's source format: a JPEG image gets
				// image.jpg and anything else image.png.
				if (image.RawFormat == ImageFormat.Jpeg)
				{
					defaultFilter = "image.jpg";
				}

				this.saveFileDialog.FileName = defaultFilter;

				if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						image.Save(this.saveFileDialog.FileName);
					}
					catch (IOException exc)
					{
						DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show("Error writing to file: " + exc.Message, ((Form)InspectorProgram.MainForm).Text);
					}
				}

			}
			else
			{
				if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					// Run after the dialog so that text edited in the Source view is the content
					// written to disk.
					this.DetachRegistry();

					try
					{
						FileStream fout = File.Create(this.saveFileDialog.FileName);
						// Rewound so WriteTo copies the whole buffer from its start.
						this.pdfResourceDataStream.Position = 0;
						this.pdfResourceDataStream.WriteTo(fout);
						fout.Flush();
						fout.Close();
					}
					catch (IOException exc)
					{
						DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show("Error writing to file: " + exc.Message, ((Form)InspectorProgram.MainForm).Text);
					}
				}
			}
		
		}

		private ToolTip helpToolTip;

		/// <summary>
		/// Hovering over a token shows the help text of the operator it names; a token without
		/// help clears the tip.
		/// </summary>
		private void DetachVector(object sender, EditorViewMouseEventArgs e)
		{
			TokenCollection tokens = this.syntaxEditor.Document.Tokens;
			if (tokens.Count == 0)
			{
				return;
			}
			IToken token = tokens[tokens.IndexOf(this.syntaxEditor.GetCharIndexFromPosition(e.Location))];
			if (this.helpToolTip == null)
			{
				this.helpToolTip = new ToolTip();
			}
			this.helpToolTip.SetToolTip(this.syntaxEditor, this.GetHelpText(this.syntaxEditor.Document.GetTokenText(token).Trim()));
		}

		private string GetHelpText(string name)
		{
			string resourceName = this.GetHelpResourceName(name);
			// An unknown or empty resource returns null, which clears the tooltip.
			string resourceText = FunctionQueue.ResourceManager.GetString(resourceName);
			if (string.IsNullOrEmpty(resourceText))
			{
				return null;
			}
			else
			{
				// Copies the help XML unchanged into an html/body wrapper.
				string stylesheet = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">" +
					"<xsl:template match=\"/\"><html><body><xsl:copy-of select=\"*\"/></body></html></xsl:template>" +
					"</xsl:stylesheet>";
				StringBuilder output = new StringBuilder();
				XmlWriter writer = XmlWriter.Create(output);
				XmlDocument source = new XmlDocument();
				source.LoadXml(resourceText);
				XmlDocument transformDocument = new XmlDocument();
				transformDocument.LoadXml(stylesheet);
				XslCompiledTransform transform = new XslCompiledTransform();
				transform.Load(transformDocument);
				transform.Transform(source, writer);
				writer.Flush();
				string html = output.ToString();
				// XmlWriter over a StringBuilder writes an XML declaration first; the text before
				// "<html" is cut off.
				html = html.Substring(html.IndexOf("<html"));
				return html;
			}
		}

		/// <summary>
		/// Maps an operator token to a resource key. For example, "BI*" has its star removed, gets
		/// "Operator" because BI is reserved, then "Star", giving "Help_BIOperatorStar". "Tj" gives
		/// "Help_Tj" and "'" gives "Help_Quote".
		/// </summary>
		private string GetHelpResourceName(string name)
		{
			bool starVariant = false;
			if (name.EndsWith("*"))
			{
				starVariant = true;
				name = name.TrimEnd(new char[] { '*' });
			}

			string reservedNames = "|BI|ID|EI|";
			// The pipes stop partial matches: "I" is not found because "|I|" does not occur in the
			// list.
			if (reservedNames.IndexOf("|" + name + "|") != -1)
			{
				name += "Operator";
			}
			if (starVariant)
			{
				name += "Star";
			}
			if (name == "'")
			{
				name = "Quote";
			}
			if (name == "\"")
			{
				name = "DoubleQuote";
			}
			return "Help_" + name;
		}

		/// <summary>
		/// Commits pending edits first. Then, only in read-only mode with data present, it gives
		/// the page a fresh RemoveImage stream filled from the working stream by
		/// StubService.DisposeMethod and sets the page's queryHandle entry.
		/// </summary>
		internal void SetupPDFResourceDataStream()
		{
			this.DetachRegistry();

			if (this.readOnly && this.pdfResourceDataStream != null)
			{
				this.lastExplodedPage.RemoveImage = new DirectoryContext();
				long length = StubService.DisposeMethod(this.pdfResourceDataStream, this.lastExplodedPage.RemoveImage);

				this.lastExplodedPage[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null) 
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueType));
			ActiproSoftware.SyntaxEditor.Document document19 = new ActiproSoftware.SyntaxEditor.Document();
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barMain = new DevExpress.XtraBars.Bar();
			this.barStaticItemViewer = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItemViewer = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBoxViewer = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barButtonItemSave = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemObject = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemCopyImage = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
			this.projectSerializer1 = new ProjectSerializer();
			this.syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.pictureEdit = new DevExpress.XtraEditors.PictureEdit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxViewer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager
			// 
			this.barManager.AllowCustomization = false;
			this.barManager.AllowMoveBarOnToolbar = false;
			this.barManager.AllowQuickCustomization = false;
			this.barManager.AllowShowToolbarsPopup = false;
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMain});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Images = this.imageCollection;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barStaticItemViewer,
            this.barEditItemViewer,
            this.barButtonItemCopyImage,
            this.barButtonItemObject,
            this.barButtonItemSave});
			this.barManager.MaxItemId = 5;
			this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBoxViewer});
			// 
			// barMain
			// 
			this.barMain.BarName = "Tools";
			this.barMain.DockCol = 0;
			this.barMain.DockRow = 0;
			this.barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barStaticItemViewer, "", true, true, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemViewer),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSave, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemObject),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopyImage)});
			this.barMain.Text = "Tools";
			// 
			// barStaticItemViewer
			// 
			this.barStaticItemViewer.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.barStaticItemViewer.Caption = "Viewer:";
			this.barStaticItemViewer.Id = 0;
			this.barStaticItemViewer.Name = "barStaticItemViewer";
			// 
			// barEditItemViewer
			// 
			this.barEditItemViewer.Edit = this.repositoryItemComboBoxViewer;
			this.barEditItemViewer.EditWidth = 150;
			this.barEditItemViewer.Id = 1;
			this.barEditItemViewer.Name = "barEditItemViewer";
			this.barEditItemViewer.EditValueChanged += new System.EventHandler(this.barButtonItemView_ItemClick);
			// 
			// repositoryItemComboBoxViewer
			// 
			this.repositoryItemComboBoxViewer.AutoHeight = false;
			this.repositoryItemComboBoxViewer.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBoxViewer.Items.AddRange(new object[] {
			                                                              "Source",
			                                                              "Tree",
			                                                              "Render"});
			this.repositoryItemComboBoxViewer.Name = "repositoryItemComboBoxViewer";
			this.repositoryItemComboBoxViewer.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryItemComboBoxViewer.SelectedIndexChanged += new System.EventHandler(this.barMain_Click);
			// 
			// barButtonItemSave
			// 
			this.barButtonItemSave.Caption = "Save changes";
			this.barButtonItemSave.Hint = "Save all changes to current scene contents stream";
			this.barButtonItemSave.Id = 3;
			this.barButtonItemSave.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemSave.ImageOptions.SvgImage")));
			this.barButtonItemSave.Name = "barButtonItemSave";
			this.barButtonItemSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSave_ItemClick);
			// 
			// barButtonItemObject
			// 
			this.barButtonItemObject.Caption = "Save object stream";
			this.barButtonItemObject.Hint = "Save decoded or decompressed object stream content";
			this.barButtonItemObject.Id = 2;
			this.barButtonItemObject.ImageOptions.ImageIndex = 0;
			this.barButtonItemObject.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemCopyPageText.ImageOptions.SvgImage")));
			this.barButtonItemObject.Name = "barButtonItemObject";
			this.barButtonItemObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPictureSave_ItemClick);
			// 
			// barButtonItemCopyImage
			// 
			this.barButtonItemCopyImage.Caption = "Save image";
			this.barButtonItemCopyImage.Hint = "Copy displayed image to clipboard";
			this.barButtonItemCopyImage.Id = 4;
			this.barButtonItemCopyImage.ImageOptions.ImageIndex = 1;
			this.barButtonItemCopyImage.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemCopyImage.ImageOptions.SvgImage")));
			this.barButtonItemCopyImage.Name = "barButtonItemCopyImage";
			this.barButtonItemCopyImage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPictureSave_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this.barManager;
			this.barDockControlTop.Size = new System.Drawing.Size(895, 26);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 543);
			this.barDockControlBottom.Manager = this.barManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(895, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 26);
			this.barDockControlLeft.Manager = this.barManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 517);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(895, 26);
			this.barDockControlRight.Manager = this.barManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 517);
			// 
			// imageCollection
			// 
			this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
			this.imageCollection.Images.SetKeyName(0, "Document_32x32.png");
			// 
			// projectSerializer1
			// 
			this.projectSerializer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.projectSerializer1.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.projectSerializer1.AllocateConfig = false;
			this.projectSerializer1.CloneMemory = System.Drawing.Color.Empty;
			this.projectSerializer1.ViewSelection = false;
			this.projectSerializer1.Location = new System.Drawing.Point(0, 26);
			this.projectSerializer1.Name = "projectSerializer1";
			this.projectSerializer1.FindServer = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(234)))), ((int)(((byte)(176)))), ((int)(((byte)(0)))));
			this.projectSerializer1.Size = new System.Drawing.Size(895, 517);
			this.projectSerializer1.CopyRegistry = false;
			this.projectSerializer1.TabIndex = 0;
			this.projectSerializer1.UnregisterActivity = false;
			this.projectSerializer1.Rebuild = false;
			// 
			// syntaxEditor
			// 
			this.syntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			document19.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
			this.syntaxEditor.Document = document19;
			this.syntaxEditor.LineNumberMarginVisible = true;
			this.syntaxEditor.Location = new System.Drawing.Point(0, 26);
			this.syntaxEditor.Name = "syntaxEditor";
			this.syntaxEditor.Size = new System.Drawing.Size(895, 517);
			this.syntaxEditor.TabIndex = 4;
			this.syntaxEditor.ViewMouseHover += new ActiproSoftware.SyntaxEditor.EditorViewMouseEventHandler(this.DetachVector);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "All Files|*.*";
			// 
			// pictureEdit
			// 
			this.pictureEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureEdit.Location = new System.Drawing.Point(0, 26);
			this.pictureEdit.MenuManager = this.barManager;
			this.pictureEdit.Name = "pictureEdit";
			this.pictureEdit.Properties.NullText = "Twoja wiadomoœæ";
			this.pictureEdit.Properties.ReadOnly = true;
			this.pictureEdit.Properties.ShowMenu = false;
			this.pictureEdit.Properties.ShowScrollBars = true;
			this.pictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
			this.pictureEdit.Size = new System.Drawing.Size(895, 517);
			this.pictureEdit.TabIndex = 5;
			// 
			// QueueType
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureEdit);
			this.Controls.Add(this.syntaxEditor);
			this.Controls.Add(this.projectSerializer1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.LookAndFeel.SkinName = "Office 2010 Blue";
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "QueueType";
			this.Size = new System.Drawing.Size(895, 543);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxViewer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
