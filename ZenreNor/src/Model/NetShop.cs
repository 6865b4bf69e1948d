/*
 * Row type for tn_netshop: it keeps the lower-case f-prefixed fields of the SDK NetShop model as
 * they stand, and adds the NetShopID key, HandlerStatus and the two DateTime stamps.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_netshop 表
    /// </summary>
    public class NetShop
    {
        public int NetShopID { get; set; }
        public string fguid { get; set; }
        public int fid { get; set; }
        public string fnick { get; set; }
        public string fremark { get; set; }
        public string fshopName { get; set; }
        public string fshopTypeName { get; set; }
        public string ftypenamezhcn { get; set; }
        public int fuserID { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
