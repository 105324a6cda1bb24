/*
 * Builds one preset BuilderService: it sets fixed options, adds one ConfigFactory per table row to
 * TestProcess, then adds four values to ExitStub.
 */
using System;using System.Collections.Generic;using System.IO;using System.Linq;namespace MivaFen.Render.Win{internal partial class BuilderService{
private static BuilderService ReplaceServer(){BuilderService result=new BuilderService();
result.FindFunction=ProjectOptions.HideConnection(45844);result.ConnectToolbox=true;result.DisconnectControl.Add(new ProcessType(0,0,0));
// The middle column packs two fields: the bits above the low two become the second argument, and
// the low two become the ContextSerializer, so 29 gives 7 and 1.
ushort[,]entries={{0x2014,0,598},{0x2026,0,599},{0x2225,0,7708},{0x3001,6,0},{0x3008,29,584},{0x3010,5,594},{0x3013,0,7706},{0x3014,5,582},{0x3016,5,592},{0xff01,0,578},{0xff08,5,580},{0xff0c,0,573},{0xff0e,0,7707},{0xff1a,5,576},{0xff1d,0,7708},{0xff1f,0,579},{0xff3b,0,7709},{0xff3d,0,7710},{0xff3f,0,600},{0xff5b,0,596},{0xff5d,6,2},{0xffe3,0,7711}};int count;ushort[]excluded;{count=entries.GetLength(0);int index=0;for(;index<count;index++){result.TestProcess.Add(new ConfigFactory(entries[index,0],(ushort)((entries[index,1]>>2)&0xffff),(ContextSerializer)(entries[index,1]&3),entries[index,2]));}}
// AddRange keeps the listed order of the four values.
excluded=new ushort[]{575,574,597,7704};result.ExitStub.AddRange(excluded);return result;}}}
