/*
 * Translates between Taobao Open Platform data and the ERP's entities. It sets up the database
 * connection and the TOP client for a shop, and checks API responses for error_response. It turns
 * response XML and SDK objects into trades, goods, catalogs and attribute names, and maps
 * DataTable rows read through MidData into settings, shop and product objects. It also builds K3
 * web sale order headers and entries. The order conversions pull field mappings, IDs and amounts
 * from TaoBaoDAL and stop early when the mapping reports a result code from -1 to -4, leaving the
 * caller to check strResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using KingDee.K3MidData;
using TaoBao.Model;
using Top.Api;
using Top.Api.Domain;
using Top.Api.Request;
using Top.Api.Response;

namespace KingDee.K3Common
{
    /// <summary>
    /// 淘宝数据与 ERP 数据之间的转换
    /// </summary>
    public static class TaoBaoConverter
    {
        /// <summary>
        /// A single Parser instance is shared by every method of this static class. Its NullColumn
        /// methods return nullable results, which the ?? 0 fallbacks below rely on.
        /// </summary>
        private static Parser parser = new Parser();

        #region 连接
        /// <summary>
        /// 把 KIS 的 PropsString（ConnectString={...};AcctName=...）转为 MidData 使用的 SqlClient 连接字符串
        /// </summary>
        public static void SetGlobalConnectString(string strPropsString)
        {
            // The KIS props string is parsed by PellaTra's parser, and its server, catalog, user
            // and password become a SQL Server login string. Because this writes the shared
            // MidData field, every later MidData call in the process uses this account until the
            // method is called again.
            PellaTra.KISConnectString kisConn = new PellaTra.KISPropsStringParser(strPropsString).KISConnectString;
            MidData.strConnectString = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3}",
                kisConn.DataSource, kisConn.InitialCatalog, kisConn.UserID, kisConn.Password);
        }

        /// <summary>
        /// 创建淘宝客户端：AppKey 为 LoginName，AppSecret 为 Password
        /// </summary>
        public static ITopClient GetInstance(WebshopToStorage storage)
        {
            // Parser.GetTaoBaoUrl picks the TOP gateway address from the session key, and the
            // shop's stored login name and password serve as app key and app secret. A new client
            // is created on every call.
            return new DefaultTopClient(Parser.GetTaoBaoUrl(storage.SessionKey), storage.LoginName, storage.Password);
        }

        /// <summary>
        /// 登录后才能同步：用 taobao.user.seller.get 校验网店的 SessionKey
        /// </summary>
        public static bool IsLoginToWebshop(WebshopToStorage storage)
        {
            // Any exception, whether from the request or from XmlError parsing the body, is logged
            // with code -1 and no message node, and the shop then counts as not logged in.
            try
            {
                UserSellerGetRequest request = new UserSellerGetRequest();
                // Only the nick field is requested. The result depends solely on whether the
                // response body carries error_response.
                request.Fields = "nick";
                UserSellerGetResponse rsp = GetInstance(storage).Execute(request, storage.SessionKey);
                return XmlError(rsp.Body, storage);
            }
            catch (Exception)
            {
                Log.Write(storage, "-1", null);  //网络连接失败
                return false;
            }
        }

        /// <summary>
        /// 从授权后的回调地址中取出 top_session
        /// </summary>
        public static string getSessionKey(string strUrl)
        {
            // Everything after the first '?' is treated as the query. Without a '?', IndexOf gives
            // -1 and the whole string is scanned. For example,
            // "...?top_appkey=1&top_session=abc&x=2" yields "abc".
            string strQuery = strUrl.Substring(strUrl.IndexOf('?') + 1);
            foreach (string strPair in strQuery.Split('&'))
            {
                // Splitting on every '=' cuts a value that itself contains '=' at its first '='. A
                // pair with no '=' has length 1 and is skipped.
                string[] arrPair = strPair.Split('=');
                if (arrPair[0] == "top_session" && arrPair.Length > 1)
                {
                    return arrPair[1];
                }
            }
            // Returned when no top_session pair with a value exists.
            return string.Empty;
        }

        /// <summary>
        /// 本机名称（COMPUTERNAME）或 IP 地址（IP）
        /// </summary>
        public static string GetDNS(string strType)
        {
            // Any strType other than exactly "IP" (case-sensitive) returns the host name.
            string strHostName = Dns.GetHostName();
            if (strType != "IP")
            {
                return strHostName;
            }
            // Only the first IPv4 address, in the order Dns returns them, is used. IPv6 addresses
            // are passed over, and an empty string results when none is IPv4.
            foreach (IPAddress address in Dns.GetHostAddresses(strHostName))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
            return string.Empty;
        }
        #endregion

        #region XML
        /// <summary>
        /// 返回 true 表示没有 error_response；否则按 code、sub_msg 写日志并返回 false
        /// </summary>
        public static bool XmlError(string strBody, WebshopToStorage storage)
        {
            // LoadXml throws on a body that is not well-formed XML. IsLoginToWebshop catches that
            // as a failed login.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strBody);
            // This path, evaluated from the document node, matches only a root element named
            // error_response. Any response with another root element counts as success.
            XmlNode errorNode = xmlDoc.SelectSingleNode("error_response");
            if (errorNode == null)
            {
                return true;
            }
            // The code text and the sub_msg node itself, not its text, are passed to Log.Write.
            // That node may be null when the response has no sub_msg.
            Log.Write(storage, errorNode.SelectSingleNode("code").InnerText, errorNode.SelectSingleNode("sub_msg"));
            return false;
        }

        /// <summary>
        /// 取出所有名为 strTableName 的元素组成表：每个元素一行，其叶子子元素按文档顺序为列
        /// </summary>
        public static DataTable CXmlToDataSet(string strXml, string strTableName)
        {
            // Descendants finds matching elements at any depth, not only direct children of the
            // root, and the table takes the element name.
            DataTable dt = new DataTable(strTableName);
            List<XElement> lstElement = XDocument.Parse(strXml).Descendants(strTableName).ToList();
            // The first pass builds the column set as the union of leaf child names across all
            // matching elements, in order of first appearance. This lets elements with differing
            // fields share one schema. All columns are untyped strings.
            foreach (XElement element in lstElement)
            {
                // Children that have child elements of their own are skipped, so nested structures
                // produce no columns and no values.
                foreach (XElement child in element.Elements().Where(e => !e.HasElements))
                {
                    if (!dt.Columns.Contains(child.Name.LocalName))
                    {
                        dt.Columns.Add(child.Name.LocalName);
                    }
                }
            }
            // The second pass adds one row per element. A column the element lacks stays DBNull,
            // and if an element repeats a child name, the last value wins.
            foreach (XElement element in lstElement)
            {
                DataRow dr = dt.NewRow();
                foreach (XElement child in element.Elements().Where(e => !e.HasElements))
                {
                    dr[child.Name.LocalName] = child.Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// 订单同步状态设置值（逗号分隔的交易状态名）转为交易状态列表
        /// </summary>
        public static List<string> GetUpdateOrderStatus(string strSettingValue)
        {
            // A null setting is treated as empty. For example, " A, ,B " gives ["A", "B"], because
            // items are trimmed and blank ones dropped.
            List<string> lstStatus = new List<string>();
            foreach (string strItem in (strSettingValue ?? "").Split(','))
            {
                string strStatus = strItem.Trim();
                if (strStatus != "")
                {
                    lstStatus.Add(strStatus);
                }
            }
            return lstStatus;
        }

        /// <summary>
        /// taobao.trades.sold.get 的 XML 转为交易对象队列（error_response 时不加任何交易）
        /// </summary>
        public static List<TaoBao.Model.Trade> XMLToTradeList(WebshopToStorage storage, string strXml, List<string> lstState,
            ref List<TaoBao.Model.Trade> lstTrade)
        {
            // Trades are read only from trade elements under trades directly below the root. An
            // error_response root has no such children, so nothing is added.
            XDocument xDoc = XDocument.Parse(strXml);
            foreach (XElement item in xDoc.Root.Elements("trades").Elements("trade"))
            {
                TaoBao.Model.Trade trade = new TaoBao.Model.Trade();
                trade.SellerNick = parser.NullColumnString(item.Element("seller_nick"));
                trade.BuyerNick = parser.NullColumnString(item.Element("buyer_nick"));
                trade.Title = parser.NullColumnString(item.Element("title"));
                trade.Type = parser.NullColumnString(item.Element("type"));
                trade.CreatedTime = parser.NullColumnDate(item.Element("created"));
                trade.TId = parser.NullColumnLong(item.Element("tid"));
                trade.IsSellerRate = parser.NullColumnBool(item.Element("seller_rate"));
                trade.IsBuyerRate = parser.NullColumnBool(item.Element("buyer_rate"));
                trade.Status = parser.NullColumnString(item.Element("status"));
                trade.Payment = parser.NullColumnDouble(item.Element("payment"));
                trade.DiscountFee = parser.NullColumnDouble(item.Element("discount_fee"));
                trade.AdjustFee = parser.NullColumnDouble(item.Element("adjust_fee"));
                trade.PostFee = parser.NullColumnDouble(item.Element("post_fee"));
                trade.TotalFee = parser.NullColumnDouble(item.Element("total_fee"));
                trade.PayTime = parser.NullColumnDate(item.Element("pay_time"));
                trade.EndTime = parser.NullColumnDate(item.Element("end_time"));
                trade.ModifyTime = parser.NullColumnDate(item.Element("modified"));
                trade.ConsignTime = parser.NullColumnDate(item.Element("consign_time"));
                trade.ReceivedPayment = parser.NullColumnDouble(item.Element("received_payment"));
                trade.CommissionFee = parser.NullColumnDouble(item.Element("commission_fee"));
                trade.NumiId = parser.NullColumnLong(item.Element("num_iid"));
                trade.Num = parser.NullColumnInt(item.Element("num"));
                trade.Price = parser.NullColumnDouble(item.Element("price"));
                trade.CodFee = parser.NullColumnDouble(item.Element("cod_fee"));
                trade.CodStatus = parser.NullColumnString(item.Element("cod_status"));
                trade.ShippingType = parser.NullColumnString(item.Element("shipping_type"));
                trade.ReceiverName = parser.NullColumnString(item.Element("receiver_name"));
                trade.ReceiverState = parser.NullColumnString(item.Element("receiver_state"));
                trade.ReceiverCity = parser.NullColumnString(item.Element("receiver_city"));
                trade.ReceiverDistrict = parser.NullColumnString(item.Element("receiver_district"));
                trade.ReceiverAddress = parser.NullColumnString(item.Element("receiver_address"));
                trade.ReceiverZip = parser.NullColumnString(item.Element("receiver_zip"));
                trade.ReceiverMobile = parser.NullColumnString(item.Element("receiver_mobile"));
                trade.ReceiverPhone = parser.NullColumnString(item.Element("receiver_phone"));
                // WebshopID comes from the shop record, not the XML, which ties each trade to the
                // shop it was fetched for.
                trade.WebshopID = storage.WebshopID;
                trade.orders = new List<WebOrder>();
                foreach (XElement orderItem in item.Elements("orders").Elements("order"))
                {
                    WebOrder order = new WebOrder();
                    order.Title = parser.NullColumnString(orderItem.Element("title"));
                    order.Price = parser.NullColumnDouble(orderItem.Element("price"));
                    order.Num = parser.NullColumnInt(orderItem.Element("num"));
                    order.NumIId = parser.NullColumnLong(orderItem.Element("num_iid"));
                    order.SkuId = parser.NullColumnString(orderItem.Element("sku_id"));
                    order.RefundStatus = parser.NullColumnString(orderItem.Element("refund_status"));
                    order.Status = parser.NullColumnString(orderItem.Element("status"));
                    order.OID = parser.NullColumnLong(orderItem.Element("oid"));
                    order.TotalFee = parser.NullColumnDouble(orderItem.Element("total_fee"));
                    order.Payment = parser.NullColumnDouble(orderItem.Element("payment"));
                    order.DiscountFee = parser.NullColumnDouble(orderItem.Element("discount_fee"));
                    order.AdjustFee = parser.NullColumnDouble(orderItem.Element("adjust_fee"));
                    order.SkuProperties = parser.NullColumnString(orderItem.Element("sku_properties_name"));
                    order.ItemMealName = parser.NullColumnString(orderItem.Element("item_meal_name"));
                    order.IsBuyerRate = parser.NullColumnBool(orderItem.Element("buyer_rate"));
                    order.IsSellerRate = parser.NullColumnBool(orderItem.Element("seller_rate"));
                    order.OuterIID = parser.NullColumnString(orderItem.Element("outer_iid"));
                    order.OuterSkuId = parser.NullColumnString(orderItem.Element("outer_sku_id"));
                    order.RefundID = parser.NullColumnLong(orderItem.Element("refund_id"));
                    order.SellerType = parser.NullColumnString(orderItem.Element("seller_type"));
                    // Each order copies the trade's id, nicks, type and dates, so an order can be
                    // stored without its parent object.
                    order.TradeId = trade.TId;
                    order.SellerNick = trade.SellerNick;
                    order.BuyerNick = trade.BuyerNick;
                    order.Type = trade.Type;
                    order.CreatedTime = trade.CreatedTime;
                    order.ModifyTime = trade.ModifyTime;
                    trade.orders.Add(order);
                }
                // A null lstState accepts every trade. Otherwise only trades whose status appears
                // in the list with exact case are appended. The orders are built before this check
                // either way.
                if (lstState == null || lstState.Contains(trade.Status))
                {
                    lstTrade.Add(trade);
                }
            }
            // Returns the same list that was passed by ref, with new trades appended after any it
            // already held.
            return lstTrade;
        }
        #endregion

        #region 商品、类目、属性
        /// <summary>
        /// 在售商品转为网店商品（每个商品追加一条）
        /// </summary>
        public static void OnsaleWebshopGoodsToList(WebshopToStorage storage, List<Item> lstItem, ref List<WebshopGoods> lstWebshopGoods)
        {
            // A null item list leaves lstWebshopGoods unchanged.
            if (lstItem == null)
            {
                return;
            }
            foreach (Item item in lstItem)
            {
                WebshopGoods goods = new WebshopGoods();
                // FillGoods sets the fields that this method and the item-detail overload share.
                // The fields below are filled only here.
                FillGoods(item, goods);
                goods.PropsName = item.PropsName;
                goods.PromotedService = item.PromotedService;
                goods.Desc = item.Desc;
                goods.IsTaobao = item.IsTaobao;
                goods.IsEx = item.IsEx;
                goods.IsTiming = item.IsTiming;
                goods.Is_3d = item.Is3D;
                goods.Score = item.Score;
                goods.Volume = item.Volume;
                goods.OneStation = item.OneStation;
                goods.SecondKill = item.SecondKill;
                goods.Auto_fill = item.AutoFill;
                goods.Violation = item.Violation;
                goods.CreatedTime = item.Created;
                goods.IsPrepay = item.IsPrepay;
                goods.WapDesc = item.WapDesc;
                goods.WapDetailURL = item.WapDetailUrl;
                goods.CodPostageID = item.CodPostageId;
                goods.SellPromise = item.SellPromise;
                goods.WebshopID = storage.WebshopID;
                // Goods are appended after any already in the list. OnSaleWebshopGoodsToList later
                // addresses entries by their position in this list.
                lstWebshopGoods.Add(goods);
            }
        }

        /// <summary>
        /// 用 item.get 取回的商品详情更新队列中第 index 个商品
        /// </summary>
        public static void OnSaleWebshopGoodsToList(Item item, int index, ref List<WebshopGoods> lstWebshopGoods)
        {
            // Overwrites only the shared fields of the existing entry at index, so the fields set
            // by OnsaleWebshopGoodsToList stay as they were. An index outside the list throws
            // ArgumentOutOfRangeException.
            FillGoods(item, lstWebshopGoods[index]);
        }

        /// <summary>
        /// item.get 与 items.onsale.get 共有的字段
        /// </summary>
        private static void FillGoods(Item item, WebshopGoods goods)
        {
            goods.DetailURL = item.DetailUrl;
            goods.Numiid = item.NumIid;
            goods.Title = item.Title;
            goods.Nick = item.Nick;
            goods.Type = item.Type;
            goods.CID2 = item.Cid;
            goods.SellerCIDs = item.SellerCids;
            goods.Props = item.Props;
            goods.InputPIDs = item.InputPids;
            goods.InputStr = item.InputStr;
            goods.Num = item.Num;
            goods.Validthru = item.ValidThru;
            goods.ListTime = item.ListTime;
            goods.DelistTime = item.DelistTime;
            goods.StuffStatus = item.StuffStatus;
            goods.Price = item.Price;
            goods.PostFee = item.PostFee;
            goods.ExpressFee = item.ExpressFee;
            goods.EmsFee = item.EmsFee;
            goods.HasDiscount = item.HasDiscount;
            goods.FreightPayer = item.FreightPayer;
            goods.HasInvoice = item.HasInvoice;
            goods.HasWarranty = item.HasWarranty;
            goods.HasShowCase = item.HasShowcase;
            goods.ModifiedTime = item.Modified;
            goods.Increment = item.Increment;
            goods.ApproveStatus = item.ApproveStatus;
            goods.PostageID = item.PostageId;
            goods.ProductID = item.ProductId;
            goods.AuctionPoint = item.AuctionPoint;
            goods.PropertyAlias = item.PropertyAlias;
            goods.OuterID = item.OuterId;
            goods.IsVirtual = item.IsVirtual;
        }

        /// <summary>
        /// Taxonomy categories carry only an id and a name. A null input gives an empty list.
        /// </summary>
        public static List<WebshopGoodsCatalog> WebshopGoodsCatalogToList(WebshopToStorage storage, List<ItemCat> lstItemCat)
        {
            List<WebshopGoodsCatalog> lstCatalog = new List<WebshopGoodsCatalog>();
            foreach (ItemCat itemCat in lstItemCat ?? new List<ItemCat>())
            {
                WebshopGoodsCatalog catalog = NewCatalog(storage, itemCat.Cid, itemCat.Name);
                lstCatalog.Add(catalog);
            }
            return lstCatalog;
        }

        /// <summary>
        /// Shop categories also record the parent id, narrowed to int, and the parent flag. A null
        /// input gives an empty list.
        /// </summary>
        public static List<WebshopGoodsCatalog> WebshopGoodsCatalogToList(WebshopToStorage storage, List<ShopCat> lstShopCat)
        {
            List<WebshopGoodsCatalog> lstCatalog = new List<WebshopGoodsCatalog>();
            foreach (ShopCat shopCat in lstShopCat ?? new List<ShopCat>())
            {
                WebshopGoodsCatalog catalog = NewCatalog(storage, shopCat.Cid, shopCat.Name);
                catalog.ParentCid = (int)shopCat.ParentCid;
                catalog.Is_parent = shopCat.IsParent;
                lstCatalog.Add(catalog);
            }
            return lstCatalog;
        }

        /// <summary>
        /// Holds the part common to both catalog kinds. The shop id and website come from storage.
        /// </summary>
        private static WebshopGoodsCatalog NewCatalog(WebshopToStorage storage, long lCid, string strName)
        {
            WebshopGoodsCatalog catalog = new WebshopGoodsCatalog();
            catalog.WebshopID = storage.WebshopID;
            catalog.WebshopWebSite = storage.WebshopWebSite;
            catalog.Cid = lCid;
            catalog.Cat_name = strName;
            return catalog;
        }

        /// <summary>
        /// item_prop 表（pid、name）转为属性名队列
        /// </summary>
        public static List<WebAttrName> WebAttrNameToList(long lCid, DataTable dt)
        {
            List<WebAttrName> lstWebAttrName = new List<WebAttrName>();
            // Testing dt for null in the loop condition makes both a null and an empty table give
            // an empty list. The table readers below use the same loop.
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                WebAttrName attrName = new WebAttrName();
                // Every attribute gets the same category id, cast to int. A missing pid becomes 0.
                attrName.Cid = (int)lCid;
                attrName.Pid = parser.NullColumnInt(dt, i, "pid") ?? 0;
                attrName.Prop_name = parser.NullColumnString(dt, i, "name");
                lstWebAttrName.Add(attrName);
            }
            return lstWebAttrName;
        }
        #endregion

        #region DataTable 转实体
        public static List<SynchSettingTime> ConvertSettingTimeToList(DataTable dt)
        {
            List<SynchSettingTime> lstSettingTime = new List<SynchSettingTime>();
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                SynchSettingTime settingTime = new SynchSettingTime();
                // The type and interval are assigned without a fallback, so an empty cell stays
                // null rather than becoming 0.
                settingTime.SynchType = parser.NullColumnInt(dt, i, "FSynchType");
                settingTime.Interval = parser.NullColumnInt(dt, i, "FInterval");
                settingTime.IntervalUnit = parser.NullColumnString(dt, i, "FIntervalUnit");
                settingTime.DateBeginTime = parser.NullColumnDate(dt, i, "FBeginTime");
                settingTime.DateEndTime = parser.NullColumnDate(dt, i, "FEndTime");
                lstSettingTime.Add(settingTime);
            }
            return lstSettingTime;
        }

        public static List<SynchSetting> ConvertSettingToList(DataTable dt)
        {
            List<SynchSetting> lstSetting = new List<SynchSetting>();
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                SynchSetting setting = new SynchSetting();
                // Only FID falls back to 0 when empty. The name, value and description pass
                // through as strings.
                setting.Id = parser.NullColumnInt(dt, i, "FID") ?? 0;
                setting.SettingName = parser.NullColumnString(dt, i, "FSettingName");
                setting.SettingValue = parser.NullColumnString(dt, i, "FSettingValue");
                setting.Desc = parser.NullColumnString(dt, i, "FDesc");
                lstSetting.Add(setting);
            }
            return lstSetting;
        }

        /// <summary>
        /// 仓存与网上店铺；if EXISTS 批处理没有结果集时 dt 为空表或 null
        /// </summary>
        public static List<WebshopToStorage> ConvertStorageToList(DataTable dt)
        {
            List<WebshopToStorage> lstStorage = new List<WebshopToStorage>();
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                WebshopToStorage storage = new WebshopToStorage();
                storage.Id = parser.NullColumnInt(dt, i, "FID") ?? 0;
                storage.Storage = parser.NullColumnString(dt, i, "FStorage");
                storage.WebshopID = parser.NullColumnString(dt, i, "FWebshopID");
                storage.WebshopName = parser.NullColumnString(dt, i, "FWebshopName");
                storage.WebshopWebSite = parser.NullColumnString(dt, i, "FWebshopWebsite");
                storage.LoginName = parser.NullColumnString(dt, i, "FLoginName");
                // FLoginName and FPwd later serve as app key and app secret in GetInstance, and
                // FSessionKey as the API session.
                storage.Password = parser.NullColumnString(dt, i, "FPwd");
                storage.SessionKey = parser.NullColumnString(dt, i, "FSessionKey");
                lstStorage.Add(storage);
            }
            return lstStorage;
        }

        /// <summary>
        /// products.get 的 product 表转为网店产品
        /// </summary>
        public static List<WebshopProduct> ConvertGoodsToList(WebshopToStorage storage, DataTable dt)
        {
            List<WebshopProduct> lstProduct = new List<WebshopProduct>();
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                WebshopProduct product = new WebshopProduct();
                // The column names match the product XML element names, as produced by
                // CXmlToDataSet with table name product.
                product.Product_id = parser.NullColumnLong(dt, i, "product_id");
                product.Outer_id = parser.NullColumnString(dt, i, "outer_id");
                product.Tsc = parser.NullColumnString(dt, i, "tsc");
                product.Name = parser.NullColumnString(dt, i, "name");
                product.CreatedTime = parser.NullColumnDate(dt, i, "created");
                product.ModifiedTime = parser.NullColumnDate(dt, i, "modified");
                product.Cid = parser.NullColumnInt(dt, i, "cid");
                product.Cat_name = parser.NullColumnString(dt, i, "cat_name");
                product.Props = parser.NullColumnString(dt, i, "props");
                product.Props_str = parser.NullColumnString(dt, i, "props_str");
                product.Binds = parser.NullColumnString(dt, i, "binds");
                product.Binds_str = parser.NullColumnString(dt, i, "binds_str");
                product.Sale_props = parser.NullColumnString(dt, i, "sale_props");
                product.Sale_props_str = parser.NullColumnString(dt, i, "sale_props_str");
                product.Customer_props = parser.NullColumnString(dt, i, "customer_props");
                product.Property_alias = parser.NullColumnString(dt, i, "property_alias");
                product.Price = parser.NullColumnDouble(dt, i, "price");
                product.Shop_price = parser.NullColumnDouble(dt, i, "shop_price");
                product.Standard_price = parser.NullColumnDouble(dt, i, "standard_price");
                product.Desc = parser.NullColumnString(dt, i, "desc");
                product.Status = parser.NullColumnInt(dt, i, "status");
                // Sale_num alone defaults to 0. The other numeric fields stay nullable.
                product.Sale_num = parser.NullColumnInt(dt, i, "sale_num") ?? 0;
                product.Vertical_market = parser.NullColumnInt(dt, i, "vertical_market");
                product.Webshop_id = storage.WebshopID;
                lstProduct.Add(product);
            }
            return lstProduct;
        }
        #endregion

        #region 转换为 K3 网上订单
        /// <summary>
        /// 交易转为网上订单单据头；strResult 为 -1..-4 时转换失败（已写日志）
        /// </summary>
        public static WebSaleOrder ConvertToWebSaleOrder(WebshopToStorage storage, TaoBao.Model.Trade trade, int iOrderID,
            string strBillNo, ref string strResult)
        {
            WebSaleOrder saleOrder = new WebSaleOrder();
            string strTID = trade.TId.ToString();
            // The order date falls back to the current time when the trade has no creation time.
            saleOrder.FOrderDate = trade.CreatedTime ?? DateTime.Now;
            saleOrder.FBuyerNick = trade.BuyerNick;
            saleOrder.FBuyerName = trade.ReceiverName;
            saleOrder.FConsignee = trade.ReceiverName;
            saleOrder.FTelephone = trade.ReceiverPhone;
            saleOrder.FMobile = trade.ReceiverMobile;
            saleOrder.FZipCode = trade.ReceiverZip;
            saleOrder.FDeliveryAddress = trade.ReceiverAddress;
            saleOrder.FBuyerMessage = trade.Buyer_message;
            saleOrder.FSellerMessage = trade.Seller_Memo;
            saleOrder.FSiteOrderDate = trade.CreatedTime;
            saleOrder.FSitePayDate = trade.PayTime;
            saleOrder.FSiteEndDate = trade.EndTime;
            saleOrder.FSiteModifydate = trade.ModifyTime;
            saleOrder.FModifydate = trade.ModifyTime;
            //网上销售订单字段对应设置
            foreach (PropertyInfo pi in typeof(WebSaleOrder).GetProperties())
            {
                // For each public property of WebSaleOrder, TaoBaoDAL looks up the configured
                // field mapping by property name and may set strResult. Any non-empty value it
                // returns overwrites what was assigned from the trade above, so those assignments
                // act only as defaults.
                object objValue = TaoBaoDAL.GetOrderValue(storage, strTID, pi.Name, ref strResult);
                // On the first result code from -1 to -4, the partly filled order is returned at
                // once. The identity, stock, area and amount fields below are then never set, so
                // the caller must test strResult before using the order.
                if (IsConvertError(strResult))
                {
                    return saleOrder;
                }
                SetValue(saleOrder, pi, objValue);
            }
            // These identity fields are assigned after the mapping loop, so they always replace
            // any mapped value.
            saleOrder.FID = iOrderID;
            saleOrder.FOrderID = strBillNo;
            saleOrder.FSiteOrderID = strTID;
            saleOrder.FWebshopID = storage.WebshopID;
            saleOrder.FCreatedate = DateTime.Now;
            saleOrder.FStockID = TaoBaoDAL.GetStorageIDByFumber(storage.Storage);
            // Area ids are resolved level by level, each lookup scoped to the parent found before
            // it: province at level 2 under parent 1, city at level 3 under the province id, and
            // district at level 4 under the city id.
            int iProvince = TaoBaoDAL.GetAreaIDFromName(trade.ReceiverState, 2, "1");
            int iCity = TaoBaoDAL.GetAreaIDFromName(trade.ReceiverCity, 3, iProvince.ToString());
            int iDistrict = TaoBaoDAL.GetAreaIDFromName(trade.ReceiverDistrict, 4, iCity.ToString());
            saleOrder.FDeliveryProvince = iProvince.ToString();
            saleOrder.FDeliveryCity = iCity.ToString();
            saleOrder.FDeliveryDistrict = iDistrict.ToString();
            // The default logistics company depends on the three area ids just stored as strings.
            // Its name is then looked up by that company id.
            saleOrder.FLogisticsID = TaoBaoDAL.GetDefaultExpressCompanyIDFromAddress(saleOrder.FDeliveryProvince, saleOrder.FDeliveryCity, saleOrder.FDeliveryDistrict);
            saleOrder.FLogisticsComp = TaoBaoDAL.GetExpressCompanyByID(saleOrder.FLogisticsID.ToString());
            DataTable dtTrade = TaoBaoDAL.GetValueFromTrade(trade.TId);
            // When a trade table exists, its first row supplies the paid amount (reused as the
            // Alipay amount), the original total and the freight. Otherwise these amounts keep
            // their mapped or default values.
            if (dtTrade != null)
            {
                saleOrder.FAmount = Convert.ToDecimal(dtTrade.Rows[0]["FPayment"]);
                saleOrder.FalipayAmount = saleOrder.FAmount;
                saleOrder.FAmountOld = Convert.ToDecimal(dtTrade.Rows[0]["FTotalFee"]);
                saleOrder.FTotalFreight = Convert.ToDecimal(dtTrade.Rows[0]["FPostfee"]);
                saleOrder.FBuyerFreightOld = saleOrder.FTotalFreight;
            }
            // The discount is read from the first row of the order table only.
            DataTable dtOrder = TaoBaoDAL.GetValueFromOrder(trade.TId);
            if (dtOrder != null)
            {
                saleOrder.FDiscountFee = Convert.ToDecimal(dtOrder.Rows[0]["FDiscountFee"]);
            }
            return saleOrder;
        }

        /// <summary>
        /// 子订单转为网上订单分录；运费记在最后一条分录上
        /// </summary>
        public static WebSaleOrderEntry ConvertToWebSaleOrderEntry(WebshopToStorage storage, TaoBao.Model.Trade trade, WebOrder webOrder,
            int iOrderID, int iEntryNo, string strBillNo, ref string strResult, bool bLastEntry)
        {
            WebSaleOrderEntry entry = new WebSaleOrderEntry();
            string strTID = trade.TId.ToString();
            string strOID = webOrder.OID.ToString();
            // The status, meal name, refund id, messages and modify date are defaults that the
            // mapping loop below may overwrite.
            entry.FStatus = webOrder.Status;
            entry.FMealName = webOrder.ItemMealName;
            entry.FRefundID = webOrder.RefundID.ToString();
            entry.FBuyerMessage = trade.Buyer_message;
            entry.FSellerMessage = trade.Seller_Memo;
            entry.FModifydate = webOrder.ModifyTime;
            //网上销售订单字段对应设置（分录）
            foreach (PropertyInfo pi in typeof(WebSaleOrderEntry).GetProperties())
            {
                // Uses the same per-property mapping as the header, but keyed by sub-order id and
                // trade id and also given the entry number.
                object objValue = TaoBaoDAL.GetOrderEntryValue(storage, strOID, strTID, pi.Name, ref strResult, iEntryNo);
                // On a result code from -1 to -4, the partly filled entry is returned at once.
                if (IsConvertError(strResult))
                {
                    return entry;
                }
                SetValue(entry, pi, objValue);
            }
            //网店商品对应设置
            object objItemID = TaoBaoDAL.GetMaterielValue(storage, strTID, webOrder.NumIId.ToString(), webOrder.SkuId,
                webOrder.Title, TaoBaoDAL.GetHasSKUFlag(), ref strResult);
            // The material lookup uses the item id, SKU id, title and the global has-SKU flag, and
            // it can set its own error code. This check must follow that lookup, because strResult
            // may still hold a non-error value left by the loop.
            if (IsConvertError(strResult))
            {
                return entry;
            }
            // A missing item id becomes 0. FIndex and FEntryID both take the entry number.
            entry.FItemID = parser.NullColumnInt(objItemID) ?? 0;
            entry.FID = iOrderID;
            entry.FIndex = iEntryNo;
            entry.FEntryID = iEntryNo;
            entry.FOrderID = strBillNo;
            entry.FSiteOrderID = strOID;
            entry.FNumID = webOrder.NumIId.ToString();
            // A SKU id for which the parser yields no number gives 0.
            entry.FSKUID = parser.NullColumnLong(webOrder.SkuId) ?? 0;
            entry.FCreatedate = DateTime.Now;
            entry.FStockID = TaoBaoDAL.GetStorageIDByFumber(storage.Storage);
            entry.FUnitID = TaoBaoDAL.GetUnitIDByWeborder(storage.WebshopID, webOrder.NumIId);
            // The unit rate converts the quantity and price. Quantity is divided by the rate and
            // price multiplied by it, so their product is kept: 12 pieces at 10 with rate 6 become
            // quantity 2 at price 60, both totalling 120. A missing Num or Price counts as 0.
            double dRate = TaoBaoDAL.GetRateFromItenID(entry.FUnitID);   //单位换算率
            entry.FQuantity = (decimal)((webOrder.Num ?? 0) / dRate);
            entry.FPrice = (decimal)((webOrder.Price ?? 0) * dRate);
            // The amount and discount are read back from ICWebOrder by trade id and entry number,
            // not computed from quantity and price.
            entry.FAmount = (decimal)TaoBaoDAL.GetValueFromICWebOrder("FPayment", trade.TId, iEntryNo.ToString());
            entry.FDiscountFee = (decimal)TaoBaoDAL.GetValueFromICWebOrder("FDiscountFee", trade.TId, iEntryNo.ToString());
            // Freight is set only on the entry the caller flags as last, so the trade's post fee
            // is counted once per order. It is 0 when no trade row is found.
            if (bLastEntry)
            {
                DataTable dtTrade = TaoBaoDAL.GetValueFromTrade(trade.TId);
                entry.FBuyerFreight = dtTrade == null ? 0 : Convert.ToDecimal(dtTrade.Rows[0]["FPostfee"]);
            }
            return entry;
        }

        private static bool IsConvertError(string strResult)
        {
            // Only the exact strings "-1", "-2", "-3" and "-4" count as failure. Null, empty or
            // any other code lets the conversion continue.
            return strResult == "-1" || strResult == "-2" || strResult == "-3" || strResult == "-4";
        }

        /// <summary>
        /// 按属性类型赋值，空值不赋
        /// </summary>
        private static void SetValue(object obj, PropertyInfo pi, object objValue)
        {
            // A value whose string form is empty is skipped, as is a read-only property, so the
            // property keeps its earlier value.
            string strValue = parser.NullColumnString(objValue);
            if (strValue == "" || !pi.CanWrite)
            {
                return;
            }
            // A nullable property is converted to its underlying type. For example, an int?
            // property receiving "15" gets 15.
            Type type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
            if (type == typeof(bool))
            {
                // For booleans, only "1" or any casing of "true" give true. Every other non-empty
                // text, such as "0" or "yes", sets false.
                pi.SetValue(obj, strValue == "1" || strValue.Equals("true", StringComparison.OrdinalIgnoreCase), null);
            }
            else
            {
                // Other types go through Convert.ChangeType, which parses strings with the current
                // culture, so date and decimal formats depend on the machine's settings. Text that
                // cannot be parsed throws.
                pi.SetValue(obj, Convert.ChangeType(strValue, type), null);
            }
        }
        #endregion
    }
}
