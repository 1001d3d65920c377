/*
 * Runs ValidaCFDI.exe through Programa.Ejecuta and checks the flattened data file, where each
 * attribute becomes a quoted "name","value" line. The expected lines name nested attributes by
 * their element path joined with underscores, number repeated elements, and keep namespace
 * declarations under their prefix.
 */
using System.IO;
using Xunit;

namespace ValidaCFDI.Tests
{
    public class AplanadoTests
    {
        /// <summary>
        /// Expected datos.txt for factura.xml. ValidacionSatTests reuses it to check that the SAT
        /// query leaves the data unchanged.
        /// </summary>
        public static readonly string[] DatosFactura =
        {
            "\"cfdi\",\"http://www.sat.gob.mx/cfd/3\"",
            "\"Version\",\"3.3\"",
            "\"Fecha\",\"2026-11-30T10:15:00\"",
            "\"SubTotal\",\"1000.00\"",
            "\"Moneda\",\"MXN\"",
            "\"Total\",\"1160.00\"",
            "\"TipoDeComprobante\",\"I\"",
            "\"Emisor_Rfc\",\"MOPA800101AB1\"",
            "\"Emisor_Nombre\",\"Papelería Monterrey\"",
            "\"Receptor_Rfc\",\"GOLR750505XY2\"",
            "\"Receptor_UsoCFDI\",\"G03\"",
            "\"Conceptos_Concepto_1_Cantidad\",\"10\"",
            "\"Conceptos_Concepto_1_Descripcion\",\"Tijeras\"",
            "\"Conceptos_Concepto_1_Importe\",\"600.00\"",
            "\"Conceptos_Concepto_2_Cantidad\",\"4\"",
            "\"Conceptos_Concepto_2_Descripcion\",\"Papel bond\"",
            "\"Conceptos_Concepto_2_Importe\",\"400.00\"",
            "\"Complemento_TimbreFiscalDigital_tfd\",\"http://www.sat.gob.mx/TimbreFiscalDigital\"",
            "\"Complemento_TimbreFiscalDigital_Version\",\"1.1\"",
            "\"Complemento_TimbreFiscalDigital_UUID\",\"5E2D6F1A-3B4C-4D8E-9F10-A1B2C3D4E5F6\"",
        };

        [Fact]
        public void AplanaLaFacturaSinArchivoDeEstado()
        {
            string carpeta = Programa.CarpetaNueva();
            // With a last argument of "0", no estado.txt may be written. factura.xml is passed
            // with its full path because the working folder is new and empty.
            Programa.Ejecuta(carpeta, Path.Combine(Programa.Carpeta, "factura.xml"), "estado.txt", "datos.txt", "0");
            Assert.Equal(DatosFactura, Programa.Lee(carpeta, "datos.txt"));
            Assert.False(File.Exists(Path.Combine(carpeta, "estado.txt")));
        }

        [Fact]
        public void EscapaComillasTildesYSaltos()
        {
            string carpeta = Programa.CarpetaNueva();
            // The XML parser turns &quot; into a quote and &#10; into a newline before the program
            // escapes the value.
            File.WriteAllText(Path.Combine(carpeta, "nota.xml"), "<Nota Texto=\"di &quot;hola&quot; ~ adiós&#10;fin\"/>");
            Programa.Ejecuta(carpeta, "nota.xml", "estado.txt", "datos.txt", "0");
            // Traced: di "hola" ~ adiós, newline, fin becomes di ""hola"" ~~ adiós~nfin. Quotes
            // are doubled, a tilde is doubled, and a newline becomes ~n, so a literal "~n" stays
            // distinguishable.
            Assert.Equal(new[] { "\"Texto\",\"di \"\"hola\"\" ~~ adiós~nfin\"" }, Programa.Lee(carpeta, "datos.txt"));
        }
    }
}
