// Stand-in for the Order100 SDK responses (Kingdee.Order100.SDK.Response): the members the sync
// service reads, filled from the JSON answer of {base}rest.
using System.Collections.Generic;
using Kingdee.Order100.SDK.Model;

namespace Kingdee.Order100.SDK.Response
{
    public class NetShopResponse : KisResponse
    {
        public List<NetShop> NetShops { get; set; }
    }

    public class TradesSoldGetResponse : KisResponse
    {
        public List<Trade> Trades { get; set; }
        public long TotalResults { get; set; }
    }

    public class TradesSoldIncrementGetResponse : KisResponse
    {
        public List<Trade> Trades { get; set; }
        public long TotalResults { get; set; }
    }

    public class ItemsOnsaleGetResponse : KisResponse
    {
        public List<Item> Items { get; set; }
        public long TotalResults { get; set; }
    }

    public class ItemGetResponse : KisResponse
    {
        public Item Item { get; set; }
    }
}
