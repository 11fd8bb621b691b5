// Stand-in for DotNetExtender.VO.XmlNodeTypeVO, from the editor maker's own library, which no registry
// serves: a node type with the name that the search dialog's list shows.
using System.Xml;

namespace DotNetExtender.VO
{
	public class XmlNodeTypeVO
	{
		public XmlNodeTypeVO(string nodeTypeName, XmlNodeType nodeType)
		{
			this.NodeTypeName = nodeTypeName;
			this.NodeType = nodeType;
		}

		public string NodeTypeName { get; private set; }

		public XmlNodeType NodeType { get; private set; }
	}
}
