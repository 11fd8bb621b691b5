using PlugInContracts;

namespace XML
{
    /// <summary>
    /// instance of an ILocation contract that identifies a location in an XML document
    /// </summary>
    public class XMLLocation : ILocation
    {
        /// <summary>
        /// unique identifier
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// type of location
        /// </summary>
        public string locationType { get; set; }

        /// <summary>
        /// path to identify value within the xml document
        /// </summary>
        public string path { get; set; }

        /// <summary>
        /// flag - set to true if path starts at root node
        /// </summary>
        public string pathStartsAtRoot { get; set; }

        /// <summary>
        /// Name of target attribute if locationType is attribute
        /// </summary>
        public string attributeName { get; set; }
    }
}
