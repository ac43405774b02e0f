"""Shared parts of the add-in's scripts: the settings file, reading rows, the code rules used by both
clean scripts, and writing the kept rows to the cleaned output and the removed ones to _Deleted."""
import datetime
import sys
import xml.etree.ElementTree as ET

import arcpy

# settings file named on the command line: element name -> text
S = {e.tag: (e.text or '') for e in ET.parse(sys.argv[1]).getroot()}


def flag(name):
    return S.get(name) == 'T'


def number(name):
    """A number written by the add-in in the invariant culture (a decimal point)."""
    return float(S.get(name, '') or 0)


def fields(path):
    return [f.name for f in arcpy.ListFields(path) if f.type not in ('OID', 'Geometry')]


def read(path):
    """The rows of a dataset as dicts of field name -> value, with 'OID@' and, for features, 'SHAPE@XY'."""
    names = ['OID@'] + fields(path) + ['SHAPE@XY'] * any(f.type == 'Geometry' for f in arcpy.ListFields(path))
    with arcpy.da.SearchCursor(path, names) as c:
        return [dict(zip(names, r)) for r in c]


def bad_mmsi(m):
    """An MMSI that is not nine digits starting with a checked country code (MID) of CountryCodes."""
    codes = {int(c) for c in S.get('CountryCodes', '').split(',') if c.strip()}
    return m is None or not 100000000 <= m <= 999999999 or m // 1000000 not in codes


def code_class(c, cargo):
    """'NA', 'Future', 'Regional', 'NoAdditionalInfo' or None (a valid code) after clsStatic's Cargo and
    VesselType domains; the class name followed by 'Cargo' or 'Shiptype' is the settings element."""
    if c is None or c < 10:
        return 'NA'
    if c >= 100:
        return 'Future' if c >= 200 else 'Regional'
    t, d = divmod(c, 10)
    if t == 1:
        return 'Future'
    if not cargo:
        return 'Future' if c in (38, 39) else None
    if t in (3, 5) or d == 0:
        return 'NA'
    return 'NoAdditionalInfo' if d == 9 else 'Future' if d >= 5 else None


def bad_voyage(v):
    """Cargo classes and ETA thresholds (hours) on a voyage: an end before the start, an ETA more than the
    early threshold before the start or more than the late threshold after the end."""
    cls = 'Cargo' in v and code_class(v['Cargo'], True)
    start, end, eta = v.get('StartTime'), v.get('EndTime'), v.get('ETA')
    early, late = (datetime.timedelta(hours=number(n)) for n in ('EarlyThreshold', 'LateThreshold'))
    return bool(flag('CleanCargotype') and cls and flag(cls + 'Cargo') or flag('CleanETA') and (
        start and end and end < start or eta and (start and eta < start - early or end and eta > end + late)))


def split(copy, inp, cleaned, deleted, removed, fixed={}):
    """Copies inp to both outputs, then keeps the removed OIDs only in deleted and the rest, with the
    fixed rows' values, in cleaned."""
    arcpy.env.overwriteOutput = True
    names = fields(inp)
    for out in (cleaned, deleted):
        copy(inp, out)
    with arcpy.da.UpdateCursor(cleaned, ['OID@'] + names) as c:
        for r in c:
            if r[0] in removed:
                c.deleteRow()
            elif r[0] in fixed:
                c.updateRow([r[0]] + [fixed[r[0]][n] for n in names])
    with arcpy.da.UpdateCursor(deleted, ['OID@']) as c:
        for r in c:
            if r[0] not in removed:
                c.deleteRow()
