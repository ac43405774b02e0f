"""Thins broadcast points before track generation with the options of the settings file (FilterSettings.xml,
written by LayerFilter): in time order, a point closer than MaximumDistance (map units) to the last kept
point of the same MMSI goes to OutputDeletedFeature, the rest to OutputCleanedFeature.
Usage: python3 filter_fortrackgen.py FilterSettings.xml"""
import datetime
import math

import arcpy
from ais_common import S, flag, number, read, split

last, removed = {}, set()
for p in sorted(read(S['InputFC']), key=lambda p: (p.get('BaseDateTime') or datetime.datetime.min, p['OID@'])):
    if flag('FilterDistance') and p['MMSI'] in last and math.dist(last[p['MMSI']], p['SHAPE@XY']) < number('MaximumDistance'):
        removed.add(p['OID@'])
    else:
        last[p['MMSI']] = p['SHAPE@XY']
split(arcpy.management.CopyFeatures, S['InputFC'], S['OutputCleanedFeature'], S['OutputDeletedFeature'], removed)
