/*
 * Builds a WinForms ContextMenuStrip of property submenus for one WindowService target, and
 * applies the user's choice back to that target when an item is clicked. EnablePage stores the
 * target, the TemplateDesigner and a size value in fields. It picks a set of submenus from the
 * target's OpenDeployment.ExitConnection, then appends one final item that hands the target to
 * TemplateDesigner.DisposePartition. Items wired to BuildDialog carry an object[] Tag holding the
 * target, a key string naming the property group and the chosen value. BuildDialog switches on the
 * same ExitConnection offset as EnablePage, casts the target to the matching type and passes the
 * key and value to a per-type setter. Icons come from embedded resources through IncreaseDevice,
 * whose name suffix depends on the stored size value, so EnablePage must set the fields before any
 * item is built.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MivaFen.Inspector;

internal class ImageSite
{
	private const string CC_DESIGN_REMOVE_TEXT = "Delete";

	private const string CC_DESIGN_CONTENT_TEXT = "Contents";

	private const string CC_DESIGN_LINE_COLOR = "OutlineColor";

	private const string CC_DESIGN_FILL_COLOR = "FillColor";

	private const string CC_DESIGN_TEXT_COLOR = "TextColor";

	private const string CC_DESIGN_INTENSITY_NAME = "Opacity";

	private const string CC_DESIGN_ICON_NAME = "IconName";

	private const string CC_DESIGN_BORDER_STYLE = "BorderStyle";

	private const string CC_DESIGN_BORDER_WIDTH = "BorderWidth";

	private const string CC_DESIGN_INTENSITY = "CloudIntensity";

	private const string CC_DESIGN_SAVE_PDF = "DownloadDocument";

	private const string CC_DESIGN_OPEN_PDF = "UploadDocument";

	private const string CC_DESIGN_ARROW_START = "LineStartSymbol";

	private const string CC_DESIGN_ARROW_END = "LineEndSymbol";

	/// <summary>
	/// The object whose properties the menu shows and edits. Every Tag built here stores it, and
	/// the builders that show a current value cast it to a concrete type to read that value.
	/// EnablePage overwrites it on each call, so it always refers to the target of the most recent
	/// menu.
	/// </summary>
	private WindowService lastColor;

	/// <summary>
	/// Receives DisposePartition when the final item of a menu is clicked. It is a single field
	/// rather than a value in each Tag, so a menu built earlier sends that call to whichever
	/// designer the latest EnablePage call stored.
	/// </summary>
	private TemplateDesigner managerLength;

	/// <summary>
	/// Chooses which of three resource-name suffixes IncreaseDevice appends; see the threshold
	/// comparison there.
	/// </summary>
	private int valuesPosition;

	/// <summary>
	/// Entry point that returns a fully built menu. The submenu set depends only on ExitConnection
	/// minus a looked-up offset. A value that matches no case gets no property submenus, and the
	/// menu then holds just the item added by PrintNetwork.
	/// </summary>
	internal ContextMenuStrip EnablePage(TemplateDesigner firstContainer, WindowService activeAddress, int userDataDisposed)
	{
		// These assignments must come first. Every builder below reads lastColor, and every icon
		// load reads valuesPosition through IncreaseDevice.
		valuesPosition = userDataDisposed;
		managerLength = firstContainer;
		lastColor = activeAddress;
		ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
		// Each margin flag is true when its looked-up int is non-zero and false when it is zero.
		contextMenuStrip.ShowCheckMargin = PaneScopeAspectDesigner.HideSolution(14312) != 0;
		contextMenuStrip.ShowImageMargin = PaneScopeAspectDesigner.HideSolution(14316) != 0;
		EmulatorList exitConnection = activeAddress.OpenDeployment.ExitConnection;
		// Subtracting the offset maps the enum onto small case numbers. For example, an
		// ExitConnection equal to the offset plus 6 lands in case 6 and gets CopyConfig.
		// BuildDialog uses the same subtraction, so the two switches must stay in step or clicks
		// will reach the wrong setter.
		switch ((int)exitConnection - PaneScopeAspectDesigner.HideSolution(14320))
		{
		case 6:
			CopyConfig(contextMenuStrip);
			break;
		case 3:
			RemoveEmulator(contextMenuStrip);
			break;
		case 1:
			ClearDomain(contextMenuStrip);
			break;
		case 9:
			Allocate(contextMenuStrip);
			break;
		case 7:
			NavigateDevice(contextMenuStrip);
			break;
		case 8:
			SearchConnection(contextMenuStrip);
			break;
		case 15:
		case 16:
		case 17:
			// Cases 15 to 17 share one builder. The bool is true only when ExitConnection equals
			// one specific looked-up value, and only then is the CleanPage submenu added.
			FreeCommand(contextMenuStrip, (int)activeAddress.OpenDeployment.ExitConnection == PaneScopeAspectDesigner.HideSolution(14324));
			break;
		case 2:
			AllocatePane(contextMenuStrip);
			break;
		case 4:
		case 5:
			// Same pattern as cases 15 to 17: the CleanPage submenu is added only when
			// ExitConnection equals this second looked-up value.
			SortActivator(contextMenuStrip, (int)activeAddress.OpenDeployment.ExitConnection == PaneScopeAspectDesigner.HideSolution(14328));
			break;
		case 0:
			ChangeNetwork(contextMenuStrip);
			break;
		}
		// Runs after the switch for every ExitConnection value, so this item always sits at the
		// bottom of the menu.
		PrintNetwork(contextMenuStrip);
		return contextMenuStrip;
	}

	/// <summary>
	/// Adds the item whose click deletes the target. Its key string is the one BuildDialog checks
	/// before it looks at ExitConnection at all.
	/// </summary>
	private void PrintNetwork(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(19618));
		emulatorProvider.Click += new EventHandler(BuildDialog);
		// The Tag holds the target and the key string. BuildDialog reads the target and the key
		// from the same looked-up index positions used here.
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14332)];
		tag[PaneScopeAspectDesigner.HideSolution(14336)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14340)] = ImageOptionsAspectDesigner.BuildDomain(19618);
		emulatorProvider.Tag = tag;
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Submenus for case 6. Their keys match the branches AttachAspect handles: the SearchAction
	/// entry, the three HideTreeNode groups, the PublishServer colour and the EditStub values.
	/// </summary>
	private void CopyConfig(ContextMenuStrip firstContainer)
	{
		SearchAction(firstContainer);
		HideTreeNode(firstContainer);
		PublishServer(firstContainer);
		EditStub(firstContainer);
	}

	/// <summary>
	/// Submenus for case 3. Together they cover every key RemoveToolbar handles, including the two
	/// file items added at the end.
	/// </summary>
	private void RemoveEmulator(ContextMenuStrip firstContainer)
	{
		OpenDeployment(firstContainer);
		SearchAction(firstContainer);
		FindBuilder(firstContainer);
		PublishServer(firstContainer);
		EditStub(firstContainer);
		ExitReference(firstContainer);
		DisablePane(firstContainer);
	}

	/// <summary>
	/// Submenus for case 1: the SaveActivator values, two colour lists and the GenerateResource
	/// colour list.
	/// </summary>
	private void ClearDomain(ContextMenuStrip firstContainer)
	{
		SaveActivator(firstContainer);
		FindBuilder(firstContainer);
		PublishServer(firstContainer);
		GenerateResource(firstContainer);
	}

	/// <summary>
	/// Submenus for case 9, matching the branches in DisposeOutline: the HideTreeNode groups plus
	/// the EditStub values.
	/// </summary>
	private void Allocate(ContextMenuStrip firstContainer)
	{
		SearchAction(firstContainer);
		HideTreeNode(firstContainer);
		EditStub(firstContainer);
	}

	/// <summary>
	/// Submenus for case 7. The first two show the target's two ContextStack values.
	/// BatchBuildDeployment is the only setter with branches for the keys those two submenus use.
	/// </summary>
	private void NavigateDevice(ContextMenuStrip firstContainer)
	{
		CheckDisk(firstContainer);
		ShowBookmark(firstContainer);
		SearchAction(firstContainer);
		HideTreeNode(firstContainer);
		PublishServer(firstContainer);
		EditStub(firstContainer);
	}

	/// <summary>
	/// Case 8 gets only the three HideTreeNode groups, which are exactly the three keys
	/// DeleteProject handles.
	/// </summary>
	private void SearchConnection(ContextMenuStrip firstContainer)
	{
		HideTreeNode(firstContainer);
	}

	/// <summary>
	/// Shared builder for cases 15 to 17. Items from the optional CleanPage submenu reach the
	/// branch of DeployPartition that casts the target to BuilderProvider.
	/// </summary>
	private void FreeCommand(ContextMenuStrip firstContainer, bool activeAddress)
	{
		SearchAction(firstContainer);
		HideTreeNode(firstContainer);
		PublishServer(firstContainer);
		EditStub(firstContainer);
		if (activeAddress)
		{
			CleanPage(firstContainer);
		}
	}

	/// <summary>
	/// Submenus for case 2. NavigateIcon reads the target as a TreeNode, matching the cast
	/// BuildDialog makes for this case before it calls ReplaceTemplate.
	/// </summary>
	private void AllocatePane(ContextMenuStrip firstContainer)
	{
		NavigateIcon(firstContainer);
		SearchAction(firstContainer);
		PublishServer(firstContainer);
		EditStub(firstContainer);
	}

	/// <summary>
	/// Builds the same items as FreeCommand. Clicks, however, go to JoinForm, whose CleanPage
	/// branch casts the target to IconAttribute instead.
	/// </summary>
	private void SortActivator(ContextMenuStrip firstContainer, bool activeAddress)
	{
		SearchAction(firstContainer);
		HideTreeNode(firstContainer);
		PublishServer(firstContainer);
		EditStub(firstContainer);
		if (activeAddress)
		{
			CleanPage(firstContainer);
		}
	}

	/// <summary>
	/// Submenus for case 0. DisposeActivator reads the target as a FileEventArgs, which is also the
	/// cast BuildDialog applies for this case.
	/// </summary>
	private void ChangeNetwork(ContextMenuStrip firstContainer)
	{
		DisposeActivator(firstContainer);
		SearchAction(firstContainer);
		FindBuilder(firstContainer);
		PublishServer(firstContainer);
		EditStub(firstContainer);
	}

	/// <summary>
	/// Fills one colour submenu with sixteen fixed colours, in the order they are added. Each
	/// item's label is a looked-up string, and every item gets the same key so that the setter
	/// knows which colour property to change.
	/// </summary>
	private void DisconnectXmlFile(ToolStripMenuItem firstContainer, string activeAddress)
	{
		InsertProject(firstContainer, activeAddress, Color.Black, ImageOptionsAspectDesigner.BuildDomain(19631));
		InsertProject(firstContainer, activeAddress, Color.White, ImageOptionsAspectDesigner.BuildDomain(19642));
		InsertProject(firstContainer, activeAddress, Color.Gray, ImageOptionsAspectDesigner.BuildDomain(19653));
		InsertProject(firstContainer, activeAddress, Color.Silver, ImageOptionsAspectDesigner.BuildDomain(19662));
		InsertProject(firstContainer, activeAddress, Color.Maroon, ImageOptionsAspectDesigner.BuildDomain(19675));
		InsertProject(firstContainer, activeAddress, Color.Red, ImageOptionsAspectDesigner.BuildDomain(19688));
		InsertProject(firstContainer, activeAddress, Color.Purple, ImageOptionsAspectDesigner.BuildDomain(19695));
		InsertProject(firstContainer, activeAddress, Color.Fuchsia, ImageOptionsAspectDesigner.BuildDomain(19708));
		InsertProject(firstContainer, activeAddress, Color.Green, ImageOptionsAspectDesigner.BuildDomain(19723));
		InsertProject(firstContainer, activeAddress, Color.Lime, ImageOptionsAspectDesigner.BuildDomain(19734));
		InsertProject(firstContainer, activeAddress, Color.Olive, ImageOptionsAspectDesigner.BuildDomain(19743));
		InsertProject(firstContainer, activeAddress, Color.Yellow, ImageOptionsAspectDesigner.BuildDomain(19754));
		InsertProject(firstContainer, activeAddress, Color.Navy, ImageOptionsAspectDesigner.BuildDomain(19767));
		InsertProject(firstContainer, activeAddress, Color.Blue, ImageOptionsAspectDesigner.BuildDomain(19776));
		InsertProject(firstContainer, activeAddress, Color.Teal, ImageOptionsAspectDesigner.BuildDomain(19785));
		InsertProject(firstContainer, activeAddress, Color.Aqua, ImageOptionsAspectDesigner.BuildDomain(19794));
	}

	/// <summary>
	/// Builds one colour entry. The Color goes both to the DatabaseSite constructor and into the
	/// Tag, where the setters unbox it with a (Color) cast.
	/// </summary>
	private void InsertProject(ToolStripMenuItem firstContainer, string activeAddress, Color userDataDisposed, string currentNode)
	{
		DatabaseSite databaseSite = new DatabaseSite(userDataDisposed);
		databaseSite.Text = currentNode;
		databaseSite.Click += new EventHandler(BuildDialog);
		// The three Tag entries are the target, the key and the boxed Color, which BuildDialog
		// reads back as target, key and value.
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14344)];
		tag[PaneScopeAspectDesigner.HideSolution(14348)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14352)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14356)] = userDataDisposed;
		databaseSite.Tag = tag;
		firstContainer.DropDownItems.Add(databaseSite);
	}

	/// <summary>
	/// The key string is used twice: as the icon resource name and as the key in every child Tag.
	/// The setters treat Colors under this key as the colour stored in a VectorStack's
	/// ToggleResource, or in FindQueue for the two types without a VectorStack.
	/// </summary>
	private void FindBuilder(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(19803));
		DisconnectXmlFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(19803));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Same shape as FindBuilder with a different key. The setters send this colour straight to a
	/// DeployPartition or ProcessImage property instead of a VectorStack.
	/// </summary>
	private void PublishServer(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(19828));
		DisconnectXmlFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(19828));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Same shape as FindBuilder under a third key, with a sixteen-colour child list.
	/// </summary>
	private void GenerateResource(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(19847));
		DisconnectXmlFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(19847));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// This submenu gets no click handler here. Its only child is a DockingPaneInfo built from the
	/// target's OpenDeployment, so any reaction to a choice comes from that type.
	/// </summary>
	private void SearchAction(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(19866));
		DockingPaneInfo dockingPaneInfo = new DockingPaneInfo(lastColor.OpenDeployment);
		emulatorProvider.DropDownItems.Add(dockingPaneInfo);
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds one choice in the DisposeActivator list. The Tag value is the string itself, which
	/// SortConfig and RemoveToolbar assign directly to a SortConfig property.
	/// </summary>
	private void QuoteView(ToolStripMenuItem firstContainer, string activeAddress, string userDataDisposed, string currentNode)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider(PaneScopeAspectDesigner.HideSolution(14360) != 0);
		// The icon name is the group prefix joined to the choice. For example, a prefix "P" and a
		// choice "Q" request the resource for "PQ", before IncreaseDevice adds its own suffix and
		// extension.
		emulatorProvider.Image = IncreaseDevice(userDataDisposed + currentNode);
		emulatorProvider.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14364)];
		tag[PaneScopeAspectDesigner.HideSolution(14368)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14372)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14376)] = currentNode;
		emulatorProvider.Tag = tag;
		firstContainer.DropDownItems.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds a string-choice submenu whose parent icon reflects the target's current SortConfig.
	/// </summary>
	private void DisposeActivator(ContextMenuStrip firstContainer)
	{
		string text = ImageOptionsAspectDesigner.BuildDomain(19883);
		string text2 = ImageOptionsAspectDesigner.BuildDomain(19900);
		// Assumes the target is a FileEventArgs. This method is reached only from the case 0 path,
		// and there BuildDialog makes the same cast.
		FileEventArgs obj = lastColor as FileEventArgs;
		string sortConfig = obj.SortConfig;
		// The current value is used for the parent icon only if it is one of the fifteen listed
		// strings. Any other value, including null, leaves text2 at its default. The default is
		// itself one of the list entries, so the icon always names a listed choice.
		if (sortConfig == ImageOptionsAspectDesigner.BuildDomain(19909)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19920)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19933)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19948)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19959)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19968)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19981)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19988)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(19900)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(20013)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(20032)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(20053)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(20078)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(20087)
			|| sortConfig == ImageOptionsAspectDesigner.BuildDomain(20102))
		{
			text2 = obj.SortConfig;
		}
		// The children are added in the same order as the strings in the check above. Every child
		// shares the key from BuildDomain(20125) and carries its own string as the value.
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(text + text2);
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19909));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19920));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19933));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19948));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19959));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19968));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19981));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19988));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(19900));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20013));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20032));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20053));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20078));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20087));
		QuoteView(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20102));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds one string choice in the NavigateIcon list. It matches QuoteView except for the
	/// looked-up constants it reads.
	/// </summary>
	private void SortDisk(ToolStripMenuItem firstContainer, string activeAddress, string userDataDisposed, string currentNode)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider(PaneScopeAspectDesigner.HideSolution(14464) != 0);
		emulatorProvider.Image = IncreaseDevice(userDataDisposed + currentNode);
		emulatorProvider.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14468)];
		tag[PaneScopeAspectDesigner.HideSolution(14472)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14476)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14480)] = currentNode;
		emulatorProvider.Tag = tag;
		firstContainer.DropDownItems.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds a string-choice submenu from the target's PrintResource, using the same pattern as
	/// DisposeActivator. There are fourteen choices here, and the default is again a member of the
	/// list.
	/// </summary>
	private void NavigateIcon(ContextMenuStrip firstContainer)
	{
		string text = ImageOptionsAspectDesigner.BuildDomain(20142);
		string text2 = ImageOptionsAspectDesigner.BuildDomain(20173);
		// Assumes a TreeNode target, which holds on the case 2 path where BuildDialog casts to
		// TreeNode as well.
		TreeNode obj = lastColor as TreeNode;
		string printResource = obj.PrintResource;
		if (printResource == ImageOptionsAspectDesigner.BuildDomain(20184)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20201)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20210)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20235)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20173)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20260)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20285)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20300)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20311)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20332)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20365)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20388)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20427)
			|| printResource == ImageOptionsAspectDesigner.BuildDomain(20436))
		{
			text2 = obj.PrintResource;
		}
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(text + text2);
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20184));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20201));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20210));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20235));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20173));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20260));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20285));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20300));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20311));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20332));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20365));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20388));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20427));
		SortDisk(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20436));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// The label comes from string.Format with the int, so each entry's text shows its own number.
	/// The boxed int in the Tag is later divided to set InsertContext.
	/// </summary>
	private void CheckTeltanex(ToolStripMenuItem firstContainer, string activeAddress, int userDataDisposed)
	{
		AssemblyDictionary assemblyDictionary = new AssemblyDictionary(userDataDisposed);
		assemblyDictionary.Text = string.Format(ImageOptionsAspectDesigner.BuildDomain(20455), userDataDisposed);
		assemblyDictionary.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14560)];
		tag[PaneScopeAspectDesigner.HideSolution(14564)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14568)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14572)] = userDataDisposed;
		assemblyDictionary.Tag = tag;
		firstContainer.DropDownItems.Add(assemblyDictionary);
	}

	/// <summary>
	/// Eleven int choices under the same key. The ints come from the looked-up table, and each
	/// setter divides the chosen one by its own looked-up divisor before storing it as a double.
	/// </summary>
	private void EditStub(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(20464));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14576));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14580));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14584));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14588));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14592));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14596));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14600));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14604));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14608));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14612));
		CheckTeltanex(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20464), PaneScopeAspectDesigner.HideSolution(14616));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds one dash-style entry. Every entry gets the same looked-up label, so entries differ
	/// only by the DashStyle passed to the ViewCollection constructor.
	/// </summary>
	private void ListConfig(ToolStripMenuItem firstContainer, string activeAddress, 
		System.Drawing.Drawing2D.DashStyle userDataDisposed)
	{
		ViewCollection viewCollection = new ViewCollection(userDataDisposed);
		viewCollection.Text = ImageOptionsAspectDesigner.BuildDomain(20479);
		viewCollection.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14620)];
		tag[PaneScopeAspectDesigner.HideSolution(14624)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14628)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14632)] = userDataDisposed;
		viewCollection.Tag = tag;
		firstContainer.DropDownItems.Add(viewCollection);
	}

	/// <summary>
	/// Five dash-style choices. Under this key the setters rebuild the VectorStack's ReduceAspect
	/// and, for styles in range, its SplitBookmark pattern.
	/// </summary>
	private void UpdateIcon(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(20482));
		ListConfig(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20482), (System.Drawing.Drawing2D.DashStyle)PaneScopeAspectDesigner.HideSolution(14636));
		ListConfig(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20482), (System.Drawing.Drawing2D.DashStyle)PaneScopeAspectDesigner.HideSolution(14640));
		ListConfig(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20482), (System.Drawing.Drawing2D.DashStyle)PaneScopeAspectDesigner.HideSolution(14644));
		ListConfig(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20482), (System.Drawing.Drawing2D.DashStyle)PaneScopeAspectDesigner.HideSolution(14648));
		ListConfig(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20482), (System.Drawing.Drawing2D.DashStyle)PaneScopeAspectDesigner.HideSolution(14652));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds one int entry with the same shared label used by ListConfig. The int reaches a
	/// VectorStack's Join, which is the scale later passed to FindQueue.
	/// </summary>
	private void JoinFile(ToolStripMenuItem firstContainer, string activeAddress, int userDataDisposed)
	{
		ActionInfo actionInfo = new ActionInfo(userDataDisposed);
		actionInfo.Text = ImageOptionsAspectDesigner.BuildDomain(20479);
		actionInfo.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14656)];
		tag[PaneScopeAspectDesigner.HideSolution(14660)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14664)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14668)] = userDataDisposed;
		actionInfo.Tag = tag;
		firstContainer.DropDownItems.Add(actionInfo);
	}

	/// <summary>
	/// Five int choices under one key. Choosing a value here changes Join only; a dash pattern that
	/// was computed before keeps its old scale.
	/// </summary>
	private void SaveActivator(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(20505));
		JoinFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20505), PaneScopeAspectDesigner.HideSolution(14672));
		JoinFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20505), PaneScopeAspectDesigner.HideSolution(14676));
		JoinFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20505), PaneScopeAspectDesigner.HideSolution(14680));
		JoinFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20505), PaneScopeAspectDesigner.HideSolution(14684));
		JoinFile(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20505), PaneScopeAspectDesigner.HideSolution(14688));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Adds the dash-style, int and colour submenus, in that order. It is shared by every case
	/// whose setter keeps a VectorStack.
	/// </summary>
	private void HideTreeNode(ContextMenuStrip firstContainer)
	{
		UpdateIcon(firstContainer);
		SaveActivator(firstContainer);
		FindBuilder(firstContainer);
	}

	/// <summary>
	/// The icon name is the key joined to the int's decimal text. For example, a key "K" and the
	/// value 3 request "K3" before the suffix is added.
	/// </summary>
	private void DeployRegistry(ToolStripMenuItem firstContainer, string activeAddress, int userDataDisposed)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(20528) + userDataDisposed.ToString());
		emulatorProvider.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14692)];
		tag[PaneScopeAspectDesigner.HideSolution(14696)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14700)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14704)] = userDataDisposed;
		emulatorProvider.Tag = tag;
		firstContainer.DropDownItems.Add(emulatorProvider);
	}

	/// <summary>
	/// Two int choices. DeployPartition and JoinForm pass the int unchanged to a JoinForm property
	/// after casting the target to a subtype.
	/// </summary>
	private void CleanPage(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(20528));
		DeployRegistry(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20528), PaneScopeAspectDesigner.HideSolution(14708));
		DeployRegistry(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20528), PaneScopeAspectDesigner.HideSolution(14712));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Single item with no submenu. Its key makes RemoveToolbar open a file and load its bytes into
	/// the target.
	/// </summary>
	private void ExitReference(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(20557));
		emulatorProvider.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14716)];
		tag[PaneScopeAspectDesigner.HideSolution(14720)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14724)] = ImageOptionsAspectDesigner.BuildDomain(20557);
		emulatorProvider.Tag = tag;
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Single item whose key makes RemoveToolbar write the target's stored bytes to a file the user
	/// picks.
	/// </summary>
	private void DisablePane(ContextMenuStrip firstContainer)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(ImageOptionsAspectDesigner.BuildDomain(20586));
		emulatorProvider.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14728)];
		tag[PaneScopeAspectDesigner.HideSolution(14732)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14736)] = ImageOptionsAspectDesigner.BuildDomain(20586);
		emulatorProvider.Tag = tag;
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds one string choice in the OpenDeployment list. It follows the same Tag layout as
	/// QuoteView.
	/// </summary>
	private void CopyAddin(ToolStripMenuItem firstContainer, string activeAddress, string userDataDisposed, string currentNode)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider(PaneScopeAspectDesigner.HideSolution(14740) != 0);
		emulatorProvider.Image = IncreaseDevice(userDataDisposed + currentNode);
		emulatorProvider.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14744)];
		tag[PaneScopeAspectDesigner.HideSolution(14748)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14752)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14756)] = currentNode;
		emulatorProvider.Tag = tag;
		firstContainer.DropDownItems.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds a four-choice submenu from a ClientProvider target. Unlike the list-based builders,
	/// only three values are checked explicitly. A fourth value, or any other, falls back to the
	/// default in text2, which is also the second child.
	/// </summary>
	private void OpenDeployment(ContextMenuStrip firstContainer)
	{
		string text = ImageOptionsAspectDesigner.BuildDomain(20619);
		string text2 = ImageOptionsAspectDesigner.BuildDomain(20656);
		ClientProvider obj = lastColor as ClientProvider;
		string sortConfig = obj.SortConfig;
		if (sortConfig == ImageOptionsAspectDesigner.BuildDomain(20675))
		{
			text2 = ImageOptionsAspectDesigner.BuildDomain(20675);
		}
		else if (sortConfig == ImageOptionsAspectDesigner.BuildDomain(20686))
		{
			text2 = ImageOptionsAspectDesigner.BuildDomain(20686);
		}
		else if (sortConfig == ImageOptionsAspectDesigner.BuildDomain(20701))
		{
			text2 = ImageOptionsAspectDesigner.BuildDomain(20701);
		}
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(text + text2);
		CopyAddin(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20675));
		CopyAddin(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20656));
		CopyAddin(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20686));
		CopyAddin(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20125), text, ImageOptionsAspectDesigner.BuildDomain(20701));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds one ContextStack choice. The enum value itself goes in the Tag, and its ToString text
	/// makes up the icon name.
	/// </summary>
	private void DisposeDirectory(ToolStripMenuItem firstContainer, string activeAddress, 
		string userDataDisposed, ContextStack currentNode)
	{
		EmulatorProvider emulatorProvider = new EmulatorProvider(PaneScopeAspectDesigner.HideSolution(14760) != 0);
		emulatorProvider.Image = IncreaseDevice(userDataDisposed + currentNode.ToString());
		emulatorProvider.Click += new EventHandler(BuildDialog);
		object[] tag = new object[PaneScopeAspectDesigner.HideSolution(14764)];
		tag[PaneScopeAspectDesigner.HideSolution(14768)] = lastColor;
		tag[PaneScopeAspectDesigner.HideSolution(14772)] = activeAddress;
		tag[PaneScopeAspectDesigner.HideSolution(14776)] = currentNode;
		emulatorProvider.Tag = tag;
		firstContainer.DropDownItems.Add(emulatorProvider);
	}

	/// <summary>
	/// Builds a four-choice submenu from the target's DeleteDisk, falling back to a looked-up
	/// ContextStack for the parent icon.
	/// </summary>
	private void CheckDisk(ContextMenuStrip firstContainer)
	{
		string text = ImageOptionsAspectDesigner.BuildDomain(20708);
		ContextStack contextStack = (ContextStack)PaneScopeAspectDesigner.HideSolution(14780);
		string text2 = contextStack.ToString();
		NodeScope obj = lastColor as NodeScope;
		ContextStack deleteDisk = obj.DeleteDisk;
		// The unsigned comparison accepts 0 up to the looked-up limit and rejects everything else.
		// A negative value wraps to a large uint and fails the test, so it keeps the default. For
		// example, with a limit of 3, a value of 2 passes and -1 does not.
		if ((uint)deleteDisk <= (uint)PaneScopeAspectDesigner.HideSolution(14784))
		{
			contextStack = obj.DeleteDisk;
			text2 = contextStack.ToString();
		}
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(text + text2);
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20739), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14788));
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20739), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14792));
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20739), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14796));
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20739), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14800));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// Same scheme as CheckDisk, applied to the target's GenerateImage with its own default, limit
	/// and key.
	/// </summary>
	private void ShowBookmark(ContextMenuStrip firstContainer)
	{
		string text = ImageOptionsAspectDesigner.BuildDomain(20770);
		string text2 = ((ContextStack)PaneScopeAspectDesigner.HideSolution(14804)).ToString();
		NodeScope obj = lastColor as NodeScope;
		ContextStack generateImage = obj.GenerateImage;
		if ((uint)generateImage <= (uint)PaneScopeAspectDesigner.HideSolution(14808))
		{
			text2 = obj.GenerateImage.ToString();
		}
		EmulatorProvider emulatorProvider = new EmulatorProvider();
		emulatorProvider.Image = IncreaseDevice(text + text2);
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20797), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14812));
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20797), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14816));
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20797), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14820));
		DisposeDirectory(emulatorProvider, ImageOptionsAspectDesigner.BuildDomain(20797), text, (ContextStack)PaneScopeAspectDesigner.HideSolution(14824));
		firstContainer.Items.Add(emulatorProvider);
	}

	/// <summary>
	/// The single click handler for every item built with a Tag. It unpacks the target, the key and
	/// the value from fixed looked-up positions and routes them to a setter.
	/// </summary>
	private void BuildDialog(object firstContainer, EventArgs activeAddress)
	{
		ToolStripItem obj = firstContainer as ToolStripItem;
		object[] array = obj.Tag as object[];
		WindowService windowService = array[PaneScopeAspectDesigner.HideSolution(14828)] as WindowService;
		string text = array[PaneScopeAspectDesigner.HideSolution(14832)] as string;
		object value = array[PaneScopeAspectDesigner.HideSolution(14836)];
		// The delete key is tested before anything else, so the deletion item works whatever the
		// target's ExitConnection is.
		if (text == ImageOptionsAspectDesigner.BuildDomain(19618))
		{
			managerLength.DisposePartition(windowService);
		}
		else
		{
			// It must mirror the switch in EnablePage. Each case casts the target with as, so a
			// target of the wrong type reaches the setter as null.
			EmulatorList exitConnection = windowService.OpenDeployment.ExitConnection;
			switch ((int)exitConnection - PaneScopeAspectDesigner.HideSolution(14840))
			{
			case 6:
				AttachAspect(windowService as CommandList, text, value);
				break;
			case 3:
				RemoveToolbar(windowService as ClientProvider, text, value);
				break;
			case 9:
				DisposeOutline(windowService as TemplateQueue, text, value);
				break;
			case 7:
				BatchBuildDeployment(windowService as NodeScope, text, value);
				break;
			case 8:
				DeleteProject(windowService as AspectFactory, text, value);
				break;
			case 15:
			case 16:
			case 17:
				DeployPartition(windowService as EditorResolver, text, value);
				break;
			case 2:
				ReplaceTemplate(windowService as TreeNode, text, value);
				break;
			case 4:
			case 5:
				JoinForm(windowService as ActivitySerializer, text, value);
				break;
			case 0:
				SortConfig(windowService as FileEventArgs, text, value);
				break;
			}
		}
	}

	/// <summary>
	/// Setter for case 6. For the three VectorStack keys, it reads ReplaceTemplate, creates a
	/// VectorStack if none exists, changes one member and writes the result back.
	/// </summary>
	private void AttachAspect(CommandList firstContainer, string activeAddress, object userDataDisposed)
	{
		VectorStack vectorStack = null;
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20482))
		{
			// Under this key the value was boxed as a DashStyle by ListConfig, so the unboxing
			// cast matches.
			System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			// Solid is handled first. Other styles take the second branch only if they fall in the
			// looked-up range, using the same unsigned trick as CheckDisk. A style outside both
			// leaves ReduceAspect and SplitBookmark as they were.
			if (dashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14852);
			}
			else if ((uint)((int)dashStyle - PaneScopeAspectDesigner.HideSolution(14844)) <= (uint)PaneScopeAspectDesigner.HideSolution(14848))
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14856);
				// The pattern is scaled by the Join value present at this moment. Picking a width
				// later does not recompute SplitBookmark.
				vectorStack.SplitBookmark = FindQueue(dashStyle, vectorStack.Join);
			}
			// Writing the VectorStack back is what attaches one created above. For an existing
			// one, the same reference is assigned again.
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20505))
		{
			int num = (int)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.Join = num;
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			// Only R, G and B are passed, so the Color's alpha is not carried into the stored
			// colour.
			vectorStack.ToggleResource = new OptionsOptions(color.R, color.G, color.B);
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19828))
		{
			Color color2 = (Color)userDataDisposed;
			firstContainer.DeployPartition = new OptionsOptions(color2.R, color2.G, color2.B);
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			// Converts the chosen int to a fraction by dividing by a looked-up divisor. If the
			// divisor is a floating value, for example 100.0, a choice of 50 stores 0.5.
			double num2 = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(14860);
			firstContainer.InsertContext = num2;
		}
	}

	/// <summary>
	/// Setter for case 3. Each key is handled by one early-returning branch, and a key that matches
	/// none changes nothing.
	/// </summary>
	private void RemoveToolbar(ClientProvider firstContainer, string activeAddress, object userDataDisposed)
	{
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			firstContainer.FindQueue = new OptionsOptions(color.R, color.G, color.B);
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19828))
		{
			Color color2 = (Color)userDataDisposed;
			firstContainer.DeployPartition = new OptionsOptions(color2.R, color2.G, color2.B);
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			double num = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(14868);
			firstContainer.InsertContext = num;
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20125))
		{
			firstContainer.SortConfig = (string)userDataDisposed;
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20586))
		{
			// The dialog filter is the same looked-up string as in the open branch, so saving and
			// loading offer the same file types.
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = ImageOptionsAspectDesigner.BuildDomain(20824);
			// The dialog starts from the name remembered by the open branch, or from an empty name
			// if nothing has been loaded.
			saveFileDialog.FileName = ((firstContainer.ChangeVector != null) ? firstContainer.ChangeVector : "");
			// The bytes are written only when ShowDialog's result, compared as an int, equals the
			// looked-up value. Any other result returns without writing.
			if ((int)saveFileDialog.ShowDialog() == PaneScopeAspectDesigner.HideSolution(14876))
			{
				try
				{
					// A failed write is caught and logged to the console, so the target's bytes
					// stay unchanged and no error reaches the user.
					System.IO.File.WriteAllBytes(saveFileDialog.FileName, firstContainer.DisableAspect);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ImageOptionsAspectDesigner.BuildDomain(20839) + ex.ToString());
				}
			}
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20557))
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = ImageOptionsAspectDesigner.BuildDomain(20824);
			if ((int)openFileDialog.ShowDialog() != PaneScopeAspectDesigner.HideSolution(14880))
			{
				return;
			}
			try
			{
				// The bytes are read before the name is set. If ReadAllBytes throws, neither
				// property changes, which keeps the bytes and the name in step. Only the file name
				// without its directory is stored.
				firstContainer.DisableAspect = System.IO.File.ReadAllBytes(openFileDialog.FileName);
				firstContainer.ChangeVector = System.IO.Path.GetFileName(openFileDialog.FileName);
			}
			catch (Exception ex2)
			{
				Console.WriteLine(ImageOptionsAspectDesigner.BuildDomain(20900) + ex2.ToString());
			}
		}
	}

	/// <summary>
	/// Setter for case 9. It matches AttachAspect except that the VectorStack is stored in
	/// SelectProcess, and it has no branch for the PublishServer key.
	/// </summary>
	private void DisposeOutline(TemplateQueue firstContainer, string activeAddress, object userDataDisposed)
	{
		VectorStack vectorStack = null;
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20482))
		{
			System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)userDataDisposed;
			vectorStack = firstContainer.SelectProcess;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			if (dashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14892);
			}
			else if ((uint)((int)dashStyle - PaneScopeAspectDesigner.HideSolution(14884)) <= (uint)PaneScopeAspectDesigner.HideSolution(14888))
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14896);
				vectorStack.SplitBookmark = FindQueue(dashStyle, vectorStack.Join);
			}
			firstContainer.SelectProcess = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20505))
		{
			int num = (int)userDataDisposed;
			vectorStack = firstContainer.SelectProcess;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.Join = num;
			firstContainer.SelectProcess = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			vectorStack = firstContainer.SelectProcess;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.ToggleResource = new OptionsOptions(color.R, color.G, color.B);
			firstContainer.SelectProcess = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			double num2 = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(14900);
			firstContainer.InsertContext = num2;
		}
	}

	/// <summary>
	/// Setter for case 7. It has the most branches: the three VectorStack keys stored in
	/// DisableProject, two colour and scale keys, and the two ContextStack keys from CheckDisk and
	/// ShowBookmark.
	/// </summary>
	private void BatchBuildDeployment(NodeScope firstContainer, string activeAddress, object userDataDisposed)
	{
		VectorStack vectorStack = null;
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20482))
		{
			System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)userDataDisposed;
			vectorStack = firstContainer.DisableProject;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			if (dashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14952);
			}
			else if ((uint)((int)dashStyle - PaneScopeAspectDesigner.HideSolution(14944)) <= (uint)PaneScopeAspectDesigner.HideSolution(14948))
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14956);
				vectorStack.SplitBookmark = FindQueue(dashStyle, vectorStack.Join);
			}
			firstContainer.DisableProject = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20505))
		{
			int num = (int)userDataDisposed;
			vectorStack = firstContainer.DisableProject;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.Join = num;
			firstContainer.DisableProject = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			vectorStack = firstContainer.DisableProject;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.ToggleResource = new OptionsOptions(color.R, color.G, color.B);
			firstContainer.DisableProject = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19828))
		{
			Color color2 = (Color)userDataDisposed;
			firstContainer.DeployPartition = new OptionsOptions(color2.R, color2.G, color2.B);
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			double num2 = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(14960);
			firstContainer.InsertContext = num2;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20739))
		{
			// The value was boxed as a ContextStack by DisposeDirectory, so the cast reads back
			// the exact choice.
			ContextStack deleteDisk = (ContextStack)userDataDisposed;
			firstContainer.DeleteDisk = deleteDisk;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20797))
		{
			ContextStack generateImage = (ContextStack)userDataDisposed;
			firstContainer.GenerateImage = generateImage;
		}
	}

	/// <summary>
	/// Setter for case 8. It handles only the three keys that SearchConnection adds, all of which
	/// update the VectorStack in ReplaceTemplate.
	/// </summary>
	private void DeleteProject(AspectFactory firstContainer, string activeAddress, object userDataDisposed)
	{
		VectorStack vectorStack = null;
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20482))
		{
			System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			if (dashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14976);
			}
			else if ((uint)((int)dashStyle - PaneScopeAspectDesigner.HideSolution(14968)) <= (uint)PaneScopeAspectDesigner.HideSolution(14972))
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14980);
				vectorStack.SplitBookmark = FindQueue(dashStyle, vectorStack.Join);
			}
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20505))
		{
			int num = (int)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.Join = num;
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.ToggleResource = new OptionsOptions(color.R, color.G, color.B);
			firstContainer.ReplaceTemplate = vectorStack;
		}
	}

	/// <summary>
	/// Setter for cases 15 to 17. The first five branches follow the common pattern, and the last
	/// serves the CleanPage items.
	/// </summary>
	private void DeployPartition(EditorResolver firstContainer, string activeAddress, object userDataDisposed)
	{
		VectorStack vectorStack = null;
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20482))
		{
			System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			if (dashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14992);
			}
			else if ((uint)((int)dashStyle - PaneScopeAspectDesigner.HideSolution(14984)) <= (uint)PaneScopeAspectDesigner.HideSolution(14988))
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(14996);
				vectorStack.SplitBookmark = FindQueue(dashStyle, vectorStack.Join);
			}
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20505))
		{
			int num = (int)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.Join = num;
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.ToggleResource = new OptionsOptions(color.R, color.G, color.B);
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19828))
		{
			Color color2 = (Color)userDataDisposed;
			firstContainer.DeployPartition = new OptionsOptions(color2.R, color2.G, color2.B);
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			double num2 = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(15000);
			firstContainer.InsertContext = num2;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20528))
		{
			// That key comes only from CleanPage items, which EnablePage adds only for one
			// ExitConnection value. The target must then be a BuilderProvider, because as gives
			// null otherwise and the assignment would throw.
			int joinForm = (int)userDataDisposed;
			(firstContainer as BuilderProvider).JoinForm = joinForm;
		}
	}

	/// <summary>
	/// Setter for case 2. It has no VectorStack: colour goes to ProcessImage, scale to
	/// InsertContext and the string choice from NavigateIcon to PrintResource.
	/// </summary>
	private void ReplaceTemplate(TreeNode firstContainer, string activeAddress, object userDataDisposed)
	{
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19828))
		{
			Color color = (Color)userDataDisposed;
			firstContainer.ProcessImage = new OptionsOptions(color.R, color.G, color.B);
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			double num = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(15008);
			firstContainer.InsertContext = num;
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20125))
		{
			firstContainer.PrintResource = (string)userDataDisposed;
		}
	}

	/// <summary>
	/// Setter for cases 4 and 5. It matches DeployPartition, except that the last branch casts to
	/// IconAttribute.
	/// </summary>
	private void JoinForm(ActivitySerializer firstContainer, string activeAddress, object userDataDisposed)
	{
		VectorStack vectorStack = null;
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20482))
		{
			System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			if (dashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(15024);
			}
			else if ((uint)((int)dashStyle - PaneScopeAspectDesigner.HideSolution(15016)) <= (uint)PaneScopeAspectDesigner.HideSolution(15020))
			{
				vectorStack.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(15028);
				vectorStack.SplitBookmark = FindQueue(dashStyle, vectorStack.Join);
			}
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20505))
		{
			int num = (int)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.Join = num;
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			vectorStack = firstContainer.ReplaceTemplate;
			if (vectorStack == null)
			{
				vectorStack = new VectorStack();
			}
			vectorStack.ToggleResource = new OptionsOptions(color.R, color.G, color.B);
			firstContainer.ReplaceTemplate = vectorStack;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19828))
		{
			Color color2 = (Color)userDataDisposed;
			firstContainer.DeployPartition = new OptionsOptions(color2.R, color2.G, color2.B);
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			double num2 = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(15032);
			firstContainer.InsertContext = num2;
		}
		else if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20528))
		{
			// This has the same precondition as in DeployPartition: CleanPage items appear only
			// for one ExitConnection value, and that target must be an IconAttribute for the
			// assignment to succeed.
			int joinForm = (int)userDataDisposed;
			(firstContainer as IconAttribute).JoinForm = joinForm;
		}
	}

	/// <summary>
	/// Setter for case 0. It has no VectorStack: colours go to FindQueue and DeployPartition, scale
	/// to InsertContext and the DisposeActivator string to SortConfig.
	/// </summary>
	private void SortConfig(FileEventArgs firstContainer, string activeAddress, object userDataDisposed)
	{
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19803))
		{
			Color color = (Color)userDataDisposed;
			firstContainer.FindQueue = new OptionsOptions(color.R, color.G, color.B);
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(19828))
		{
			Color color2 = (Color)userDataDisposed;
			firstContainer.DeployPartition = new OptionsOptions(color2.R, color2.G, color2.B);
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20464))
		{
			double num = (int)userDataDisposed / PaneScopeAspectDesigner.ReduceAspect(15040);
			firstContainer.InsertContext = num;
			return;
		}
		if (activeAddress == ImageOptionsAspectDesigner.BuildDomain(20125))
		{
			firstContainer.SortConfig = (string)userDataDisposed;
		}
	}

	/// <summary>
	/// Builds a dash pattern scaled by the width passed in, usually the VectorStack's Join. Most
	/// entries are width times a looked-up factor, while some entries are fixed values that do not
	/// scale.
	/// </summary>
	private double[] FindQueue(System.Drawing.Drawing2D.DashStyle firstContainer, double activeAddress)
	{
		double[] result = null;
		// The style is shifted by a looked-up offset, and only the four resulting cases 0 to 3
		// build an array, each with its own length from the table.
		switch ((int)firstContainer - PaneScopeAspectDesigner.HideSolution(15048))
		{
		case 0:
			result = new double[PaneScopeAspectDesigner.HideSolution(15052)];
			result[PaneScopeAspectDesigner.HideSolution(15056)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15060);
			result[PaneScopeAspectDesigner.HideSolution(15068)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15072);
			break;
		case 2:
			result = new double[PaneScopeAspectDesigner.HideSolution(15080)];
			result[PaneScopeAspectDesigner.HideSolution(15084)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15088);
			result[PaneScopeAspectDesigner.HideSolution(15096)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15100);
			// This entry is a constant rather than a multiple of the width, so it stays the same
			// size whatever Join is.
			result[PaneScopeAspectDesigner.HideSolution(15108)] = PaneScopeAspectDesigner.ReduceAspect(15112);
			result[PaneScopeAspectDesigner.HideSolution(15120)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15124);
			break;
		case 3:
			result = new double[PaneScopeAspectDesigner.HideSolution(15132)];
			result[PaneScopeAspectDesigner.HideSolution(15136)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15140);
			result[PaneScopeAspectDesigner.HideSolution(15148)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15152);
			result[PaneScopeAspectDesigner.HideSolution(15160)] = PaneScopeAspectDesigner.ReduceAspect(15164);
			result[PaneScopeAspectDesigner.HideSolution(15172)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15176);
			result[PaneScopeAspectDesigner.HideSolution(15184)] = PaneScopeAspectDesigner.ReduceAspect(15188);
			result[PaneScopeAspectDesigner.HideSolution(15196)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15200);
			break;
		case 1:
			result = new double[PaneScopeAspectDesigner.HideSolution(15208)];
			result[PaneScopeAspectDesigner.HideSolution(15212)] = PaneScopeAspectDesigner.ReduceAspect(15216);
			result[PaneScopeAspectDesigner.HideSolution(15224)] = activeAddress * PaneScopeAspectDesigner.ReduceAspect(15228);
			break;
		}
		// A style that matches no case returns null, and the caller stores that null in
		// SplitBookmark.
		return result;
	}

	/// <summary>
	/// Loads an icon from the executing assembly's embedded resources. The name is built from the
	/// caller's string, a size suffix and a fixed tail.
	/// </summary>
	private System.Drawing.Bitmap IncreaseDevice(string firstContainer)
	{
		string text = ImageOptionsAspectDesigner.BuildDomain(20971);
		// The comparisons are strict, so a valuesPosition exactly equal to the first threshold
		// takes the middle suffix, and one equal to the second takes the last.
		if (valuesPosition < PaneScopeAspectDesigner.HideSolution(15236))
		{
			text = ImageOptionsAspectDesigner.BuildDomain(20971);
		}
		else if (valuesPosition < PaneScopeAspectDesigner.HideSolution(15240))
		{
			text = ImageOptionsAspectDesigner.BuildDomain(20978);
		}
		else
		{
			text = ImageOptionsAspectDesigner.BuildDomain(20985);
		}
		// For example, a caller string "K", a suffix "S" and a tail "T" give "KST", and a fixed
		// prefix is added in front of that when the stream is requested.
		firstContainer = firstContainer + text + ImageOptionsAspectDesigner.BuildDomain(20992);
		// GetManifestResourceStream returns null when no resource has the composed name. Every
		// caller therefore relies on an embedded image existing for each key, choice and size
		// combination.
		Assembly executingAssembly = Assembly.GetExecutingAssembly();
		using System.IO.Stream stream = executingAssembly
			.GetManifestResourceStream(ImageOptionsAspectDesigner.BuildDomain(21001) + firstContainer);
		System.Drawing.Bitmap obj = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stream);
		// Sets both resolution axes from looked-up values, so every icon gets the same resolution
		// whatever is stored in the resource.
		obj.SetResolution(PaneScopeAspectDesigner.Publish(15244), PaneScopeAspectDesigner.Publish(15248));
		return obj;
	}
}
