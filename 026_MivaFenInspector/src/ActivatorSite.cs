/*
 * Keeps an element's settings as entries in the inherited keyed store BatchBuildQueue, and redraws
 * the element whenever one of them changes. Most property setters check the incoming value, write
 * it back under a SelectionLoader key, and then call SortRegistry. SortRegistry sets up a new
 * ContextSettings and draws into its image stream: a frame, an optional border from SaveStub, an
 * optional backing from ChangeWindow, and then the items laid out for the current site. The site
 * and a MenuType value are encoded together as one string under activeKeywords. ResolveDialog and
 * PublishProcess recover them by scanning the string's tokens from the end. SelectMenu, DetachForm
 * and ResolveXmlFile write and read the same settings as XML, using matching names.
 */
using MivaFen.Graphics.Text;
using MivaFen.Core.Xml;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Inspector
{
	public class ActivatorSite : ToolbarTree
	{
		/// <summary>
		/// Seeds the defaults. SaveMenu, AllocateBookmark and ChangeNetwork are assigned through
		/// their setters, so each one stores its value and triggers a SortRegistry rebuild in turn.
		/// </summary>
		public ActivatorSite()
		{
			BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.childSession;
			// This default string is short-lived: the ChangeNetwork assignment below runs
			// JoinAction, which overwrites the activeKeywords entry with a freshly encoded string.
			BatchBuildQueue[SelectionLoader.activeKeywords] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(663251));
			// Goes through the SaveMenu setter, which creates the nested timerHandle helper on
			// first use before storing the three-byte value.
			SaveMenu = new PackageSerializer((byte) PaneManagerContextEditor.SaveLine(2646195), (byte) PaneManagerContextEditor.SaveLine(2646199), (byte) PaneManagerContextEditor.SaveLine(2646203));
			AllocateBookmark = PaneManagerContextEditor.AttachDrive(2646207);
			// Setting ChangeNetwork also re-encodes the site together with the current
			// ResolveDialog value into activeKeywords.
			ChangeNetwork = new TeltanexConverter((ConfigDesigner) PaneManagerContextEditor.SaveLine(2646215), PaneManagerContextEditor.AttachDrive(2646219));
			sessionDisposed = (StoreContext) PaneManagerContextEditor.SaveLine(2646227);
		}

		/// <summary>
		/// Used when an existing store is wrapped. The base constructor takes the settings from
		/// lineAvailable, and PublishProcess then rebuilds the site object from the encoded string.
		/// </summary>
		internal ActivatorSite(AddinHelper lineAvailable)
			: base(lineAvailable)
		{
			sessionDisposed = (StoreContext) PaneManagerContextEditor.SaveLine(2646231);
			// Must run after the base constructor, because PublishProcess reads the encoded string
			// out of BatchBuildQueue.
			PublishProcess();
		}

		public override string AttachConnection
		{
			get
			{
				return base.AttachConnection;
			}
			set
			{
				// Assignments equal to the current value are ignored, so re-setting the same path
				// does not cause a redraw.
				if (value != AttachConnection)
				{
					// A null path clears the stored entry instead of wrapping null in a
					// BuilderResolver.
					if (value != null)
						BatchBuildQueue[SelectionLoader.pathPosition] = new BuilderResolver(value);
					else
						BatchBuildQueue[SelectionLoader.pathPosition] = null;
					// The path is read back during SortRegistry, where it goes to CloneMenuItem
					// and ProjectAttribute.JoinEmulator.
					SortRegistry(PaneManagerContextEditor.SaveLine(2645084) != 0);
				}
			}
		}

		/// <summary>
		/// Optional override site. When it is null, SortRegistry falls back to ChangeNetwork, and
		/// may replace that with a converted site. The setter does not trigger a rebuild.
		/// </summary>
		public ResourceSite CloseAssistant
		{
			get
			{
				return childAddress;
			}
			set
			{
				childAddress = value;
			}
		}

		/// <summary>
		/// Read by SortRegistry both for the OptionsLoader and to pick how each item's first offset
		/// is computed. Setting it does not redraw, so the change appears on the next SortRegistry
		/// call.
		/// </summary>
		public PdfTextDirection RemoveSelection
		{
			get
			{
				return timerDisposed;
			}
			set
			{
				timerDisposed = value;
			}
		}

		public MenuType AttachOptions
		{
			get
			{
				// Returns null when there is no valuesSet entry or when the component count
				// matches none of the cases.
				MenuType result = null;
				SolutionList attribute = BatchBuildQueue[SelectionLoader.valuesSet] as SolutionList;
				if (attribute != null)
				{
					double[] snapshot = attribute.SavePage();
					int count = snapshot.Length;
					// The case is chosen by the component count minus a fixed offset. Case 0 reads
					// one value, case 2 reads three, and case 3 reads four, so each arm indexes
					// only as many entries as its type needs.
					switch (count - PaneManagerContextEditor.SaveLine(2645088))
					{
						case 0:
							result = new ReferenceFactory(snapshot[PaneManagerContextEditor.SaveLine(2645092)]);
							break;
						case 2:
							// Each of the three components is scaled and shifted by fixed factors
							// and then cast to byte. The cast drops any fractional part.
							result = new PackageSerializer((byte) (PaneManagerContextEditor.AttachDrive(2645096)*snapshot[PaneManagerContextEditor.SaveLine(2645104)] + PaneManagerContextEditor.AttachDrive(2645108)), (byte) (PaneManagerContextEditor.AttachDrive(2645116)*snapshot[PaneManagerContextEditor.SaveLine(2645124)] + PaneManagerContextEditor.AttachDrive(2645128)), (byte) (PaneManagerContextEditor.AttachDrive(2645136)*snapshot[PaneManagerContextEditor.SaveLine(2645144)] + PaneManagerContextEditor.AttachDrive(2645148)));
							break;
						case 3:
							result = new SolutionDictionary(snapshot[PaneManagerContextEditor.SaveLine(2645156)], snapshot[PaneManagerContextEditor.SaveLine(2645160)], snapshot[PaneManagerContextEditor.SaveLine(2645164)], snapshot[PaneManagerContextEditor.SaveLine(2645168)]);
							break;
					}
				}
				return result;
			}
			set
			{
				// A null value clears the stored components. A non-null value must pass the kind
				// check first.
				if (value != null)
				{
					int network = (int) value.EditBuilder.ResolveNetwork;
					bool invalid;
					// Reads the value's EditBuilder.ResolveNetwork as an int and tests it against
					// fixed kinds. A value judged invalid throws before anything is stored, so the
					// previous entry survives.
					if (network != PaneManagerContextEditor.SaveLine(2645172) && network != PaneManagerContextEditor.SaveLine(2645176))
						invalid = (network == PaneManagerContextEditor.SaveLine(2645180) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645184);
					else
						invalid = PaneManagerContextEditor.SaveLine(2645188) != 0;
					if (invalid)
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(654867), IconConverterContextEditor.NavigateXmlFile(654894));
					double[] freeView = value.FreeView;
					// Only the raw components from FreeView are kept. The getter rebuilds a new
					// MenuType from them, so it returns an equal object rather than the one that
					// was assigned.
					BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(freeView);
				}
				else
					BatchBuildQueue[SelectionLoader.valuesSet] = null;
				// SortRegistry reads AttachOptions back and passes it to ChangeWindow.
				SortRegistry(PaneManagerContextEditor.SaveLine(2645192) != 0);
			}
		}

		public MenuType SaveMenu
		{
			get
			{
				MenuType result = null;
				// Unlike AttachOptions, this value lives one level down, under activeId inside the
				// AddinHelper stored at timerHandle.
				AddinHelper attribute = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
				if (attribute != null)
				{
					SolutionList sysAttr = attribute[SelectionLoader.activeId] as SolutionList;
					if (sysAttr != null)
					{
						// The component-count dispatch below mirrors the AttachOptions getter.
						double[] snapshot = sysAttr.SavePage();
						int count = snapshot.Length;
						switch (count - PaneManagerContextEditor.SaveLine(2645196))
						{
							case 0:
								result = new ReferenceFactory(snapshot[PaneManagerContextEditor.SaveLine(2645200)]);
								break;
							case 2:
								result = new PackageSerializer((byte) (PaneManagerContextEditor.AttachDrive(2645204)*snapshot[PaneManagerContextEditor.SaveLine(2645212)] + PaneManagerContextEditor.AttachDrive(2645216)), (byte) (PaneManagerContextEditor.AttachDrive(2645224)*snapshot[PaneManagerContextEditor.SaveLine(2645232)] + PaneManagerContextEditor.AttachDrive(2645236)),
																(byte) (PaneManagerContextEditor.AttachDrive(2645244)*snapshot[PaneManagerContextEditor.SaveLine(2645252)] + PaneManagerContextEditor.AttachDrive(2645256)));
								break;
							case 3:
								result = new SolutionDictionary(snapshot[PaneManagerContextEditor.SaveLine(2645264)], snapshot[PaneManagerContextEditor.SaveLine(2645268)], snapshot[PaneManagerContextEditor.SaveLine(2645272)], snapshot[PaneManagerContextEditor.SaveLine(2645276)]);
								break;
						}
					}
				}
				return result;
			}
			set
			{
				// The nested helper is created on demand and shared with AllocateBookmark. Its
				// userDataPosition key is set to itself when it is first made.
				AddinHelper attribute = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
				if (attribute == null)
				{
					attribute = new AddinHelper();
					BatchBuildQueue[SelectionLoader.timerHandle] = attribute;
					attribute[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
				}
				if (value != null)
				{
					// The same kind check as the AttachOptions setter is applied, with its own
					// exception texts.
					int network = (int) value.EditBuilder.ResolveNetwork;
					bool invalid;
					if (network != PaneManagerContextEditor.SaveLine(2645280) && network != PaneManagerContextEditor.SaveLine(2645284))
						invalid = (network == PaneManagerContextEditor.SaveLine(2645288) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645292);
					else
						invalid = PaneManagerContextEditor.SaveLine(2645296) != 0;
					if (invalid)
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(184326), IconConverterContextEditor.NavigateXmlFile(184349));
					double[] freeView = value.FreeView;
					attribute[SelectionLoader.activeId] = new SolutionList(freeView);
				}
				else
					attribute[SelectionLoader.activeId] = null;
				// Rebuilding here matters because SaveStub reads SaveMenu to decide whether to
				// draw the border.
				SortRegistry(PaneManagerContextEditor.SaveLine(2645300) != 0);
			}
		}

		/// <summary>
		/// The spacing width comes from the shared timerHandle helper. It falls back to a fixed
		/// default when that helper is missing, and UnregisterWindow gets its own fallback for a
		/// missing key.
		/// </summary>
		public double AllocateBookmark
		{
			get
			{
				double result = PaneManagerContextEditor.AttachDrive(2645304);
				AddinHelper attribute = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
				if (attribute != null)
				{
					result = attribute.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(14991), PaneManagerContextEditor.AttachDrive(2645312));
				}
				return result;
			}
			set
			{
				// Values below a fixed lower bound throw, so a negative spacing never reaches
				// SaveStub's divisions and offsets.
				if (value < PaneManagerContextEditor.AttachDrive(2645320))
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(20532));
				// Whether anything is written depends on how the new value compares with the
				// current getter result. The store, and the rebuild with it, happen only on that
				// branch.
				if ((value == AllocateBookmark ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645328))
				{
					AddinHelper attribute = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
					if (attribute == null)
					{
						attribute = new AddinHelper();
						BatchBuildQueue[SelectionLoader.timerHandle] = attribute;
						attribute[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
					}
					// The value is stored as a Component under lastVariable, inside the same
					// helper that holds SaveMenu's components.
					attribute[SelectionLoader.lastVariable] = new Component(value);
					SortRegistry(PaneManagerContextEditor.SaveLine(2645332) != 0);
				}
			}
		}

		/// <summary>
		/// The site is held in the field categoryEnabled. Its encoded form also lives in
		/// activeKeywords, so the two are kept in step through JoinAction.
		/// </summary>
		public ResourceSite ChangeNetwork
		{
			get
			{
				return categoryEnabled;
			}
			set
			{
				categoryEnabled = value;
				// ResolveDialog is read before the new site is encoded. Its value exists only
				// inside the old string, so this keeps it from being lost when the string is
				// rewritten.
				JoinAction(categoryEnabled, ResolveDialog);
				SortRegistry(PaneManagerContextEditor.SaveLine(2645336) != 0);
			}
		}

		/// <summary>
		/// There is no backing field. The value is parsed each time from the store's content
		/// string, whose tokens are scanned backwards until an operator token yields a result.
		/// </summary>
		public MenuType ResolveDialog
		{
			get
			{
				MenuType result = null;
				// An empty string means there is nothing to parse, and the result stays null.
				string str = PluginList.SaveLine(BatchBuildQueue);
				if (str != "")
				{
					char[] separators = new char[PaneManagerContextEditor.SaveLine(2645340)];
					// ToggleDatabase fills the separator array in place before the split uses it.
					PaneManagerContextEditor.ToggleDatabase(separators, 2645344);
					string[] strings = str.Split(separators, (StringSplitOptions) PaneManagerContextEditor.SaveLine(2645351));
					// The loop walks from the end toward the front. The first recognised operator
					// seen from the end decides the result, and the break below stops the scan.
					for (int i = strings.Length - PaneManagerContextEditor.SaveLine(2645355); (i < PaneManagerContextEditor.SaveLine(2645587) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645591); i -= PaneManagerContextEditor.SaveLine(2645583))
					{
						string strValue = strings[i];
						if (strValue == IconConverterContextEditor.NavigateXmlFile(33787))
						{
							double pageHeight;
							// The single operand sits a fixed distance before the operator token.
							// If it does not parse, TryParse leaves 0 in the value.
							bool success = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645359)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645363), CultureInfo.InvariantCulture, out pageHeight);
							result = new ReferenceFactory(pageHeight);
						}
						else if (strValue == IconConverterContextEditor.NavigateXmlFile(108861))
						{
							double pageHeightR;
							bool successP = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645367)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645371), CultureInfo.InvariantCulture, out pageHeightR);
							double pageMarginBottom;
							bool successR = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645375)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645379), CultureInfo.InvariantCulture, out pageMarginBottom);
							double pageMarginTop;
							bool successB = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645383)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645387), CultureInfo.InvariantCulture, out pageMarginTop);
							// The three operands are read in reverse token order. Each is scaled
							// and shifted by fixed factors and cast to byte, in the same way the
							// getters above build PackageSerializer.
							result = new PackageSerializer((byte) (pageMarginTop*PaneManagerContextEditor.AttachDrive(2645391) + PaneManagerContextEditor.AttachDrive(2645399)),
														   (byte) (pageMarginBottom*PaneManagerContextEditor.AttachDrive(2645407) + PaneManagerContextEditor.AttachDrive(2645415)), (byte) (pageHeightR*PaneManagerContextEditor.AttachDrive(2645423) + PaneManagerContextEditor.AttachDrive(2645431)));
						}
						else if (strValue == IconConverterContextEditor.NavigateXmlFile(35281))
						{
							double pageWHeight;
							bool successPH = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645439)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645443), CultureInfo.InvariantCulture, out pageWHeight);
							double pageWidth;
							double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645447)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645451), CultureInfo.InvariantCulture, out pageWidth);
							double pageMWidth;
							bool successPW = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645455)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645459), CultureInfo.InvariantCulture, out pageMWidth);
							double pageMHeight;
							bool successMP = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645463)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645467), CultureInfo.InvariantCulture, out pageMHeight);
							// The four operands are passed in reverse token order, so the operand
							// nearest the operator becomes the last constructor argument.
							result = new SolutionDictionary(pageMHeight, pageMWidth, pageWidth, pageWHeight);
						}
						else if (strValue == IconConverterContextEditor.NavigateXmlFile(56222))
						{
							// This branch takes a variable number of operands. It collects
							// consecutive numeric tokens walking backwards from just before the
							// operator.
							int length = i - PaneManagerContextEditor.SaveLine(2645471);
							List<double> valuesList = new List<double>();
							// Collection stops at the first token that is not a number, so a name
							// or operator ends the operand list.
							for (; (length < PaneManagerContextEditor.SaveLine(2645491) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645495); length -= PaneManagerContextEditor.SaveLine(2645487))
							{
								double value = PaneManagerContextEditor.AttachDrive(2645475);
								// Parsed with the invariant culture, like the parses above, so
								// decimal separators do not depend on the locale.
								if (double.TryParse(strings[length], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
									valuesList.Insert(PaneManagerContextEditor.SaveLine(2645483), value);
								else
									break;
							}
							// The count of collected numbers picks the type, with the same
							// offset-and-case scheme as the getters above. Any other count leaves
							// result null and the outer scan continues.
							int valuesCount = valuesList.Count;
							switch (valuesCount - PaneManagerContextEditor.SaveLine(2645499))
							{
								case 0:
									result = new ReferenceFactory(valuesList[PaneManagerContextEditor.SaveLine(2645503)]);
									break;
								case 2:
									result = new PackageSerializer((byte) (valuesList[PaneManagerContextEditor.SaveLine(2645507)]*PaneManagerContextEditor.AttachDrive(2645511) + PaneManagerContextEditor.AttachDrive(2645519)), (byte) (valuesList[PaneManagerContextEditor.SaveLine(2645527)]*PaneManagerContextEditor.AttachDrive(2645531) + PaneManagerContextEditor.AttachDrive(2645539)),
																	(byte) (valuesList[PaneManagerContextEditor.SaveLine(2645547)]*PaneManagerContextEditor.AttachDrive(2645551) + PaneManagerContextEditor.AttachDrive(2645559)));
									break;
								case 3:
									result = new SolutionDictionary(valuesList[PaneManagerContextEditor.SaveLine(2645567)], valuesList[PaneManagerContextEditor.SaveLine(2645571)], valuesList[PaneManagerContextEditor.SaveLine(2645575)], valuesList[PaneManagerContextEditor.SaveLine(2645579)]);
									break;
							}
						}
						// Once any branch has produced a value, the scan ends, and earlier tokens
						// are ignored.
						if (result != null)
							break;
					}
				}
				return result;
			}
			set
			{
				// A null value skips the kind check and is encoded as no component part at all.
				if (value != null)
				{
					int network = (int) value.EditBuilder.ResolveNetwork;
					bool invalid;
					if (network != PaneManagerContextEditor.SaveLine(2645595) && network != PaneManagerContextEditor.SaveLine(2645599))
						invalid = (network == PaneManagerContextEditor.SaveLine(2645603) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645607);
					else
						invalid = PaneManagerContextEditor.SaveLine(2645611) != 0;
					if (invalid)
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19874), IconConverterContextEditor.NavigateXmlFile(184554));
				}
				// Writes the string directly, together with the current site. There is no field to
				// update, because the getter reparses this string.
				JoinAction(categoryEnabled, value);
				SortRegistry(PaneManagerContextEditor.SaveLine(2645615) != 0);
			}
		}

		/// <summary>
		/// Overridden so that replacing the tree node redraws, since SortRegistry takes its width
		/// and height from this node.
		/// </summary>
		internal override ResourceTree UnregisterTreeNode
		{
			get
			{
				return base.UnregisterTreeNode;
			}
			set
			{
				base.UnregisterTreeNode = value;
				SortRegistry(PaneManagerContextEditor.SaveLine(2645619) != 0);
			}
		}

		/// <summary>
		/// Rebuilds categoryEnabled from the encoded string after the base has loaded. It assigns
		/// the field directly, so no re-encoding or redraw happens here.
		/// </summary>
		internal override void PublishProcess()
		{
			base.PublishProcess();
			string eventWindow = "";
			// Starts from a fixed default, so a string without the matching operator leaves the
			// site's offset at that default.
			double imageTop = PaneManagerContextEditor.AttachDrive(2645623);
			string str = PluginList.SaveLine(BatchBuildQueue);
			if (str != "")
			{
				char[] separators = new char[PaneManagerContextEditor.SaveLine(2645631)];
				separators[PaneManagerContextEditor.SaveLine(2645635)] = (char) PaneManagerContextEditor.SaveLine(2645639);
				separators[PaneManagerContextEditor.SaveLine(2645643)] = (char) PaneManagerContextEditor.SaveLine(2645647);
				string[] strings = str.Split(separators, (StringSplitOptions) PaneManagerContextEditor.SaveLine(2645651));
				// The scan does not break. Going from the end, each match overwrites the earlier
				// one. If matches sit at tokens 10 and 4, the values taken around token 4 are the
				// ones that stay.
				for (int i = strings.Length - PaneManagerContextEditor.SaveLine(2645655); (i < PaneManagerContextEditor.SaveLine(2645687) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645691); i -= PaneManagerContextEditor.SaveLine(2645683))
				{
					if (strings[i] == IconConverterContextEditor.NavigateXmlFile(108896))
					{
						// The name token is read only when enough tokens come before the operator,
						// which guards the index. Without it, eventWindow stays empty and no site
						// is built.
						if ((i - PaneManagerContextEditor.SaveLine(2645659) < PaneManagerContextEditor.SaveLine(2645663) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645667))
							eventWindow = IconConverterContextEditor.NavigateXmlFile(1671) + strings[i - PaneManagerContextEditor.SaveLine(2645671)];
						bool success = double.TryParse(strings[i - PaneManagerContextEditor.SaveLine(2645675)], (NumberStyles) PaneManagerContextEditor.SaveLine(2645679), CultureInfo.InvariantCulture, out imageTop);
					}
				}
			}
			// The site is rebuilt only when a name was found. The name is looked up through
			// PluginList.RebuildAddin, and a failed lookup leaves categoryEnabled unchanged.
			if (eventWindow != "")
			{
				AddinHelper picture = PluginList.RebuildAddin(BatchBuildQueue, eventWindow);
				if (picture != null)
				{
					// The parsed offset is copied onto the new site, so SortRegistry and
					// CloseSolution see the same SaveEmulator that was encoded.
					categoryEnabled = ResourceSite.PublishBookmark(picture);
					if (categoryEnabled != null)
						categoryEnabled.SaveEmulator = imageTop;
				}
			}
		}

		/// <summary>
		/// Re-encodes the site and value into activeKeywords. It also registers the site's
		/// ListControl-to-ViewPane pair under previousWindow and optionsInitialized.
		/// </summary>
		private void JoinAction(ResourceSite lineAvailable, MenuType managerInitialized)
		{
			string str = CloseSolution(lineAvailable, managerInitialized);
			BatchBuildQueue[SelectionLoader.activeKeywords] = new BuilderResolver(str);
			if (lineAvailable != null)
			{
				AddinHelper attribute = BatchBuildQueue[SelectionLoader.previousWindow] as AddinHelper;
				if (attribute == null)
				{
					attribute = new AddinHelper();
					BatchBuildQueue[SelectionLoader.previousWindow] = attribute;
				}
				// A fresh section replaces any earlier one, so only the latest site stays
				// registered there. A null site leaves the old section in place.
				AddinHelper section = new AddinHelper();
				section[lineAvailable.ListControl] = lineAvailable.ViewPane;
				attribute[SelectionLoader.optionsInitialized] = section;
			}
		}

		/// <summary>
		/// Builds the encoded string that ResolveDialog and PublishProcess parse. The site part
		/// comes first, then the component part, and either part is empty when its argument is
		/// null.
		/// </summary>
		private string CloseSolution(ResourceSite lineAvailable, MenuType managerInitialized)
		{
			string imgString = "";
			if (lineAvailable != null)
			{
				object[] imgArgs = new object[PaneManagerContextEditor.SaveLine(2645695)];
				imgArgs[PaneManagerContextEditor.SaveLine(2645699)] = lineAvailable.ListControl;
				imgArgs[PaneManagerContextEditor.SaveLine(2645703)] = lineAvailable.SaveEmulator;
				// The site's name and offset are formatted with the invariant culture, so the
				// decimal separator always matches the invariant parse on the way back.
				imgString = string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(184627), imgArgs);
			}
			string pageString = "";
			if (managerInitialized != null)
			{
				double[] freeView = managerInitialized.FreeView;
				int length = freeView.Length;
				object[] pageArgs;
				// The same count cases as the getters choose a one-, three- or four-value format.
				// Any other length contributes an empty component part.
				switch (length - PaneManagerContextEditor.SaveLine(2645707))
				{
					case 0:
						pageArgs = new object[PaneManagerContextEditor.SaveLine(2645711)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645715)] = freeView[PaneManagerContextEditor.SaveLine(2645719)];
						pageString = string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(184668), pageArgs);
						break;
					case 2:
						pageArgs = new object[PaneManagerContextEditor.SaveLine(2645723)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645727)] = freeView[PaneManagerContextEditor.SaveLine(2645731)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645735)] = freeView[PaneManagerContextEditor.SaveLine(2645739)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645743)] = freeView[PaneManagerContextEditor.SaveLine(2645747)];
						pageString = string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(184699), pageArgs);
						break;
					case 3:
						pageArgs = new object[PaneManagerContextEditor.SaveLine(2645751)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645755)] = freeView[PaneManagerContextEditor.SaveLine(2645759)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645763)] = freeView[PaneManagerContextEditor.SaveLine(2645767)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645771)] = freeView[PaneManagerContextEditor.SaveLine(2645775)];
						pageArgs[PaneManagerContextEditor.SaveLine(2645779)] = freeView[PaneManagerContextEditor.SaveLine(2645783)];
						pageString = string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(184784), pageArgs);
						break;
				}
			}
			return imgString + pageString;
		}

		/// <summary>
		/// Redraws the element from scratch into a new ContextSettings. The work runs in a fixed
		/// order: frame setup, border, clip, backing, and then site items, which are drawn only
		/// when a site exists.
		/// </summary>
		internal override void SortRegistry(bool lineAvailable)
		{
			// Nothing is drawn when rootWindow is set or when the tree node reports ReduceDialog.
			if (rootWindow)
				return;
			if (UnregisterTreeNode.ReduceDialog)
				return;
			ResourceTree unregisterTreeNode = UnregisterTreeNode;
			int rotate = FindPartition;
			double tempH = unregisterTreeNode.RemoveProcess;
			double tempW = unregisterTreeNode.DisposeMethod;
			bool swap;
			// Some FindPartition values swap width and height. When the swap applies, a 612 by 792
			// node becomes a ContextSettings of 792 by 612, and all later sizes use the swapped
			// pair.
			if (rotate == PaneManagerContextEditor.SaveLine(2645787) || rotate == PaneManagerContextEditor.SaveLine(2645791) || rotate == PaneManagerContextEditor.SaveLine(2645795))
				swap = PaneManagerContextEditor.SaveLine(2645803) != 0;
			else
				swap = rotate == PaneManagerContextEditor.SaveLine(2645799);
			if (swap)
			{
				double h = tempH;
				tempH = tempW;
				tempW = h;
			}
			CleanPackage = new ContextSettings(tempH, tempW);
			CleanPackage.FindPartition.EditConfig();
			// The area from SelectTreeNode is stored under cancelEnabled on the new settings'
			// ClearResource store.
			SolutionList area = SelectTreeNode();
			managerHandle.ClearResource[SelectionLoader.cancelEnabled] = area;
			// This helper is reused further down: the site registration after the loop is stored
			// inside it under optionsInitialized.
			AddinHelper attribute = managerHandle.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;
			if (attribute == null)
			{
				attribute = new AddinHelper();
				managerHandle.ClearResource[SelectionLoader.previousKeywords] = attribute;
			}
			// Lists five fixed SelectionLoader keys under previousVariable on each rebuild.
			SolutionList group = new SolutionList();
			group.ExtractOutline(SelectionLoader.filterInstance);
			group.ExtractOutline(SelectionLoader.propStoreMap);
			group.ExtractOutline(SelectionLoader.firstLock);
			group.ExtractOutline(SelectionLoader.previousUserData);
			group.ExtractOutline(SelectionLoader.firstCaption);
			attribute[SelectionLoader.previousVariable] = group;
			bool transparent;
			// The AspectStack branch runs only when CleanSolution falls in a fixed range. Both of
			// its Component entries carry the same CleanSolution value, and a command naming it is
			// written to the image stream.
			if (CleanSolution < PaneManagerContextEditor.AttachDrive(2645807))
				transparent = (!(CleanSolution >= PaneManagerContextEditor.AttachDrive(2645815)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645823);
			else
				transparent = PaneManagerContextEditor.SaveLine(2645827) != 0;
			if (transparent)
			{
				AspectStack proc = new AspectStack();
				proc[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
				proc[SelectionLoader.logInitialized] = new Component(CleanSolution);
				proc[SelectionLoader.outputDisposed] = new Component(CleanSolution);
				AddinHelper sysAttribute = new AddinHelper();
				sysAttribute[IconConverterContextEditor.NavigateXmlFile(654975)] = proc;
				attribute[SelectionLoader.namesDisposed] = sysAttribute;
				BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(654992));
			}
			// SaveStub may draw the border, and it returns four insets that shrink the area used
			// below.
			double[] correct = SaveStub(managerHandle, PaneManagerContextEditor.SaveLine(2645831) != 0);
			// Two insets are taken off each dimension. When SaveStub drew a border, all four
			// insets equal the spacing, so a spacing of 2 on a width of 600 leaves 596.
			SelectionLayout.SelectIcon(managerHandle.FindPartition.ReduceDialog.RemoveImage, correct[PaneManagerContextEditor.SaveLine(2645835)], correct[PaneManagerContextEditor.SaveLine(2645839)], tempH - correct[PaneManagerContextEditor.SaveLine(2645843)] - correct[PaneManagerContextEditor.SaveLine(2645847)], tempW - correct[PaneManagerContextEditor.SaveLine(2645851)] - correct[PaneManagerContextEditor.SaveLine(2645855)], PaneManagerContextEditor.AttachDrive(2645859));
			SelectionLayout.CopyMethod(managerHandle.FindPartition.ReduceDialog.RemoveImage);
			// The backing is drawn only when AttachOptions can be rebuilt from the stored
			// components.
			MenuType tag = AttachOptions;
			if (tag != null)
				ChangeWindow(managerHandle, tag);
			// Without a site the method ends here. The closing RemoveProcess call at the end runs
			// only on the path that has a site.
			if (ChangeNetwork == null)
				return;
			AddinHelper attr = BatchBuildQueue[SelectionLoader.previousWindow] as AddinHelper;
			if (attr == null)
			{
				attr = new AddinHelper();
				BatchBuildQueue[SelectionLoader.previousWindow] = attr;
			}
			AddinHelper helper = new AddinHelper();
			attr[SelectionLoader.optionsInitialized] = helper;
			helper[ChangeNetwork.ListControl] = ChangeNetwork.ViewPane;
			// The site and ResolveDialog are re-encoded so that activeKeywords matches the site
			// being drawn.
			string pagCliString = CloseSolution(ChangeNetwork, ResolveDialog);
			BatchBuildQueue[SelectionLoader.activeKeywords] = new BuilderResolver(pagCliString);
			string imgPath = AttachConnection;
			// CloseAssistant takes priority. When it is unset, ChangeNetwork is used, and it may
			// be replaced by FormatTeltanex when it is a ViewScope whose AddStub check on the path
			// gives the matching result.
			ResourceSite imageSite = childAddress;
			if (imageSite == null)
			{
				imageSite = ChangeNetwork;
				ViewScope pdSite = imageSite as ViewScope;
				bool outline = pdSite == null ? PaneManagerContextEditor.SaveLine(2645871) != 0 : (pdSite is OutlineService ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645867);
				if (outline && (pdSite.AddStub.DisableAssistant(imgPath) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2645875))
					imageSite = pdSite.FormatTeltanex();
			}
			// The path is applied to the chosen site before ProjectAttribute.JoinEmulator pairs
			// the two with RemoveSelection.
			imageSite.CloneMenuItem(imgPath);
			ProjectAttribute sysVar = ProjectAttribute.JoinEmulator(imgPath, imageSite, timerDisposed);
			// The drawn site is registered on the new settings' helper, and not on
			// BatchBuildQueue, so the image stream can resolve its ListControl name.
			AddinHelper group1 = attribute[SelectionLoader.optionsInitialized] as AddinHelper;
			if (group1 == null)
			{
				group1 = new AddinHelper();
				attribute[SelectionLoader.optionsInitialized] = group1;
			}
			group1[imageSite.ListControl] = imageSite.ViewPane;
			BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(183862));
			// The string built for the drawn site is written between two fixed commands. The site
			// written is imageSite, which may differ from ChangeNetwork.
			string pageClipping = CloseSolution(imageSite, ResolveDialog);
			BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, pageClipping);
			BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31324));
			double curH = PaneManagerContextEditor.AttachDrive(2645879);
			double curW = PaneManagerContextEditor.AttachDrive(2645887);
			OptionsLoader loaderP = new OptionsLoader();
			loaderP.ReplaceTextFile = tempH;
			loaderP.SelectMenuItem = timerDisposed;
			// Gets the items to draw, using the possibly swapped first dimension and the current
			// RemoveSelection.
			BuilderTree columnList = sysVar.RemoveProcess(loaderP);
			// The start value is the second dimension minus the site's offset, and it is raised to
			// a fixed floor when it falls below a fixed bound.
			curH = tempW - imageSite.SaveEmulator;
			if (curH < PaneManagerContextEditor.AttachDrive(2645895))
				curH = PaneManagerContextEditor.AttachDrive(2645903);
			double newW = curH;
			double curW2 = correct[PaneManagerContextEditor.SaveLine(2645911)]*PaneManagerContextEditor.AttachDrive(2645915);
			double newW2 = PaneManagerContextEditor.AttachDrive(2645923);
			// Each item writes a pair of offsets, a fixed command, and then draws itself through
			// JoinEmulator into the same stream.
			for (int i = PaneManagerContextEditor.SaveLine(2645931); i < columnList.Count; i += PaneManagerContextEditor.SaveLine(2645987))
			{
				// When RemoveSelection is zero the first offset comes from a scaled inset with a
				// fixed minimum. Otherwise it is the first dimension minus an inset and margin and
				// the item's EditSymbol.
				curW2 = (int) timerDisposed == 0 ? Math.Max(correct[PaneManagerContextEditor.SaveLine(2645947)]*PaneManagerContextEditor.AttachDrive(2645951), PaneManagerContextEditor.AttachDrive(2645959)) : tempH - (correct[PaneManagerContextEditor.SaveLine(2645935)] + PaneManagerContextEditor.AttachDrive(2645939)) - columnList[i].EditSymbol;
				double[] offsets = new double[PaneManagerContextEditor.SaveLine(2645967)];
				// The first entry is the change from the previous item's value, not an absolute
				// value. newW2 carries that previous value, so the first item is measured from its
				// initial default.
				offsets[PaneManagerContextEditor.SaveLine(2645971)] = curW2 - newW2;
				offsets[PaneManagerContextEditor.SaveLine(2645975)] = newW;
				BookmarkLoader.SaveLine(managerHandle.FindPartition.ReduceDialog.RemoveImage, offsets);
				BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31479));
				columnList[i].JoinEmulator(managerHandle.FindPartition.ReduceDialog.RemoveImage, managerHandle.FindPartition.DisposeMethod, managerHandle.FindPartition.ExitAssistant, PaneManagerContextEditor.AttachDrive(2645979));
				newW2 = curW2;
				// Only the first item uses the computed start value. Later items use the site
				// offset scaled by a fixed factor.
				newW = -imageSite.SaveEmulator*curW;
			}
			BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(183885));
			// Closes the drawing on the settings' partition once every item has been written.
			managerHandle.FindPartition.RemoveProcess();
		}

		/// <summary>
		/// Draws the border when there is one and returns the four insets that SortRegistry
		/// subtracts. The managerInitialized flag is not read here.
		/// </summary>
		private double[] SaveStub(ContextSettings lineAvailable, bool managerInitialized)
		{
			MenuType tag = SaveMenu;
			double spacing = AllocateBookmark;
			double minX = PaneManagerContextEditor.AttachDrive(2645991);
			double minY = PaneManagerContextEditor.AttachDrive(2645999);
			double maxX = PaneManagerContextEditor.AttachDrive(2646007);
			double maxY = PaneManagerContextEditor.AttachDrive(2646015);
			// A border needs a non-null SaveMenu and a spacing above a fixed threshold.
			bool drawBorder = tag == null ? PaneManagerContextEditor.SaveLine(2646031) != 0 : spacing > PaneManagerContextEditor.AttachDrive(2646023);
			if (drawBorder)
			{
				double w = lineAvailable.QuoteComponent;
				double h = lineAvailable.ChangeDomain;
				// The four corners are inset from the edges by a fraction of the spacing. This
				// keeps the stroke, which is spacing wide through CopyLine, inside the area.
				SelectionLayout.LoadReference(lineAvailable.FindPartition.ReduceDialog.RemoveImage, spacing/PaneManagerContextEditor.AttachDrive(2646035), spacing/PaneManagerContextEditor.AttachDrive(2646043));
				SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, w - spacing/PaneManagerContextEditor.AttachDrive(2646051), spacing/PaneManagerContextEditor.AttachDrive(2646059));
				SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, w - spacing/PaneManagerContextEditor.AttachDrive(2646067), h - spacing/PaneManagerContextEditor.AttachDrive(2646075));
				SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, spacing/PaneManagerContextEditor.AttachDrive(2646083), h - spacing/PaneManagerContextEditor.AttachDrive(2646091));
				SelectionLayout.ViewVector(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
				SelectionLayout.SaveAspect(lineAvailable.FindPartition.ReduceDialog.RemoveImage, tag.EditBuilder.SaveAspect);
				int visibility = tag.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2646099));
				SelectionLayout.ExitToolbar(lineAvailable.FindPartition.ReduceDialog.RemoveImage, tag.EditBuilder, idAvailable, PaneManagerContextEditor.SaveLine(2646103), visibility);
				SelectionLayout.CopyLine(lineAvailable.FindPartition.ReduceDialog.RemoveImage, spacing);
				SelectionLayout.ShowConnection(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
				// After a border, every inset equals the spacing. Otherwise the fixed defaults
				// above are returned.
				double maxVar = spacing;
				maxY = maxVar;
				maxX = maxVar;
				minY = maxVar;
				minX = maxVar;
			}
			double[] bounds = new double[PaneManagerContextEditor.SaveLine(2646107)];
			bounds[PaneManagerContextEditor.SaveLine(2646111)] = minX;
			bounds[PaneManagerContextEditor.SaveLine(2646115)] = minY;
			bounds[PaneManagerContextEditor.SaveLine(2646119)] = maxX;
			bounds[PaneManagerContextEditor.SaveLine(2646123)] = maxY;
			return bounds;
		}

		/// <summary>
		/// Draws a four-corner path covering the full width env and height envHeight. It uses
		/// OrderComponent, FreeView and SelectProcess where the border uses SaveAspect, ExitToolbar
		/// and ShowConnection.
		/// </summary>
		private void ChangeWindow(ContextSettings lineAvailable, MenuType managerInitialized)
		{
			double env = lineAvailable.QuoteComponent;
			double envHeight = lineAvailable.ChangeDomain;
			SelectionLayout.LoadReference(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(2646127), PaneManagerContextEditor.AttachDrive(2646135));
			SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, env, PaneManagerContextEditor.AttachDrive(2646143));
			SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, env, envHeight);
			SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(2646151), envHeight);
			SelectionLayout.ViewVector(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
			// The MenuType's EditBuilder and its PublishReference count set up the drawing state
			// before the path is closed out.
			SelectionLayout.OrderComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, managerInitialized.EditBuilder.SaveAspect);
			int count = managerInitialized.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2646159));
			SelectionLayout.FreeView(lineAvailable.FindPartition.ReduceDialog.RemoveImage, managerInitialized.EditBuilder, idAvailable, PaneManagerContextEditor.SaveLine(2646163), count);
			SelectionLayout.SelectProcess(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
		}

		/// <summary>
		/// Opens this element's XML start element. The return value is a fixed flag.
		/// </summary>
		protected override bool CleanAssistant(XmlWriter lineAvailable)
		{
			lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(654635));
			return PaneManagerContextEditor.SaveLine(2646167) != 0;
		}

		/// <summary>
		/// Writes the attributes that ResolveXmlFile reads back under the same names. The backing
		/// value is written only when it exists, while the spacing and the partition number are
		/// always written.
		/// </summary>
		protected override void SelectMenu(XmlWriter lineAvailable)
		{
			base.SelectMenu(lineAvailable);
			MenuType tag = AttachOptions;
			if (tag != null)
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), tag.ProcessMenu().IncreaseDrive());
			object[] spacingArgs = new object[PaneManagerContextEditor.SaveLine(2646171)];
			spacingArgs[PaneManagerContextEditor.SaveLine(2646175)] = AllocateBookmark;
			// The spacing is formatted with the invariant culture, matching the invariant parse in
			// ResolveXmlFile.
			lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(98321), string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655059), spacingArgs));
			lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663174), FindPartition.ToString());
		}

		/// <summary>
		/// Writes the encoded site string and the fontEnabled string as two child elements. Missing
		/// entries are written as empty text.
		/// </summary>
		protected override void DetachForm(XmlWriter lineAvailable, int managerInitialized)
		{
			base.DetachForm(lineAvailable, managerInitialized);
			lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663191));
			string str = BatchBuildQueue.CleanPackage(SelectionLoader.activeKeywords, "");
			lineAvailable.WriteString(str);
			lineAvailable.WriteEndElement();
			lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663226));
			string str1 = BatchBuildQueue.CleanPackage(SelectionLoader.fontEnabled, "");
			lineAvailable.WriteString(str1);
			lineAvailable.WriteEndElement();
		}

		/// <summary>
		/// Restores what SelectMenu and DetachForm wrote. AttachOptions and AllocateBookmark go
		/// through their setters, so each one validates and redraws.
		/// </summary>
		internal override void ResolveXmlFile(XmlNode lineAvailable, XmlNameCache managerInitialized)
		{
			base.ResolveXmlFile(lineAvailable, managerInitialized);
			string value;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out value))
				AttachOptions = PackageSerializer.QuoteStore(value);
			string spaceValue;
			double spVal;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(98321)), out spaceValue))
			{
				// If the text does not parse, TryParse yields 0 and that 0 is assigned. The setter
				// still applies its lower-bound check.
				bool success = double.TryParse(spaceValue, (NumberStyles) PaneManagerContextEditor.SaveLine(2646179), CultureInfo.InvariantCulture, out spVal);
				AllocateBookmark = spVal;
			}
			string pageModeValue;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663174)), out pageModeValue))
			{
				int mode;
				int.TryParse(pageModeValue, (NumberStyles) PaneManagerContextEditor.SaveLine(2646183), CultureInfo.InvariantCulture, out mode);
				// A mode that does not parse becomes 0.
				FindPartition = mode;
			}
			// Child elements are matched by name. Their text replaces the encoded strings
			// directly, without being parsed back into categoryEnabled here.
			for (int i = PaneManagerContextEditor.SaveLine(2646187); i < lineAvailable.ChildNodes.Count; i += PaneManagerContextEditor.SaveLine(2646191))
			{
				if (lineAvailable.ChildNodes[i].Name.Value == IconConverterContextEditor.NavigateXmlFile(663191))
					BatchBuildQueue[SelectionLoader.activeKeywords] = new BuilderResolver(lineAvailable.ChildNodes[i].Content);
				if (lineAvailable.ChildNodes[i].Name.Value == IconConverterContextEditor.NavigateXmlFile(663226))
					BatchBuildQueue[SelectionLoader.fontEnabled] = new BuilderResolver(lineAvailable.ChildNodes[i].Content);
			}
		}

		/// <summary>
		/// The override site read by SortRegistry before it falls back to ChangeNetwork.
		/// </summary>
		protected ResourceSite childAddress;

		/// <summary>
		/// Backing field for RemoveSelection.
		/// </summary>
		private PdfTextDirection timerDisposed;

		/// <summary>
		/// Backing field for ChangeNetwork, also set directly by PublishProcess.
		/// </summary>
		private ResourceSite categoryEnabled;
	}
}
