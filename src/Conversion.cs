/*
 * Escapes text for a quoted field of the output and data files: quotes and tildes are doubled and
 * control characters become tilde codes.
 */
using System;

namespace ValidaCFDI
{
    static class Conversion
    {
        /// <summary>
        /// Tildes are doubled before any code is added, so a~&lt;tab&gt;b gives a~~~tb rather than
        /// a~~~~tb.
        /// </summary>
        public static string toProgressString(string texto)
        {
            string salida = texto;
            //- Quotes -> ""
            salida = salida.Replace("\"", "\"\"")
            //- Tilde -> ~~
                .Replace("~", "~~")
            //- Tab -> ~t
                .Replace("\t", "~t")
            //- Backspace -> ~b
                .Replace("\u0008", "~b")
            //- NewLine -> ~n
                .Replace("\n", "~n")
            //- CarriageReturn -> ~r
                .Replace("\r", "~r")
            //- FormFeed -> ~f
                .Replace("\u000C", "~f")
            //- Escape -> ~E
                .Replace("\u001B", "~E")
                ;
            return salida;
        }
    }
}
