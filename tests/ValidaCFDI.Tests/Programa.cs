using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ValidaCFDI.Tests
{
    /// <summary>
    /// Runs ValidaCFDI.exe as its users do, as a child process under mono in a folder of its own.
    /// </summary>
    static class Programa
    {
        public static readonly string Carpeta = AppDomain.CurrentDomain.BaseDirectory;

        public static string CarpetaNueva()
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "validacfdi-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            return carpeta;
        }

        /// <summary>
        /// Returns what the program wrote to standard error.
        /// </summary>
        public static string Ejecuta(string carpeta, params string[] argumentos)
        {
            string lista = "\"" + Path.Combine(Carpeta, "ValidaCFDI.exe") + "\"";
            foreach (string argumento in argumentos)
                lista += " \"" + argumento + "\"";
            ProcessStartInfo inicio = new ProcessStartInfo("mono", lista);
            inicio.WorkingDirectory = carpeta;
            inicio.UseShellExecute = false;
            inicio.RedirectStandardError = true;
            using (Process proceso = Process.Start(inicio))
            {
                string error = proceso.StandardError.ReadToEnd();
                proceso.WaitForExit();
                return error;
            }
        }

        public static string[] Lee(string carpeta, string archivo)
        {
            return File.ReadAllLines(Path.Combine(carpeta, archivo), Encoding.GetEncoding("iso8859-1"));
        }
    }
}
