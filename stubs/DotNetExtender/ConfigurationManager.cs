// Stand-in for DotNetExtender.File.ConfigurationManager, from the editor maker's own library, which no
// registry serves: keeps a settings object in an XML file, and moves search histories in and out of
// combo boxes. Only the members that the editor calls.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DotNetExtender.File
{
	public class ConfigurationManager
	{
		private readonly object config;
		private readonly Type type;
		private readonly string fileName;

		public ConfigurationManager(object config, Type type, string fileName)
		{
			this.config = config;
			this.type = type;
			this.fileName = fileName;
		}

		/// <summary>Writes the object to the file with XmlSerializer.</summary>
		public void SaveXml()
		{
			using (StreamWriter writer = new StreamWriter(this.fileName))
				new XmlSerializer(this.type).Serialize(writer, this.config);
		}

		/// <summary>Reads the object back; while there is no file, a new object of the type with its defaults.</summary>
		public object LoadXml()
		{
			if (!System.IO.File.Exists(this.fileName))
				return Activator.CreateInstance(this.type);
			using (StreamReader reader = new StreamReader(this.fileName))
				return new XmlSerializer(this.type).Deserialize(reader);
		}

		public static void SetConfigToComboBox(ComboBox comboBox, StringCollection history)
		{
			comboBox.Items.Clear();
			foreach (string entry in history)
				comboBox.Items.Add(entry);
		}

		/// <summary>Puts the box's text first in the history, once, keeping at most max entries.</summary>
		public static void SetComboBoxToConfig(ComboBox comboBox, StringCollection history, int max)
		{
			string text = comboBox.Text;
			if (text.Length > 0)
			{
				history.Remove(text);
				history.Insert(0, text);
			}
			while (history.Count > max)
				history.RemoveAt(history.Count - 1);
		}
	}
}
