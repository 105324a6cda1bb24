/*
 * Moves a cursor, nextData, through the entries of an IconEventArgs's BatchBuildEditor, one step
 * forward or back, until a PaneList accepts or stops at an entry. OpenPlugin must run first,
 * because it stores the IconEventArgs and creates the PaneList that every other method uses.
 * PublishTreeNode merges the PaneList's two verdicts into a NetworkDictionary value. An optional
 * int array, indexed by versionSet and installed through ShowActivity, supplies each step's value.
 * That index rises on accepts and falls through JoinVector.
 */
using System;
namespace MivaFen.Xamarin.iOS
{
	internal class PaneLayout
	{
		/// <summary>
		/// PublishTreeNode result: activeValues accepts the entry, urlDisposed stops the scan, and
		/// keywordsMap skips the entry.
		/// </summary>
		internal enum NetworkDictionary
		{
			activeValues,
			urlDisposed,
			keywordsMap
		}

		private IconEventArgs activeValues;

		private PaneList urlDisposed;

		/// <summary>
		/// Optional per-step values. When null, SearchActivity returns 0 and the index never moves.
		/// </summary>
		private int[] keywordsMap;

		private int versionSet;

		/// <summary>
		/// Entry count cached from BatchBuildEditor.InsertOutline by OpenPlugin and FindXmlFile.
		/// Forward scans stop before it.
		/// </summary>
		private int valuesLength;

		private int nextData;

		internal int ReplaceToolbar
		{
			get
			{
				return this.nextData;
			}
		}

		internal void OpenPlugin(IconEventArgs activeValues, bool urlDisposed)
		{
			this.activeValues = activeValues;
			this.valuesLength = this.activeValues.BatchBuildEditor.InsertOutline;
			this.keywordsMap = null;
			this.urlDisposed = new PaneList();
			this.urlDisposed.PublishTreeNode(null, null);
			this.urlDisposed.FindXmlFile(this.activeValues.GeneratePlugin);
			PaneList paneList = this.urlDisposed;
			bool flag;
			// flag is true when ClearPane is 1. Otherwise it is DeleteBookmark when urlDisposed is
			// true, and false when it is not.
			if (this.activeValues.ClearPane != 1)
			{
				if (urlDisposed)
				{
					flag = this.activeValues.DeleteBookmark;
				}
				else
				{
					flag = false;
				}
			}
			else
			{
				flag = true;
			}
			paneList.RemoveDirectory(flag);
			this.urlDisposed.ShowActivity(urlDisposed || this.activeValues.GenerateDeployment);
			// -1 when urlDisposed is true, otherwise the IconEventArgs's InsertOutline.
			this.urlDisposed.ExtractImage((!urlDisposed) ? this.activeValues.InsertOutline : (-1));
			this.urlDisposed.JoinVector(this.activeValues.ClearPane == 0 && this.activeValues.AllocateTreeNode);
			this.urlDisposed.EditIcon(0);
		}

		internal void OpenContext(int activeValues)
		{
			this.urlDisposed.FindXmlFile(activeValues);
		}

		internal void RemoveDirectory(PaneList.PageConverter activeValues, object urlDisposed)
		{
			this.urlDisposed.PublishTreeNode(activeValues, urlDisposed);
		}

		internal void ShowActivity(int[] activeValues, int urlDisposed)
		{
			this.keywordsMap = activeValues;
			this.versionSet = urlDisposed;
		}

		internal void FindXmlFile(int activeValues)
		{
			this.nextData = activeValues;
			this.valuesLength = this.activeValues.BatchBuildEditor.InsertOutline;
			// The PaneList gets the current partition's SaveProcess only when the new position
			// equals the editor's AllocateTreeNode. Otherwise it gets 0.
			this.urlDisposed.EditIcon((activeValues != this.activeValues.BatchBuildEditor.AllocateTreeNode) ? 0 : this.activeValues.BatchBuildEditor.GeneratePartition().SaveProcess);
		}

		/// <summary>
		/// Unlike FindXmlFile, this moves the cursor without refreshing valuesLength or telling the
		/// PaneList.
		/// </summary>
		internal void ExtractImage(int activeValues)
		{
			this.nextData = activeValues;
		}

		internal void JoinVector()
		{
			this.SaveProcess();
		}

		internal PaneList.ComponentStack EditIcon(FileProvider activeValues)
		{
			return this.urlDisposed.CheckTextFile(this.activeValues, activeValues);
		}

		internal PaneLayout.NetworkDictionary PublishTreeNode(FileProvider activeValues)
		{
			PaneList.ComponentStack componentStack = this.urlDisposed.CheckTextFile(this.activeValues, activeValues);
			// A ComponentStack of urlDisposed always skips. Otherwise the entry is accepted when
			// the TemplateStream verdict is urlDisposed, or is keywordsMap paired with
			// ComponentStack.activeValues. A remaining ComponentStack.activeValues stops the scan,
			// and anything else skips.
			if (componentStack == PaneList.ComponentStack.urlDisposed)
			{
				return PaneLayout.NetworkDictionary.keywordsMap;
			}
			PaneList.TemplateStream templateStream = this.urlDisposed.ExtractDeployment(activeValues, this.SearchActivity());
			if (templateStream == PaneList.TemplateStream.urlDisposed || (templateStream == PaneList.TemplateStream.keywordsMap && componentStack == PaneList.ComponentStack.activeValues))
			{
				return PaneLayout.NetworkDictionary.activeValues;
			}
			if (componentStack == PaneList.ComponentStack.activeValues)
			{
				return PaneLayout.NetworkDictionary.urlDisposed;
			}
			return PaneLayout.NetworkDictionary.keywordsMap;
		}

		internal bool ExtractDeployment(int[] activeValues)
		{
			// The cursor is incremented before use, so the last index read is valuesLength-1.
			// Example: with 5 entries and nextData 2, only indices 3 and 4 are examined.
			int num = this.valuesLength - 1;
			while (this.nextData < num)
			{
				this.nextData++;
				switch (this.PublishTreeNode(this.activeValues.BatchBuildEditor.RegisterImage[this.nextData]))
				{
				case PaneLayout.NetworkDictionary.activeValues:
					this.IncreaseTextFile();
					return true;
				case PaneLayout.NetworkDictionary.urlDisposed:
					if (activeValues != null)
					{
						// On a stop, the out slot receives the index after the stopping entry.
						activeValues[0] = this.nextData + 1;
					}
					return false;
				default:
					continue;
				}
			}
			if (activeValues != null)
			{
				// Running off the end reports valuesLength.
				activeValues[0] = this.valuesLength;
			}
			return false;
		}

		internal bool CheckTextFile(int[] activeValues)
		{
			while (this.nextData > 0)
			{
				this.nextData--;
				// Backward steps read the DeleteBookmark array, not the RegisterImage array used
				// going forward.
				switch (this.PublishTreeNode(this.activeValues.BatchBuildEditor.DeleteBookmark[this.nextData]))
				{
				case PaneLayout.NetworkDictionary.activeValues:
					this.IncreaseTextFile();
					return true;
				case PaneLayout.NetworkDictionary.urlDisposed:
					if (activeValues != null)
					{
						// Max keeps the report at 0 or above: a stop at index 0 reports 0, and a
						// stop at 3 reports 2.
						activeValues[0] = Math.Max(1, this.nextData) - 1;
					}
					return false;
				default:
					continue;
				}
			}
			if (activeValues != null)
			{
				activeValues[0] = 0;
			}
			return false;
		}

		internal int SearchActivity()
		{
			if (this.keywordsMap != null)
			{
				// No bounds check is made, so versionSet has to stay within the array as
				// IncreaseTextFile advances it.
				return this.keywordsMap[this.versionSet];
			}
			return 0;
		}

		internal void IncreaseTextFile()
		{
			if (this.keywordsMap != null)
			{
				this.versionSet++;
			}
		}

		internal void SaveProcess()
		{
			if (this.keywordsMap != null)
			{
				this.versionSet--;
			}
		}
	}
}
