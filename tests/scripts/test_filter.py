"""filter_fortrackgen.py: a point closer than the maximum distance to the last kept point of its MMSI is dropped."""
from conftest import make_gdb, run_script, oids

FC = 'type=FeatureClass\tgeometry=Point\tsr=0'
FIELDS = 'OBJECTID:OID\tShape:Geometry\tMMSI:Integer\tBaseDateTime:Date'


def test_thins_by_distance_per_vessel(tmp_path):
    rows = [[1, 'POINT (0 0)', 1, '2009-01-01 00:00:00'],
            [2, 'POINT (1 0)', 1, '2009-01-01 00:20:00'],  # exactly at the distance from 1: kept
            [3, 'POINT (0.5 0.5)', 1, '2009-01-01 00:10:00'],  # earlier than 2, closer than 1 to point 1: dropped
            [4, 'POINT (1.9 0)', 1, '2009-01-01 00:30:00'],  # 0.9 from 2: dropped
            [5, 'POINT (0.5 0)', 2, '2009-01-01 00:40:00']]  # another vessel's first point: kept
    gdb = make_gdb(tmp_path, Tracks=(FC, FIELDS, rows))
    ws = str(gdb) + '\\'
    run_script('filter_fortrackgen.py', tmp_path, InputFC=ws + 'Tracks', OutputCleanedFeature=ws + 'Tracks_F',
               OutputDeletedFeature=ws + 'Tracks_F_Deleted', FilterDistance='T', MaximumDistance='1.0')
    assert oids(gdb, 'Tracks_F') == {1, 2, 5}
    assert oids(gdb, 'Tracks_F_Deleted') == {3, 4}
