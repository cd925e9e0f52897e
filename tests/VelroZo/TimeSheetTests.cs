/*
 * Checks TimeSheetData.PopulateTimeManager against WIP time rows inserted directly for a newly
 * created staff member, so each test sees only its own entries in the shared database. The
 * TimeManager helper supplies every ref argument the method takes and returns only three of the
 * results. Both tests date their rows on a Monday, so the units land in the Monday figures.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class TimeSheetTests
    {
        readonly VelroZoDatabase db;
        public TimeSheetTests(VelroZoDatabase db) { this.db = db; }

        // The time manager's Monday total, passed flag and Monday non-client time for the staff member's batch 7 of 2024.
        Tuple<double, bool, double> TimeManager(int staff)
        {
            // With this unit type, Units are read as hours.minutes: 1.45 and 0.30 are 1h45 and
            // 0h30, which add to 2h15 and come back as 2.15, not the decimal 1.75.
            var ts = new TimeSheetData { Connection = db.Connection(), TimeUnitType = "Hours and Minutes" };
            // acc starts at 40 and every other accumulator starts at zero before the method fills
            // them by ref.
            double mon = 0, tue = 0, wed = 0, thu = 0, fri = 0, sat = 0, sun = 0, total = 0, acc = 40, os = 0, ot = 0, c = 0, nc = 0;
            double mc = 0, tc = 0, wc = 0, thc = 0, fc = 0, sac = 0, suc = 0, mn = 0, tn = 0, wn = 0, thn = 0, fn = 0, san = 0, sun2 = 0;
            bool passed = false, reviewed = false;
            string strPassed = "", strReviewed = "";
            ts.PopulateTimeManager(staff, 7, 2024, ref mon, ref tue, ref wed, ref thu, ref fri, ref sat, ref sun, ref total, ref acc, ref os, ref ot, ref c, ref nc,
                ref passed, ref strPassed, ref reviewed, ref strReviewed, ref mc, ref tc, ref wc, ref thc, ref fc, ref sac, ref suc, ref mn, ref tn, ref wn, ref thn, ref fn, ref san, ref sun2);
            return Tuple.Create(mon, passed, mn);
        }

        [Fact]
        public void TimeManagerAddsHoursAndMinutesAndPassesTheBatchOnlyWhenEveryEntryIsPassed()
        {
            int staff = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('TM', 'Time Manager') SELECT @@IDENTITY AS ID"));
            string insert = "INSERT INTO WIP (TranType, TranDate, Units, ClientID, BatchID, YrPrefix, YearFlag, StaffID, Passed) VALUES ('Time', '2024-06-03', ";
            db.Scalar(insert + "1.45, 1, 7, 2024, 'C', " + staff + ", 'Yes')");
            db.Scalar(insert + "0.30, 1, 7, 2024, 'C', " + staff + ", 'No')");

            // One of the two entries is not passed, so the batch reports not passed even though
            // the other entry is.
            var before = TimeManager(staff);
            Assert.Equal(2.15, before.Item1, 2);
            Assert.False(before.Item2);

            // Once every entry of this staff member is marked passed, the same batch reports
            // passed.
            db.Scalar("UPDATE WIP SET Passed = 'Yes' WHERE StaffID = " + staff);
            Assert.True(TimeManager(staff).Item2);
        }

        [Fact]
        public void TimeManagerCountsOnlyTheEntryWithNoClientAsNonClientTime()
        {
            int staff = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('TN', 'Non Client') SELECT @@IDENTITY AS ID"));
            string insert = "INSERT INTO WIP (TranType, TranDate, Units, ClientID, BatchID, YrPrefix, YearFlag, StaffID, Passed) VALUES ('Time', '2024-06-03', ";
            db.Scalar(insert + "1.45, 1, 7, 2024, 'C', " + staff + ", 'Yes')");
            // The NULL ClientID makes this 0.30 entry non-client time, and the 1.45 entry, which
            // has a client, is left out of it.
            db.Scalar(insert + "0.30, NULL, 7, 2024, 'C', " + staff + ", 'Yes')");

            Assert.Equal(0.30, TimeManager(staff).Item3, 2);
        }
    }
}
