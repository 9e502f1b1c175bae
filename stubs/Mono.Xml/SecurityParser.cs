// Replacement for Mono.Xml's SecurityParser: parses XML text into a System.Security.SecurityElement tree.
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            root = null;
            var stack = new Stack<SecurityElement>();
            using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        var e = new SecurityElement(reader.Name);
                        bool empty = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute()) e.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
                        if (stack.Count == 0) root = e; else stack.Peek().AddChild(e);
                        if (!empty) stack.Push(e);
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement) stack.Pop();
                    else if ((reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA) && stack.Count > 0)
                        stack.Peek().Text = SecurityElement.Escape(reader.Value);
                }
            }
        }

        public SecurityElement ToXml() { return root; }
    }
}
