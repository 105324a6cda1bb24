# Starts tracing the script that runs next in this scope: every call, line, return and exception
# event of its frames goes to IronPythonTracer.Trace.
# In: __id__ (the code id), __code__ (the code), __transformers__ (maps lines back to the script text).
import sys as __ironpy_sys__
import clr as __ironpy_clr__
__ironpy_clr__.AddReference('Rhino.Runtime.Code.Languages.IronPython2')
from Rhino.Runtime.Code.Languages.IronPython2 import IronPythonTracer as __ironpy_tracer__

__ironpy_ctx__ = __code__.ContextTracker.CurrentContext

def __ironpy_trace__(frame, event, arg):
    # frames of sources run from plain strings (this script and trace_end.py) are not the script's
    if frame.f_code.co_filename == '<string>':
        return None
    exc_id = exc_msg = exc_trace = None
    if event == 'exception':
        exc_type, exc_value, tb = arg
        exc_id = exc_type.__name__
        exc_msg = str(exc_value)
        lines = []
        while tb is not None:
            lines.append('  File "%s", line %d, in %s' % (tb.tb_frame.f_code.co_filename, tb.tb_lineno, tb.tb_frame.f_code.co_name))
            tb = tb.tb_next
        exc_trace = '\n'.join(lines)
    __ironpy_tracer__.Trace(__id__, __ironpy_ctx__, frame, event, str(id(frame)), arg,
                            __transformers__, exc_id, exc_msg, exc_trace)
    return __ironpy_trace__

__ironpy_sys__.settrace(__ironpy_trace__)
