// Stand-in for the MSHTML document object (mshtml.HTMLDocument), created with new instead of
// through COM. HtmlAgilityPack parses what write() is given and keeps the DOM that the interfaces
// edit; the elements' outerHTML gives the edited document back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;

namespace mshtml
{
    /// <summary>
    /// An HTML document filled through IHTMLDocument2.write and read through IHTMLDocument3.
    /// </summary>
    public class HTMLDocument : IHTMLDocument2, IHTMLDocument3
    {
        private readonly StringBuilder m_sbSource = new StringBuilder();
        private HtmlDocument m_doc = new HtmlDocument();

        /// <summary>
        /// Adds the parts' text to what was written before and parses it all again, so edits made
        /// between two writes are lost. As in MSHTML, the document always has an html element.
        /// </summary>
        public void write(params object[] psarray)
        {
            foreach (object part in psarray ?? new object[0])
                m_sbSource.Append(part);

            var doc = new HtmlDocument();
            doc.LoadHtml(m_sbSource.ToString());
            if (!doc.DocumentNode.Descendants("html").Any())
            {
                HtmlNode html = doc.CreateElement("html");
                foreach (HtmlNode node in doc.DocumentNode.ChildNodes.ToList())
                {
                    node.Remove();
                    html.AppendChild(node);
                }
                doc.DocumentNode.AppendChild(html);
            }
            m_doc = doc;
        }

        /// <summary>
        /// The element with that id, or null.
        /// </summary>
        public IHTMLElement getElementById(string v)
        {
            HtmlNode node = m_doc.GetElementbyId(v);
            return (node == null) ? null : HTMLElement.Wrap(node);
        }

        /// <summary>
        /// Elements with the tag name, compared without case.
        /// </summary>
        public IHTMLElementCollection getElementsByTagName(string v)
        {
            return new HTMLElementCollection(m_doc.DocumentNode.Descendants(v.ToLowerInvariant()));
        }
    }

    /// <summary>
    /// An element over an HtmlAgilityPack node; tables and rows get the derived kinds.
    /// </summary>
    internal class HTMLElement : IHTMLElement
    {
        protected readonly HtmlNode m_node;

        protected HTMLElement(HtmlNode node)
        {
            m_node = node;
        }

        internal static HTMLElement Wrap(HtmlNode node)
        {
            switch (node.Name)
            {
                case "table": return new HTMLTable(node);
                case "tr": return new HTMLTableRow(node);
                default: return new HTMLElement(node);
            }
        }

        public string innerHTML
        {
            get { return m_node.InnerHtml; }
            set { m_node.InnerHtml = value ?? string.Empty; }
        }

        public string innerText
        {
            get { return HtmlEntity.DeEntitize(m_node.InnerText); }
            set
            {
                string strEncoded = HtmlDocument.HtmlEncode(value ?? string.Empty);
                m_node.InnerHtml = strEncoded.Replace("\r\n", "<br>").Replace("\n", "<br>").Replace("\r", "<br>");
            }
        }

        public string className
        {
            get { return m_node.GetAttributeValue("class", string.Empty); }
            set { m_node.SetAttributeValue("class", value ?? string.Empty); }
        }

        public string outerHTML
        {
            get { return m_node.OuterHtml; }
        }

        /// <summary>
        /// The element's children with one of the tag names, in order.
        /// </summary>
        protected IEnumerable<HtmlNode> Children(params string[] names)
        {
            return m_node.ChildNodes.Where(n => n.NodeType == HtmlNodeType.Element && names.Contains(n.Name));
        }
    }

    internal class HTMLTable : HTMLElement, IHTMLTable
    {
        internal HTMLTable(HtmlNode node) : base(node)
        {
        }

        /// <summary>
        /// The table's rows in DOM order: thead rows, then rows directly in the table or in a
        /// tbody, then tfoot rows.
        /// </summary>
        private List<HtmlNode> Rows()
        {
            var rows = Children("thead").SelectMany(s => s.ChildNodes.Where(n => n.Name == "tr")).ToList();
            foreach (HtmlNode child in Children("tr", "tbody"))
                rows.AddRange(child.Name == "tr" ? new[] { child } : child.ChildNodes.Where(n => n.Name == "tr"));
            rows.AddRange(Children("tfoot").SelectMany(s => s.ChildNodes.Where(n => n.Name == "tr")));
            return rows;
        }

        /// <summary>
        /// As the DOM's insertRow: the first row goes into the last tbody (created if missing),
        /// an appended row next to the last row, any other before row index.
        /// </summary>
        public IHTMLTableRow insertRow(int index = -1)
        {
            List<HtmlNode> rows = Rows();
            if (index < -1 || index > rows.Count)
                throw new ArgumentOutOfRangeException(nameof(index));

            HtmlNode row = m_node.OwnerDocument.CreateElement("tr");
            if (rows.Count == 0)
            {
                HtmlNode body = Children("tbody").LastOrDefault();
                if (body == null)
                    body = m_node.AppendChild(m_node.OwnerDocument.CreateElement("tbody"));
                body.AppendChild(row);
            }
            else if (index == -1 || index == rows.Count)
            {
                rows[rows.Count - 1].ParentNode.AppendChild(row);
            }
            else
            {
                rows[index].ParentNode.InsertBefore(row, rows[index]);
            }
            return new HTMLTableRow(row);
        }

        public void deleteRow(int index = -1)
        {
            List<HtmlNode> rows = Rows();
            if (index == -1)
            {
                if (rows.Count > 0)
                    rows[rows.Count - 1].Remove();
                return;
            }
            if (index < 0 || index >= rows.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            rows[index].Remove();
        }
    }

    internal class HTMLTableRow : HTMLElement, IHTMLTableRow
    {
        internal HTMLTableRow(HtmlNode node) : base(node)
        {
        }

        public object insertCell(int index = -1)
        {
            List<HtmlNode> cells = Children("td", "th").ToList();
            if (index < -1 || index > cells.Count)
                throw new ArgumentOutOfRangeException(nameof(index));

            HtmlNode cell = m_node.OwnerDocument.CreateElement("td");
            if (index == -1 || index == cells.Count)
                m_node.AppendChild(cell);
            else
                m_node.InsertBefore(cell, cells[index]);
            return Wrap(cell);
        }
    }

    internal class HTMLElementCollection : IHTMLElementCollection
    {
        private readonly List<HtmlNode> m_nodes;

        internal HTMLElementCollection(IEnumerable<HtmlNode> nodes)
        {
            m_nodes = nodes.ToList();
        }

        public object item(object name)
        {
            HtmlNode node;
            if (name is int)
            {
                int index = (int)name;
                node = (index >= 0 && index < m_nodes.Count) ? m_nodes[index] : null;
            }
            else
            {
                string strName = Convert.ToString(name);
                node = m_nodes.FirstOrDefault(n => n.GetAttributeValue("id", null) == strName || n.GetAttributeValue("name", null) == strName);
            }
            return (node == null) ? null : HTMLElement.Wrap(node);
        }
    }
}
