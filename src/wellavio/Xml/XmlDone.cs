/*
 * Static helpers edit an XmlDocument in place. They remove or unwrap nodes, set attributes, turn a
 * named child into an attribute of its parent, insert or replace nodes, escape angle brackets, and
 * deep-copy one node's children under another. RemoveNode calls removexmlnodewithoutchild and
 * NodetoAttrib calls addAttrib; the other methods work on their own.
 */
using System;
using System.Xml;
using System.Data.OleDb;

namespace wellavio.Xml
{
	public class xmldone
	{
		
		public xmldone()
		{
			
		}

		/// <summary>
		/// With delChild false, each match is unwrapped: its children stay in place and only the
		/// element goes. With true, the match is removed with its whole subtree.
		/// </summary>
		public static void RemoveNode(XmlDocument vdoc,string vnode,bool delChild)
		{
			// The "//" prefix makes the XPath match elements named vnode at any depth, not only
			// under the root.
			XmlNodeList allnode= vdoc.SelectNodes("//"+vnode);
			for(int j=0;j<allnode.Count;j++)
				if(!delChild)
					removexmlnodewithoutchild(allnode[j]);
				else
					allnode[j].ParentNode.RemoveChild(allnode[j]);
		}

		private static void removexmlnodewithoutchild(XmlNode vnode)
		{
			XmlNode parentnode=vnode.ParentNode;
			// Inserting a child before vnode detaches it from vnode, so ChildNodes[0] is always
			// the next child and the loop ends once vnode is empty; the children keep their order
			// in the parent.
			while(vnode.ChildNodes.Count>0)
			    parentnode.InsertBefore(vnode.ChildNodes[0],vnode);
			parentnode.RemoveChild(vnode);
		}

		public static void addAttrib(XmlDocument vdoc,XmlNode vnode,string vAttrName,string vAttrValue)
		{
			XmlAttribute vattr = vdoc.CreateAttribute(vAttrName);
			vattr.Value = vAttrValue;
			// Only the first attribute with the same name is removed, so the new attribute always
			// ends up last in the list.
			for(int i=0;i<vnode.Attributes.Count;i++)
				if(vnode.Attributes[i].Name.Equals(vAttrName))
				{
					vnode.Attributes.Remove(vnode.Attributes[i]);
					break;
				}
			vnode.Attributes.Append(vattr);
		}

		/// <summary>
		/// For example, &lt;row&gt;&lt;f name="id"&gt;42&lt;/f&gt;&lt;/row&gt; becomes &lt;row
		/// id="42"/&gt;. The node must have a "name" attribute, and only the Value of direct
		/// children is joined, so child elements add no text.
		/// </summary>
		public static void NodetoAttrib(XmlDocument vdoc,XmlNode vnode)
		{
			XmlNode parentnode=vnode.ParentNode;
			string name=vnode.Attributes["name"].Value;
			string val="";
			for(int j=0;j<vnode.ChildNodes.Count;j++)
				val+=vnode.ChildNodes[j].Value;
			addAttrib(vdoc,parentnode,name,val);
			parentnode.RemoveChild(vnode);
		}

		public static XmlNode addNode(XmlDocument vdoc,XmlNode vparentnode,string vName,string vValue,XmlNodeType vType)
		{
			XmlNode newnode =vdoc.CreateNode(vType,vName,"");
			// A null or empty vValue leaves the value unset, so elements can be created by passing
			// an empty string.
			if(vValue!=null&&!vValue.Equals(""))
				newnode.Value =vValue;
			// The new node becomes the parent's first child, ahead of any existing children.
			vparentnode.InsertBefore(newnode,vparentnode.FirstChild);
			return newnode;
		}

		public static XmlNode ReplaceNode(XmlDocument vdoc,XmlNode voldnode,string vName,string vValue,XmlNodeType vType)
		{
			XmlNode vparentnode=voldnode.ParentNode;
			XmlNode newnode =vdoc.CreateNode(vType,vName,"");
			if(vValue!=null&&!vValue.Equals(""))
				newnode.Value =vValue;
			// The new node takes the old node's place; the old node's children and attributes are
			// not carried over.
			vparentnode.InsertBefore(newnode,voldnode);
			vparentnode.RemoveChild(voldnode);
			return newnode;
		}

		public static string XmltoNoxml(string vxml)
		{
			// Only < and > are escaped, and NoxmltoXml reverses exactly these two.
			vxml=vxml.Replace("<","&lt;");
			vxml=vxml.Replace(">","&gt;");
			return vxml;
		}

		public static string NoxmltoXml(string vxml)
		{
			vxml=vxml.Replace("&lt;","<");
			vxml=vxml.Replace("&gt;",">");
			return vxml;
		}

		/// <summary>
		/// Copies each child of addNode, recursively, into vNode's document. Each step is wrapped
		/// so that a node type which rejects a value, has no attribute collection, or cannot be
		/// appended is still copied as far as it can be.
		/// </summary>
		public static void AddNodeByOtherNode(XmlNode vNode,XmlNode addNode)
		{
			if(addNode!=null)
			{
				for(int i=0;i<addNode.ChildNodes.Count;i++)
				{
					XmlNode tmpnode=vNode.OwnerDocument.CreateNode(addNode.ChildNodes[i].NodeType,addNode.ChildNodes[i].Name,addNode.ChildNodes[i].NamespaceURI);							
					try{tmpnode.Value=addNode.ChildNodes[i].Value;}
					catch{}
					try{
						for(int j=0;j<addNode.ChildNodes[i].Attributes.Count;j++)
						{
							XmlAttribute vattr = vNode.OwnerDocument.CreateAttribute(addNode.ChildNodes[i].Attributes[j].Prefix,addNode.ChildNodes[i].Attributes[j].LocalName,addNode.ChildNodes[i].Attributes[j].NamespaceURI);							
							vattr.Value = addNode.ChildNodes[i].Attributes[j].Value;
							tmpnode.Attributes.Append(vattr);
						}
					}
					catch{}
					try
					{vNode.AppendChild(tmpnode);}
					catch{}
					// Recursing with the fresh copy and its source child builds the grandchildren
					// beneath the copy.
					AddNodeByOtherNode(tmpnode,addNode.ChildNodes[i]);
				}
			}
		}
	}

}
