/*
 * Checks the naming and typing rules that Parser.ConvertToParams applies when it turns a
 * WebshopProduct's properties into SqlParameters. It covers whether a property becomes a
 * parameter, how its name is formed, which SqlDbType is picked and what value is sent when nothing
 * was assigned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using KingDee.K3Common;
using TaoBao.Model;
using Xunit;

namespace K3Common.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void ConvertToParams_AppliesTypeRules()
        {
            WebshopProduct product = new WebshopProduct();
            product.Id = 7;
            product.Shop_price = 12.5;
            product.Price = 3.0;
            product.CreatedTime = new DateTime(2024, 3, 5, 10, 0, 0);
            product.Sale_num = 4;

            // Each parameter is named "@" plus the property name with underscores dropped, so
            // Shop_price becomes @Shopprice and Sale_num becomes @Salenum.
            SqlParameter[] parms = new Parser().ConvertToParams(product);

            Assert.DoesNotContain(parms, p => p.ParameterName == "@Id");                                    // ID 不作参数
            Assert.Equal(SqlDbType.Money, parms.Single(p => p.ParameterName == "@Shopprice").SqlDbType);     // 含 price 且去掉 _
            Assert.Equal(SqlDbType.Float, parms.Single(p => p.ParameterName == "@Price").SqlDbType);         // 大小写敏感：Price 不算
            Assert.Equal(DBNull.Value, parms.Single(p => p.ParameterName == "@Productid").Value);            // 空的 long? 为 DBNull
            // The integer keeps its boxed int value of 4 rather than being turned into a string.
            Assert.Equal(4, parms.Single(p => p.ParameterName == "@Salenum").Value);
            Assert.IsType<string>(parms.Single(p => p.ParameterName == "@CreatedTime").Value);               // 日期按字符串传
            Assert.Equal("", parms.Single(p => p.ParameterName == "@Name").Value);                            // 空字符串不是 DBNull
        }
    }
}
