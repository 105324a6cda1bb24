# Builds a library of Python modules for import.
# In: __buildpath__ (the folder to build into), __library__ (the library: its Name, and its Uri, a
#     module file or a package folder).
# Out: __dllpath__, the path of the built library. IronPython on .NET can't save compiled modules
#      to an assembly (clr.CompileModules is not supported there), so the library's sources are
#      copied into the build folder; a path that is not a .dll is imported from its folder.
from System.IO import Directory, File, Path, SearchOption

__ironpy_src__ = __library__.Uri.LocalPath.rstrip('/\\')
Directory.CreateDirectory(__buildpath__)
if File.Exists(__ironpy_src__):
    __dllpath__ = Path.Combine(__buildpath__, Path.GetFileName(__ironpy_src__))
    File.Copy(__ironpy_src__, __dllpath__, True)
else:
    __dllpath__ = Path.Combine(__buildpath__, __library__.Name)
    for __ironpy_file__ in Directory.GetFiles(__ironpy_src__, '*.py', SearchOption.AllDirectories):
        __ironpy_target__ = Path.Combine(__dllpath__, Path.GetRelativePath(__ironpy_src__, __ironpy_file__))
        Directory.CreateDirectory(Path.GetDirectoryName(__ironpy_target__))
        File.Copy(__ironpy_file__, __ironpy_target__, True)
