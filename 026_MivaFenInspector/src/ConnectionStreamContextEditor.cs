using System;
using System.Diagnostics;

namespace MivaFen.Inspector
{
	internal static partial class ConnectionStreamContextEditor
	{
		/// <summary>
		/// One shared empty argument array, so calls without format arguments do not allocate a new
		/// one each time.
		/// </summary>
		internal static readonly object[] akj = new object[0];

		/// <summary>
		/// The bool helpers ask whether a level is on by passing no message and no exception. The
		/// string helpers call them first, so nothing is passed on for a level that is off.
		/// </summary>
		public static bool lineAvailable(this BitmapTypeContextEditor lineAvailable)
		{
			// Extension methods can be called on a null target, so a missing logger is rejected
			// here with ArgumentNullException before any call on it.
			CleanComponent(lineAvailable);
			return lineAvailable.AttachDrive(TeltanexTableContextEditor.managerInitialized, null, null, akj);
		}

		public static bool NavigateXmlFile(this BitmapTypeContextEditor lineAvailable)
		{
			CleanComponent(lineAvailable);
			return lineAvailable.AttachDrive(TeltanexTableContextEditor.childVariable, null, null, akj);
		}

		public static bool SaveLine(this BitmapTypeContextEditor lineAvailable)
		{
			CleanComponent(lineAvailable);
			return lineAvailable.AttachDrive(TeltanexTableContextEditor.messageCollection, null, null, akj);
		}

		public static bool RebuildAddin(this BitmapTypeContextEditor lineAvailable)
		{
			CleanComponent(lineAvailable);
			return lineAvailable.AttachDrive(TeltanexTableContextEditor.activeMessage, null, null, akj);
		}

		public static bool ReplaceComponent(this BitmapTypeContextEditor lineAvailable)
		{
			CleanComponent(lineAvailable);
			return lineAvailable.AttachDrive(TeltanexTableContextEditor.lineAvailable, null, null, akj);
		}

		public static bool AttachDrive(this BitmapTypeContextEditor lineAvailable)
		{
			CleanComponent(lineAvailable);
			return lineAvailable.AttachDrive(TeltanexTableContextEditor.lastPropStore, null, null, akj);
		}

		/// <summary>
		/// Factory overloads skip the level check and pass the factory on unrun, so the message is
		/// built only if the logger invokes it. Exceptions from the factory are not caught on this
		/// path.
		/// </summary>
		public static void ToggleDatabase(this BitmapTypeContextEditor lineAvailable, Func<string> managerInitialized)
		{
			CleanComponent(lineAvailable);
			lineAvailable.AttachDrive(TeltanexTableContextEditor.managerInitialized, ExtractStub(managerInitialized), null, akj);
		}

		public static void EditConfig(this BitmapTypeContextEditor lineAvailable, string managerInitialized)
		{
			// The level is checked before ResolveImage is called, so a level that is off costs
			// only the check.
			if (ConnectionStreamContextEditor.lineAvailable(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.managerInitialized, ResolveImage<string>(managerInitialized), null, akj);
			}
		}

		/// <summary>
		/// This only forwards; the level check sits in ExitAssistant.
		/// </summary>
		public static void RemoveProcess(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			ExitAssistant(lineAvailable, managerInitialized, activeMessage);
		}

		/// <summary>
		/// Here the exception comes before the message, while AttachNetwork takes it after. Each
		/// level's Exception-first overload below reorders its arguments the same way.
		/// </summary>
		public static void DisposeMethod(this BitmapTypeContextEditor lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			AttachNetwork(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void ExitAssistant(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (ConnectionStreamContextEditor.lineAvailable(lineAvailable)) ClearResource(lineAvailable, TeltanexTableContextEditor.managerInitialized, managerInitialized, activeMessage);
		}

		public static void EditSymbol(this BitmapTypeContextEditor lineAvailable, string managerInitialized, Exception activeMessage)
		{
			if (ConnectionStreamContextEditor.lineAvailable(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.managerInitialized, ResolveImage<string>(managerInitialized), activeMessage, akj);
			}
		}

		public static void AttachNetwork(this BitmapTypeContextEditor lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (ConnectionStreamContextEditor.lineAvailable(lineAvailable)) lineAvailable.AttachDrive(TeltanexTableContextEditor.managerInitialized, ResolveImage<string>(managerInitialized), activeMessage, lastPropStore);
		}

		/// <summary>
		/// From here each level (UnifyAssets, Error, Debug, Trace, Variable) repeats the
		/// Information pattern: a bool check, a factory overload, a string overload, params and
		/// exception forwarders, and checked writers.
		/// </summary>
		public static void ReduceDialog(this BitmapTypeContextEditor lineAvailable, Func<string> managerInitialized)
		{
			CleanComponent(lineAvailable);
			lineAvailable.AttachDrive(TeltanexTableContextEditor.childVariable, ExtractStub(managerInitialized), null, akj);
		}

		public static void JoinEmulator(this BitmapTypeContextEditor lineAvailable, string managerInitialized)
		{
			if (NavigateXmlFile(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.childVariable, ResolveImage<string>(managerInitialized), null, akj);
			}
		}

		public static void CopyLine(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			HidePartition(lineAvailable, managerInitialized, activeMessage);
		}

		public static void ReplaceTextFile(this BitmapTypeContextEditor lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			DetachStore(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void HidePartition(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (NavigateXmlFile(lineAvailable)) ClearResource(lineAvailable, TeltanexTableContextEditor.childVariable, managerInitialized, activeMessage);
		}

		public static void DetachStore(this BitmapTypeContextEditor lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (NavigateXmlFile(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.childVariable, ResolveImage<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void PublishReference(this BitmapTypeContextEditor lineAvailable, Func<string> managerInitialized)
		{
			lineAvailable.AttachDrive(TeltanexTableContextEditor.messageCollection, ExtractStub(managerInitialized), null, akj);
		}

		public static void ProcessMenu(this BitmapTypeContextEditor lineAvailable, string managerInitialized)
		{
			if (SaveLine(lineAvailable)) lineAvailable.AttachDrive(TeltanexTableContextEditor.messageCollection, ResolveImage<string>(managerInitialized), null, akj);
		}

		public static void SelectMenuItem(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			AddAssembly(lineAvailable, managerInitialized, activeMessage);
		}

		public static void DisableAssistant(this BitmapTypeContextEditor lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			CopyMethod(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void AddAssembly(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (SaveLine(lineAvailable)) ClearResource(lineAvailable, TeltanexTableContextEditor.messageCollection, managerInitialized, activeMessage);
		}

		public static void CopyMethod(this BitmapTypeContextEditor lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (SaveLine(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.messageCollection, ResolveImage<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void DisposeGroup(this BitmapTypeContextEditor lineAvailable, Func<string> managerInitialized)
		{
			CleanComponent(lineAvailable);
			lineAvailable.AttachDrive(TeltanexTableContextEditor.activeMessage, ExtractStub(managerInitialized), null, akj);
		}

		public static void SaveAspect(this BitmapTypeContextEditor lineAvailable, string managerInitialized)
		{
			if (RebuildAddin(lineAvailable)) lineAvailable.AttachDrive(TeltanexTableContextEditor.activeMessage, ResolveImage<string>(managerInitialized), null, akj);
		}

		public static void OrderComponent(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			EditBuilder(lineAvailable, managerInitialized, activeMessage);
		}

		public static void ExitToolbar(this BitmapTypeContextEditor lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			FreeView(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void EditBuilder(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (RebuildAddin(lineAvailable)) ClearResource(lineAvailable, TeltanexTableContextEditor.activeMessage, managerInitialized, activeMessage);
		}

		public static void FreeView(this BitmapTypeContextEditor lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (RebuildAddin(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.activeMessage, ResolveImage<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void RemoveGroup(this BitmapTypeContextEditor lineAvailable, Func<string> managerInitialized)
		{
			CleanComponent(lineAvailable);
			lineAvailable.AttachDrive(TeltanexTableContextEditor.lineAvailable, ExtractStub(managerInitialized), null, akj);
		}

		public static void ShowConnection(this BitmapTypeContextEditor lineAvailable, string managerInitialized)
		{
			if (ReplaceComponent(lineAvailable)) lineAvailable.AttachDrive(TeltanexTableContextEditor.lineAvailable, ResolveImage<string>(managerInitialized), null, akj);
		}

		public static void SelectProcess(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			BuildBitmap(lineAvailable, managerInitialized, activeMessage);
		}

		public static void DetachVector(this BitmapTypeContextEditor lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			CloneMenuItem(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void BuildBitmap(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (ReplaceComponent(lineAvailable)) ClearResource(lineAvailable, TeltanexTableContextEditor.lineAvailable, managerInitialized, activeMessage);
		}

		public static void CloneMenuItem(this BitmapTypeContextEditor lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (ReplaceComponent(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.lineAvailable, ResolveImage<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void DetachRegistry(this BitmapTypeContextEditor lineAvailable, Func<string> managerInitialized)
		{
			CleanComponent(lineAvailable);
			lineAvailable.AttachDrive(TeltanexTableContextEditor.lastPropStore, ExtractStub(managerInitialized), null, akj);
		}

		public static void ResolveNetwork(this BitmapTypeContextEditor lineAvailable, string managerInitialized)
		{
			if (AttachDrive(lineAvailable)) lineAvailable.AttachDrive(TeltanexTableContextEditor.lastPropStore, ResolveImage<string>(managerInitialized), null, akj);
		}

		public static void ViewVector(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			QuoteComponent(lineAvailable, managerInitialized, activeMessage);
		}

		public static void LoadReference(this BitmapTypeContextEditor lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			ChangeDomain(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void QuoteComponent(this BitmapTypeContextEditor lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (AttachDrive(lineAvailable)) ClearResource(lineAvailable, TeltanexTableContextEditor.lastPropStore, managerInitialized, activeMessage);
		}

		public static void ChangeDomain(this BitmapTypeContextEditor lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (AttachDrive(lineAvailable))
			{
				lineAvailable.AttachDrive(TeltanexTableContextEditor.lastPropStore, ResolveImage<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		private static void CleanComponent(BitmapTypeContextEditor lineAvailable)
		{
			if (lineAvailable == null) throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(787912));
		}

		/// <summary>
		/// The returned delegate runs the factory. If the factory throws, the delegate hands the
		/// exception and the Warning level to managerInitialized and yields null in place of the
		/// message, so a failing message build never reaches the caller.
		/// </summary>
		internal static Func<string> SaveDevice(BitmapTypeContextEditor lineAvailable, Func<string> managerInitialized)
		{
			return new VectorSetContextEditor { factory = managerInitialized, managerInitialized = lineAvailable }.lineAvailable;
		}

		private sealed class VectorSetContextEditor
		{
			public Func<string> factory;
			public BitmapTypeContextEditor managerInitialized;

			public string lineAvailable()
			{
				try
				{
					// A null factory throws NullReferenceException here and ends in the same
					// catch.
					return factory();
				}
				catch (Exception exception)
				{
					// The warning text is also supplied through a delegate rather than built up
					// front.
					managerInitialized.AttachDrive(TeltanexTableContextEditor.lastPropStore, new Func<string>(delegate { return IconConverterContextEditor.NavigateXmlFile(796464); }), exception, akj);
					return null;
				}
			}
		}

		/// <summary>
		/// Only rewraps the factory, and nothing is caught, so its exceptions reach whoever invokes
		/// the wrapper. A null factory is accepted here and fails only when the wrapper is invoked.
		/// </summary>
		private static Func<string> ExtractStub(Func<string> lineAvailable)
		{
			return new LineStackContextEditor { factory = lineAvailable }.lineAvailable;
		}

		/// <summary>
		/// Wraps a message that is already built as a factory returning it.
		/// </summary>
		private static Func<T> ResolveImage<T>(T lineAvailable)
		{
			return () => lineAvailable;
		}

		private sealed class LineStackContextEditor
		{
			public Func<string> factory;

			public string lineAvailable()
			{
				return factory();
			}
		}

		/// <summary>
		/// Does no level check of its own; every caller checks the level first. The exception
		/// passed on is always null.
		/// </summary>
		private static void ClearResource(this BitmapTypeContextEditor lineAvailable, TeltanexTableContextEditor managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			lineAvailable.AttachDrive(managerInitialized, ResolveImage<string>(activeMessage), null, lastPropStore);
		}

		private static T SelectIcon<T>(this T a)
		{
			return a;
		}
	}
}
