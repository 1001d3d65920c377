/*
 * Builds an in-memory element tree and flattens it into two-column quoted lines. Each node keeps
 * its attributes, its last text, its children in document order and a link to its parent, which
 * the parser uses to climb on end tags. obtenerArbol derives an underscore-joined key from those
 * parent links, and toString walks the subtree depth first, writing one line per attribute and
 * text value under that key.
 */
using System;
using System.Collections.Generic;

namespace ValidaCFDI
{
    class Nodo
    {
        private string nombre;
        private List<Atributo> atributos;
        private string texto;
        private List<Nodo> hijos;
        private Nodo padre;
        public Nodo()
        {
            this.nombre = "";
            this.atributos = new List<Atributo>();
            this.texto = "";
            this.hijos = new List<Nodo>();
            this.padre = null;
        }

        public void Nombre(string nombre)
        {
            this.nombre = nombre;
        }

        public void agregaAtributo(string nombre, string valor)
        {
            this.atributos.Add(new Atributo(nombre, valor));
        }

        public void agregaHijo(Nodo nodo)
        {
            this.hijos.Add(nodo);
        }

        /// <summary>
        /// Replaces rather than appends, so a later text node under the same element overwrites the
        /// earlier one.
        /// </summary>
        public void agregaTexto(string texto)
        {
            this.texto = texto;
        }

        public void agregaPadre(Nodo nodo)
        {
            this.padre = nodo;
        }

        public Nodo obtenPadre()
        {
            return this.padre;
        }

        public string obtenNombre()
        {
            return this.nombre;
        }

        /// <summary>
        /// The root yields an empty path, so its own name never appears in keys. Every other node
        /// appends its name to the parent path and, only when siblings share its name, adds its
        /// 1-based rank among them. For example, two Concepto under Conceptos give
        /// Conceptos_Concepto_1 and Conceptos_Concepto_2, while a single one gives
        /// Conceptos_Concepto.
        /// </summary>
        public string obtenerArbol()
        {
            string nombreNodo = "";
            if (padre != null)
            {
                int contador = 0;
                int posicion = 0;
                foreach (Nodo nodoH in this.padre.hijos)
                {
                    if (nodoH.obtenNombre().Equals(this.nombre))
                    {
                        contador++;
                        if (nodoH == this)
                            posicion = contador;
                    }
                }
                string nombreTmp = padre.obtenerArbol();
                if (!String.IsNullOrEmpty(nombreTmp))
                    nombreTmp += "_";
                nombreNodo = nombreTmp + this.nombre;
                if (contador > 1)
                    nombreNodo += "_" + posicion;
            }
            return nombreNodo;
        }

        public List<Nodo> obtenhijos()
        {
            return this.hijos;
        }

        public List<Nodo> obtenhijos(string nombre)
        {
            List<Nodo> lista = new List<Nodo>();
            foreach (Nodo nodo in this.hijos)
                if (nodo.nombre.Equals(nombre))
                    lista.Add(nodo);

            return lista;
        }

        /// <summary>
        /// Name comparison ignores case and the first match wins. Returns null when no attribute
        /// matches.
        /// </summary>
        public Atributo obtenAtributo(string nombre)
        {
            Atributo atributo = null;
            foreach (Atributo atr in this.atributos)
            {
                if (atr.obtenNombre().ToLower().Equals(nombre.ToLower()))
                {
                    atributo = atr;
                    break;
                }
            }
            return atributo;
        }


        /// <summary>
        /// Root attributes get no prefix because the root path is empty. Attribute names are
        /// written unescaped, while values and text are escaped. Each node's lines precede its
        /// children's, so the output follows document order.
        /// </summary>
        public string toString()
        {
            string datos = "";
            string path = this.obtenerArbol();
            foreach (Atributo atr in this.atributos)
            {
                datos += "\"" + path;
                if (!String.IsNullOrEmpty(path))
                    datos += "_";
                datos += atr.obtenNombre() + "\",\"" + Conversion.toProgressString(atr.obtenValor()) + "\"" + Environment.NewLine;
            }
            if (!String.IsNullOrEmpty(this.texto))
            {
                datos += "\"" + path + "\",\"" + Conversion.toProgressString(this.texto) + "\"" + Environment.NewLine;
            }
            foreach (Nodo hijo in this.hijos)
            {
                datos += hijo.toString();
            }
            return datos;
        }

    }
}
