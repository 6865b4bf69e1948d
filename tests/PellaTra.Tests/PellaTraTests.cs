/*
 * Tests the PellaTra parsers for a client props string and for its embedded connection string. It
 * also checks that LogHelper's info and error entries reach Log/log.txt under the base directory
 * through the log4net configuration.
 */
using System;
using System.IO;
using PellaTra;
using Xunit;

namespace PellaTra.Tests
{
    public class PellaTraTests
    {
        /// <summary>
        /// Props is a list of key=value pairs separated by semicolons. The ConnectString value sits
        /// in braces, so its inner semicolons do not split the outer list, and UserName and the
        /// keys after it still parse.
        /// </summary>
        const string Props = "ConnectString={Provider=SQLOLEDB.1;User ID=sa;Password=p@ss;Data Source=127.0.0.1,14330;Initial Catalog=AIS_TEST};UserName=manager;UserID=16394;IP=127.0.0.1;OpenNetShopWeb=1";

        [Fact]
        public void PropsStringGivesItsFieldsAndEmptyForAbsentKeys()
        {
            KISPropsStringParser parser = new KISPropsStringParser(Props);

            Assert.Equal("manager", parser.UserName);
            Assert.Equal("16394", parser.UserID);
            Assert.Equal("127.0.0.1", parser.IP);
            Assert.Equal("1", parser.OpenNetShopWeb);
            // A key absent from the string, here SoftwareCode, reads as an empty string rather
            // than null.
            Assert.Equal("", parser.SoftwareCode);
            Assert.Equal("AIS_TEST", parser.KISConnectString.InitialCatalog);
        }

        [Fact]
        public void ConnectStringGivesItsFields()
        {
            KISConnectString cs = new KISConnectString("ConnectString={Provider=SQLOLEDB.1;User ID=sa;Password=p@ss;Data Source=127.0.0.1,14330;Initial Catalog=AIS_TEST}");

            Assert.Equal("SQLOLEDB.1", cs.Provider);
            Assert.Equal("sa", cs.UserID);
            Assert.Equal("p@ss", cs.Password);
            // The value keeps its comma, because only semicolons separate pairs.
            Assert.Equal("127.0.0.1,14330", cs.DataSource);
            Assert.Equal("AIS_TEST", cs.InitialCatalog);

            // 分号后的空格和键的大小写不影响取值
            KISConnectString spaced = new KISConnectString("ConnectString={Provider=SQLOLEDB.1; user id=sa; initial catalog=AIS_TEST}");
            Assert.Equal("sa", spaced.UserID);
            Assert.Equal("AIS_TEST", spaced.InitialCatalog);
        }

        [Fact]
        public void InfoAndErrorAreWrittenThroughLog4netConfig()
        {
            string strMark = Guid.NewGuid().ToString("N");
            LogHelper.Info("PellaTraTests", "info " + strMark);
            LogHelper.Error(new InvalidOperationException("error " + strMark));
            // Shutting down the repository flushes and closes the appenders, so the whole file can
            // be read afterwards.
            log4net.LogManager.ShutdownRepository();

            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "log.txt"));
            Assert.Contains("[INFO] *", text);
            Assert.Contains("info " + strMark, text);
            Assert.Contains("error " + strMark, text);
        }
    }
}
