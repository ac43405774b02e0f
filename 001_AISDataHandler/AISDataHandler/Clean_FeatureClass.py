"""Cleans a broadcast point feature class with the options of the settings file (FCSettings.xml, written by
LayerClean): removed points go to OutputDeletedFeature, the rest to OutputCleanedFeature.
Usage: python3 Clean_FeatureClass.py FCSettings.xml"""
import math
from collections import Counter

import arcpy
from ais_common import S, flag, number, read, bad_mmsi, bad_voyage, split

VALID_STATUS = set(range(9)) | {14}  # navigation status codes other than reserved (9-13) and not defined (15)


def keyed(path, key):
    """The rows of an optional table by key, or None when it does not exist."""
    return {r[key]: r for r in read(path)} if arcpy.Exists(path) else None


def miles(a, b):
    """Great-circle distance in nautical miles between two (longitude, latitude) points."""
    (x1, y1), (x2, y2) = [(math.radians(x), math.radians(y)) for x, y in (a, b)]
    h = math.sin((y2 - y1) / 2) ** 2 + math.cos(y1) * math.cos(y2) * math.sin((x2 - x1) / 2) ** 2
    return 2 * 3440.065 * math.asin(math.sqrt(h))


points = read(S['InputFC'])
vessels, voyages = keyed(S['VesselTable'], 'MMSI'), keyed(S['VoyageTable'], 'VoyageID')
stations = [(number('UserPositionX'), number('UserPositionY'))]
if arcpy.Exists(S['BaseStationTable']):
    stations += [r['SHAPE@XY'] for r in read(S['BaseStationTable'])]


def bad(p):
    sog, voyage = p.get('SOG'), (voyages or {}).get(p.get('VoyageID'), p)
    return bool(flag('CleanMMSI') and bad_mmsi(p['MMSI'])
                or flag('CleanStatus') and p['Status'] not in VALID_STATUS
                or flag('CleanSOG') and (sog is None or not number('SOGLowerThresh') <= sog <= number('SOGUpperThresh'))
                or flag('CleanBaseStationDistance') and min(miles(p['SHAPE@XY'], s) for s in stations) > number('UserDistance')
                or flag('RemoveNoStaticRecords') and (vessels is not None and p['MMSI'] not in vessels
                                                     or voyages is not None and p['VoyageID'] not in voyages)
                or bad_voyage(voyage))


# per point rules, then duplicates (same MMSI and time) and too few reports among the points left
kept = [p for p in points if not bad(p)]
if flag('RemoveDuplicates'):
    first = {}
    for p in kept:
        first.setdefault((p['MMSI'], p['BaseDateTime']), p)
    kept = list(first.values())
if flag('CleanNumReports'):
    count = Counter(p['MMSI'] for p in kept)
    kept = [p for p in kept if count[p['MMSI']] >= number('ReportsLowerThresh')]
removed = {p['OID@'] for p in points} - {p['OID@'] for p in kept}
split(arcpy.management.CopyFeatures, S['InputFC'], S['OutputCleanedFeature'], S['OutputDeletedFeature'], removed)
