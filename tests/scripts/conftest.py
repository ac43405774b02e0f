"""Helpers for the tests of the add-in's Python scripts: a tiny plain-text .gdb, a settings file and a run."""
import os
import subprocess
import sys
from pathlib import Path

ROOT = Path(__file__).resolve().parents[2]


def make_gdb(tmp, **tables):
    """Writes tables given as name=(header, fields line, rows) into tmp/T.gdb; returns its path."""
    gdb = tmp / 'T.gdb'
    gdb.mkdir()
    for name, (header, fields, rows) in tables.items():
        lines = ['#' + header, fields] + ['\t'.join(map(str, r)) for r in rows]
        (gdb / (name + '.txt')).write_text('\n'.join(lines) + '\n', encoding='utf-8')
    return gdb


def run_script(script, tmp, **settings):
    """Saves the settings as the add-in does and runs the script there with the arcpy stand-in."""
    xml = ''.join('<%s>%s</%s>' % (k, v, k) for k, v in settings.items())
    (tmp / 'Settings.xml').write_text('<Settings>' + xml + '</Settings>')
    env = dict(os.environ, PYTHONPATH=str(ROOT / 'stubs' / 'arcpy'), PYTHONDONTWRITEBYTECODE='1')
    script = ROOT / '001_AISDataHandler' / 'AISDataHandler' / script
    r = subprocess.run([sys.executable, str(script), 'Settings.xml'], cwd=tmp, env=env, capture_output=True, text=True)
    assert r.returncode == 0, r.stderr


def read_rows(gdb, name):
    """The rows of a dataset as lists of the text values."""
    lines = (gdb / (name + '.txt')).read_text(encoding='utf-8-sig').split('\n')[2:]
    return [l.split('\t') for l in lines if l]


def oids(gdb, name):
    return {int(r[0]) for r in read_rows(gdb, name)}
