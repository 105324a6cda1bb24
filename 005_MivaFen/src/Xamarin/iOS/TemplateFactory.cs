/*
 * Holds the shared buffer state for a compression or decompression session. The fields are an
 * input buffer, position and count (activeValues, urlDisposed, keywordsMap) with a running total
 * (versionSet), and an output buffer, position and space (valuesLength, nextData, variable) with a
 * running total (handlerInstance). The SaveProcess overloads open a ClientStream session in
 * lastUrl, and the ExtractDeployment overloads open a SelectionStream session in
 * variableAvailable. Each refuses to start while the other kind exists. Later calls pass through
 * to whichever session is open and throw VectorTable when it is absent.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class TemplateFactory
	{
		internal byte[] activeValues;

		internal int urlDisposed;

		internal int keywordsMap;

		internal long versionSet;

		internal byte[] valuesLength;

		internal int nextData;

		internal int variable;

		internal long handlerInstance;

		internal string namesSet;

		internal ClientStream lastUrl;

		internal SelectionStream variableAvailable;

		internal uint addressCount;

		internal FunctionQueue childReason;

		/// <summary>
		/// Default level used by SaveProcess overloads that take none.
		/// </summary>
		internal ToolbarAttribute filterHandle = ToolbarAttribute.namesSet;

		/// <summary>
		/// Window bits passed to either session, 15 unless an overload sets it.
		/// </summary>
		internal int idCollection = 15;

		internal int PublishTreeNode => (int)addressCount;

		internal TemplateFactory()
		{
		}

		/// <summary>
		/// The mode chooses which session to open, and any nonzero status from the setup call
		/// becomes a thrown VectorTable.
		/// </summary>
		internal TemplateFactory(ActionHelper mode)
		{
			switch (mode)
			{
			case ActionHelper.activeValues:
			{
				if (SaveProcess() != 0)
				{
					throw new VectorTable(SolutionQueue.TestLine(506891));
				}
				break;
			}
			case ActionHelper.urlDisposed:
			{
				if (ExtractDeployment() != 0)
				{
					throw new VectorTable(SolutionQueue.TestLine(506952));
				}
				break;
			}
			default:
				throw new VectorTable(SolutionQueue.TestLine(507013));
			}
		}

		internal int ExtractDeployment()
		{
			return ExtractDeployment(idCollection);
		}

		internal int ExtractDeployment(bool expectHeader)
		{
			return ExtractDeployment(idCollection, expectHeader);
		}

		internal int ExtractDeployment(int windowBits)
		{
			idCollection = windowBits;
			return ExtractDeployment(windowBits, expectHeader: true);
		}

		/// <summary>
		/// The window bits are stored even when setup then fails.
		/// </summary>
		internal int ExtractDeployment(int windowBits, bool expectHeader)
		{
			idCollection = windowBits;
			if (lastUrl != null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506369));
			}
			variableAvailable = new SelectionStream(expectHeader);
			return variableAvailable.PublishTreeNode(this, windowBits);
		}

		internal int CheckTextFile(ActivityFactory flush)
		{
			if (variableAvailable == null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506513));
			}
			return variableAvailable.ExtractDeployment(flush);
		}

		/// <summary>
		/// Ends the SelectionStream session and clears variableAvailable, so a new session of
		/// either kind can start afterwards.
		/// </summary>
		internal int SearchActivity()
		{
			if (variableAvailable == null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506513));
			}
			int result = variableAvailable.EditIcon();
			variableAvailable = null;
			return result;
		}

		internal int IncreaseTextFile()
		{
			if (variableAvailable == null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506513));
			}
			return variableAvailable.SearchActivity();
		}

		internal int SaveProcess()
		{
			return BatchBuildEditor(writeHeader: true);
		}

		internal int SaveProcess(ToolbarAttribute level)
		{
			filterHandle = level;
			return BatchBuildEditor(writeHeader: true);
		}

		internal int SaveProcess(ToolbarAttribute level, bool writeHeader)
		{
			filterHandle = level;
			return BatchBuildEditor(writeHeader);
		}

		internal int SaveProcess(ToolbarAttribute level, int windowBits)
		{
			filterHandle = level;
			idCollection = windowBits;
			return BatchBuildEditor(writeHeader: true);
		}

		internal int SaveProcess(ToolbarAttribute level, int windowBits, bool writeHeader)
		{
			filterHandle = level;
			idCollection = windowBits;
			return BatchBuildEditor(writeHeader);
		}

		/// <summary>
		/// writeHeader is stored on the session as ShowAction, which also controls whether
		/// InsertOutline updates addressCount.
		/// </summary>
		private int BatchBuildEditor(bool writeHeader)
		{
			if (variableAvailable != null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506548));
			}
			lastUrl = new ClientStream();
			lastUrl.ShowAction = writeHeader;
			return lastUrl.GenerateWindow(this, filterHandle, idCollection, childReason);
		}

		internal int JoinLine(ActivityFactory flush)
		{
			if (lastUrl == null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506692));
			}
			return lastUrl.SearchProcess(flush);
		}

		internal int HideServer()
		{
			if (lastUrl == null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506692));
			}
			// Drops the ClientStream session without calling anything on it.
			lastUrl = null;
			return 0;
		}

		internal void ClearConfig()
		{
			if (lastUrl == null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506692));
			}
			lastUrl.ViewQueue();
		}

		internal int ListAddin(ToolbarAttribute level, FunctionQueue strategy)
		{
			if (lastUrl == null)
			{
				throw new VectorTable(SolutionQueue.TestLine(506692));
			}
			return lastUrl.ProcessStore(level, strategy);
		}

		/// <summary>
		/// A SelectionStream session takes priority if both checks could match.
		/// </summary>
		internal int RemoveTemplate(byte[] dictionary)
		{
			if (variableAvailable != null)
			{
				return variableAvailable.CheckTextFile(dictionary);
			}
			if (lastUrl != null)
			{
				return lastUrl.SelectTeltanex(dictionary);
			}
			throw new VectorTable(SolutionQueue.TestLine(506727));
		}

		/// <summary>
		/// Copies as many pending session bytes as fit into valuesLength. For example, with 100
		/// pending and 40 free, it copies 40, leaving 60 pending and 0 free. The read position
		/// returns to 0 once nothing is pending.
		/// </summary>
		internal void RegisterImage()
		{
			int count = lastUrl.messageID;
			if (count > variable)
			{
				count = variable;
			}
			if (count != 0)
			{
				if (lastUrl.rootSession.Length <= lastUrl.currentCancel || valuesLength.Length <= nextData || lastUrl.rootSession.Length < lastUrl.currentCancel + count || valuesLength.Length < nextData + count)
				{
					throw new VectorTable(string.Format(SolutionQueue.TestLine(506784), lastUrl.rootSession.Length, lastUrl.messageID));
				}
				Array.Copy(lastUrl.rootSession, lastUrl.currentCancel, valuesLength, nextData, count);
				nextData += count;
				lastUrl.currentCancel += count;
				handlerInstance += count;
				variable -= count;
				lastUrl.messageID -= count;
				if (lastUrl.messageID == 0)
				{
					lastUrl.currentCancel = 0;
				}
			}
		}

		/// <summary>
		/// Takes up to size bytes of input into buffer and returns how many were taken, or 0 if
		/// none were available. It requires lastUrl to be set, because it reads ShowAction. When
		/// ShowAction is true, addressCount is updated from the bytes before they are copied.
		/// </summary>
		internal int InsertOutline(byte[] buffer, int start, int size)
		{
			int count = keywordsMap;
			if (count > size)
			{
				count = size;
			}
			if (count == 0)
			{
				return 0;
			}
			keywordsMap -= count;
			if (lastUrl.ShowAction)
			{
				addressCount = BuilderService.CheckVector(addressCount, activeValues, urlDisposed, count);
			}
			Array.Copy(activeValues, urlDisposed, buffer, start, count);
			urlDisposed += count;
			versionSet += count;
			return count;
		}
	}
}
