/*
 * Adapts a Stream to a DeploymentEditor that transforms data in chunks, in one of two modes chosen
 * by the StoreEventArgs value. DeployOutline pulls source bytes through a 16384-byte buffer and
 * returns output, TestAssembly pushes caller bytes in and writes output to the stream,
 * RegisterMemory drains what is left and ListCondition ends the editor. On the editor, lockMap,
 * generatorDisposed and nextPath describe the output area, and logPosition, managerInitialized and
 * pathHeader the input.
 */
using System;
using System.IO;

namespace MivaFen.Wpf
{
	internal class StreamFactory
	{
        private DeploymentEditor logPosition;
        /// <summary>
        /// Set once a source read returns 0 bytes; no refills are tried afterwards.
        /// </summary>
        private bool managerInitialized;
        private XmlFileSerializer pathHeader;
		private StoreEventArgs firstWindow;
		private SymbolSite lockMap;
		private byte[] generatorDisposed;
        private Stream addressInstance;
		private ServerAttribute filterMap;
		private int nextPath = 16384;

		internal StreamFactory(Stream logPosition, StoreEventArgs managerInitialized, SymbolSite pathHeader)
		{
            this.pathHeader = XmlFileSerializer.logPosition;
			addressInstance = logPosition;
			firstWindow = managerInitialized;
			lockMap = pathHeader;
			// Creates the editor eagerly and marks its input as empty, so the first read refills.
			SelectControl.pathHeader = 0;
		}

		private DeploymentEditor SelectControl
		{
			get
			{
				if (logPosition == null)
				{
                    logPosition = new DeploymentEditor();
					if (firstWindow == StoreEventArgs.managerInitialized)
					{
                        int a = logPosition.UpdateWindow(true);
					}
					else
					{
                        logPosition.caption = filterMap;
                        logPosition.CleanBuilder(lockMap, true);
					}
				}

				return logPosition;
			}
		}

		private byte[] PrintDisk
		{
			get
			{
				if (generatorDisposed == null)
				{
					generatorDisposed = new byte[nextPath];
				}

				return generatorDisposed;
			}
		}

		/// <summary>
		/// Reads up to pathHeader output bytes into the array at managerInitialized and returns how
		/// many were produced; 0 for an empty request, after the source ended in mode 0, or on any
		/// editor result other than 0 or 1.
		/// </summary>
		internal int DeployOutline(byte[] logPosition, int managerInitialized, int pathHeader)
		{
			if (pathHeader == 0)
			{
				return 0;
			}

			if (this.managerInitialized && firstWindow == 0)
			{
				return 0;
			}

			if (logPosition == null)
			{
                throw new ArgumentNullException(FunctionContext.SearchEditor(76466));
			}

			if (pathHeader < 0)
			{
				throw new ArgumentOutOfRangeException(FunctionContext.SearchEditor(507486));
			}

			if (managerInitialized < logPosition.GetLowerBound(0))
			{
				throw new ArgumentOutOfRangeException(FunctionContext.SearchEditor(85007));
			}

			if (managerInitialized + pathHeader > logPosition.GetLength(0))
			{
				throw new ArgumentOutOfRangeException(FunctionContext.SearchEditor(507486));
			}

			int a = 0;

			this.logPosition.lockMap = logPosition;
            this.logPosition.generatorDisposed = managerInitialized;
            this.logPosition.nextPath = pathHeader;
            this.logPosition.logPosition = PrintDisk;
			do
			{
				// Refill only when the editor has consumed all buffered input.
				if (this.logPosition.pathHeader == 0 && !this.managerInitialized)
				{
					this.logPosition.managerInitialized = 0;
					this.logPosition.pathHeader = addressInstance.Read(generatorDisposed, 0, generatorDisposed.Length);

					if (this.logPosition.pathHeader == 0)
					{
						this.managerInitialized = true;
					}
				}

				a = firstWindow == 0 ? this.logPosition.FindPage(this.pathHeader) : this.logPosition.UncheckGroup(this.pathHeader);

				if (this.managerInitialized && a == -5)
				{
					return 0;
				}

				if (a != 0 && a != 1)
				{
					return 0;
				}

				// Leaves without output only once the source ended or the editor returned 1;
				// otherwise loops while output space remains and the result is 0.
				if ((this.managerInitialized || a == 1) && this.logPosition.nextPath == pathHeader)
				{
					break;
				}
			}
			while (this.logPosition.nextPath > 0 && !this.managerInitialized && a == 0);

			// In mode 0 an ended source with space still free gets one more call with
			// XmlFileSerializer.lockMap.
			if (this.logPosition.nextPath > 0)
			{
				if (this.managerInitialized && firstWindow == 0)
				{
					a = this.logPosition.FindPage(XmlFileSerializer.lockMap);
					if (a != 0 && a != 1)
					{
						return 0;
					}
				}
			}

			a = pathHeader - this.logPosition.nextPath;

			return a;
		}

		/// <summary>
		/// Feeds pathHeader bytes to the editor, writing each produced chunk to the stream, and
		/// returns the input bytes left unconsumed.
		/// </summary>
		internal int TestAssembly(byte[] logPosition, int managerInitialized, int pathHeader)
		{
			if (pathHeader == 0)
			{
				return 0;
			}

			SelectControl.logPosition = logPosition;
            this.logPosition.managerInitialized = managerInitialized;
            this.logPosition.pathHeader = pathHeader;
			bool a = false;

			do
			{
                this.logPosition.lockMap = PrintDisk;
                this.logPosition.generatorDisposed = 0;
                this.logPosition.nextPath = generatorDisposed.Length;
				int b = firstWindow == 0 ? this.logPosition.FindPage(this.pathHeader) : this.logPosition.UncheckGroup(this.pathHeader);

				if (b != 0 && b != 1)
				{
					return 0;
				}

				addressInstance.Write(generatorDisposed, 0, generatorDisposed.Length - this.logPosition.nextPath);
				// Done when input is used up with the buffer not full, or a pass produced nothing.
				a = (this.logPosition.pathHeader == 0 && this.logPosition.nextPath != 0) || generatorDisposed.Length - this.logPosition.nextPath == 0;
			}
			while (!a);
			return this.logPosition.pathHeader;
		}

		/// <summary>
		/// Drains remaining output with XmlFileSerializer.lockMap until a pass leaves the buffer
		/// partly free with no input, or produces nothing; returns at once if no editor exists.
		/// </summary>
		internal void RegisterMemory()
		{
			if (logPosition == null)
			{
				return;
			}

			bool hasPage = false;
			do
			{
				logPosition.lockMap = PrintDisk;
				logPosition.generatorDisposed = 0;
				logPosition.nextPath = generatorDisposed.Length;
				int a = firstWindow == 0 ? logPosition.FindPage(XmlFileSerializer.lockMap) : logPosition.UncheckGroup(XmlFileSerializer.lockMap);

				if (a != 1 && a != 0)
				{
					return;
				}

				if ((generatorDisposed.Length - logPosition.nextPath) > 0)
				{
					addressInstance.Write(generatorDisposed, 0, generatorDisposed.Length - logPosition.nextPath);
				}

				hasPage = (logPosition.pathHeader == 0 && logPosition.nextPath != 0) || generatorDisposed.Length - logPosition.nextPath == 0;
			}
			while (!hasPage);
		}

		/// <summary>
		/// Ends the editor with the call matching its mode and drops it; a later TestAssembly
		/// creates a new one through SelectControl.
		/// </summary>
		internal void ListCondition()
		{
			if (SelectControl == null)
			{
				return;
			}

			if (firstWindow == 0)
			{
				int a = logPosition.UncheckEditor();
			}
			else
			{
				int a = logPosition.CleanContext();
			}

			logPosition = null;
		}
	}
}
