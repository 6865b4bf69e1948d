/*
 * Downloads shop data from the Taobao Open Platform for one shop-to-warehouse mapping and hands it
 * to TaoBaoDAL to be saved in the ERP database. Each download gets a client from
 * TaoBaoConverter.GetInstance and executes a request with storage.SessionKey. It carries on only
 * when TaoBaoConverter.XmlError accepts the response body. UpdateGoodsInfoToERP drives the full
 * pass in this order: on-sale goods, the categories of those goods, property names, property
 * values and then SKUs, each list split into PAGE_COUNT slices run through delegates. Most methods
 * log an exception and rethrow it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Xml;
using KingDee.K3Common;
using TaoBao.Model;
using Top.Api;
using Top.Api.Domain;
using Top.Api.Request;
using Top.Api.Response;

namespace DownloadWebShopData
{
    public class DownloadWebShopData : IDownloadWebShopData
    {
        /// <summary>
        /// These delegate signatures match the paged methods below, so each page can be started
        /// with BeginInvoke and finished with EndInvoke; for GetGoodsHandler, EndInvoke also copies
        /// the ref parameters back to the caller.
        /// </summary>
        private delegate List<Sku> DownloadSkuInfoHandler(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoods> lstWebshopGoods);
        private delegate void DownloadWebInfoHandler(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoodsCatalog> lstWebshopCatalog);
        private delegate void GetGoodsHandler(WebshopToStorage storage, string sessionKey, ITopClient topClient, ref ItemsOnsaleGetRequest req, ref ItemsOnsaleGetResponse response, int iPageSize, ref List<WebshopGoods> lstWebshopGoods, int iPageNo);

        /// <summary>
        /// Number of slices each list or result set is split into; the page size is the item count
        /// divided by this, rounded up.
        /// </summary>
        private const int PAGE_COUNT = 5;

        /// <summary>
        /// Holds the goods list from the most recent on-sale download, set by the three Update
        /// methods. DownloadGoodsCatalog reads it to decide which categories to fetch and returns
        /// an empty list while it is null or empty.
        /// </summary>
        private List<WebshopGoods> m_lstWebGoods;
        /// <summary>
        /// Shared by every instance. It is created lazily, and its name is chosen by whichever of
        /// GetGoodsByThread or DownloadGoodsCatalog reaches it first; after that, both methods lock
        /// this same object.
        /// </summary>
        private static Mutex mutex;
        /// <summary>
        /// Parsed with DateTime.Parse each time it is passed as the time argument of the
        /// property-value downloads.
        /// </summary>
        private readonly string _PROPSDATE = "2005-01-01 00:00:00";
        private static Parser parser = new Parser();

        public DownloadWebShopData()
        {
        }

        // 获取网店与仓库的对应关系
        public List<WebshopToStorage> GetWebShopToStorage(int mode)
        {
            return TaoBaoDAL.GetWebshopToStorages(mode);
        }

        //下载产品
        public void DownloadProducts(WebshopToStorage storage)
        {
            try
            {
                // Makes one unpaged call for the seller named by storage.LoginName. The product
                // rows are taken from the "product" elements of the raw XML body as a DataTable
                // and passed whole to UpdateProductsToERP.
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                ProductsGetRequest req = new ProductsGetRequest();
                req.Fields = "product_id,outer_id,tsc,name,created,modified,cid,cat_name,props,props_str,binds,binds_str,sale_props,sale_props_str,desc,customer_props,property_alias,price,shop_price,standard_price,desc,status,sale_num,vertical_market";
                req.Nick = storage.LoginName;
                ProductsGetResponse response = client.Execute<ProductsGetResponse>(req, storage.SessionKey);
                if (TaoBaoConverter.XmlError(response.Body, storage))
                {
                    DataTable dtProduct = TaoBaoConverter.CXmlToDataSet(response.Body, "product");
                    TaoBaoDAL.UpdateProductsToERP(storage, dtProduct);
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadProducts:" + ex.Message);
                throw;
            }
        }

        //下载网店商品信息、类目、属性名、属性值及SKU
        public void UpdateGoodsInfoToERP(WebshopToStorage storage)
        {
            try
            {
                Log.Write("UpdateGoodsInfoToERP 开始下载网店商品信息、类目、属性名、属性值");
                // Must run before DownloadGoodsCatalog, which builds its category list from
                // m_lstWebGoods, so the categories fetched are only those of goods currently on
                // sale.
                m_lstWebGoods = DownloadOnSaleWebshopGoods(storage);
                List<WebshopGoodsCatalog> lstCatalog = DownloadGoodsCatalog(storage);
                TaoBaoDAL.GetWebshopGoodsCatalog(lstCatalog);

                Log.Write("DownloadWebAttrName 开始从淘宝获取所有的类目属性名,并保存至数据库");
                // Example: 23 categories give ceil(23 / 5) = 5, so pages 1 to 5 cover indices 0-4,
                // 5-9, 10-14, 15-19 and 20-22, the last one clipped by Math.Min in the paged
                // method. With no categories the size is 0 and every page loop is empty.
                int iPageSize = (int)Math.Ceiling((float)lstCatalog.Count / PAGE_COUNT);
                DownloadWebInfoHandler attrNameHandler = new DownloadWebInfoHandler(DownloadWebAttrName);
                IAsyncResult[] attrNameResults = new IAsyncResult[PAGE_COUNT];
                for (int page = 1; page <= PAGE_COUNT; page++)
                {
                    attrNameResults[page - 1] = attrNameHandler.BeginInvoke(page, iPageSize, storage, lstCatalog, null, null);
                    // EndInvoke waits for the page just started before the loop begins the next
                    // one, so the five pages run one after another. An exception in a page
                    // surfaces here and stops the remaining pages.
                    attrNameHandler.EndInvoke(attrNameResults[page - 1]);
                }

                // Runs after the name pass. Each value request is made per property id, and those
                // ids are read from the database through GetPIDFromTable rather than taken from
                // the name download.
                Log.Write("DownloadWebAttrValue 开始从淘宝获取所有的类目属性值,并保存至数据库");
                DownloadWebInfoHandler attrValueHandler = new DownloadWebInfoHandler(DownloadWebAttrValue);
                IAsyncResult[] attrValueResults = new IAsyncResult[PAGE_COUNT];
                for (int page = 1; page <= PAGE_COUNT; page++)
                {
                    attrValueResults[page - 1] = attrValueHandler.BeginInvoke(page, iPageSize, storage, lstCatalog, null, null);
                    attrValueHandler.EndInvoke(attrValueResults[page - 1]);
                }

                Log.Write("DownloadSkuInfo 开始从淘宝获取所有的Sku值,并保存至数据库");
                // The page size is recomputed from the goods count because this pass slices goods,
                // not categories. The SKU lists returned through EndInvoke are not kept here; the
                // private DownloadSkuInfo overload saves SKUs as it fetches them.
                iPageSize = (int)Math.Ceiling((float)m_lstWebGoods.Count / PAGE_COUNT);
                DownloadSkuInfoHandler skuHandler = new DownloadSkuInfoHandler(DownloadSkuInfo);
                IAsyncResult[] skuResults = new IAsyncResult[PAGE_COUNT];
                for (int page = 1; page <= PAGE_COUNT; page++)
                {
                    skuResults[page - 1] = skuHandler.BeginInvoke(page, iPageSize, storage, m_lstWebGoods, null, null);
                    skuHandler.EndInvoke(skuResults[page - 1]);
                }
            }
            catch (Exception ex)
            {
                Log.Write("UpdateGoodsInfoToERP:" + ex.Message);
                throw;
            }
        }

        //只下载网店商品信息
        public void UpdateOnlyGoodsInfoToERP(WebshopToStorage storage)
        {
            try
            {
                Log.Write("UpdateOnlyGoodsInfoToERP 开始下载网店商品信息");
                // Refreshes only the goods and m_lstWebGoods; categories, properties and SKUs are
                // left as they were.
                m_lstWebGoods = DownloadOnSaleWebshopGoods(storage);
            }
            catch (Exception ex)
            {
                Log.Write("UpdateOnlyGoodsInfoToERP:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Works goods by goods. Categories are fetched once; then, for every goods item, its SKUs
        /// and the property names and values of its CID2 category are downloaded and passed,
        /// together with the category list, to GetOnSaleWebshopGoodsAttr. That costs one SKU call,
        /// one name call and one value call per item.
        /// </summary>
        public void UpdateGoodsToERP(WebshopToStorage storage, string sessionKey)
        {
            try
            {
                List<WebshopGoods> lstGoods = m_lstWebGoods = DownloadOnSaleWebshopGoods(storage);
                List<WebshopGoodsCatalog> lstCatalog = DownloadGoodsCatalog(storage);
                List<Sku> lstSku;
                List<WebAttrName> lstAttrName;
                List<PropValue> lstAttrValue;
                foreach (WebshopGoods goods in lstGoods)
                {
                    // A fresh list for each goods item, so SKUs from earlier items are not passed
                    // on.
                    lstSku = new List<Sku>();
                    DownloadSkuInfo(storage, goods.Numiid, ref lstSku);
                    lstAttrName = DownloadWebAttrNameList(storage, goods.CID2);
                    // An empty pvs leaves Pvs unset, so all values of the category are requested;
                    // a CID2 of 0 gives an empty list without any call.
                    lstAttrValue = DownloadWebAttrValueList(storage, goods.CID2, "", DateTime.Parse(_PROPSDATE));
                    TaoBaoDAL.GetOnSaleWebshopGoodsAttr(goods, lstSku, lstCatalog, lstAttrName, lstAttrValue);
                }
            }
            catch (Exception ex)
            {
                Log.Write("UpdateGoodsToERP:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sets the field list for the on-sale goods request. The page number and size are applied
        /// only when both are positive; the call with 0, 0 builds the first, unpaged request, used
        /// just to read total_results. Because req is reused, a later call with zeros would keep
        /// the earlier page settings.
        /// </summary>
        private static void OnsaleGetPageRequest(ref ItemsOnsaleGetRequest req, int iPageSize, int iPageNo)
        {
            req.Fields = "detail_url,num_iid,title,nick,type,props_name,promoted_service,cid,seller_cids,props,input_pids,input_str,desc,\r\n"
                + "                              pic_url,num,valid_thru,list_time,delist_time,stuff_status,price,post_fee,express_fee,ems_fee,has_discount,\r\n"
                + "                              freight_payer,has_invoice,has_warranty,has_showcase,modified,increment,approve_status,postage_id,product_id,\r\n"
                + "                              auction_point,property_alias,outer_id,is_virtual,is_taobao,is_ex,is_timing,is_3D,score,volume,one_station,second_kill,\r\n"
                + "                              auto_fill,violation,created,is_prepay,ww_status,wap_desc,wap_detail_url,after_sale_id,cod_postage_id,sell_promise";
            if (iPageSize > 0 && iPageNo > 0)
            {
                req.PageNo = iPageNo;
                req.PageSize = iPageSize;
            }
        }

        /// <summary>
        /// Downloads one page of on-sale goods and fills in each item on it with a detail call. It
        /// then appends the page to the shared list under the mutex and saves the page. The API
        /// work stays outside the lock; only the appends are guarded. Because req and response are
        /// ref, the caller sees the last page's request and response after EndInvoke.
        /// </summary>
        private void GetGoodsByThread(WebshopToStorage storage, string sessionKey, ITopClient topClient, ref ItemsOnsaleGetRequest req, ref ItemsOnsaleGetResponse response, int iPageSize, ref List<WebshopGoods> lstWebshopGoods, int iPageNo)
        {
            List<WebshopGoods> lstPageGoods = new List<WebshopGoods>();
            OnsaleGetPageRequest(ref req, iPageSize, iPageNo);
            response = topClient.Execute<ItemsOnsaleGetResponse>(req, storage.SessionKey);
            // An error response or a zero total leaves the page list empty; the empty list is
            // still appended and saved below.
            if (TaoBaoConverter.XmlError(response.Body, storage) && response.TotalResults > 0L)
            {
                TaoBaoConverter.OnsaleWebshopGoodsToList(storage, response.Items, ref lstPageGoods);
                // Runs inside the page call, so every detail request for this page finishes before
                // the page is added to the shared list.
                DownloadAllInfoOfOnSaleWebshopGoods(storage, sessionKey, ref lstPageGoods);
            }

            if (mutex == null)
            {
                mutex = new Mutex(false, "GetGoodsByThread");
            }
            mutex.WaitOne();
            foreach (WebshopGoods goods in lstPageGoods)
            {
                lstWebshopGoods.Add(goods);
            }
            mutex.ReleaseMutex();

            // Runs after the mutex is released and receives only this page's goods, not the
            // accumulated list.
            TaoBaoDAL.GetOnSaleWebshopGoods(lstPageGoods);
        }

        //下载物流公司
        public void DownloadExpress(WebshopToStorage storage)
        {
            // Makes one unpaged call for all logistics companies; the rows come from the
            // "logistics_company" elements. There is no catch here, so failures reach the caller
            // without a log entry.
            ITopClient client = TaoBaoConverter.GetInstance(storage);
            LogisticsCompaniesGetRequest req = new LogisticsCompaniesGetRequest();
            req.Fields = "id,code,name,reg_mail_no";
            LogisticsCompaniesGetResponse response = client.Execute<LogisticsCompaniesGetResponse>(req, storage.SessionKey);
            if (TaoBaoConverter.XmlError(response.Body, storage))
            {
                DataTable dtLogistics = TaoBaoConverter.CXmlToDataSet(response.Body, "logistics_company");
                TaoBaoDAL.SaveLogistics(dtLogistics);
            }
        }

        //下载上架宝贝
        public List<WebshopGoods> DownloadOnSaleWebshopGoods(WebshopToStorage storage)
        {
            ITopClient client = null;
            ItemsOnsaleGetRequest req = null;
            ItemsOnsaleGetResponse response = null;
            XmlDocument xmlDoc = new XmlDocument();
            int iTotalResults = 0;
            int iPageSize = 1;
            // Runs before the try block, so it takes effect whether or not the download below
            // succeeds.
            TaoBaoDAL.SetAllGoodsUnVisible();
            List<WebshopGoods> lstGoods = new List<WebshopGoods>();
            try
            {
                client = TaoBaoConverter.GetInstance(storage);
                req = new ItemsOnsaleGetRequest();
                OnsaleGetPageRequest(ref req, 0, 0);
                Log.Write("DownloadOnSaleWebshopGoods 开始调用   taobao.items.onsale.get 开始保存商品信息到数据库");
                response = client.Execute<ItemsOnsaleGetResponse>(req, storage.SessionKey);
                if (TaoBaoConverter.XmlError(response.Body, storage))
                {
                    xmlDoc.LoadXml(response.Body);
                    XmlNodeList totalNodes = xmlDoc.SelectNodes("items_onsale_get_response/total_results");
                    for (int n = 0; n < totalNodes.Count; n++)
                    {
                        // If several total_results nodes appear, the last one wins; if there are
                        // none, iTotalResults stays 0.
                        iTotalResults = int.Parse(totalNodes.Item(n).InnerText);
                    }
                    // Example: 12 goods give ceil(12 / 5) = 3, so pages 1 to 4 cover the 12 goods
                    // and page 5 asks beyond the last one. With 0 goods the size is 0,
                    // OnsaleGetPageRequest leaves paging unset, and the TotalResults check in each
                    // page skips the page.
                    iPageSize = (int)Math.Ceiling((float)iTotalResults / PAGE_COUNT);

                    GetGoodsHandler handler = new GetGoodsHandler(GetGoodsByThread);
                    IAsyncResult[] results = new IAsyncResult[PAGE_COUNT];
                    for (int page = 1; page <= PAGE_COUNT; page++)
                    {
                        // The same client, request, response and result list are passed through
                        // every page by ref; GetGoodsByThread fills lstGoods, which this method
                        // returns.
                        results[page - 1] = handler.BeginInvoke(storage, storage.SessionKey, client, ref req, ref response, iPageSize, ref lstGoods, page, null, null);
                        handler.EndInvoke(ref req, ref response, ref lstGoods, results[page - 1]);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadOnSaleWebshopGoods 异常:" + ex.Message);
                throw;
            }
            return lstGoods;
        }

        /// <summary>
        /// Makes one item detail call per goods item, requesting fields that include sku, item_img
        /// and prop_img. OnSaleWebshopGoodsToList receives the current index together with the
        /// list, so the loop relies on the list keeping its order and count while it runs.
        /// </summary>
        private void DownloadAllInfoOfOnSaleWebshopGoods(WebshopToStorage storage, string sessionKey, ref List<WebshopGoods> lstWebshopGoods)
        {
            try
            {
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                for (int index = 0; index < lstWebshopGoods.Count; index++)
                {
                    ItemGetRequest req = new ItemGetRequest();
                    req.Fields = "detail_url,num_iid,title,nick,type,cid,seller_cids,props,input_pids,input_str,pic_url,num,valid_thru,list_time,delist_time,\r\n"
                        + "                                            stuff_status,location,price,post_fee,express_fee,ems_fee,has_discount,freight_payer,has_invoice,has_warranty,has_showcase,\r\n"
                        + "                                            modified,increment,approve_status,postage_id,product_id,auction_point,property_alias,item_img,prop_img,sku,video,outer_id,is_virtual";
                    req.NumIid = lstWebshopGoods[index].Numiid;
                    ItemGetResponse response = client.Execute<ItemGetResponse>(req, storage.SessionKey);
                    if (TaoBaoConverter.XmlError(response.Body, storage))
                    {
                        TaoBaoConverter.OnSaleWebshopGoodsToList(response.Item, index, ref lstWebshopGoods);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadAllInfoOfOnSaleWebshopGoods:" + ex.Message);
                throw;
            }
        }

        //下载SKU
        public List<Sku> DownloadSkuInfo(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoods> lstWebshopGoods)
        {
            // Returns the SKUs of the goods in slice iPageNo (counted from 1) of size iPageSize.
            // For example, with 10 goods and a size of 4, page 2 covers indices 4-7 and page 3
            // covers 8-9. A null or empty goods list returns an empty list without any call.
            List<Sku> lstSku = new List<Sku>();
            if (lstWebshopGoods != null && lstWebshopGoods.Count > 0)
            {
                int iEnd = Math.Min(iPageNo * iPageSize, lstWebshopGoods.Count);
                for (int index = (iPageNo - 1) * iPageSize; index < iEnd; index++)
                {
                    DownloadSkuInfo(storage, lstWebshopGoods[index].Numiid, ref lstSku);
                }
            }
            return lstSku;
        }

        /// <summary>
        /// Fetches the SKUs of one goods item by its num_iid and appends them to lstSku; an error
        /// response or an empty SKU list leaves lstSku unchanged.
        /// </summary>
        private void DownloadSkuInfo(WebshopToStorage storage, long numiid, ref List<Sku> lstSku)
        {
            try
            {
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                ItemSkusGetRequest req = new ItemSkusGetRequest();
                req.Fields = "sku_id,num_iid,properties,quantity,price,outer_id,created,modified,status";
                req.NumIids = numiid.ToString();
                ItemSkusGetResponse response = client.Execute<ItemSkusGetResponse>(req, storage.SessionKey);
                if (TaoBaoConverter.XmlError(response.Body, storage) && response.Skus.Count > 0)
                {
                    foreach (Sku sku in response.Skus)
                    {
                        lstSku.Add(sku);
                        // Called after every single append with the whole accumulated list, so 3
                        // SKUs make the DAL receive lists of 1, 2 and 3 entries in turn. In the
                        // paged overload, the list keeps growing across goods.
                        TaoBaoDAL.GetSku(lstSku);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadSkuInfo:" + ex.Message);
                throw;
            }
        }

        //下载类目
        public List<WebshopGoodsCatalog> DownloadGoodsCatalog(WebshopToStorage storage)
        {
            // Builds the distinct categories of m_lstWebGoods with one itemcats request per goods
            // item, by its CID2. A result is kept only when exactly one category comes back and
            // its Cid is not yet in the list. Example: goods with CID2 values 10, 10 and 20 make
            // three requests and return categories 10 and 20. The mutex is held for the whole loop
            // and released in finally, even on failure.
            List<WebshopGoods> lstGoods = m_lstWebGoods;
            Log.Write("DownloadGoodsCatalog 开始调用taobao.itemcats.get 保存商品类目信息到数据库");
            List<WebshopGoodsCatalog> lstCatalog = new List<WebshopGoodsCatalog>();
            List<WebshopGoodsCatalog> lstFound = new List<WebshopGoodsCatalog>();
            bool bExists = false;

            if (mutex == null)
            {
                mutex = new Mutex(false, "MutexLog");
            }
            mutex.WaitOne();
            try
            {
                if (lstGoods != null && lstGoods.Count > 0)
                {
                    string strCid;
                    foreach (WebshopGoods goods in lstGoods)
                    {
                        strCid = goods.CID2.ToString();
                        lstFound = DownloadGoodsCatalog(storage, -1L, strCid, "");
                        if (lstFound != null && lstFound.Count == 1)
                        {
                            // Reset before each scan; the scan is linear, so each check compares
                            // against every category collected so far.
                            bExists = false;
                            foreach (WebshopGoodsCatalog catalog in lstCatalog)
                            {
                                if (catalog.Cid == lstFound[0].Cid)
                                {
                                    bExists = true;
                                }
                            }
                            if (!bExists)
                            {
                                lstCatalog.Add(lstFound[0]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadGoodsCatalog:" + ex.Message);
                throw;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return lstCatalog;
        }

        /// <summary>
        /// A negative parentCid (callers pass -1) leaves ParentCid unset, and an empty cid leaves
        /// Cids unset, so callers choose between the children of a parent and specific ids. An
        /// error response returns an empty list.
        /// </summary>
        private List<WebshopGoodsCatalog> DownloadGoodsCatalog(WebshopToStorage storage, long parentCid, string cid, string time)
        {
            List<WebshopGoodsCatalog> lstCatalog = new List<WebshopGoodsCatalog>();
            try
            {
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                ItemcatsGetRequest req = new ItemcatsGetRequest();
                req.Fields = "cid,name";
                if (parentCid >= 0L)
                {
                    req.ParentCid = parentCid;
                }
                if (!string.IsNullOrEmpty(cid))
                {
                    req.Cids = cid;
                }
                ItemcatsGetResponse response = client.Execute<ItemcatsGetResponse>(req, storage.SessionKey);
                if (TaoBaoConverter.XmlError(response.Body, storage))
                {
                    lstCatalog = TaoBaoConverter.WebshopGoodsCatalogToList(storage, response.ItemCats);
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadGoodsCatalog:" + ex.Message);
                throw;
            }
            return lstCatalog;
        }

        /// <summary>
        /// Fetches the property names (pid, name) of one category and saves them at once through
        /// GetWebAttrName; DownloadWebAttrNameList below returns them instead of saving them.
        /// </summary>
        private void DownloadWebAttrName(WebshopToStorage storage, long cid)
        {
            try
            {
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                ItempropsGetRequest req = new ItempropsGetRequest();
                req.Fields = "pid,name";
                req.Cid = cid;
                ItempropsGetResponse response = client.Execute<ItempropsGetResponse>(req, storage.SessionKey);
                if (TaoBaoConverter.XmlError(response.Body, storage))
                {
                    // Rows come from the "item_prop" elements of the XML body and are paired with
                    // cid by WebAttrNameToList.
                    DataTable dtItemProp = TaoBaoConverter.CXmlToDataSet(response.Body, "item_prop");
                    TaoBaoConverter.CXmlToDataSet(response.Body, "prop_value");
                    List<WebAttrName> lstAttrName = TaoBaoConverter.WebAttrNameToList(cid, dtItemProp);
                    TaoBaoDAL.GetWebAttrName(lstAttrName);
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadWebAttrName:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends the same request as DownloadWebAttrName for one category but returns the names; on
        /// an error response the list is empty.
        /// </summary>
        private List<WebAttrName> DownloadWebAttrNameList(WebshopToStorage storage, long cid)
        {
            List<WebAttrName> lstAttrName = new List<WebAttrName>();
            try
            {
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                ItempropsGetRequest req = new ItempropsGetRequest();
                req.Fields = "pid,name";
                req.Cid = cid;
                ItempropsGetResponse response = client.Execute<ItempropsGetResponse>(req, storage.SessionKey);
                if (TaoBaoConverter.XmlError(response.Body, storage))
                {
                    DataTable dtItemProp = TaoBaoConverter.CXmlToDataSet(response.Body, "item_prop");
                    lstAttrName = TaoBaoConverter.WebAttrNameToList(cid, dtItemProp);
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadWebAttrNameList:" + ex.Message);
                throw;
            }
            return lstAttrName;
        }

        //下载属性名
        public void DownloadWebAttrName(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoodsCatalog> lstWebshopCatalog)
        {
            try
            {
                // Does nothing unless the catalog list is non-empty and IsUnUsedWebshop returns
                // true for this shop. The slicing is the same as in the paged DownloadSkuInfo.
                if (lstWebshopCatalog != null && lstWebshopCatalog.Count > 0 && TaoBaoDAL.IsUnUsedWebshop(storage))
                {
                    int iEnd = Math.Min(iPageNo * iPageSize, lstWebshopCatalog.Count);
                    for (int index = (iPageNo - 1) * iPageSize; index < iEnd; index++)
                    {
                        DownloadWebAttrName(storage, lstWebshopCatalog[index].Cid);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadWebAttrName:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Fetches the property values of one category, filtered by pvs when it is given, and saves
        /// response.PropValues through GetWebAttrValue. A cid of 0 returns before any request.
        /// </summary>
        private void DownloadWebAttrValue(WebshopToStorage storage, long cid, string pvs, DateTime time)
        {
            try
            {
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                ItempropvaluesGetRequest req = new ItempropvaluesGetRequest();
                req.Fields = "cid,pid,prop_name,vid,name,name_alias,is_parent,status,sort_order";
                if (cid == 0L)
                {
                    return;
                }
                req.Cid = cid;
                if (!string.IsNullOrEmpty(pvs))
                {
                    req.Pvs = pvs;
                }
                ItempropvaluesGetResponse response = client.Execute<ItempropvaluesGetResponse>(req, storage.SessionKey);
                if (TaoBaoConverter.XmlError(response.Body, storage))
                {
                    TaoBaoDAL.GetWebAttrValue(response.PropValues);
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadWebAttrValue:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends the same request as DownloadWebAttrValue but returns the values instead of saving
        /// them. The result depends only on PropValues being non-null; cid 0 or no values gives an
        /// empty list.
        /// </summary>
        private List<PropValue> DownloadWebAttrValueList(WebshopToStorage storage, long cid, string pvs, DateTime time)
        {
            List<PropValue> lstPropValue = new List<PropValue>();
            try
            {
                ITopClient client = TaoBaoConverter.GetInstance(storage);
                ItempropvaluesGetRequest req = new ItempropvaluesGetRequest();
                req.Fields = "cid,pid,prop_name,vid,name,name_alias,is_parent,status,sort_order";
                if (cid == 0L)
                {
                    return lstPropValue;
                }
                req.Cid = cid;
                if (!string.IsNullOrEmpty(pvs))
                {
                    req.Pvs = pvs;
                }
                ItempropvaluesGetResponse response = client.Execute<ItempropvaluesGetResponse>(req, storage.SessionKey);
                if (response.PropValues != null)
                {
                    lstPropValue = response.PropValues;
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadWebAttrValueList:" + ex.Message);
                throw;
            }
            return lstPropValue;
        }

        //下载属性值
        public void DownloadWebAttrValue(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoodsCatalog> lstWebshopCat)
        {
            try
            {
                // Uses the same guard and slicing as the name pass. For each category in the
                // slice, it makes one request per property id read from the database, passing the
                // pid as pvs; a slice of 5 categories with 8 pids each costs 40 calls.
                if (lstWebshopCat != null && lstWebshopCat.Count > 0 && TaoBaoDAL.IsUnUsedWebshop(storage))
                {
                    int iEnd = Math.Min(iPageNo * iPageSize, lstWebshopCat.Count);
                    for (int index = (iPageNo - 1) * iPageSize; index < iEnd; index++)
                    {
                        List<long> lstPid = GetPIDFromTable(lstWebshopCat[index].Cid);
                        foreach (long pid in lstPid)
                        {
                            DownloadWebAttrValue(storage, lstWebshopCat[index].Cid, pid.ToString(), DateTime.Parse(_PROPSDATE));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("DownloadWebAttrValue:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Reads the property ids stored for a category from the database; no API call is made.
        /// </summary>
        private List<long> GetPIDFromTable(long lcid)
        {
            return TaoBaoDAL.GetListPidFromTable(lcid);
        }

        /// <summary>
        /// Fetches the seller's shop categories (cid, parent_cid, name, is_parent) in one call. It
        /// returns null, not an empty list, on an error response, so callers must check for null.
        /// </summary>
        private List<WebshopGoodsCatalog> GetWebshopGoodsCatalogInfo(WebshopToStorage storage)
        {
            ITopClient client = TaoBaoConverter.GetInstance(storage);
            ShopcatsListGetRequest req = new ShopcatsListGetRequest();
            req.Fields = "cid,parent_cid,name,is_parent";
            ShopcatsListGetResponse response = client.Execute<ShopcatsListGetResponse>(req, storage.SessionKey);
            if (TaoBaoConverter.XmlError(response.Body, storage))
            {
                return TaoBaoConverter.WebshopGoodsCatalogToList(storage, response.ShopCats);
            }
            return null;
        }

        /// <summary>
        /// Appends each shop category to lstWebshopCat and recurses, passing its Cid, for each one
        /// with Is_parent set. Each category is added before the recursion made for it.
        /// </summary>
        private void GetWebshopGoodsCatalog(WebshopToStorage storage, long cid, ref List<WebshopGoodsCatalog> lstWebshopCat)
        {
            List<WebshopGoodsCatalog> lstCatalog = GetWebshopGoodsCatalogInfo(storage);
            if (lstCatalog != null && lstCatalog.Count > 0)
            {
                foreach (WebshopGoodsCatalog catalog in lstCatalog)
                {
                    lstWebshopCat.Add(catalog);
                    if (catalog.Is_parent)
                    {
                        GetWebshopGoodsCatalog(storage, catalog.Cid, ref lstWebshopCat);
                    }
                }
            }
        }

        //下载地区
        public void DownloadArea(WebshopToStorage storage)
        {
            // Makes one unpaged call for all areas; rows from the "area" elements go to SaveArea.
            // There is no catch here, so failures reach the caller without a log entry.
            ITopClient client = TaoBaoConverter.GetInstance(storage);
            AreasGetRequest req = new AreasGetRequest();
            req.Fields = "id,type,name,parent_id,zip";
            AreasGetResponse response = client.Execute<AreasGetResponse>(req, storage.SessionKey);
            if (TaoBaoConverter.XmlError(response.Body, storage))
            {
                DataTable dtArea = TaoBaoConverter.CXmlToDataSet(response.Body, "area");
                TaoBaoDAL.SaveArea(dtArea);
            }
        }
    }
}
