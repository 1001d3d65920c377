// Stand-in for the SAT's CFDI status service, which cannot be reached from here. It serves the
// project's own IConsultaCFDIService contract with WCF and answers from a file of registered
// invoices, one a line: UUID|issuer RFC|receiver RFC|total|state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Text.RegularExpressions;
using ValidaCFDI.WebServiceSAT;

namespace SatStub
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    class ConsultaCFDIService : IConsultaCFDIService
    {
        private string registro;

        public ConsultaCFDIService(string registro)
        {
            this.registro = registro;
        }

        /// <summary>
        /// Reads re, rr, tt and id from "?re=...&amp;rr=...&amp;tt=...&amp;id=..."; an '&amp;' inside an
        /// RFC arrives as "&amp;amp;".
        /// </summary>
        public Acuse Consulta(string datosDRparam)
        {
            Dictionary<string, string> partes = new Dictionary<string, string>();
            foreach (Match parte in Regex.Matches(datosDRparam ?? "", @"(re|rr|tt|id)=((?:&amp;|[^&])*)"))
                partes[parte.Groups[1].Value] = parte.Groups[2].Value.Replace("&amp;", "&");
            decimal total;
            if (partes.Count < 4 || !Decimal.TryParse(partes["tt"], NumberStyles.Number, CultureInfo.InvariantCulture, out total))
                return respuesta("N - 601: La expresión impresa proporcionada no es válida.", "No Encontrado");
            foreach (string linea in File.ReadAllLines(this.registro))
            {
                string[] campos = linea.Split('|');
                decimal totalRegistrado;
                if (campos.Length == 5 && campos[0] == partes["id"] && campos[1] == partes["re"] && campos[2] == partes["rr"]
                    && Decimal.TryParse(campos[3], NumberStyles.Number, CultureInfo.InvariantCulture, out totalRegistrado)
                    && totalRegistrado == total)
                    return respuesta("S - Comprobante obtenido satisfactoriamente.", campos[4]);
            }
            return respuesta("N - 602: Comprobante no encontrado.", "No Encontrado");
        }

        private static Acuse respuesta(string codigoEstatus, string estado)
        {
            Acuse acuse = new Acuse();
            acuse.CodigoEstatus = codigoEstatus;
            acuse.Estado = estado;
            return acuse;
        }

        /// <summary>
        /// SatStub.exe &lt;address&gt; &lt;registry file&gt;: serves until standard input closes.
        /// </summary>
        static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(new ConsultaCFDIService(args[1]));
            host.AddServiceEndpoint(typeof(IConsultaCFDIService), new BasicHttpBinding(), args[0]);
            host.Open();
            Console.WriteLine("SatStub escuchando en " + args[0]);
            Console.In.ReadToEnd();
            host.Close();
        }
    }
}
