"""Each rule of Clean_FeatureClass.py and Clean_Table.py once: the rule's records go to _Deleted, the rest
(rows 1 and 2 break no rule) to the cleaned output."""
import pytest
from conftest import make_gdb, run_script, oids, read_rows

FC = 'type=FeatureClass\tgeometry=Point\tsr=4326\talias=Broadcast'
POINT_FIELDS = 'OBJECTID:OID\tShape:Geometry\tSOG:Integer\tStatus:Integer:Status\tVoyageID:Integer\tMMSI:Integer\tBaseDateTime:Date'
A, B = 366000001, 366000002


def point(oid, x=0, y=0, sog=10, status=0, voyage=1, mmsi=A, hour=None):
    return [oid, 'POINT (%s %s)' % (x, y), sog, status, voyage, mmsi, '2009-01-01 %02d:00:00' % (oid if hour is None else hour)]


POINTS = [point(1), point(2, x=0.1),
          point(3, mmsi=999000001),  # country code not checked
          point(4, status=11),  # reserved status
          point(5, sog=50),  # above the upper speed
          point(6, y=3),  # 180 nautical miles from the base station
          point(7, hour=1),  # same MMSI and time as 1
          point(8, mmsi=B),  # no vessel record
          point(9, voyage=2),  # voyage cargo not available
          point(10, voyage=3)]  # ETA long after the voyage's end
VOYAGES = [[1, 1, 71, '2009-01-01 00:00:00', '2009-01-02 00:00:00', '2009-01-02 00:00:00'],
           [2, 2, 0, '2009-01-01 00:00:00', '2009-01-02 00:00:00', '<Null>'],
           [3, 3, 71, '2009-01-01 00:00:00', '2009-01-02 00:00:00', '2009-02-01 00:00:00']]


@pytest.mark.parametrize('options, removed', [
    ({'CleanMMSI': 'T', 'CountryCodes': '211,366'}, {3}),
    ({'CleanStatus': 'T'}, {4}),
    ({'CleanSOG': 'T', 'SOGLowerThresh': 0, 'SOGUpperThresh': 30}, {5}),
    ({'CleanBaseStationDistance': 'T', 'UserDistance': 100, 'UserPositionX': '0.05', 'UserPositionY': 0}, {6}),
    ({'RemoveDuplicates': 'T'}, {7}),
    ({'RemoveNoStaticRecords': 'T'}, {8}),
    ({'CleanCargotype': 'T', 'NACargo': 'T', 'FutureCargo': 'T'}, {9}),
    ({'CleanETA': 'T', 'EarlyThreshold': 24, 'LateThreshold': 24}, {10}),
    ({'CleanNumReports': 'T', 'ReportsLowerThresh': 2}, {3, 8}),
])
def test_feature_class_rule(tmp_path, options, removed):
    gdb = make_gdb(tmp_path, Broadcast=(FC, POINT_FIELDS, POINTS),
                   Vessel=('type=Table', 'OID:OID\tMMSI:Integer', [[1, A], [2, 999000001]]),
                   Voyage=('type=Table', 'OID:OID\tVoyageID:Integer\tCargo:Integer\tStartTime:Date\tEndTime:Date\tETA:Date', VOYAGES))
    ws = str(gdb) + '\\'
    run_script('Clean_FeatureClass.py', tmp_path, InputFC=ws + 'Broadcast', VoyageTable=ws + 'Voyage', VesselTable=ws + 'Vessel',
               OutputCleanedFeature=ws + 'Broadcast_c', OutputDeletedFeature=ws + 'Broadcast_c_Deleted',
               BaseStationTable=ws + 'BaseStations', **options)
    assert oids(gdb, 'Broadcast_c') == set(range(1, 11)) - removed
    assert oids(gdb, 'Broadcast_c_Deleted') == removed
    assert (gdb / 'Broadcast_c.txt').read_text().startswith('#' + FC.replace('Broadcast', 'Broadcast_c'))


VESSEL_FIELDS = 'OID:OID\tMMSI:Integer\tIMO:Integer\tCallSign:String\tName:String\tVesselType:Integer\tLength:Integer\tWidth:Integer\tDimensionComponents:String'


def vessel(oid, mmsi=A, imo=9074729, callsign='WDC1', name='SEA STAR', kind=70, length=100, width=20, parts='60,40,10,10'):
    return [oid, mmsi, imo, callsign, name, kind, length, width, parts]


VESSELS = [vessel(1, callsign='@WD C1', name='SEA  STAR#'), vessel(2, mmsi=B, name='ÅSA'),
           vessel(3, imo=9074728),  # wrong check digit
           vessel(4, callsign=' 0'),  # zero call sign
           vessel(5, name='#\\t#'),  # empty once cleaned
           vessel(6, kind=0),  # ship type not available
           vessel(7, width=50, parts='60,40,25,25'),  # wider than the maximum
           vessel(8, parts='50,40,10,10'),  # length is not bow + stern
           vessel(9, mmsi=999000001)]  # country code not checked
NAMES = {'CleanNames': 'T', 'CleanEmptyNames': 'T', 'CleanManySpacesNames': 'T', 'CleanSpecialCharNames': 'T',
         'CleanUserCharNames': 'T', 'UserCharNames': '#'}


@pytest.mark.parametrize('options, removed', [
    ({'CleanIMO': 'T'}, {3}),
    ({'CleanCallsign': 'T', 'RemoveFirstCharSpecial': 'T', 'RemoveSpace': 'T', 'RemoveBlankZero': 'T'}, {4}),
    (NAMES, {5}),
    ({'CleanShiptype': 'T', 'NAShiptype': 'T', 'FutureShiptype': 'T', 'RegionalShiptype': 'T'}, {6}),
    ({'CleanDimensions': 'T', 'MinWidth': 1, 'MaxWidth': 40, 'MinLength': 1, 'MaxLength': 0}, {7}),
    ({'CleanInconsistentRecords': 'T'}, {8}),
    ({'CleanMMSI': 'T', 'CountryCodes': '366'}, {9}),
])
def test_table_rule(tmp_path, options, removed):
    gdb = make_gdb(tmp_path, Vessel=('type=Table\talias=Vessel', VESSEL_FIELDS, VESSELS))
    ws = str(gdb) + '\\'
    run_script('Clean_Table.py', tmp_path, InputTable=ws + 'Vessel', OutputCleanedTable=ws + 'Vessel_c',
               OutputDeletedTable=ws + 'Vessel_c_Deleted', **options)
    assert oids(gdb, 'Vessel_c') == set(range(1, 10)) - removed
    assert oids(gdb, 'Vessel_c_Deleted') == removed


def test_table_corrects_call_signs_and_names(tmp_path):
    gdb = make_gdb(tmp_path, Vessel=('type=Table', VESSEL_FIELDS, VESSELS[:2]))
    ws = str(gdb) + '\\'
    run_script('Clean_Table.py', tmp_path, InputTable=ws + 'Vessel', OutputCleanedTable=ws + 'Vessel_c', OutputDeletedTable=ws + 'Vessel_c_Deleted',
               CleanCallsign='T', RemoveFirstCharSpecial='T', RemoveSpace='T', **NAMES)
    assert [r[3:5] for r in read_rows(gdb, 'Vessel_c')] == [['WDC1', 'SEA STAR'], ['WDC1', 'ÅSA']]
    assert read_rows(gdb, 'Vessel_c_Deleted') == []
