/*
 * Drives the page end to end. Each test rebuilds a SQLite file from TMRDTLM.sql with three seeded
 * lines, sends one request through an ASP.NET host made by ApplicationHost, and checks both the
 * rendered HTML and the table afterwards. Host derives from MarshalByRefObject so that Run can be
 * called across into that hosted application.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>Runs a request for the page in the ASP.NET application that the tests' web.config sets up.</summary>
public class Host : MarshalByRefObject
{
	public string Run(string query)
	{
		StringWriter w = new StringWriter();
		HttpRuntime.ProcessRequest(new SimpleWorkerRequest("UID08025B.aspx", query, w));
		return w.ToString();
	}
}

/// <summary>
/// Each job as ASP.NET runs it: a request with the page's fields into UID08025BUI, the rendered
/// page and the table out, on a database made from the shipped schema.
/// </summary>
public class UID08025BTests
{
	/// <summary>
	/// This is the seed table as Table() renders it; tests that must write nothing compare against
	/// it.
	/// </summary>
	private const string Lines = "T1/A1/BOLT;T1/B2/NUT;T2/A1/PIN";
	/// <summary>
	/// TrimEnd drops the trailing '/' so GetDirectoryName returns the parent: "/app/bin/" gives
	/// "/app/bin", then "/app".
	/// </summary>
	private static readonly string Site = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
	private static readonly Host App = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Site);
	private static readonly string Db = Path.Combine(Site, "App_Data", "UID08025B.test.db");

	public UID08025BTests()
	{
		// xUnit makes a new instance per test, so every test starts from the seeded rows. The
		// directory is created first because DatabaseFailureShowsMessage deletes it.
		Directory.CreateDirectory(Path.GetDirectoryName(Db));
		File.Delete(Db);
		Sql(File.ReadAllText("TMRDTLM.sql") + "INSERT INTO TMRDTLM (TM_NO,TM_DT,SERIAL_NO,ITEM_NO,REFX_NO) VALUES ('T1','A1',1,'BOLT','R7'),('T1','B2',2,'NUT','R9'),('T2','A1',1,'PIN','');");
	}

	private static string Sql(string sql)
	{
		using (SqliteConnection c = new SqliteConnection("Data Source=" + Db))
		{
			c.Open();
			// ExecuteScalar returns the first column of the first row, and "as string" turns a
			// non-text or missing result into null; the seed and DROP calls ignore it.
			return new SqliteCommand(sql, c).ExecuteScalar() as string;
		}
	}

	/// <summary>The table's lines as TM_NO/TM_DT/ITEM_NO, in key order.</summary>
	private static string Table()
	{
		return Sql("SELECT group_concat(TM_NO||'/'||TM_DT||'/'||ITEM_NO, ';') FROM (SELECT * FROM TMRDTLM ORDER BY TM_NO, TM_DT)");
	}

	/// <summary>The page for a request from header T1 with the fields in query.</summary>
	private static string Page(string query)
	{
		// Every request also posts the dotted field UID08025A.XTM_NO=T1, which the view keeps in
		// ZZPanels.
		return App.Run("UID08025A.XTM_NO=T1&" + query);
	}

	private static string Field(string name, string value)
	{
		// This builds the attribute text Render writes for named inputs: Field("ITEM_NO", "NUT")
		// gives name="ITEM_NO" value="NUT".
		return "name=\"" + name + "\" value=\"" + value + "\"";
	}

	[Fact]
	public void ActiveTabFromHeaderShowsLineAndRestoresLookup()
	{
		string page = Page("ZZEventArgs=RETRIEVE:ACTIVETAB&TM_DT=B2&UID08025B.lookup=N&UID08025B.column=TMRDTLM.ITEM_NO");
		Assert.Contains(Field("ITEM_NO", "NUT"), page);
		Assert.Contains(Field("ZZLookup", "N"), page);
		Assert.Contains("<option value=\"TMRDTLM.ITEM_NO\" selected>", page);
	}

	[Theory]
	[InlineData("ZZWebOption=TMRDTLM.ITEM_NO&ZZLookup=N", "NUT", "TMRDTLM.ITEM_NO")]
	[InlineData("ZZWebOption=ZZLOOKUP_ANY_COLUMN&ZZLookup=R9", "NUT", "ZZLOOKUP_ANY_COLUMN")]
	[InlineData("ZZLookup=A", "BOLT", "")]
	public void LookupFindsFirstLineOfHeaderAndKeepsColumn(string query, string item, string column)
	{
		string page = Page("ZZEventArgs=RETRIEVE:LOOKUP&" + query);
		Assert.Contains(Field("ITEM_NO", item), page);
		Assert.Contains(Field("UID08025B.column", column), page);
	}

	[Fact]
	public void PickupReadsPkData()
	{
		string pk = new UID08025BE { TM_DT = "B2" }.PK_DATA;
		Assert.Contains(Field("ITEM_NO", "NUT"), Page("ZZEventArgs=RETRIEVE:PICKUP&ZZEventOpts=" + HttpUtility.UrlEncode(pk)));
	}

	[Fact]
	public void DefaultStartsNextSerialAndWritesNothing()
	{
		string page = Page("ZZEventArgs=DEFAULT&TM_NO=T1");
		// T1 holds serials 1 and 2, so MAX(SERIAL_NO)+1 gives 3.
		Assert.Contains(Field("SERIAL_NO", "3"), page);
		Assert.Contains(Field("DATA_STATUS_CODE", "Unproven"), page);
		Assert.Equal(Lines, Table());
	}

	[Fact]
	public void AddNewCommitsLine()
	{
		Assert.Contains(Field("DATA_STATUS_CODE", "Verified"), Page("ZZEventArgs=ADDNEW&TM_NO=T1&TM_DT=C3&ITEM_NO=WASHER&TRANS_QTY=2.5"));
		Assert.Equal("T1/A1/BOLT;T1/B2/NUT;T1/C3/WASHER;T2/A1/PIN", Table());
		Assert.Equal("2.5", Sql("SELECT CAST(TRANS_QTY AS TEXT) FROM TMRDTLM WHERE TM_DT='C3'"));
	}

	[Fact]
	public void UpdateCommitsLine()
	{
		Page("ZZEventArgs=UPDATE&TM_NO=T1&TM_DT=A1&ITEM_NO=SCREW");
		Assert.Equal("T1/A1/SCREW;T1/B2/NUT;T2/A1/PIN", Table());
	}

	[Fact]
	public void DeleteCommitsAndShowsNextLine()
	{
		// Once A1 is deleted, B2 is the first remaining line of T1 in TM_DT order.
		Assert.Contains(Field("TM_DT", "B2"), Page("ZZEventArgs=DELETE&TM_NO=T1&TM_DT=A1"));
		Assert.Equal("T1/B2/NUT;T2/A1/PIN", Table());
	}

	[Fact]
	public void CheckPassesFreeNewLineAndWritesNothing()
	{
		string page = Page("ZZEventArgs=CHECK&TM_NO=T1&TM_DT=C3&DATA_STATUS_CODE=Unproven");
		Assert.DoesNotContain("class=\"error\"", page);
		Assert.Contains(Field("ZZVIEW_STATUS_CODE", "CHECK"), page);
		Assert.Equal(Lines, Table());
	}

	[Fact]
	public void DatabaseFailureShowsMessage()
	{
		Sql("DROP TABLE TMRDTLM");
		// The first request fails on the dropped table. Once App_Data is deleted, the database
		// file cannot be opened at all. Both must still render an ADDNEW error.
		Assert.Contains("<p class=\"error\">ADDNEW: ", Page("ZZEventArgs=ADDNEW&TM_NO=T1&TM_DT=C3"));
		Directory.Delete(Path.GetDirectoryName(Db), true);
		Assert.Contains("<p class=\"error\">ADDNEW: ", Page("ZZEventArgs=ADDNEW&TM_NO=T1&TM_DT=C3"));
	}

	/// <summary>
	/// The WH_CODE case is rejected because the model accepts a lookup column only if it is one of
	/// the entity's TMRDTLM properties, and it checks this before building any SQL.
	/// </summary>
	[Theory]
	[InlineData("ZZEventArgs=ADDNEW&TM_NO=T1&TM_DT=", "TM_DT: TM_DT must be filled")]
	[InlineData("ZZEventArgs=ADDNEW&TM_NO=T1&TM_DT=A1", "KEY: A line with this key exists already (T1/A1)")]
	[InlineData("ZZEventArgs=CHECK&TM_NO=T1&TM_DT=B2&DATA_STATUS_CODE=Unproven", "KEY: A line with this key exists already (T1/B2)")]
	[InlineData("ZZEventArgs=CHECK&TM_NO=T1&TM_DT=Z9&DATA_STATUS_CODE=Verified", "KEY: No line has this key (T1/Z9)")]
	[InlineData("ZZEventArgs=UPDATE&TM_NO=T1&TM_DT=Z9", "KEY: No line has this key (T1/Z9)")]
	[InlineData("ZZEventArgs=DELETE&TM_NO=T1&TM_DT=Z9", "KEY: No line has this key (T1/Z9)")]
	[InlineData("ZZEventArgs=RETRIEVE:ACTIVETAB&TM_DT=Z9", "ACTIVETAB: No line answers (T1/Z9)")]
	[InlineData("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=Z", "LOOKUP: No line answers")]
	[InlineData("ZZEventArgs=RETRIEVE:LOOKUP&ZZWebOption=TMRDTLM.WH_CODE", "LOOKUP_COLUMN_NAME: Not a column of TMRDTLM (TMRDTLM.WH_CODE)")]
	public void BrokenRuleShowsMessageAndStoresNothing(string query, string message)
	{
		// Each broken rule must render its message and leave the seeded lines untouched.
		Assert.Contains("<p class=\"error\">" + message, Page(query));
		Assert.Equal(Lines, Table());
	}
}
