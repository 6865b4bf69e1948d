// Stand-in for the Order100 SDK requests (Kingdee.Order100.SDK.Request): each names its method on
// {base}rest and hands over the fields that were set (dates as yyyy-MM-dd HH:mm:ss).
using System;
using System.Collections.Generic;
using Kingdee.Order100.SDK.Response;

namespace Kingdee.Order100.SDK.Request
{
    public abstract class KisRequest
    {
        protected Dictionary<string, string> mParameters = new Dictionary<string, string>();

        protected void Put(string name, object value)
        {
            if (value is DateTime)
                mParameters[name] = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
            else if (value != null)
                mParameters[name] = value.ToString();
        }

        public IDictionary<string, string> GetParameters()
        {
            return mParameters;
        }
    }

    public class NetShopRequest : KisRequest, IKisRequest<NetShopResponse>
    {
        public string GetApiName() { return "netshops.get"; }
    }

    public class TradesSoldGetRequest : KisRequest, IKisRequest<TradesSoldGetResponse>
    {
        public string GetApiName() { return "trades.sold.get"; }
        public string Fields { set { Put("fields", value); } }
        public long PageNo { set { Put("page_no", value); } }
        public long PageSize { set { Put("page_size", value); } }
        public DateTime StartCreated { set { Put("start_created", value); } }
        public DateTime EndCreated { set { Put("end_created", value); } }
        public string Status { set { Put("status", value); } }
    }

    public class TradesSoldIncrementGetRequest : KisRequest, IKisRequest<TradesSoldIncrementGetResponse>
    {
        public string GetApiName() { return "trades.sold.increment.get"; }
        public string Fields { set { Put("fields", value); } }
        public long PageNo { set { Put("page_no", value); } }
        public long PageSize { set { Put("page_size", value); } }
        public DateTime StartModified { set { Put("start_modified", value); } }
        public DateTime EndModified { set { Put("end_modified", value); } }
        public string Status { set { Put("status", value); } }
    }

    public class ItemsOnsaleGetRequest : KisRequest, IKisRequest<ItemsOnsaleGetResponse>
    {
        public string GetApiName() { return "items.onsale.get"; }
        public string Fields { set { Put("fields", value); } }
        public long Page_No { set { Put("page_no", value); } }
        public long Page_Size { set { Put("page_size", value); } }
        public DateTime Start_Modified { set { Put("start_modified", value); } }
        public DateTime End_Modified { set { Put("end_modified", value); } }
    }

    public class ItemGetRequest : KisRequest, IKisRequest<ItemGetResponse>
    {
        public string GetApiName() { return "item.get"; }
        public string Fields { set { Put("fields", value); } }
        public long NumIid { set { Put("num_iid", value); } }
    }
}
