// Stand-in for the host object library's system types (ESRI.ArcGIS.esriSystem): UIDs, sets, arrays, property sets, licensing, extension manager.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.esriSystem
{
    #region Identifiers and collections
    public interface UID
    {
        object Value { get; set; }
        int SubType { get; set; }
    }
    public class UIDClass : UID
    {
        public object Value { get; set; }
        public int SubType { get; set; }
    }
    public interface IName
    {
        object Open();
    }
    /// <summary>
    /// The library's IPropertySet sets and reads named properties; this one has no members, so
    /// PropertySetClass holds nothing.
    /// </summary>
    public interface IPropertySet { }
    public class PropertySetClass : IPropertySet { }
    /// <summary>
    /// An unordered set of objects read with Reset/Next.
    /// </summary>
    public interface ISet
    {
        int Count { get; }
        void Add(object pUnk);
        void Reset();
        object Next();
    }
    public class SetClass : ISet
    {
        private readonly List<object> m_aItems = new List<object>();
        private readonly HashSet<object> m_aSeen = new HashSet<object>();
        private int m_iPos;
        public int Count { get { return m_aItems.Count; } }
        public void Add(object pUnk) { if (m_aSeen.Add(pUnk)) m_aItems.Add(pUnk); }
        public void Reset() { m_iPos = 0; }
        public object Next() { return m_iPos < m_aItems.Count ? m_aItems[m_iPos++] : null; }
    }
    /// <summary>
    /// The library's IArray also reads, inserts and removes elements by index; this one can only
    /// count and append.
    /// </summary>
    public interface IArray
    {
        int Count { get; }
        void Add(object pUnk);
    }
    public class ArrayClass : IArray
    {
        private readonly List<object> m_aItems = new List<object>();
        public int Count { get { return m_aItems.Count; } }
        public void Add(object pUnk) { m_aItems.Add(pUnk); }
    }
    #endregion

    #region Licensing
    public enum esriLicenseProductCode { esriLicenseProductCodeStandard = 50 }
    public interface IAoInitialize
    {
        esriLicenseProductCode InitializedProduct();
    }
    public interface ILicenseInformation
    {
        string GetLicenseProductName(esriLicenseProductCode eProduct);
    }
    /// <summary>
    /// The stand-in host runs at the middle product level, never the top one.
    /// </summary>
    public class AoInitializeClass : IAoInitialize, ILicenseInformation
    {
        public esriLicenseProductCode InitializedProduct() { return esriLicenseProductCode.esriLicenseProductCodeStandard; }
        public string GetLicenseProductName(esriLicenseProductCode eProduct) { return eProduct.ToString().Substring("esriLicenseProductCode".Length); }
    }
    #endregion

    #region Extensions
    public interface IExtension { }
    public interface IExtensionConfig
    {
        esriExtensionState State { get; set; }
    }
    public interface IExtensionManager
    {
        IExtension FindExtension(object nameOrID);
    }
    public interface IExtensionManagerAdmin
    {
        void AddExtension(UID pExtensionCLSID, ref object pInitializationData);
    }
    /// <summary>
    /// Holds the extensions added to it; none is enabled (a licence stand-in refuses: no extension licence is granted here).
    /// </summary>
    public class ExtensionManagerClass : IExtensionManager, IExtensionManagerAdmin
    {
        private readonly Dictionary<string, Extension> m_aExtensions = new Dictionary<string, Extension>();
        public void AddExtension(UID pExtensionCLSID, ref object pInitializationData)
        {
            string s = Convert.ToString(pExtensionCLSID.Value);
            if (!m_aExtensions.ContainsKey(s)) m_aExtensions[s] = new Extension { State = esriExtensionState.esriESUnavailable };
        }
        public IExtension FindExtension(object nameOrID)
        {
            Extension p;
            return m_aExtensions.TryGetValue(Convert.ToString(nameOrID is UID ? ((UID)nameOrID).Value : nameOrID), out p) ? p : null;
        }
        private class Extension : IExtension, IExtensionConfig
        {
            public esriExtensionState State { get; set; }
        }
    }
    #endregion
}
