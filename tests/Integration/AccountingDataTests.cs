/*
 * Checks that every accounts-data, tracker-data and resolution-list collection honours the start
 * index given to ICollection.CopyTo. A period is built holding one group, which holds one
 * rounding, which holds one item. One-entry task, template and resolution lists are added
 * alongside, and each collection is then copied into the second slot of a two-slot array.
 */
using System;
using System.Collections;
using System.Linq;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.TrackerData;
using Xunit;

namespace Tests.Integration
{
    /// <summary>The accounts data collections (005): periods, their groups, roundings and items; the tracker data collections; and a resolution list's items.</summary>
    public class AccountingDataTests
    {
        [Fact]
        public void CollectionsCopyFromTheGivenArrayPositionOn()
        {
            AccountsDataPeriod period = new AccountsDataPeriod(new DateTime(2024, 4, 6), new DateTime(2025, 4, 5));
            AccountsDataPeriodGroup group = new AccountsDataPeriodGroup(Group.Income);
            AccountsDataPeriodGroupRounding rounding = new AccountsDataPeriodGroupRounding(1m);
            // The nesting is wired by hand, one level into the next, so each collection in the
            // loop holds exactly one entry.
            period.Groups.Add(group);
            group.Roundings.Add(rounding);
            rounding.Items.Add(new AccountsDataPeriodItem("S1", "Sales", 10m));
            AccountsDataPeriodCollection periods = new AccountsDataPeriodCollection();
            periods.Add(period);
            TrackerDataTaskCollection tasks = new TrackerDataTaskCollection();
            tasks.Add(new TrackerDataTask("T1"));
            TrackerDataTemplateCollection templates = new TrackerDataTemplateCollection();
            templates.Add(new TrackerDataTemplate("VAT"));
            Garrirel.UI.ResolutionList resolutions = new Garrirel.UI.ResolutionList();
            resolutions.Items.Add(new Garrirel.UI.ResolutionListItem("change", "Smith", "Person"));

            // A one-entry collection copies into the second place of a two-place array.
            foreach (ICollection list in new ICollection[] { periods, period.Groups, group.Roundings, rounding.Items, tasks, templates, resolutions.Items })
            {
                // With index 1, a CopyTo that ignored the index would fill slot 0 and leave slot 1
                // null, failing the check.
                object[] copied = new object[2];
                list.CopyTo(copied, 1);
                // Same compares references, so the slot must hold the very object the collection
                // holds.
                Assert.Same(list.Cast<object>().Single(), copied[1]);
            }
        }
    }
}
