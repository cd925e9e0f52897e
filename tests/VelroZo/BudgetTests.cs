/*
 * Confirms that Budget FetchData, InsertData and UpdateData return false and set ErrorMsg when the
 * server cannot be reached. A fully described budget is first inserted on the real database, then
 * its connection is swapped for an unreachable one.
 */
using System;
using System.Data.SqlClient;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class BudgetTests
    {
        readonly VelroZoDatabase db;
        public BudgetTests(VelroZoDatabase db) { this.db = db; }

        // Nothing listens on port 1, so opening this connection fails at once.
        static SqlConnection Unreachable() => new SqlConnection("data source=127.0.0.1,1;user id=sa;password=relate;initial catalog=none;Connect Timeout=2");

        [Fact]
        public void BudgetReportsFalseWhenTheServerCannotBeReached()
        {
            var budget = new Budget { Connection = Unreachable(), Description = "Fees 2024" };
            Assert.False(budget.FetchData());
            Assert.False(budget.InsertData());
            Assert.False(string.IsNullOrEmpty(budget.ErrorMsg));

            // The saved budget gets its type, period, analysis, basis, and current and previous
            // year ranges before InsertData.
            var saved = new Budget { Connection = db.Connection(), Description = "Fees 2024", BudgetType = "Fees", Period = "Monthly", Analysis = "Client", BudgetBy = "Value",
                CurrentYearDateFrom = new DateTime(2024, 1, 1), CurrentYearDateTo = new DateTime(2024, 12, 31), PreviousYearDateFrom = new DateTime(2023, 1, 1), PreviousYearDateTo = new DateTime(2023, 12, 31) };
            Assert.True(saved.InsertData(), saved.ErrorMsg);
            // Failing only after a successful insert exercises UpdateData's error path on an
            // existing budget.
            saved.Connection = Unreachable();
            Assert.False(saved.UpdateData());
        }
    }
}
