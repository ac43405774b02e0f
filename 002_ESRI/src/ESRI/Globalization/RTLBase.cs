using Windows = System.Windows.Forms;
using FrameworkInternal = ESRI.ArcGIS.Framework.Internal;

namespace ESRI.Globalization
{
    /// <summary>
    /// Decides once per process whether the UI language is right-to-left and applies the matching
    /// window styles.
    /// </summary>
    abstract internal class RTLBase
    {
        private const int WS_EX_LAYOUTRTL = 0x400000;
        private const int WS_EX_NOINHERITLAYOUT = 0x100000;

        /// <summary>
        /// If true, this user interface language is order: Right, to Left, Top to bottom.
        /// </summary>
        internal static bool IsRTL
        {
            // The flag is only ever set to true. A right-to-left answer, once seen, is never
            // cleared within the process.
            get
            {
                if (!s_initialized)
                {
                    if (FrameworkInternal.ModuleInit.get_IsRightToLeft())
                        s_isRightToLeft = true;

                    s_initialized = true;
                }
                return s_isRightToLeft;
            }
        }

        internal static void Initialize()
        {
            if (!s_initialized)
            {
                if (FrameworkInternal.ModuleInit.get_IsRightToLeft())
                    s_isRightToLeft = true;

                s_initialized = true;
            }
        }

        /// <summary>
        /// Called from CreateParams overrides, possibly before Initialize, so it performs the same
        /// lazy check itself.
        /// </summary>
        internal static void SetStyle(ref Windows.CreateParams createParams)
        {
            // Turn on right-to-left mouse and control placement.
            //
            if (!s_initialized)
            {
                if (FrameworkInternal.ModuleInit.get_IsRightToLeft())
                    s_isRightToLeft = true;

                s_initialized = true;
            }
            if (s_isRightToLeft)
                createParams.ExStyle |= WS_EX_LAYOUTRTL | WS_EX_NOINHERITLAYOUT;
        }

        //
        // Static members
        //
        static private bool s_isRightToLeft = false;
        static private bool s_initialized = false;
    }


    /// <summary>
    /// This component is a RightToLeft enabled version of the BCL's TabPage class.
    /// </summary>
    internal class RTLTabPage : Windows.TabPage
    {
        /// <summary>
        /// disposeTabPage is set on both normal exits, so Dispose runs only if RTLBase.Initialize
        /// or the RightToLeft assignment throws.
        /// </summary>
        public RTLTabPage() : base()
        {
            bool disposeTabPage = false;
            try
            {
                RTLBase.Initialize();
                if (!RTLBase.IsRTL)
                {
                    disposeTabPage = true;
                    return;
                }

                // Even RTL languages can have some views flipped due to content.
                this.RightToLeft = Windows.RightToLeft.Yes;
                disposeTabPage = true;
            }
            finally
            {
                if (!disposeTabPage)
                    this.Dispose(true);
            }
        }

        /// <summary>
        /// Applies the mirroring extended styles whenever the window handle is created.
        /// </summary>
        protected override Windows.CreateParams CreateParams
        {
            get
            {
                Windows.CreateParams createParams = base.CreateParams;
                RTLBase.SetStyle(ref createParams);
                return createParams;
            }
        }
    }

    /// <summary>
    /// This component is a RightToLeft enabled version of the BCL's Panel class.
    /// </summary>
    internal class RTLPanel : Windows.Panel
    {
        /// <summary>
        /// As with RTLTabPage, the panel disposes itself only when setup throws before the flag is
        /// set.
        /// </summary>
        public RTLPanel() : base()
        {
            bool disposePanel = false;
            try
            {
                RTLBase.Initialize();
                if (!RTLBase.IsRTL)
                {
                    disposePanel = true;
                    return;
                }

                // Even RTL languages can have some views flipped due to content.
                this.RightToLeft = Windows.RightToLeft.Yes;
                disposePanel = true;
            }
            finally
            {
                if (!disposePanel)
                    this.Dispose(true);
            }
        }
        protected override Windows.CreateParams CreateParams
        {
            get
            {
                Windows.CreateParams createParams = base.CreateParams;
                RTLBase.SetStyle(ref createParams);
                return createParams;
            }
        }
    }
}
