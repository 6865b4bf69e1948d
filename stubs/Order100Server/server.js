// 替身：订单100 服务（ZenreNor 的 ApiBaseUri 指向这里）。答 OAuth/GetToken、rest（网店、按创建时间的订单、
// 按修改时间的增量订单、在售商品、商品详情，分页并给出 total_results）和 shop/list 网页，数据取自数据文件（JSON）。
// 签名与 stubs/Order100Sdk 的 KisUnits.SignOrder100Request 相同：MD5(secret + 按名排序的参数名值串联 + secret)，大写十六进制。
// GetToken 只发演示版令牌（data 第一项为 0）；正式版（IsNoDemo=1，带产品代码和序列号）要做许可校验，替身一律拒绝（403）。
// 数据文件里的 "today"、"today-N" 在启动时换成当天、N 天前的日期（yyyy-MM-dd）。
// 启动：node stubs/Order100Server/server.js [stubs/Order100Server/data.json] [端口，默认 18081]
'use strict';
const http = require('http');
const fs = require('fs');
const path = require('path');
const crypto = require('crypto');

const file = process.argv[2] || path.join(__dirname, 'data.json');
const port = +process.argv[3] || 18081;
const day = n => { const d = new Date(); d.setDate(d.getDate() - n); const p = x => String(x).padStart(2, '0');
  return d.getFullYear() + '-' + p(d.getMonth() + 1) + '-' + p(d.getDate()); };
const data = JSON.parse(fs.readFileSync(file, 'utf8').replace(/today(?:-(\d+))?/g, (m, n) => day(+(n || 0))));
const tokens = new Set();

function sign(params) {
  const s = Object.keys(params).filter(k => k !== 'sign').sort().map(k => k + params[k]).join('');
  return crypto.createHash('md5').update(data.app_secret + s + data.app_secret, 'utf8').digest('hex').toUpperCase();
}
// 时间戳（yyyy-MM-dd HH:mm:ss，本地时间）与现在相差超过 10 分钟的请求同签名不对一样拒绝
const fresh = t => Math.abs(Date.now() - new Date(String(t).replace(' ', 'T'))) <= 10 * 60 * 1000;
const signedOk = p => p.app_key === data.app_key && p.sign === sign(p) && fresh(p.timestamp);

function send(res, status, body, type) {
  res.writeHead(status, { 'Content-Type': (type || 'application/json') + '; charset=utf-8' });
  res.end(typeof body === 'string' ? body : JSON.stringify(body));
}
const error = (code, msg) => ({ error_response: { code: code, msg: msg } });

// 在 [start, end] 内（字符串比较 yyyy-MM-dd HH:mm:ss），未给的界不限
const within = (v, start, end) => (!start || v >= start) && (!end || v <= end);

function page(list, p, name) {
  const size = +p.page_size || 40, no = +p.page_no || 1;
  return { total_results: list.length, [name]: list.slice((no - 1) * size, no * size) };
}

function rest(p) {
  if (!signedOk(p)) return error(25, 'Invalid signature');
  if (!tokens.has(p.access_token)) return error(27, 'Invalid session');
  const shop = +p.shop_id;
  switch (p.method) {
    case 'netshops.get':
      return { net_shops: data.net_shops };
    case 'trades.sold.get':
    case 'trades.sold.increment.get': {
      const key = p.method === 'trades.sold.get' ? 'created' : 'modified';
      const list = data.trades.filter(t => t.shop_id === shop && (!p.status || t.status === p.status)
        && within(t[key], p['start_' + key], p['end_' + key]));
      return page(list, p, 'trades');
    }
    case 'items.onsale.get':
      return page(data.items.filter(i => i.shop_id === shop && within(i.modified, p.start_modified, p.end_modified)), p, 'items');
    case 'item.get': {
      const item = data.items.find(i => i.shop_id === shop && String(i.num_iid) === p.num_iid);
      return item ? { item: item } : error(40, 'Item not found');
    }
  }
  return error(22, 'Invalid method');
}

function getToken(p) {
  if (!signedOk(p)) return [401, { error: 'Invalid app key or signature' }];
  const fields = Buffer.from((p.data || '').replace(/_/g, '+').replace(/-/g, '/'), 'base64').toString('utf8').split(',');
  if (fields[0] !== '0') return [403, { error: 'Licence check refused' }];
  const token = crypto.randomBytes(8).toString('hex');
  tokens.add(token);
  return [200, { access_token: token, expires_in: 7200 }];
}

http.createServer((req, res) => {
  let body = '';
  req.on('data', c => body += c);
  req.on('end', () => {
    const url = new URL(req.url, 'http://127.0.0.1');
    const p = Object.fromEntries(new URLSearchParams(req.method === 'POST' ? body : url.search));
    console.log(req.method, url.pathname, p.method || '', p.shop_id || '', p.start_created || p.start_modified || '');
    if (url.pathname === '/OAuth/GetToken') { const r = getToken(p); return send(res, r[0], r[1]); }
    if (url.pathname === '/rest') return send(res, 200, rest(p));
    if (url.pathname === '/shop/list') {
      if (!signedOk(p) || !tokens.has(p.from_node_id)) return send(res, 401, 'Invalid token', 'text/html');
      return send(res, 200, '<html><body><h1>网店列表</h1><ul>' +
        data.net_shops.map(s => '<li>' + s.fshop_name + '</li>').join('') + '</ul></body></html>', 'text/html');
    }
    send(res, 404, 'Not found', 'text/plain');
  });
}).listen(port, '127.0.0.1', () => console.log('Order100 stand-in on 127.0.0.1:' + port));
