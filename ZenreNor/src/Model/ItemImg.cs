/*
 * Entity for tn_itemimg; its nullable ItemID and Item reference tie an image to an optional owning
 * Item, and Id and Position are longs separate from the int ItemImgID.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_itemimg 表
    /// </summary>
    public class ItemImg
    {
        public int ItemImgID { get; set; }
        public int? ItemID { get; set; }
        public string Created { get; set; }
        public long Id { get; set; }
        public long Position { get; set; }
        public string Url { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public Item Item { get; set; }
    }
}
