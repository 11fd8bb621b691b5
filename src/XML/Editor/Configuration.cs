/*
 * Holds the XML editor's settings as public fields with default values, and keeps one shared copy
 * for the process. The first call to Instance() builds that copy through ConfigurationManager from
 * the file named by configFileName and stores it in the static config field. Later calls return
 * the same object. Save() writes that shared object back to the same file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using DotNetExtender.File;

namespace xml
{
  [Serializable]
  public class Configuration
  {
    /// <summary>
    /// This name is passed to ConfigurationManager for both loading and saving. It is static and
    /// public, so a new value only takes effect if it is set before the first Instance() call.
    /// </summary>
    public static string configFileName="config.xml";

    public int    version       = 1;

    /// <summary>
    /// The text uses the description|pattern pairs format of file dialog filters, so it lists seven
    /// file types ending with a catch-all.
    /// </summary>
    public string openFileExtFilter = "XML files (*.xml)|*.xml|XSLT files (*.xsl)|*.xsl|HTML files (*.html)|*.html|XHTML files (*.xhtml)|*.xhtml|XSD files (*.xsd)|*.xsd|Text files (*.txt)|*.txt|All files (*.*)|*.*";

    public Boolean vwMemoryWindowSize      = true;
    public Size    vwWindowSize            = Size.Empty;
    public Point   vwWindowLocation        = Point.Empty;
    public Int32   vwAttributeDataGridHeight = 0;
    public Int32   vwTreeViewWidth         = 0;
    public StringCollection recentUsedFile = new StringCollection();
    public Int32   recentUsedFileCount     = 10;
    public Boolean vwTreeView              = true;
    public Boolean vwSourceView            = true;
    public Boolean vwEditView              = true;
    public Boolean vwShowNodeValue         = true;
    public Boolean vwShowAttribute         = true;
    public Boolean vwShowSelectedNodeOnly  = false;
    public Boolean vwSourceViewColor       = true;
    public Boolean vwSourceViewLine        = true;
    public Boolean vwSourceViewSpace       = false;
    public Boolean opBase64EncFileOut      = false;
    public Boolean opBase64DecFileOut      = false;
    public Boolean opBase64LProtocol       = false;
    public Boolean opXmlValidation         = true;
    public Boolean opXmlSchemaValidation   = true;
    public Boolean opFileOutIndent         = true;
    public Boolean opReadNode              = true;
    public Boolean opAutoUpdate            = false;
    public Boolean opEnableDragDrop        = false;
    public Boolean opHandleTagAsText       = true;
    public Int32   numIndent               = 4;
    public ArrayList extNameList = new ArrayList();
    public bool    sendTo = false;
    public int     searchMaxSaveCount      = 10;
    public StringCollection searchKeyString     = new StringCollection();
    public StringCollection searchReplaceString = new StringCollection();
    public bool    searchRbXPath   = false;
    public bool    searchRbText    = true;
    public int     searchCbNodeType = 0;
    public int     searchCbCompareMethod = 1;
    public bool    searchCkRoot    = false;
    public bool    searchCkDistinctCase = false;
    public string  homePageURL = "http://homepage.example/index.html";

    /// <summary>
    /// The shared cached settings. This stays null until Instance() loads it, and Instance() never
    /// replaces it after that.
    /// </summary>
    protected static Configuration config;

    public Configuration() {}

    public static Configuration Instance()
    {
      if (config == null) {
        config = Load();
      }
      return config;
    }

    /// <summary>
    /// This serializes the static shared instance, not the object Save is called on, so edits on a
    /// separately constructed Configuration are not written.
    /// </summary>
    public void Save()
    {
      ConfigurationManager cmgr = new ConfigurationManager(
          config, typeof(Configuration), configFileName);
      cmgr.SaveXml();
    }

    /// <summary>
    /// The result of LoadXml is cast to Configuration, so a returned object of another type throws
    /// InvalidCastException.
    /// </summary>
    protected static Configuration Load()
    {
      ConfigurationManager cmgr = new ConfigurationManager(
          config, typeof(Configuration), configFileName);
      return (Configuration)cmgr.LoadXml();
    }
  }
}
