/*
 * Checks how ValidaCFDI.exe reports failures. A wrong argument count goes only to standard error,
 * while a missing or malformed input file is reported with its error code inside the output files.
 */
using System.IO;
using Xunit;

namespace ValidaCFDI.Tests
{
    public class ErroresTests
    {
        [Fact]
        public void TresArgumentosDanE000SinArchivos()
        {
            string carpeta = Programa.CarpetaNueva();
            // Three arguments lack the mode. E000 is read from standard error, which Ejecuta
            // returns, and the folder must stay empty.
            string error = Programa.Ejecuta(carpeta, "factura.xml", "estado.txt", "datos.txt");
            Assert.Contains("E000", error);
            Assert.Empty(Directory.GetFiles(carpeta));
        }

        [Fact]
        public void ArchivoInexistenteDaE001EnAmbosArchivos()
        {
            string carpeta = Programa.CarpetaNueva();
            // In mode "1", E001 appears in both files: ESTADO is Error, CODIGOESTATUS carries the
            // code, and it is the first line of datos.txt.
            Programa.Ejecuta(carpeta, "noexiste.xml", "estado.txt", "datos.txt", "1");
            string[] estado = Programa.Lee(carpeta, "estado.txt");
            Assert.Equal("\"ESTADO\",\"Error\"", estado[0]);
            Assert.StartsWith("\"CODIGOESTATUS\",\"E001", estado[1]);
            Assert.StartsWith("\"Error\",\"E001", Programa.Lee(carpeta, "datos.txt")[0]);
        }

        [Fact]
        public void XmlMalFormadoDaE002()
        {
            string carpeta = Programa.CarpetaNueva();
            // The unclosed Emisor element makes the XML malformed. Mode "0" means only datos.txt
            // is checked.
            File.WriteAllText(Path.Combine(carpeta, "roto.xml"), "<Comprobante><Emisor></Comprobante>");
            Programa.Ejecuta(carpeta, "roto.xml", "estado.txt", "datos.txt", "0");
            Assert.StartsWith("\"Error\",\"E002", Programa.Lee(carpeta, "datos.txt")[0]);
        }
    }
}
