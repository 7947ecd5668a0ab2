// Stand-in for Prime31's Utils.logObject, written for this project: not Prime31's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prime31
{
    /// <summary>
    /// Prints a non-string sequence as its items in brackets, comma-joined, and anything else as it
    /// is.
    /// </summary>
    public static class Utils
    {
        public static void logObject(object obj)
        {
            IEnumerable items = obj as IEnumerable;
            if (items == null || obj is string)
            {
                Console.WriteLine(obj);
                return;
            }
            List<string> parts = new List<string>();
            foreach (object item in items)
            {
                parts.Add(Convert.ToString(item));
            }
            Console.WriteLine("[" + string.Join(", ", parts) + "]");
        }
    }
}
