/*
 * Checks RLog through Mono's local event log, which writes entries as files under the folder named
 * by MONO_EVENTLOG_TYPE. UseLogFolder and ReadLog are also used by FormTests to read what frmMain
 * logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using Com.Beltetro.RD.TotalInput;
using Xunit;

public class RLogTests
{
	/// <summary>
	/// Points Mono's event log at a new folder and returns it.
	/// </summary>
	public static string UseLogFolder()
	{
		// A fresh GUID folder per call keeps entries from earlier tests out of the search.
		string Folder = Path.Combine(Path.GetTempPath(), "TotalInputLog" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Folder);
		return Folder;
	}

	/// <summary>
	/// Every entry written under the folder, one after another.
	/// </summary>
	public static string ReadLog(string Folder)
	{
		string All = "";
		if (Directory.Exists(Folder))
		{
			foreach (string File in Directory.GetFiles(Folder, "*.log", SearchOption.AllDirectories))
			{
				All += System.IO.File.ReadAllText(File) + "\n";
			}
		}
		return All;
	}

	[Fact]
	public void WriteLogStoresMessageTypeAndCode()
	{
		string Folder = UseLogFolder();
		RLog Log = new RLog("Total Input Test");
		Log.WriteLog("Disk full", EventLogEntryType.Warning, 42);
		Log.WriteLog("Started", EventLogEntryType.Information);
		string Entries = ReadLog(Folder);
		Assert.Contains("Disk full", Entries);
		Assert.Contains("EntryType: " + (int)EventLogEntryType.Warning, Entries);
		Assert.Contains("InstanceID: 42", Entries);
		Assert.Contains("Started", Entries);
		// The two-argument WriteLog stores instance id 1006.
		Assert.Contains("InstanceID: 1006", Entries);
		Assert.Contains("Source: Total Input Test", Entries);
	}
}
