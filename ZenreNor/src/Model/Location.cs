/*
 * Row type for the tn_location table: the address fields of the SDK Location model, plus an int
 * key, HandlerStatus and two DateTime stamps that the SDK model lacks.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_location 表
    /// </summary>
    public class Location
    {
        public int LocationID { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string District { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
