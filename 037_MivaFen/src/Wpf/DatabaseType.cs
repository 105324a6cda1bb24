/*
 * Plain data holder with no behaviour: other code reads and writes its fields directly, and one
 * field refers to another instance of this type, so instances can link together.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Permissions;

namespace MivaFen.Wpf
{
	internal class DatabaseType
	{
		internal PaneContext logPosition;

		/// <summary>
		/// Defaults to null until assigned, so code following this link must check for it.
		/// </summary>
		internal DatabaseType managerInitialized;

		internal byte[] pathHeader;

		internal int firstWindow;

		internal uint lockMap;

		internal uint generatorDisposed;

		internal DirectorySerializer nextPath;

		internal byte addressInstance;

		internal int filterMap;

		internal int nextReason;

		internal List<BuilderSettings> nextHandler;
		internal int keywordsList;

		internal int currentNames;

		internal int valuesDisposed;

		internal int caption;

		internal List<ProjectHelper> pathHandle;
	}
}
