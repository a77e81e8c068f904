// Written from its caller (ucMcoFichsup.cb_CheckedChanged, which shows the exceptions it traps and
// rethrows the others): the errors of an ordinary action are shown, the fatal ones of the runtime are not.
using System;
using System.Threading;

namespace DruidesClient.UI.UC
{
    internal static class ExceptionFilter
    {
        public static bool IsTrappedException(Exception ex, out string msg)
        {
            msg = ex?.Message ?? string.Empty;
            return ex != null && !(ex is OutOfMemoryException || ex is StackOverflowException || ex is ThreadAbortException || ex is AccessViolationException);
        }
    }
}
