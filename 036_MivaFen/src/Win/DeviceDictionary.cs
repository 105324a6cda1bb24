/*
 * Looks up the current window's UpdateBitmap in CloneTemplate, then tries each ViewInfo of that
 * JoinDirectory row through the inherited DisposeAddin until one succeeds.
 */
namespace MivaFen.Win
{
	internal class DeviceDictionary : ActivatorCollection
	{
		BitmapConverter activeLock;
		internal DeviceDictionary(BitmapConverter activeMessage)
		{
			this.activeLock = activeMessage;
		}
		public override bool GeneratePane(FormList activeMessage)
		{
			int patternKey = activeLock.CloneTemplate.OrderMethod(activeMessage.DisconnectIcon.RegisterWindow().UpdateBitmap);
			if (patternKey == -1) return false;
			DatabaseEditor.TemplateAttribute seed = new DatabaseEditor.TemplateAttribute();
			// One TemplateAttribute fills all three template slots, with null in the other three.
			AssemblyManager processor = new AssemblyManager(seed, null, seed, null, seed, null);
			// Keys past the end of JoinDirectory are refused rather than indexed.
			if (patternKey >= activeLock.JoinDirectory.Length) return false;
			ViewInfo[] mapList = activeLock.JoinDirectory[patternKey];
			return ListMethod(mapList, activeMessage, processor);
		}
		/// <summary>
		/// Returns true at the first map DisposeAddin accepts; an empty array gives false.
		/// </summary>
		bool ListMethod(ViewInfo[] activeMessage, FormList nextReason, AssemblyManager activeLock)
		{
			for (int map = 0; map < activeMessage.Length; map++)
			{
				if (DisposeAddin(nextReason, activeMessage[map].FreeBookmark.Length,
					activeMessage[map].FreeBookmark, 0,
					activeMessage[map].NavigateDomain, activeMessage[map].NavigateDomain.Length,
					activeMessage[map].CopyMenuItem, activeMessage[map].CopyMenuItem.Length,
					activeMessage[map].ViewComponent, activeLock))
				{
					return true;
				}
			}
			return false;
		}
	}
}
