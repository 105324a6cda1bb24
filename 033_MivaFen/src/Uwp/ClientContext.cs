/*
 * Stores a run of items as parallel arrays: two ints taken from ContextStack.QuoteResource and
 * UncheckNetwork, a byte flag from SplitTemplate, and one AssistantSerializer per item.
 * UncheckNetwork splits the run, in order, into a one-item context for each nonzero flag and one
 * context for each stretch of zero flags. Those slices get their own arrays but share the
 * serializer objects with the parent.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class ClientContext
	{
		private FormContext activeCategory;
		private byte[] nextLine;
		private int[] manager;
		private int[] idToken;
		private AssistantSerializer[] userDataToken;
		private bool lastReason;

		/// <summary>
		/// The last argument is the item count; both source arrays need at least that many
		/// elements, and any extra elements are ignored.
		/// </summary>
		internal ClientContext(ContextStack[] activeCategory, AssistantSerializer[] nextLine, int manager)
		{
			this.activeCategory = FormContext.nextLine;
			this.idToken = new int[manager];
			this.manager = new int[manager];
			this.nextLine = new byte[manager];
			for (int i = 0; i < this.idToken.Length; i++)
			{
				this.manager[i] = activeCategory[i].QuoteResource;
				this.idToken[i] = activeCategory[i].UncheckNetwork;
				this.nextLine[i] = activeCategory[i].SplitTemplate;
			}
			this.userDataToken = new AssistantSerializer[manager];
			Array.Copy(nextLine, 0, this.userDataToken, 0, manager);
		}

		/// <summary>
		/// Copies lastReason elements starting at index userDataToken from each source array;
		/// Array.Copy throws if that slice runs past the end of any source.
		/// </summary>
		internal ClientContext(int[] activeCategory, int[] nextLine, byte[] manager, AssistantSerializer[] idToken, int userDataToken, int lastReason)
		{
			this.activeCategory = FormContext.nextLine;
			this.manager = new int[lastReason];
			this.idToken = new int[lastReason];
			this.nextLine = new byte[lastReason];
			Array.Copy(activeCategory, userDataToken, this.manager, 0, lastReason);
			Array.Copy(nextLine, userDataToken, this.idToken, 0, lastReason);
			Array.Copy(manager, userDataToken, this.nextLine, 0, lastReason);
			this.userDataToken = new AssistantSerializer[lastReason];
			Array.Copy(idToken, userDataToken, this.userDataToken, 0, lastReason);
		}

		internal FormContext NavigateEditor
		{
			get
			{
				return this.activeCategory;
			}
			set
			{
				this.activeCategory = value;
			}
		}

		internal byte[] FreeQueue
		{
			get
			{
				return this.nextLine;
			}
		}

		internal int[] JoinToolbox
		{
			get
			{
				return this.manager;
			}
		}

		internal int[] CopyImage
		{
			get
			{
				return this.idToken;
			}
		}

		internal AssistantSerializer[] CheckEmulator
		{
			get
			{
				return this.userDataToken;
			}
		}

		/// <summary>
		/// Sum of JoinToolbox over all items, or 0.0 when there are none; for values 3 and 4 it
		/// gives 7.0.
		/// </summary>
		internal double ExtractSelection
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < this.userDataToken.Length; i++)
				{
					num += (double)this.userDataToken[i].JoinToolbox;
				}
				return num;
			}
		}

		/// <summary>
		/// True only for a one-item context whose flag is nonzero.
		/// </summary>
		internal bool DeployAddin
		{
			get
			{
				return this.nextLine.Length == 1 && this.nextLine[0] != 0;
			}
		}

		internal bool SplitTemplate
		{
			get
			{
				return this.lastReason;
			}
			set
			{
				this.lastReason = value;
			}
		}

		/// <summary>
		/// num marks where the current zero-flag stretch starts and num2 counts its length. For
		/// flags [0,0,1,0] the result is the slices (start 0, length 2), (2, 1) and (3, 1).
		/// </summary>
		internal List<ClientContext> UncheckNetwork()
		{
			List<ClientContext> list = new List<ClientContext>();
			ClientContext tempContext;
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < this.idToken.Length; i++)
			{
				if (this.nextLine[i] != 0)
				{
					// Flushes any pending zero-flag stretch first, so list order matches item
					// order.
					if (num2 > 0)
					{
						tempContext = new ClientContext(this.manager, this.idToken, this.nextLine, this.userDataToken, num, num2);
						tempContext.SplitTemplate = this.lastReason;
						tempContext.activeCategory = this.activeCategory;
						list.Add(tempContext);
						num2 = 0;
					}
					// Flagged one-item slices do not inherit SplitTemplate, so it stays false on
					// them.
					tempContext = new ClientContext(this.manager, this.idToken, this.nextLine, this.userDataToken, i, 1);
					tempContext.activeCategory = this.activeCategory;
					list.Add(tempContext);
				}
				else
				{
					if (num2 == 0)
					{
						num = i;
					}
					num2++;
				}
			}
			// Flushes a zero-flag stretch that reaches the end; with no items the list is empty.
			if (num2 > 0)
			{
				tempContext = new ClientContext(this.manager, this.idToken, this.nextLine, this.userDataToken, num, num2);
				tempContext.SplitTemplate = this.lastReason;
				tempContext.activeCategory = this.activeCategory;
				list.Add(tempContext);
				num2 = 0;
			}
			return list;
		}
	}
}
