# Stops the tracing trace_begin.py started.
import sys as __ironpy_sys__
__ironpy_sys__.settrace(None)
