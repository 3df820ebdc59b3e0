/*
 * Static store of application settings loaded from Settings.xml beside the executable the first
 * time the class is used. Only a Host value is read into a NameValueCollection. Update writes
 * every pair it holds back as configuration/appSettings/add elements with key and value
 * attributes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Specialized;

namespace AppSettings
{
	public class Settings
	{
		private static NameValueCollection m_settings;
		private static string m_settingsPath;
		
		static Settings()
		{
			// If the file is missing, the exception thrown here reaches callers wrapped in a
			// TypeInitializationException on first use of the class.
			m_settingsPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Settings.xml");
			if(!File.Exists(m_settingsPath))
			{
				throw new FileNotFoundException( m_settingsPath + " could not be found." );
			}
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load( m_settingsPath );
			XmlElement root = doc.DocumentElement;
			// Host is read from the value attribute of the first child of the root's first child,
			// so element order in the file matters.
			XmlNodeList children = root.ChildNodes.Item(0).ChildNodes;
			m_settings = new NameValueCollection();
			m_settings.Add("Host", children.Item(0).Attributes["value"].Value);
		}
		public static void Update()
		{
			XmlTextWriter writer = new XmlTextWriter( m_settingsPath, System.Text.Encoding.UTF8 );
			writer.WriteStartDocument();
			writer.WriteStartElement("configuration");
			writer.WriteStartElement("appSettings");
			// Rewrites the whole file from the collection, so any content not held in it is lost.
			for(int i = 0; i < m_settings.Count; ++i)
			{
				writer.WriteStartElement("add");
				writer.WriteStartAttribute("key", String.Empty);
				writer.WriteRaw(m_settings.GetKey(i));
				writer.WriteEndAttribute();
				writer.WriteStartAttribute("value", String.Empty);
				writer.WriteString(m_settings.Get(i));
				writer.WriteEndAttribute();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Close();
		}
		/// <summary>
		/// The setter changes only the in-memory value; Update must be called afterwards to persist
		/// it.
		/// </summary>
		public static string Host
		{
			set
			{
				m_settings.Set(
					"Host",
					value);
			}
			get
			{
				return m_settings.Get("Host");
			}
		}
	}
}
