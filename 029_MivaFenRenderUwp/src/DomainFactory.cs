using System;

namespace MivaFen.Render.Uwp
{
	internal class DomainFactory
	{
		#region Constructors and destructor

		internal DomainFactory()
			: this(128)
		{
		}

		internal DomainFactory(int handlerInstance)
			: this(handlerInstance, false)
		{
		}

		internal DomainFactory(int handlerInstance, bool keywordsSet)
		{
			this.handlerInstance = new double[handlerInstance];
			// -1 marks an empty stack; the first push moves it to 0.
			wrapperCollection = -1;
			pathInitialized = 0;
			this.keywordsSet = keywordsSet;
		}

		#endregion

		#region Properties

		internal int DisconnectBitmap
		{
			get
			{
				// Top index minus bottom index plus one, e.g. -1 - 0 + 1 = 0 after a reset.
				return (wrapperCollection - pathInitialized + 1);
			}
		}

		#endregion

		#region Methods

		internal void CleanAspect(double handlerInstance)
		{
			if (wrapperCollection + 1 >= this.handlerInstance.Length)
			{
				double[] array = new double[this.handlerInstance.Length + 128];

				Array.Copy(this.handlerInstance, 0, array, 0, this.handlerInstance.Length);

				this.handlerInstance = array;
			}

			wrapperCollection++;

			this.handlerInstance[wrapperCollection] = handlerInstance;
		}

		[System.Runtime.CompilerServices.IndexerName("AddPlugin")]
		internal double this[int index]
		{
			get
			{
				// Counts from the oldest remaining value, not from the array start.
				return handlerInstance[index + pathInitialized];
			}
		}

		internal double FormatDomain()
		{
			if (DisconnectBitmap == 0)
			{
				return 0.0;
			}

			double value = handlerInstance[wrapperCollection];

			wrapperCollection--;

			// Both indices reset once empty, so slots used up from the bottom are reused.
			if (DisconnectBitmap == 0)
			{
				AddMenu();
			}

			return value;
		}

		internal double UnregisterNetwork()
		{
			if (DisconnectBitmap == 0)
			{
				return 0.0;
			}

			return handlerInstance[wrapperCollection];
		}

		internal void ExitDockingPane(int handlerInstance, int itemsSource)
		{
			// A zero count, a zero amount or whole turns leave the order unchanged.
			if (handlerInstance == 0 || itemsSource == 0 || itemsSource % handlerInstance == 0)
			{
				return;
			}

			// C# remainder keeps the sign, so a negative amount takes the else branch. For items a
			// b c (c on top), amount 1 gives c a b and -1 gives b c a.
			itemsSource = itemsSource % handlerInstance;

			double[] windowInstance = new double[handlerInstance];

			if (itemsSource > 0)
			{

				int i = itemsSource;

				for (int j = 0; j < handlerInstance; j++)
				{
					windowInstance[i] = this.handlerInstance[(wrapperCollection - handlerInstance + 1) + j];

					i++;

					if (i >= windowInstance.Length)
					{
						i = 0;
					}
				}
			}
			else
			{
				int i = (windowInstance.Length + itemsSource) - 1;

				for (int j = handlerInstance - 1; j >= 0; j--)
				{
					windowInstance[i] = this.handlerInstance[wrapperCollection - ((handlerInstance - 1) - j)];

					i--;

					if (i < 0)
					{
						i = (windowInstance.Length - 1);
					}
				}
			}

			Array.Copy(windowInstance, 0, this.handlerInstance, (wrapperCollection - windowInstance.Length) + 1, windowInstance.Length);
		}

		internal double CopyDeployment()
		{
			if (DisconnectBitmap == 0)
			{
				return 0;
			}

			double value = handlerInstance[pathInitialized];

			pathInitialized++;

			if (DisconnectBitmap == 0)
			{
				AddMenu();
			}

			return value;
		}

		internal void AddMenu()
		{
			wrapperCollection = -1;
			pathInitialized = 0;
		}

		#endregion

		#region Fields
		double[] handlerInstance;

		int wrapperCollection;
		int pathInitialized;

		bool keywordsSet;

		#endregion
	}
}
