// Stand-in for Microsoft SQL Server (the Kingdee K3 ERP database) for local runs and tests.
// A TDS listener (PRELOGIN without encryption, LOGIN7, SQL batches, RPC: sp_executesql and stored procedures with output
// parameters, transaction requests) that hands the statements to tsql.js (alasql). Data stays in memory; on SIGTERM/SIGINT
// every table is written to a JSON file.
// Start: node server.js [seedfile] [port]   (defaults: seed.json beside this file, 14330; env SQLSTUB_OUT = dump file)
'use strict';
const net = require('net'), fs = require('fs'), path = require('path');
const T = require('./tsql');
const { alasql } = T;
const { TABLES, PROCS } = require('./host');

const seedFile = process.argv[2] || path.join(__dirname, 'seed.json');
const port = +(process.argv[3] || 14330);
const outFile = process.env.SQLSTUB_OUT || path.join(__dirname, 'out', 'db.json');

// ---------- 启动：IC_* 架构脚本、宿主对象、种子数据 ----------
function runBatch(sql, ctx) { for (const s of T.parse(sql)) T.execStmt(s, ctx); return ctx; }
function mkctx(conn, params) {
  return {
    params: params || {}, out: [], rowcount: 0, conn,
    get tran() { return conn && conn.snap; },
    begin() { if (conn && !conn.snap) conn.snap = snapshot(); },
    commit() { if (conn) conn.snap = null; },
    rollback() { if (conn && conn.snap) { restore(conn.snap); conn.snap = null; } },
    exec(tk) {
      const name = tk[1].v.split('.').pop().toLowerCase();
      if (!PROCS[name]) throw T.sqlErr(2812, `Could not find stored procedure '${tk[1].v}'.`);
      const r = PROCS[name]({});
      if (r.rows) this.out.push({ cols: r.rows.columns, rows: r.rows.data });
    }
  };
}
runBatch(fs.readFileSync(path.join(__dirname, '../../KingDee.K3Common/sql/IC_Schema.sql'), 'utf8'), mkctx());
runBatch(TABLES, mkctx());
if (fs.existsSync(seedFile)) {
  const seed = JSON.parse(fs.readFileSync(seedFile, 'utf8'));
  for (const sql of seed.sql || []) runBatch(sql, mkctx());
  for (const name in seed.tables || {}) {
    for (const row of seed.tables[name]) {
      const cols = Object.keys(row);
      alasql(`INSERT INTO [${name}] (${cols.map(c => '[' + c + ']').join(',')}) VALUES (${cols.map((c, i) => '$v' + i).join(',')})`,
        Object.fromEntries(cols.map((c, i) => ['v' + i, row[c]])));
    }
    T.normalize(name);
  }
}

function snapshot() {
  const tb = T.db().tables, s = {};
  for (const n in tb) s[n] = { data: tb[n].data.map(r => Object.assign({}, r)), ids: JSON.stringify(tb[n].identities || {}) };
  return s;
}
function restore(s) {
  const tb = T.db().tables;
  for (const n in tb) if (!s[n]) alasql(`DROP TABLE [${n}]`);
  for (const n in s) if (tb[n]) { tb[n].data = s[n].data; tb[n].identities = JSON.parse(s[n].ids); }
}

function dump() {
  const tb = T.db().tables, o = {};
  for (const n in tb) if (!/^(information_schema|sys)_|^tmp__/.test(n)) o[n] = tb[n].data;
  fs.mkdirSync(path.dirname(outFile), { recursive: true });
  fs.writeFileSync(outFile, JSON.stringify(o, null, 1));
}
for (const sig of ['SIGTERM', 'SIGINT']) process.on(sig, () => { dump(); process.exit(0); });

// ---------- TDS 编码 ----------
const COLL = Buffer.from([0x04, 0x08, 0xd0, 0x00, 0x00]);   // Chinese_PRC_CI_AS (LCID 0x0804)
const gbk = new TextDecoder('gbk');
const u16 = n => { const b = Buffer.alloc(2); b.writeUInt16LE(n); return b; };
const u32 = n => { const b = Buffer.alloc(4); b.writeUInt32LE(n >>> 0); return b; };
const i32 = n => { const b = Buffer.alloc(4); b.writeInt32LE(n | 0); return b; };
const u64 = n => { const b = Buffer.alloc(8); b.writeBigUInt64LE(BigInt(n)); return b; };
const bvc = s => Buffer.concat([Buffer.from([s.length]), Buffer.from(s, 'ucs2')]);
const usvc = s => Buffer.concat([u16(s.length), Buffer.from(s, 'ucs2')]);
const tok = (id, body) => Buffer.concat([Buffer.from([id]), u16(body.length), body]);
const envchange = (type, nv, ov) => tok(0xe3, Buffer.concat([Buffer.from([type]), nv, ov]));
const bvb = b => Buffer.concat([Buffer.from([b.length]), b]);
const done = (id, status, cmd, count) => Buffer.concat([Buffer.from([id]), u16(status), u16(cmd), u64(count)]);
function errTok(e) {
  const body = Buffer.concat([i32(e.number || 50000), Buffer.from([1, e.number ? 16 : 16]), usvc(String(e.message)), bvc('K3'), bvc(''), i32(1)]);
  return tok(0xaa, body);
}

function colType(c, rows) {
  const d = (c.dbtypeid || '').toUpperCase();
  if (/^(INT|INTEGER)$/.test(d)) return { t: 'int' };
  if (d === 'BIGINT') return { t: 'bigint' };
  if (d === 'SMALLINT' || d === 'TINYINT') return { t: 'int' };
  if (d === 'BIT' || d === 'BOOLEAN') return { t: 'bit' };
  if (/FLOAT|REAL|DOUBLE/.test(d)) return { t: 'float' };
  if (/DEC|NUMERIC/.test(d)) return { t: 'dec', s: c.dbprecision || 0 };
  if (/MONEY/.test(d)) return { t: 'money' };
  if (/DATE|TIME/.test(d)) return { t: 'datetime' };
  if (/BINARY|IMAGE/.test(d)) return { t: 'bin' };
  if (d === 'UNIQUEIDENTIFIER') return { t: 'guid' };
  if (d) return { t: 'nv' };
  const vs = rows.map(r => r[c.columnid]).filter(v => v != null);
  if (!vs.length) return { t: 'nv' };
  if (vs.every(v => typeof v === 'number')) return !vs.every(Number.isInteger) ? { t: 'float' } : vs.every(v => Math.abs(v) < 2147483648) ? { t: 'int' } : { t: 'bigint' };
  if (vs.every(v => typeof v === 'boolean')) return { t: 'bit' };
  if (vs.every(v => v instanceof Date)) return { t: 'datetime' };
  if (vs.every(v => Buffer.isBuffer(v))) return { t: 'bin' };
  return { t: 'nv' };
}
function typeInfo(ct) {
  switch (ct.t) {
    case 'int': return Buffer.from([0x26, 4]);
    case 'bigint': return Buffer.from([0x26, 8]);
    case 'bit': return Buffer.from([0x68, 1]);
    case 'float': return Buffer.from([0x6d, 8]);
    case 'dec': return Buffer.from([0x6a, 17, 38, ct.s]);
    case 'money': return Buffer.from([0x6e, 8]);
    case 'datetime': return Buffer.from([0x6f, 8]);
    case 'guid': return Buffer.from([0x24, 16]);
    case 'bin': return Buffer.from([0xa5, 0xff, 0xff]);
    case 'nv4': return Buffer.concat([Buffer.from([0xe7, 0x40, 0x1f]), COLL]);
    default: return Buffer.concat([Buffer.from([0xe7, 0xff, 0xff]), COLL]);
  }
}
const D1900 = Date.UTC(1900, 0, 1);
function encVal(ct, v) {
  if (v == null || (typeof v === 'number' && isNaN(v))) {
    return ct.t === 'nv' || ct.t === 'bin' ? Buffer.from([0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff]) : ct.t === 'nv4' ? u16(0xffff) : Buffer.from([0]);
  }
  switch (ct.t) {
    case 'int': return Buffer.concat([Buffer.from([4]), i32(Number(v))]);
    case 'bigint': { const b = Buffer.alloc(9); b[0] = 8; b.writeBigInt64LE(BigInt(Math.trunc(Number(v))), 1); return b; }
    case 'bit': return Buffer.from([1, (v === true || +v) ? 1 : 0]);
    case 'float': { const b = Buffer.alloc(9); b[0] = 8; b.writeDoubleLE(Number(v), 1); return b; }
    case 'dec': {
      const n = Number(v), b = Buffer.alloc(18);
      b[0] = 17; b[1] = n < 0 ? 0 : 1;
      let m = BigInt(Math.round(Math.abs(n) * 10 ** ct.s));
      for (let i = 2; i < 18; i++) { b[i] = Number(m & 255n); m >>= 8n; }
      return b;
    }
    case 'money': {
      const m = BigInt(Math.round(Number(v) * 10000)), b = Buffer.alloc(9);
      b[0] = 8; b.writeInt32LE(Number(BigInt.asIntN(32, m >> 32n)), 1); b.writeUInt32LE(Number(BigInt.asUintN(32, m)), 5);
      return b;
    }
    case 'datetime': {
      const d = T.toDate(v), b = Buffer.alloc(9);
      let days = Math.floor((Date.UTC(d.getFullYear(), d.getMonth(), d.getDate()) - D1900) / 864e5);
      let ticks = Math.round(((d.getHours() * 60 + d.getMinutes()) * 60 + d.getSeconds()) * 300 + d.getMilliseconds() * 0.3);
      if (ticks >= 25920000) { days++; ticks = 0; }
      b[0] = 8; b.writeInt32LE(days, 1); b.writeUInt32LE(ticks, 5);
      return b;
    }
    case 'guid': {
      const h = String(v).replace(/-/g, ''), b = Buffer.from(h, 'hex');
      return Buffer.concat([Buffer.from([16]), Buffer.from([b[3], b[2], b[1], b[0], b[5], b[4], b[7], b[6]]), b.subarray(8)]);
    }
    case 'nv4': { const b = Buffer.from(String(v), 'ucs2'); return Buffer.concat([u16(b.length), b]); }
    default: {
      const b = Buffer.isBuffer(v) ? v : Buffer.from(v instanceof Date ? T.coerce(v, 'NVARCHAR') : String(v), 'ucs2');
      return b.length ? Buffer.concat([u64(b.length), u32(b.length), b, u32(0)]) : Buffer.concat([u64(0), u32(0)]);
    }
  }
}
function resultSet(rs) {
  const cts = rs.cols.map(c => colType(c, rs.rows));
  const parts = [Buffer.from([0x81]), u16(rs.cols.length)];
  rs.cols.forEach((c, i) => parts.push(u32(0), u16(1), typeInfo(cts[i]), bvc(String(c.columnid))));
  for (const r of rs.rows) { parts.push(Buffer.from([0xd1])); rs.cols.forEach((c, i) => parts.push(encVal(cts[i], r[c.columnid]))); }
  return Buffer.concat(parts);
}
const CMD = { SELECT: 0xc1, INSERT: 0xc3, DELETE: 0xc4, UPDATE: 0xc5 };
// 语句结果 → 令牌流；doneId: 0xfd 批处理，0xff 过程内
function outTokens(ctx, doneId, err, last) {
  const parts = [];
  ctx.out.forEach((o, i) => {
    const more = (i < ctx.out.length - 1 || !last || err) ? 1 : 0, cnt = ctx.nocount ? 0 : 0x10;
    if (o.cols) parts.push(resultSet(o), done(doneId, more | 0x10, CMD.SELECT, o.rows.length));
    else parts.push(done(doneId, more | cnt, CMD[o.cmd], o.count));
  });
  if (err) parts.push(errTok(err), last ? done(doneId, 0x02, 0, 0) : Buffer.alloc(0));
  else if (last && !ctx.out.length) parts.push(done(doneId, 0, 0, 0));
  return parts;
}

// ---------- TDS 解码 ----------
function readType(b, o) {
  const id = b[o++], ty = { id };
  if ([0x26, 0x68, 0x6d, 0x6e, 0x6f, 0x24].includes(id)) ty.len = b[o++];
  else if (id === 0x6a || id === 0x6c) { ty.len = b[o]; ty.p = b[o + 1]; ty.s = b[o + 2]; o += 3; }
  else if (id === 0x29 || id === 0x2a || id === 0x2b) ty.s = b[o++];
  else if ([0xa7, 0xaf, 0xe7, 0xef].includes(id)) { ty.len = b.readUInt16LE(o); ty.coll = b.subarray(o + 2, o + 7); o += 7; }
  else if (id === 0xa5 || id === 0xad) { ty.len = b.readUInt16LE(o); o += 2; }
  else if (id === 0x23 || id === 0x63) { ty.len = b.readUInt32LE(o); ty.coll = b.subarray(o + 4, o + 9); o += 9; }
  else if (id === 0x22) { ty.len = b.readUInt32LE(o); o += 4; }
  else if (id !== 0x28) throw T.sqlErr(8009, 'Unsupported parameter type 0x' + id.toString(16));
  ty.plp = ty.len === 0xffff && id !== 0x26;
  return [ty, o];
}
const dec = (ty, buf) => ty.id === 0xe7 || ty.id === 0xef || ty.id === 0x63 ? buf.toString('ucs2')
  : ty.id === 0xa5 || ty.id === 0xad || ty.id === 0x22 ? Buffer.from(buf) : gbk.decode(buf);
function readVal(b, o, ty) {
  const id = ty.id;
  if (ty.plp) {
    if (b.readBigUInt64LE(o) === 0xffffffffffffffffn) return [null, o + 8];
    o += 8; const ch = [];
    for (let n; (n = b.readUInt32LE(o)); o += 4 + n) ch.push(b.subarray(o + 4, o + 4 + n));
    return [dec(ty, Buffer.concat(ch)), o + 4];
  }
  if ([0xa7, 0xaf, 0xe7, 0xef, 0xa5, 0xad].includes(id)) {
    const n = b.readUInt16LE(o);
    return n === 0xffff ? [null, o + 2] : [dec(ty, b.subarray(o + 2, o + 2 + n)), o + 2 + n];
  }
  if (id === 0x23 || id === 0x63 || id === 0x22) {
    const n = b.readUInt32LE(o);
    return n === 0xffffffff ? [null, o + 4] : [dec(ty, b.subarray(o + 4, o + 4 + n)), o + 4 + n];
  }
  const n = b[o++];
  if (!n) return [null, o];
  const at = o; o += n;
  switch (id) {
    case 0x26: return [n === 1 ? b[at] : n === 2 ? b.readInt16LE(at) : n === 4 ? b.readInt32LE(at) : Number(b.readBigInt64LE(at)), o];
    case 0x68: return [b[at] ? 1 : 0, o];
    case 0x6d: return [n === 4 ? b.readFloatLE(at) : b.readDoubleLE(at), o];
    case 0x6e: return [n === 4 ? b.readInt32LE(at) / 1e4 : (b.readInt32LE(at) * 4294967296 + b.readUInt32LE(at + 4)) / 1e4, o];
    case 0x6f: {
      const days = n === 4 ? b.readUInt16LE(at) : b.readInt32LE(at), t = n === 4 ? b.readUInt16LE(at + 2) * 60000 : Math.round(b.readUInt32LE(at + 4) / 0.3);
      const d = new Date(D1900 + days * 864e5);
      return [new Date(d.getUTCFullYear(), d.getUTCMonth(), d.getUTCDate(), 0, 0, 0, t), o];
    }
    case 0x6a: case 0x6c: {
      let m = 0n;
      for (let i = n - 1; i >= 1; i--) m = (m << 8n) | BigInt(b[at + i]);
      return [(b[at] ? 1 : -1) * Number(m) / 10 ** ty.s, o];
    }
    case 0x24: {
      const g = b.subarray(at, at + 16), h = x => x.toString('hex');
      return [[h(Buffer.from([g[3], g[2], g[1], g[0]])), h(Buffer.from([g[5], g[4]])), h(Buffer.from([g[7], g[6]])), h(g.subarray(8, 10)), h(g.subarray(10))].join('-').toUpperCase(), o];
    }
    case 0x28: case 0x2a: case 0x2b: {
      const tl = id === 0x28 ? 0 : n - 3 - (id === 0x2b ? 2 : 0), db = at + tl;
      const days = b[db] | (b[db + 1] << 8) | (b[db + 2] << 16);
      let t = 0; for (let i = tl - 1; i >= 0; i--) t = t * 256 + b[at + i];
      const d = new Date(-62135596800000 + days * 864e5);
      return [new Date(d.getUTCFullYear(), d.getUTCMonth(), d.getUTCDate(), 0, 0, 0, Math.round(t / 10 ** (ty.s || 0) * 1000)), o];
    }
  }
  throw T.sqlErr(8009, 'Unsupported parameter type 0x' + id.toString(16));
}

// ---------- 请求处理 ----------
const skipHeaders = b => b.readUInt32LE(0);
function runSql(conn, sql, params, doneId, last) {
  const ctx = mkctx(conn, params);
  let err = null;
  try { runBatch(sql, ctx); } catch (e) { err = e.number ? e : /^Table does not exist: (.*)/.test(e.message) ? T.sqlErr(208, `Invalid object name '${RegExp.$1}'.`) : T.sqlErr(0, e.message); if (process.env.SQLSTUB_LOG) console.error(e, sql); }
  if (process.env.SQLSTUB_LOG) console.log('SQL', JSON.stringify(sql).slice(0, 300), JSON.stringify(params || {}).slice(0, 200), err ? 'ERR ' + err.message : 'ok');
  return { parts: outTokens(ctx, doneId, err, last), err, ctx };
}

function handleRpc(conn, b) {
  let o = skipHeaders(b);
  let n = b.readUInt16LE(o); o += 2;
  let name;
  if (n === 0xffff) { name = { 10: 'sp_executesql' }[b.readUInt16LE(o)] || 'proc' + b.readUInt16LE(o); o += 2; }
  else { name = b.toString('ucs2', o, o + n * 2); o += n * 2; }
  o += 2;
  const ps = [];
  while (o < b.length && b[o] !== 0x80 && b[o] !== 0xff) {
    const nl = b[o++], pname = b.toString('ucs2', o, o + nl * 2); o += nl * 2;
    const status = b[o++];
    let ty, v;
    [ty, o] = readType(b, o);
    [v, o] = readVal(b, o, ty);
    ps.push({ name: pname, key: pname.replace(/^@/, '').toLowerCase(), out: status & 1, ty, v });
  }
  const pname = name.replace(/[[\]]/g, '').split('.').pop().toLowerCase();
  if (pname === 'sp_executesql') {
    const params = {};
    for (const p of ps.slice(2)) params[p.key] = p.v;
    const r = runSql(conn, ps[0].v, params, 0xff, false);
    return [...r.parts, Buffer.from([0x79]), i32(r.err ? 1 : 0), done(0xfe, r.err ? 0x02 : 0, 0, 0)];
  }
  const proc = PROCS[pname];
  if (!proc) return [errTok(T.sqlErr(2812, `Could not find stored procedure '${name}'.`)), done(0xfe, 0x02, 0, 0)];
  const params = {};
  for (const p of ps) params[p.key] = p.v;
  let r;
  try { r = proc(params); } catch (e) { return [errTok(T.sqlErr(50000, e.message)), done(0xfe, 0x02, 0, 0)]; }
  const parts = [];
  if (r.rows) parts.push(resultSet({ cols: r.rows.columns, rows: r.rows.data }), done(0xff, 0x11, CMD.SELECT, r.rows.data.length));
  parts.push(Buffer.from([0x79]), i32(0));
  ps.forEach((p, i) => {
    if (!p.out) return;
    const v = r.out && p.key in r.out ? r.out[p.key] : p.v;
    const ct = p.ty.id === 0x26 ? { t: p.ty.len === 8 ? 'bigint' : 'int' } : { t: 'nv4' };
    parts.push(Buffer.from([0xac]), u16(i), bvc(p.name), Buffer.from([1]), u32(0), u16(1), typeInfo(ct), encVal(ct, v));
  });
  parts.push(done(0xfe, 0, 0, 0));
  return parts;
}

function handleTm(conn, b) {
  const o = skipHeaders(b), req = b.readUInt16LE(o), desc = Buffer.from([1, 0, 0, 0, 0, 0, 0, 0]);
  const ctx = mkctx(conn);
  if (req === 5) { ctx.begin(); return [envchange(8, bvb(desc), bvb(Buffer.alloc(0))), done(0xfd, 0, 0, 0)]; }
  if (req === 7) { ctx.commit(); return [envchange(9, bvb(Buffer.alloc(0)), bvb(desc)), done(0xfd, 0, 0, 0)]; }
  if (req === 8) { ctx.rollback(); return [envchange(10, bvb(Buffer.alloc(0)), bvb(desc)), done(0xfd, 0, 0, 0)]; }
  return [done(0xfd, 0, 0, 0)];
}

function prelogin() {
  const opts = [[0, Buffer.from([11, 0, 0x0c, 0x38, 0, 0])], [1, Buffer.from([2])], [2, Buffer.from([0])], [3, Buffer.alloc(0)], [4, Buffer.from([0])]];
  let off = opts.length * 5 + 1;
  const head = [], data = [];
  for (const [t, d] of opts) { const h = Buffer.alloc(5); h[0] = t; h.writeUInt16BE(off, 1); h.writeUInt16BE(d.length, 3); head.push(h); data.push(d); off += d.length; }
  return [...head, Buffer.from([0xff]), ...data];
}

function login(conn, b) {
  conn.packetSize = Math.max(512, Math.min(32767, b.readUInt32LE(8) || 4096));
  const at = b.readUInt16LE(68), n = b.readUInt16LE(70);
  const dbname = n ? b.toString('ucs2', at, at + n * 2) : 'K3';
  T.current.database = dbname;
  const ack = Buffer.concat([Buffer.from([1, 0x74, 0, 0, 4]), bvc('Microsoft SQL Server'), Buffer.from([11, 0, 0x0c, 0x38])]);
  return [envchange(1, bvc(dbname), bvc('master')), envchange(7, bvb(COLL), bvb(Buffer.alloc(0))),
    envchange(2, bvc('us_english'), bvc('')), envchange(4, bvc(String(conn.packetSize)), bvc('4096')),
    tok(0xad, ack), done(0xfd, 0, 0, 0)];
}

function send(sock, conn, parts) {
  const data = Buffer.concat(parts), size = (conn.packetSize || 4096) - 8;
  for (let o = 0, id = 1; o < data.length || o === 0; o += size, id++) {
    const chunk = data.subarray(o, o + size), h = Buffer.alloc(8);
    h[0] = 4; h[1] = o + size >= data.length ? 1 : 0; h.writeUInt16BE(chunk.length + 8, 2); h[6] = id & 255;
    sock.write(Buffer.concat([h, chunk]));
    if (!data.length) break;
  }
}

function handle(sock, conn, type, b) {
  let parts;
  try {
    if (type === 0x12) parts = prelogin();
    else if (type === 0x10) parts = login(conn, b);
    else if (type === 0x01) parts = runSql(conn, b.toString('ucs2', skipHeaders(b)), {}, 0xfd, true).parts;
    else if (type === 0x03) parts = handleRpc(conn, b);
    else if (type === 0x0e) parts = handleTm(conn, b);
    else if (type === 0x06) parts = [done(0xfd, 0x20, 0, 0)];
    else parts = [errTok(T.sqlErr(50000, 'Unsupported TDS packet type ' + type)), done(0xfd, 2, 0, 0)];
  } catch (e) {
    if (process.env.SQLSTUB_LOG) console.error(e);
    parts = [errTok(T.sqlErr(50000, e.message)), done(0xfd, 2, 0, 0)];
  }
  send(sock, conn, parts);
}

net.createServer(sock => {
  const conn = { packetSize: 4096, snap: null };
  let buf = Buffer.alloc(0), msg = [];
  sock.on('data', d => {
    buf = Buffer.concat([buf, d]);
    while (buf.length >= 8 && buf.length >= buf.readUInt16BE(2)) {
      const len = buf.readUInt16BE(2), type = buf[0], st = buf[1];
      if (st & 8) conn.aw = undefined;   // sp_reset_connection：会话选项复原
      msg.push(buf.subarray(8, len)); buf = buf.subarray(len);
      if (st & 1) { const b = Buffer.concat(msg); msg = []; handle(sock, conn, type, b); }
    }
  });
  sock.on('error', () => {});
  sock.on('close', () => { if (conn.snap) restore(conn.snap); });
}).listen(port, '127.0.0.1', () => console.log(`SQL Server stand-in listening on 127.0.0.1:${port}`));
