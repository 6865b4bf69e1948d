// 替身：淘宝开放平台 SDK 的请求类（Top.Api.Request），只含本项目设置的属性。
// 参数名是属性名的下划线写法（NumIid -> num_iid），空值不发送。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Top.Api.Response;

namespace Top.Api.Request
{
    /// <summary>
    /// This base has no way to add extra parameters, unlike the Taobao SDK's BaseTopRequest with
    /// AddOtherParameter, so only the declared properties are ever sent.
    /// </summary>
    public abstract class BaseTopRequest<T> : ITopRequest<T> where T : TopResponse
    {
        public abstract string GetApiName();

        public IDictionary<string, string> GetParameters()
        {
            IDictionary<string, string> dict = new Dictionary<string, string>();
            foreach (PropertyInfo pi in GetType().GetProperties())
            {
                object value = pi.GetValue(this, null);
                string strValue = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : Convert.ToString(value);
                if (!string.IsNullOrEmpty(strValue))
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (char c in pi.Name)
                    {
                        if (char.IsUpper(c) && sb.Length > 0)
                        {
                            sb.Append('_');
                        }
                        sb.Append(char.ToLowerInvariant(c));
                    }
                    dict[sb.ToString()] = strValue;
                }
            }
            return dict;
        }
    }

    public class ProductsGetRequest : BaseTopRequest<ProductsGetResponse>
    {
        public string Fields { get; set; }
        public string Nick { get; set; }
        public override string GetApiName() { return "taobao.products.get"; }
    }

    public class ItemsOnsaleGetRequest : BaseTopRequest<ItemsOnsaleGetResponse>
    {
        public string Fields { get; set; }
        public long? PageNo { get; set; }
        public long? PageSize { get; set; }
        public override string GetApiName() { return "taobao.items.onsale.get"; }
    }

    public class ItemGetRequest : BaseTopRequest<ItemGetResponse>
    {
        public string Fields { get; set; }
        public long? NumIid { get; set; }
        public override string GetApiName() { return "taobao.item.get"; }
    }

    public class ItemSkusGetRequest : BaseTopRequest<ItemSkusGetResponse>
    {
        public string Fields { get; set; }
        public string NumIids { get; set; }
        public override string GetApiName() { return "taobao.item.skus.get"; }
    }

    public class ItemcatsGetRequest : BaseTopRequest<ItemcatsGetResponse>
    {
        public string Fields { get; set; }
        public long? ParentCid { get; set; }
        public string Cids { get; set; }
        public override string GetApiName() { return "taobao.itemcats.get"; }
    }

    public class ItempropsGetRequest : BaseTopRequest<ItempropsGetResponse>
    {
        public string Fields { get; set; }
        public long? Cid { get; set; }
        public override string GetApiName() { return "taobao.itemprops.get"; }
    }

    public class ItempropvaluesGetRequest : BaseTopRequest<ItempropvaluesGetResponse>
    {
        public string Fields { get; set; }
        public long? Cid { get; set; }
        public string Pvs { get; set; }
        public override string GetApiName() { return "taobao.itempropvalues.get"; }
    }

    public class ShopcatsListGetRequest : BaseTopRequest<ShopcatsListGetResponse>
    {
        public string Fields { get; set; }
        public override string GetApiName() { return "taobao.shopcats.list.get"; }
    }

    public class AreasGetRequest : BaseTopRequest<AreasGetResponse>
    {
        public string Fields { get; set; }
        public override string GetApiName() { return "taobao.areas.get"; }
    }

    public class LogisticsCompaniesGetRequest : BaseTopRequest<LogisticsCompaniesGetResponse>
    {
        public string Fields { get; set; }
        public override string GetApiName() { return "taobao.logistics.companies.get"; }
    }

    public class UserSellerGetRequest : BaseTopRequest<UserSellerGetResponse>
    {
        public string Fields { get; set; }
        public override string GetApiName() { return "taobao.user.seller.get"; }
    }

    public class LogisticsTraceSearchRequest : BaseTopRequest<LogisticsTraceSearchResponse>
    {
        public long? Tid { get; set; }
        public string SellerNick { get; set; }
        public override string GetApiName() { return "taobao.logistics.trace.search"; }
    }

    public class LogisticsDummySendRequest : BaseTopRequest<LogisticsDummySendResponse>
    {
        public long? Tid { get; set; }
        public override string GetApiName() { return "taobao.logistics.dummy.send"; }
    }

    public class LogisticsOnlineSendRequest : BaseTopRequest<LogisticsOnlineSendResponse>
    {
        public long? Tid { get; set; }
        public string CompanyCode { get; set; }
        public string OutSid { get; set; }
        public override string GetApiName() { return "taobao.logistics.online.send"; }
    }

    public class TradesSoldGetRequest : BaseTopRequest<TradesSoldGetResponse>
    {
        public string Fields { get; set; }
        public DateTime? StartCreated { get; set; }
        public DateTime? EndCreated { get; set; }
        public string Status { get; set; }
        public long? PageNo { get; set; }
        public long? PageSize { get; set; }
        public override string GetApiName() { return "taobao.trades.sold.get"; }
    }

    public class TradeFullinfoGetRequest : BaseTopRequest<TradeFullinfoGetResponse>
    {
        public string Fields { get; set; }
        public long? Tid { get; set; }
        public override string GetApiName() { return "taobao.trade.fullinfo.get"; }
    }

    /// <summary>改商品或 SKU 的库存；Type 1 全量（默认），2 增量</summary>
    public class ItemQuantityUpdateRequest : BaseTopRequest<ItemQuantityUpdateResponse>
    {
        public long? NumIid { get; set; }
        public long? SkuId { get; set; }
        public long? Quantity { get; set; }
        public long? Type { get; set; }
        public override string GetApiName() { return "taobao.item.quantity.update"; }
    }
}
