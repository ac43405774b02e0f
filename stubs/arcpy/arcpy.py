# Stand-in for the host's Python geoprocessing module (arcpy): only what the add-in's scripts call, on the
# plain-text file geodatabase of stubs/ESRI.ArcGIS/FORMAT.md (a dataset is <folder>.gdb/<name>.txt).
import datetime
import os
import re
from types import SimpleNamespace

_NULL, _DATE = '<Null>', '%Y-%m-%d %H:%M:%S'
_INTS, _REALS = ('OID', 'Integer', 'SmallInteger'), ('Single', 'Double')


env = SimpleNamespace(overwriteOutput=False)


def _file(path):
    """The file of a dataset path such as ...\\x.gdb\\Name; backslashes allowed, the name matched case-insensitively."""
    folder, name = os.path.split(path.replace('\\', '/') if os.sep == '/' else path)
    found = [f for f in os.listdir(folder) if f.lower() == name.lower() + '.txt'] if os.path.isdir(folder) else []
    return os.path.join(folder, found[0] if found else name + '.txt')


class _Dataset:
    def __init__(self, path):
        self.file = _file(path)
        with open(self.file, encoding='utf-8-sig', newline='') as f:
            lines = [l.rstrip('\r') for l in f.read().split('\n')]
        self.header, self.fields = lines[0], [c.split(':') for c in lines[1].split('\t')]
        self.rows = [(l.split('\t') + [_NULL] * len(self.fields))[:len(self.fields)] for l in lines[2:] if l]

    def index(self, name):
        test = {'OID@': lambda f: f[1] == 'OID', 'SHAPE@XY': lambda f: f[1] == 'Geometry'}.get(name, lambda f: f[0].lower() == name.lower())
        return next(i for i, f in enumerate(self.fields) if test(f))

    def value(self, i, s):
        t = self.fields[i][1]
        if s == _NULL or t == 'Geometry' and s in ('', 'EMPTY'):
            return None
        if t in _INTS or t in _REALS:
            return (int if t in _INTS else float)(s)
        if t == 'Date':
            return datetime.datetime.strptime(s, _DATE)
        if t == 'Geometry':
            return tuple(float(n) for n in re.findall(r'-?[\d.]+(?:[eE][-+]?\d+)?', s)[:2])
        return re.sub(r'\\(.)', lambda m: {'t': '\t', 'n': '\n', 'r': '\r'}.get(m.group(1), m.group(1)), s)

    def text(self, i, v):
        t = self.fields[i][1]
        if v is None:
            return _NULL
        if t in _INTS or t in _REALS:
            return str(int(v)) if t in _INTS else repr(float(v))
        if t == 'Date':
            return v.strftime(_DATE)
        return str(v).replace('\\', '\\\\').replace('\t', '\\t').replace('\n', '\\n').replace('\r', '\\r')

    def save(self):
        with open(self.file, 'w', encoding='utf-8', newline='') as f:
            f.write('\n'.join([self.header, '\t'.join(':'.join(c) for c in self.fields)] + ['\t'.join(r) for r in self.rows]) + '\n')


def Exists(dataset):
    return os.path.isfile(_file(dataset))


def ListFields(dataset):
    return [SimpleNamespace(name=f[0], type=f[1]) for f in _Dataset(dataset).fields]


class da:
    class SearchCursor:
        """Rows of the given fields (names, 'OID@', 'SHAPE@XY') as lists, in file order."""
        def __init__(self, in_table, field_names):
            self._d = _Dataset(in_table)
            self._i = [self._d.index(f) for f in field_names]

        def __enter__(self):
            return self

        def __exit__(self, *exc):
            pass

        def __iter__(self):
            for self._row in list(self._d.rows):
                yield [self._d.value(i, self._row[i]) for i in self._i]

    class UpdateCursor(SearchCursor):
        """Changes are written to the dataset when the with block ends."""
        def updateRow(self, row):
            for i, v in zip(self._i, row):
                self._row[i] = self._d.text(i, v)

        def deleteRow(self):
            self._row[:] = []

        def __exit__(self, *exc):
            self._d.rows = [r for r in self._d.rows if r]
            self._d.save()


class management:
    def CopyFeatures(in_features, out_feature_class):
        """Copies a dataset under a new name (its alias becomes the new name), replacing any dataset there."""
        d = _Dataset(in_features)
        d.file = _file(out_feature_class)
        name = os.path.splitext(os.path.basename(d.file))[0]
        d.header = re.sub(r'\talias=[^\t]*', '', d.header) + '\talias=' + name
        d.save()

    CopyRows = CopyFeatures
