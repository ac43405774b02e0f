/*
 * Represents one add-in as a WinForms list view row. The path constructor stores the file path and
 * locale, runs ProcessAddIn, and then shows m_name as the row text. The getters return the stored
 * fields, and the list getters return the stored List objects themselves, so callers share them.
 * Signature checking is lazy: GetAuthentication runs ProcessSignatures on its first call and
 * returns the cached outcome on every later call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ESRI.ArcGIS.Desktop.Signing;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class AddInItem : ListViewItem
    {

        //AddIn data members
        private string m_name;
        private string m_desc;
        private string m_author;
        private string m_company;
        private string m_path;
        private string m_version;
        private string m_date;
        private string m_addInID;
        private List<string> m_commands;
        private List<string> m_toolbars;
        private List<string> m_extensions;
        private List<string> m_menus;
        private List<string> m_dvs;
        private string m_locale;
        private string m_lang;
        private Bitmap m_image;
        private bool m_sigsProcessed;
        private bool m_isValid;
        /// <summary>
        /// Signature outcome. It is meaningful only once m_sigsProcessed is true, except that the
        /// path constructor starts it at None.
        /// </summary>
        private Authentication m_authenticated;

        public AddInItem()
        {
        }
        
        public AddInItem(string path,string locale, bool isValid)
        {            
            m_authenticated = Authentication.None;

            m_path = path;
            m_locale = locale;
            // ProcessAddIn runs before Text is assigned, so the row shows the name as it stands
            // after that call.
            ProcessAddIn();

            Text = m_name;
            m_isValid = isValid;
        }

        public String GetLanguage()
        {
            return m_lang;
        }

        public bool IsValid
        {
            get { return m_isValid; }
        }

        public string GetPath()
        {
            return m_path;
        }

        public string GetID()
        {
            return m_addInID;
        }

        public string GetName()
        {
            return m_name;
        }

        public string GetDescription()
        {
            return m_desc;
        }

        public string GetAuthor()
        {
            return m_author;
        }

        public string GetCompany()
        {
            return m_company;
        }

        public string GetVersion()
        {
            return m_version;
        }

        public string GetDate()
        {
            return m_date;
        }

        public Bitmap GetBitmap()
        {
            return m_image;
        }

        public List<string> GetCommands()
        {
            return m_commands;
        }

        public List<string> GetToolbars()
        {
            return m_toolbars;
        }

        public List<string> GetExtensins()
        {
            return m_extensions;
        }

        public List<string> GetMenus()
        {
            return m_menus;
        }

        public List<string> GetDockViews()
        {
            return m_dvs;
        }

        public Authentication GetAuthentication()
        {
            return ProcessSignatures();
        }

        private Authentication ProcessSignatures()
        {
            const bool TEMPORARY_BACKWARDS_COMPATIBLE_HACK = true;
            bool verifiedSig = false;

            // The result is cached, so after the first run the signature manager is not built
            // again and a file changed on disk keeps its earlier result.
            if (m_sigsProcessed)
                return m_authenticated;

            DigitalSignatureMgr signMgr = new DigitalSignatureMgr(m_path);

            if (signMgr != null && signMgr.SignatureCount > 0)
            {
                // A trusted and verified signature wins at once and stops the loop. Otherwise each
                // trusted-unverified or untrusted-verified signature overwrites the result, so the
                // last such one decides. For example, [trusted unverified, untrusted verified]
                // ends as Untrusted, while the reverse order ends as Invalid.
                foreach (DigitalSignature ds in signMgr.Signatures)
                {

                    //If product is trusted and verified record so
                    if (ds.Trusted == true && ds.Verified == true)
                    {
                        verifiedSig = true;
                        m_authenticated = Authentication.Authentic;
                        break;
                    }

                    //if product is trusted but not verified record so
                    if (ds.Trusted == true && ds.Verified == false)
                    {
                        verifiedSig = true;
                        m_authenticated = Authentication.Invalid;
                    }

                    // The constant is true, so this branch matches untrusted signatures that do
                    // verify.
                    if (ds.Trusted == false && ds.Verified == TEMPORARY_BACKWARDS_COMPATIBLE_HACK)
                    {
                        verifiedSig = true;
                        m_authenticated = Authentication.Untrusted;
                    }
                }

                // Signatures exist but none matched a case above (all untrusted and unverified),
                // so the result is Invalid.
                if (!verifiedSig)
                    m_authenticated = Authentication.Invalid;
            }

            // With zero signatures the result keeps its prior value, which is None after the path
            // constructor.
            m_sigsProcessed = true;
            return m_authenticated;
        }
    }
}
