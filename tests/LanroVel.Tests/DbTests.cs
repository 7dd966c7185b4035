/*
 * Saves logger data sets through the shared Db and reads them back to check them. A USB data set
 * and a serial data set must each load as the same concrete type, with equal serial number, upper
 * limits, mark record and record rows. A query by serial number and time range must find a saved
 * set only when the range overlaps its records.
 */
using System;
using System.Data;
using System.Linq;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;
using Xunit;

namespace LanroVel.Tests
{
    public class DbTests
    {
        [Fact]
        public void SavedDataSetsReadBackUnchanged()
        {
            Db db = Db.GetDb();
            Parameters[] sets = { TestData.Logger<USBParameters>("U1001", ModelType.ET8TH, "ET8TH"), TestData.Logger<COMParameters>("C2002", ModelType.RC4HA, "RC-4HA") };
            foreach (Parameters saved in sets)
            {
                // SaveData returns the new row's id, and LoadData is given that id; a positive id
                // is the only check made on it.
                int id = db.SaveData(saved);
                Assert.True(id > 0);
                Parameters loaded = db.LoadData(id);
                Assert.IsType(saved.GetType(), loaded);
                Assert.Equal(saved.SerialNum, loaded.SerialNum);
                Assert.Equal(saved.UpperLimitTempValue, loaded.UpperLimitTempValue);
                Assert.Equal(saved.MarkRecord, loaded.MarkRecord);
                Assert.Equal(saved.RecordDT.Rows.Count, loaded.RecordDT.Rows.Count);
                for (int i = 0; i < saved.RecordDT.Rows.Count; i++)
                {
                    // Comparing ItemArray checks every column of each row. Each value must come
                    // back with an equal type as well as an equal value.
                    Assert.Equal(saved.RecordDT.Rows[i].ItemArray, loaded.RecordDT.Rows[i].ItemArray);
                }
            }
        }

        [Fact]
        public void QueryFindsDataSetsOverlappingTheRangeOfOneSerialNumber()
        {
            Db db = Db.GetDb();
            // A fresh serial number keeps rows saved by earlier runs against the same database out
            // of the result, so Single sees only this set.
            string serial = "Q" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int id = db.SaveData(TestData.Logger<USBParameters>(serial, ModelType.ET8T, "ET8T"));
            // The range starts three minutes after the first record and still finds the set. A
            // range that starts a day later finds nothing.
            DataTable found = db.QueryData(TestData.Start.AddMinutes(3), TestData.Start.AddDays(1), serial);
            Assert.Equal(id, Convert.ToInt32(Assert.Single(found.Rows.Cast<DataRow>())["id"]));
            Assert.Empty(db.QueryData(TestData.Start.AddDays(1), TestData.Start.AddDays(2), serial).Rows);
        }
    }
}
