/*
 * Holds mutable values in private fields, each exposed through an internal property whose getter
 * and setter read or write that field with no checks, so callers may set and read them in any
 * order.
 */
using MivaFen;

namespace MivaFen.Xamarin.Mac
{
	internal class GroupScope
	{
		private int variableID;
		private ActionTable categoryHeader;
		private ActionTable urlID;
		private bool parentKeywords;
		private bool activeUrl;
		private int childColor;
		private ActivitySet firstAddress;
		private int previousUri;
		private int nextLog;
		private int currentVersion;
		private int keywordsAvailable;

		/// <summary>
		/// Only two fields get explicit starting values here; the other ints start at 0, the bools
		/// at false and the two ActionTable references at null until a caller assigns them.
		/// </summary>
		internal GroupScope()
		{
			// SaveNetwork therefore reads -1, not 0, on a fresh instance.
			this.childColor             = -1;
			// RegisterControl starts as ActivitySet.urlID rather than the type's default value.
			this.firstAddress           = ActivitySet.urlID;
		}

		internal int SelectBookmark
		{
			get     { return this.variableID;               }
			set     { this.variableID               = value; }
		}

		/// <summary>
		/// LoadGroup and FreeComponent return null if nothing has set them.
		/// </summary>
		internal ActionTable LoadGroup
		{
			get     { return this.categoryHeader;           }
			set     { this.categoryHeader           = value;}
		}

		internal ActionTable FreeComponent
		{
			get     { return this.urlID;                    }
			set     { this.urlID                    = value;}
		}

		internal bool SortBookmark
		{
			get     { return this.parentKeywords;           }
			set     { this.parentKeywords           = value;}
		}

		internal bool DeployNetwork
		{
			get     { return this.activeUrl;                }
			set     { this.activeUrl                = value;}
		}

		internal int SaveNetwork
		{
			get     { return this.childColor;               }
			set     { this.childColor               = value;}
		}

		internal ActivitySet RegisterControl
		{
			get     { return this.firstAddress;             }
			set     { this.firstAddress             = value;}
		}

		internal int ShowTreeNode
		{
			get     { return this.previousUri;              }
			set     { this.previousUri              = value;}
		}

		internal int TestView
		{
			get     { return this.nextLog;                  }
			set     { this.nextLog                  = value;}
		}

		internal int SaveTemplate
		{
			get     { return this.currentVersion;           }
			set     { this.currentVersion           = value;}
		}

		internal int SortStream
		{
			get     { return this.keywordsAvailable;        }
			set     { this.keywordsAvailable        = value;}
		}
	}
}
