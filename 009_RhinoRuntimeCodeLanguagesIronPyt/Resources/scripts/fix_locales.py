# Sets the Python locale of the runtime to the host's culture.
# In: __pylocale__, the locale name ("C" for the invariant culture, else e.g. "en_US").
import _locale
_locale.setlocale(_locale.LC_ALL, __pylocale__)
