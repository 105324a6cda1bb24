/*
 * Queue is a StoreInfo subclass. It sets the base flags and two typed settings in its constructor,
 * and it overrides two hooks. DisposeOutline sends a fixed sequence of GenerateForm and
 * InsertBookmark calls to the DetachControl of the WindowList it receives. IncreaseDevice walks
 * the BitmapInfo entries of a MenuConverter and writes each entry's Allocate byte. That byte is
 * derived from the entry's DeployProject value through DialogConverter.RemoveAction and a
 * looked-up mask.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class Queue : StoreInfo
	{
		internal Queue()
		{
			// Each boolean flag is true when its HideSolution lookup is nonzero. The keys step by
			// 4, from 1475318 to 1475350.
			this.queryHeader = PaneScopeAspectDesigner.HideSolution(1475318) != 0;
			this.addressMap = PaneScopeAspectDesigner.HideSolution(1475322) != 0;
			this.timer = PaneScopeAspectDesigner.HideSolution(1475326) != 0;
			this.managerInstance = PaneScopeAspectDesigner.HideSolution(1475330) != 0;
			this.previousContainer = PaneScopeAspectDesigner.HideSolution(1475334) != 0;
			this.generatorCache = PaneScopeAspectDesigner.HideSolution(1475338) != 0;
			this.userDataID = PaneScopeAspectDesigner.HideSolution(1475342) != 0;
			this.lockAvailable = PaneScopeAspectDesigner.HideSolution(1475346) != 0;
			this.handler = PaneScopeAspectDesigner.HideSolution(1475350) != 0;
			// The last two settings are enum casts of looked-up integers, not booleans.
			this.currentNode = (BookmarkSerializer)PaneScopeAspectDesigner.HideSolution(1475354);
			this.activeAddress = (AddinList)PaneScopeAspectDesigner.HideSolution(1475358);
		}

		/// <summary>
		/// The calls run in a fixed order. A new DirectoryDesigner is passed first, an
		/// ActivatorEditor after two entries, and then null several times, twice in a row before
		/// the last four entries. Moving a call changes which GenerateForm call comes before each
		/// InsertBookmark.
		/// </summary>
		internal override void DisposeOutline(WindowList firstContainer)
		{
			firstContainer.DetachControl.GenerateForm(new DirectoryDesigner());
			// Each InsertBookmark takes three arguments: a ReduceAspect value built from four
			// looked-up uints, an EmulatorInvoker cast, and one more uint. The six keys of one
			// call rise by 4, and the next call starts 4 after the last, for example 1475066
			// through 1475086 here and then 1475090.
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475066), (uint)PaneScopeAspectDesigner.HideSolution(1475070), (uint)PaneScopeAspectDesigner.HideSolution(1475074), (uint)PaneScopeAspectDesigner.HideSolution(1475078)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475082), (uint)PaneScopeAspectDesigner.HideSolution(1475086));
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475090), (uint)PaneScopeAspectDesigner.HideSolution(1475094), (uint)PaneScopeAspectDesigner.HideSolution(1475098), (uint)PaneScopeAspectDesigner.HideSolution(1475102)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475106), (uint)PaneScopeAspectDesigner.HideSolution(1475110));
			firstContainer.DetachControl.GenerateForm(new ActivatorEditor());
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475114), (uint)PaneScopeAspectDesigner.HideSolution(1475118), (uint)PaneScopeAspectDesigner.HideSolution(1475122), (uint)PaneScopeAspectDesigner.HideSolution(1475126)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475130), (uint)PaneScopeAspectDesigner.HideSolution(1475134));
			firstContainer.DetachControl.GenerateForm(null);
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475138), (uint)PaneScopeAspectDesigner.HideSolution(1475142), (uint)PaneScopeAspectDesigner.HideSolution(1475146), (uint)PaneScopeAspectDesigner.HideSolution(1475150)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475154), (uint)PaneScopeAspectDesigner.HideSolution(1475158));
			firstContainer.DetachControl.GenerateForm(null);
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475162), (uint)PaneScopeAspectDesigner.HideSolution(1475166), (uint)PaneScopeAspectDesigner.HideSolution(1475170), (uint)PaneScopeAspectDesigner.HideSolution(1475174)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475178), (uint)PaneScopeAspectDesigner.HideSolution(1475182));
			firstContainer.DetachControl.GenerateForm(null);
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475186), (uint)PaneScopeAspectDesigner.HideSolution(1475190), (uint)PaneScopeAspectDesigner.HideSolution(1475194), (uint)PaneScopeAspectDesigner.HideSolution(1475198)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475202), (uint)PaneScopeAspectDesigner.HideSolution(1475206));
			firstContainer.DetachControl.GenerateForm(null);
			firstContainer.DetachControl.GenerateForm(null);
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475210), (uint)PaneScopeAspectDesigner.HideSolution(1475214), (uint)PaneScopeAspectDesigner.HideSolution(1475218), (uint)PaneScopeAspectDesigner.HideSolution(1475222)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475226), (uint)PaneScopeAspectDesigner.HideSolution(1475230));
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475234), (uint)PaneScopeAspectDesigner.HideSolution(1475238), (uint)PaneScopeAspectDesigner.HideSolution(1475242), (uint)PaneScopeAspectDesigner.HideSolution(1475246)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475250), (uint)PaneScopeAspectDesigner.HideSolution(1475254));
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475258), (uint)PaneScopeAspectDesigner.HideSolution(1475262), (uint)PaneScopeAspectDesigner.HideSolution(1475266), (uint)PaneScopeAspectDesigner.HideSolution(1475270)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475274), (uint)PaneScopeAspectDesigner.HideSolution(1475278));
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1475282), (uint)PaneScopeAspectDesigner.HideSolution(1475286), (uint)PaneScopeAspectDesigner.HideSolution(1475290), (uint)PaneScopeAspectDesigner.HideSolution(1475294)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1475298), (uint)PaneScopeAspectDesigner.HideSolution(1475302));
		}

		/// <summary>
		/// Visits the entries of AllocatePane up to SortActivator, with the start index and step
		/// both looked up. SortActivator must not exceed the array length, or the loop throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal override void IncreaseDevice(ViewQueue firstContainer, MenuConverter activeAddress, NetworkInvoker userDataDisposed)
		{
			int aspects = activeAddress.SortActivator;
			BitmapInfo[] partition = activeAddress.AllocatePane;
			for (int i = PaneScopeAspectDesigner.HideSolution(1475306); i < aspects; i += PaneScopeAspectDesigner.HideSolution(1475310))
			{
				this.ProcessImage(partition[i]);
			}
		}

		/// <summary>
		/// Overwrites Allocate in place on the BitmapInfo that is passed in. The cast to byte keeps
		/// only the low 8 bits of the masked value, so a masked result of 0x1FF is stored as 0xFF.
		/// </summary>
		private void ProcessImage(BitmapInfo firstContainer)
		{
			int blueprint = firstContainer.DeployProject;
			int copyAction = DialogConverter.RemoveAction(blueprint);
			firstContainer.Allocate = (byte)(copyAction & PaneScopeAspectDesigner.HideSolution(1475314));
		}
	}
}
