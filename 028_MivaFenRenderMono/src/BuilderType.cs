/*
 * Holds a string, a blend mode that starts as Normal and a DirectoryHelper; the copy constructor
 * gives the copy a new DirectoryHelper built from the source's.
 */
namespace MivaFen.Render.Mono {
	using System;
	using MivaFen.Graphics;
	
	internal class BuilderType {
		
		internal String previousName;
		
		internal DirectoryHelper idInstance;
		
		internal PdfBlendMode variableCache;

		internal BuilderType() {
			this.variableCache = PdfBlendMode.Normal;
		}

		internal BuilderType(BuilderType source) {
			this.idInstance = new DirectoryHelper(source.idInstance);
			this.variableCache = source.variableCache;
		}
	}
}
