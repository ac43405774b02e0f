namespace ESRI.ArcGIS.Desktop.AddIns
{
    internal partial class AddInDispatch
    {
        /// <summary>
        /// Scripts reach addin through this wrapper, which reflects over the add-in's own type.
        /// </summary>
        internal AddInDispatch(object addin)
        {
            m_addin = addin;
            m_addinType = addin.GetType();
        }
    }
}
