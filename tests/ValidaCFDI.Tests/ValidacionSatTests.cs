/*
 * Runs ValidaCFDI.exe in mode "1" against a SatStub process so that the status query has an
 * endpoint to reach. ServicioSat is an xUnit class fixture, so one SatStub serves every test in
 * ValidacionSatTests and is disposed after them. Each test checks the state written to estado.txt
 * and that datos.txt still holds the flattened invoice.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ValidaCFDI.Tests
{
    /// <summary>
    /// Starts the SAT stand-in on the address that ValidaCFDI.exe.config names, with the registry
    /// file, and stops it by closing its standard input.
    /// </summary>
    public class ServicioSat : IDisposable
    {
        /// <summary>
        /// SatStub child process. Its standard input is redirected only so that Dispose can stop
        /// it.
        /// </summary>
        private Process proceso;

        public ServicioSat()
        {
            // Only the first endpoint's address is used, so SatStub listens where ValidaCFDI.exe
            // will call.
            string direccion = XDocument.Load(Path.Combine(Programa.Carpeta, "ValidaCFDI.exe.config"))
                .Descendants("endpoint").First().Attribute("address").Value;
            // The order is address, then registry file, matching args[0] and args[1] in SatStub's
            // Main.
            ProcessStartInfo inicio = new ProcessStartInfo("mono",
                "\"" + Path.Combine(Programa.Carpeta, "SatStub.exe") + "\" " + direccion + " \"" + Path.Combine(Programa.Carpeta, "comprobantes.txt") + "\"");
            inicio.UseShellExecute = false;
            inicio.RedirectStandardInput = true;
            inicio.RedirectStandardOutput = true;
            this.proceso = Process.Start(inicio);
            // Blocks until SatStub prints its listening line, which it does only after host.Open,
            // so no test queries a closed endpoint.
            this.proceso.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Closing input ends SatStub's Console.In.ReadToEnd, which makes it close the host and
            // exit.
            this.proceso.StandardInput.Close();
            this.proceso.WaitForExit();
        }
    }

    public class ValidacionSatTests : IClassFixture<ServicioSat>
    {
        private const string Uuid = "5E2D6F1A-3B4C-4D8E-9F10-A1B2C3D4E5F6";

        [Fact]
        public void LaFacturaRegistradaEstaVigente()
        {
            string carpeta = Programa.CarpetaNueva();
            Programa.Ejecuta(carpeta, Path.Combine(Programa.Carpeta, "factura.xml"), "estado.txt", "datos.txt", "1");
            // "Vigente" is the state field of the comprobantes.txt line whose UUID, issuer and
            // receiver RFCs and total match factura.xml.
            Assert.Equal(new[] { "\"ESTADO\",\"Vigente\"", "\"CODIGOESTATUS\",\"S - Comprobante obtenido satisfactoriamente.\"" },
                Programa.Lee(carpeta, "estado.txt"));
            Assert.Equal(AplanadoTests.DatosFactura, Programa.Lee(carpeta, "datos.txt"));
        }

        [Fact]
        public void SinUuidDaE009YConservaLosDatos()
        {
            string carpeta = Programa.CarpetaNueva();
            // Removing the UUID text leaves the UUID attribute empty, which should yield E009.
            File.WriteAllText(Path.Combine(carpeta, "sinuuid.xml"),
                File.ReadAllText(Path.Combine(Programa.Carpeta, "factura.xml")).Replace(Uuid, ""));
            Programa.Ejecuta(carpeta, "sinuuid.xml", "estado.txt", "datos.txt", "1");
            string[] estado = Programa.Lee(carpeta, "estado.txt");
            Assert.Equal("\"ESTADO\",\"Error\"", estado[0]);
            Assert.Contains("E009", estado[1]);
            // Only the UUID line differs, with an empty value, so the data file is still written
            // after the status error.
            Assert.Equal(AplanadoTests.DatosFactura.Select(linea => linea.Replace(Uuid, "")), Programa.Lee(carpeta, "datos.txt"));
        }
    }
}
