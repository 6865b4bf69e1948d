/*
 * Pushes ERP available stock to a shop. For each shop item it checks for SKUs and, where the
 * material uses auxiliary properties, resolves an auxiliary property ID per SKU or per item.
 * UpdateQuantity then reads the stock and sends a full quantity update through one Top API client.
 * Unmatched SKUs and error replies from the shop are written to Log rather than thrown.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using KingDee.K3Common;
using TaoBao.Model;
using Top.Api;
using Top.Api.Request;
using Top.Api.Response;

namespace UpdateERPToWebShop
{
    /// <summary>
    /// 反写ERP可用库存到网店
    /// </summary>
    public class UpdateStock
    {
        /// <summary>
        /// 把网店商品(有SKU的按SKU)对应物料在仓库中的可用库存反写为网店库存
        /// </summary>
        /// <param name="storage">仓存与网上店铺对象</param>
        /// <param name="bSynStorage">true时不再看同步设置SynchStorage，直接反写</param>
        public void UpdateAvailableStockToWebshop(WebshopToStorage storage, bool bSynStorage)
        {
            //未启用库存同步则不反写
            if (!bSynStorage && !TaoBaoDAL.IsSynchStorage())
            {
                return;
            }
            // Null means there is nothing to push; each returned row must carry an FNumIID that
            // parses as a long, or long.Parse throws and the remaining goods are not processed.
            DataTable dtGoods = TaoBaoDAL.GetWebshopGoods(storage);
            if (dtGoods == null)
            {
                return;
            }
            //按SKU对应物料时，SKU由存储过程对应，否则由SKU属性对应辅助属性
            bool bBySKU = TaoBaoDAL.GetHasSKUFlag() == 1;
            // Created once per call and reused for every item and SKU of this shop.
            ITopClient client = TaoBaoConverter.GetInstance(storage);
            foreach (DataRow drGoods in dtGoods.Rows)
            {
                long lNumIID = long.Parse(drGoods["FNumIID"].ToString());
                DataTable dtSKU = null;
                int iAuxItemClassID = 0;
                int iAuxType = 0;
                string strMaterilCode = string.Empty;
                // These ref outputs are declared inside the loop, so values found for one item
                // never carry over to the next.
                bool bHaveAux = TaoBaoDAL.HaveAuxID(lNumIID, storage, ref iAuxItemClassID, ref iAuxType, ref strMaterilCode);
                long? lCID = TaoBaoDAL.GetItemCID(lNumIID, storage);
                if (TaoBaoDAL.HaveSKU(lNumIID, ref dtSKU))
                {
                    foreach (DataRow drSKU in dtSKU.Rows)
                    {
                        int iAuxPropID = 0;
                        // When SKUs map to materials directly, or the material has no auxiliary
                        // property, iAuxPropID stays 0 and only the SKU ID selects the stock.
                        if (!bBySKU && bHaveAux)
                        {
                            StringBuilder sbErrorSKU = new StringBuilder();
                            TaoBaoDAL.HaveRelationAuxID(storage, drSKU["FProperties"].ToString().Split(';'), lCID,
                                iAuxItemClassID, ref iAuxPropID, ref sbErrorSKU, strMaterilCode);
                            // Zero means no auxiliary property matched this SKU's properties; the
                            // collected message is logged and only this SKU is skipped.
                            if (iAuxPropID == 0)
                            {
                                Log.Write(storage, lNumIID.ToString(), sbErrorSKU.ToString(), 3);
                                continue;
                            }
                        }
                        UpdateQuantity(client, storage, lNumIID, drSKU["FSkuID"].ToString(), iAuxPropID.ToString());
                    }
                }
                else
                {
                    int iAuxPropID = 0;
                    if (bHaveAux)
                    {
                        //无SKU的商品按商品属性对应辅助属性
                        StringBuilder sbErrorSKU = new StringBuilder();
                        TaoBaoDAL.HaveRelationAuxID(storage, TaoBaoDAL.GetItemProps(lNumIID, storage).Split(';'), lCID,
                            iAuxItemClassID, ref iAuxPropID, ref sbErrorSKU, strMaterilCode);
                    }
                    // An empty SKU ID leaves SkuId unset in the request, so the item's overall
                    // quantity is replaced.
                    UpdateQuantity(client, storage, lNumIID, string.Empty, iAuxPropID.ToString());
                }
            }
        }

        /// <summary>
        /// 取可用库存并更新网店商品(SKU)数量
        /// </summary>
        private void UpdateQuantity(ITopClient client, WebshopToStorage storage, long lNumIID, string strSkuID, string strAuxPropID)
        {
            DataTable dtStock = TaoBaoDAL.GetAvailableStock(storage, lNumIID.ToString(), strAuxPropID, strSkuID);
            // No stock rows means no request is sent, so the shop keeps its current quantity.
            if (dtStock == null || dtStock.Rows.Count == 0)
            {
                return;
            }
            decimal dQuantity = TaoBaoDAL.GetAvailableStockNumber(dtStock, storage.Storage, strAuxPropID);
            ItemQuantityUpdateRequest req = new ItemQuantityUpdateRequest();
            req.NumIid = lNumIID;
            if (!string.IsNullOrEmpty(strSkuID))
            {
                req.SkuId = long.Parse(strSkuID);
            }
            // The cast drops any fraction toward zero, e.g. an available 12.7 becomes 12.
            req.Quantity = (long)dQuantity;
            req.Type = 1;//全量更新
            ItemQuantityUpdateResponse rsp = client.Execute(req, storage.SessionKey);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(rsp.Body);
            // An error reply has error_response as its root element; any other reply finds nothing
            // here and is treated as success.
            XmlNode errorNode = doc.SelectSingleNode("error_response");
            if (errorNode != null)
            {
                Log.Write(storage, dtStock.Rows[0]["FItemID"].ToString(), lNumIID.ToString(),
                    errorNode.SelectSingleNode("code").InnerText, errorNode.SelectSingleNode("sub_msg"));
            }
        }
    }
}
