namespace AISDataHandler
{
    /// <summary>
    /// One dataset listed in the tools window: the path of its workspace, its name and its kind
    /// ("FeatureClass", "Table" or "Raster"). The per-layer settings classes build on it.
    /// </summary>
    public class LayerOperation
    {
        #region Protected variables
        protected string m_sWorkspace;
        protected string m_sLayername;
        protected string m_sLayertype;
        /// <summary>
        /// The name of the dataset the last operation wrote, e.g. Broadcast_c1.
        /// </summary>
        protected string m_sNewLayername;
        #endregion

        #region Public variables
        public string Workspace
        {
            get { return m_sWorkspace; }
            set { m_sWorkspace = value; }
        }

        public string Layername
        {
            get { return m_sLayername; }
            set { m_sLayername = value; }
        }

        public string Layertype
        {
            get { return m_sLayertype; }
            set { m_sLayertype = value; }
        }
        #endregion
    }
}
