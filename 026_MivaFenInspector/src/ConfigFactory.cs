/*
 * Runs one background thread that takes ProjectDictionary requests from a concurrent queue,
 * renders each pane through a SelectionCollection and posts the outcome to the request's
 * SynchronizationContext. ExitAssistant enqueues work and wakes the worker. EditSymbol asks the
 * worker to stop and hands over an event that the worker sets once its loop ends. Wake-ups use a
 * lock object plus a boolean signal flag written under that lock. The stop request is a volatile
 * flag that the worker reads without locking.
 */
namespace MivaFen.Inspector {
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Threading;

	internal class ConfigFactory {
		/// <summary>
		/// Lock and pulse target shared by both callers and the worker; the signal flag is only
		/// read or written while this lock is held.
		/// </summary>
		private object lineAvailable;
		private bool managerInitialized;
		private Thread activeMessage;
		private ConcurrentQueue<ProjectDictionary> lastPropStore;
		private SelectionCollection childVariable;
		/// <summary>
		/// Replaced on every ExitAssistant call, so the worker screens each request against the
		/// list passed most recently, not the one given with that request.
		/// </summary>
		private List<int[]> messageCollection;
		private volatile bool activeManager;
		private ManualResetEventSlim addressAvailable;

		internal SendOrPostCallback lockMap;
		internal SendOrPostCallback rootUri;

		internal ConfigFactory() {
			lastPropStore = new ConcurrentQueue<ProjectDictionary>();
			activeMessage = new Thread(new ThreadStart(AttachNetwork));
			activeMessage.IsBackground = PaneManagerContextEditor.SaveLine(6224) != 0;
			activeMessage.Name = IconConverterContextEditor.NavigateXmlFile(15780);
			activeManager = PaneManagerContextEditor.SaveLine(6228) != 0;
			childVariable = null;
			lineAvailable = new object();
			activeMessage.Start();
		}

		internal void ExitAssistant(ProjectDictionary lineAvailable, List<int[]> managerInitialized) {
			messageCollection = managerInitialized;
			lastPropStore.Enqueue(lineAvailable);
			object gatewayAlert = this.lineAvailable;
			bool childVarable = PaneManagerContextEditor.SaveLine(6080) != 0;
			try {
				// Monitor.Enter sets the flag only once the lock is taken, so the finally block
				// releases only a lock this call holds.
				Monitor.Enter(gatewayAlert, ref childVarable);
				// The flag is set under the lock before pulsing, so a pulse sent while the worker
				// is busy is not lost; the worker's wait loop rechecks this flag before it blocks.
				this.managerInitialized = PaneManagerContextEditor.SaveLine(6084) != 0;
				Monitor.Pulse(this.lineAvailable);
			} finally {
				if (childVarable) {
					Monitor.Exit(gatewayAlert);
				}
			}
		}
		internal void EditSymbol(ManualResetEventSlim lineAvailable) {
			addressAvailable = lineAvailable;
			// Read into a local because the worker thread sets the field to null after each item,
			// so the null check and the ReplaceTextFile call see the same object.
			SelectionCollection currentRenderer = childVariable;
			if (currentRenderer != null) {
				currentRenderer.ReplaceTextFile();
			}

			// Written before the pulse, so a worker woken from Wait sees the stop request at its
			// second check and leaves the loop.
			activeManager = PaneManagerContextEditor.SaveLine(6088) != 0;
			object pdfPages = this.lineAvailable;
			bool mivozaAdapter2 = PaneManagerContextEditor.SaveLine(6092) != 0;
			try {
				Monitor.Enter(pdfPages, ref mivozaAdapter2);
				managerInitialized = PaneManagerContextEditor.SaveLine(6096) != 0;
				Monitor.Pulse(this.lineAvailable);
			} finally {
				if (mivozaAdapter2) {
					Monitor.Exit(pdfPages);
				}
			}
		}
		/// <summary>
		/// One ResourceList and one MemoryEventArgs are built before the loop and reused for every
		/// request, so per-item references in them are cleared at the end of each pass.
		/// </summary>
		internal void AttachNetwork() {
			bool dequeued = PaneManagerContextEditor.SaveLine(6100) != 0;
			ResourceList mirrorParameter = new ResourceList();
			mirrorParameter.AttachCommand.ReplaceComponent = new byte[PaneManagerContextEditor.SaveLine(6104)];
			mirrorParameter.AttachCommand.AttachDrive = new BuilderSerializer();
			mirrorParameter.AttachCommand.ToggleDatabase = new BuilderSerializer();
			MemoryEventArgs memoryEventArgs = new MemoryEventArgs();
			while (true) {
				ProjectDictionary pageWriter;
				if (dequeued = lastPropStore.TryDequeue(out pageWriter)) {
					List<int[]> asWritingFlagsproduce = messageCollection;
					// Requests that ReduceDialog screens out have their ProjectInvoker closed
					// through RemoveProcess and get no render and no lockMap post.
					if ((ReduceDialog(pageWriter, asWritingFlagsproduce) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6108)) {
						pageWriter.DisposeMethod.RemoveProcess();
						continue;
					}
					// Stored in the field so that EditSymbol, running on another thread, can reach
					// the collection while this item renders.
					childVariable = new SelectionCollection(pageWriter.EditConfig);
					// A null SymbolStack means the whole pane: the main layout is rendered, then
					// every element of CloseSolution. Otherwise only the element matching the
					// SymbolStack is rendered, and no ProjectQueue is produced.
					if (pageWriter.RemoveProcess == null) {
						try {
							mirrorParameter.AttachCommand.EditConfig = pageWriter.DisposeMethod.ReplaceComponent;
							childVariable.JoinEmulator(mirrorParameter);
						} catch (Exception ex) {
							pageWriter.ExitAssistant = ex;
						}

						for (int addinProcessor = PaneManagerContextEditor.SaveLine(6112); addinProcessor < pageWriter.EditConfig.CloseSolution.Count; addinProcessor += PaneManagerContextEditor.SaveLine(6144)) {
							// AttachDrive holds entries per element at a fixed stride, with an
							// optional second entry at a fixed offset from the first; the second
							// CopyLine runs only when that entry is non-null.
							mirrorParameter.AttachCommand.EditConfig = pageWriter.DisposeMethod.AttachDrive[PaneManagerContextEditor.SaveLine(6116) * addinProcessor];
							childVariable.CopyLine(pageWriter.EditConfig.CloseSolution[addinProcessor], mirrorParameter, PaneManagerContextEditor.SaveLine(6120));
							if (pageWriter.DisposeMethod.AttachDrive[PaneManagerContextEditor.SaveLine(6124) * addinProcessor + PaneManagerContextEditor.SaveLine(6128)] != null) {
								mirrorParameter.AttachCommand.EditConfig = pageWriter.DisposeMethod.AttachDrive[PaneManagerContextEditor.SaveLine(6132) * addinProcessor + PaneManagerContextEditor.SaveLine(6136)];
								childVariable.CopyLine(pageWriter.EditConfig.CloseSolution[addinProcessor], mirrorParameter, PaneManagerContextEditor.SaveLine(6140));
							}
						}
						MethodInvoker methodInvoker = new MethodInvoker(pageWriter.EditConfig);
						pageWriter.DisposeMethod.ToggleDatabase = methodInvoker.EditSymbol(memoryEventArgs);
						memoryEventArgs.RemoveProcess();
					} else {
						int num = pageWriter.EditConfig.CloseSolution.IndexOf(pageWriter.RemoveProcess);
						mirrorParameter.AttachCommand.EditConfig = pageWriter.DisposeMethod.AttachDrive[PaneManagerContextEditor.SaveLine(6148) * num];
						childVariable.CopyLine(pageWriter.EditConfig.CloseSolution[num], mirrorParameter, PaneManagerContextEditor.SaveLine(6152));
						if (pageWriter.DisposeMethod.AttachDrive[PaneManagerContextEditor.SaveLine(6156) * num + PaneManagerContextEditor.SaveLine(6160)] != null) {
							mirrorParameter.AttachCommand.EditConfig = pageWriter.DisposeMethod.AttachDrive[PaneManagerContextEditor.SaveLine(6164) * num + PaneManagerContextEditor.SaveLine(6168)];
							childVariable.CopyLine(pageWriter.EditConfig.CloseSolution[num], mirrorParameter, PaneManagerContextEditor.SaveLine(6172));
						}
					}

					// Completion is posted to the requester's context through lockMap, and the
					// shared references are then dropped so the next pass does not see this item.
					pageWriter.ToggleDatabase.Post(lockMap, pageWriter);
					childVariable = null;
					mirrorParameter.AttachCommand.EditConfig = null;
				}
				if (activeManager) {
					break;
				}
				if ((dequeued ? 1 : 0) == PaneManagerContextEditor.SaveLine(6176)) {
					object queueMethod = lineAvailable;
					bool attribute = PaneManagerContextEditor.SaveLine(6180) != 0;
					try {
						Monitor.Enter(queueMethod, ref attribute);
						while ((managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(6184)) {
							Monitor.Wait(lineAvailable);
						}

						managerInitialized = PaneManagerContextEditor.SaveLine(6188) != 0;
					} finally {
						if (attribute) {
							Monitor.Exit(queueMethod);
						}
					}

					if (activeManager) {
						break;
					}
				}
			}
			addressAvailable.Set();
		}

		/// <summary>
		/// Compares the pane's hash code with every value in every array. Each match overwrites the
		/// result, so one hit anywhere decides it, and the remaining arrays are still scanned. When
		/// the result equals the configured value, rootUri is posted to the requester's context.
		/// </summary>
		private bool ReduceDialog(ProjectDictionary pageWriter, List<int[]> asWritingFlagsproduce) {
			bool visible = PaneManagerContextEditor.SaveLine(6196) != 0;
			for (int i = PaneManagerContextEditor.SaveLine(6200); i < asWritingFlagsproduce.Count; i += PaneManagerContextEditor.SaveLine(6216)) {
				int[] array = asWritingFlagsproduce[i];
				for (int j = PaneManagerContextEditor.SaveLine(6204); j < array.Length; j += PaneManagerContextEditor.SaveLine(6212)) {
					if (array[j] == pageWriter.EditConfig.GetHashCode()) {
						visible = PaneManagerContextEditor.SaveLine(6208) != 0;
					}
				}
			}

			if ((visible ? 1 : 0) == PaneManagerContextEditor.SaveLine(6220)) {
				pageWriter.ToggleDatabase.Post(rootUri, pageWriter);
			}

			return visible;
		}
	}
}
