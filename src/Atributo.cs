/*
 * Holds one attribute name and value of a parsed XML element. Both accessor pairs return the same
 * fields. toString escapes both parts with Conversion.toProgressString, while ToString quotes them
 * raw.
 */
namespace ValidaCFDI
{
    class Atributo
    {
        private string nombre;
        private string valor;
        /// <summary>
        /// Empty strings rather than null, so the accessors never return null from this
        /// constructor.
        /// </summary>
        public Atributo()
        {
            this.nombre = "";
            this.valor = "";
        }

        public Atributo(string nombre, string valor)
        {
            this.nombre = nombre;
            this.valor = valor;
        }

        public string Nombre()
        {
            return this.nombre;
        }

        public string Valor()
        {
            return this.valor;
        }

        public string obtenNombre()
        {
            return this.nombre;
        }
        public string obtenValor()
        {
            return this.valor;
        }

        public string toString()
        {
            return "\"" + Conversion.toProgressString(this.nombre) + "\",\"" + Conversion.toProgressString(this.valor) + "\"";
        }
        public override string ToString()
        {
            return "\"" + this.nombre + "\",\"" + this.valor + "\"";
        }
    }
}
