"""Cleans a voyage or vessel table with the options of the settings file (TableSettings.xml, written by
LayerClean): call signs and names are corrected in place, removed rows go to OutputDeletedTable and the
rest to OutputCleanedTable. A rule applies only where the table has its field.
Usage: python3 Clean_Table.py TableSettings.xml"""
import re

import arcpy
from ais_common import S, flag, number, read, bad_mmsi, code_class, bad_voyage, split


def imo_ok(v):
    """Seven digits whose last is the sum of the first six weighted 7 to 2, modulo 10."""
    d = '%d' % v if isinstance(v, (int, float)) else str(v or '').strip()
    return len(d) == 7 and d.isdigit() and sum(int(c) * w for c, w in zip(d, range(7, 1, -1))) % 10 == int(d[6])


def callsign(c):
    if flag('RemoveFirstCharSpecial') and c[:1] and not c[0].isalnum():
        c = c[1:]
    if flag('RemoveSpecialAnywhere'):
        c = ''.join(ch for ch in c if ch.isalnum() or ch == ' ')
    return c.replace(' ', '') if flag('RemoveSpace') else c


def name(n):
    if flag('CleanUserCharNames'):
        n = ''.join(ch for ch in n if ch not in S.get('UserCharNames', ''))
    if flag('CleanSpecialCharNames'):
        n = ''.join(ch for ch in n if ch.isalnum() or ch == ' ')
    return ' '.join(n.split()) if flag('CleanManySpacesNames') else n


def outside(v, low, high):
    """Outside low..high; a high of 0 is no upper limit, as in the bins tables."""
    return v is None or v < number(low) or number(high) > 0 and v > number(high)


def inconsistent(r):
    """Length and width differ from the sums of DimensionComponents (to bow + to stern, to port + to starboard)."""
    d = [float(n) for n in re.findall(r'\d+(?:\.\d+)?', str(r['DimensionComponents'] or ''))]
    return len(d) == 4 and (r['Length'] != d[0] + d[1] or r['Width'] != d[2] + d[3])


def bad(r):
    ship = 'VesselType' in r and code_class(r['VesselType'], False)
    return bool(flag('CleanMMSI') and 'MMSI' in r and bad_mmsi(r['MMSI'])
                or flag('CleanIMO') and 'IMO' in r and not imo_ok(r['IMO'])
                or flag('CleanCallsign') and flag('RemoveBlankZero') and 'CallSign' in r and (r['CallSign'] or '').strip() in ('', '0')
                or flag('CleanNames') and flag('CleanEmptyNames') and 'Name' in r and not (r['Name'] or '').strip()
                or flag('CleanShiptype') and ship and flag(ship + 'Shiptype')
                or flag('CleanDimensions') and 'Width' in r and (outside(r['Width'], 'MinWidth', 'MaxWidth') or outside(r['Length'], 'MinLength', 'MaxLength'))
                or flag('CleanInconsistentRecords') and 'DimensionComponents' in r and inconsistent(r)
                or bad_voyage(r))


removed, fixed = set(), {}
for row in read(S['InputTable']):
    new = dict(row)
    for field, clean, fix in (('CallSign', 'CleanCallsign', callsign), ('Name', 'CleanNames', name)):
        if flag(clean) and isinstance(row.get(field), str):
            new[field] = fix(row[field])
    if bad(new):
        removed.add(row['OID@'])
    elif new != row:
        fixed[row['OID@']] = new
split(arcpy.management.CopyRows, S['InputTable'], S['OutputCleanedTable'], S['OutputDeletedTable'], removed, fixed)
