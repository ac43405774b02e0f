/*
 * Static helpers for an ArcMap add-in that handles AIS vessel data kept in a file geodatabase. The
 * helpers open and create workspaces, tables, feature classes, raster layers and fields. They
 * build the integer coded-value domains Cargo, VesselType and Status and attach them to fields of
 * the same name, link the Broadcast feature class to the Vessel and Voyage tables, and look up
 * code lists and unit labels. Most methods catch their own exceptions and return null, false or an
 * empty value, so callers must check results. Many of them show failures in a message box
 * captioned with the project name.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.esriSystem;

using System.IO;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.Geodatabase;
using System.Data.OleDb;
using System.Data.Odbc;

using System.Xml.Schema;

using ESRI.ArcGIS.SpatialAnalyst;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.DataSourcesRaster;
namespace AISDataHandler
{
    /// <summary>
    /// All members are static, so the two public fields below are shared by every caller in the
    /// process.
    /// </summary>
    static public class clsStatic
    {
        /// <summary>
        /// Used as the caption of every message box raised here, through ShowErrorMessage and the
        /// field-type warnings.
        /// </summary>
        static public string g_cProjectName = "AIS Data Handler 1.0";

        /// <summary>
        /// Process-wide geometry slot with no initializer, so it stays null until some caller
        /// assigns it; none of the methods here read or write it.
        /// </summary>
        static public IGeometry g_pAnalyzePolygon;
        #region GetPlatform
        /// <summary>
        /// Result of GetPlatform: X86 and X64 map from the two processor codes it tests, and every
        /// other code yields Unknown.
        /// </summary>
        public enum Platform { X86, X64, Unknown };

        /// <summary>
        /// Win32 call that fills SYSTEM_INFO with the machine's native processor data; unlike
        /// GetSystemInfo, it is not masked when a 32-bit process runs on 64-bit Windows.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);
        /// <summary>
        /// Processor architecture codes as reported in SYSTEM_INFO.wProcessorArchitecture;
        /// GetPlatform compares against the Intel and AMD64 values only, so IA64 ends up as
        /// Unknown.
        /// </summary>
        internal const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        internal const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        internal const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        internal const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;

        /// <summary>
        /// Sequential layout makes the managed fields line up with the native structure, so the
        /// field order and types must not change. The pointer-sized members follow the bitness of
        /// the current process.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        internal struct SYSTEM_INFO
        {
             public ushort wProcessorArchitecture;
             public ushort wReserved;
             public uint dwPageSize;
             public IntPtr lpMinimumApplicationAddress;
             public IntPtr lpMaximumApplicationAddress;
             public UIntPtr dwActiveProcessorMask;
             public uint dwNumberOfProcessors;
             public uint dwProcessorType;
             public uint dwAllocationGranularity;
             public ushort wProcessorLevel;
             public ushort wProcessorRevision;
        }
        #endregion

        /// <summary>
        /// Opens the file geodatabase at sPath on every call and wraps the named feature class in a
        /// new, unattached feature layer named after the class's alias. Any failure, such as a
        /// missing folder, missing class or a non-feature table, returns null without a message.
        /// </summary>
        static public IFeatureLayer GetFeatureLayer(string sPath, string sLayerName)
        {
            try
            {
                Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
                IWorkspaceFactory2 workspaceFactory = (IWorkspaceFactory2)Activator.CreateInstance(factoryType);
                // The 0 is the parent window handle passed to OpenFromFile.
                IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)workspaceFactory.OpenFromFile(sPath, 0);
                IFeatureClass pFeatureClass = featureWorkspace.OpenFeatureClass(sLayerName);

                IFeatureLayer pFLayer = null;
                pFLayer = new FeatureLayerClass();
                pFLayer.FeatureClass = pFeatureClass;
                // The layer shows the alias rather than the table name, so GetLayerFromMap, which
                // matches on the layer name, only finds it under that alias.
                pFLayer.Name = pFeatureClass.AliasName;

                return pFLayer;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the path overload, but reuses an already open workspace. A workspace that is not
        /// a feature workspace fails the cast and also yields null.
        /// </summary>
        static public IFeatureLayer GetFeatureLayer(IWorkspace pWorkspace, string sLayerName)
        {
            try
            {
                IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)pWorkspace;
                IFeatureClass pFeatureClass = featureWorkspace.OpenFeatureClass(sLayerName);

                IFeatureLayer pFLayer = null;
                pFLayer = new FeatureLayerClass();
                pFLayer.FeatureClass = pFeatureClass;
                pFLayer.Name = pFeatureClass.AliasName;

                return pFLayer;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a raster layer from the named raster dataset of an open workspace. Unlike the
        /// feature-layer helpers, a failure shows the exception in a message box, and null is
        /// returned.
        /// </summary>
        static public IRasterLayer GetRasterLayer(IWorkspace pWorkspace, string sLayerName)
        {
            IRasterLayer pRasterLayer = null;
            try
            {
                IRasterWorkspace pRasterWorkspace = (IRasterWorkspace)pWorkspace;
                IRasterLayer pNewRasterLayer = new RasterLayerClass();
                pNewRasterLayer.CreateFromDataset(pRasterWorkspace.OpenRasterDataset(sLayerName));
                pRasterLayer = pNewRasterLayer;
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
            return pRasterLayer;
        }
        /// <summary>
        /// Opens the file geodatabase at sWorkspace and returns the named table, or null on any
        /// failure without a message. A feature class name also works here, since feature classes
        /// are tables.
        /// </summary>
        static public ITable GetTable(string sWorkspace, string sTableName)
        {
            try
            {
                Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
                IWorkspaceFactory2 workspaceFactory = (IWorkspaceFactory2)Activator.CreateInstance(factoryType);
                IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)workspaceFactory.OpenFromFile(sWorkspace, 0);

                return featureWorkspace.OpenTable(sTableName);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Workspace overload of GetTable with the same silent null on failure;
        /// CreateRelationshipClass and GetUnitsFromGeoDatabase rely on that null to skip missing
        /// tables.
        /// </summary>
        static public ITable GetTable(IWorkspace pWorkspace, string sTableName)
        {
            try
            {
                IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)pWorkspace;

                return featureWorkspace.OpenTable(sTableName);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reports the processor architecture of the machine itself, not of the process, so a
        /// 32-bit process on 64-bit Windows still gets X64.
        /// </summary>
        static public Platform GetPlatform()
        {
             SYSTEM_INFO sysInfo = new SYSTEM_INFO();
             GetNativeSystemInfo(ref sysInfo);

             switch (sysInfo.wProcessorArchitecture)
             {
              case PROCESSOR_ARCHITECTURE_AMD64:
               return Platform.X64;
              case PROCESSOR_ARCHITECTURE_INTEL:
               return Platform.X86;
              default:
               return Platform.Unknown;
             }
        }


        /// <summary>
        /// Opens a file geodatabase folder and returns its workspace, or null if opening throws;
        /// the empty catch hides the reason.
        /// </summary>
        static public IWorkspace OpenWorkspace(string sWorkspace)
        {
            IWorkspace pWorkspaceReturn = null;
            try
            {
                Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
                IWorkspaceFactory workspaceFactory = (IWorkspaceFactory)Activator.CreateInstance(factoryType);
                pWorkspaceReturn = workspaceFactory.OpenFromFile(sWorkspace , 0);
            }
            catch{}

            return pWorkspaceReturn;
        }


        /// <summary>
        /// Finds a command on the application's command bars by its identifier string, which
        /// UID.Value accepts as a ProgID or a GUID in braces. Returns null when pApp is null, and
        /// also when no command matches. An exception is shown in a message box, and null is then
        /// returned.
        /// </summary>
        static public ICommandItem GetCommandByString(IApplication pApp,  string sCommand)
        {
            ICommandItem pReturnCommand = null;
            try
            {
                UID pComUID = new UIDClass();

                if (pApp != null && pComUID != null)
                {
                    pComUID.Value = sCommand;
                    // SubType 0 selects the plain command rather than one item of a multi-item
                    // command.
                    pComUID.SubType = 0;

                    // The two false arguments limit the search to this document's command bars,
                    // without searching nested menus or the whole application for the item.
                    pReturnCommand = pApp.Document.CommandBars.Find(pComUID, false, false);
                    pComUID = null;
                }

            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
            return pReturnCommand;
        }

        /// <summary>
        /// Creates a file geodatabase named sName inside the folder sPath unless the folder already
        /// holds one. Errors are shown, not thrown, so callers cannot tell from the call whether
        /// creation succeeded.
        /// </summary>
        static public void CreateGDB(string sPath, string sName)
        {
            Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
            IWorkspaceFactory2 workspaceFactory = (IWorkspaceFactory2)Activator.CreateInstance(factoryType);
            IPropertySet pPropSet = new PropertySetClass();

            try
            {
                // Creation is skipped when the geodatabase folder <path>\<name>.gdb already exists,
                // the folder the caller then opens.
                if (!System.IO.Directory.Exists(sPath + "\\" + sName + ".gdb"))
                {
                    workspaceFactory.Create(sPath, sName, pPropSet, 0);
                }

                // Releases the COM factory right away and forces a collection so the runtime
                // callable wrapper does not keep the new geodatabase's files open.
                if (System.Runtime.InteropServices.Marshal.IsComObject(workspaceFactory)) System.Runtime.InteropServices.Marshal.ReleaseComObject(workspaceFactory);
                workspaceFactory = null;
                pPropSet = null;
                GC.Collect();
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
        }

        /// <summary>
        /// Creates a simple feature class with geometry field "Shape" and no custom class or
        /// extension CLSIDs; on failure it shows the error and returns null. pFields must already
        /// contain a field named Shape.
        /// </summary>
        static public IFeatureClass CreateFeatureClass(IFeatureWorkspace pFWS, string sName, IFields pFields)
        {
            IFeatureClass pFC = null;
            try
            {
                pFC = pFWS.CreateFeatureClass(sName, pFields, null, null, esriFeatureType.esriFTSimple, "Shape", "");
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
            return pFC;
        }

        /// <summary>
        /// Creates a plain table with the given fields and no custom class or extension; on failure
        /// the error is shown and null is returned.
        /// </summary>
        static public ITable CreateTable(IFeatureWorkspace pFWS, string sName, IFields pFields)
        {
            ITable pTable = null;
            try
            {
                pTable = pFWS.CreateTable(sName, pFields, null, null, "");
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
            return pTable;
        }

        /// <summary>
        /// Ensures the workspace has an integer coded-value domain named Cargo and attaches it to
        /// the table's Cargo field. A domain already present under that name is reused unchanged;
        /// otherwise a new one is built and added to the workspace. The field is left alone if it
        /// does not exist, and a warning is shown if its type differs from the domain's. Any other
        /// error is shown and swallowed.
        /// </summary>
        static public void CreateCargoDomain(IWorkspace pWS, ITable pTable)
        {
            try
            {
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWS;
                ICodedValueDomain pDomain = new CodedValueDomainClass();

                IEnumDomain enumDomain;
                enumDomain = pWorkspaceDomains.Domains;
                IDomain pReturnDomain = null;

                // Walks the workspace domains by name; when no name matches, Next returns null at
                // the end, so pReturnDomain is still null after the loop and marks "not found".
                if (enumDomain != null)
                {
                    enumDomain.Reset();
                    pReturnDomain = enumDomain.Next();
                    while (pReturnDomain != null)
                    {
                        if (pReturnDomain.Name == "Cargo")
                            break;

                        pReturnDomain = enumDomain.Next();
                    }
                }

                // The loops below give each code from 0 to 255 exactly one description. For
                // example, 21, 41, 61 and 81 come from the first category A loop and 71 and 91
                // from the second, while the step-10 loop covers 20, 30 up to 90.
                if (pReturnDomain == null)
                {
                    for (int i = 0; i <= 9; i++)
                        pDomain.AddCode(i, "Not Available");
                    for (int i = 10; i <= 19; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 20; i <= 90; i += 10)
                        pDomain.AddCode(i, "Not Available");
                    for (int i = 21; i <= 81; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category A");
                    for (int i = 22; i <= 82; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category B");
                    for (int i = 23; i <= 83; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category C");
                    for (int i = 24; i <= 84; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category D");
                    for (int i = 29; i <= 89; i += 20)
                        pDomain.AddCode(i, "No additional information");
                    for (int i = 25; i <= 28; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 31; i <= 39; i++)
                        pDomain.AddCode(i, "Not Available");
                    for (int i = 45; i <= 48; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 51; i <= 59; i++)
                        pDomain.AddCode(i, "Not Available");
                    for (int i = 65; i <= 68; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 71; i <= 91; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category A");
                    for (int i = 72; i <= 92; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category B");
                    for (int i = 73; i <= 93; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category C");
                    for (int i = 74; i <= 94; i += 20)
                        pDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category D");
                    for (int i = 79; i <= 99; i += 20)
                        pDomain.AddCode(i, "No additional information");
                    for (int i = 75; i <= 78; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 85; i <= 88; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 95; i <= 98; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 100; i <= 199; i++)
                        pDomain.AddCode(i, "Reserved, for regional use");
                    for (int i = 200; i <= 255; i++)
                        pDomain.AddCode(i, "Reserved, for future use");

                    // The domain is named, typed and given policies before AddDomain, because
                    // those settings must be in place when it is stored in the workspace.
                    pReturnDomain = (IDomain)pDomain;
                    pReturnDomain.Name = "Cargo";
                    pReturnDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                    // On a split both parts keep the code, and on a merge the result takes the
                    // field's default value.
                    pReturnDomain.SplitPolicy = esriSplitPolicyType.esriSPTDuplicate;
                    pReturnDomain.MergePolicy = esriMergePolicyType.esriMPTDefaultValue;

                    pWorkspaceDomains.AddDomain(pReturnDomain);
                }
                if (pReturnDomain == null)
                {
                    System.Windows.Forms.MessageBox.Show("here");
                }
                // The domain is attached only after the domain exists in the workspace, and only
                // to a field named Cargo that is already in the table.
                IFields pFields = pTable.Fields;
                int nFieldIndex = pTable.FindField("Cargo");
                if (nFieldIndex != -1)
                {
                    IField pField = pFields.get_Field(nFieldIndex);
                    // The domain is integer-typed, so a field stored as a short integer or text
                    // fails this test and only gets the warning below.
                    if (pField.Type == pReturnDomain.FieldType)
                    {
                        // Need to add the Domain after the field was added to the table to ensure proper GDB behavior
                        ISchemaLock pSchemaLock = (ISchemaLock)pTable;
                        IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pTable;

                        try
                        {
                            // AlterDomain needs an exclusive schema lock. The finally block
                            // returns the table to a shared lock even when the change or the lock
                            // request fails.
                            pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                            pClassSchemaEdit.AlterDomain("Cargo", pReturnDomain);
                        }
                        catch (Exception e)
                        {
                            clsStatic.ShowErrorMessage(e.ToString());
                        }
                        finally
                        {
                            pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                        }
                    }
                    else
                    {
                        // Shows both field types and leaves the field without a domain; the method
                        // then ends normally.
                        System.Windows.Forms.MessageBox.Show(string.Format("The field and the domain have different field types: Field = {0}, Domain = {1}", pField.Type, pReturnDomain.FieldType), clsStatic.g_cProjectName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
        }
        /// <summary>
        /// Same lookup, create and attach steps as CreateCargoDomain, for an integer domain named
        /// VesselType attached to the table's VesselType field. Codes 0 to 255 are covered once
        /// each, in bands of ten plus single codes for 30 to 39 and 50 to 59.
        /// </summary>
        static public void CreateTypeDomain(IWorkspace pWS, ITable pTable)
        {
            try
            {
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWS;
                ICodedValueDomain pDomain = new CodedValueDomainClass();

                IEnumDomain enumDomain;
                enumDomain = pWorkspaceDomains.Domains;
                IDomain pReturnDomain = null;

                if (enumDomain != null)
                {
                    enumDomain.Reset();
                    pReturnDomain = enumDomain.Next();
                    while (pReturnDomain != null)
                    {
                        if (pReturnDomain.Name == "VesselType")
                            break;

                        pReturnDomain = enumDomain.Next();
                    }
                }

                // An existing VesselType domain is reused as found, so its codes are not rebuilt
                // or checked against the list below.
                if (pReturnDomain == null)
                {
                    for (int i = 0; i <= 9; i++)
                        pDomain.AddCode(i, "Not Available");
                    for (int i = 10; i <= 19; i++)
                        pDomain.AddCode(i, "Reserved for future use");
                    for (int i = 20; i <= 29; i++)
                        pDomain.AddCode(i, "WIG");
                    pDomain.AddCode(30, "Fishing");
                    pDomain.AddCode(31, "Towing");
                    pDomain.AddCode(32, "Towing and length of the tow exceeds 200 m or breadth exceeds 25 m");
                    pDomain.AddCode(33, "Engaged in dredging or underwater operations");
                    pDomain.AddCode(34, "Engaged in diving operations");
                    pDomain.AddCode(35, "Engaged in military operations");
                    pDomain.AddCode(36, "Sailing");
                    pDomain.AddCode(37, "Pleasure craft");
                    pDomain.AddCode(38, "Reserved for future use");
                    pDomain.AddCode(39, "Reserved for future use");
                    for (int i = 40; i <= 49; i++)
                        pDomain.AddCode(i, "HSC");
                    pDomain.AddCode(50, "Pilot vessel");
                    pDomain.AddCode(51, "Search and rescue vessels");
                    pDomain.AddCode(52, "Tugs");
                    pDomain.AddCode(53, "Port tenders");
                    pDomain.AddCode(54, "Vessels with anti-pollution facilities or equipment");
                    pDomain.AddCode(55, "Law enforcement vessels");
                    pDomain.AddCode(56, "Spare - for assignments to local vessels");
                    pDomain.AddCode(57, "Spare - for assignments to local vessels");
                    pDomain.AddCode(58, "Medical transports (as defined in the 1949 Geneva Conventions and Additional Protocols)");
                    pDomain.AddCode(59, "Ships according to RR Resolution No. 18 (Mob-83)");
                    for (int i = 60; i <= 69; i++)
                        pDomain.AddCode(i, "Passenger ships");
                    for (int i = 70; i <= 79; i++)
                        pDomain.AddCode(i, "Cargo ships");
                    for (int i = 80; i <= 89; i++)
                        pDomain.AddCode(i, "Tanker(s)");
                    for (int i = 90; i <= 99; i++)
                        pDomain.AddCode(i, "Other types of ship");
                    for (int i = 100; i <= 199; i++)
                        pDomain.AddCode(i, "Reserved, for regional use");
                    for (int i = 200; i <= 255; i++)
                        pDomain.AddCode(i, "Reserved, for future use");

                    pReturnDomain = (IDomain)pDomain;
                    pReturnDomain.Name = "VesselType";
                    pReturnDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                    pReturnDomain.SplitPolicy = esriSplitPolicyType.esriSPTDuplicate;
                    pReturnDomain.MergePolicy = esriMergePolicyType.esriMPTDefaultValue;

                    pWorkspaceDomains.AddDomain(pReturnDomain);
                }

                // Only a field named VesselType in pTable receives the domain; other tables are
                // unaffected.
                IFields pFields = pTable.Fields;
                int nFieldIndex = pTable.FindField("VesselType");
                if (nFieldIndex != -1)
                {
                    IField pField = pFields.get_Field(nFieldIndex);
                    if (pField.Type == pReturnDomain.FieldType)
                    {
                        // Need to add the Domain after the field was added to the table to ensure proper GDB behavior
                        ISchemaLock pSchemaLock = (ISchemaLock)pTable;
                        IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pTable;

                        try
                        {
                            pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                            pClassSchemaEdit.AlterDomain("VesselType", pReturnDomain);
                        }
                        catch (Exception e)
                        {
                            clsStatic.ShowErrorMessage(e.ToString());
                        }
                        finally
                        {
                            pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format("The field and the domain have different field types: Field = {0}, Domain = {1}", pField.Type, pReturnDomain.FieldType), clsStatic.g_cProjectName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
        }
        /// <summary>
        /// Links the Broadcast feature class to the Vessel and Voyage tables with one-to-one,
        /// non-composite, non-attributed relationship classes. Without a Broadcast class nothing is
        /// created. Each table that cannot be opened is skipped, and the other link is still made.
        /// A failure in either call is shown and stops the method.
        /// </summary>
        static public void CreateRelationshipClass(IWorkspace pWS)
        {
            try
            {
                IFeatureWorkspace pFWS = (IFeatureWorkspace)pWS;

                // GetFeatureLayer and GetTable return null rather than throwing, which is what
                // lets the null checks below decide what gets created.
                IFeatureLayer pFeatureLayer = GetFeatureLayer(pWS, "Broadcast");

                IFeatureClass pMainFClass = null;
                if (pFeatureLayer != null)
                    pMainFClass = pFeatureLayer.FeatureClass;

                if (pMainFClass == null)
                    return;

                ITable pVesselTable = GetTable(pWS, "Vessel");
                ITable pVoyageTable = GetTable(pWS, "Voyage");

                IObjectClass pMainOClass = pMainFClass;

                if (pVesselTable != null)
                {
                    IObjectClass pVesselOClass = (IObjectClass)pVesselTable;
                    // Broadcast is the origin: its MMSI is the origin primary key, and the MMSI
                    // field of Vessel is the origin foreign key, so rows match on equal MMSI
                    // values. Forward label "Vessel", backward label "Broadcast", and messages are
                    // sent in both directions.
                    pFWS.CreateRelationshipClass("BroadcastHasVessel",
                                                pMainOClass,
                                                pVesselOClass,
                                                "Vessel",
                                                "Broadcast",
                                                esriRelCardinality.esriRelCardinalityOneToOne,
                                                esriRelNotification.esriRelNotificationBoth,
                                                false, false, null, "MMSI", "", "MMSI", "");
                }

                if (pVoyageTable != null)
                {
                    IObjectClass pVoyageOClass = (IObjectClass)pVoyageTable;

                    // Same layout as the vessel link, keyed on VoyageID in both Broadcast and
                    // Voyage.
                    pFWS.CreateRelationshipClass("BroadcastHasVoyage",
                                                pMainOClass,
                                                pVoyageOClass,
                                                "Voyage",
                                                "Broadcast",
                                                esriRelCardinality.esriRelCardinalityOneToOne,
                                                esriRelNotification.esriRelNotificationBoth,
                                                false, false, null, "VoyageID", "", "VoyageID", "");
                }
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
        }

        /// <summary>
        /// Lookup, create and attach steps as in CreateCargoDomain, here for a feature class: an
        /// integer domain named Status with codes 0 to 15, attached to the feature class's Status
        /// field.
        /// </summary>
        static public void CreateStatusDomain(IWorkspace pWS, IFeatureClass pFC)
        {
            try
            {
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWS;
                ICodedValueDomain pDomain = new CodedValueDomainClass();

                IEnumDomain enumDomain;
                enumDomain = pWorkspaceDomains.Domains;
                IDomain pReturnDomain = null;

                if (enumDomain != null)
                {
                    enumDomain.Reset();
                    pReturnDomain = enumDomain.Next();
                    while (pReturnDomain != null)
                    {
                        if (pReturnDomain.Name == "Status")
                            break;

                        pReturnDomain = enumDomain.Next();
                    }
                }

                // Only the codes 0 to 15 are defined; any other value in the Status field falls
                // outside the domain.
                if (pReturnDomain == null)
                {
                    pDomain.AddCode(0, "Under way using engine");
                    pDomain.AddCode(1, "At anchor");
                    pDomain.AddCode(2, "Not under command");
                    pDomain.AddCode(3, "Restricted maneuverability");
                    pDomain.AddCode(4, "Constrained by her draught");
                    pDomain.AddCode(5, "Moored");
                    pDomain.AddCode(6, "Aground");
                    pDomain.AddCode(7, "Fishing");
                    pDomain.AddCode(8, "Under way sailing");
                    pDomain.AddCode(9, "Reserved for future amendment of navigational status for ships carrying DG, HS, or MP, or IMO hazard or pollutant category C, high speed craft (HSC)");
                    pDomain.AddCode(10, "Reserved for future amendment of navigational status for ships carrying dangerous goods (DG), harmful substances (HS) or marine pollutants (MP), or IMO hazard or pollutant category A, wing in grand (WIG)");
                    pDomain.AddCode(11, "Reserved for future use");
                    pDomain.AddCode(12, "Reserved for future use");
                    pDomain.AddCode(13, "Reserved for future use");
                    pDomain.AddCode(14, "AIS-SART (active)");
                    pDomain.AddCode(15, "Not-Defined");

                    pReturnDomain = (IDomain)pDomain;
                    pReturnDomain.Name = "Status";
                    pReturnDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                    pReturnDomain.SplitPolicy = esriSplitPolicyType.esriSPTDuplicate;
                    pReturnDomain.MergePolicy = esriMergePolicyType.esriMPTDefaultValue;

                    pWorkspaceDomains.AddDomain(pReturnDomain);
                }

                // A feature class is also a table, so the same FindField, schema lock and
                // AlterDomain steps apply to it.
                IFields pFields = pFC.Fields;
                int nFieldIndex = pFC.FindField("Status");
                if (nFieldIndex != -1)
                {
                    IField pField = pFields.get_Field(nFieldIndex);
                    if (pField.Type == pReturnDomain.FieldType)
                    {
                        // Need to add the Domain after the field was added to the table to ensure proper GDB behavior
                        ISchemaLock pSchemaLock = (ISchemaLock)pFC;
                        IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pFC;

                        try
                        {
                            pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                            pClassSchemaEdit.AlterDomain("Status", pReturnDomain);
                        }
                        catch (Exception e)
                        {
                            clsStatic.ShowErrorMessage(e.ToString());
                        }
                        finally
                        {
                            pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format("The field and the domain have different field types: Field = {0}, Domain = {1}", pField.Type, pReturnDomain.FieldType), clsStatic.g_cProjectName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
        }

        /// <summary>
        /// Registers an existing table with the geodatabase as an object class, using oidFieldName
        /// as its object ID field. Errors are shown, not thrown.
        /// </summary>
        static public void RegisterWithGeodatabase(ITable pTable, string oidFieldName)
        {
            IObjectClass pOClass = (IObjectClass)pTable;

            // An empty name falls back to OBJECTID; a null name is passed on unchanged.
            if (oidFieldName == "")
                oidFieldName = "OBJECTID";

            ISchemaLock pSchemaLock = (ISchemaLock)pOClass;

            try
            {
                pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pOClass;
                pClassSchemaEdit.RegisterAsObjectClass(oidFieldName, "");
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
            finally
            {
                // Runs after success or failure, so the table always ends with a shared lock even
                // if the exclusive lock was never granted.
                pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
            }
        }

        /// <summary>
        /// Returns the first top-level feature layer in the focus map whose workspace path equals
        /// sWorkspace and whose layer name equals sInputFC, or null. Needs a running ArcMap
        /// document.
        /// </summary>
        static public IFeatureLayer GetLayerFromMap(string sWorkspace, string sInputFC)
        {
            IFeatureLayer pFeatureLayer = null;

            IMap pFocusMap = ArcMap.Document.FocusMap;

            for (int i = 0; i < pFocusMap.LayerCount; i++)
            {
                ILayer pLayer = pFocusMap.get_Layer(i);

                if (pLayer is IFeatureLayer)
                {
                    IFeatureLayer pTempFeatLayer = (IFeatureLayer)pLayer;

                    IFeatureClass pCurrentFeatureClass = pTempFeatLayer.FeatureClass;
                    IDataset pDataset = (IDataset)pCurrentFeatureClass;
                    // Only top-level feature layers of the focus map are checked, so a feature
                    // layer inside a group layer is not found. A layer whose data source is broken
                    // has no feature class and is passed over. The match uses the layer's display
                    // name and an exact, case-sensitive path string.
                    if (pDataset != null &&
                        pDataset.Workspace.PathName == sWorkspace &&
                        pTempFeatLayer.Name == sInputFC)
                    {
                        pFeatureLayer = pTempFeatLayer;
                        break;
                    }
                }
            }

            return pFeatureLayer;
        }
        /// <summary>
        /// Returns the first standalone table of the focus map whose workspace path and dataset
        /// name equal the arguments, or null. Both are exact, case-sensitive string comparisons.
        /// Unlike GetLayerFromMap, it compares dataset names, not display names.
        /// </summary>
        static public IStandaloneTable GetTableFromMap(string sWorkspace, string sTable)
        {
            IStandaloneTable pTableReturn = null;

            IStandaloneTableCollection pStandAloneTC = (IStandaloneTableCollection)ArcMap.Document.FocusMap;

            for (int i = 0; i < pStandAloneTC.StandaloneTableCount; i++)
            {
                IStandaloneTable pSTable = pStandAloneTC.get_StandaloneTable(i);
                IDataset pds = (IDataset)pSTable;
                // There is no null check on the dataset here, unlike GetLayerFromMap, so a table
                // that does not cast to IDataset makes this loop throw.
                if (pds.Workspace.PathName == sWorkspace &&
                    pds.Name == sTable)
                {
                    pTableReturn = pSTable;
                    break;
                }
            }
            return pTableReturn;
        }

        /// <summary>
        /// True only when the product this process was initialized with has the license name
        /// "ArcInfo". A new AoInitialize is used just to read the license already in effect.
        /// </summary>
        static public bool GetArcLicense()
        {
            IAoInitialize pAoInit = new AoInitializeClass();
            ILicenseInformation pLicenseInfo = pAoInit as ILicenseInformation;

            // InitializedProduct returns the product code as an int, so it is cast to the enum
            // before asking for its name.
            string avail = pLicenseInfo.GetLicenseProductName((esriLicenseProductCode)pAoInit.InitializedProduct());

            return avail == "ArcInfo";
        }

        /// <summary>
        /// Reads every row of a table in the add-in's Access database into StatusValue items, with
        /// Code and Description taken from the named columns. Rows are sorted ascending by
        /// sOrderBy, and each item gets Checked = bChecked. An OleDb error is shown, and whatever
        /// rows were read before it are returned.
        /// </summary>
        static public List<StatusValue> GetCodes(string sTablename, string sCode, string sDescription, string sOrderBy, bool bChecked)
        {
            List<StatusValue> pListReturnValues = new List<StatusValue>();
            pListReturnValues.Clear();

            // Goes two directory levels up from the executable path, then down into
            // AISDataHandler. For an executable at A\B\App.exe this gives
            // A\AISDataHandler\AISDataHandler.mdb.
            string sEAIMasterDatabase = Path.GetDirectoryName(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)) + @"\AISDataHandler\AISDataHandler.mdb";
            string sConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sEAIMasterDatabase + @";Persist Security Info=False";
            OleDbConnection connection = new OleDbConnection(sConnectionString);
            // The table name sits inside brackets, so each "]" in it is doubled to keep it part of
            // the name; a null name becomes an empty one.
            OleDbCommand cmd = new OleDbCommand(@"SELECT * FROM [" + (sTablename ?? "").Replace("]", "]]") + @"] ORDER BY " + sOrderBy + @" ASC", connection);

            try
            {
                connection.Open();

                OleDbDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    StatusValue pStatus = new StatusValue();
                    pStatus.Code = reader[sCode].ToString();
                    pStatus.Description = reader[sDescription].ToString();
                    // Code and Description are kept as strings through ToString, so numeric and
                    // text code columns both work.
                    pStatus.Checked = bChecked;

                    pListReturnValues.Add(pStatus);
                }

                // Only exceptions of type OleDbException are caught; any other, such as an unknown
                // column name in the reader lookup, passes to the caller after the finally block
                // runs.
                reader.Close();
            }
            catch (OleDbException ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            finally
            {
                // Closing the connection also ends a reader left open by a failure.
                connection.Close();
            }

            return pListReturnValues;
        }

        /// <summary>
        /// True when the table has a field of that name. FindField returns -1 for a missing name,
        /// so any index of zero or more counts as present.
        /// </summary>
        static public bool TableContainsField(ITable pTable,  string sFieldName)
        {
            IFields pFields = pTable.Fields;
            int nIndex = pFields.FindField(sFieldName);

            return nIndex >= 0;
            
        }


        /// <summary>
        /// Turns a predefined projected coordinate system code into a spatial reference object,
        /// using the factory's integer overload.
        /// </summary>
        static public ISpatialReference CreateProjectedCoordinateSystem(esriSRProjCSType pInputSR)
        {
            ISpatialReferenceFactory pFactory = new SpatialReferenceEnvironmentClass();

            IProjectedCoordinateSystem pProjectedCoordinateSystem = pFactory.CreateProjectedCoordinateSystem((int)pInputSR);

            return pProjectedCoordinateSystem;
        }


        /// <summary>
        /// Opens a raster dataset by name from the file geodatabase at sPath. Errors while opening
        /// the workspace propagate to the caller, because that step is outside the try; only the
        /// dataset open is caught, shown, and turned into null.
        /// </summary>
        static public IRasterDataset OpenRasterDataset(string sPath, string sFile)
        {
            Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
            IWorkspaceFactory2 workspaceFactory2 = (IWorkspaceFactory2)Activator.CreateInstance(factoryType);
            // The file geodatabase factory's workspace is cast to IRasterWorkspaceEx, the
            // interface whose OpenRasterDataset is used below.
            IRasterWorkspaceEx rasterWorkspaceEx = (IRasterWorkspaceEx)workspaceFactory2.OpenFromFile(sPath, 0);
            IRasterDataset pRasterDataset = null;
            try
            {
                pRasterDataset = rasterWorkspaceEx.OpenRasterDataset(sFile);
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }
            return pRasterDataset;
        }

        /// <summary>
        /// Wraps a file geodatabase raster in a layer and, when bAdd is true and pMap is given,
        /// adds it to the map and refreshes the view. A non-null layer comes back even when the
        /// dataset could not be opened, but it then has no data source.
        /// </summary>
        static public IRasterLayer RasterDataset2RasterLayer(string sPath, string sFile, bool bAdd, IMap pMap)
        {
            IRasterDataset pRasterDataset = OpenRasterDataset(sPath, sFile);

            // Created before the try, so the caller receives this object in every case and must
            // check its data, not null.
            IRasterLayer pRasterLayer = new RasterLayerClass();

            try
            {
                if (pRasterDataset != null)
                {
                    pRasterLayer.CreateFromDataset(pRasterDataset);

                    if (bAdd && pMap != null)
                    {
                        pMap.AddLayer(pRasterLayer);
                        // AddLayer may place the layer anywhere, so moving it to index 0 puts it
                        // on top of the drawing order before the refresh.
                        pMap.MoveLayer(pRasterLayer, 0);
                        ArcMap.Document.ActiveView.Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
            }

            return pRasterLayer;
        }

        /// <summary>
        /// Builds a field with the given name, alias and type and no other settings such as length.
        /// Returns null, after a message, if any step throws.
        /// </summary>
        static public IField CreateField(string name, esriFieldType pFieldType)
        {
            IField pField = null;
            try
            {
                pField = new FieldClass();
                IFieldEdit pFieldEdit = (IFieldEdit)pField;
                pFieldEdit.Name = name;
                pFieldEdit.AliasName = name;
                pFieldEdit.Type = pFieldType;

            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
                pField = null;
            }
            return pField;
        }

        /// <summary>
        /// Builds the geometry field named Shape, the name that CreateFeatureClass passes as its
        /// shape field. A null spatial reference becomes an unknown coordinate system with an X and
        /// Y domain of -10000 to 10000, so coordinates outside that square cannot be stored.
        /// </summary>
        static public IField CreateShapeField(ISpatialReference spatRef, esriGeometryType geometryType)
        {
            IField pField = null;
            try
            {
                pField = new FieldClass();
                IFieldEdit pFieldEdit = (IFieldEdit)pField;
                pFieldEdit.Name = "Shape";
                pFieldEdit.AliasName = "Shape";
                pFieldEdit.Type = esriFieldType.esriFieldTypeGeometry;
                // Only a null argument is replaced; a spatial reference passed in keeps its own
                // domain.
                if (spatRef == null)
                {
                    spatRef = new UnknownCoordinateSystemClass();
                    spatRef.SetDomain(-10000, 10000, -10000, 10000);
                }
                pFieldEdit.GeometryDef_2 = CreateGeoDef(spatRef, geometryType);
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
                pField = null;
            }
            return pField;
        }

        /// <summary>
        /// Builds the geometry definition for CreateShapeField. If it fails it returns null, which
        /// leaves the shape field without a geometry definition.
        /// </summary>
        private static IGeometryDef CreateGeoDef(ISpatialReference pSpatialRef, esriGeometryType geometryType)
        {
            IGeometryDef pGeoDef = null;
            try
            {
                pGeoDef = new GeometryDefClass();
                IGeometryDefEdit pGeoDefEdit = (IGeometryDefEdit)pGeoDef;
                pGeoDefEdit.GeometryType_2 = geometryType;
                // Average point count 4 and a single grid level are the fixed values used for
                // every geometry field made here.
                pGeoDefEdit.AvgNumPoints_2 = 4;
                pGeoDefEdit.GridCount_2 = 1;
                pGeoDefEdit.SpatialReference_2 = pSpatialRef;
            }
            catch (Exception e)
            {
                clsStatic.ShowErrorMessage(e.ToString());
                pGeoDef = null;
            }
            return pGeoDef;
        }

        /// <summary>
        /// Creates a feature class whose fields are first run through a field checker for this
        /// workspace, with the default class and extension CLSIDs of a feature class description.
        /// Unlike CreateFeatureClass, it does not catch errors, so failures reach the caller.
        /// </summary>
        static public IFeatureClass CreateStandaloneFeatureClass(IWorkspace workspace, string featureClassName, IFields fieldsCollection, string shapeFieldName)
        {
            IFeatureWorkspace featWorkspace = (IFeatureWorkspace)workspace;
            // set up the object class description
            IFeatureClassDescription featureClassDescription = new FeatureClassDescriptionClass();
            IObjectClassDescription objectClassDescription = (IObjectClassDescription)featureClassDescription;
            // add missing, but required fields to the collection.
            IFieldChecker fieldChecker = new FieldCheckerClass();
            IEnumFieldError enumFieldError = null;
            IFields validatedFields = null;
            fieldChecker.ValidateWorkspace = workspace;
            // Validate returns a corrected copy in validatedFields, which is what gets used; the
            // error list in enumFieldError is not examined.
            fieldChecker.Validate(fieldsCollection, out enumFieldError, out validatedFields);
            // create the feature class...now that the schema is valid
            IFeatureClass standaloneFeatureClass = featWorkspace.CreateFeatureClass(featureClassName, validatedFields, objectClassDescription.InstanceCLSID,
                                                                                    objectClassDescription.ClassExtensionCLSID,
                                                                                    esriFeatureType.esriFTSimple, shapeFieldName, "");

            return standaloneFeatureClass;
        }


        ///---------------------------------------
        /// Check if the Spatial Analyst Extension is available and licensed.
        /// We want to ensure that the extension is licensed before
        /// we even try to use any methods provided by Spatial Analyst.
        ///---------------------------------------
        static public bool CheckSpatialAnalyst()
        {
            // Stays false unless every step succeeds and the extension reports itself enabled; any
            // exception, including a missing extension, also leaves it false.
            bool Chk = false;

            try
            {
                IExtensionManager extensionManager = new ExtensionManagerClass();

                // Get ExtensionManagerAdmin interface so we can add the Spatial Analyst Extension to the Extension Collection
                IExtensionManagerAdmin extensionManagerAdmin = (IExtensionManagerAdmin)extensionManager;

                // Create a new UID (unique identifier)
                UID esriSpatialAnalystExtension = new UIDClass();
                // ProgID of the Spatial Analyst extension, the identifier FindExtension uses
                // below.
                esriSpatialAnalystExtension.Value = "esriGeoAnalyst.SAExtension.1";

                // Add the Spatial Analyst Extension to the extensionManagerAdmin extension collection
                object app = new object();
                // The extension is added to a new, separate extension manager, with a plain object
                // standing in as its initialization data.
                extensionManagerAdmin.AddExtension(esriSpatialAnalystExtension, ref app);

                // Find the extension that has been added to the extensionManagerAdmin, based on our esriSpatialAnalystExtension uid variable
                IExtension extension = extensionManager.FindExtension(esriSpatialAnalystExtension);

                // QI to IExtensionConfig
                IExtensionConfig extensionConfig = (IExtensionConfig)extension;

                // if this application does have a Spatial Analyst license
                if (extensionConfig.State == esriExtensionState.esriESEnabled)
                {
                    Chk = true;
                }
            }
            catch 
            { 
            
            }
            // Only the esriESEnabled state counts; a disabled or unavailable extension also gives
            // false.
            return Chk;
        }

        /// <summary>
        /// Shows a modal stop-icon box captioned with g_cProjectName. Most catch blocks here call
        /// it with the full exception text, including the stack trace.
        /// </summary>
        static public void ShowErrorMessage(string sErrorMessage)
        {
            System.Windows.Forms.MessageBox.Show(sErrorMessage, g_cProjectName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);

        }
        /// <summary>
        /// Same search as the string overload, but takes the path from an open workspace. Both
        /// paths must match as exact strings, so the same folder written differently is not found.
        /// </summary>
        static public IStandaloneTable GetTableFromMap(IWorkspace pWorkspace, string sTableName)
        {
            IStandaloneTable pTableReturn = null;

            IStandaloneTableCollection pStandAloneTC = (IStandaloneTableCollection)ArcMap.Document.FocusMap;

            for (int i = 0; i < pStandAloneTC.StandaloneTableCount; i++)
            {
                IStandaloneTable pSTable = pStandAloneTC.get_StandaloneTable(i);
                IDataset pds = (IDataset)pSTable;
                if (pds.Workspace.PathName == pWorkspace.PathName &&
                    pds.Name == sTableName)
                {
                    pTableReturn = pSTable;
                    break;
                }
            }
            return pTableReturn;

        }

        /// <summary>
        /// Field names a layer must have to count as a Broadcast layer when passed to IsLayerType.
        /// A new list is built on each call, so callers may change it freely.
        /// </summary>
        static public List<string> GetBroadcastFields()
        {
            List<string> aFields = new List<string>();
            aFields.Add("SOG");
            aFields.Add("COG");
            aFields.Add("Heading");
            aFields.Add("ROT");
            aFields.Add("BaseDateTime");
            aFields.Add("Status");
            aFields.Add("VoyageID");
            aFields.Add("MMSI");

            return aFields;
        }
        /// <summary>
        /// Field names that mark a Voyage table; VoyageID and MMSI are the keys the relationship
        /// classes use.
        /// </summary>
        static public List<string> GetVoyageFields()
        {
            List<string> aFields = new List<string>();
            aFields.Add("VoyageID");
            aFields.Add("Destination");
            aFields.Add("Cargo");
            aFields.Add("Draught");
            aFields.Add("ETA");
            aFields.Add("StartTime");
            aFields.Add("EndTime");
            aFields.Add("MMSI");

            return aFields;

        }
        /// <summary>
        /// Field names that mark a Vessel table; MMSI is its key to Broadcast.
        /// </summary>
        static public List<string> GetVesselFields()
        {
            List<string> aFields = new List<string>();
            aFields.Add("MMSI");
            aFields.Add("IMO");
            aFields.Add("CallSign");
            aFields.Add("Name");
            aFields.Add("VesselType");
            aFields.Add("Length");
            aFields.Add("Width");
            aFields.Add("DimensionComponents");

            return aFields;
        }
        /// <summary>
        /// True only when every listed name is found in pFields. An empty list gives true, and the
        /// loop does not stop at the first missing name.
        /// </summary>
        static public bool IsLayerType(IFields pFields, List<string> aFields)
        {
            bool bCorrectType = true;

            foreach (string sField in aFields)
            {
                if (pFields.FindField(sField) == -1)
                {
                    bCorrectType = false;
                }
            }
            return bCorrectType;
        }

        /// <summary>
        /// Looks up the AttributeUnits table of the file geodatabase at sWorkspace and returns the
        /// Unit value of the first row whose Attribute equals sUnitType, wrapped in parentheses.
        /// Returns an empty string when the table is missing or no row matches.
        /// </summary>
        static public string GetUnitsFromGeoDatabase(string sWorkspace, string sUnitType)
        {
            string sUnits = "";
            ITable pTValues = clsStatic.GetTable(sWorkspace, "AttributeUnits");
            if (pTValues != null)
            {
                IQueryFilter pQueryF = new QueryFilterClass();
                // Single quotes are doubled so the value stays one SQL string literal; a null
                // becomes an empty string. For example, O'Neil becomes Attribute = 'O''Neil'.
                pQueryF.WhereClause = "Attribute = '" + (sUnitType ?? "").Replace("'", "''") + "'";
                ICursor pCursor = pTValues.Search(pQueryF, false);

                if (pCursor != null)
                {
                    IRow pRow = pCursor.NextRow();
                    if (pRow != null)
                    {
                        // With Unit = "knots" this gives "(knots)", ready to append to a label.
                        // Only the first matching row is used.
                        sUnits = "(" + pRow.get_Value(pRow.Fields.FindField("Unit")).ToString() + ")";
                    }
                    // The cursor is released once its row is read, so it holds no lock on the table.
                    if (System.Runtime.InteropServices.Marshal.IsComObject(pCursor)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
                }
            }
            return sUnits;
        }

        /// <summary>
        /// Same lookup as the path overload, using an already open workspace instead of opening the
        /// geodatabase again.
        /// </summary>
        static public string GetUnitsFromGeoDatabase(IWorkspace pWorkspace, string sUnitType)
        {
            string sUnits = "";
            ITable pTValues = clsStatic.GetTable(pWorkspace, "AttributeUnits");
            if (pTValues != null)
            {
                IQueryFilter pQueryF = new QueryFilterClass();
                // Same quoting as the other overload: each single quote in the value is doubled.
                pQueryF.WhereClause = "Attribute = '" + (sUnitType ?? "").Replace("'", "''") + "'";
                ICursor pCursor = pTValues.Search(pQueryF, false);

                if (pCursor != null)
                {
                    IRow pRow = pCursor.NextRow();
                    if (pRow != null)
                    {
                        sUnits = "(" + pRow.get_Value(pRow.Fields.FindField("Unit")).ToString() + ")";
                    }
                    // The cursor is released once its row is read, so it holds no lock on the table.
                    if (System.Runtime.InteropServices.Marshal.IsComObject(pCursor)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
                }
            }
            return sUnits;
        }

    }
}
