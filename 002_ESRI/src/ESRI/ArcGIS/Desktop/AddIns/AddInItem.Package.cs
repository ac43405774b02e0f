using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>
    /// The signature state of an add-in package.
    /// </summary>
    public enum Authentication
    {
        None,
        Authentic,
        Untrusted,
        Invalid
    }

    public partial class AddInItem
    {
        /// <summary>
        /// Reads the package at m_path: a zip holding config.xml (root element with Name,
        /// AddInID, Description, Version, Image, Author, Company, Date and AddIn, whose language
        /// attribute is the language and whose Commands, Toolbars, Extensions, Menus and
        /// DockableWindows, directly or under a product element, list the items) and the image the
        /// Image element names.
        /// </summary>
        private void ProcessAddIn()
        {
            using (ZipArchive pZip = ZipFile.OpenRead(m_path))
            {
                XElement pRoot;
                using (Stream pStream = pZip.GetEntry("config.xml").Open())
                {
                    pRoot = XElement.Load(pStream);
                }
                m_name = GetText(pRoot, "Name");
                m_addInID = GetText(pRoot, "AddInID");
                m_desc = GetText(pRoot, "Description");
                m_version = GetText(pRoot, "Version");
                m_author = GetText(pRoot, "Author");
                m_company = GetText(pRoot, "Company");
                m_date = GetText(pRoot, "Date");
                XElement pAddIn = GetChild(pRoot, "AddIn");
                m_lang = pAddIn == null ? null : (string)pAddIn.Attribute("language");
                m_commands = GetCaptions(pAddIn, "Commands", "caption");
                m_toolbars = GetCaptions(pAddIn, "Toolbars", "caption");
                m_extensions = GetCaptions(pAddIn, "Extensions", "productName");
                m_menus = GetCaptions(pAddIn, "Menus", "caption");
                m_dvs = GetCaptions(pAddIn, "DockableWindows", "caption");
                string sImage = GetText(pRoot, "Image");
                ZipArchiveEntry pEntry = string.IsNullOrEmpty(sImage) ? null : pZip.GetEntry(sImage.Replace('\\', '/'));
                if (pEntry != null)
                {
                    MemoryStream pImage = new MemoryStream();
                    using (Stream pStream = pEntry.Open())
                    {
                        pStream.CopyTo(pImage);
                    }
                    m_image = new Bitmap(pImage);
                }
            }
        }

        /// <summary>
        /// Elements are matched by local name, so the file's XML namespace does not matter.
        /// </summary>
        private static XElement GetChild(XElement pParent, string sName)
        {
            return pParent == null ? null : pParent.Elements().FirstOrDefault(p => p.Name.LocalName == sName);
        }

        private static string GetText(XElement pParent, string sName)
        {
            XElement pChild = GetChild(pParent, sName);
            return pChild == null ? null : pChild.Value;
        }

        private static List<string> GetCaptions(XElement pAddIn, string sGroup, string sAttribute)
        {
            return pAddIn == null ? new List<string>() : pAddIn.Descendants().Where(p => p.Name.LocalName == sGroup).SelectMany(p => p.Elements()).Select(p => (string)p.Attribute(sAttribute)).ToList();
        }
    }
}
