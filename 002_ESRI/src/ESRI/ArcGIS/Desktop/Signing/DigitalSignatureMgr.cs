using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace ESRI.ArcGIS.Desktop.Signing
{
    /// <summary>
    /// The signatures of an add-in package: each META-INF/*.xml entry is a manifest, a root element
    /// whose Entry children give the Name and base-64 SHA-256 Digest of package entries, signed with
    /// an enveloped XML signature.
    /// </summary>
    public class DigitalSignatureMgr
    {
        private readonly List<DigitalSignature> m_aSignatures = new List<DigitalSignature>();

        public DigitalSignatureMgr(string sPath)
        {
            using (ZipArchive pZip = ZipFile.OpenRead(sPath))
            {
                foreach (ZipArchiveEntry pEntry in pZip.Entries)
                {
                    if (pEntry.FullName.StartsWith("META-INF/", StringComparison.OrdinalIgnoreCase) && pEntry.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    {
                        m_aSignatures.Add(new DigitalSignature(pZip, pEntry));
                    }
                }
            }
        }

        public int SignatureCount
        {
            get { return m_aSignatures.Count; }
        }

        public IEnumerable<DigitalSignature> Signatures
        {
            get { return m_aSignatures; }
        }
    }

    /// <summary>
    /// One signature: Verified when the signature holds and every entry the manifest names has its
    /// digest, Trusted when the signing certificate chains to a trusted root.
    /// </summary>
    public class DigitalSignature
    {
        private readonly bool m_bVerified;
        private readonly bool m_bTrusted;

        internal DigitalSignature(ZipArchive pZip, ZipArchiveEntry pEntry)
        {
            XmlDocument pDoc = new XmlDocument();
            pDoc.PreserveWhitespace = true;
            X509Certificate2 pCert = null;
            try
            {
                using (Stream pStream = pEntry.Open())
                {
                    pDoc.Load(pStream);
                }
                SignedXml pSigned = new SignedXml(pDoc);
                pSigned.LoadXml((XmlElement)pDoc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
                foreach (KeyInfoClause pClause in pSigned.KeyInfo)
                {
                    KeyInfoX509Data pData = pClause as KeyInfoX509Data;
                    if (pData != null && pData.Certificates != null && pData.Certificates.Count > 0)
                    {
                        pCert = (X509Certificate2)pData.Certificates[0];
                    }
                }
                m_bVerified = pCert != null ? pSigned.CheckSignature(pCert, true) : pSigned.CheckSignature();
                foreach (XmlElement pListed in pDoc.DocumentElement.GetElementsByTagName("Entry"))
                {
                    m_bVerified &= pListed.GetAttribute("Digest") == GetDigest(pZip.GetEntry(pListed.GetAttribute("Name")));
                }
            }
            catch (Exception)
            {
                m_bVerified = false;
            }
            m_bTrusted = pCert != null && pCert.Verify();
        }

        /// <summary>
        /// The base-64 SHA-256 of an entry's bytes.
        /// </summary>
        private static string GetDigest(ZipArchiveEntry pEntry)
        {
            using (Stream pStream = pEntry.Open())
            using (SHA256 pHash = SHA256.Create())
            {
                return Convert.ToBase64String(pHash.ComputeHash(pStream));
            }
        }

        public bool Verified
        {
            get { return m_bVerified; }
        }

        public bool Trusted
        {
            get { return m_bTrusted; }
        }
    }
}
