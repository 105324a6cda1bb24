/*
 * Keeps a singly linked list of ActivityFactory items, with DeleteBookmark as the next link.
 * DeleteConnection sorts the list by the DeleteConnection key. OrderAssistant then visits each
 * item and applies its key range to a PluginTable's BuilderLayout entries.
 */
namespace MivaFen.Wpf
{
	internal class PaneResolver
	{
		private ActivityFactory syncMessage;
		internal PaneResolver()
		{
		}
		/// <summary>
		/// Appending walks to the tail every time, so adding n items costs quadratic time overall.
		/// </summary>
		internal void RebuildConfig(ActivityFactory syncMessage)
		{
			if (this.syncMessage == null)
			{
				this.syncMessage = syncMessage;
			}
			else
			{
				ActivityFactory found = this.syncMessage;
				while(found.DeleteBookmark != null)
				{
					found = found.DeleteBookmark;
				}
				found.DeleteBookmark = syncMessage;
			}
		}
		internal void DeployPartition()
		{
			syncMessage = null;
		}
		internal bool DeleteBookmark
		{
			get
			{
				return this.syncMessage == null;
			}
		}
		internal void DeleteConnection()
		{
			ActivityFactory current = null;
			ActivityFactory cur = syncMessage;
			int cnt = 0;
			ActivityFactory temp;
			while(cur != null)
			{
				// Only the first 64 items are sorted. When a 65th is reached, the sorted part
				// becomes the list and the unsorted rest is appended behind it unchanged.
				if (cnt++ > 63)
				{
					this.syncMessage = current;
					this.RebuildConfig(cur);
					return;
				}
				temp = cur.DeleteBookmark;
				current = this.PrintResource(current, cur);
				cur = temp;
			}
			this.syncMessage = current;
		}
		internal void OrderAssistant(PluginTable syncMessage)
		{
			ActivityFactory cur = this.syncMessage;
			while(cur != null)
			{
				this.AllocateContext(syncMessage, cur.DeleteConnection, cur.OrderAssistant);
				cur = cur.DeleteBookmark;
			}
		}
		private ActivityFactory PrintResource(ActivityFactory syncMessage, ActivityFactory optionsHandle)
		{
			if (syncMessage == null)
			{
				optionsHandle.DeleteBookmark = null;
				return optionsHandle;
			}
			ActivityFactory search1 = syncMessage;
			// The strict less-than puts a new item after existing items with an equal key, so
			// equal keys keep their original order.
			if(optionsHandle.DeleteConnection < search1.DeleteConnection)
			{
				optionsHandle.DeleteBookmark = search1;
				return optionsHandle;
			}
			while(search1 != null)
			{
				ActivityFactory search2 = search1.DeleteBookmark;
				if(search2 == null)
				{
					optionsHandle.DeleteBookmark = null;
					search1.DeleteBookmark = optionsHandle;
					return syncMessage;
				}
				if(optionsHandle.DeleteConnection < search2.DeleteConnection)
				{
					search1.DeleteBookmark = optionsHandle;
					optionsHandle.DeleteBookmark = search2;
					return syncMessage;
				}
				search1 = search2;
			}
			return syncMessage;
		}
		private void AllocateContext(PluginTable syncMessage, int optionsHandle, int handlerToken)
		{
			int cluster1 = 0;
			int end = cluster1 + syncMessage.PrintResource - 1;
			int qstart = cluster1 + optionsHandle;
			int qend = cluster1 + handlerToken;
			BuilderLayout[] attrs = syncMessage.OrderAssistant;
			// An odd AllocateContext picks managerDisposed, otherwise handlerToken, and otherFont
			// is the other of the two.
			FormManager font = (syncMessage.AllocateContext % 2 == 1) ? FormManager.managerDisposed : FormManager.handlerToken;
			FormManager otherFont = (font == FormManager.handlerToken) ? FormManager.managerDisposed : FormManager.handlerToken;
			bool otherFontExists = false;
			if (optionsHandle < (handlerToken - 1))
			{
				// Only entries strictly between the two ends are examined. An entry counts as
				// managerDisposed if it already is or if its ExtractIcon is set.
				for (int index = qstart + 1; index <= qend - 1; index++)
				{
					FormManager indexFont = (attrs[index].QuoteBuilder == FormManager.managerDisposed || attrs[index].ExtractIcon) ? FormManager.managerDisposed : (attrs[index].QuoteBuilder == FormManager.handlerToken ? FormManager.handlerToken : 0);
					if (indexFont == font)
					{
						this.LoadView(attrs, qstart, qend, end, font);
						return;
					}
					if (indexFont == otherFont)
					{
						otherFontExists = true;
					}
				}
			}
			// If only the other value was seen, the EmulatorManager test on the entries before
			// qstart decides between the two. If neither was seen, nothing changes.
			if (otherFontExists)
			{
				if ((otherFont == FormManager.handlerToken && EmulatorManager.ClearXmlFile(attrs, cluster1, qstart, syncMessage.LoadView)) || (otherFont == FormManager.managerDisposed && EmulatorManager.ToggleConnection(attrs, cluster1, qstart, syncMessage.LoadView)))
				{
					this.LoadView(attrs, qstart, qend, end, otherFont);
					return;
				}
				this.LoadView(attrs, qstart, qend, end, font);
			}
		}
		/// <summary>
		/// Sets both ends, then spreads the value over neighbouring rootPath entries inside the
		/// range and after it up to the last index. Entries with OpenStore -1 are passed over, and
		/// any other entry ends that run.
		/// </summary>
		private void LoadView(BuilderLayout[] syncMessage, int optionsHandle, int handlerToken, int dataCount, FormManager managerDisposed)
		{
			syncMessage[optionsHandle].QuoteBuilder = managerDisposed;
			syncMessage[handlerToken].QuoteBuilder = managerDisposed;
			int span;
			for(span = optionsHandle + 1; span <= handlerToken - 1; span++)
			{
				if(syncMessage[span].UnregisterProcess == FormManager.rootPath)
				{
					syncMessage[span].QuoteBuilder = managerDisposed;
				}
				else
				{
					if(syncMessage[span].OpenStore != -1)
					{
						break;
					}
				}
			}
			for(span = handlerToken + 1; span <= dataCount; span++)
			{
				if(syncMessage[span].UnregisterProcess == FormManager.rootPath)
				{
					syncMessage[span].QuoteBuilder = managerDisposed;
				}
				else
				{
					if(syncMessage[span].OpenStore != -1)
					{
						break;
					}
				}
			}
		}
	}
}
