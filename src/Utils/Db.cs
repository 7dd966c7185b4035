/*
 * Wraps one SQLite file in the program's directory, reached through the lazily created GetDb
 * instance. Every Execute or Query opens its own connection and disposes it afterwards. Values are
 * passed as positional parameters @p0, @p1, and so on, built by command. Settings are kept as JSON
 * per name in the config table. Data sets are split between a parameters row, which holds the
 * whole object as JSON, and its records rows. Users, signatures and audit logs are kept for the
 * compliance module.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LanroVel.Conf;
using LanroVel.Consts;
using LanroVel.Models;
using Newtonsoft.Json;

namespace LanroVel.Utils
{
    /// <summary>
    /// The program's SQLite database, one file beside the program. The settings the user
    /// changes are kept in the config table as JSON.
    /// </summary>
    public class Db
    {
        public const string DbFile = "LanroVel.db";
        public const string SchemaFile = "Schema.sql";

        private static Db instance;
        private readonly string connectionString;

        /// <summary>
        /// The file's existence is checked before any connection opens, so the schema script runs
        /// only when the database is new.
        /// </summary>
        private Db(string path)
        {
            bool isNew = !File.Exists(path);
            connectionString = "Data Source=" + path;
            if (isNew)
            {
                string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SchemaFile));
                Execute(schema);
            }
        }

        public static Db GetDb()
        {
            if (instance == null)
            {
                instance = new Db(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DbFile));
            }
            return instance;
        }

        /// <summary>
        /// Each call returns a new open connection that the caller must dispose.
        /// </summary>
        private SQLiteConnection open()
        {
            var conn = new SQLiteConnection(connectionString);
            conn.Open();
            return conn;
        }

        private static SQLiteCommand command(SQLiteConnection conn, string sql, object[] args)
        {
            var cmd = new SQLiteCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        /// <summary>
        /// Runs a statement whose values are the parameters @p0, @p1, ...
        /// </summary>
        public int Execute(string sql, params object[] args)
        {
            // Returns the number of rows affected.
            using (var conn = open())
            using (var cmd = command(conn, sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The whole result is loaded into a DataTable, so it stays usable after the connection
        /// closes.
        /// </summary>
        public DataTable Query(string sql, params object[] args)
        {
            using (var conn = open())
            using (var cmd = command(conn, sql, args))
            using (var reader = cmd.ExecuteReader())
            {
                var dt = new DataTable();
                dt.Load(reader);
                return dt;
            }
        }

        #region config
        /// <summary>
        /// A setting as JSON; "{}" when it was never saved.
        /// </summary>
        public string ReadConfig(string name)
        {
            // "{}" deserializes to an object with its default field values.
            DataTable dt = Query("SELECT value FROM config WHERE name = @p0", name);
            return dt.Rows.Count == 0 ? "{}" : dt.Rows[0]["value"].ToString();
        }

        public void SaveConfig(string name, object value)
        {
            // INSERT OR REPLACE replaces an existing row only where a unique or primary key
            // conflicts. The value is stored as serialized JSON.
            Execute("INSERT OR REPLACE INTO config (name, value) VALUES (@p0, @p1)", name, JsonConvert.SerializeObject(value));
        }

        public static UploadConf ReadUploadConf()
        {
            return JsonConvert.DeserializeObject<UploadConf>(GetDb().ReadConfig("UploadConf"));
        }

        public static General ReadGeneralConf()
        {
            return JsonConvert.DeserializeObject<General>(GetDb().ReadConfig("General"));
        }

        public static void SaveGeneralConf(General conf)
        {
            GetDb().SaveConfig("General", conf);
        }

        public static SecurityPolicy ReadSecurityPolicy()
        {
            return JsonConvert.DeserializeObject<SecurityPolicy>(GetDb().ReadConfig("SecurityPolicy"));
        }

        public static void SaveSecurityPolicy(SecurityPolicy policy)
        {
            GetDb().SaveConfig("SecurityPolicy", policy);
        }
        #endregion

        #region data
        /// <summary>
        /// Saves a logger's parameters and all its records; returns the new data set's id.
        /// </summary>
        public int SaveData(Parameters p)
        {
            using (var conn = open())
            using (var tran = conn.BeginTransaction())
            {
                // The first and last times are taken from row order. They are null for an empty
                // table and are stored as DBNull.
                DataTable dt = p.RecordDT;
                object first = dt.Rows.Count > 0 ? dt.Rows[0]["Time"] : null;
                object last = dt.Rows.Count > 0 ? dt.Rows[dt.Rows.Count - 1]["Time"] : null;
                command(conn, "INSERT INTO parameters (serial_num, model_desc, protocol, first_time, last_time, record_count, created_at, data) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                    new object[] { p.SerialNum, p.ModelDesc, (int)p.DeviceProtocolMode, first, last, dt.Rows.Count, Misc.GetDBCurrDateTime(), JsonConvert.SerializeObject(p) }).ExecuteNonQuery();
                // last_insert_rowid is read on the same connection, so it returns the parameters
                // row just inserted.
                int id = Convert.ToInt32(command(conn, "SELECT last_insert_rowid()", new object[0]).ExecuteScalar());
                // The seven null placeholders become DBNull parameters @p0 to @p6. The same
                // command is reused for each row, with its values set by position.
                var insert = command(conn, "INSERT INTO records (parameter_id, time, value1, value2, pause, mark, illumination) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", new object[7]);
                foreach (DataRow row in dt.Rows)
                {
                    object[] values = { id, row["Time"], row["Value1"], row["Value2"], row["Pause"], row["Mark"], row["Illumination"] };
                    for (int i = 0; i < values.Length; i++)
                    {
                        insert.Parameters[i].Value = values[i];
                    }
                    insert.ExecuteNonQuery();
                }
                // An exception before Commit leaves the transaction uncommitted, and disposing it
                // rolls back both the parameters row and the records.
                tran.Commit();
                return id;
            }
        }

        /// <summary>
        /// A saved data set with its records.
        /// </summary>
        public Parameters LoadData(int id)
        {
            DataTable dt = Query("SELECT protocol, data FROM parameters WHERE id = @p0", id);
            if (dt.Rows.Count == 0) return null;
            // The stored protocol chooses the type: USB gives USBParameters, and any other value
            // gives COMParameters.
            Type type = Convert.ToInt32(dt.Rows[0]["protocol"]) == (int)Enums.ProtocolMode.USB ? typeof(USBParameters) : typeof(COMParameters);
            var p = (Parameters)JsonConvert.DeserializeObject(dt.Rows[0]["data"].ToString(), type);
            // A fresh table replaces whatever the JSON carried. Records are added in rowid order,
            // which is the order SaveData inserted them, and null readings are kept as DBNull.
            p.RecordDT = Public.CreateTable();
            foreach (DataRow r in Query("SELECT time, value1, value2, pause, mark, illumination FROM records WHERE parameter_id = @p0 ORDER BY rowid", id).Rows)
            {
                p.RecordDT.Rows.Add(Convert.ToDateTime(r["time"]),
                    r["value1"] is DBNull ? (object)DBNull.Value : Convert.ToSingle(r["value1"]),
                    r["value2"] is DBNull ? (object)DBNull.Value : Convert.ToSingle(r["value2"]),
                    Convert.ToBoolean(r["pause"]), Convert.ToBoolean(r["mark"]), r["illumination"]);
            }
            return p;
        }

        /// <summary>
        /// The saved data sets whose records overlap [from, to], of one serial number when it is
        /// given: id, serial_num, model_desc, first_time, last_time, record_count.
        /// </summary>
        public DataTable QueryData(DateTime from, DateTime to, string serialNum)
        {
            // This is an overlap test: a set from 1 to 5 matches the range 4 to 9. Sets with null
            // times never match. A null or empty serialNum becomes '', which turns the serial
            // filter off.
            return Query("SELECT id, serial_num, model_desc, first_time, last_time, record_count FROM parameters WHERE last_time >= @p0 AND first_time <= @p1 AND (@p2 = '' OR serial_num = @p2) ORDER BY id",
                Misc.GetDBDateTime(from), Misc.GetDBDateTime(to), serialNum ?? "");
        }
        #endregion

        #region compliance
        public DataTable GetAllUsers()
        {
            return Query("SELECT id, username, fullname, type, permissions, changed_pwd, pwd_changed_at FROM users ORDER BY id");
        }

        /// <summary>
        /// Adds a user; the password is kept only as a salted SHA-256 hash.
        /// </summary>
        public void AddUser(Account account, string password)
        {
            // Permissions are stored as a JSON list, and the creation time comes from the database
            // clock helper.
            Execute("INSERT INTO users (username, fullname, password, type, permissions, changed_pwd, pwd_changed_at, created_at) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                account.Username, account.Fullname, hashPassword(password, null), account.Type, JsonConvert.SerializeObject(account.Permissions),
                account.ChangedPwd, Misc.GetDBDateTime(account.PwdChangedAt), Misc.GetDBCurrDateTime());
        }

        /// <summary>
        /// The user with this name and password, or null.
        /// </summary>
        public Account CheckLogin(string username, string password)
        {
            DataTable dt = Query("SELECT id, username, fullname, password, type, permissions, changed_pwd, pwd_changed_at FROM users WHERE username = @p0", username);
            if (dt.Rows.Count == 0) return null;
            DataRow r = dt.Rows[0];
            string stored = r["password"].ToString();
            // The stored value is "salt:hash". Base64 never contains ':', so the part before the
            // first colon is the salt. The given password is hashed with that salt and must match
            // the whole string.
            if (hashPassword(password, stored.Split(':')[0]) != stored) return null;
            return new Account
            {
                Id = Convert.ToInt32(r["id"]), Username = r["username"].ToString(), Fullname = r["fullname"].ToString(), Type = r["type"].ToString(),
                Permissions = JsonConvert.DeserializeObject<List<string>>(r["permissions"].ToString()),
                ChangedPwd = Convert.ToBoolean(r["changed_pwd"]), PwdChangedAt = Convert.ToDateTime(r["pwd_changed_at"])
            };
        }

        /// <summary>
        /// Sets a user's new password; it counts as changed from now.
        /// </summary>
        public void ChangePassword(Account account, string password)
        {
            // The account object is updated first, and the same time is then written to the
            // database.
            account.ChangedPwd = true;
            account.PwdChangedAt = Misc.GetDBCurrDateTime();
            Execute("UPDATE users SET password = @p0, changed_pwd = 1, pwd_changed_at = @p1 WHERE id = @p2", hashPassword(password, null), account.PwdChangedAt, account.Id);
        }

        /// <summary>
        /// "salt:hash", the hash being SHA-256 of the salt and the password; a new random salt
        /// when none is given.
        /// </summary>
        private static string hashPassword(string password, string salt)
        {
            if (salt == null)
            {
                // Sixteen random bytes make a 24-character Base64 salt.
                byte[] bytes = new byte[16];
                using (var rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(bytes);
                }
                salt = Convert.ToBase64String(bytes);
            }
            using (var sha = SHA256.Create())
            {
                // The salt is prefixed to the password text before hashing, and the result is
                // Base64-encoded.
                return salt + ":" + Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + password)));
            }
        }

        public List<SignInfo> GetAllSignInfos(int parameterID)
        {
            var signs = new List<SignInfo>();
            // Signatures come back in their idx order.
            foreach (DataRow r in Query("SELECT idx, username, fullname, meaning, time FROM signs WHERE parameter_id = @p0 ORDER BY idx", parameterID).Rows)
            {
                signs.Add(new SignInfo { Index = Convert.ToInt32(r["idx"]), Username = r["username"].ToString(), Fullname = r["fullname"].ToString(), Meaning = r["meaning"].ToString(), Time = Convert.ToDateTime(r["time"]) });
            }
            return signs;
        }

        public void AddLog(string username, string action, string details, int parameterID)
        {
            // Each entry records the database's current time and is tied to a data set id;
            // logger.Info passes 0 when no set is given.
            Execute("INSERT INTO logs (created_at, username, action, details, parameter_id) VALUES (@p0, @p1, @p2, @p3, @p4)",
                Misc.GetDBCurrDateTime(), username, action, details, parameterID);
        }

        /// <summary>
        /// The audit rows written for a saved data set, oldest first.
        /// </summary>
        public List<UserLog> GetLogs(int parameterID)
        {
            var logs = new List<UserLog>();
            foreach (DataRow r in Query("SELECT created_at, username, action, details FROM logs WHERE parameter_id = @p0 ORDER BY id", parameterID).Rows)
            {
                logs.Add(new UserLog { CreatedAt = Convert.ToDateTime(r["created_at"]), Username = r["username"].ToString(), Action = r["action"].ToString(), Details = r["details"].ToString() });
            }
            return logs;
        }

        /// <summary>
        /// The audit rows written in [from, to], of one user when it is given: created_at,
        /// username, action, details.
        /// </summary>
        public DataTable QueryLogs(DateTime from, DateTime to, string username)
        {
            // The range includes both ends. A null or empty username turns the user filter off.
            return Query("SELECT created_at, username, action, details FROM logs WHERE created_at >= @p0 AND created_at <= @p1 AND (@p2 = '' OR username = @p2) ORDER BY id",
                Misc.GetDBDateTime(from), Misc.GetDBDateTime(to), username ?? "");
        }
        #endregion
    }
}
