/*
 * Declares the download operations callers use: reading shop-to-warehouse mappings, products,
 * categories, the paged SKU and property downloads, and the full goods pass that chains them.
 */
using System.Collections.Generic;
using TaoBao.Model;
using Top.Api.Domain;

namespace DownloadWebShopData
{
    /// <summary>
    /// The paged methods take a page number counted from 1 and a page size, and act only on that
    /// slice of the list they are given.
    /// </summary>
    public interface IDownloadWebShopData
    {
        // 获取网店与仓库的对应关系
        List<WebshopToStorage> GetWebShopToStorage(int mode);

        //下载产品
        void DownloadProducts(WebshopToStorage storage);

        //下载SKU
        List<Sku> DownloadSkuInfo(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoods> lstWebshopGoods);

        //下载类目
        List<WebshopGoodsCatalog> DownloadGoodsCatalog(WebshopToStorage storage);

        //下载属性名
        void DownloadWebAttrName(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoodsCatalog> lstWebshopCatalog);

        //下载属性值
        void DownloadWebAttrValue(int iPageNo, int iPageSize, WebshopToStorage storage, List<WebshopGoodsCatalog> lstWebshopCat);

        //下载网店商品信息、类目、属性名、属性值及SKU
        void UpdateGoodsInfoToERP(WebshopToStorage storage);
    }
}
