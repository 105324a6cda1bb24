using System;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Format reader for streams in the tagged container format. Its width and height live as
	/// numeric entries in the collection.
	/// </summary>
	public class FileEditor : FormInvoker
	{
		/// <summary>
		/// Creates a <see cref="FileEditor" /> instance from a <see cref="Stream" />.
		/// </summary>
		public FileEditor (Stream firstContainer)
		{
			// Only reads from the stream and never disposes it, so the caller still owns the
			// stream.
			InsertBookmark (firstContainer);
		}

		/// <summary>
		/// Creates a <see cref="FileEditor" /> instance from the specified file name.
		/// </summary>
		public FileEditor (string firstContainer)
		{
			using (Stream bezierManager = File.OpenRead (firstContainer)) {
				InsertBookmark (bezierManager);
			}
		} // End Constructor FileEditor

		internal void InsertBookmark (Stream firstContainer)
		{
			StoreContext managerContext = new StoreContext ();
			managerContext.SplitBookmark (firstContainer);
			PrintNetwork = managerContext.Join ();
			// Runs after PrintNetwork is replaced, because it reads the previousManager entry of
			// the new collection.
			queryHeader = ImageAttribute.NavigateIcon (PrintNetwork [SolutionEventArgs.previousManager]);
		}

		public override int UncheckEmulator
		{
			get { return PrintNetwork.DeleteXmlFile (ImageOptionsAspectDesigner.BuildDomain (31241), PaneScopeAspectDesigner.HideSolution (1391697)); }
			set
			{
				// Values above the limit throw before the stored entry is touched.
				if ((value > PaneScopeAspectDesigner.HideSolution (1391701) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391705))
					throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (14923), ImageOptionsAspectDesigner.BuildDomain (95409));
				PrintNetwork [SolutionEventArgs.generatorList] = new ConnectionLayout ((double)value);
			} // End Set
		} // End Property UncheckEmulator

		public override int IncreaseDatabase
		{
			get { return PrintNetwork.DeleteXmlFile (ImageOptionsAspectDesigner.BuildDomain (31254), PaneScopeAspectDesigner.HideSolution (1391709)); }
			set
			{
				if ((value > PaneScopeAspectDesigner.HideSolution (1391713) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391717))
					throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (14934), ImageOptionsAspectDesigner.BuildDomain (95496));
				PrintNetwork [SolutionEventArgs.managerList] = new ConnectionLayout ((double)value);
			} // End Set
		} // End Property IncreaseDatabase

		// Reads the leading bytes of a stream and checks them against the expected signature,
		// then rewinds the stream.
		internal static bool BuildFile (Stream firstContainer)
		{
			byte[] activeAccess = new byte[PaneScopeAspectDesigner.HideSolution (1391721)];
			// The byte count actually read is ignored. On a short stream the unread bytes stay
			// zero and are compared as zeros.
			int timerId = firstContainer.Read (activeAccess, PaneScopeAspectDesigner.HideSolution (1391725), PaneScopeAspectDesigner.HideSolution (1391729));
			long activeAccessHandler = firstContainer.Seek ((long)PaneScopeAspectDesigner.HideSolution (1391733), (SeekOrigin)PaneScopeAspectDesigner.HideSolution (1391737));
			bool queryDevice = activeAccess [PaneScopeAspectDesigner.HideSolution (1391741)] != PaneScopeAspectDesigner.HideSolution (1391745)
				? PaneScopeAspectDesigner.HideSolution (1391757) != 0
				: activeAccess [PaneScopeAspectDesigner.HideSolution (1391749)] == PaneScopeAspectDesigner.HideSolution (1391753);
			return queryDevice;
		} // End Function BuildFile
	}
}
