/*
 * Keeps a jagged array built once by the FormConverter callback and returns slices of its rows.
 * Out-of-range requests go to the PluginProvider if one is set, and otherwise raise
 * InvalidOperationException.
 */
namespace MivaFen.Inspector {
	using System;

	internal class ActionTable<T0> {
		internal delegate T0[][] FormConverter(int p0, int p1);

		public PluginProvider ReplaceFile {
			get {
				return provider;
			}
			set {
				provider = value;
			}
		}

		private PluginProvider provider;

		private T0[][] rows;

		internal ActionTable(int logID, int firstContainer, FormConverter nodeInstance) {
			provider = null;
			rows = nodeInstance(logID, firstContainer);
		}

		public T0[][] logID(int logID, int firstContainer) {
			if (logID + firstContainer > rows.Length)
				if (provider != null)
					provider.lineEnabled((ToolboxEventArgs)ConfigSetDomainLoader.ReplaceFile(2695944));
				else
					throw new System.InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(697030));

			// Only the outer references are copied, so a returned row shares storage with the
			// table.
			T0[][] result = new T0[firstContainer][];

			for (int i = ConfigSetDomainLoader.ReplaceFile(2695948); i < firstContainer; i += ConfigSetDomainLoader.ReplaceFile(2695952))
				result[i] = rows[logID + i];

			return result;
		}
	}
}
