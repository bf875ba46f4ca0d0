using System;
using Database.Updater;
using Database.Updater.Implementations;
using Xunit;

/// <summary>
/// The database version gate (Database/Updater): which build numbers get an updater, and the
/// order of the update steps. The start runs the same gate on basic.db
/// (DBQueriesNewGameData.UpdateBasicDB) as the load menu on save files; the save-file form is used
/// here because it takes the path as given and leaves DBBase (shared with the other tests) alone.
/// </summary>
public class DatabaseRulesTests
{
	[Fact]
	public void VersionGateAnswersNotNeededSuccessOrCannotUpdate()
	{
		// Already at the game's last DB build (what the start sees with the shipped basic.db).
		Assert.Equal(DBUpdater.UpdaterCreateResult.NotNeeded,
			DBUpdater.TryMakeSaveGameUpdater(127, 127, 127, "x.db", out DBUpdater updater));
		Assert.Null(updater);

		// A chain of updaters leads from 127 to 131.
		Assert.Equal(DBUpdater.UpdaterCreateResult.Success,
			DBUpdater.TryMakeSaveGameUpdater(127, 131, 131, "x.db", out updater));
		Assert.Equal((127, 131), (updater.FromVersion, updater.ToVersion));

		// No updater starts at 121: the start shows the error and quits.
		Assert.Equal(DBUpdater.UpdaterCreateResult.CannotUpdate,
			DBUpdater.TryMakeSaveGameUpdater(121, 127, 127, "x.db", out updater));
		Assert.Null(updater);

		// From 0 the updaters lead to 123 only, never to 127.
		Assert.Equal(DBUpdater.UpdaterCreateResult.CannotUpdate,
			DBUpdater.TryMakeSaveGameUpdater(0, 127, 127, "x.db", out updater));
		Assert.Null(updater);
	}

	[Fact]
	public void UpdatePathRunsTheStepsInVersionOrder()
	{
		Assert.True(UpdaterGraph.TryMakeGraph(117, DBUpdater.UpdaterTargetFlags.SaveFile, out UpdaterGraph graph));

		Assert.Equal(new[] { typeof(DBUpdater_117_118), typeof(DBUpdater_118_119), typeof(DBUpdater_119_120) },
			graph.GetUpdatePath(120).ToArray());
		Assert.Empty(graph.GetUpdatePath(117));
		Assert.Null(graph.GetUpdatePath(131));

		Assert.True(UpdaterGraph.TryMakeGraph(128, DBUpdater.UpdaterTargetFlags.SaveFile, out graph));
		Assert.Equal(new[] { typeof(DBUpdater_127_130), typeof(DBUpdater_130_131) }, graph.GetUpdatePath(131).ToArray());
	}

	/// <summary>A saved text that ends in a backslash, such as a folder, keeps the fields written after it.</summary>
	[Fact]
	public void SaveStringKeepsTheFieldAfterATextEndingInABackslash()
	{
		string saved;
		using (var writer = new SaveStringWriter())
		{
			writer.WriteString(@"C:\Saves\");
			writer.WriteInt(7);
			saved = writer.GetString();
		}

		using (var reader = new SaveStringReader(saved))
		{
			Assert.Equal(@"C:\Saves\", reader.ReadString());
			Assert.Equal(7, reader.ReadInt());
		}
	}

	/// <summary>A number saved under the German culture reads back under the English one, and one saved under the
	/// English culture (as the current build writes it there) under the German one, as does one that an earlier build
	/// wrote under the German culture (0\,75).</summary>
	[Fact]
	public void SaveStringReadsNumbersUnderAnotherCulture()
	{
		var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		try
		{
			string saved;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			using (var writer = new SaveStringWriter())
			{
				writer.WriteDouble(1.5);
				writer.WriteDecimal(2.25m);
				saved = writer.GetString();
			}

			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			using (var reader = new SaveStringReader(saved))
			{
				Assert.Equal(1.5, reader.ReadDouble());
				Assert.Equal(2.25m, reader.ReadDecimal());
			}

			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			using (var reader = new SaveStringReader("1.5,2.25,0\\,75"))
			{
				Assert.Equal(1.5f, reader.ReadFloat());
				Assert.Equal(2.25m, reader.ReadDecimal());
				Assert.Equal(0.75, reader.ReadDouble());
			}
		}
		finally
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	/// <summary>Reaches the daily transfer message's save string, as InboxDataContainer.Save writes it to ExtraData.</summary>
	class DailyTransfersSaver : Inbox.DailyTransfersContainer
	{
		public DailyTransfersSaver() : base(20240701, 3, 1) { }

		public string ExtraData()
		{
			using (var writer = new SaveStringWriter())
			{
				SaveToSaveString(writer);
				return writer.GetString();
			}
		}
	}

	/// <summary>A daily transfer message saved, given another entry and saved again, loads back through the inbox row
	/// with both entries, its ID and its category.</summary>
	[Fact]
	public void DailyTransferMessageKeepsEveryEntryItsIdAndCategoryOverSaveAndLoad()
	{
		var message = new DailyTransfersSaver { ID = 42, InboxCategory = CoreSystem.InboxCategory.Transfermarket };
		message.AddEntry(101, 201, 0);
		message.ExtraData(); // an earlier save of the same message
		message.AddEntry(102, 202, 1);

		var table = new System.Data.DataTable();
		foreach (string column in new[] { "ID", "UserID", "DayID", "OrderID", "InboxType", "InboxCategory", "DisplayLocaKey",
			"DynamicTitle", "WasOpened", "SerializedMessage", "ExtraData" })
		{
			table.Columns.Add(column);
		}
		table.Rows.Add(message.ID, 1, 20240701L, 3, 2, (int)message.InboxCategory, "DailyTransferlist", "", false, "", message.ExtraData());

		var row = new Inbox.InboxDataContainer();
		Assert.True(row.Load(table.Rows[0], null));

		var loaded = Assert.IsType<Inbox.DailyTransfersContainer>(row.RealContainer);
		Assert.Equal(2, loaded.GetEntryCount());
		Assert.Equal(102, loaded.GetEntry(1).KickerID);
		Assert.Equal(42, loaded.ID);
		Assert.Equal(CoreSystem.InboxCategory.Transfermarket, loaded.InboxCategory);
	}
}
