using System;
using System.Collections.Generic;
using System.IO;
using MAI;
using ValdaTia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadingRulesTests
{
    static readonly string[] Names = { "GalmeVia_NET40.dll", @"x64\MC4KRNL.gpci", @"de\MAI.Controls.Configuration.NET40.resources.dll" };

    static string NewFolder(params string[] names)
    {
        string folder = Path.Combine(Path.GetTempPath(), "ValdaTia.Tests." + Guid.NewGuid().ToString("N"));
        foreach (string name in names)
        {
            string file = Path.Combine(folder, name.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
        }
        return folder;
    }

    static FormResolveMissingDependencies Dialog(string expected, string temp)
    {
        var dialog = new FormResolveMissingDependencies { ExpectedPath = expected, TempPath = temp };
        foreach (string name in Names)
            dialog.FileList.Add(new MAIdependencyItem { Name = name });
        return dialog;
    }

    [Fact]
    public void CheckFiles_AllInExpectedPath_IsAsExpected()
    {
        var dialog = Dialog(NewFolder(Names), NewFolder());
        Assert.True(dialog.CheckFiles());
        Assert.True(dialog.AsExpected);
    }

    [Fact]
    public void CheckFiles_SplitBetweenExpectedAndTempPath_IsCompleteButNotAsExpected()
    {
        var dialog = Dialog(NewFolder(Names[0]), NewFolder(Names[1], Names[2]));
        Assert.True(dialog.CheckFiles());
        Assert.False(dialog.AsExpected);
    }

    [Fact]
    public void CheckFiles_OneFileInNeitherPath_IsIncomplete()
    {
        var dialog = Dialog(NewFolder(Names[0]), NewFolder(Names[1]));
        Assert.False(dialog.CheckFiles());
        Assert.False(dialog.AsExpected);
    }

    [Fact]
    public void INIFile_WritesAdditionalSearchPathAndReadsItBack()
    {
        string file = Path.Combine(NewFolder("Host.ini"), "Host.ini");
        File.WriteAllText(file, "[Other]\r\nAdditionalSearchPath=elsewhere\r\n");
        var ini = new INIFile(file);
        ini.IniWriteValue("MAIAssemply", "AdditionalSearchPath", "first");
        ini.IniWriteValue("MAIAssemply", "AdditionalSearchPath", "second");

        Assert.Equal("second", ini.IniReadValue("MAIAssemply", "AdditionalSearchPath"));
        Assert.Equal("elsewhere", ini.IniReadValue("Other", "AdditionalSearchPath"));
        Assert.Single(File.ReadAllLines(file), l => l.StartsWith("AdditionalSearchPath=second"));
    }

    [Fact]
    public void INIFile_AbsentKeyOrFile_ReadsEmpty()
    {
        string folder = NewFolder("Host.ini");
        Assert.Equal("", new INIFile(Path.Combine(folder, "Host.ini")).IniReadValue("MAIAssemply", "AdditionalSearchPath"));
        Assert.Equal("", new INIFile(Path.Combine(folder, "None.ini")).IniReadValue("MAIAssemply", "AdditionalSearchPath"));
    }
}
