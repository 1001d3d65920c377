/*
 * Command-line tool that reads an invoice XML file into a Nodo tree and writes it, flattened, to a
 * data file. Unless the fourth argument is "0", it also asks the SAT web service for the invoice
 * status and writes the reply to an output file. Main calls procesa and then guardaResultados.
 * They share static fields: error holds fatal read errors, errorValida holds validation failures,
 * acuse holds the service reply and comprobante holds the parsed root. guardaResultados chooses
 * what each file receives according to which of these are set.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace ValidaCFDI
{
    class Program
    {
        private static string archivoXML = "";
        private static string archivoSalida = "";
        private static string archivoDatos = "";
        private static string valida = "";
        private static Nodo comprobante = null;
        private static ValidaCFDI.WebServiceSAT.Acuse acuse;
        /// <summary>
        /// Current open element during parsing. It moves down on each start tag and back up through
        /// obtenPadre on each end tag or self-closing element.
        /// </summary>
        private static Nodo actual = null;
        private static Nodo nuevo = null;
        private static string salida = "";
        private static string datos = "";

        private static string error = "";
        private static string errorValida = "";

        static void Main(string[] args)
        {
            // Arguments in order: XML path, output file, data file, validation flag.
            if (args.Length == 4)
            {
                archivoXML = args[0];
                archivoSalida = args[1];
                archivoDatos = args[2];
                valida = args[3];
                if (File.Exists(archivoXML))
                {
                    procesa();
                    guardaResultados();
                }
                else
                {
                    // With no XML, datos stays empty and guardaResultados writes this error to the
                    // data file and, when validating, to the output file.
                    error = "E001: El archivo XML no existe. " + Conversion.toProgressString(archivoXML);
                    guardaResultados();
                }
            }
            else
            {
                Console.Error.WriteLine("Error. E000: Número incorrecto de parámetros." + args.Length);
            }
        }

        private static void procesa()
        {
            datos = "";
            try
            {
                datos = leeXML();
            }
            catch (Exception ex)
            {
                // A parse failure sets error and skips validation, so neither file receives parsed
                // data or a service status.
                error += "E002: Formato incorrecto en XML. " + Conversion.toProgressString(ex.Message) + " | ";
                return;
            }
            // Any flag other than exactly "0" turns validation on.
            if (!valida.Equals("0"))
            {
                try
                {
                    ValidaXML();
                }
                catch (Exception ex)
                {
                    // Any exception from ValidaXML is reported here as E003, including a null
                    // result from an attribute lookup or a service failure rethrown after Abort.
                    // Because error stays empty, the parsed data is still written.
                    errorValida = "E003: Ocurrió un error al validar en el SAT. " + Conversion.toProgressString(ex.Message) + " | ";
                }
            }
        }

        private static void guardaResultados()
        {
            // The output file is written only when validating. Its status comes from error first,
            // then from the service reply when errorValida is empty, and otherwise from
            // errorValida.
            if (!valida.Equals("0"))
            {
                if (!String.IsNullOrEmpty(error))
                {
                    salida = "\"ESTADO\",\"Error\"" + Environment.NewLine;
                    salida += "\"CODIGOESTATUS\",\"" + error + "\"" + Environment.NewLine;
                }
                else if (String.IsNullOrEmpty(errorValida))
                {
                    salida = "\"ESTADO\",\"" + Conversion.toProgressString(acuse.Estado) + "\"" + Environment.NewLine;
                    salida += "\"CODIGOESTATUS\",\"" + Conversion.toProgressString(acuse.CodigoEstatus) + "\"" + Environment.NewLine;
                }
                else
                {
                    salida = "\"ESTADO\",\"Error\"" + Environment.NewLine;
                    salida += "\"CODIGOESTATUS\",\"" + errorValida + "\"" + Environment.NewLine;
                }
                try
                {
                    File.WriteAllText(archivoSalida, salida, Encoding.GetEncoding("iso8859-1"));
                }
                catch (Exception e)
                {
                    // Appending here makes error non-empty, so the next step writes an error line
                    // to the data file instead of the parsed data.
                    error += "E004: No se puede escribir en el archivo de salida: " + e.Message + " | ";
                }
            } //Fin de ValidaCFDI
            if (String.IsNullOrEmpty(error))
            {
                try
                {
                    File.WriteAllText(archivoDatos, datos, Encoding.GetEncoding("iso8859-1"));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("E005: No se puede escribir en el archivo de datos: " + e.Message);
                    if (!valida.Equals("0"))
                    {
                        salida = "\"ESTADO\",\"Error\"" + Environment.NewLine;
                        // When the data file cannot be written, the output file is rewritten with
                        // E011 and the service status is dropped.
                        salida += "\"CODIGOESTATUS\",\"E011: No se puede escribir en el archivo de datos: " + Conversion.toProgressString(e.Message) + "\"" + Environment.NewLine;
                        try
                        {
                            File.WriteAllText(archivoSalida, salida, Encoding.GetEncoding("iso8859-1"));
                        }
                        catch (Exception ex)
                        {
                            Console.Error.WriteLine("E010: No se puede escribir en el archivo de salida: " + ex.Message);
                        }
                    }
                }
            }
            else
            {
                try
                {
                    // On error, the data file holds a single "Error" line with the accumulated
                    // messages separated by " | ".
                    File.WriteAllText(archivoDatos, "\"Error\",\"" + error + "\"", Encoding.GetEncoding("iso8859-1"));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("E010: No se puede escribir en el archivo de datos: " + ex.Message);
                }
            }
        }

        private static string leeXML()
        {
            // Setting CloseInput means that disposing the reader also closes the StreamReader.
            using (XmlReader reader = XmlReader.Create(new StreamReader(archivoXML), new XmlReaderSettings { CloseInput = true }))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            nuevo = new Nodo();
                            // LocalName drops namespace prefixes, so cfdi:Emisor is stored as
                            // Emisor, the name ValidaXML looks for. Attribute names are stored the
                            // same way.
                            nuevo.Nombre(reader.LocalName);
                            // Read before the attribute loop, because once the reader is on an
                            // attribute IsEmptyElement no longer describes the element.
                            bool esVacio = reader.IsEmptyElement;
                            if (reader.HasAttributes)
                                while (reader.MoveToNextAttribute())
                                    nuevo.agregaAtributo(reader.LocalName, reader.Value);

                            // The first element becomes the root, and every later element is
                            // linked under the current node.
                            if (actual == null)
                            {
                                comprobante = nuevo;
                                actual = nuevo;
                            }
                            else
                            {
                                nuevo.agregaPadre(actual);
                                actual.agregaHijo(nuevo);
                                actual = nuevo;
                                // A self-closing element produces no EndElement, so the parser
                                // steps back up at once. Otherwise its following siblings would be
                                // nested inside it.
                                if (esVacio)
                                {
                                    actual = actual.obtenPadre();
                                }
                            }
                            break;
                        // Only Text nodes are kept. Whitespace, CDATA and other node types fall
                        // through the switch unhandled.
                        case XmlNodeType.Text:
                            actual.agregaTexto(reader.Value);
                            break;
                        case XmlNodeType.XmlDeclaration:
                            break;
                        case XmlNodeType.ProcessingInstruction:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.EndElement:
                            actual = actual.obtenPadre();
                            break;
                    }
                }
            }
            // A file with no element leaves comprobante null, so this call throws and procesa
            // reports E002.
            return comprobante.toString();
        }

        /// <summary>
        /// Reads the rfc of Emisor and Receptor among the root's direct children, the first
        /// non-empty UUID of a TimbreFiscalDigital under Complemento, and the root's total,
        /// matching attribute names case-insensitively. When all four are present, it queries the
        /// service and stores the reply in acuse. Otherwise it appends one message per missing
        /// value to errorValida.
        /// </summary>
        private static void ValidaXML()
        {
            string emisor = "";
            string receptor = "";
            string total = "";
            string timbre = "";
            foreach (var hijo in comprobante.obtenhijos())
            {
                if (hijo.obtenNombre().Equals("Emisor"))
                {
                    emisor = hijo.obtenAtributo("rfc").obtenValor();
                }
                else if (hijo.obtenNombre().Equals("Receptor"))
                {
                    receptor = hijo.obtenAtributo("rfc").obtenValor();
                }
                else if (hijo.obtenNombre().Equals("Complemento"))
                {
                    foreach (var hComp in hijo.obtenhijos("TimbreFiscalDigital"))
                    {
                        string uuid = hComp.obtenAtributo("UUID").obtenValor();
                        if (!String.IsNullOrEmpty(uuid))
                        {
                            timbre = uuid;
                            break;
                        }
                    }
                }
            }
            total = comprobante.obtenAtributo("total").obtenValor();
            string datosCFDi = "";
            if (String.IsNullOrEmpty(emisor))
                errorValida += "E006: No se encuentra el RFC del emisor. | ";
            if (String.IsNullOrEmpty(receptor))
                errorValida += "E007: No se encuentra el RFC del receptor. | ";
            if (String.IsNullOrEmpty(total))
                errorValida += "E008: No se encuentra el total. | ";
            if (String.IsNullOrEmpty(timbre))
                errorValida += "E009: No se encuentra el UUID. | ";

            if (String.IsNullOrEmpty(errorValida))
            {
                // Ampersands in the RFCs are sent as &amp;, so A&B becomes A&amp;B. The total and
                // UUID are sent unchanged.
                emisor = emisor.Replace("&", "&amp;");
                receptor = receptor.Replace("&", "&amp;");
                datosCFDi = "?re=" + emisor +
                    "&rr=" + receptor +
                    "&tt=" + total +
                    "&id=" + timbre;
                // The parameterless client takes its endpoint and binding from the application
                // configuration.
                ValidaCFDI.WebServiceSAT.ConsultaCFDIServiceClient servicio = new ValidaCFDI.WebServiceSAT.ConsultaCFDIServiceClient();
                try
                {
                    acuse = servicio.Consulta(datosCFDi);
                    servicio.Close();
                }
                catch
                {
                    // Abort releases a faulted channel without throwing again, and the rethrow
                    // lets procesa record E003.
                    servicio.Abort();
                    throw;
                }
            }
        }
    }
}
