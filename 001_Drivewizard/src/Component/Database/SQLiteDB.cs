/*
 * Wraps one sqlite-net connection obtained from the IData dependency service and serializes its
 * calls with a single lock. Queries and commands pass straight through to the connection.
 * BeginTransaction, SetTransactionSuccessful and EndTransaction emulate nested transactions: only
 * the outermost Begin opens a real transaction, and only the matching outermost End commits or
 * rolls back. Insert and Delete build SQL from dictionary keys, bind the values, and return -1
 * instead of throwing. The constructor records in isNew whether the etc_manager table exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using SQLite;
using Xamarin.Forms;

namespace DriveWizard.Component.Database
{
    /// <summary>
    ///     DBアクセスクラス
    /// </summary>
    /// <remarks>
    /// IData.GetMainDatabase() の sqlite-net 接続を包み、Android の SQLiteDatabase と同じ形で
    /// SQL 実行、入れ子のトランザクション、Insert/Delete を提供する。
    /// </remarks>
    public class SQLiteDB : IDisposable
    {
        #region Params

        /// <summary>
        ///   ログTAG
        /// </summary>
        private static readonly string LogTag = typeof(SQLiteDB).Name;

        /// <summary>
        ///   DB接続
        /// </summary>
        public SQLiteConnection connection { get; private set; }

        /// <summary>
        ///   テーブル未作成のDBか (etc_manager が無い)
        /// </summary>
        public bool isNew { get; private set; }

        /// <summary>
        ///   排他用
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        ///   入れ子のトランザクションの各深さが成功したか (先頭が最も内側)
        /// </summary>
        private readonly Stack<bool> transactionLevels = new Stack<bool>();

        /// <summary>
        ///   どこかの深さが成功せずに終わったか (真ならば最後にロールバック)
        /// </summary>
        private bool anyLevelFailed;

        #endregion

        #region Constructor

        /// <summary>
        ///     DBを開く
        /// </summary>
        public SQLiteDB()
        {
            connection = DependencyService.Get<IData>().GetMainDatabase();
            // Only etc_manager is probed, so a database that holds other tables but not this one
            // still counts as new.
            isNew = connection.ExecuteScalar<int>(
                "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = 'etc_manager'") == 0;
        }

        #endregion

        #region Method

        /// <summary>
        ///     作成スクリプトと初期データスクリプトを実行する (';' 区切り)
        /// </summary>
        public void InitDatabase()
        {
            var data = DependencyService.Get<IData>();
            BeginTransaction();
            try
            {
                // Create statements run before insert statements, all in one transaction. A
                // failing statement throws out of the loop, and the finally block ends the
                // transaction without marking it successful.
                foreach (var script in data.GetCreateScript().Split(';').Concat(data.GetInsertScript().Split(';')))
                {
                    // Skips blank pieces, such as the empty piece after a trailing ';'.
                    if (!string.IsNullOrWhiteSpace(script))
                    {
                        ExecSQL(script);
                    }
                }
                SetTransactionSuccessful();
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>
        ///     SQLを実行する
        /// </summary>
        /// <param name="sql">SQL</param>
        /// <param name="args">パラメータ</param>
        /// <returns>変更した行数 (失敗時は例外)</returns>
        public int ExecSQL(string sql, params object[] args)
        {
            lock (sync)
            {
                return connection.Execute(sql, args);
            }
        }

        /// <summary>
        ///     検索する
        /// </summary>
        /// <typeparam name="T">行の型</typeparam>
        /// <param name="sql">SQL</param>
        /// <param name="args">パラメータ</param>
        /// <returns>行の一覧</returns>
        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            lock (sync)
            {
                return connection.Query<T>(sql, args);
            }
        }

        /// <summary>
        ///     先頭行の先頭列を取得する
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="sql">SQL</param>
        /// <param name="args">パラメータ</param>
        /// <returns>値 (行が無ければ既定値)</returns>
        public T ExecuteScalar<T>(string sql, params object[] args)
        {
            lock (sync)
            {
                return connection.ExecuteScalar<T>(sql, args);
            }
        }

        /// <summary>
        ///     トランザクションを開始する (入れ子可)
        /// </summary>
        public void BeginTransaction()
        {
            lock (sync)
            {
                // Only the outermost Begin opens a real transaction and clears anyLevelFailed;
                // inner Begins only push a new level.
                if (transactionLevels.Count == 0)
                {
                    connection.BeginTransaction();
                    anyLevelFailed = false;
                }
                // Each level starts as not successful until SetTransactionSuccessful marks it.
                transactionLevels.Push(false);
            }
        }

        /// <summary>
        ///     現在の深さのトランザクションを成功とする
        /// </summary>
        public void SetTransactionSuccessful()
        {
            lock (sync)
            {
                // With no open level, this call does nothing.
                if (transactionLevels.Count > 0)
                {
                    // Replacing the top entry marks only the innermost open level.
                    transactionLevels.Pop();
                    transactionLevels.Push(true);
                }
            }
        }

        /// <summary>
        ///     トランザクションを終了する。最も外側で、全ての深さが成功していればコミット、
        ///     そうでなければロールバックする。
        /// </summary>
        public void EndTransaction()
        {
            lock (sync)
            {
                if (transactionLevels.Count == 0)
                {
                    // An unmatched End is logged and ignored instead of popping an empty stack.
                    LogUtil.e(LogTag, "EndTransaction() no transaction");
                    return;
                }
                if (!transactionLevels.Pop())
                {
                    // One unsuccessful level fails the whole transaction. For example, outer
                    // successful plus inner unsuccessful still ends in Rollback.
                    anyLevelFailed = true;
                }
                if (transactionLevels.Count == 0)
                {
                    if (anyLevelFailed)
                    {
                        connection.Rollback();
                    }
                    else
                    {
                        connection.Commit();
                    }
                }
            }
        }

        /// <summary>
        ///     1行挿入する
        /// </summary>
        /// <param name="table">テーブル名</param>
        /// <param name="nullColumnHack">未使用 (Android と同じ引数)</param>
        /// <param name="values">列名と値</param>
        /// <returns>挿入した行のrowid、失敗時は-1</returns>
        public int Insert(string table, string nullColumnHack, Dictionary<string, string> values)
        {
            try
            {
                string sql;
                object[] args;
                // A null or empty map inserts one row of column defaults.
                if (values == null || values.Count == 0)
                {
                    sql = "INSERT INTO " + table + " DEFAULT VALUES";
                    args = new object[0];
                }
                else
                {
                    // 列名はコード中の定数、値はパラメータ
                    sql = "INSERT INTO " + table + " (" + string.Join(", ", values.Keys) + ")"
                        + " VALUES (" + string.Join(", ", values.Keys.Select(k => "?")) + ")";
                    // Values bind in the same order as the column names because Keys and Values of
                    // one dictionary enumerate in matching order.
                    args = values.Values.Cast<object>().ToArray();
                }
                lock (sync)
                {
                    connection.Execute(sql, args);
                    // last_insert_rowid is read under the same lock as the insert, so no other
                    // statement on this object runs in between. The long result is narrowed to
                    // int.
                    return (int)connection.ExecuteScalar<long>("SELECT last_insert_rowid()");
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "Insert() " + table + " Exception:" + e.Message);
                // Errors are returned as -1 rather than thrown, so a caller inside a transaction
                // has to check the result itself.
                return -1;
            }
        }

        /// <summary>
        ///     条件に合う行を削除する
        /// </summary>
        /// <param name="table">テーブル名</param>
        /// <param name="whereValues">列名と値 (全て一致する行を削除。nullならば全行)</param>
        /// <returns>削除した行数、失敗時は-1</returns>
        public int Delete(string table, Dictionary<string, string> whereValues)
        {
            try
            {
                var sql = "DELETE FROM " + table;
                var args = new object[0];
                // A null or empty whereValues deletes every row of the table.
                if (whereValues != null && whereValues.Count > 0)
                {
                    sql += " WHERE " + string.Join(" AND ", whereValues.Keys.Select(k => k + " = ?"));
                    args = whereValues.Values.Cast<object>().ToArray();
                }
                // Goes through ExecSQL so the delete runs under the lock; the result is the number
                // of rows removed.
                return ExecSQL(sql, args);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "Delete() " + table + " Exception:" + e.Message);
                return -1;
            }
        }

        /// <summary>
        ///     主キー(_id)の最大値を取得する
        /// </summary>
        /// <param name="table">テーブル名</param>
        /// <returns>最大値 (行が無ければ0)</returns>
        public int GetMaxPrimaryKey(string table)
        {
            // max(_id) on an empty table is NULL, which ExecuteScalar<int> returns as 0.
            return ExecuteScalar<int>("SELECT max(_id) FROM " + table);
        }

        /// <summary>
        ///     DBを閉じる
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                // Disposing under the lock keeps it from closing the connection in the middle of
                // another locked call.
                connection?.Dispose();
            }
        }

        #endregion
    }
}
