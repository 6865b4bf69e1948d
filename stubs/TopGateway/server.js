// 替身：淘宝开放平台网关（router/rest）。只答本项目调用的接口，数据取自命令行给出的店铺数据文件（JSON），
// 按请求计算应答：分页、按状态/num_iid/cid/创建时间筛选；校验 app_key、签名和 session，出错时答 error_response。
// 签名规则与 stubs/TopApi 的 TopUtils.SignRequest 相同：MD5(secret + 按名排序的非空参数 名值串联 + secret)，大写十六进制。
// 启动：node stubs/TopGateway/server.js stubs/TopGateway/shop-data.json [端口，默认 18080]
'use strict';
const http = require('http');
const fs = require('fs');
const crypto = require('crypto');
const qs = require('querystring');

const data = JSON.parse(fs.readFileSync(process.argv[2], 'utf8'));
const port = +process.argv[3] || 18080;
// 店铺的 trade_copies：把它的第一笔交易复制成这么多笔（tid、oid 依次加 1），用来测分页
for (const s of data.shops.filter(x => x.trade_copies)) {
  s.trades = Array.from({ length: s.trade_copies }, (_, i) => {
    const t = JSON.parse(JSON.stringify(s.trades[0]));
    t.tid += i;
    t.sid = String(t.tid);
    for (const o of t.orders) o.oid += i;
    return t;
  });
}

// 列表外层元素 -> 每行的元素名
const ROW = {
  items: 'item', skus: 'sku', trades: 'trade', orders: 'order', item_cats: 'item_cat', item_props: 'item_prop',
  prop_values: 'prop_value', shop_cats: 'shop_cat', products: 'product', areas: 'area',
  logistics_companies: 'logistics_company', trace_list: 'transit_step_info'
};

function esc(v) {
  return String(v).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
}

// 先写叶子元素，再写列表和子对象（调用方按位置读列时依赖这个顺序）
function xml(name, v) {
  if (Array.isArray(v)) return '<' + name + '>' + v.map(r => xml(ROW[name], r)).join('') + '</' + name + '>';
  if (v === null || typeof v !== 'object') return '<' + name + '>' + esc(v) + '</' + name + '>';
  const keys = Object.keys(v).filter(k => v[k] !== undefined);
  const leaf = keys.filter(k => v[k] === null || typeof v[k] !== 'object');
  const deep = keys.filter(k => v[k] !== null && typeof v[k] === 'object');
  return '<' + name + '>' + leaf.concat(deep).map(k => xml(k, v[k])).join('') + '</' + name + '>';
}

// 只留 fields 要的字段；orders.x 这样的字段取子列表里的 x
function pick(obj, fields) {
  if (!fields) return obj;
  const r = {};
  for (const k of Object.keys(obj)) {
    if (Array.isArray(obj[k])) {
      const sub = fields.filter(f => f.startsWith(k + '.')).map(f => f.slice(k.length + 1));
      if (sub.length) r[k] = obj[k].map(o => pick(o, sub));
    } else if (fields.includes(k)) {
      r[k] = obj[k];
    }
  }
  return r;
}

function page(rows, p) {
  const size = +p.page_size || 40, no = +p.page_no || 1;
  return rows.slice((no - 1) * size, no * size);
}

function now() {
  const d = new Date(), z = n => String(n).padStart(2, '0');
  return d.getFullYear() + '-' + z(d.getMonth() + 1) + '-' + z(d.getDate()) + ' ' + z(d.getHours()) + ':' + z(d.getMinutes()) + ':' + z(d.getSeconds());
}

function sign(p, secret) {
  const s = Object.keys(p).filter(k => k !== 'sign' && p[k] !== '').sort().map(k => k + p[k]).join('');
  return crypto.createHash('md5').update(secret + s + secret, 'utf8').digest('hex').toUpperCase();
}

class ApiError extends Error {
  constructor(code, msg, subCode, subMsg) { super(msg); Object.assign(this, { code, msg, subCode, subMsg }); }
}
const fail = (code, msg, subCode, subMsg) => { throw new ApiError(code, msg, subCode, subMsg); };

function need(p, ...names) {
  for (const n of names) if (!p[n]) fail(40, 'Missing required arguments:' + n, 'isv.missing-parameter:' + n, '缺少必选参数:' + n);
}

function trade(shop, tid) {
  return shop.trades.find(t => String(t.tid) === String(tid)) || fail(15, 'Remote service error', 'isv.trade-not-exist', '交易不存在:' + tid);
}

function item(shop, numIid) {
  return shop.items.find(i => String(i.num_iid) === String(numIid)) || fail(15, 'Remote service error', 'isv.item-not-exist', '商品不存在:' + numIid);
}

// 发货：只有等待卖家发货的交易能发，发后交易和子订单都成为等待买家确认收货
function send(shop, p, how) {
  need(p, 'tid');
  const t = trade(shop, p.tid);
  if (t.status !== 'WAIT_SELLER_SEND_GOODS') fail(15, 'Remote service error', 'isv.logistics-offline-service-error:B04', '当前交易状态不能发货:' + t.status);
  t.status = 'WAIT_BUYER_CONFIRM_GOODS';
  t.consign_time = t.modified = now();
  for (const o of t.orders || []) o.status = t.status;
  const company = data.logistics_companies.find(c => c.code === p.company_code);
  if (how === 'online') {
    shop.traces.push({ company_name: company ? company.name : p.company_code, out_sid: p.out_sid, status: '已发货', tid: t.tid,
      trace_list: [{ status_time: t.consign_time, status_desc: '卖家已发货' }] });
  }
  console.log('shipped ' + how + ': nick=' + shop.nick + ' tid=' + t.tid + (how === 'online' ? ' company=' + p.company_code + ' out_sid=' + p.out_sid : ''));
  return { shipping: { is_success: true } };
}

const API = {
  'taobao.user.seller.get': (shop, p, f) => ({ user: pick({ nick: shop.nick }, f) }),
  'taobao.items.onsale.get': (shop, p, f) => {
    const rows = shop.items.filter(i => i.approve_status === 'onsale');
    return { total_results: rows.length, items: page(rows, p).map(i => pick(i, f)) };
  },
  'taobao.item.get': (shop, p, f) => { need(p, 'num_iid'); return { item: pick(item(shop, p.num_iid), f) }; },
  'taobao.item.skus.get': (shop, p, f) => {
    need(p, 'num_iids');
    const ids = p.num_iids.split(',');
    const skus = [];
    for (const i of shop.items) if (ids.includes(String(i.num_iid))) for (const s of i.skus || []) skus.push(pick(Object.assign({ num_iid: i.num_iid }, s), f));
    return { skus };
  },
  'taobao.item.quantity.update': (shop, p) => {
    need(p, 'num_iid', 'quantity');
    const i = item(shop, p.num_iid), q = +p.quantity, add = p.type === '2';
    if (p.sku_id) {
      const s = (i.skus || []).find(x => String(x.sku_id) === p.sku_id) || fail(15, 'Remote service error', 'isv.sku-not-exist', 'SKU不存在:' + p.sku_id);
      s.quantity = add ? s.quantity + q : q;
      s.modified = now();
      i.num = i.skus.reduce((n, x) => n + x.quantity, 0);
    } else {
      i.num = add ? i.num + q : q;
    }
    i.modified = now();
    console.log('quantity: num_iid=' + i.num_iid + (p.sku_id ? ' sku_id=' + p.sku_id : '') + ' num=' + i.num);
    return { item: { num_iid: i.num_iid, num: i.num, modified: i.modified } };
  },
  'taobao.itemcats.get': (shop, p, f) => {
    const cids = p.cids ? p.cids.split(',') : null;
    const rows = data.item_cats.filter(c => cids ? cids.includes(String(c.cid)) : String(c.parent_cid) === (p.parent_cid || '0'));
    return { item_cats: rows.map(c => pick(c, f)) };
  },
  'taobao.itemprops.get': (shop, p, f) => {
    need(p, 'cid');
    return { item_props: data.item_props.filter(r => String(r.cid) === p.cid).map(r => pick(r, f)) };
  },
  'taobao.itempropvalues.get': (shop, p, f) => {
    need(p, 'cid');
    const pvs = p.pvs ? p.pvs.split(';').map(s => s.split(':')) : null;
    const rows = data.prop_values.filter(v => String(v.cid) === p.cid &&
      (!pvs || pvs.some(([pid, vid]) => String(v.pid) === pid && (!vid || String(v.vid) === vid))));
    return { prop_values: rows.map(v => pick(v, f)) };
  },
  'taobao.shopcats.list.get': (shop, p, f) => ({ shop_cats: data.shop_cats.map(c => pick(c, f)) }),
  'taobao.products.get': (shop, p, f) => {
    need(p, 'nick');
    const s = data.shops.find(x => x.nick === p.nick || x.app_key === p.nick); // 调用方以登录名（即 app key）作 nick
    return { products: (s ? s.products : []).map(r => pick(r, f)) };
  },
  'taobao.areas.get': (shop, p, f) => ({ areas: data.areas.map(a => pick(a, f)) }),
  'taobao.logistics.companies.get': (shop, p, f) => ({ logistics_companies: data.logistics_companies.map(c => pick(c, f)) }),
  'taobao.logistics.trace.search': (shop, p) => {
    need(p, 'tid', 'seller_nick');
    if (p.seller_nick !== shop.nick) fail(15, 'Remote service error', 'isv.invalid-seller-nick', '卖家昵称与应用不符:' + p.seller_nick);
    const t = trade(shop, p.tid);
    return shop.traces.find(r => String(r.tid) === String(t.tid)) || { company_name: '', out_sid: '', status: '', tid: t.tid };
  },
  'taobao.logistics.dummy.send': (shop, p) => send(shop, p, 'dummy'),
  'taobao.logistics.online.send': (shop, p) => { need(p, 'tid', 'company_code', 'out_sid'); return send(shop, p, 'online'); },
  'taobao.trades.sold.get': (shop, p, f) => {
    if (+p.page_size > 100) fail(41, 'Invalid arguments:page_size', 'isv.invalid-parameter:page_size', '每页条数不能大于100');
    const rows = shop.trades.filter(t => (!p.status || t.status === p.status) &&
      (!p.start_created || t.created >= p.start_created) && (!p.end_created || t.created <= p.end_created))
      .sort((a, b) => (a.created < b.created ? 1 : -1));
    return { total_results: rows.length, trades: page(rows, p).map(t => pick(t, f)) };
  },
  'taobao.trade.fullinfo.get': (shop, p, f) => { need(p, 'tid'); return { trade: pick(trade(shop, p.tid), f) }; }
};

function answer(p) {
  try {
    if (!p.app_key) fail(28, 'Missing app key', 'isv.missing-app-key', '缺少 app_key 参数');
    const shop = data.shops.find(s => s.app_key === p.app_key) || fail(29, 'Invalid app Key', 'isv.appkey-not-exists', '应用不存在:' + p.app_key);
    if (!p.sign) fail(24, 'Missing signature', 'isv.missing-signature', '缺少 sign 参数');
    if (p.sign !== sign(p, shop.secret)) fail(25, 'Invalid signature', 'isv.invalid-signature', '签名无效');
    const api = API[p.method] || fail(22, 'Invalid method', 'isv.method-not-exists', '接口不存在:' + p.method);
    if (p.method !== 'taobao.logistics.trace.search') {
      if (!p.session) fail(26, 'Missing session', 'isv.missing-session', '缺少 session 参数');
      if (p.session !== shop.session) fail(27, 'Invalid session', 'invalid-sessionkey', 'SessionKey非法');
    }
    const f = p.fields ? p.fields.split(',').map(s => s.trim()).filter(Boolean) : null;
    return xml(p.method.replace(/^taobao\./, '').replace(/\./g, '_') + '_response', api(shop, p, f));
  } catch (e) {
    if (!(e instanceof ApiError)) throw e;
    return '<error_response><code>' + e.code + '</code><msg>' + esc(e.msg) + '</msg><sub_code>' + esc(e.subCode) +
      '</sub_code><sub_msg>' + esc(e.subMsg) + '</sub_msg></error_response>';
  }
}

http.createServer((req, res) => {
  let body = '';
  req.setEncoding('utf8');
  req.on('data', c => { body += c; });
  req.on('end', () => {
    const p = Object.assign({}, qs.parse((req.url.split('?')[1]) || ''), qs.parse(body));
    const out = '<?xml version="1.0" encoding="utf-8" ?>' + answer(p);
    console.log(p.method + ' ' + p.app_key + ' -> ' + out.slice(38, 160));
    res.writeHead(200, { 'Content-Type': 'text/xml;charset=utf-8' });
    res.end(out);
  });
}).listen(port, '127.0.0.1', () => console.log('TopGateway stand-in on http://127.0.0.1:' + port + '/router/rest'));
