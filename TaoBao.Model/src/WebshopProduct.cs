/*
 * Holds one product record for a shop, with snake_case property names matching the field names one
 * to one. Each value is stored and returned unchanged through a get/set property, with no parsing
 * or checks. Id and Sale_num are the only non-nullable numbers and start at 0; every other number
 * and date is nullable and starts as null. The paired text members are independent: nothing keeps
 * one in step with its partner.
 */
using System;

namespace TaoBao.Model
{
    public class WebshopProduct
    {
         /// <summary>
         /// Non-nullable, so a new product reports Id 0, and 0 alone doesn't show whether it was
         /// assigned.
         /// </summary>
         private int id ;
         private string webshop_id ;
         /// <summary>
         /// A 64-bit nullable id; values above 2147483647 fit here but not in the int-typed Cid.
         /// </summary>
         private long? product_id ;
         private string outer_id ;
         private string tsc ;
         private string name ;
         private DateTime? createdTime ;
         private DateTime? modifiedTime ;
         /// <summary>
         /// Nullable int, unlike the long Cid in WebshopGoodsCatalog, so copying between the two
         /// needs a conversion, and a long above int range doesn't fit.
         /// </summary>
         private int? cid;
         private string cat_name ;
         /// <summary>
         /// Props, Binds and Sale_props each have a _str partner; both are plain strings and
         /// nothing derives one from the other, so updating one leaves its partner unchanged.
         /// </summary>
         private string props ;
         private string props_str ;
         private string binds ;
         private string binds_str ;
         private string sale_props ;
         private string sale_props_str ;
         private string customer_props ;
         private string property_alias ;
         /// <summary>
         /// The three prices are separate nullable doubles; none is computed from another, so Price
         /// 10 with Shop_price unset leaves Shop_price null.
         /// </summary>
         private double? price ;
         private double? shop_price ;
         private double? standard_price ;
         /// <summary>
         /// Kept as whatever text is assigned; no length limit or content check applies.
         /// </summary>
         private string desc ;
         /// <summary>
         /// Nullable int with no range or enum behind it here, so any int is stored as given.
         /// </summary>
         private int? status ;
         /// <summary>
         /// Plain int, unlike most numbers in this class, so it reads 0, not null, before
         /// assignment.
         /// </summary>
         private int sale_num;
         private int? vertical_market ;

         public int Id
         {
             get { return id; }
             set { id = value; }
         }

         public string Webshop_id
         {
             get { return webshop_id; }
             set { webshop_id = value; }
         }

         public long? Product_id
         {
             get { return product_id; }
             set { product_id = value; }
         }

         public string Outer_id
         {
             get { return outer_id; }
             set { outer_id = value; }
         }

         public string Tsc
         {
             get { return tsc; }
             set { tsc = value; }
         }

         public string Name
         {
             get { return name; }
             set { name = value; }
         }

         public DateTime? CreatedTime
         {
             get { return createdTime; }
             set { createdTime = value; }
         }

         public DateTime? ModifiedTime
         {
             get { return modifiedTime; }
             set { modifiedTime = value; }
         }

         public int? Cid
         {
             get { return cid; }
             set { cid = value; }
         }

         public string Cat_name
         {
             get { return cat_name; }
             set { cat_name = value; }
         }

         public string Props
         {
             get { return props; }
             set { props = value; }
         }

         public string Props_str
         {
             get { return props_str; }
             set { props_str = value; }
         }

         public string Binds
         {
             get { return binds; }
             set { binds = value; }
         }

         public string Binds_str
         {
             get { return binds_str; }
             set { binds_str = value; }
         }

         public string Sale_props
         {
             get { return sale_props; }
             set { sale_props = value; }
         }

         public string Sale_props_str
         {
             get { return sale_props_str; }
             set { sale_props_str = value; }
         }

         public string Customer_props
         {
             get { return customer_props; }
             set { customer_props = value; }
         }

         public string Property_alias
         {
             get { return property_alias; }
             set { property_alias = value; }
         }

         public double? Price
         {
             get { return price; }
             set { price = value; }
         }

         public double? Shop_price
         {
             get { return shop_price; }
             set { shop_price = value; }
         }

         public double? Standard_price
         {
             get { return standard_price; }
             set { standard_price = value; }
         }

         public string Desc
         {
             get { return desc; }
             set { desc = value; }
         }

         public int? Status
         {
             get { return status; }
             set { status = value; }
         }

         public int Sale_num
         {
             get { return sale_num; }
             set { sale_num = value; }
         }

         public int? Vertical_market
         {
             get { return vertical_market; }
             set { vertical_market = value; }
         }

    }
}
