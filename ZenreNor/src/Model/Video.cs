/*
 * Row type for tn_video: an SDK Video's fields plus a key, HandlerStatus, DateTime stamps and a
 * nullable ItemID beside an Item reference.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_video 表
    /// </summary>
    public class Video
    {
        public int VideoID { get; set; }
        public int? ItemID { get; set; }
        public string Created { get; set; }
        public long Id { get; set; }
        public string Iid { get; set; }
        public string Modified { get; set; }
        public long NumIid { get; set; }
        /// <summary>
        /// Holds what the SDK Video calls VideoId, under a name apart from the VideoID key above.
        /// </summary>
        public long NVideoId { get; set; }
        public string Url { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public Item Item { get; set; }
    }
}
