/*
 * Turns an XML stream into a graph, walking it depth-first from the document node: each non-text
 * XML node becomes a graph node, its attributes become properties, text children become numbered
 * properties, and other children become child nodes.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;

using Xglore.Graph;

namespace Xglore.Plugin {

	// *******************************************************************
	// class XMLGraphLoader
	// *******************************************************************
	class XMLGraphLoader : GraphLoader {
		public override string Name { get { return "XML"; } }

		public override GraphBase Load (Stream stream, GraphBase prev_graph) { try {
			GraphBase graph = new GraphBase();
			XmlDocument doc = new XmlDocument();
			// Leaves external entities and DTDs unresolved while loading.
			doc.XmlResolver = null;
			doc.Load(stream);

			graph.Name  = "";
			graph.Root  = Parse(graph, doc);
			// An empty graph yields null, as does any load or parse error caught below.
			return (graph.Nodes.Count > 0) ? graph : null;

		} catch(Exception e) { Trace.TraceError("{0}: {1}", GetType().FullName, e.Message); return null; } }

		private Node Parse(GraphBase graph, XmlNode xnode) {
			Node node = new Node(xnode.Name);
			graph.Nodes.Add(node);

			if(xnode.Attributes != null) foreach(XmlAttribute xa in xnode.Attributes)
				node.Property.Add(xa.Name, new PropertyValue(xa.Value));

			int i = 1;
			foreach(XmlNode xn in xnode.ChildNodes) {
				// Successive text children are keyed "#text", "#text2", "#text3", so text runs
				// split by elements get distinct keys.
				if(xn.Name == "#text") {
					string key = xn.Name;
					if(i > 1) key += i.ToString();
					i++;
					node.Property.Add(key, new PropertyValue(xn.Value));
				} else {
					Node child = Parse(graph, xn);
					node.AddChild(child);
				}
			}
			return node;
		}
	}
}
