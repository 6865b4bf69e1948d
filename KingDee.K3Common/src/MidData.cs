/*
 * Runs every SQL statement and stored procedure that the rest of the program sends to the ERP
 * database. Each static method opens and disposes its own SqlConnection built from
 * strConnectString. That field stays empty until TaoBaoConverter.SetGlobalConnectString fills it,
 * so it must be set before any call here, because SqlConnection will not open with an empty
 * string. Queries and table-returning procedures share FillTable, which keeps only the first
 * result set. The non-query methods return a row count, a 1/0 success flag or an output parameter
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using KingDee.K3Common;

namespace KingDee.K3MidData
{
    /// <summary>
    /// 中间数据访问层：所有 SQL 都经此到 ERP 数据库
    /// </summary>
    public static class MidData
    {
        /// <summary>
        /// 连接字符串，由 TaoBaoConverter.SetGlobalConnectString 设置
        /// </summary>
        internal static string strConnectString = string.Empty;

        /// <summary>
        /// 打开连接测试账套是否可用，失败时抛出异常
        /// </summary>
        public static void Open()
        {
            // The connection is opened and disposed at once. Any failure, such as a bad server,
            // login or catalog, propagates as an exception to the caller.
            using (SqlConnection conn = new SqlConnection(strConnectString))
            {
                conn.Open();
            }
        }

        /// <summary>
        /// 执行查询，返回第一个结果集；没有结果集时返回空表
        /// </summary>
        public static DataTable ExecuteDt(string strSql)
        {
            // The connection is not opened here because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again afterwards.
            using (SqlConnection conn = new SqlConnection(strConnectString))
            using (SqlCommand cmd = new SqlCommand(strSql, conn))
            {
                return FillTable(cmd);
            }
        }

        /// <summary>
        /// Passes null so that the overload below adds no parameters.
        /// </summary>
        public static int ExecuteSql(string strSql)
        {
            return ExecuteSql(strSql, null);
        }

        /// <summary>
        /// Returns the count that ExecuteNonQuery reports for the statement. Exceptions are not
        /// caught here.
        /// </summary>
        public static int ExecuteSql(string strSql, SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(strConnectString))
            using (SqlCommand cmd = new SqlCommand(strSql, conn))
            {
                // A null array means the statement has no parameters. A non-null array is added as
                // is, so its parameters must not already belong to another command.
                if (cmdParms != null)
                {
                    cmd.Parameters.AddRange(cmdParms);
                }
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务中执行多条 SQL：键为 "SQL|*|唯一后缀"，值为 SqlParameter[]；提交成功返回1，否则返回0
        /// </summary>
        public static int ExecuteSql(Dictionary<string, object> dictSql)
        {
            // All statements run in key order on one connection and one transaction. For example,
            // the key "UPDATE t SET a=1|*|2" runs "UPDATE t SET a=1". The suffix only keeps keys
            // unique, so the same SQL can appear more than once.
            using (SqlConnection conn = new SqlConnection(strConnectString))
            {
                conn.Open();
                // Open and BeginTransaction sit outside the try block, so their failures reach the
                // caller as exceptions rather than as 0.
                SqlTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (KeyValuePair<string, object> item in dictSql)
                    {
                        // A key without the "|*|" marker makes IndexOf return -1, and Substring
                        // then throws. The catch below turns that into a rollback and 0.
                        string strSql = item.Key.Substring(0, item.Key.IndexOf("|*|"));
                        using (SqlCommand cmd = new SqlCommand(strSql, conn, trans))
                        {
                            if (item.Value != null)
                            {
                                // The value must be a SqlParameter[] or null. Any other type
                                // throws InvalidCastException, which is also caught.
                                cmd.Parameters.AddRange((SqlParameter[])item.Value);
                            }
                            cmd.ExecuteNonQuery();
                        }
                    }
                    trans.Commit();
                    return 1;
                }
                catch (Exception ex)
                {
                    // Every statement already run is undone, and only the message is logged. The
                    // caller sees 0, not the exception.
                    trans.Rollback();
                    Log.Write("ExecuteSql 事务回滚：" + ex.Message);
                    return 0;
                }
            }
        }

        /// <summary>
        /// 执行存储过程，返回输出参数的值
        /// </summary>
        public static object RunProc(string strProcName, SqlParameter[] cmdParms)
        {
            // cmdParms must not be null here, since AddRange throws on null.
            using (SqlConnection conn = new SqlConnection(strConnectString))
            using (SqlCommand cmd = new SqlCommand(strProcName, conn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(cmdParms);
                conn.Open();
                cmd.ExecuteNonQuery();
                // Only the first Output or InputOutput parameter in array order is returned, and
                // ReturnValue parameters are not considered. The result is null when the array has
                // no output parameter.
                foreach (SqlParameter parm in cmdParms)
                {
                    if (parm.Direction == ParameterDirection.Output || parm.Direction == ParameterDirection.InputOutput)
                    {
                        return parm.Value;
                    }
                }
                return null;
            }
        }

        public static DataTable RunTableProc(string strProcName)
        {
            return RunTableProc(strProcName, null);
        }

        /// <summary>
        /// Same as ExecuteDt but runs a stored procedure. A null parameter array is allowed here.
        /// </summary>
        public static DataTable RunTableProc(string strProcName, SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(strConnectString))
            using (SqlCommand cmd = new SqlCommand(strProcName, conn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                if (cmdParms != null)
                {
                    cmd.Parameters.AddRange(cmdParms);
                }
                return FillTable(cmd);
            }
        }

        /// <summary>
        /// Filling a DataSet, not a DataTable, lets a batch that produces no result set end with
        /// zero tables instead of an error.
        /// </summary>
        private static DataTable FillTable(SqlCommand cmd)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                da.Fill(ds);
            }
            // Only the first result set is kept. When there is none, a new empty DataTable is
            // returned, so callers never receive null.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }
    }
}
