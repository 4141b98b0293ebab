using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using IXVATODemoProject;
using Xunit;

namespace IXVATO.Tests
{
    /// <summary>
    /// One case a job, through the library and the demo program on the SQL Server stand-in.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        /// <summary>
        /// Set by xUnit from the collection fixture; only its connection string is read, and only
        /// by the synchronisation test.
        /// </summary>
        readonly DatabaseFixture _Database;

        public DatabaseTests(DatabaseFixture database)
        {
            _Database = database;
        }

        /// <summary>
        /// First of three versions of one table's column list, each subclass adding to the one
        /// before. The synchronisation test moves dbo.Scores through them in order.
        /// </summary>
        class ScoresBefore : Table
        {
            public ScoresBefore(string connection)
            {
                TableName = "dbo.Scores";
                Connection = new SqlConnection(connection);
            }

            public override void AddColumnsToTable()
            {
                Columns.AddDefaultColumns(this);
                Columns.AddTextBox(this, "Name", "Name", 50, 100);
            }
        }

        class ScoresAfter : ScoresBefore
        {
            public ScoresAfter(string connection) : base(connection) { }

            public override void AddColumnsToTable()
            {
                base.AddColumnsToTable();
                Columns.AddIntBox(this, "Points", "Points", 100);
            }
        }

        class ScoresRenamed : ScoresAfter
        {
            public ScoresRenamed(string connection) : base(connection) { }

            public override void AddColumnsToTable()
            {
                base.AddColumnsToTable();
                // Score passes "Points" as its last argument, and the synchronisation test expects
                // Score to then read the 7 that was stored under Points.
                Columns.AddIntBox(this, "Score", "Score", 100, true, "Points");
            }
        }

        /// <summary>
        /// Types into a cell of the grid as a user does: edit, text, end of edit.
        /// </summary>
        static void Type(DataGridView grid, DataGridViewRow row, string column, string text)
        {
            grid.CurrentCell = row.Cells[column];
            // EditingControl is null until BeginEdit has run, so the order of these lines matters.
            // EndEdit then commits the control's text to the cell, as leaving the cell would.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        static List<string> Texts(DataGridView grid, string column)
        {
            // The grid's empty row for new input is skipped, and Convert.ToString turns a null or
            // DBNull cell into an empty string.
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value)).ToList();
        }

        /// <summary>
        /// Takes one mail on the SMTP port that App.config gives the library's SmtpClient and gives
        /// its text.
        /// </summary>
        static Task<string> ReceiveMail()
        {
            // The listener starts here, before the task is returned, so it already accepts when
            // the caller makes the library send. Start throws if the port is taken.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 2525);
            listener.Start();
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    // Listening stops after the first connection, so exactly one mail is taken and
                    // the port is free again.
                    listener.Stop();
                    StringBuilder mail = new StringBuilder();
                    writer.WriteLine("220 sink");
                    // Every client line gets 250. DATA first gets 354, and its 250 comes only
                    // after the body up to the lone dot has been read. QUIT or the end of input
                    // leaves the loop, and the session ends with 221.
                    for (string line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
                    {
                        if (line == "DATA")
                        {
                            writer.WriteLine("354 go on");
                            for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                                mail.AppendLine(line);
                        }
                        writer.WriteLine("250 ok");
                    }
                    writer.WriteLine("221 bye");
                    return mail.ToString();
                }
            });
        }

        /// <summary>
        /// Inserts a Table1 row the way the library's parameters do and gives its ID.
        /// </summary>
        static int NewTable1Row(string text, double number)
        {
            Table1 table = new Table1();
            // With the parameters cleared, the values set below are the ones NewRow is given. A
            // null text sets no TextColumn at all, which is how the filter tests get a row without
            // text.
            table.Parameters.Clear();
            table.SetParameter("Deleted", false);
            if (text != null)
                table.SetParameter("TextColumn", text);
            table.SetParameter("FloatColumns", number);
            return table.NewRow();
        }

        [Fact]
        public void StartMakesTablesWithDefaultRowsAndSynchronisationAddsAMissingColumn()
        {
            // Initialization.Start in the fixture leaves a user with ID 1 and makes group 1 an
            // administrator group; the login test logs in as that same user.
            Assert.Equal("Backup_Passw:123", new Users().UserName(1));
            Assert.True(new PermissionGroups().IsAdmin(1));

            ScoresBefore before = new ScoresBefore(_Database.ConnectionString);
            Synchronisation.CheckTableStructure(before);
            ScoresAfter after = new ScoresAfter(_Database.ConnectionString);
            // Points is still missing here, because the fixture's data folder is new each run and
            // only ScoresBefore's columns have been created so far.
            Assert.False(Synchronisation.ColumnExists(after.Columns["Points"]));

            Synchronisation.CheckTableStructure(after);

            Assert.True(Synchronisation.ColumnExists(after.Columns["Points"]));
            Assert.True(Synchronisation.TableExists(after));

            after.SetParameter("Points", 7);
            int id = after.NewRow();
            ScoresRenamed renamed = new ScoresRenamed(_Database.ConnectionString);
            // Synchronising the Score version must keep the stored value: the row written with
            // Points = 7 reads back 7 under Score.
            Synchronisation.CheckTableStructure(renamed);
            renamed.SetParameter("ID", id);
            Assert.Equal("7", renamed.Columns["Score"].Value);
        }

        [Fact]
        public void LoginTakesTheRightPasswordAndGivesUpAfterThreeWrongOnes()
        {
            bool loggedIn = false;
            Ui.During(() => loggedIn = User.UserSuccessfullyLoged,
                Ui.Fill("Login", "btnLogin", "txtUserName", "Backup_Passw:123", "txtPassword", "123"));
            Assert.True(loggedIn);
            Assert.Equal(1, User.ID);
            Assert.Equal("Backup_Passw:123", User.Name);
            Assert.True(User.IsAdmin);

            // Three wrong passwords, each answered at its own "Login - Warning" dialog, must end
            // without a successful login.
            Ui.During(() => loggedIn = User.UserSuccessfullyLoged,
                Ui.Fill("Login", "btnLogin", "txtPassword", "wrong"), Ui.Answer("Login - Warning", DialogResult.OK),
                Ui.Fill("Login", "btnLogin", "txtPassword", "wrong"), Ui.Answer("Login - Warning", DialogResult.OK),
                Ui.Fill("Login", "btnLogin", "txtPassword", "wrong"), Ui.Answer("Login - Warning", DialogResult.OK));
            Assert.False(loggedIn);
        }

        [Fact]
        public void ACellEditIsSavedWithItsChangeProtocolRow()
        {
            Table2Form form = new Table2Form();
            form.Show();
            Table2 table = Ui.Field<Table2>(form, "tblTable2");
            // NewClick with a null sender and null args acts as the New button. The new row is the
            // grid's last, and its ID, read from the cell, is the database ID used below.
            table.NewClick(null, null);
            DataGridViewRow row = table.DataGridView.Rows[table.DataGridView.Rows.Count - 1];
            int id = (int)row.Cells["ID"].Value;

            Type(table.DataGridView, row, "PlayerName", "Carla");

            // A fresh Table2 reads from the database, so this shows the edit was saved when
            // EndEdit ran inside Type, not just held in the grid.
            Assert.Equal("Carla", new Table2().Value("PlayerName", id));
            ChangeProtocol protocol = new ChangeProtocol();
            protocol.AddParameter("TableName", "dbo.Table2");
            protocol.AddParameter("TableID", id);
            // Exactly one protocol row for this table and ID is allowed, so creating the row
            // through NewClick must write none and the single edit exactly one.
            DataRow entry = Assert.Single(protocol.DataTable.Rows.Cast<DataRow>());
            Assert.Equal("PlayerName", entry["ColumnName"]);
            Assert.Equal("Carla", entry["Value"]);
            form.Close();
        }

        [Fact]
        public void NewCopyAndSoftDeleteOfARow()
        {
            Table2Form form = new Table2Form();
            form.Show();
            Table2 table = Ui.Field<Table2>(form, "tblTable2");
            // The count is taken after the form has loaded, so the counts below are relative to
            // whatever rows earlier tests left.
            int before = table.Count;

            table.NewClick(null, null);
            DataGridView grid = table.DataGridView;
            Type(grid, grid.Rows[grid.Rows.Count - 1], "PlayerName", "Dora");
            table.CopyClick(null, null);

            // New and Copy add two rows; the copy lands last in the grid, carries Dora and becomes
            // the current row.
            Assert.Equal(before + 2, table.Count);
            DataGridViewRow copy = grid.Rows[grid.Rows.Count - 1];
            Assert.Equal("Dora", copy.Cells["PlayerName"].Value);
            int copyId = (int)copy.Cells["ID"].Value;
            Assert.Equal(copyId, table.CurrentID);

            // The German confirmation is answered Yes; the count then drops by one, and the copy,
            // the current row, leaves the grid.
            Ui.During(() => table.DeleteClick(null, null), Ui.Answer("Löschbestätigung", DialogResult.Yes));

            Assert.Equal(before + 1, table.Count);
            Assert.DoesNotContain(grid.Rows.Cast<DataGridViewRow>(), r => Equals(r.Cells["ID"].Value, copyId));
            Table2 all = new Table2();
            // With its parameters cleared, this Table2 still finds the copy, and its Deleted reads
            // "True": the row was flagged, not removed.
            all.Parameters.Clear();
            all.SetParameter("ID", copyId);
            Assert.Equal("True", all.Columns["Deleted"].Value);
            form.Close();
        }

        [Fact]
        public void FilterJoinsGroupsWithLikeAndNull()
        {
            // The first ID bounds the search below, since other tests in the same database may
            // leave Table1 rows with no text or with matching text.
            int first = NewTable1Row("Alpha", 1);
            NewTable1Row("Beta", 2);
            NewTable1Row("alphabet", 3);
            NewTable1Row(null, 4);
            NewTable1Row("ALPHA", 9);
            Table1 table = new Table1();
            // The asserts need the OR grouped inside the ANDs: ID >= first AND (TextColumn LIKE
            // '%alpha%' OR TextColumn IS NULL) AND FloatColumns < 5. Traced over the five rows,
            // Alpha (1) and alphabet (3) match without regard to case and the NULL row (4) passes.
            // Beta fails the LIKE, and ALPHA (9) fails the number test. Under plain SQL precedence
            // ALPHA would be kept, since AND binds tighter than OR. The expected list keeps the
            // order of insertion.
            table.AddParameter("ID", first, "", Operator.Conditional.AND, Operator.Rational.biggerequal);
            table.AddParameter("TextColumn", "%alpha%", "", Operator.Conditional.AND, Operator.Rational.like, 50);
            table.AddParameter("TextColumn", DBNull.Value, "", Operator.Conditional.OR, Operator.Rational.NULL, 50);
            table.AddParameter("FloatColumns", 5, "", Operator.Conditional.AND, Operator.Rational.smaller);

            List<string> texts = table.DataTable.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["TextColumn"])).ToList();

            Assert.Equal(new[] { "Alpha", "alphabet", "" }, texts);
        }

        [Fact]
        public void FilterDialogRejectsAWrongDateAndAddsANullSearchOnOk()
        {
            NewTable1Row(null, 1);
            Table1Form form = new Table1Form();
            form.Show();
            Table1 table = Ui.Field<Table1>(form, "tblTable1");
            int before = table.Parameters.Count;
            Filter filter = new Filter(table, table.Columns["DateColumn"], false);
            filter.Show();

            // Text that is no date must be refused for the date column: the "Datum" warning comes
            // up, and no parameter is added.
            Ui.Field<TextBox>(filter, "txtFilterValue").Text = "no date";
            Ui.During(Ui.Field<Button>(filter, "btnADD").PerformClick, Ui.Answer("Datum", DialogResult.OK));
            Assert.Equal(before, table.Parameters.Count);
            Assert.False(filter.ChangesMade);

            Ui.Field<ComboBox>(filter, "cboTableColumns").SelectedValue = "TextColumn";
            // The assert below shows that index 6 of the operator list is the NULL test.
            Ui.Field<ComboBox>(filter, "cboRationalOperator").SelectedIndex = 6;
            Ui.Field<Button>(filter, "btnOK").PerformClick();

            Assert.Contains(table.Parameters.Values, p => p.Column.Name == "TextColumn" && p.RationalOperator == Operator.Rational.NULL);
            filter.Close();
            form.Close();
        }

        [Fact]
        public void SortOrdersTheGridByAColumnBothWays()
        {
            foreach (string name in new[] { "mike", "Bert", "Zoe" })
            {
                Table2 insert = new Table2();
                insert.SetParameter("PlayerName", name);
                insert.NewRow();
            }
            Table2Form form = new Table2Form();
            form.Show();
            Table2 table = Ui.Field<Table2>(form, "tblTable2");

            table.OrderByColumn("PlayerName");
            List<string> ascending = Texts(table.DataGridView, "PlayerName");
            // The sort direction is passed as part of the column text.
            table.OrderByColumn("PlayerName DESC");
            List<string> descending = Texts(table.DataGridView, "PlayerName");

            // Case is ignored in the order: the names inserted above sort as Bert, mike, Zoe,
            // where an ordinal sort would give Bert, Zoe, mike because 'Z' comes before 'm'.
            Assert.Equal(ascending.OrderBy(n => n, StringComparer.OrdinalIgnoreCase), ascending);
            Assert.True(ascending.IndexOf("Bert") < ascending.IndexOf("mike") && ascending.IndexOf("mike") < ascending.IndexOf("Zoe"));
            // Only the texts are compared, so rows with equal names cannot break the reverse check
            // by swapping places.
            Assert.Equal(Enumerable.Reverse(ascending), descending);
            Assert.Equal(descending.Count, table.Count);
            form.Close();
        }

        [Fact]
        public void AggregatesOfAColumnFollowTheFilter()
        {
            int first = NewTable1Row("sum", 1.5);
            NewTable1Row("sum", 2.5);
            NewTable1Row("sum", 5);
            Table1 table = new Table1();
            // ID >= first keeps rows from before this test out of the aggregates.
            table.AddParameter("ID", first, "", Operator.Conditional.AND, Operator.Rational.biggerequal);
            table.AddParameter("TextColumn", "sum");
            Column column = table.Columns["FloatColumns"];

            // The sum is 1.5 + 2.5 + 5 = 9, the average 9 / 3 = 3, the maximum 5 and the minimum
            // 1.5. All are exact in binary floating point, so exact float comparisons hold.
            Assert.Equal(9f, column.Sum);
            Assert.Equal(5f, column.Max);
            Assert.Equal(3f, column.Avg);
            Assert.Equal(1.5f, column.Min);
        }

        [Fact]
        public void SavedColumnSettingsAreReadBack()
        {
            Table2Form form = new Table2Form();
            form.Show();
            Table2 table = Ui.Field<Table2>(form, "tblTable2");
            table.DataGridView.Columns["PlayerName"].Width = 237;

            Ui.During(() => ColumnSettings.SaveSettings(table), Ui.Answer("Einstellungen", DialogResult.OK));
            form.Close();

            // This is a new form instance, so the 237 can only come from the settings saved above.
            Table2Form again = new Table2Form();
            again.Show();
            Assert.Equal(237, Ui.Field<Table2>(again, "tblTable2").DataGridView.Columns["PlayerName"].Width);
            again.Close();
        }

        [Fact]
        public void TableSettingsFormListsEveryColumnOfTheTable()
        {
            // User is static and the error-log test switches User.ID to a new user, so this test
            // sets the administrator back before opening the form.
            User.ID = 1;
            UsersForm users = new UsersForm();
            users.Show();
            Users table = Ui.Field<Users>(users, "tblUsers");

            TableSettingsForm settings = new TableSettingsForm("UsersForm", table);
            settings.Show();

            DataGridView grid = Ui.Field<DataGridView>(settings, "dgvTableSettings");
            // Both sides are sorted, so only the set of names matters, not the row order of the
            // settings grid.
            Assert.Equal(table.Columns.Select(c => c.Name).OrderBy(n => n), Texts(grid, "ColumnName").OrderBy(n => n));
            settings.Close();
            users.Close();
        }

        static void AddMenuPermission(string nodeName, Permission.PermissionValue level)
        {
            MenuPermissions permissions = new MenuPermissions();
            permissions.Parameters.Clear();
            permissions.SetParameter("Deleted", false);
            permissions.SetParameter("MenuName", "tvMenu");
            permissions.SetParameter("NodeName", nodeName);
            // PermissionGroupID comes from the current user, so User.ID must be set before this is
            // called, as the menu test does.
            permissions.SetParameter("PermissionGroupID", User.GroupID);
            permissions.SetParameter("Permission", (int)level);
            permissions.NewRow();
        }

        [Fact]
        public void MenuPermissionsHideAndGreyNodesAndADisabledNodeOpensNothing()
        {
            User.ID = 1;
            // These permission rows stay in the shared database, so any MainForm opened later in
            // the run also hides Table2 and greys Users.
            AddMenuPermission("Table2", Permission.PermissionValue.HiddenDisabled);
            AddMenuPermission("Users", Permission.PermissionValue.VisibleDisabled);

            MainForm main = new MainForm();
            main.Show();
            TreeView tree = Ui.Field<TreeView>(main, "tvMenu");
            TabControl tabs = Ui.Field<TabControl>(main, "tcMenu");

            // HiddenDisabled removes the node from the tree; VisibleDisabled keeps it under
            // Settings but paints it light grey.
            Assert.Null(tree.Nodes["Table2"]);
            TreeNode users = tree.Nodes["Settings"].Nodes["Users"];
            Assert.Equal(Color.LightGray, users.ForeColor);
            Assert.NotEqual(Color.LightGray, tree.Nodes["Table1"].ForeColor);

            // Opening through the greyed node adds no tab; opening through Table1's node adds
            // exactly one, named Table1.
            Permission.OpenForm(tabs, users, new UsersForm());
            Assert.Empty(tabs.TabPages);
            Permission.OpenForm(tabs, tree.Nodes["Table1"], new Table1Form());
            Assert.Equal("Table1", Assert.Single(tabs.TabPages.Cast<TabPage>()).Name);
            main.Close();
        }

        [Fact]
        public void UndockingATabOpensItsFormInItsOwnWindow()
        {
            User.ID = 1;
            MainForm main = new MainForm();
            main.Show();
            TabControl tabs = Ui.Field<TabControl>(main, "tcMenu");
            Table1Form table1 = new Table1Form();
            Permission.OpenForm(tabs, Ui.Field<TreeView>(main, "tvMenu").Nodes["Table1"], table1);

            // Undocking takes the only tab away and shows the form inside a visible parent window,
            // which is closed here so it does not outlive the test.
            Permission.UndockTab(tabs, tabs.TabPages[0]);

            Assert.Empty(tabs.TabPages);
            Assert.True(table1.MdiParent.Visible);
            table1.MdiParent.Close();

            // Without a node, the tab takes the form's name, and tabs follow the order of opening.
            Permission.OpenForm(tabs, new UsersForm());
            Permission.OpenForm(tabs, new PermissionsForm());
            Assert.Equal(new[] { "UsersForm", "PermissionsForm" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
            main.Close();
        }

        [Fact]
        public void MenuStripPermissionsHideAndDisableItems()
        {
            User.ID = 1;
            Form form = new Form { Name = "Orders" };
            MenuStrip strip = new MenuStrip { Name = "msMain" };
            ToolStripMenuItem file = new ToolStripMenuItem("File") { Name = "miFile" };
            ToolStripMenuItem export = new ToolStripMenuItem("Export") { Name = "miExport" };
            ToolStripMenuItem delete = new ToolStripMenuItem("Delete") { Name = "miDelete" };
            file.DropDownItems.AddRange(new ToolStripItem[] { export, delete });
            strip.Items.Add(file);
            form.Controls.Add(strip);
            // Permission values by number: the asserts below show that 2 hides an item and 1 only
            // disables it.
            foreach (var permission in new[] { Tuple.Create("miExport", 2), Tuple.Create("miDelete", 1) })
            {
                MenuStripPermissions permissions = new MenuStripPermissions();
                permissions.Parameters.Clear();
                permissions.SetParameter("Deleted", false);
                permissions.SetParameter("FormName", "Orders");
                permissions.SetParameter("MenuStripName", "msMain");
                permissions.SetParameter("ItemName", permission.Item1);
                permissions.SetParameter("PermissionGroupID", User.GroupID);
                permissions.SetParameter("Permission", permission.Item2);
                permissions.NewRow();
            }

            Permission.LoadMenuSrtipPermissions(form, strip);

            // Available, not Visible, is checked because the form is never shown, and a
            // ToolStripItem's Visible reads false while its parent is not displayed.
            Assert.False(export.Available);
            Assert.True(export.Enabled);
            Assert.True(delete.Available);
            Assert.False(delete.Enabled);
            // The File parent has no permission row, so it stays available and enabled.
            Assert.True(file.Available && file.Enabled);
        }

        [Fact]
        public async Task ErrorLogWritesAnErrorProtocolRowAndMailsTheAdministrator()
        {
            // The SMTP listener is started before the error is logged, so the mail the library
            // sends has somewhere to go.
            Task<string> mail = ReceiveMail();
            Users users = new Users();
            users.SetParameter("Name", "Error Tester");
            // The new user stays current after this test, which is why the tests that need the
            // administrator set User.ID back to 1.
            User.ID = users.NewRow();
            ErrorLog.To = "admin@example.com";

            ErrorLog.Log(new InvalidOperationException("disk full"), new StackFrame(), false, "ErrorLogTest");

            ErrorProtocol protocol = new ErrorProtocol();
            // The module name is unique to this test, so Single finds just the row written above.
            protocol.AddParameter("ModulName", "ErrorLogTest");
            DataRow row = Assert.Single(protocol.DataTable.Rows.Cast<DataRow>());
            Assert.Equal("disk full", row["ErrorDescription"]);
            Assert.Equal(Application.ProductVersion, row["Version"]);
            // If no mail arrives within ten seconds, WhenAny returns the delay task and the test
            // fails here instead of waiting forever.
            Assert.Same(mail, await Task.WhenAny(mail, Task.Delay(10000)));
            string text = await mail;
            Assert.Contains("ErrorTester@error.com", text);
            Assert.Contains("Modul: ErrorLogTest", text);
            Assert.Contains("ErrorScreenShot_", text);
        }

        [Fact]
        public void DemoFormsShowTheirTables()
        {
            UsersForm users = new UsersForm();
            users.Show();
            Assert.Contains("Backup_Passw:123", Texts(Ui.Field<Users>(users, "tblUsers").DataGridView, "Name"));
            PermissionsForm permissions = new PermissionsForm();
            permissions.Show();
            Assert.Contains("Administrator", Texts(Ui.Field<PermissionGroups>(permissions, "tblPermissionGroups").DataGridView, "Name"));

            Table2 insert = new Table2();
            insert.SetParameter("PlayerName", "Player Seven");
            // The player is stored before Table1Form opens, so the lookup table that the PlayerID
            // combo column loads with the form must list it.
            int player = insert.NewRow();
            Table1Form table1 = new Table1Form();
            table1.Show();
            DataGridView grid = Ui.Field<Table1>(table1, "tblTable1").DataGridView;
            // The lookup rows carry ValueMember and DisplayMember columns, holding the player's ID
            // and name.
            DataTable players = (DataTable)((DataGridViewComboBoxColumn)grid.Columns["PlayerID"]).DataSource;
            Assert.Contains(players.Rows.Cast<DataRow>(), r => (int)r["ValueMember"] == player && (string)r["DisplayMember"] == "Player Seven");
            Assert.Equal("Click", ((DataGridViewButtonColumn)grid.Columns["Button"]).Text);
            Assert.Contains("Blue", ((string[])((DataGridViewComboBoxColumn)grid.Columns["CustomComboBox"]).DataSource));
            users.Close();
            permissions.Close();
            table1.Close();
        }

        [Fact]
        public void TheGridMenusExportAsksForAFolder()
        {
            Table1Form form = new Table1Form();
            form.Show();
            ToolStripItem export = Ui.Field<Table1>(form, "tblTable1").DataGridView.ContextMenuStrip.Items["Export"];

            // Passes if clicking Export opens the folder dialog and cancelling it ends the export
            // without an exception.
            Ui.During(export.PerformClick, Ui.Answer("Browse For Folder", DialogResult.Cancel));
            form.Close();
        }

        [Fact]
        public void ExportFromAGridWritesTheVisibleColumnsInDisplayOrder()
        {
            NewTable1Row("exported", 2.5);
            Table1Form form = new Table1Form();
            form.Show();
            Table1 table = Ui.Field<Table1>(form, "tblTable1");
            string folder = Path.Combine(Path.GetTempPath(), "ixvato-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            // Mono has no COM: the release after SaveAs fails, once the file is written.
            Exception error = Record.Exception(() => ExcelAdapter.ExportTableFromDataGridView(table, folder, "Table1", true, true, true));

            Assert.True(error == null || error.Message.Contains("could not be saved"));
            var cells = ExcelTests.ReadCells(Path.Combine(folder, "Table1.xlsx"));
            List<string> headers = table.DataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).ToList();
            // Header cells are the row-1 keys of two characters, A1 to Z1, so only the first 26
            // columns are compared. Sorted, their keys follow column order and must equal the
            // visible headers taken by display index.
            List<string> written = cells.Where(c => c.Key.EndsWith("1") && c.Key.Length == 2).OrderBy(c => c.Key).Select(c => ExcelTests.Text(c.Value)).ToList();
            Assert.Equal(headers, written);
            string firstHeader = cells.Where(c => c.Key.EndsWith("1") && c.Key.Length == 2).Min(c => c.Key);
            // The first header cell must be bold, and the cell under it, row 2 of the same column,
            // must not be.
            Assert.True(ExcelTests.IsBold(Path.Combine(folder, "Table1.xlsx"), firstHeader));
            Assert.False(ExcelTests.IsBold(Path.Combine(folder, "Table1.xlsx"), firstHeader.Substring(0, 1) + "2"));
            // The header fills row 1, and grid row k (counting from 0) fills row k + 2, so with 3
            // grid rows the last is row 4, which is Count + 1. The inserted row is expected in
            // that last row.
            int lastRow = table.DataGridView.Rows.Count + 1;
            Assert.Contains(cells, c => c.Key.EndsWith(lastRow.ToString()) && ExcelTests.Text(c.Value) == "exported");
            form.Close();
        }
    }
}
