using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Xml;
using PlugInContracts;
using System.Xml.XPath;

namespace XML
{
    /// <summary>
    /// manages XML input
    /// </summary>
    public class XML : IReport, ISearchPattern
    {
        private string _beginIndicator = "(?m)^[<]book.*";
        private string _endIndicator = "(?m)[<][/]book.*";
        private XDocument _xmlObject;
        protected XNamespace _namespace;
        protected IEnumerable<XElement> _inputDocumentRoot;


        /// <summary>
        /// instantiates a new blank Report object
        /// </summary>
        public XML()
        {
            this.Locations = new Dictionary<string, ILocation>();
        }

        /// <summary>
        /// instantiates a new Report object from the passed report string
        /// </summary>
        /// <param name="report"></param>
        public XML(string report)
        {
            this.Locations = new Dictionary<string, ILocation>();
            this.Parse(report);
        }

        /// <summary>
        /// location collection
        /// </summary>
        public Dictionary<string, ILocation> Locations { get; set; }

        /// <summary>
        /// stores the report as passed to the instance
        /// </summary>
        public string OriginalString { get; private set; }

        /// <summary>
        /// the regular expression pattern that matches the beginning of an object in the input stream
        /// </summary>
        public string BeginIndicator
        {
            get { return _beginIndicator; }
            set { _beginIndicator = value; }
        }

        /// <summary>
        /// the regular expression pattern that matches the end of an object in the input stream
        /// </summary>
        public string EndIndicator
        {
            get { return _endIndicator; }
            set { _endIndicator = value; }
        }

        /// <summary>
        /// a string that uniquely identifies the object in a stream of multiple objects
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// creates a new XMLLocation
        /// </summary>
        public ILocation CreateLocationInstance()
        {
            return new XMLLocation();
        }

        /// <summary>
        /// parses the input into an XML type
        /// </summary>
        /// <param name="input"></param>
        public void Parse(string input)
        {
            this.OriginalString = input;
            // Whitespace is preserved so that ToString returns the report with its original
            // layout.
            _xmlObject = XDocument.Parse(input,LoadOptions.PreserveWhitespace);
            // The root's namespace is applied to every path entry, so paths are written without
            // prefixes.
            _namespace = _xmlObject.Root.Name.Namespace;
        }


        /// <summary>
        /// reads the value from a location that's a part of the XML object
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public string Read(string locationId)
        {
            var retValue = string.Empty;

            if (Locations.ContainsKey(locationId) && Locations[locationId] is XMLLocation)
            {
                var xmlLocation = (XMLLocation)Locations[locationId];

                //Trim leading and trailing backslashes from path
                
                var locations = xmlLocation.path.Trim().TrimEnd(new char[]{'\\'}).TrimStart(new char[]{'\\'}).Split('\\');

                //Check if path starts at the root node and if so, use the same collection of XElements that represents 
                //all child nodes under root; otherwise start at every element named like the first path entry, as Modify does.
                
                if (xmlLocation.pathStartsAtRoot != "false")
                {
                    _inputDocumentRoot = _xmlObject.Elements().Select(root => root);
                }
                else
                {
                    _inputDocumentRoot = _xmlObject.Descendants(_namespace + locations[0]).Select(start => start);
                }

                //Recursively get all target node objects of type XElement. If more than one element has the same name,
                //then _inputDocumentRoot will have multiple elements of type XElement.
                
                IEnumerable<XElement> targetElement = getTargetRecursive(_inputDocumentRoot, _namespace, 1, locations);
                
                //Get all text nodes that are part of the target

                IEnumerable<XNode> targetValue = getTargetTextNodes(targetElement);

                foreach (XNode xText in targetValue)
                {
                    retValue += ((XText)xText).Value;
                }

            }

            return retValue;
        }

        /// <summary>
        /// writes the value from the location is a part of the XML object
        /// not implemented for XML reports
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="value"></param>
        public void Write(string locationId, string value)
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// calls parse
        /// </summary>
        /// <param name="input"></param>
        public void Process(string input)
        {
            this.Parse(input);
        }

        /// <summary>
        /// modifies the value of the location using the passed function
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="func"></param>
        public void Modify(Func<string, string> func, string locationId) 
        {

            string retValue = string.Empty;
            
            // An unknown id, or a location that is not an XMLLocation, is ignored without an
            // error.
            if (Locations.ContainsKey(locationId) && Locations[locationId] is XMLLocation)
            {
                var xmlLocation = (XMLLocation)Locations[locationId];
               
                var targetType = xmlLocation.locationType.Trim();
                // Leading and trailing backslashes are trimmed before splitting so that a path
                // written as "\a\b\" does not yield empty first or last entries.
                var path = xmlLocation.path.Trim().TrimEnd(new char[]{'\\'}).TrimStart(new char[]{'\\'});
                var pathStartsAtRoot=xmlLocation.pathStartsAtRoot.Trim();

                // This default applies only when no attribute name is set. The comparison below
                // needs a non-null name.
                var attributeName = "element";
               
                if (xmlLocation.attributeName !=null)
                {     attributeName = xmlLocation.attributeName.Trim();}

                
                //Split the path into its element names

                var locations = path.Split('\\');

                //Check if path starts at the root node; otherwise start at every element named like the first path entry.

                if (xmlLocation.pathStartsAtRoot=="false")
                {
                    // Start at every element anywhere in the document named like the first path
                    // entry, so the path may begin at any depth. Only the exact string "false"
                    // selects this branch; any other value starts at the root.
                    _inputDocumentRoot = _xmlObject.Descendants(_namespace + locations[0]).Select(start => start); 
                }
                else
                {
                    // A document has a single root element, so this yields just that root. The
                    // first path entry is taken to name it and is never compared against the
                    // root's actual name.
                    _inputDocumentRoot = _xmlObject.Elements().Select(root => root);                 
                }

                //Recursively get all target node objects of type XElement. If more than one element has the same  name,
                //then _inputDocumentRoot will have multiple elements of type XElement.

                IEnumerable<XElement> targetElement = getTargetRecursive(_inputDocumentRoot, _namespace, 1, locations);
                // The type is compared after trimming and with case sensitivity. Any value other
                // than "element" or "attribute" leaves the document unchanged.
                if (targetType=="element")
                {

                    //Get all text nodes that are part of the target, then set the value for the location to the value 
                    //pointed to by the text node
                    
                    IEnumerable<XNode> targetNode = getTargetTextNodes(targetElement); 
                
                    // Every text node is rewritten, including those nested in descendant elements
                    // of each target. Each node is passed to the function separately.
                    foreach (XText xText in targetNode)
                    {
                        xText.Value = func(xText.Value);
                    }
                }
                else if (targetType=="attribute")
                {
                    IEnumerable<XAttribute> targetAttribute=targetElement.Attributes();
                    
                    foreach (XAttribute xAttribute in targetAttribute)
                    {
                        // The string converts to an XName with no namespace, so only attributes
                        // without a namespace can match. Each matching attribute on every target
                        // element is rewritten.
                        if (attributeName==xAttribute.Name)
                        {
                            xAttribute.Value=func(xAttribute.Value);
                        }
                                          
                    } 
                    
                }

            }


        }

        /// <summary>
        /// Return report in original format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
           
            var decl=String.Empty;
            
           if( _xmlObject.Declaration != null)
           {
               decl = _xmlObject.Declaration.ToString();
            }

           // XDocument.ToString leaves out the declaration, so it is added back here when the
           // parsed input had one.
           return decl + _xmlObject.ToString() ;
        }

        /// <summary>
        /// recursive function that returns the value of the target element
        /// </summary>
        /// <param name="element"></param>
        /// <param name="ns"></param>
        /// <param name="i"></param>
        /// <param name="elements"></param>
        /// <returns>target element that value is derived from</returns>
        protected IEnumerable<XElement> getTargetRecursive(IEnumerable<XElement> element, XNamespace ns, int i, string[] elements)
        {
            IEnumerable<XElement> retValue = element;

            // i is the index of the next path entry to match. Once all entries are consumed, the
            // current set is returned unchanged, so a one-entry path returns the start set itself.
            // If no element matches, an empty set is passed down and empty is returned.
            if (i < elements.Length)
            {
                string elementName = elements[i];
                i++;
                // Each entry is matched only against direct children in the root's namespace.
                // Children in any other namespace never match.
                var newElements = element.Elements(ns + elementName);
                
                retValue = getTargetRecursive(newElements, ns, i, elements);
            }
            return retValue;
        }
        
        /// <summary>
        /// derives the text node that the value will be set to, which will be a text node that lies 
        /// under target node bucket
        /// </summary>
        /// <param name="target"></param>        
        /// <returns>collection of text nodes under the target</returns>
        protected IEnumerable<XNode> getTargetTextNodes(IEnumerable<XElement> target)
        {
            var textNodes = target.DescendantNodes();
            // Because parsing keeps whitespace, indentation between elements is stored as text
            // nodes. Whitespace-only nodes are skipped so the function only sees real values.
            // CDATA nodes have a different node type and are not included.
            var target_text = textNodes.Where(text => text.NodeType == XmlNodeType.Text && !string.IsNullOrEmpty(((XText)text).Value.Trim()));

            return target_text;
        }
    }
}
