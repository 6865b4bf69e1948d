// Stand-in for the ERP host's own database objects (Kingdee K3 tables, views and stored procedures that TaoBaoDAL touches):
// plain tables, and the procedures GetSynTimeQueue, GetICMaxNum, p_EC_GetICBillNo, GetWebOrderValue, GetMaterielValue, GetInventory
// written in JS, computing their answers from the tables.
'use strict';
const { alasql } = require('./tsql');

const TABLES = `
CREATE TABLE t_ICItem (FItemID INT, FNumber NVARCHAR(80), FName NVARCHAR(255), FAuxClassID INT DEFAULT 0, FUnitID INT)
CREATE TABLE t_ItemClass (FItemClassID INT, FNumber NVARCHAR(80), FName NVARCHAR(255), FType INT)
CREATE TABLE t_AuxItem (FItemID INT, FItemClassID INT, FNumber NVARCHAR(80), FName NVARCHAR(255))
CREATE TABLE t_ItemPropDesc (FPropID INT, FItemClassID INT, FSearch INT, FSQLColumnName NVARCHAR(50), FName NVARCHAR(100))
CREATE TABLE t_MeasureUnit (FMeasureUnitID INT, FItemID INT, FNumber NVARCHAR(40), FName NVARCHAR(40), FCoefficient FLOAT)
CREATE TABLE t_Stock (FItemID INT, FNumber NVARCHAR(80), FName NVARCHAR(255))
CREATE TABLE t_Currency (FCurrencyID INT, FNumber NVARCHAR(40), FName NVARCHAR(80))
CREATE TABLE t_Organization (FItemID INT, FNumber NVARCHAR(80), FName NVARCHAR(255))
CREATE TABLE t_Emp (FItemID INT, FNumber NVARCHAR(80), FName NVARCHAR(255))
CREATE TABLE t_Department (FItemID INT, FNumber NVARCHAR(80), FName NVARCHAR(255))
CREATE TABLE t_Settle (FItemID INT, FNumber NVARCHAR(80), FName NVARCHAR(255))
CREATE TABLE t_SubMessage (FInterID INT, FTypeID INT, FID NVARCHAR(40), FName NVARCHAR(255))
CREATE TABLE SEOrder (FInterID INT, FBillNo NVARCHAR(40), FWDOrderBillNo NVARCHAR(40))
CREATE TABLE SEOutStock (FInterID INT, FBillNo NVARCHAR(40), FCheckDate DATETIME)
CREATE TABLE SEOutStockEntry (FInterID INT, FEntryID INT, FSourceBillNo NVARCHAR(40))
CREATE TABLE ICBillNo (FBillId INT, FBillName NVARCHAR(80), FPreLetter NVARCHAR(20), FCurNo INT)
CREATE TABLE t_billcoderule (FBillTypeID INT, FClassIndex INT, FProjectVal INT, FLength INT)
CREATE TABLE ICMaxNum (FTableName NVARCHAR(80), FMaxNum INT)
CREATE TABLE t_Log (FDate DATETIME, FUserID INT, FFunctionID NVARCHAR(80), FStatement INT, FDescription NVARCHAR(500), FMachineName NVARCHAR(100), FIPAddress NVARCHAR(50))
CREATE TABLE ICTemplate (FID NVARCHAR(20), FFieldName NVARCHAR(80), FCaption NVARCHAR(100))
CREATE TABLE ICTemplateEntry (FID NVARCHAR(20), FFieldName NVARCHAR(80), FHeadCaption NVARCHAR(100))
CREATE TABLE t_SystemProfile (FCategory NVARCHAR(80), FKey NVARCHAR(80), FValue NVARCHAR(255))
CREATE TABLE v_WDAvailableInventory (FItemID INT, FUnitID INT, FStoreUnitID INT, FStorage NVARCHAR(80), FBaseCount DECIMAL(18,4), FAuxPropID INT)
CREATE TABLE IC_WeborderFieldToERP (FID INT IDENTITY(1,1), FType INT, FERPField NVARCHAR(80), FIsNotNull INT, FFieldType NVARCHAR(20), FLength INT, FWeborderField NVARCHAR(80), FDefaultValue NVARCHAR(255))
`;

const one = (sql, p) => alasql(sql, p)[0];
const str = v => (v == null ? '' : v instanceof Date ? v.toISOString().replace('T', ' ').slice(0, 19) : String(v));

// 每个过程：(参数对象, 以小写参数名为键) => { rows?: 结果集, out: { 输出参数: 值 } }
const PROCS = {
  // 同步计划的时间点队列
  getsyntimequeue: () => ({ rows: alasql('SELECT RECORDSET FBeginTime FROM IC_SynchSettingTime') }),
  // 取下一个内码：ICMaxNum 中该表的最大号加上增量
  geticmaxnum: p => {
    let r = one('SELECT * FROM ICMaxNum WHERE FTableName=$t', { t: p.tablename });
    if (!r) { alasql('INSERT INTO ICMaxNum VALUES ($t, 1000)', { t: p.tablename }); r = { FMaxNum: 1000 }; }
    const n = r.FMaxNum + (p.increment || 1);
    alasql('UPDATE ICMaxNum SET FMaxNum=$n WHERE FTableName=$t', { n, t: p.tablename });
    return { out: { finterid: n } };
  },
  // 取单据编号：前缀 + 编码规则的流水号（@IsSave=1 取已存的当前号）
  p_ec_geticbillno: p => {
    const b = one('SELECT * FROM ICBillNo WHERE FBillId=$b', { b: p.fbilltype }) || { FPreLetter: '', FCurNo: 0 };
    const r = one('SELECT * FROM t_billcoderule WHERE FBillTypeID=$b AND FClassIndex=2', { b: p.fbilltype }) || { FProjectVal: b.FCurNo + 1, FLength: 6 };
    const n = +p.issave === 1 ? b.FCurNo : r.FProjectVal;
    return { out: { billid: (b.FPreLetter || '') + String(n).padStart(r.FLength || 6, '0') } };
  },
  // 网上订单字段值：按 IC_WeborderFieldToERP 的对应关系从 IC_Trade（表头）或 IC_Weborder（表体）取值；-1 必录字段为空
  getwebordervalue: p => {
    const m = one('SELECT * FROM IC_WeborderFieldToERP WHERE FERPField=$f AND FType=$t', { f: p.erpfieldname, t: p.fieldtype });
    if (!m) return { out: { value: '' } };
    let v = null;
    if (m.FWeborderField) {
      const row = +p.wheretabletype === 1 ? one('SELECT * FROM IC_Trade WHERE FTID=$id', { id: +p.orderid })
        : one('SELECT * FROM IC_Weborder WHERE FOID=$id', { id: +p.orderid });
      if (row) { const k = Object.keys(row).find(c => c.toLowerCase() === m.FWeborderField.toLowerCase()); v = k ? row[k] : null; }
    }
    v = str(v);
    if (v === '') v = str(m.FDefaultValue);
    if (v === '' && m.FIsNotNull) v = '-1';
    return { out: { value: v } };
  },
  // 物料：网店商品对应的 ERP 物料内码；-2 没有商品对应
  getmaterielvalue: p => {
    const r = one('SELECT t_ICItem.FItemID FROM IC_GoodsToMateriel INNER JOIN t_ICItem ON IC_GoodsToMateriel.FMaterielCode=t_ICItem.FNumber WHERE IC_GoodsToMateriel.FNumIID=$n AND IC_GoodsToMateriel.FWebshopID=$w',
      { n: +p.numiid, w: p.webshopid });
    return { out: { value: r ? String(r.FItemID) : '-2' } };
  },
  // 库存：商品对应的物料行（FItemID），输出该仓库的可用数量合计
  getinventory: p => {
    const rows = alasql('SELECT RECORDSET t_ICItem.FItemID, t_ICItem.FNumber FROM IC_GoodsToMateriel INNER JOIN t_ICItem ON IC_GoodsToMateriel.FMaterielCode=t_ICItem.FNumber WHERE IC_GoodsToMateriel.FNumIID=$n AND IC_GoodsToMateriel.FWebshopID=$w',
      { n: +p.numiid, w: p.webshopid });
    const ids = rows.data.map(r => r.FItemID), aux = +p.auxpropid || 0;
    const q = alasql('SELECT * FROM v_WDAvailableInventory').filter(r => ids.includes(r.FItemID) && String(r.FStorage) === String(p.stocknumber) && (!aux || r.FAuxPropID === aux));
    return { rows, out: { value: String(q.reduce((s, r) => s + (+r.FBaseCount || 0), 0)) } };
  }
};

module.exports = { TABLES, PROCS };
