/*
 * Tests Communication's record methods and its grid queries against the shared database. The
 * record tests cover fetch, update, marking as read and finding staff by name. The grid tests call
 * FetchGridData with views named "Client", "Staff", "All Communications" and "Communications
 * History". They check that the views apply access-group rights from AccessRight rows, include
 * clients linked through a shared master, merge Task rows into the communication list, and hide
 * later duplicate rows for a client. Rows are seeded with raw SQL, and results are compared by
 * subject or ID. Helpers seed a staff member with a call and a task, and pull trimmed subjects out
 * of a grid.
 */
using System;
using System.Collections;
using System.Data;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class CommunicationTests
    {
        readonly VelroZoDatabase db;
        public CommunicationTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void CommunicationIsFetchedAndUpdatedWithItsClientName()
        {
            int name = Convert.ToInt32(db.Scalar("INSERT INTO Name (Name) VALUES ('Acme') SELECT @@IDENTITY AS ID"));
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, NameID) VALUES ('COM1', " + name + ") SELECT @@IDENTITY AS ID"));
            // The start is stored with a time of 09:30, which FetchData exposes as StartTime.
            int id = Convert.ToInt32(db.Scalar("INSERT INTO Communication (CommType, Direction, Subject, StaffID, ClientID, StartDate) VALUES ('E-Mail', 'In', 'Accounts', 1, "
                + client + ", '2024-06-03 09:30') SELECT @@IDENTITY AS ID"));

            var comm = new Communication { Connection = db.Connection(), ID = id };
            Assert.True(comm.FetchData(), comm.ErrorMsg);
            Assert.Equal("Accounts", comm.Subject);
            Assert.Equal(client, comm.ClientID);
            // The client's name is followed by its code in square brackets.
            Assert.Equal("Acme [COM1]", comm.ClientNameWithCode);
            Assert.Equal("09:30", comm.StartTime);

            comm.Subject = "Accounts 2024";
            comm.Body = "Please find the accounts attached.";
            Assert.True(comm.UpdateData(), comm.ErrorMsg);
            Assert.Equal("Accounts 2024", db.Scalar("SELECT Subject FROM Communication WHERE ID = " + id).ToString().Trim());
            // AssignToID must read 1 after the update, the same as the StaffID the row was
            // inserted with.
            Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT AssignToID FROM Communication WHERE ID = " + id)));

            // Marking as read for staff 1 must set both ReadFlag and AssignToReadFlag to Y.
            Assert.True(comm.MakeRead("Y", 1), comm.ErrorMsg);
            Assert.Equal("Y", db.Scalar("SELECT ReadFlag FROM Communication WHERE ID = " + id).ToString().Trim());
            Assert.Equal("Y", db.Scalar("SELECT AssignToReadFlag FROM Communication WHERE ID = " + id).ToString().Trim());
            Assert.Equal(1, comm.GetStaffID("Administrator"));
        }
    
        [Fact]
        public void GridHidesTheCommunicationTypesTheLogonUsersGroupMayNotSee()
        {
            int group = Convert.ToInt32(db.Scalar("INSERT INTO AccessGroup (Description) VALUES ('No mail') SELECT @@IDENTITY AS ID"));
            int user = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name, AccessType, AccessGrpID) VALUES ('NM', 'No Mail', 'Group', " + group + ") SELECT @@IDENTITY AS ID"));
            // Ticks the "No E-Mail" right in the CommunicationData data-selection section for the
            // new group.
            db.Scalar("INSERT INTO AccessRight (AccessGroupID, AccessType, SectionName, OptionName, FunctionName, Ticked) VALUES (" + group
                + ", 'Group', 'Data Selection', 'CommunicationData', 'No E-Mail', 'Yes')");
            foreach (string type in new[] { "E-Mail", "Phone" })
                db.Scalar("INSERT INTO Communication (CommType, Subject, StaffID, StartDate) VALUES ('" + type + "', 'Grid " + type + "', 1, '2024-06-03')");

            var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { "Subject" } };
            // The logon user is the member of the restricted group, so the group's rights decide
            // what the grid shows.
            DataTable grid = comm.FetchGridData("All Communications", 0, user, false, false, false, "");
            Assert.True(grid != null, comm.ErrorMsg);
            var subjects = new System.Collections.Generic.List<string>();
            foreach (DataRow row in grid.Rows) subjects.Add(row["Subject"].ToString().Trim());
            Assert.Contains("Grid Phone", subjects);
            // The e-mail is hidden and the phone call stays.
            Assert.DoesNotContain("Grid E-Mail", subjects);
        }

        [Fact]
        public void ClientGridShowsLinkedClientsAndTasksInTheirOwnColumns()
        {
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('LNK1') SELECT @@IDENTITY AS ID"));
            int sibling = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('LNK2') SELECT @@IDENTITY AS ID"));
            // The client has two masters; the sibling shares only the second one.
            db.Scalar("INSERT INTO ClientLink (ChildID, MasterID) VALUES (" + client + ", 9101), (" + client + ", 9102), (" + sibling + ", 9102)");
            // The sibling's mail should reach the client's grid only through master 9102, which
            // both clients share.
            db.Scalar("INSERT INTO Communication (CommType, Subject, StaffID, ClientID, StartDate) VALUES ('E-Mail', 'Sibling mail', 1, " + sibling + ", '2024-06-03')");
            db.Scalar("INSERT INTO Task (TaskType, TaskDesc, TaskStatus, DraftActual, StaffID, ClientID, StartDateTime) VALUES ('Task', 'Call back', 'Open', 'Actual', 1, "
                + client + ", '2024-06-04')");

            var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { "Subject" } };
            DataTable grid = comm.FetchGridData("Client", client, 1, true, true, false, "");
            Assert.True(grid != null && grid.Columns.Contains("Subject"), comm.ErrorMsg);
            var subjects = new System.Collections.Generic.List<string>();
            foreach (DataRow row in grid.Rows) subjects.Add(row["Subject"].ToString().Trim());
            Assert.Contains("Sibling mail", subjects);
            DataRow task = grid.Select("Subject = 'Call back'")[0];
            // Task rows use their own columns: ReadFlag1 reads Y and Status carries the
            // DraftActual value.
            Assert.Equal("Y", task["ReadFlag1"].ToString());
            Assert.Equal("Actual", task["Status"].ToString());
        }

        [Fact]
        public void StaffTaskListShowsOnlyTheSelectedStaffMembersTasks()
        {
            int[] staff = new int[2];
            for (int i = 0; i < 2; i++)
            {
                staff[i] = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('TK" + i + "', 'Tasker " + i + "') SELECT @@IDENTITY AS ID"));
                db.Scalar("INSERT INTO Task (TaskType, TaskDesc, TaskStatus, StaffID, StartDateTime) VALUES ('Task', 'Task of " + i + "', 'Open', " + staff[i] + ", '2024-06-04')");
            }

            var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { "Subject" }, CommType = "Task" };
            // The Staff view with CommType Task must list only tasks owned by staff[0].
            DataTable grid = comm.FetchGridData("Staff", staff[0], 1, false, false, false, "");
            Assert.Contains(grid.Select(), row => row["Subject"].ToString() == "Task of 0");
            Assert.DoesNotContain(grid.Select(), row => row["Subject"].ToString() == "Task of 1");
        }

        [Fact]
        public void TaskOnlyGridKeepsTheLogonUsersTaskRights()
        {
            int group = Convert.ToInt32(db.Scalar("INSERT INTO AccessGroup (Description) VALUES ('My tasks') SELECT @@IDENTITY AS ID"));
            int user = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name, AccessType, AccessGrpID) VALUES ('MT', 'My Tasks', 'Group', " + group + ") SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO AccessRight (AccessGroupID, AccessType, SectionName, OptionName, FunctionName, Ticked) VALUES (" + group
                + ", 'Group', 'Data Selection', 'TaskData', 'Just My Events/Tasks/Meetings', 'Yes')");
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('TSK1') SELECT @@IDENTITY AS ID"));
            // Seeds three tasks. The user owns and is assigned the first, for this client. Staff 1
            // has the second, also for this client. The third is assigned to the user with no
            // client.
            db.Scalar("INSERT INTO Task (TaskType, TaskDesc, StaffID, AssignToID, ClientID, StartDateTime) VALUES ('Task', 'Mine here', " + user + ", " + user + ", " + client
                + ", '2024-06-04'), ('Task', 'Not mine', 1, 1, " + client + ", '2024-06-04'), ('Task', 'Mine elsewhere', 1, " + user + ", 0, '2024-06-04')");

            var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { "Subject" }, CommType = "Task" };
            // The "Just My Events/Tasks/Meetings" right limits the client view to the user's own
            // task for that client.
            Assert.Equal(new[] { "Mine here" }, Subjects(comm.FetchGridData("Client", client, user, false, false, false, ""), comm));
            // The history view is not limited to one client, so the user's task with no client
            // appears, but staff 1's task does not.
            string[] history = Subjects(comm.FetchGridData("Communications History", 0, user, false, false, false, ""), comm);
            Assert.Contains("Mine elsewhere", history);
            Assert.DoesNotContain("Not mine", history);
        }

        /// <summary>
        /// Creates a staff member who owns and is assigned one phone call and one task. It also
        /// adds a later task for staff 1, which the grid must not show for this staff member.
        /// </summary>
        int StaffWithCallAndTask(string code, int campaign)
        {
            int staff = Convert.ToInt32(db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('" + code + "', 'Merger') SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO Communication (CommType, Subject, StaffID, AssignToID, CampaignID, StartDate) VALUES ('Phone', '" + code + " call', " + staff + ", " + staff + ", " + campaign + ", '2024-06-03')");
            db.Scalar("INSERT INTO Task (TaskType, TaskDesc, TaskStatus, DraftActual, StaffID, AssignToID, StartDateTime) VALUES ('Task', '" + code + " task', 'Open', 'Actual', " + staff + ", " + staff + ", '2024-06-04')");
            db.Scalar("INSERT INTO Task (TaskType, TaskDesc, TaskStatus, DraftActual, StaffID, AssignToID, StartDateTime) VALUES ('Task', '" + code + " other', 'Open', 'Actual', 1, 1, '2024-06-05')");
            return staff;
        }

        /// <summary>
        /// Checks for the Subject column before reading rows, so a failed query reports ErrorMsg
        /// instead of throwing on a missing column.
        /// </summary>
        static string[] Subjects(DataTable grid, Communication comm)
        {
            Assert.True(grid.Columns.Contains("Subject"), comm.ErrorMsg);
            var subjects = new System.Collections.Generic.List<string>();
            foreach (DataRow row in grid.Rows) subjects.Add(row["Subject"].ToString().Trim());
            return subjects.ToArray();
        }

        [Fact]
        public void GridMergesTheStaffMembersTasksWithTheirCommunications()
        {
            int staff = StaffWithCallAndTask("MRG1", 0);
            var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { "Subject", "StartDate", "ReadFlag", "StaffName" } };
            string[] subjects = Subjects(comm.FetchGridData("Staff", staff, staff, true, false, false, ""), comm);
            // The task starts a day after the call and is listed first, so the merged rows run
            // newest first. Staff 1's task is left out.
            Assert.Equal(new[] { "MRG1 task", "MRG1 call" }, subjects);
            foreach (string view in new[] { "All Communications", "Communications History" })
            {
                subjects = Subjects(comm.FetchGridData(view, staff, staff, true, false, false, ""), comm);
                Assert.Contains("MRG1 call", subjects);
                Assert.Contains("MRG1 task", subjects);
            }
        }

        [Fact]
        public void CampaignGridMergesTheStaffMembersTasksWithTheirCommunications()
        {
            int staff = StaffWithCallAndTask("MRG2", 5);
            var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { "Subject", "StartDate", "ReadFlag" } };
            // This overload takes campaign 5 in place of the text argument; the call seeded for
            // campaign 5 and the task must both appear, newest first.
            Assert.Equal(new[] { "MRG2 task", "MRG2 call" }, Subjects(comm.FetchGridData("Staff", staff, staff, true, 5, false), comm));
        }

        [Fact]
        public void ClientGridHidesOnlyTheLaterDuplicatesWhetherOrNotSubjectIsShown()
        {
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('DUP1') SELECT @@IDENTITY AS ID"));
            // The subject is pasted in as SQL text, so passing null stores a NULL subject.
            Func<string, int, int> add = (subject, owner) => Convert.ToInt32(db.Scalar("INSERT INTO Communication (CommType, Direction, Subject, StaffID, ClientID, StartDate) VALUES ('Phone', 'In', "
                + subject + ", 1, " + owner + ", '2024-06-03') SELECT @@IDENTITY AS ID"));
            // first and repeat are identical calls for the client. untitled has no subject. linked
            // has ClientID 0 and reaches the client only through CommunicationDtl.
            int first = add("'Same call'", client), repeat = add("'Same call'", client), untitled = add("null", client), linked = add("'Contact call'", 0);
            db.Scalar("INSERT INTO CommunicationDtl (CommID, LinkID, LinkType) VALUES (" + linked + ", " + client + ", 'Client Contact')");

            foreach (string column in new[] { "Subject", "StartDate" })
            {
                var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { column } };
                var ids = new System.Collections.Generic.List<int>();
                foreach (DataRow row in comm.FetchGridData("Client", client, 1, false, false, true, "").Rows) ids.Add(Convert.ToInt32(row["ID"]));
                ids.Sort();
                // Only the repeat is hidden. The untitled and linked rows stay, and the result is
                // the same whether the grid shows Subject or StartDate.
                Assert.Equal(new[] { first, untitled, linked }, ids);
            }
        }

        [Fact]
        public void SupportAndBodyTextListsRunOutsideTheStaffScope()
        {
            int name = Convert.ToInt32(db.Scalar("INSERT INTO Name (Name) VALUES ('Support Ltd') SELECT @@IDENTITY AS ID"));
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, NameID) VALUES ('SUP1', " + name + ") SELECT @@IDENTITY AS ID"));
            int id = Convert.ToInt32(db.Scalar("INSERT INTO Communication (CommType, Subject, StaffID, ClientID, CampaignID, StartDate) VALUES ('Phone', 'Support call', 1, "
                + client + ", 7, '2024-06-03') SELECT @@IDENTITY AS ID"));

            var comm = new Communication { Connection = db.Connection(), Columns = new ArrayList { "Subject" } };
            // Both FetchGridDataX overloads must return the campaign 7 call to logon user 1 in the
            // "All Communications" view.
            foreach (DataTable grid in new[] { comm.FetchGridDataX("All Communications", 0, 1, false, 0, false, 0), comm.FetchGridDataX("All Communications", 0, 1, false, 0, "All") })
                Assert.Contains(grid.Select(), row => row["Subject"].ToString().Trim() == "Support call");
            // The body-text list for the client and campaign 7 must include the seeded row,
            // matched by ID.
            Assert.Contains(comm.FetchBodyText("Client", client, 1, false, 7, false).Select(), row => Convert.ToInt32(row["ID"]) == id);
        }
    }
}
