using System;
using System.IO;
using MoneyS3;
using MonS3API;
using Xunit;

/// <summary>
/// UserSession, RecordStore and AgendaData on the Money S3 API stand-in, in process.
/// </summary>
public class ApiPartTests
{
	private static MonS3APIDataMain Connect(string folder)
	{
		MonS3APIDataMain dataMain = new MonS3APIDataMain();
		// SetDataPath has to come first, because GetProgramInstance hands the current data path to
		// the program instance when it creates it, and a later SetDataPath call doesn't reach that
		// instance.
		dataMain.SetDataPath(folder);
		dataMain.GetProgramInstance().ConnectData();
		return dataMain;
	}

	private static UserSession LoadSession(string folder, string user, string password)
	{
		Environment.SetEnvironmentVariable("MONS3_USER", user);
		MonS3APIDataProgram dataProgram = Connect(folder).GetProgramInstance();
		// Login must succeed before LoadUserRights, since reading the user's rights throws while
		// no user id is stored.
		Assert.True(dataProgram.Login(password));
		UserSession session = new UserSession(dataProgram);
		Assert.True(session.LoadUserRights());
		return session;
	}

	private static MonS3APIDataAgenda OpenAgenda(string folder)
	{
		MonS3APIDataAgenda agenda = Connect(folder).GetAgendaInstance();
		// SetAgenda names the file AG01.db, and ConnectData opens it in read-write mode, so the
		// file must already exist in the folder.
		agenda.SetAgenda("AG01");
		agenda.ConnectData();
		return agenda;
	}

	[Fact]
	public void UserSessionMapsTheRightsOfTheLoggedInUser()
	{
		string folder = SampleData.NewFolder();
		// The added rows give user 1 a lower-case right name and the values 'yes' and 'FALSE',
		// which are neither '1' nor '0'.
		SampleData.Execute(Path.Combine(folder, "program.db"), "INSERT INTO user_rights VALUES (1, 'pr_uzivatele', '0'), (1, 'PR_DODAVATELE', 'yes'), (1, 'PR_XX_PLATBA_CELKEM', 'FALSE');");

		UserSession session = LoadSession(folder, "novak", "secret");

		Assert.Equal("novak", session.UserName());
		Assert.Equal("accounting", session.ConfigName());
		// "1" full, "0" read-only, any other value none, a missing name none; the first of a name wins.
		Assert.Equal(S3AccessRightsStatus.FullAccess, session.AccessRight03());
		Assert.Equal(S3AccessRightsStatus.ReadOnly, session.AccessRight18());
		Assert.Equal(S3AccessRightsStatus.None, session.AccessRight32());
		Assert.Equal(S3AccessRightsStatus.None, session.AccessRight12());
		Assert.True(session.Flag01());
		Assert.False(session.Flag02());
		Assert.False(session.Flag03());
	}

	[Fact]
	public void UserSessionWithoutRightsGrantsEverything()
	{
		string folder = SampleData.NewFolder();
		// User 2 gets no rows in user_rights, and the assertions below expect UserSession to treat
		// that as every right and flag granted.
		SampleData.Execute(Path.Combine(folder, "program.db"), "INSERT INTO users VALUES (2, 'svoboda', 'basic', '', 'pass');");

		UserSession session = LoadSession(folder, "svoboda", "pass");

		Assert.Equal(S3AccessRightsStatus.FullAccess, session.AccessRight01());
		Assert.Equal(S3AccessRightsStatus.FullAccess, session.ResolveAccessRight("PR_ANY"));
		Assert.True(session.Flag02());
		Assert.True(session.ResolveFlag("PR_ANY"));
		Assert.True(session.MatchesRightValue("anything"));
	}

	[Fact]
	public void UserSessionDefaultsPlatbaCelkemToTrueAndMatchesWholeListItems()
	{
		// With no added rows, the test expects the sample data alone to give Flag02 true and a
		// right list that matches "bc" and "A" but not "B".
		UserSession session = LoadSession(SampleData.NewFolder(), "novak", "secret");

		Assert.True(session.Flag02());
		Assert.True(session.MatchesRightValue("bc"));
		Assert.True(session.MatchesRightValue("A"));
		Assert.False(session.MatchesRightValue("B"));
	}

	[Fact]
	public void RecordStoreSavesThenUpdatesAndReadsTypedValuesOfItsOwner()
	{
		MonS3APIDataAgenda agenda = OpenAgenda(SampleData.NewFolder());
		// Values are keyed by the two strings and the year, so the same key under 2025 gives the
		// default.
		RecordStore records = new RecordStore(agenda, "-2067583085", 2026);

		Assert.True(records.SaveValue("module", "name", "first"));
		// The second save of the same module and name updates the first, as the lookup after it
		// gives "second".
		Assert.True(records.SaveValue("module", "name", "second"));
		Assert.Equal("second", records.LookupString("module", "name", "default"));
		Assert.Equal("default", new RecordStore(agenda, "-2067583085", 2025).LookupString("module", "name", "default"));
		Assert.Equal("central", records.LookupString("-2067583055", "-2067583068", string.Empty));

		Assert.True(records.SaveInt("module", "int", 42));
		Assert.True(records.SaveBool("module", "bool", false));
		Assert.True(records.SaveDecimal("module", "decimal", 12.5m));
		Assert.Equal(42, records.LookupInt("module", "int", 0));
		Assert.False(records.LookupBool("module", "bool", true));
		Assert.Equal(12.5m, records.LookupDecimal("module", "decimal", 0m));

		// A missing name gives back the caller's default for every type.
		Assert.Equal(7, records.LookupInt("module", "missing", 7));
		Assert.True(records.LookupBool("module", "missing", true));
		Assert.Equal(1.5m, records.LookupDecimal("module", "missing", 1.5m));
	}

	[Fact]
	public void AgendaDataSelectsTheFirstMatchOrNull()
	{
		MonS3APIDataAgenda agenda = OpenAgenda(SampleData.NewFolder());
		string[] filters = { "\"-2067585798\" > 1", "\"-2067586030\" < " + AgendaData.FilterBuilder.FormatDate(new DateTime(2026, 12, 4)) };

		// Select already stands on the first matching row, so GetColByName works without a Next.
		// The Next after it being false shows that only one row passed both filters.
		MonS3APIDataSelectResult found = AgendaData.Select(agenda, "-2067586057", AgendaData.FilterBuilder.Combine(filters), null, null, 0, -1);

		Assert.Equal(2, found.GetColByName("-2067585798").AsInt);
		Assert.False(found.Next());
		// When no row matches, Select gives null rather than an empty result.
		Assert.Null(AgendaData.Select(agenda, "-2067586057", "\"-2067585798\" > 3", null, null, 0, -1));
	}
}
