/*
 * Turns per-layer query choices into a where-clause for a feature layer or a table. Four on/off
 * switches each pair with a code list, and the UI writes to both through the public properties.
 * GetQueryDefinition reads their current values each time it is called and builds one clause per
 * list through AddClause. The clauses are then ANDed together. A list only counts when its switch
 * is on and the dataset has the matching field.
 */
using System.Collections.Generic;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace AISDataHandler
{
    /// <summary>
    /// Per-layer query choices: which code lists apply and which codes are checked in each. The
    /// lists come from the code tables unchecked, so a query shows only what the user picks.
    /// </summary>
    public class LayerQuery : LayerOperation
    {
        #region Private variables
        private bool m_bQueryCountryCode;
        private bool m_bQueryBroadcastStatus;
        private bool m_bQueryVoyageCargo;
        private bool m_bQueryVesselType;
        /// <summary>
        /// Each list is filled by clsStatic.GetCodes while the instance is being constructed.
        /// </summary>
        private List<StatusValue> m_aQueryCountryCodeItems = clsStatic.GetCodes("CountryCodes", "CountryCode", "CountryName", "CountryName", false);
        private List<StatusValue> m_aQueryBroadcastStatusItems = clsStatic.GetCodes("StatusCodes", "Code", "Description", "Code", false);
        private List<StatusValue> m_aQueryVoyageCargoItems = clsStatic.GetCodes("CargoCodes", "Code", "Description", "Code", false);
        private List<StatusValue> m_aQueryVesselTypeItems = clsStatic.GetCodes("VesselTypeCodes", "Code", "Description", "Code", false);
        #endregion

        #region Public variables
        public bool QueryCountryCode
        {
            get { return m_bQueryCountryCode; }
            set { m_bQueryCountryCode = value; }
        }

        public bool QueryBroadcastStatus
        {
            get { return m_bQueryBroadcastStatus; }
            set { m_bQueryBroadcastStatus = value; }
        }

        public bool QueryVoyageCargo
        {
            get { return m_bQueryVoyageCargo; }
            set { m_bQueryVoyageCargo = value; }
        }

        public bool QueryVesselType
        {
            get { return m_bQueryVesselType; }
            set { m_bQueryVesselType = value; }
        }

        /// <summary>
        /// The setter replaces the whole list, so the next GetQueryDefinition call reads the new
        /// list's checked states.
        /// </summary>
        public List<StatusValue> QueryCountryCodeItems
        {
            get { return m_aQueryCountryCodeItems; }
            set { m_aQueryCountryCodeItems = value; }
        }

        public List<StatusValue> QueryBroadcastStatusItems
        {
            get { return m_aQueryBroadcastStatusItems; }
            set { m_aQueryBroadcastStatusItems = value; }
        }

        public List<StatusValue> QueryVoyageCargoItems
        {
            get { return m_aQueryVoyageCargoItems; }
            set { m_aQueryVoyageCargoItems = value; }
        }

        public List<StatusValue> QueryVesselTypeItems
        {
            get { return m_aQueryVesselTypeItems; }
            set { m_aQueryVesselTypeItems = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Both public overloads pass only the fields to the private builder, so layers and tables
        /// follow the same rules.
        /// </summary>
        public string GetQueryDefinition(IFeatureLayer pFL)
        {
            return GetQueryDefinition(pFL.FeatureClass.Fields);
        }

        public string GetQueryDefinition(ITable pTable)
        {
            return GetQueryDefinition(pTable.Fields);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// ANDs one clause per switched-on list whose field the dataset has; a list with nothing
        /// checked adds none. Country 366 with status 1 and 5 on a broadcast layer gives
        /// "((MMSI &gt;= 366000000 AND MMSI &lt;= 366999999)) AND Status IN (1,5)"; nothing gives "".
        /// </summary>
        private string GetQueryDefinition(IFields pFields)
        {
            List<string> aClauses = new List<string>();
            // FindField returns -1 for a missing field, so a switched-on list is skipped when the
            // dataset lacks that column.
            if (m_bQueryCountryCode && pFields.FindField("MMSI") >= 0)
                AddClause(aClauses, m_aQueryCountryCodeItems, "(MMSI >= {0}000000 AND MMSI <= {0}999999)", " OR ", "({0})");
            if (m_bQueryBroadcastStatus && pFields.FindField("Status") >= 0)
                AddClause(aClauses, m_aQueryBroadcastStatusItems, "{0}", ",", "Status IN ({0})");
            if (m_bQueryVoyageCargo && pFields.FindField("Cargo") >= 0)
                AddClause(aClauses, m_aQueryVoyageCargoItems, "{0}", ",", "Cargo IN ({0})");
            if (m_bQueryVesselType && pFields.FindField("VesselType") >= 0)
                AddClause(aClauses, m_aQueryVesselTypeItems, "{0}", ",", "VesselType IN ({0})");

            // Clauses always come out in the same order: country, status, cargo, then vessel type.
            return string.Join(" AND ", aClauses);
        }

        /// <summary>
        /// Each checked code is formatted with sItemFormat, the results are joined with sSeparator,
        /// and the joined text is wrapped in sClauseFormat. For example, cargo codes 70 and 80
        /// checked give "70" and "80", then "70,80", then "Cargo IN (70,80)".
        /// </summary>
        private void AddClause(List<string> aClauses, List<StatusValue> aValues, string sItemFormat, string sSeparator, string sClauseFormat)
        {
            List<string> aItems = new List<string>();
            foreach (StatusValue sv in aValues)
            {
                // Items keep the list's order, and a code that appears twice in the list appears
                // twice in the clause.
                if (sv.Checked) { aItems.Add(string.Format(sItemFormat, sv.Code)); }
            }
            if (aItems.Count > 0) { aClauses.Add(string.Format(sClauseFormat, string.Join(sSeparator, aItems))); }
        }
        #endregion
    }
}
