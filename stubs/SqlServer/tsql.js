// Stand-in for SQL Server's T-SQL engine (the ERP database): a thin T-SQL layer over the npm package alasql.
// Only what the project's statements use and alasql lacks: batches without semicolons, IF [NOT] EXISTS ... BEGIN ... END ELSE ...,
// @parameters, SET options, the #DATA temp table, INSERT ... SELECT by position, information_schema, case-insensitive names, transactions.
'use strict';
const alasql = require('alasql');
alasql.options.dateAsString = false;
const db = () => alasql.databases[alasql.useid];

// SQL Server compares case-insensitively, ignores trailing blanks and converts numbers/dates across types
function sqlEq(a, b) {
  if (a == null || b == null) return false;
  if (a instanceof Date || b instanceof Date) return +toDate(a) === +toDate(b);
  if (typeof a === 'string' && typeof b === 'string') return a.replace(/ +$/, '').toLowerCase() === b.replace(/ +$/, '').toLowerCase();
  if (typeof a === 'boolean') a = +a;
  if (typeof b === 'boolean') b = +b;
  return a == b;
}
alasql.__eq = sqlEq;
const opToJS = alasql.yy.Op.prototype.toJS;
alasql.yy.Op.prototype.toJS = function () {
  const s = opToJS.apply(this, arguments);
  return this.op === '=' ? s.split('(y[0]===y[1])').join('alasql.__eq(y[0],y[1])') : s;
};
alasql.stdlib.ISNULL = (a, b) => '((' + a + ')==null?(' + b + '):(' + a + '))';
alasql.fn.SCOPE_IDENTITY = alasql.fn.scope_identity = () => lastIdentity;
alasql.fn.DB_ID = alasql.fn.db_id = () => 5;
const PART = { year: 'FullYear', yy: 'FullYear', yyyy: 'FullYear', month: 'Month', mm: 'Month', m: 'Month', day: 'Date', dd: 'Date', d: 'Date',
  hour: 'Hours', hh: 'Hours', minute: 'Minutes', mi: 'Minutes', n: 'Minutes', second: 'Seconds', ss: 'Seconds', s: 'Seconds', millisecond: 'Milliseconds', ms: 'Milliseconds' };
alasql.fn.DATEPART = alasql.fn.datepart = (p, d) => d == null ? null : toDate(d)['get' + PART[p.toLowerCase()]]() + (/^(month|mm|m)$/i.test(p) ? 1 : 0);
alasql.fn.SERVERPROPERTY = alasql.fn.serverproperty = () => 2;
let lastIdentity = null;

function toDate(v) {
  if (v instanceof Date || v == null) return v;
  if (typeof v === 'number') return new Date(1900, 0, 1 + v);
  const m = /^(\d{4})-?(\d\d)-?(\d\d)(?:[ T](\d\d):(\d\d)(?::(\d\d)(?:\.(\d+))?)?)?/.exec(String(v).trim());
  if (!m) { const d = new Date(v); return isNaN(d) ? new Date(1900, 0, 1) : d; }
  return new Date(+m[1], m[2] - 1, +m[3], +(m[4] || 0), +(m[5] || 0), +(m[6] || 0), Math.round(+('0.' + (m[7] || 0)) * 1000));
}

// 按列类型转换值，如同 SQL Server 写入时的隐式转换
function coerce(v, t) {
  if (v == null) return v;
  t = (t || '').toUpperCase();
  if (/INT$|^BIT$/.test(t) || /DEC|NUM|MONEY|FLOAT|REAL|DOUBLE/.test(t)) {
    if (typeof v === 'boolean') return +v;
    if (v instanceof Date) return v.getTime();
    if (typeof v === 'string') v = v.trim() === '' ? 0 : /^(true|false)$/i.test(v) ? +(/true/i.test(v)) : Number(v);
    if (t === 'BIT') return v ? 1 : 0;
    return /INT$/.test(t) ? Math.trunc(v) : v;
  }
  if (/DATE|TIME/.test(t)) return toDate(v);
  if (/CHAR|TEXT/.test(t) && typeof v !== 'string') return v instanceof Date ? fmtDate(v) : typeof v === 'boolean' ? String(+v) : String(v);
  return v;
}
const p2 = n => String(n).padStart(2, '0');
const fmtDate = d => `${d.getFullYear()}-${p2(d.getMonth() + 1)}-${p2(d.getDate())} ${p2(d.getHours())}:${p2(d.getMinutes())}:${p2(d.getSeconds())}`;

function normalize(name) {
  const t = db().tables[name];
  if (!t) return;
  for (const r of t.data) for (const c of t.columns) if (r[c.columnid] !== undefined) r[c.columnid] = coerce(r[c.columnid], c.dbtypeid);
}

// ---------- tokens ----------
const TOKRE = /\s+|--[^\n]*|\/\*[\s\S]*?\*\/|(N?'(?:[^']|'')*')|\[([^\]]*)\]|(@@\w+)|@(\w+)|#(\w+)|0x([0-9A-Fa-f]*)|(\d+\.?\d*(?:[eE][-+]?\d+)?|\.\d+)|([A-Za-z_][\w$]*)|(<>|<=|>=|!=|[^\s])/y;
function tokenize(sql) {
  const out = [];
  TOKRE.lastIndex = 0;
  let m;
  while (TOKRE.lastIndex < sql.length && (m = TOKRE.exec(sql))) {
    if (m[1]) out.push({ t: 'str', v: m[1].replace(/^N/, '') });
    else if (m[2] !== undefined) out.push({ t: 'id', v: m[2] });
    else if (m[3]) out.push({ t: 'gvar', v: m[3].toUpperCase() });
    else if (m[4]) out.push({ t: 'param', v: m[4].toLowerCase() });
    else if (m[5]) out.push({ t: 'id', v: 'tmp__' + m[5] });
    else if (m[6] !== undefined) out.push({ t: 'hex', v: m[6] });
    else if (m[7]) out.push({ t: 'num', v: m[7] });
    else if (m[8]) out.push({ t: 'word', v: m[8], u: m[8].toUpperCase() });
    else if (m[9]) out.push({ t: m[9] === ';' ? 'semi' : 'op', v: m[9] });
  }
  return out;
}
const STARTERS = new Set(['SELECT', 'INSERT', 'UPDATE', 'DELETE', 'IF', 'ELSE', 'BEGIN', 'END', 'CREATE', 'DROP', 'SET', 'DECLARE', 'EXEC', 'EXECUTE', 'COMMIT', 'ROLLBACK', 'ALTER', 'PRINT', 'RETURN']);
const KW = new Set('SELECT FROM WHERE AND OR NOT IN IS NULL AS ON JOIN INNER LEFT RIGHT OUTER CROSS GROUP BY ORDER ASC DESC TOP DISTINCT CASE WHEN THEN ELSE END VALUES INTO SET UPDATE DELETE INSERT UNION ALL EXISTS HAVING LIKE BETWEEN'.split(' '));
const TYPES = /^(n?(var)?char|n?text|(big|small|tiny)?int|bit|datetime2?|date|time|decimal|numeric|float|real|money|(var)?binary|image|uniqueidentifier)$/;
const isW = (t, u) => t && t.t === 'word' && (u === undefined || t.u === u);

// ---------- parser: statements, IF/ELSE, BEGIN/END ----------
function parseStmt(tk, i) {
  while (tk[i] && tk[i].t === 'semi') i++;
  const t = tk[i];
  if (!t) return [null, i];
  if (isW(t, 'IF')) {
    let j = i + 1, d = 0;
    for (; j < tk.length; j++) {
      if (tk[j].v === '(') d++; else if (tk[j].v === ')') d--;
      else if (d === 0 && tk[j].t === 'word' && STARTERS.has(tk[j].u)) break;
    }
    const [body, k] = parseStmt(tk, j);
    let n = k;
    while (tk[n] && tk[n].t === 'semi') n++;
    if (isW(tk[n], 'ELSE')) { const [eb, k2] = parseStmt(tk, n + 1); return [{ k: 'IF', cond: tk.slice(i + 1, j), body, eb }, k2]; }
    return [{ k: 'IF', cond: tk.slice(i + 1, j), body }, k];
  }
  if (isW(t, 'BEGIN') && !/^TRAN/.test((tk[i + 1] || {}).u || '')) {
    const list = [];
    let j = i + 1;
    for (;;) {
      while (tk[j] && tk[j].t === 'semi') j++;
      if (!tk[j]) throw sqlErr(102, "Incorrect syntax near 'BEGIN'.");
      if (isW(tk[j], 'END')) return [{ k: 'BLOCK', list }, j + 1];
      const [s, k] = parseStmt(tk, j);
      list.push(s); j = k;
    }
  }
  const k = t.t === 'word' ? t.u : '';
  if (k === 'ELSE' || k === 'END') throw sqlErr(156, `Incorrect syntax near the keyword '${k}'.`);
  let j = i + 1, d = 0, cs = 0, src = false, set = false;
  for (; j < tk.length; j++) {
    const x = tk[j], p = tk[j - 1];
    if (x.t === 'semi' && d === 0) break;
    if (x.v === '(') { d++; continue; }
    if (x.v === ')') { d--; continue; }
    if (x.t !== 'word') continue;
    if (x.u === 'CASE') { cs++; continue; }
    if (x.u === 'END' && cs > 0) { cs--; continue; }
    if (x.u === 'VALUES' && d === 0) src = true;
    if (d > 0 || (x.u === 'ELSE' && cs > 0) || !STARTERS.has(x.u)) continue;
    if (x.u === 'SELECT' && (isW(p, 'UNION') || isW(p, 'ALL') || isW(p, 'EXCEPT') || isW(p, 'INTERSECT'))) continue;
    if (x.u === 'SELECT' && k === 'INSERT' && !src) { src = true; continue; }
    if (x.u === 'SET' && k === 'UPDATE' && !set) { set = true; continue; }
    if ((x.u === 'DELETE' || x.u === 'UPDATE') && isW(p, 'ON')) continue;
    if (k === 'BEGIN' || k === 'COMMIT' || k === 'ROLLBACK') { if (/^TRAN/.test(x.u)) continue; }
    break;
  }
  return [{ k, toks: tk.slice(i, j) }, j];
}

function parse(sql) {
  const tk = tokenize(sql), list = [];
  let i = 0;
  while (i < tk.length) {
    const [s, j] = parseStmt(tk, i);
    if (s) list.push(s);
    i = j;
  }
  return list;
}

// ---------- rendering for alasql ----------
function nameMaps(toks) {
  const tables = db().tables, tmap = {}, cmap = {};
  for (const n in tables) tmap[n.toLowerCase()] = n;
  const used = new Set();
  for (const x of toks) if ((x.t === 'word' || x.t === 'id') && tmap[x.v.toLowerCase()]) used.add(tmap[x.v.toLowerCase()]);
  for (const n of used) for (const c of tables[n].columns) if (!cmap[c.columnid.toLowerCase()]) cmap[c.columnid.toLowerCase()] = c.columnid;
  return { tmap, cmap, used };
}

function render(toks, params, ctx) {
  toks = toks.filter((x, n) => !(/^dbo$/i.test(x.v) && (toks[n + 1] || {}).v === '.') && !(x.v === '.' && /^dbo$/i.test((toks[n - 1] || {}).v)));
  for (let n = 0; n + 2 < toks.length; n++) {
    if (/^(information_schema|sys)$/i.test(toks[n].v) && toks[n + 1].v === '.' && (toks[n + 2].t === 'word' || toks[n + 2].t === 'id')) {
      const name = toks[n].v.toLowerCase() + '_' + toks[n + 2].v.toLowerCase();
      refreshViews(name);
      toks.splice(n, 3, { t: 'id', v: name });
    }
  }
  const { tmap, cmap } = nameMaps(toks);
  let s = '';
  toks.forEach((x, n) => {
    let v;
    if (x.t === 'word' && isW(toks[n - 2], 'DATEPART') && toks[n - 1].v === '(') v = "'" + x.v + "'";
    else if (x.t === 'word' || x.t === 'id') {
      const l = x.v.toLowerCase(), c = (x.t === 'id' || !KW.has(x.u)) && (tmap[l] || cmap[l]);
      v = c ? '[' + c + ']' : x.t === 'id' && !(TYPES.test(l) && toks[n - 1] && toks[n - 1].t === 'id') ? '[' + x.v + ']' : x.v;
    } else if (x.t === 'param') {
      if (!(x.v in params)) throw sqlErr(137, `Must declare the scalar variable "@${x.v}".`);
      v = '$p' + Object.keys(params).indexOf(x.v);
    } else if (x.t === 'hex') {
      v = '$h' + n; ctx.pv['h' + n] = Buffer.from(x.v, 'hex');
    } else if (x.t === 'gvar') {
      if (x.v === '@@ROWCOUNT') v = String(ctx.rowcount);
      else if (x.v === '@@IDENTITY') v = lastIdentity == null ? 'NULL' : String(lastIdentity);
      else if (x.v === '@@TRANCOUNT') v = ctx.tran ? '1' : '0';
      else v = 'NULL';
    } else v = x.v;
    const p = toks[n - 1];
    if (n > 0 && !(x.v === '.' || (p && p.v === '.') || (x.v === '(' && p && p.t === 'word'))) s += ' ';
    s += v;
  });
  return s;
}

// information_schema.* and sys.* 的简易视图
function refreshViews(name) {
  const tables = db().tables, rows = [];
  if (name === 'information_schema_columns') {
    for (const t in tables) if (!/^(information_schema|sys)_|^tmp__/.test(t)) tables[t].columns.forEach((c, i) => rows.push({
      TABLE_CATALOG: 'K3', TABLE_SCHEMA: 'dbo', TABLE_NAME: t, COLUMN_NAME: c.columnid, ORDINAL_POSITION: i + 1,
      DATA_TYPE: (c.dbtypeid || 'nvarchar').toLowerCase(), IS_NULLABLE: c.notnull ? 'NO' : 'YES' }));
  } else if (name === 'information_schema_tables' || name === 'sys_tables') {
    for (const t in tables) if (!/^(information_schema|sys)_|^tmp__/.test(t)) rows.push({ TABLE_CATALOG: 'K3', TABLE_SCHEMA: 'dbo', TABLE_NAME: t, TABLE_TYPE: 'BASE TABLE', name: t });
  } else if (name === 'sys_databases') rows.push({ name: current.database, database_id: 5 });
  if (!tables[name]) {
    const cols = Object.keys(rows[0] || { name: '' }).map(c => `[${c}] ${typeof (rows[0] || {})[c] === 'number' ? 'INT' : 'NVARCHAR(128)'}`);
    alasql(`CREATE TABLE [${name}] (${cols.join(',')})`);
  }
  tables[name].data = rows;
}
const current = { database: 'K3' };

// ---------- execution ----------
function sqlErr(number, message) { const e = new Error(message); e.number = number; return e; }
const IDENT = t => (t.columns.find(c => c.identity || (t.identities && t.identities[c.columnid])) || {}).columnid;

// ctx: { params, out: [{cols, rows}|{count}], tran, rowcount, procs }
function execStmt(s, ctx) {
  if (!s) return;
  if (!ctx.pv) ctx.pv = Object.fromEntries(Object.keys(ctx.params).map((k, i) => ['p' + i, ctx.params[k]]));
  if (s.k === 'BLOCK') { for (const x of s.list) execStmt(x, ctx); return; }
  if (s.k === 'IF') {
    if (evalCond(s.cond, ctx)) execStmt(s.body, ctx); else if (s.eb) execStmt(s.eb, ctx);
    return;
  }
  const tk = s.toks, k = s.k;
  if (k === 'SET' || k === 'DECLARE' || k === 'PRINT' || (k === 'ALTER' && !isW(tk[1], 'TABLE')) || k === 'RETURN') {
    if (k === 'SET' && isW(tk[1], 'NOCOUNT')) ctx.nocount = isW(tk[2], 'ON');
    if (k === 'SET' && isW(tk[1], 'ANSI_WARNINGS')) (ctx.conn || ctx).aw = isW(tk[2], 'ON');
    return;
  }
  if (k === 'BEGIN') return ctx.begin();
  if (k === 'COMMIT') return ctx.commit();
  if (k === 'ROLLBACK') return ctx.rollback();
  if (k === 'EXEC' || k === 'EXECUTE') return ctx.exec(tk);
  if (k === 'CREATE' && !isW(tk[1], 'TABLE')) return;          // 索引、约束等在替身中无需
  if (k === 'ALTER') return;
  if (k === 'CREATE') {
    const name = tk[2].v;
    if (Object.keys(db().tables).some(n => n.toLowerCase() === name.toLowerCase()) && !/^tmp__/.test(name))
      throw sqlErr(2714, `There is already an object named '${name}' in the database.`);
  }
  if (k === 'INSERT' && tk.some((x, n) => n > 0 && isW(x, 'SELECT')) && !tk.some(x => isW(x, 'VALUES'))) return insertSelect(tk, ctx);
  const sql = render(k === 'DELETE' && !isW(tk[1], 'FROM') ? [tk[0], { t: 'word', v: 'FROM', u: 'FROM' }, ...tk.slice(1)] : tk, ctx.params, ctx);
  let r;
  if (k === 'SELECT') {
    r = alasql('SELECT RECORDSET ' + sql.replace(/^SELECT\s+/i, ''), ctx.pv);
    ctx.rowcount = r.data.length;
    ctx.out.push({ cols: declared(r.columns, tk), rows: r.data });
    return;
  }
  const t = (k === 'INSERT' || k === 'UPDATE') && nameMaps(tk).tmap[(tk.find((x, n) => n > 0 && (x.t === 'word' || x.t === 'id') && !/^(INTO|TOP|dbo)$/i.test(x.v)) || {}).v.toLowerCase()];
  r = t ? write(t, ctx, () => alasql(sql, ctx.pv), k === 'INSERT') : alasql(sql, ctx.pv);
  if (k === 'INSERT' || k === 'UPDATE' || k === 'DELETE') { ctx.rowcount = r; ctx.out.push({ count: r, cmd: k }); }
}

// 结果列缺少类型（连接、子查询）时，按同名列在语句所用表中的定义补上；CONVERT/CAST 的结果保留其自身的值类型
function declared(cols, tk) {
  const defs = {};
  for (const n of nameMaps(tk).used) for (const c of db().tables[n].columns) if (!defs[c.columnid.toLowerCase()]) defs[c.columnid.toLowerCase()] = c;
  tk.forEach((x, n) => {
    if (!isW(x, 'AS') || !tk[n + 1] || tk[n - 1].v !== ')') return;
    let d = 0, j = n - 1;
    for (; j >= 0; j--) { if (tk[j].v === ')') d++; else if (tk[j].v === '(' && --d === 0) break; }
    if (isW(tk[j - 1], 'CONVERT') || isW(tk[j - 1], 'CAST')) delete defs[tk[n + 1].v.toLowerCase()];
  });
  return cols.map(c => (!c.dbtypeid || (/DEC|NUM/i.test(c.dbtypeid) && c.dbprecision == null)) && defs[String(c.columnid).toLowerCase()]
    ? Object.assign({}, defs[String(c.columnid).toLowerCase()], { columnid: c.columnid }) : c);
}

// 写入后按列类型转换；字符串超长时：ANSI_WARNINGS ON 撤销本句并报 8152，OFF 则截断
function write(name, ctx, fn, ins) {
  const t = db().tables[name], rows = t.data.map(r => Object.assign({}, r)), ids = JSON.stringify(t.identities || {});
  const r = fn();
  normalize(name);
  for (const c of t.columns) {
    if (!/CHAR/i.test(c.dbtypeid) || !(c.dbsize > 0)) continue;
    for (const row of t.data) {
      if (typeof row[c.columnid] !== 'string' || row[c.columnid].length <= c.dbsize) continue;
      if ((ctx.conn || ctx).aw === false) { row[c.columnid] = row[c.columnid].slice(0, c.dbsize); continue; }
      t.data = rows; t.identities = JSON.parse(ids);
      throw sqlErr(8152, 'String or binary data would be truncated.');
    }
  }
  if (ins) trackIdentity(name);
  return r;
}

function trackIdentity(t) {
  const tb = db().tables[t], id = IDENT(tb);
  if (id && tb.data.length) lastIdentity = tb.data[tb.data.length - 1][id];
}

function insertSelect(tk, ctx) {
  const at = tk.findIndex((x, n) => n > 0 && isW(x, 'SELECT'));
  const head = tk.slice(0, at);
  const sel = alasql('SELECT RECORDSET ' + render(tk.slice(at + 1), ctx.params, ctx), ctx.pv);
  const { tmap, cmap } = nameMaps(head);
  const ti = head.findIndex((x, n) => n > 0 && (x.t === 'word' || x.t === 'id') && !isW(x, 'INTO'));
  const table = tmap[head[ti].v.toLowerCase()];
  if (!table) throw sqlErr(208, `Invalid object name '${head[ti].v}'.`);
  let cols = head.slice(ti + 1).filter(x => x.t === 'word' || x.t === 'id').map(x => cmap[x.v.toLowerCase()] || x.v);
  if (!cols.length) cols = db().tables[table].columns.map(c => c.columnid).filter(c => c !== IDENT(db().tables[table]));
  const sql = `INSERT INTO [${table}] (${cols.map(c => '[' + c + ']').join(',')}) VALUES (${cols.map((c, i) => '$v' + i).join(',')})`;
  write(table, ctx, () => { for (const row of sel.data) alasql(sql, Object.fromEntries(sel.columns.map((c, i) => ['v' + i, row[c.columnid]]))); }, true);
  ctx.rowcount = sel.data.length;
  ctx.out.push({ count: sel.data.length, cmd: 'INSERT' });
}

function evalCond(toks, ctx) {
  let neg = false, i = 0;
  if (isW(toks[0], 'NOT')) { neg = true; i = 1; }
  if (isW(toks[i], 'EXISTS') && toks[i + 1].v === '(' && toks[toks.length - 1].v === ')') {
    const r = alasql(render(toks.slice(i + 2, -1), ctx.params, ctx), ctx.pv);
    return neg !== (r.length > 0);
  }
  return !!alasql('SELECT VALUE CASE WHEN ' + render(toks, ctx.params, ctx) + ' THEN 1 ELSE 0 END', ctx.pv);
}

module.exports = { alasql, parse, execStmt, sqlErr, normalize, coerce, toDate, current, db, IDENT };
