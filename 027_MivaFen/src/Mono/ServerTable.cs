/*
 * Loads a table of packed integer cells from the base class's reader and answers lookups by column
 * and row. The constructor runs EditMethod, which reads a header, then one descriptor byte per
 * column, then every row in order. Each descriptor gives the column's bit width and whether it is
 * signed. The width also sets how many bytes each cell takes. Decoded cells live in firstPath and
 * are read through UpdateProcess.
 */
using System;
namespace MivaFen.Mono {
	internal sealed class ServerTable:DirectoryList {
		private short[] previousManager;
		private int[][] firstPath;
		private int lastOptions;
		private int parentVersion;
		/// <summary>
		/// Runs once, before ServerTable is first used, and sets DirectoryList's static
		/// versionToken.
		/// </summary>
		static ServerTable() {
			DirectoryList.versionToken=0x70636C72;
		}
		internal ServerTable(PluginHelper parentUserData,int urlEnabled):base(parentUserData,urlEnabled) {
			EditMethod();
		}
		internal int BuildTextFile {
			get {
				return lastOptions;
			}
			private set {
				lastOptions=value;
			}
		}
		internal int FindStore {
			get {
				return parentVersion;
			}
			private set {
				parentVersion=value;
			}
		}
		internal void EditMethod() {
			byte[] buffer=new byte['\x0004'];
			addressInitialized.ConnectReference(lineID);
			addressInitialized.FindStore(buffer,'\x0000','\x0003');
			// The row count comes from the first header bytes, and the column count comes from the
			// third byte.
			BuildTextFile=PageInfo.DetachBuilder(buffer,'\x0000')&'\xFFFF';
			FindStore=buffer['\x0002']&'\xFFFF';
			previousManager=new short[FindStore];
			buffer=new byte[FindStore];
			addressInitialized.FindStore(buffer,0,FindStore);
			int index=0;
			while(index<FindStore) {
				// Only the low 8 bits survive, because each descriptor comes from a single byte.
				previousManager[index]=(short)(buffer[index]&'\x0fff');
				index++;
			}
			firstPath=new int[BuildTextFile][];
			buffer=new byte['\x0002'];
			index=0;
			while(index<BuildTextFile) {
				firstPath[index]=new int[FindStore];
				for(int i=0;i<FindStore;i++) {
					int value;
					int mask;
					int bitDepth=SaveSelection(i);
					bool isSigned=EnableBookmark(i);
					// Cells of 1–8 bits take one byte and 9–16 bits take two; wider columns throw
					// here.
					switch(EditQueue(i)) {
						case 1:
							addressInitialized.FindStore(buffer,'\x0000','\x0001');
							value=buffer['\x0000'];
							break;
						case 2:
							addressInitialized.FindStore(buffer,'\x0000','\x0002');
							value=PageInfo.DetachBuilder(buffer,'\x0000');
							break;
						default:
							throw new Exception();
					}
					if(isSigned) {
						// Sign-extends the value. With width 5 and value 0x1C, bit 4 is set, so
						// OR-ing with -1<<5 gives -4.
						if((value&1<<bitDepth-1)==0) {
							mask=(1<<bitDepth)-1;
							firstPath[index][i]=mask&value;
						}
						else {
							mask=-1<<bitDepth;
							firstPath[index][i]=mask|value;
						}
					}
					else {
						mask=(1<<bitDepth)-1;
						firstPath[index][i]=mask&value;
					}
				}
				index++;
			}
		}
		internal bool EnableBookmark(int parentUserData) {
			return (previousManager[parentUserData]&'\x0080')!=0;
		}
		internal bool ToggleView(int parentUserData) {
			return !EnableBookmark(parentUserData);
		}
		internal short SaveSelection(int parentUserData) {
			// The low 7 bits store the width minus one, so widths run from 1 to 128.
			return (short)((previousManager[parentUserData]&'\x007F')+1);
		}
		internal int UpdateProcess(int parentUserData,int urlEnabled) {
			// A row that is out of range, or a column past that row's end, falls back to row 0.
			if(urlEnabled<0||urlEnabled>=firstPath.Length||(firstPath[urlEnabled]==null||parentUserData>=firstPath[urlEnabled].Length)) {
				urlEnabled=0;
			}
			return firstPath[urlEnabled][parentUserData];
		}
		private int EditQueue(int parentUserData) {
			int bits=SaveSelection(parentUserData);
			// Rounds the bit width up to whole bytes, so 12 bits gives 2.
			return bits/8+(bits%8!=0?1:0);
		}
	}
}
