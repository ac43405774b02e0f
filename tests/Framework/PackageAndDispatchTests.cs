/*
 * Checks three framework pieces from the outside. First, that AddInDispatch lets reflection-style
 * script calls reach a plain object. Second, that AddInItem reads the name, metadata, command
 * captions and image out of a zipped .addin package and reports its signature state. Third, that
 * the RTL panel and tab page turn right-to-left under an Arabic UI culture. MakePackage writes
 * each package to the temp folder, and the F8 test depends on it and on the CONFIG text. The
 * signature it writes always hashes CONFIG, which is what lets a changed config show up as
 * invalid.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.Globalization;
using Xunit;

namespace Tests.Framework
{
    /// <summary>
    /// Jobs F7 (scripting), F8 (add-in packages and their signatures) and F9 (right-to-left controls).
    /// </summary>
    public class PackageAndDispatchTests
    {
        /// <summary>
        /// Target object for the dispatch test; m_sLast records which method ran, so the test can
        /// tell that the call reached this instance.
        /// </summary>
        public class ScriptedAddIn
        {
            public string m_sLast;
            public int Add(int a, int b) { m_sLast = "Add"; return a + b; }
            public string Caption { get; set; }
        }

        [Fact]
        public void F7_ScriptCallsThroughAddInDispatchReachTheAddIn()
        {
            ScriptedAddIn pAddIn = new ScriptedAddIn();
            using (AddInDispatch pDispatch = new AddInDispatch(pAddIn))
            {
                // Calls go through the IReflect view of the wrapper, with the wrapper itself as
                // the target, and the asserts then check that the wrapped object saw them.
                IReflect pReflect = pDispatch;
                BindingFlags eFlags = BindingFlags.Public | BindingFlags.Instance;
                Assert.Equal(typeof(ScriptedAddIn), pReflect.UnderlyingSystemType);
                Assert.NotNull(pReflect.GetMethod("Add", eFlags));
                // Add(2, 3) comes back boxed, and Assert.Equal compares it to 5 by value.
                Assert.Equal(5, pReflect.InvokeMember("Add", eFlags | BindingFlags.InvokeMethod, null, pDispatch, new object[] { 2, 3 }, null, null, null));
                pReflect.InvokeMember("Caption", eFlags | BindingFlags.SetProperty, null, pDispatch, new object[] { "set by script" }, null, null, null);
                Assert.Equal("Add", pAddIn.m_sLast);
                Assert.Equal("set by script", pAddIn.Caption);
            }
        }

        /// <summary>
        /// Config shared by all F8 packages; its Image path names the PNG entry that MakePackage
        /// writes, and each command, extension, toolbar, menu and window has one caption that the
        /// test expects back.
        /// </summary>
        private const string CONFIG = "<Configuration>"
            + "<Name>AIS Tools</Name><AddInID>{6A1D3C52-3B6C-4F2B-9C1E-7E0B1F8A2D11}</AddInID><Description>Cleans AIS data</Description>"
            + "<Version>1.2</Version><Image>Images\\AddIn.png</Image><Author>Analyst</Author><Company>Agency</Company><Date>3/1/2011</Date>"
            + "<AddIn language=\"CLR\" library=\"AIS.dll\" namespace=\"AIS\"><ArcMap>"
            + "<Commands><Button id=\"b\" caption=\"Open Tools\" /><Tool id=\"t\" caption=\"Area Tool\" /></Commands>"
            + "<Extensions><Extension id=\"e\" productName=\"AIS Extension\" /></Extensions>"
            + "<Toolbars><Toolbar id=\"tb\" caption=\"AIS Toolbar\" /></Toolbars>"
            + "<Menus><Menu id=\"m\" caption=\"AIS Menu\" /></Menus>"
            + "<DockableWindows><DockableWindow id=\"d\" caption=\"AIS Window\" /></DockableWindows>"
            + "</ArcMap></AddIn></Configuration>";

        /// <summary>
        /// Writes a package with the config, its image and, when pKey is given, a signature over the
        /// original config, stored with sConfig.
        /// </summary>
        private static string MakePackage(string sName, RSA pKey, string sConfig)
        {
            // ZipFile.Open in Create mode throws if the file already exists, so a package left by
            // an earlier run is deleted first; File.Delete does nothing when there is none.
            string sPath = Path.Combine(Path.GetTempPath(), sName + ".addin");
            File.Delete(sPath);
            using (ZipArchive pZip = ZipFile.Open(sPath, ZipArchiveMode.Create))
            {
                // Each entry stream is disposed before the next CreateEntry, since a ZipArchive in
                // Create mode allows only one open entry at a time.
                using (StreamWriter pWriter = new StreamWriter(pZip.CreateEntry("config.xml").Open()))
                {
                    pWriter.Write(sConfig);
                }
                // A 4 by 3 image, so the test can recognise it by its size.
                using (Bitmap pImage = new Bitmap(4, 3))
                using (Stream pStream = pZip.CreateEntry("Images/AddIn.png").Open())
                {
                    pImage.Save(pStream, ImageFormat.Png);
                }
                if (pKey != null)
                {
                    XmlDocument pManifest = new XmlDocument();
                    // Whitespace is kept so that the saved manifest holds the same text that was
                    // signed.
                    pManifest.PreserveWhitespace = true;
                    // The digest is taken over CONFIG, not sConfig, so a package whose config was
                    // changed still carries the hash of the original; in the tampered package 1.2
                    // became 9.9, so the hashes differ.
                    pManifest.LoadXml("<Manifest><Entry Name=\"config.xml\" Digest=\"" + Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(CONFIG))) + "\" /></Manifest>");
                    SignedXml pSigned = new SignedXml(pManifest);
                    pSigned.SigningKey = pKey;
                    // An empty URI with the enveloped transform signs the whole manifest, digest
                    // included, while leaving out the Signature element that is appended to it
                    // afterwards.
                    Reference pReference = new Reference("");
                    pReference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                    pSigned.AddReference(pReference);
                    // The public key is carried inside the signature, so the signature can be
                    // checked without any certificate.
                    pSigned.KeyInfo.AddClause(new RSAKeyValue(pKey));
                    pSigned.ComputeSignature();
                    pManifest.DocumentElement.AppendChild(pManifest.ImportNode(pSigned.GetXml(), true));
                    using (Stream pStream = pZip.CreateEntry("META-INF/signature.xml").Open())
                    {
                        pManifest.Save(pStream);
                    }
                }
            }
            return sPath;
        }

        [Fact]
        public void F8_AddInItemReadsThePackageAndItsSignatureState()
        {
            // An unsigned package built from CONFIG; every value asserted below comes from that
            // string.
            AddInItem pItem = new AddInItem(MakePackage("unsigned", null, CONFIG), "en-US", true);
            Assert.Equal("AIS Tools", pItem.Text);
            Assert.Equal("{6A1D3C52-3B6C-4F2B-9C1E-7E0B1F8A2D11}", pItem.GetID());
            Assert.Equal(new[] { "Cleans AIS data", "Analyst", "Agency", "1.2", "3/1/2011", "CLR" },
                new[] { pItem.GetDescription(), pItem.GetAuthor(), pItem.GetCompany(), pItem.GetVersion(), pItem.GetDate(), pItem.GetLanguage() });
            Assert.Equal(new[] { "Open Tools", "Area Tool" }, pItem.GetCommands());
            Assert.Equal(new[] { "AIS Extension" }, pItem.GetExtensins());
            Assert.Equal(new[] { "AIS Toolbar" }, pItem.GetToolbars());
            Assert.Equal(new[] { "AIS Menu" }, pItem.GetMenus());
            Assert.Equal(new[] { "AIS Window" }, pItem.GetDockViews());
            Assert.Equal(new Size(4, 3), pItem.GetBitmap().Size);
            Assert.True(pItem.IsValid);
            Assert.Equal(Authentication.None, pItem.GetAuthentication());
            using (RSA pKey = RSA.Create())
            {
                // A key without a trusted certificate verifies but is not trusted.
                Assert.Equal(Authentication.Untrusted, new AddInItem(MakePackage("signed", pKey, CONFIG), "en-US", true).GetAuthentication());
                // Same key as the signed package, but the config no longer matches the signed
                // digest.
                Assert.Equal(Authentication.Invalid, new AddInItem(MakePackage("tampered", pKey, CONFIG.Replace("1.2", "9.9")), "en-US", true).GetAuthentication());
            }
        }

        /// <summary>
        /// Inside this class these nested names hide the Windows Forms TabPage and Panel, so the
        /// test builds these subclasses, which only expose the protected CreateParams.ExStyle.
        /// </summary>
        private class TabPage : RTLTabPage
        {
            public int ExStyle { get { return CreateParams.ExStyle; } }
        }

        private class Panel : RTLPanel
        {
            public int ExStyle { get { return CreateParams.ExStyle; } }
        }

        [Fact]
        public void F9_RightToLeftTabPageAndPanelFollowTheUILanguage()
        {
            CultureInfo pCulture = Thread.CurrentThread.CurrentUICulture;
            // ar-SA is a right-to-left culture; the previous UI culture is restored in finally so
            // that later tests on this thread are unaffected.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ar-SA");
            try
            {
                using (TabPage pPage = new TabPage())
                using (Panel pPanel = new Panel())
                {
                    Assert.Equal(RightToLeft.Yes, pPage.RightToLeft);
                    Assert.Equal(RightToLeft.Yes, pPanel.RightToLeft);
                    // Masking and comparing with the same value requires every bit of the mask to
                    // be set, not just one of them.
                    Assert.Equal(0x500000, pPage.ExStyle & 0x500000);
                    Assert.Equal(0x500000, pPanel.ExStyle & 0x500000);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = pCulture;
            }
        }
    }
}
