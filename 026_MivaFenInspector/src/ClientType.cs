/*
 * Writes HTML fragments and numbers onto one output target that is looked up on each call through
 * the NetworkSet given to the constructor. Most methods pair a value step with a fixed markup
 * step: numbers go through BookmarkLoader.SaveLine, text computed by the NetworkSet's
 * AttachNetwork member is concatenated with markup, and fixed markup goes through
 * BookmarkLoader.NavigateXmlFile. Many fragments open a table, row, cell, anchor, attribute or
 * script call that a later method closes, so callers must invoke them in document order. A few
 * methods write nothing and only forward to the NetworkSet or its AttachNetwork member.
 */
using System;

namespace MivaFen.Inspector
{
	public class ClientType
	{
        /// <summary>
        /// This field is the only state. Only the constructor assigns it here. Each write reads
        /// ReduceDialog.RemoveImage from it again, so the class never caches the target.
        /// </summary>
        private NetworkSet lineAvailable;

        public ClientType(NetworkSet lineAvailable)
        {
            // A null here is rejected at once. Without this check, a null would only surface as a
            // NullReferenceException on the first write.
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'cdcoordinator' cannot be null");
            }
            this.lineAvailable = lineAvailable;
        }

        /// <summary>
        /// Writes one raw byte straight to the target with WriteByte, bypassing BookmarkLoader. The
        /// parameter shares the field's name, which is why the field is reached through "this."
        /// throughout the class.
        /// </summary>
        public void NavigateXmlFile(byte lineAvailable)
		{
			this.lineAvailable.ReduceDialog.RemoveImage.WriteByte(lineAvailable);
		}

		public void SaveLine(byte[] lineAvailable)
		{
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'value' cannot be null");
            }
            // Passes offset 0 and the full length, so the whole array is written. An empty array
            // passes a count of 0.
            SaveLine(lineAvailable, 0, lineAvailable.Length);
		}

        /// <summary>
        /// Hands the raw target to the given object, which writes itself. A null argument throws
        /// NullReferenceException at the call, and nothing is written.
        /// </summary>
        public void RebuildAddin(PartitionInfo lineAvailable)
        {
            lineAvailable.ProcessControl(this.lineAvailable.ReduceDialog.RemoveImage);
        }

        /// <summary>
        /// Writes nothing here and only forwards to the NetworkSet.
        /// </summary>
        public void ReplaceComponent()
        {
            lineAvailable.EditConfig();
        }

        /// <summary>
        /// Like ToggleDatabase, this writes nothing and forwards to the AttachNetwork member.
        /// </summary>
        public void AttachDrive()
        {
            lineAvailable.AttachNetwork.DetachRegistry();
        }

        public void ToggleDatabase()
        {
            lineAvailable.AttachNetwork.ResolveNetwork();
        }

        /// <summary>
        /// The offset and count go straight to Write unchecked, so any range check is whatever that
        /// Write performs.
        /// </summary>
        public void SaveLine(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            this.lineAvailable.ReduceDialog.RemoveImage.Write(lineAvailable, managerInitialized, activeMessage);
        }

        /// <summary>
        /// Only MenuLoader.lineAvailable picks the first image path. Every other value,
        /// including ones added later, falls to the second.
        /// </summary>
        public void EditConfig(MenuLoader lineAvailable)
        {
            // Only the path text is emitted. Any tag or attribute quote around it must come from
            // the calls before and after this one.
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, (lineAvailable == MenuLoader.lineAvailable ? "/App_Themes/2010Blue/Images/Actions/sort_az_descending_16x16.png" : "/App_Themes/2010Blue/Images/Actions/sort_za_descending_16x16.png"));
        }

        /// <summary>
        /// Only MenuLoader.lineAvailable picks the first image. Any other value gives the
        /// second.
        /// </summary>
        public void RemoveProcess(MenuLoader lineAvailable)
        {
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, (lineAvailable == MenuLoader.lineAvailable ? "/App_Themes/2010Blue/Images/Actions/columnsnodetails.png" : "/App_Themes/2010Blue/Images/Actions/crosstab__column_editing.png"));
        }

        public void DisposeMethod(DriveLoader lineAvailable, OptionsConverter managerInitialized)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'OutlineController' cannot be null");
            }
            if (managerInitialized == null)
            {
                throw new ArgumentNullException("Parameter 'ProcessDataSource' cannot be null");
            }
            // Both null checks and this ShowServer check run before anything is written, so a
            // rejected call leaves the target unchanged.
            if (managerInitialized.ShowServer == ProcessDesigner.addressAvailable || managerInitialized.ShowServer == ProcessDesigner.lastPropStore)
            {
                throw new ArgumentOutOfRangeException("Parameter 'ProcessDataSource' cannot be null", "Parameter 'continuationSectionData' is not valid right now");
            }

            // The nested writer shares this stream, so output from both FormatTeltanex calls lands
            // between earlier and later markup in call order. The first argument's output always
            // comes before the second's.
            var continuationSection = new DeviceStream(2, this.lineAvailable.ReduceDialog.RemoveImage, new OutlineProvider(), false);
            lineAvailable.FormatTeltanex(continuationSection, 0);
            managerInitialized.FormatTeltanex(continuationSection, 0);
            // Two line breaks follow both formatted parts, separating them from whatever is
            // written next.
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "<br /><br />");
        }

        /// <summary>
        /// Closes a cell, a row and a table in one step. It matches the table and row opened by
        /// ReduceDialog and a cell such as the one AttachNetwork opens.
        /// </summary>
        public void ExitAssistant()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "</td></tr></table>");
        }

        public void EditSymbol(DriveLoader lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'OutlineController' cannot be null");
            }
            // AddMethod is run through VectorAttribute.AttachDrive with true before output. The
            // closing cell tag is appended, so a cell must already be open.
            var phrase1 = lineAvailable.AddMethod;
            phrase1 = VectorAttribute.AttachDrive(phrase1, true);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, string.Concat(phrase1, "</td>"));
        }

        public void AttachNetwork()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "<td width='1%' nowrap='nowrap' align='right' valign='top'>");
        }

        public void ReduceDialog()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "<table border='0' cellpadding='0' cellspacing='0' width='100%'><tr>");
        }

        /// <summary>
        /// Writes all six values in parameter order with one SaveLine call, then opens a row.
        /// CopyLine below produces identical output.
        /// </summary>
        public void JoinEmulator(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "<tr>");
        }

        public void CopyLine(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "<tr>");
        }

        /// <summary>
        /// ExtractStub turns the object into text, and a cell is opened after it. HidePartition
        /// produces the same output for the same argument.
        /// </summary>
        public void ReplaceTextFile(SolutionOptions lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'ProcessOutputCategory' cannot be null");
            }
            var line = this.lineAvailable.AttachNetwork.ExtractStub(lineAvailable);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, line + "<td>");
        }

        public void HidePartition(SolutionOptions lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'ProcessOutputCategory' cannot be null");
            }
            var line = this.lineAvailable.AttachNetwork.ExtractStub(lineAvailable);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, line + "<td>");
        }

        /// <summary>
        /// Order matters here: close and reopen a row, write the optional values, close the row,
        /// write the single value, then close the table. A null or empty array is skipped, which
        /// leaves that row empty. For example, DetachStore(5, null) writes "&lt;/tr&gt;&lt;tr&gt;",
        /// "&lt;/tr&gt;", the value 5 and "&lt;/table&gt;".
        /// </summary>
        public void DetachStore(double lineAvailable, double[] managerInitialized)
        {
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "</tr><tr>");
            if (managerInitialized != null && managerInitialized.Length > 0)
            {
                BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, managerInitialized);
            }
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "</tr>");
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "</table>");
        }

        /// <summary>
        /// There is no null check. A null argument throws NullReferenceException while CopyMethod
        /// is read, before anything is written.
        /// </summary>
        public void PublishReference(PluginToken lineAvailable)
        {
            var line = this.lineAvailable.AttachNetwork.SaveDevice(lineAvailable.CopyMethod);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, line + "</td>");
        }

        /// <summary>
        /// Same shape as PublishReference, but it reads PublishBookmark. A null argument likewise
        /// fails before any output.
        /// </summary>
        public void ProcessMenu(DeviceConverter lineAvailable)
        {
            var line = this.lineAvailable.AttachNetwork.SaveDevice(lineAvailable.PublishBookmark);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, line + "</td>");
        }

        public void SelectMenuItem(DriveLoader lineAvailable, OptionsConverter managerInitialized)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'OutlineController' cannot be null");
            }
            if (managerInitialized == null)
            {
                throw new ArgumentNullException("Parameter 'ProcessDataSource' cannot be null");
            }
            if (managerInitialized.ShowServer == ProcessDesigner.addressAvailable || managerInitialized.ShowServer == ProcessDesigner.lastPropStore)
            {
                throw new ArgumentOutOfRangeException("Parameter 'ProcessDataSource' cannot be null", "Parameter 'continuationSectionData' is not valid right now");
            }
            // Follows DisposeMethod step for step, except that 5 is the first DeviceStream
            // argument and the trailer is a non-breaking space instead of two line breaks.
            var continuationSection = new DeviceStream(5, this.lineAvailable.ReduceDialog.RemoveImage, new OutlineProvider(), false);
            lineAvailable.FormatTeltanex(continuationSection, 0);
            managerInitialized.FormatTeltanex(continuationSection, 0);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "&nbsp;");
        }

        public void DisableAssistant()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "</div>");
        }

        public void AddAssembly()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "<br />");
        }

        public void CopyMethod()
        {
            // CopyMethod writes the break before the space, and DisposeGroup writes the reverse
            // order.
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "<br />&nbsp;");
        }

        public void DisposeGroup()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "&nbsp;<br />");
        }

        /// <summary>
        /// Only MenuLoader.lineAvailable picks the start-position handler. All other values pick
        /// the end-position one. The anchor is left open for a later call to close.
        /// </summary>
        public void SaveAspect(MenuLoader lineAvailable)
        {
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, (lineAvailable == MenuLoader.lineAvailable ? "<a class='dxEdLink' onclick='MoveDesignItemToFormStartPosition(this);return false;'>" : "<a class='dxEdLink' onclick='MoveDesignItemToFormEndPosition(this);return false;'>"));
        }

        /// <summary>
        /// Clamps the value to the range 1 to 3 without rounding. For example, 0.5 becomes 1, 7
        /// becomes 3 and 2.5 stays 2.5. NaN fails both comparisons and passes through unchanged.
        /// </summary>
        public void OrderComponent(double lineAvailable)
        {
            lineAvailable = (lineAvailable < 1 ? 1 : (lineAvailable > 3 ? 3 : lineAvailable));
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable });
            // The fixed text ends in "</a>", which closes an anchor such as the one SaveAspect
            // leaves open.
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\\mivoza.pdf.inspector-image</a>");
        }

        /// <summary>
        /// Applies the same 1 to 3 clamp as OrderComponent, but the fixed text has no "&lt;/a&gt;",
        /// so an open anchor stays open.
        /// </summary>
        public void ExitToolbar(double lineAvailable)
        {
            lineAvailable = (lineAvailable < 1 ? 1 : (lineAvailable > 3 ? 3 : lineAvailable));
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\\mivoza.pdf.inspector-image");
        }

        public void EditBuilder(ProcessSerializer lineAvailable)
        {
            var line = this.lineAvailable.AttachNetwork.FormatTeltanex(lineAvailable);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, line + "</td>");
        }

        public void FreeView()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "</div></div>");
        }

        /// <summary>
        /// Applies the same clamp. The suffix ends an attribute value, adds 16-by-16 size
        /// attributes, closes the tag and then closes the anchor. The opening of that tag and its
        /// quote must already be written.
        /// </summary>
        public void RemoveGroup(double lineAvailable)
        {
            lineAvailable = (lineAvailable < 1 ? 1 : (lineAvailable > 3 ? 3 : lineAvailable));
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\" width=\"16\" height=\"16\" border=\"0\"></a>");
        }

        /// <summary>
        /// Ends with CRLF, so the next fragment starts on a new source line.
        /// </summary>
        public void ShowConnection()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "</div>&nbsp;<br />\r\n");
        }

        public void SelectProcess(DomainCollection lineAvailable)
        {
            // The enum is cast to int and then widened to double, so its numeric value is written,
            // not its name. The "', '" that follows separates quoted script arguments.
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { (int)lineAvailable });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "', '");
        }

        public void DetachVector(FunctionSettings lineAvailable)
        {
            // Writes the enum's numeric value the same way, then "')" closes the quoted argument
            // and the call.
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { (int)lineAvailable });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "')");
        }

        /// <summary>
        /// Writes four values in order, then an escaped "&gt;" as text rather than a tag end.
        /// </summary>
        public void BuildBitmap(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized, activeMessage, lastPropStore });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "&gt;");
        }

        public void CloneMenuItem(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            // CloneMenuItem, ClearResource and BatchBuildNetwork all write four values followed by
            // " />" and give identical output.
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized, activeMessage, lastPropStore });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, " />");
        }
        public void DetachRegistry(double lineAvailable, double managerInitialized)
        {
            // After the two values, the suffix closes an attribute and its tag, then adds an empty
            // self-closed row.
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\" /><tr />");
        }

        public void ResolveNetwork(double lineAvailable, double managerInitialized)
        {
            // Building the array element by element has the same effect as the inline array
            // initializers used elsewhere.
            var data = new double[2];
            data[0] = lineAvailable;
            data[1] = managerInitialized;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\" />");
        }

        public void ViewVector(double lineAvailable)
        {
            var data = new double[1];
            data[0] = lineAvailable;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            // One value, then "','" to close one quoted script argument and open the next.
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "','");
        }

        public void LoadReference(DriveLoader lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'OutlineController' cannot be null");
            }
            // Same processing as EditSymbol, but it ends with "')" to close a quoted script
            // argument instead of a cell.
            var phrase1 = lineAvailable.AddMethod;
            phrase1 = VectorAttribute.AttachDrive(phrase1, true);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, string.Concat(phrase1, "')"));
        }

        public void QuoteComponent()
        {
            // The three colour writers emit only the declaration, with no trailing semicolon or
            // quote, so the caller closes the style attribute.
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "background-color: #C0C0C0");
        }

        public void ChangeDomain()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "background-color: #E0E0FF");
        }

        public void CleanComponent()
        {
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "background-color: #E0E0E0");
        }

        public void ClearResource(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized, activeMessage, lastPropStore });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, " />");
        }

        public void ResolveImage(double lineAvailable, double managerInitialized, double activeMessage)
        {
            var data = new double[3];
            data[0] = lineAvailable;
            data[1] = managerInitialized;
            data[2] = activeMessage;
            // Three values, then a semicolon and a quote that end a style attribute, and a
            // self-closing tag end.
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, ";\" />");
        }

        public void SelectIcon(double lineAvailable, double managerInitialized, double activeMessage)
        {
            var data = new double[3];
            data[0] = lineAvailable;
            data[1] = managerInitialized;
            data[2] = activeMessage;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            // Three values, then "</table>". This can close a table opened by SaveDevice or
            // ExtractStub.
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "</table>");
        }

        public void SaveDevice()
        {
            // This method only opens the table. A later "</table>" has to follow.
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "<table cellpadding='0' cellspacing='0' width='100%' class='dxflFooterTable'>");
        }

        public void ExtractStub()
        {
            // The break is written before the table, so the table starts on its own line.
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "<br /><table width='100%' cellpadding='0' cellspacing='0'>");
        }

        public void AttachCommand(double[] lineAvailable)
        {
            // Unlike DetachStore, this passes the array to SaveLine with no null or empty check.
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, lineAvailable);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "<br />");
        }

        public void FormatTeltanex(double[] lineAvailable)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, lineAvailable);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "<td>");
        }

        public void LoadCommand(double[] lineAvailable)
        {
            // Both single-argument overloads funnel into the two-argument form, passing null for
            // the missing part.
            LoadCommand(lineAvailable, null);
        }

        public void LoadCommand(MenuItemTree lineAvailable)
        {
            LoadCommand(null, lineAvailable);
        }

        public void LoadCommand(double[] lineAvailable, MenuItemTree managerInitialized)
        {
            // Order is fixed: numbers first, then the tree's text with ";", then the closing
            // quote, parenthesis and tag end. If both arguments are null, only "')\">" is written.
            // For example, LoadCommand(new[] { 1.0 }) writes 1 and then "')\">".
            if (lineAvailable != null)
            {
                BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, lineAvailable);
            }
            if (managerInitialized != null)
            {
                var addAssembly = this.lineAvailable.AttachNetwork.LoadCommand(managerInitialized);
                BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, addAssembly + ";");
            }
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "')\">");
        }

        public void IncreaseDockingPane(double[] lineAvailable)
        {
            IncreaseDockingPane(lineAvailable, null);
        }

        public void IncreaseDockingPane(MenuItemTree lineAvailable)
        {
            IncreaseDockingPane(null, lineAvailable);
        }

        public void IncreaseDockingPane(double[] lineAvailable, MenuItemTree managerInitialized)
        {
            // Follows the same steps as LoadCommand. The only difference is the final text, which
            // also opens a row on its own line.
            if (lineAvailable != null)
            {
                BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, lineAvailable);
            }
            if (managerInitialized != null)
            {
                var addAssembly = this.lineAvailable.AttachNetwork.LoadCommand(managerInitialized);
                BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, addAssembly + ";");
            }
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "')\">\r\n<tr>\r\n");
        }

        public void CheckAddin(AspectCollection lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'coordinate' cannot be null");
            }
            // A null argument is rejected before anything is written. The computed text is
            // followed by a semicolon, a quote and a tag end.
            var coordinate = this.lineAvailable.AttachNetwork.IncreaseDockingPane(lineAvailable);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, coordinate + ";\">\r\n");
        }

        public void NavigateAssembly()
        {
            // Opens the gallery table. It ends with CRLF so that following rows start on a new
            // line.
            BookmarkLoader.NavigateXmlFile(lineAvailable.ReduceDialog.RemoveImage, "<table cellpadding='0' cellspacing='1' class='dxflGallery TableSelectable'>\r\n");
        }

        public void FreeActivator(double lineAvailable)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable });
            // The suffix ends with a space after the tag end, so the next text starts one space
            // in.
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, ";\"> ");
        }

        public void ExtractTemplate(double lineAvailable, double managerInitialized)
        {
            // Two values, then the cell is closed. OpenQueue produces identical output.
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "</td>");
        }

        public void OpenQueue(double lineAvailable, double managerInitialized)
        {
            var data = new double[2];
            data[0] = lineAvailable;
            data[1] = managerInitialized;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "</td>");
        }

        public void TestOutline(ResourceSite lineAvailable, double managerInitialized)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'worksheetLayout' cannot be null");
            }
            // A null argument throws before output. Otherwise the text plus ";" comes first, then
            // the number, then the cell close.
            string line = this.lineAvailable.AttachNetwork.AttachCommand(lineAvailable);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, line + ";");
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { managerInitialized });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "</td>\r\n");
        }

        public void ExtractOutline(FileSettings lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'SolutionController' cannot be null");
            }
            // Formats one object through a nested writer on the same target, with 4 as the first
            // DeviceStream argument, then ends the line.
            var continuationSection = new DeviceStream(4, this.lineAvailable.ReduceDialog.RemoveImage, new OutlineProvider(), false);
            lineAvailable.FormatTeltanex(continuationSection, 0);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\r\n");
        }

        public void ExitImage(SolutionList lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException("Parameter 'ProcessDataSource' cannot be null");
            }
            // Same shape as ExtractOutline, with 16 as the first DeviceStream argument.
            var continuationSection = new DeviceStream(16, this.lineAvailable.ReduceDialog.RemoveImage, new OutlineProvider(), false);
            lineAvailable.FormatTeltanex(continuationSection, 0);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\r\n");
        }

        public void AddAspect(double lineAvailable)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\r\n");
        }

        /// <summary>
        /// The six values go out as one SaveLine call, as in JoinEmulator, but the trailer opens a
        /// cell on a new line instead of a row.
        /// </summary>
        public void DeployNode(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            var data = new double[6];
            data[0] = lineAvailable;
            data[1] = managerInitialized;
            data[2] = activeMessage;
            data[3] = lastPropStore;
            data[4] = childVariable;
            data[5] = messageCollection;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "<td>\r\n");
        }

        public void TestSelection(FileTable lineAvailable)
        {
            // This is the only writer that uses a long array and BookmarkLoader.RebuildAddin. The
            // enum is cast to int and then widened, so it is written as an integer.
            long[] line = { (int)lineAvailable };
            BookmarkLoader.RebuildAddin(this.lineAvailable.ReduceDialog.RemoveImage, line);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "<br />\r\n");
        }

        public void QuoteWindow(double lineAvailable)
        {
            var data = new double[1];
            data[0] = lineAvailable;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, " />\r\n");
        }

        public void AttachBitmap(double lineAvailable)
        {
            var data = new double[1];
            data[0] = lineAvailable;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            // AttachBitmap, PublishPane and QuoteWindow differ only in the quote before the tag
            // end.
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "\" />\r\n");
        }

        public void PublishPane(double lineAvailable)
        {
            var data = new double[1];
            data[0] = lineAvailable;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "' />\r\n");
        }

        public void BatchBuildNetwork(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, new double[] { lineAvailable, managerInitialized, activeMessage, lastPropStore });
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, " />");
        }
        /// <summary>
        /// Same as PublishPane but without the trailing CRLF.
        /// </summary>
        public void AddStub(double lineAvailable)
        {
            var data = new double[1];
            data[0] = lineAvailable;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, "' />");
        }

        /// <summary>
        /// Only MenuLoader.lineAvailable gives the plain cell. Any other value adds nowrap
        /// styling.
        /// </summary>
        public void DetachClient(MenuLoader lineAvailable)
        {
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, (lineAvailable == MenuLoader.lineAvailable ? "<td align='left' class='dxueStatus'>" : "<td align='left' class='dxueStatus' style='white-space: nowrap;'>"));
        }

        /// <summary>
        /// Four values, then "&gt;" to close the start tag that earlier calls opened.
        /// </summary>
        public void ViewPane(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            var data = new double[4];
            data[0] = lineAvailable;
            data[1] = managerInitialized;
            data[2] = activeMessage;
            data[3] = lastPropStore;
            BookmarkLoader.SaveLine(this.lineAvailable.ReduceDialog.RemoveImage, data);
            BookmarkLoader.NavigateXmlFile(this.lineAvailable.ReduceDialog.RemoveImage, ">");
        }
    }
}
