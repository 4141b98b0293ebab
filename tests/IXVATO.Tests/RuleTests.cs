/*
 * Builds SQL text from a Users job's parameters and Orderer without opening any database. It also
 * covers operator texts and index mapping, ComboBoxAdapter.EqualiseComboBoxes, Permission levels,
 * and Language lookups. Each Users test clears Parameters first, so only the parameters it adds
 * take part. The language test changes Language, which is shared state, and sets it back in a
 * finally block.
 */
using IXVATO;
using Xunit;

namespace IXVATO.Tests
{
    /// <summary>
    /// The rules the jobs rest on that need no database: the WHERE clause, operators, permission
    /// levels and the language fallback.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void WhereClauseJoinsGroupsAndSkipsTheFirstOperator()
        {
            Users users = new Users();
            users.Parameters.Clear();
            users.AddParameter("Name", "Anna");
            // Both GroupID values are set with the same third argument, 7. The expected string
            // shows them inside one bracketed group joined by OR, not as two groups.
            users.SetParameter("GroupID", 1, 7);
            users.SetParameter("GroupID", 2, 7);
            users.AddParameter("Email", System.DBNull.Value);
            // The Password parameter uses Operator.Rational.NULL and gets IS NULL. The Email
            // parameter gets IS NULL from its DBNull value alone.
            users.AddParameter("Password", "", "", Operator.Conditional.AND, Operator.Rational.NULL);

            string where = SQLCommandStrings.TempParameterString(users.Parameters);

            // Whitespace is collapsed so that only the tokens and their order are compared, not
            // the line breaks or indentation.
            string compact = System.Text.RegularExpressions.Regex.Replace(where, @"\s+", " ").Trim();
            // Each column forms one bracketed group, and the operator in front of the first group
            // is dropped. The placeholder numbers run across all parameters (Name0, GroupID1,
            // GroupID2), while IS NULL conditions get no placeholder.
            Assert.Equal("WHERE ( [Name] = @Name0 ) OR ( [GroupID] = @GroupID1 OR [GroupID] = @GroupID2 ) AND ( [Email] IS NULL ) AND ( [Password] IS NULL )", compact);
        }

        [Fact]
        public void SelectsOrderByTheOrdererAndKeepItsColumnNames()
        {
            Users users = new Users();
            users.Parameters.Clear();
            users.Orderer = "DESCRIPTION DESC";

            // In the number and count queries, ORDER BY is followed by a closing bracket, so it
            // sits inside an enclosing expression. In the simple select it ends the text.
            Assert.Contains("ORDER BY DESCRIPTION DESC)", SQLCommandStrings.CommandString(users, SQLCommandStrings.NumberSelectBasis));
            Assert.Contains("ORDER BY DESCRIPTION DESC)", SQLCommandStrings.CommandString(users, SQLCommandStrings.CountBasiss));
            Assert.EndsWith("ORDER BY DESCRIPTION DESC", SQLCommandStrings.CommandString(users, SQLCommandStrings.SimpleSelectBasis));
        }

        [Fact]
        public void EqualisedComboBoxesKeepTheirOwnSelection()
        {
            System.Windows.Forms.Form form = new System.Windows.Forms.Form();
            System.Windows.Forms.ComboBox full = new System.Windows.Forms.ComboBox { DataSource = new System.Collections.Generic.List<string> { "a", "b", "c" } };
            System.Windows.Forms.ComboBox empty = new System.Windows.Forms.ComboBox();
            form.Controls.Add(full);
            form.Controls.Add(empty);
            ComboBoxAdapter.EqualiseComboBoxes(empty, full);
            // The form is shown so that the boxes get their handles and the data source binding
            // takes effect before a selection is made.
            form.Show();

            empty.SelectedIndex = 2;

            // If both boxes shared one binding position, choosing index 2 in one box would also
            // move the other; here the full box stays at 0.
            Assert.Equal(0, full.SelectedIndex);
            form.Close();
        }

        [Fact]
        public void EmptyParametersGiveNoWhereClause()
        {
            Users users = new Users();
            users.Parameters.Clear();

            // With no parameters the result is the empty string, not a bare WHERE.
            Assert.Equal(string.Empty, SQLCommandStrings.TempParameterString(users.Parameters));
        }

        [Fact]
        public void SetParameterReplacesEveryParameterOfTheColumnByOne()
        {
            Users users = new Users();
            users.Parameters.Clear();
            users.SetParameter("Name", "a", 3);
            users.SetParameter("Name", "b", 3);

            // Without the third argument, SetParameter removes every earlier Name parameter and
            // leaves only this one.
            users.SetParameter("Name", "c");

            // Parameters holds key/value pairs, so Value is the Parameter itself.
            Parameter only = Assert.Single(users.Parameters).Value;
            Assert.Equal("c", only.Value);
        }

        [Fact]
        public void AddParameterDropsValuesOfTheWrongType()
        {
            Users users = new Users();
            users.Parameters.Clear();

            // GroupID takes numbers, so a text value is dropped without an exception, and nothing
            // is added.
            users.AddParameter("GroupID", "not a number");

            Assert.Empty(users.Parameters);
        }

        [Fact]
        public void OperatorTextsAndIndexes()
        {
            // Operators that are words get spaces around them; the symbol operators get none.
            Assert.Equal(" Like ", Operator.RationalToString(Operator.Rational.like));
            Assert.Equal(" IS NULL ", Operator.RationalToString(Operator.Rational.NULL));
            Assert.Equal(">=", Operator.RationalToString(Operator.Rational.biggerequal));
            Assert.Equal(" OR ", Operator.ConditionalToString(Operator.Conditional.OR));
            // Index 8 maps to smallerequal and index 9 to equal; on the conditional side, 1 maps
            // to OR and 5 to AND.
            Assert.Equal(Operator.Rational.smallerequal, Operator.IntToRational(8));
            Assert.Equal(Operator.Rational.equal, Operator.IntToRational(9));
            Assert.Equal(Operator.Conditional.OR, Operator.IntToContidional(1));
            Assert.Equal(Operator.Conditional.AND, Operator.IntToContidional(5));
        }

        /// <summary>
        /// Level 0 is visible and enabled, 1 is visible only, 2 is enabled only, and 3 and 4 are
        /// neither.
        /// </summary>
        [Theory]
        [InlineData(0, true, true)]
        [InlineData(1, true, false)]
        [InlineData(2, false, true)]
        [InlineData(3, false, false)]
        [InlineData(4, false, false)]
        public void PermissionLevelsGiveVisibleAndEnabled(int level, bool visible, bool enabled)
        {
            Assert.Equal(visible, Permission.Visible(level));
            Assert.Equal(enabled, Permission.Enabled(level));
            // Only levels 0 to 3 are cast to PermissionValue, so level 4 is checked only through
            // the int overloads.
            if (level < 4)
            {
                Assert.Equal(visible, Permission.Visible((Permission.PermissionValue)level));
                Assert.Equal(enabled, Permission.Enabled((Permission.PermissionValue)level));
            }
        }

        [Fact]
        public void LanguageFallsBackToEnglishThenToTheKey()
        {
            try
            {
                // The language dictionary holds only the Login entry, so every other key must be
                // found some other way.
                Language.SetLanguage(new System.Collections.Generic.Dictionary<string, string> { { LStrings.Login, "Anmelden" } });

                Assert.Equal("Anmelden", Language.GetString(LStrings.Login));
                // UserName is missing from the set language, so the English text is returned.
                Assert.Equal("User name", Language.GetString(LStrings.UserName));
                // A key found in neither language comes back with " - not implemented" added to
                // it.
                Assert.Equal("Nothing - not implemented", Language.GetString("Nothing"));
            }
            finally
            {
                // English is set back even when an assertion fails, because Language is shared by
                // all later tests.
                Language.SetLanguage(Languages.EN);
            }
        }
    }
}
