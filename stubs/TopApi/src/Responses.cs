// 替身：淘宝开放平台 SDK 的响应类（Top.Api.Response）；Body 为原始 XML，其余属性由 DefaultTopClient 按元素名填入
using System.Collections.Generic;
using Top.Api.Domain;

namespace Top.Api.Response
{
    public class ProductsGetResponse : TopResponse { }

    public class ItemsOnsaleGetResponse : TopResponse
    {
        public long TotalResults { get; set; }
        public List<Item> Items { get; set; }
    }

    public class ItemGetResponse : TopResponse
    {
        public Item Item { get; set; }
    }

    public class ItemSkusGetResponse : TopResponse
    {
        public List<Sku> Skus { get; set; }
    }

    public class ItemcatsGetResponse : TopResponse
    {
        public List<ItemCat> ItemCats { get; set; }
    }

    public class ItempropsGetResponse : TopResponse { }

    public class ItempropvaluesGetResponse : TopResponse
    {
        public List<PropValue> PropValues { get; set; }
    }

    public class ShopcatsListGetResponse : TopResponse
    {
        public List<ShopCat> ShopCats { get; set; }
    }

    public class AreasGetResponse : TopResponse { }

    public class LogisticsCompaniesGetResponse : TopResponse { }

    public class UserSellerGetResponse : TopResponse { }

    public class LogisticsTraceSearchResponse : TopResponse { }

    public class LogisticsDummySendResponse : TopResponse { }

    public class LogisticsOnlineSendResponse : TopResponse { }

    /// <summary>
    /// Only TotalResults is filled in this stub; the Taobao SDK response also carries the list of
    /// trades, which here can be read only from the raw XML in Body.
    /// </summary>
    public class TradesSoldGetResponse : TopResponse
    {
        public long TotalResults { get; set; }
    }

    public class TradeFullinfoGetResponse : TopResponse { }

    public class ItemQuantityUpdateResponse : TopResponse { }
}
