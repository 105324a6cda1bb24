/*
 * Blends a source into a destination pixel buffer in place, under an 8-bit coverage mask, and
 * keeps two small state holders used around that rendering. CommandInvoker declares ten overloads
 * covering five destination layouts: packed 32-bit ints, and byte buffers of 4, 2, 1 and 3 bytes
 * per pixel. ClientCollection and BookmarkInfo override these overloads with two different blend
 * formulas. Each overload takes a destination offset, a pixel count, a source and a mask array
 * with its own offset, and the source is either a per-pixel buffer or one packed int color.
 * SymbolHelper keeps a point array that DeployMethod copies and maps through a PdfMatrix, and
 * GroupFactory carries a blend mode that starts at Normal.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using BlendMode=MivaFen.Graphics.PdfBlendMode;
using BoundingBox=MivaFen.Rendering.Core.BoundingBox;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Plain state holder: every property reads and writes one backing field with no checks. Arrays
	/// assigned through the properties are stored by reference, so later changes by the caller show
	/// up here.
	/// </summary>
	internal class SymbolHelper
	{
		public SymbolHelper(){}

		ConnectionHelper containerEnabled;
		/// <summary>
		/// Set by BuildActivity from ConnectionHelper.AddMemory; it stays null when that call
		/// throws.
		/// </summary>
		internal ConnectionHelper CopyPage
		{
			get { return this.containerEnabled; }
			set	{ this.containerEnabled = value; }
		}	

		bool lockList;
		internal bool PublishTemplate
		{
			get { return this.lockList; }
			set	{ this.lockList = value; }
		}

		bool activeUri;
		internal bool QuoteSymbol
		{
			get { return this.activeUri; }
			set	{ this.activeUri = value; }
		}

		bool userDataPosition;
		internal bool DeleteDrive
		{
			get { return this.userDataPosition; }
			set	{ this.userDataPosition = value; }
		}

		/// <summary>
		/// Flat array of coordinates that DeployMethod hands to PdfMatrix.TransformPoints; it must
		/// be non-null before DeployMethod runs.
		/// </summary>
		double[] propStoreInitialized;
		internal double[] CopyStore
		{
			get { return this.propStoreInitialized; }
			set	{ this.propStoreInitialized = value; }
		}

		bool urlSet;
		internal bool JoinMenuItem
		{
			get { return this.urlSet; }
			set	{ this.urlSet = value; }
		}
		BoundingBox[] variableInitialized;
		internal BoundingBox[] DeployStub
		{
			get { return this.variableInitialized; }
			set	{ this.variableInitialized = value; }
		}

		int[] userDataInstance;
		internal int[] ResolveTextFile
		{
			get { return this.userDataInstance; }
			set	{ this.userDataInstance = value; }
		}
		/// <summary>
		/// Returns a fresh clone of CopyStore with its points mapped through methodNameTemplate, so
		/// the stored points stay as they were and each call starts from the same originals. The
		/// array passed as methodNameWorking is replaced by the clone rather than filled, so
		/// callers must use the return value. A null CopyStore makes Clone throw
		/// NullReferenceException.
		/// </summary>
		internal double[] DeployMethod (
			int event_,
			PdfMatrix methodNameTemplate,
			double[] methodNameWorking)
		{
			methodNameWorking = (double[])this.propStoreInitialized.Clone ();
			methodNameTemplate.TransformPoints (methodNameWorking);
			return methodNameWorking;
		}
		/// <summary>
		/// Passes the stream, both strings, the int and the last two bools on to
		/// ConnectionHelper.AddMemory, while the first bool goes only into JoinMenuItem.
		/// PublishTemplate, QuoteSymbol and DeleteDrive stay false and all three arrays stay null.
		/// </summary>
		internal static SymbolHelper BuildActivity (
			System.IO.Stream containerEnabled,
			string lockList,
			string activeUri,
			int userDataPosition,
			bool propStoreInitialized,
			bool urlSet,
			bool variableInitialized
			)
		{
			SymbolHelper toolbar_ = new SymbolHelper ();
			// Any exception from AddMemory is caught and dropped, so the returned object can carry
			// a null CopyPage and callers have to check for it instead of expecting an exception.
			try {
				toolbar_.CopyPage = ConnectionHelper.AddMemory (containerEnabled, lockList,
					activeUri, userDataPosition, urlSet, variableInitialized);
			}
			catch {
				;
			}
			// Placed after the try block so the flag is set whether or not AddMemory succeeded.
			toolbar_.JoinMenuItem = propStoreInitialized;
			return toolbar_;
		}
	}

	internal class GroupFactory
	{
		internal string containerEnabled;
		internal ActivatorToken lockList;
		internal BlendMode activeUri;

		/// <summary>
		/// Starts with the Normal blend mode; the string and the token stay null until assigned.
		/// </summary>
		internal GroupFactory ()
		{
			activeUri = BlendMode.Normal;
		}

		/// <summary>
		/// Copies the token through ActivatorToken's own constructor and copies the blend mode;
		/// containerEnabled is left null in the copy. A null argument throws
		/// NullReferenceException.
		/// </summary>
		internal GroupFactory (GroupFactory containerEnabled)
		{
			lockList = new ActivatorToken (containerEnabled.lockList);
			activeUri= containerEnabled.activeUri;
		}
	}

	/// <summary>
	/// Base for the blend loops. The seven-argument form takes destination, destination offset,
	/// pixel count, source buffer, source offset, mask and mask offset. The six-argument form
	/// replaces the source buffer and its offset with one packed int color used for every pixel.
	/// Every method here throws NotSupportedException except the six-argument RebuildNode, so a
	/// subclass that leaves an overload out fails at that call.
	/// </summary>
	class CommandInvoker
	{
		internal virtual void ListDomain (int [] containerEnabled, int lockList, int activeUri,
			int [] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			throw new NotSupportedException ();
		}

		internal virtual void ListDomain (int [] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// ListDomain on byte buffers uses 4 bytes per destination pixel, including an alpha byte.
		/// </summary>
		internal virtual void ListDomain (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			throw new NotSupportedException ();
		}

		internal virtual void ListDomain (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// JoinPackage uses 1 byte per destination pixel and, in this form, 2 source bytes per
		/// pixel.
		/// </summary>
		internal virtual void JoinPackage (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			throw new NotSupportedException ();
		}

		internal virtual void JoinPackage (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// ListLine uses 2 bytes per destination pixel: a value and its alpha.
		/// </summary>
		internal virtual void ListLine (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			throw new NotSupportedException ();
		}

		internal virtual void ListLine (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// RebuildNode uses 3 bytes per destination pixel with no alpha, and 4 source bytes per
		/// pixel.
		/// </summary>
		internal virtual void RebuildNode (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// Left empty, so on a subclass without an override this call leaves the destination
		/// unchanged instead of throwing.
		/// </summary>
		internal virtual void RebuildNode (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
		}
	}

	/// <summary>
	/// Straight-alpha source-over blending. Each color becomes old*(1-w) + source*w, with w built
	/// from source alpha times mask. Where the destination has an alpha, that alpha becomes Sa + Da
	/// - Sa*Da. Overrides all ten base overloads.
	/// </summary>
	class ClientCollection : CommandInvoker
	{
		/// <summary>
		/// Packed ARGB ints on both sides. lockList, propStoreInitialized and variableInitialized
		/// serve as running cursors, each advancing by one per pixel.
		/// </summary>
		internal override void ListDomain (int [] containerEnabled, int lockList, int activeUri,
			int [] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte A,R,G,B;
			byte ROverlay,GOverlay,BOverlay,AMask;
			double alphaRatio,beta,alphaFactor;

			for (int i=0;i<activeUri;i++,lockList++,propStoreInitialized++,variableInitialized++)
			{
				// Source alpha is scaled by the mask with (a*m+255)>>8, which keeps 0 at 0 and 255
				// at 255. For example, a=255 and m=128 give (32640+255)>>8 = 128. Zero skips the
				// pixel, and 255 copies the source int unchanged.
				AMask=(byte)(((((userDataPosition[propStoreInitialized]>>24)&0xff)*urlSet[variableInitialized])+255)>>8);
				if (AMask==0) continue;
				if (AMask!=0xff) {

					ROverlay=(byte)((userDataPosition[propStoreInitialized]>>16)&0xff);
					GOverlay=(byte)((userDataPosition[propStoreInitialized]>>8)&0xff);
					BOverlay=(byte)(userDataPosition[propStoreInitialized]&0xff);

					A=(byte)((containerEnabled[lockList]>>24)&0xff);
					R=(byte)((containerEnabled[lockList]>>16)&0xff);
					G=(byte)((containerEnabled[lockList]>>8)&0xff);
					B=(byte)(containerEnabled[lockList]&0xff);
					alphaRatio=AMask/255.0;
					// For a non-opaque destination, the new alpha is Sa + Da - Sa*Da and the
					// source weight becomes Sa divided by it. With Da = 0 the weight is 1, so the
					// color is taken wholly from the source. Example: A=128 and AMask=128 give
					// 0.502 + 0.502 - 0.252 = 0.752, stored as (byte)191.75 = 191. alphaFactor is
					// at least Sa, which is nonzero here, so the division never divides by zero.
					if (A!=0xff)
					{
						alphaFactor=(A/255.0);
						alphaFactor=(alphaFactor+alphaRatio)-(alphaFactor*alphaRatio);
						A=(byte)(alphaFactor*255);
						alphaRatio=alphaRatio/alphaFactor;
					}

					// Each channel is mixed linearly and truncated to a byte by the cast.
					beta=1.0-alphaRatio;

					B=(byte)((B*beta)+(BOverlay*alphaRatio));
					G=(byte)((G*beta)+(GOverlay*alphaRatio));
					R=(byte)((R*beta)+(ROverlay*alphaRatio));
					containerEnabled[lockList]=(A<<24)+(R<<16)+(G<<8)+B; }
				else containerEnabled[lockList]=userDataPosition[propStoreInitialized];

				
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color. Its channels are unpacked once before the loop,
		/// so only the mask changes per pixel. Full coverage stores userDataPosition as is.
		/// </summary>
		internal override void ListDomain (int [] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte A,R,G,B;
			byte ROverlay= (byte)((userDataPosition>>16)&0xff);
			byte GOverlay= (byte)((userDataPosition>>8)&0xff);
			byte BOverlay= (byte)(userDataPosition&0xff);
			byte AOverlay=(byte)((userDataPosition>>24)&0xff);
			byte AMask;
			double alphaRatio,beta,alphaFactor;
			for (int i=0;i<activeUri;i++,lockList++,urlSet++)
			{
				AMask=(byte)((AOverlay*propStoreInitialized[urlSet]+255)>>8);
				if (AMask==0) continue;
				if (AMask!=0xff) {
					A=(byte)((containerEnabled[lockList]>>24)&0xff);
					R=(byte)((containerEnabled[lockList]>>16)&0xff);
					G=(byte)((containerEnabled[lockList]>>8)&0xff);
					B=(byte)(containerEnabled[lockList]&0xff);
					alphaRatio=AMask/255.0;
					if (A!=0xff) {
						alphaFactor=(A/255.0);
						alphaFactor=(alphaFactor+alphaRatio)-(alphaFactor*alphaRatio);
						A=(byte)(alphaFactor*255);
						alphaRatio=alphaRatio/alphaFactor;
					}
					beta=1.0-alphaRatio;
					B=(byte)((B*beta)+(BOverlay*alphaRatio));
					G=(byte)((G*beta)+(GOverlay*alphaRatio));
					R=(byte)((R*beta)+(ROverlay*alphaRatio));
					containerEnabled[lockList]=(A<<24)+(R<<16)+(G<<8)+B; }
				else containerEnabled[lockList]=userDataPosition;
			}
			
		}

		/// <summary>
		/// Both buffers are read as B,G,R,A at offsets 0 to 3. The pixel cursors advance by four
		/// and the mask cursor by one.
		/// </summary>
		internal override void ListDomain (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte A,R,G,B;
			byte AOverlay,ROverlay,GOverlay,BOverlay,AMask;
			double alphaRatio,beta,alphaFactor;

			for (int i=0;i<activeUri;i++,lockList+=4,propStoreInitialized+=4,variableInitialized++)
			{
				// A zero mask or zero source alpha leaves the pixel untouched. Full coverage has
				// no shortcut: it still goes through the mix, where a weight of 1 returns the
				// source color.
				if (urlSet[variableInitialized]==0) continue;
				AOverlay=userDataPosition[propStoreInitialized+3];
				if (AOverlay==0) continue;
				BOverlay=(byte)userDataPosition[propStoreInitialized];
				GOverlay=(byte)userDataPosition[propStoreInitialized+1];
				ROverlay=(byte)userDataPosition[propStoreInitialized+2];

				B=(byte)containerEnabled[lockList];
				G=(byte)containerEnabled[lockList+1];
				R=(byte)containerEnabled[lockList+2];
				A=(byte)containerEnabled[lockList+3];
				AMask=urlSet[variableInitialized];
				// Here the weight is mask/255 times alpha/255 in floating point, rather than the
				// integer (a*m+255)>>8 step used by the packed-int overloads.
				alphaRatio=(AMask/255.0)*(AOverlay/255.0);
				if (A!=0xff)
				{
					alphaFactor=(A/255.0);
					alphaFactor=(alphaFactor+alphaRatio)-(alphaFactor*alphaRatio);
					A=(byte)(alphaFactor*255);
					alphaRatio=alphaRatio/alphaFactor;
				}


				beta=1.0-alphaRatio;
				B=(byte)((B*beta)+(BOverlay*alphaRatio));
				G=(byte)((G*beta)+(GOverlay*alphaRatio));
				R=(byte)((R*beta)+(ROverlay*alphaRatio));
				containerEnabled[lockList]=B;
				containerEnabled[lockList+1]=G;
				containerEnabled[lockList+2]=R;
				containerEnabled[lockList+3]=A;
			}

		}

		/// <summary>
		/// The destination bytes are read and written here as R,G,B,A, while the color comes from a
		/// packed ARGB int.
		/// </summary>
		internal override void ListDomain (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte A,R,G,B;
			byte ROverlay= (byte)((userDataPosition>>16)&0xff);
			byte GOverlay= (byte)((userDataPosition>>8)&0xff);
			byte BOverlay= (byte)(userDataPosition&0xff);
			byte AOverlay;
			double alphaRatio,beta,alphaFactor;

			for (int i=0;i<activeUri;i++,lockList+=4,urlSet++)
			{
				if (propStoreInitialized[urlSet]==0) continue;
		
				AOverlay=(byte)((userDataPosition>>24)&0xff);
				if (AOverlay==0) continue;
				// Source alpha is scaled by the mask with the same rounding. A result of 255
				// writes the color and alpha 255 directly and moves on.
				AOverlay=(byte)((AOverlay*propStoreInitialized[urlSet]+255)>>8);
				if (AOverlay==0xff) {
					containerEnabled[lockList]=ROverlay;
					containerEnabled[lockList+1]=GOverlay;
					containerEnabled[lockList+2]=BOverlay;
					containerEnabled[lockList+3]=AOverlay;
					continue;
				}

				R=(byte)containerEnabled[lockList];
				G=(byte)containerEnabled[lockList+1];
				B=(byte)containerEnabled[lockList+2];
				A=(byte)containerEnabled[lockList+3];
				alphaRatio=AOverlay/255.0;
				
				if (A!=0xff)
				{
					alphaFactor=(A/255.0);
					alphaFactor=(alphaFactor+alphaRatio)-(alphaFactor*alphaRatio);
					A=(byte)(alphaFactor*255);
					alphaRatio=alphaRatio/alphaFactor;
				}


				beta=1.0-alphaRatio;
				B=(byte)((B*beta)+(BOverlay*alphaRatio));
				G=(byte)((G*beta)+(GOverlay*alphaRatio));
				R=(byte)((R*beta)+(ROverlay*alphaRatio));
				containerEnabled[lockList]=R;
				containerEnabled[lockList+1]=G;
				containerEnabled[lockList+2]=B;
				containerEnabled[lockList+3]=A;
			}
		}

		/// <summary>
		/// 1-byte destination with no alpha, and a 2-byte source of value then alpha. The byte
		/// becomes old*(1-w) + value*w with w = mask/255 * alpha/255, and nothing else is stored.
		/// Example: old 100, value 200, mask 255 and alpha 128 give 49.8 + 100.4, stored as 150.
		/// </summary>
		internal override void JoinPackage (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte A,AOverlay,AMask;
			double alphaRatio,beta;

			for (int i=0;i<activeUri;i++,lockList++,propStoreInitialized+=2,variableInitialized++)
			{
				if (urlSet[variableInitialized]==0) continue;
				AOverlay=userDataPosition[propStoreInitialized+1];
				if (AOverlay==0) continue;
				AMask=urlSet[variableInitialized];
				
				A=containerEnabled[lockList];
				
				alphaRatio=(AMask/255.0)*(AOverlay/255.0);
				beta=1.0-alphaRatio;
				
				A=(byte)((A*beta)+(userDataPosition[propStoreInitialized]*alphaRatio));
				
				containerEnabled[lockList]=A;
			}
		}

		/// <summary>
		/// The packed value keeps the alpha in bits 8-15 and the value in bits 0-7, and the higher
		/// bits are ignored. A zero alpha returns before the loop, so nothing is written.
		/// </summary>
		internal override void JoinPackage (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte AOverlay,A;
			byte AMask;
			double alphaRatio,beta;
			byte ROverlay= (byte)((userDataPosition>>8)&0xff);
			byte AVOverlay= (byte)(userDataPosition&0xff);

			AOverlay=ROverlay;
			if (AOverlay==0) return;
			for (int i=0;i<activeUri;i++,lockList++,urlSet++)
			{
				AMask=propStoreInitialized[urlSet];
				if (AMask==0) continue;

				A=containerEnabled[lockList];

				alphaRatio=(AMask/255.0)*(AOverlay/255.0);
				beta=1.0-alphaRatio;
				A=(byte)((A*beta)+(AVOverlay*alphaRatio));
				
				containerEnabled[lockList]=A;
			}
		}

		/// <summary>
		/// Both buffers hold value then alpha, addressed as offset + 2*i, so lockList and
		/// propStoreInitialized stay fixed and only the mask cursor moves. The value is mixed and
		/// the alpha combined exactly as in the 4-byte overloads.
		/// </summary>
		internal override void ListLine (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte S,A,AOverlay,AMask;
			double alphaRatio,beta,alphaFactor;

			for (int i=0;i<activeUri;i++,variableInitialized++)
			{
				if (urlSet[variableInitialized]==0) continue;
				AOverlay=userDataPosition[2*i+propStoreInitialized+1];

				if (AOverlay==0) continue;

				S=userDataPosition[2*i+propStoreInitialized];

				A=containerEnabled[lockList+2*i+1];
				AMask=urlSet[variableInitialized];
				alphaRatio=(AMask/255.0)*(AOverlay/255.0);
				if (A!=0xff)
				{
					alphaFactor=(A/255.0);
					alphaFactor=(alphaFactor+alphaRatio)-(alphaFactor*alphaRatio);
					A=(byte)(alphaFactor*255);
					alphaRatio=alphaRatio/alphaFactor;
				}

				beta=1.0-alphaRatio;
				S=(byte)((containerEnabled[lockList+2*i]*beta)+(S*alphaRatio));
				containerEnabled[lockList+2*i]=S;
				containerEnabled[lockList+2*i+1]=A;
				
			}
		}

		/// <summary>
		/// Bits 8-15 of the packed value are the alpha and bits 0-7 the value. With a zero alpha,
		/// the check inside the loop skips every pixel.
		/// </summary>
		internal override void ListLine (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte S,A;
			byte AMask;
			double alphaRatio,beta,alphaFactor;
			byte SOverlay= (byte)((userDataPosition>>8)&0xff);
			byte AVOverlay= (byte)(userDataPosition&0xff);

			for (int i=0;i<activeUri;i++,urlSet++)
			{
				
				if (propStoreInitialized[urlSet]==0) continue;
				if (SOverlay==0) continue;
				S=containerEnabled[lockList+2*i];
				
				A=containerEnabled[lockList+2*i+1];
				AMask=propStoreInitialized[urlSet];
				alphaRatio=(AMask/255.0)*(SOverlay/255.0);
				if (A!=0xff)
				{
					alphaFactor=(A/255.0);
					alphaFactor=(alphaFactor+alphaRatio)-(alphaFactor*alphaRatio);
					A=(byte)(alphaFactor*255);
					alphaRatio=alphaRatio/alphaFactor;
				}

				beta=1.0-alphaRatio;
				S=(byte)((containerEnabled[lockList+2*i]*beta)+(AVOverlay*alphaRatio));
				containerEnabled[lockList+2*i]=S;
				containerEnabled[lockList+2*i+1]=A;
			}
		}

		/// <summary>
		/// Source bytes 0 to 3 are read as B,G,R,A and destination bytes as B,G,R, all addressed by
		/// i from fixed offsets. Only the colors are mixed, since there is no destination alpha to
		/// update.
		/// </summary>
		internal override void RebuildNode (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte R,G,B;
			byte RBackdrop,GBackdrop,BBackdrop,AOverlay,AMask;
			double alphaRatio,beta;

			for (int i=0;i<activeUri;i++,variableInitialized++)
			{
				if (urlSet[variableInitialized]==0) continue;
				AOverlay=userDataPosition[4*i+propStoreInitialized+3];
				if (AOverlay==0) continue;
				RBackdrop=userDataPosition[4*i+propStoreInitialized+2];
				GBackdrop=userDataPosition[4*i+propStoreInitialized+1];
				BBackdrop=userDataPosition[4*i+propStoreInitialized];

				B=containerEnabled[lockList+3*i];
				G=containerEnabled[lockList+3*i+1];
				R=containerEnabled[lockList+3*i+2];
				AMask=urlSet[variableInitialized];
				alphaRatio=(AMask/255.0)*(AOverlay/255.0);
				beta=1.0-alphaRatio;
				B=(byte)((B*beta)+(BBackdrop*alphaRatio));
				G=(byte)((G*beta)+(GBackdrop*alphaRatio));
				R=(byte)((R*beta)+(RBackdrop*alphaRatio));
				containerEnabled[lockList+3*i]=B;
				containerEnabled[lockList+3*i+1]=G;
				containerEnabled[lockList+3*i+2]=R;

			}

		}

		/// <summary>
		/// The destination is read and written as R,G,B here, and the alpha comes from bits 24-31
		/// of the color.
		/// </summary>
		internal override void RebuildNode (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte R,G,B;
			byte AOverlay= (byte)((userDataPosition>>24)&0xff);
			byte AMask;
			double alphaRatio,beta;
			byte ROverlay= (byte)((userDataPosition>>16)&0xff);
			byte GOverlay= (byte)((userDataPosition>>8)&0xff);
			byte BOverlay= (byte)(userDataPosition&0xff);

			for (int i=0;i<activeUri;i++,urlSet++)
			{
				if (propStoreInitialized[urlSet]==0) continue;
				if (AOverlay==0) continue;
				R=containerEnabled[lockList+3*i];
				G=containerEnabled[lockList+3*i+1];
				B=containerEnabled[lockList+3*i+2];
				AMask=propStoreInitialized[urlSet];

				alphaRatio=(AMask/255.0)*(AOverlay/255.0);
				beta=1.0-alphaRatio;
				B=(byte)((B*beta)+(BOverlay*alphaRatio));
				G=(byte)((G*beta)+(GOverlay*alphaRatio));
				R=(byte)((R*beta)+(ROverlay*alphaRatio));
				
				containerEnabled[lockList+3*i]=R;
				containerEnabled[lockList+3*i+1]=G;
				containerEnabled[lockList+3*i+2]=B;
			}
		}
	}

	/// <summary>
	/// Hard-light blending in premultiplied integer form. For each channel, if 2*Sc &lt; Sa the
	/// result is 2*Sc*Dc + Sc*(1-Da) + Dc*(1-Sa). Otherwise it is Sa*Da - 2*(Da-Dc)*(Sa-Sc) +
	/// Sc*(1-Da) + Dc*(1-Sa). Values are in 0-255 units and brought back to that range with
	/// &gt;&gt;8. ListLine is not overridden, so those calls throw NotSupportedException from
	/// CommandInvoker.
	/// </summary>
	class BookmarkInfo : CommandInvoker
	{
		/// <summary>
		/// Packed ARGB ints on both sides, addressed as offset + i, so the offset parameters never
		/// change.
		/// </summary>
		internal override void ListDomain (int [] containerEnabled, int lockList, int activeUri,
			int [] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte A,R,G,B;
			byte AOverlay,ROverlay,GOverlay,BOverlay;
			for (int i=0;i<activeUri;i++)
			{

				if (urlSet[variableInitialized+i]==0) 
					continue;
				AOverlay=(byte)((userDataPosition[propStoreInitialized+i]>>24)&0xff);
				ROverlay=(byte)((userDataPosition[propStoreInitialized+i]>>16)&0xff);
				GOverlay=(byte)((userDataPosition[propStoreInitialized+i]>>8)&0xff);
				BOverlay=(byte)(userDataPosition[propStoreInitialized+i]&0xff);
				// Below full coverage, color and alpha alike are scaled by the mask with
				// (x*m+255)>>8, which is what lets them be treated as premultiplied. For example,
				// m=128 turns 200 into 100. At 255 they pass through unchanged.
				if (urlSet[variableInitialized+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*urlSet[variableInitialized+i])+255)>>8);
					ROverlay=(byte)(((ROverlay*urlSet[variableInitialized+i])+255)>>8);
					GOverlay=(byte)(((GOverlay*urlSet[variableInitialized+i])+255)>>8);
					BOverlay=(byte)(((BOverlay*urlSet[variableInitialized+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				A=(byte)((containerEnabled[lockList+i]>>24)&0xff);
				R=(byte)((containerEnabled[lockList+i]>>16)&0xff);
				G=(byte)((containerEnabled[lockList+i]>>8)&0xff);
				B=(byte)(containerEnabled[lockList+i]&0xff); 
				
						{
							// InvA and InvAOverlayTemp are 255-Da and 255-Sa, standing in for
							// (1-Da) and (1-Sa). With both alphas at 255: ROverlay 64 with R 200
							// takes the first branch, 2*64*200 = 25600 and >>8 gives 100. ROverlay
							// 200 with R 100 takes the second, 65025 - 2*155*55 + 255 = 48230 and
							// >>8 gives 188.
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							R=(byte)(((2*ROverlay<AOverlay)?(2*ROverlay*R+ROverlay*InvA+R*InvAOverlayTemp):(AOverlayxA)-2*(A-R)*(AOverlay-ROverlay)+ROverlay*InvA+R*InvAOverlayTemp+255)>>8); 
							G=(byte)(((2*GOverlay<AOverlay)?(2*GOverlay*G+GOverlay*InvA+G*InvAOverlayTemp):(AOverlayxA)-2*(A-G)*(AOverlay-GOverlay)+GOverlay*InvA+G*InvAOverlayTemp+255)>>8); 
							B=(byte)(((2*BOverlay<AOverlay)?(2*BOverlay*B+BOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-BOverlay)+BOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							// Computed after the three channels because they need the old
							// destination alpha. Example: 128 and 128 give 256 - ((16384+255)>>8)
							// = 192.
							A=(byte)(AOverlay+A-((AOverlay*A+255)>>8)); 
							containerEnabled[lockList+i]=(A<<24)+(R<<16)+(G<<8)+B; 
						}
					
				}
			}

		/// <summary>
		/// The packed color is unpacked inside the loop, so each pixel's mask scaling starts from
		/// the unscaled components.
		/// </summary>
		internal override void ListDomain (int [] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte A,R,G,B;
			byte AOverlay,ROverlay,GOverlay,BOverlay;
			for (int i=0;i<activeUri;i++)
			{
				
				if (propStoreInitialized[urlSet+i]==0) 
					continue;
				AOverlay=(byte)((userDataPosition>>24)&0xff);
				ROverlay=(byte)((userDataPosition>>16)&0xff);
				GOverlay=(byte)((userDataPosition>>8)&0xff);
				BOverlay=(byte)(userDataPosition&0xff);
				if (propStoreInitialized[urlSet+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*propStoreInitialized[urlSet+i])+255)>>8);
					ROverlay=(byte)(((ROverlay*propStoreInitialized[urlSet+i])+255)>>8);
					GOverlay=(byte)(((GOverlay*propStoreInitialized[urlSet+i])+255)>>8);
					BOverlay=(byte)(((BOverlay*propStoreInitialized[urlSet+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				A=(byte)((containerEnabled[lockList+i]>>24)&0xff);
				R=(byte)((containerEnabled[lockList+i]>>16)&0xff);
				G=(byte)((containerEnabled[lockList+i]>>8)&0xff);
				B=(byte)(containerEnabled[lockList+i]&0xff);
				
						{
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							R=(byte)(((2*ROverlay<AOverlay)?(2*ROverlay*R+ROverlay*InvA+R*InvAOverlayTemp):(AOverlayxA)-2*(A-R)*(AOverlay-ROverlay)+ROverlay*InvA+R*InvAOverlayTemp+255)>>8); 
							G=(byte)(((2*GOverlay<AOverlay)?(2*GOverlay*G+GOverlay*InvA+G*InvAOverlayTemp):(AOverlayxA)-2*(A-G)*(AOverlay-GOverlay)+GOverlay*InvA+G*InvAOverlayTemp+255)>>8); 
							B=(byte)(((2*BOverlay<AOverlay)?(2*BOverlay*B+BOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-BOverlay)+BOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							A=(byte)(AOverlay+A-((AOverlay*A+255)>>8)); 
							containerEnabled[lockList+i]=(A<<24)+(R<<16)+(G<<8)+B; 
						}
					
				}
			}

		/// <summary>
		/// Both buffers are read as R,G,B,A at offsets 4*i to 4*i+3 from their fixed offsets.
		/// </summary>
		internal override void ListDomain (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte A,R,G,B;
			byte AOverlay,ROverlay,GOverlay,BOverlay;
			for (int i=0;i<activeUri;i++)
			{
				if (urlSet[variableInitialized+i]==0) 
					continue;
				ROverlay=(byte)userDataPosition[propStoreInitialized+4*i];
				GOverlay=(byte)userDataPosition[propStoreInitialized+4*i+1];
				BOverlay=(byte)userDataPosition[propStoreInitialized+4*i+2];
				AOverlay=(byte)userDataPosition[propStoreInitialized+4*i+3];
				if (urlSet[variableInitialized+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*urlSet[variableInitialized+i])+255)>>8);
					ROverlay=(byte)(((ROverlay*urlSet[variableInitialized+i])+255)>>8);
					GOverlay=(byte)(((GOverlay*urlSet[variableInitialized+i])+255)>>8);
					BOverlay=(byte)(((BOverlay*urlSet[variableInitialized+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				R=(byte)containerEnabled[lockList+4*i];
				G=(byte)containerEnabled[lockList+4*i+1];
				B=(byte)containerEnabled[lockList+4*i+2];
				A=(byte)containerEnabled[lockList+4*i+3];
				
						{
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							R=(byte)(((2*ROverlay<AOverlay)?(2*ROverlay*R+ROverlay*InvA+R*InvAOverlayTemp):(AOverlayxA)-2*(A-R)*(AOverlay-ROverlay)+ROverlay*InvA+R*InvAOverlayTemp+255)>>8); 
							G=(byte)(((2*GOverlay<AOverlay)?(2*GOverlay*G+GOverlay*InvA+G*InvAOverlayTemp):(AOverlayxA)-2*(A-G)*(AOverlay-GOverlay)+GOverlay*InvA+G*InvAOverlayTemp+255)>>8); 
							B=(byte)(((2*BOverlay<AOverlay)?(2*BOverlay*B+BOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-BOverlay)+BOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							A=(byte)(AOverlay+A-((AOverlay*A+255)>>8)); 
							containerEnabled[lockList+4*i]=R; 
							containerEnabled[lockList+4*i+1]=G; 
							containerEnabled[lockList+4*i+2]=B; 
							containerEnabled[lockList+4*i+3]=A;
						}
					
				}
			}

		/// <summary>
		/// The destination is taken as R,G,B,A, and the color comes from a packed ARGB int.
		/// </summary>
		internal override void ListDomain (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte A,R,G,B;
			byte AOverlay,ROverlay,GOverlay,BOverlay;
			for (int i=0;i<activeUri;i++)
			{
				if (propStoreInitialized[urlSet+i]==0) 
					continue;
				AOverlay=(byte)((userDataPosition>>24)&0xff);
				ROverlay=(byte)((userDataPosition>>16)&0xff);
				GOverlay=(byte)((userDataPosition>>8)&0xff);
				BOverlay=(byte)(userDataPosition&0xff);
				if (propStoreInitialized[urlSet+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*propStoreInitialized[urlSet+i])+255)>>8);
					ROverlay=(byte)(((ROverlay*propStoreInitialized[urlSet+i])+255)>>8);
					GOverlay=(byte)(((GOverlay*propStoreInitialized[urlSet+i])+255)>>8);
					BOverlay=(byte)(((BOverlay*propStoreInitialized[urlSet+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				R=(byte)containerEnabled[lockList+4*i];
				G=(byte)containerEnabled[lockList+4*i+1];
				B=(byte)containerEnabled[lockList+4*i+2];
				A=(byte)containerEnabled[lockList+4*i+3];
				
						{
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							R=(byte)(((2*ROverlay<AOverlay)?(2*ROverlay*R+ROverlay*InvA+R*InvAOverlayTemp):(AOverlayxA)-2*(A-R)*(AOverlay-ROverlay)+ROverlay*InvA+R*InvAOverlayTemp+255)>>8); 
							G=(byte)(((2*GOverlay<AOverlay)?(2*GOverlay*G+GOverlay*InvA+G*InvAOverlayTemp):(AOverlayxA)-2*(A-G)*(AOverlay-GOverlay)+GOverlay*InvA+G*InvAOverlayTemp+255)>>8); 
							B=(byte)(((2*BOverlay<AOverlay)?(2*BOverlay*B+BOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-BOverlay)+BOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							A=(byte)(AOverlay+A-((AOverlay*A+255)>>8)); 
							containerEnabled[lockList+4*i]=R; 
							containerEnabled[lockList+4*i+1]=G; 
							containerEnabled[lockList+4*i+2]=B; 
							containerEnabled[lockList+4*i+3]=A;
						}
					
				}

		}

		/// <summary>
		/// 3-byte R,G,B destination with a 4-byte R,G,B,A source.
		/// </summary>
		internal override void RebuildNode (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			// Fixing A at 255 treats the backdrop as opaque: InvA is 0, so every Sc*(1-Da) term
			// drops out, and no alpha is written back.
			byte A=0xff;
			byte R,G,B;
			byte AOverlay,ROverlay,GOverlay,BOverlay;
			for (int i=0;i<activeUri;i++)
			{
				
				if (urlSet[variableInitialized+i]==0) 
					continue;
				ROverlay=(byte)userDataPosition[propStoreInitialized+4*i];
				GOverlay=(byte)userDataPosition[propStoreInitialized+4*i+1];
				BOverlay=(byte)userDataPosition[propStoreInitialized+4*i+2];
				AOverlay=(byte)userDataPosition[propStoreInitialized+4*i+3];
				if (urlSet[variableInitialized+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*urlSet[variableInitialized+i])+255)>>8);
					ROverlay=(byte)(((ROverlay*urlSet[variableInitialized+i])+255)>>8);
					GOverlay=(byte)(((GOverlay*urlSet[variableInitialized+i])+255)>>8);
					BOverlay=(byte)(((BOverlay*urlSet[variableInitialized+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				R=(byte)containerEnabled[lockList+3*i];
				G=(byte)containerEnabled[lockList+3*i+1];
				B=(byte)containerEnabled[lockList+3*i+2];
				{
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							R=(byte)(((2*ROverlay<AOverlay)?(2*ROverlay*R+ROverlay*InvA+R*InvAOverlayTemp):(AOverlayxA)-2*(A-R)*(AOverlay-ROverlay)+ROverlay*InvA+R*InvAOverlayTemp+255)>>8); 
							G=(byte)(((2*GOverlay<AOverlay)?(2*GOverlay*G+GOverlay*InvA+G*InvAOverlayTemp):(AOverlayxA)-2*(A-G)*(AOverlay-GOverlay)+GOverlay*InvA+G*InvAOverlayTemp+255)>>8); 
							B=(byte)(((2*BOverlay<AOverlay)?(2*BOverlay*B+BOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-BOverlay)+BOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							containerEnabled[lockList+3*i]=R; 
							containerEnabled[lockList+3*i+1]=G; 
							containerEnabled[lockList+3*i+2]=B;
						}
					
				}

		}

		/// <summary>
		/// Packed-color form for the 3-byte destination, again with the destination alpha fixed at
		/// 255.
		/// </summary>
		internal override void RebuildNode (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte A=0xff;
			byte R,G,B;
			byte AOverlay,ROverlay,GOverlay,BOverlay;
			
			for (int i=0;i<activeUri;i++)
			{
				
				if (propStoreInitialized[urlSet+i]==0) 
					continue;
				AOverlay=(byte)((userDataPosition>>24)&0xff);
				ROverlay=(byte)((userDataPosition>>16)&0xff);
				GOverlay=(byte)((userDataPosition>>8)&0xff);
				BOverlay=(byte)(userDataPosition&0xff);
				if (propStoreInitialized[urlSet+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*propStoreInitialized[urlSet+i])+255)>>8);
					ROverlay=(byte)(((ROverlay*propStoreInitialized[urlSet+i])+255)>>8);
					GOverlay=(byte)(((GOverlay*propStoreInitialized[urlSet+i])+255)>>8);
					BOverlay=(byte)(((BOverlay*propStoreInitialized[urlSet+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				R=(byte)containerEnabled[lockList+3*i];
				G=(byte)containerEnabled[lockList+3*i+1];
				B=(byte)containerEnabled[lockList+3*i+2];
				
						{
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							R=(byte)(((2*ROverlay<AOverlay)?(2*ROverlay*R+ROverlay*InvA+R*InvAOverlayTemp):(AOverlayxA)-2*(A-R)*(AOverlay-ROverlay)+ROverlay*InvA+R*InvAOverlayTemp+255)>>8); 
							G=(byte)(((2*GOverlay<AOverlay)?(2*GOverlay*G+GOverlay*InvA+G*InvAOverlayTemp):(AOverlayxA)-2*(A-G)*(AOverlay-GOverlay)+GOverlay*InvA+G*InvAOverlayTemp+255)>>8); 
							B=(byte)(((2*BOverlay<AOverlay)?(2*BOverlay*B+BOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-BOverlay)+BOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							containerEnabled[lockList+3*i]=R; 
							containerEnabled[lockList+3*i+1]=G; 
							containerEnabled[lockList+3*i+2]=B;

						}
					
				}
		}

		/// <summary>
		/// 1-byte destination and a 2-byte source of value then alpha. The single value is blended
		/// like one color channel over an opaque backdrop.
		/// </summary>
		internal override void JoinPackage (byte[] containerEnabled, int lockList, int activeUri,
			byte[] userDataPosition, int propStoreInitialized, byte[] urlSet, int variableInitialized)
		{
			byte A=0xff;
			byte B;
			byte exprOverlay,AOverlay;
			for (int i=0;i<activeUri;i++)
			{

				if (urlSet[variableInitialized+i]==0) 
					continue;
				// Below full coverage, both source bytes are scaled by the mask, as the color
				// channels are in the 4-byte overloads.
				exprOverlay=(byte)userDataPosition[propStoreInitialized+2*i];
				AOverlay=(byte)userDataPosition[propStoreInitialized+2*i+1];
				if (urlSet[variableInitialized+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*urlSet[variableInitialized+i])+255)>>8);
					exprOverlay=(byte)(((exprOverlay*urlSet[variableInitialized+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				B=containerEnabled[lockList+i];
				
						{
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							B=(byte)(((2*exprOverlay<AOverlay)?(2*exprOverlay*B+exprOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-exprOverlay)+exprOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							containerEnabled[lockList+i]=B;
						}
					
				}
		}

		/// <summary>
		/// Bits 8-15 of the packed value are the alpha and bits 0-7 the value, and both are
		/// rescaled by the mask for each pixel.
		/// </summary>
		internal override void JoinPackage (byte[] containerEnabled, int lockList, int activeUri,
			int userDataPosition, byte[] propStoreInitialized, int urlSet)
		{
			byte A=0xff;
			byte B;
			byte AOverlay,AlphaVOverlay;

			for (int i=0;i<activeUri;i++)
			{
				if (propStoreInitialized[urlSet+i]==0) 
					continue;
				AOverlay=(byte)((userDataPosition>>8)&0xff);
				AlphaVOverlay=(byte)(userDataPosition&0xff);
				if (propStoreInitialized[urlSet+i]<255) 
				{
					AOverlay=(byte)(((AOverlay*propStoreInitialized[urlSet+i])+255)>>8);
					AlphaVOverlay=(byte)(((AlphaVOverlay*propStoreInitialized[urlSet+i])+255)>>8);
				}
				if (AOverlay==0) continue;
				B=containerEnabled[lockList+i];
				
						{
							byte InvA=(byte)(0xff-A);
							byte InvAOverlayTemp=(byte)(0xff-AOverlay);
							int AOverlayxA=AOverlay*A; 
							B=(byte)(((2*AlphaVOverlay<AOverlay)?(2*AlphaVOverlay*B+AlphaVOverlay*InvA+B*InvAOverlayTemp):(AOverlayxA)-2*(A-B)*(AOverlay-AlphaVOverlay)+AlphaVOverlay*InvA+B*InvAOverlayTemp+255)>>8); 
							containerEnabled[lockList+i]=B;
						}
					
				}
		}
	}
}
