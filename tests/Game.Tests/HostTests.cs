/*
 * Starts a host on a new temporary data directory for each test and drives it through text
 * commands passed to Run. The tests check that the start scene's scripts run and appear in the
 * printed scene tree, and that a level load started from game code replaces the scene's scripts.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class HostTests
{
    static HostApp StartHost()
    {
        // The GUID suffix gives each host its own data directory, so two tests do not share files
        // on disk.
        var data = Path.Combine(Path.GetTempPath(), "host-tests-" + Guid.NewGuid().ToString("N"));
        return HostApp.Start(new HostSettings { Data = data });
    }

    [Fact]
    public void StartSceneRunsItsScriptsAndShowPrintsThem()
    {
        using (var app = StartHost())
        {
            // The wait lets the scene's Start methods run first; the label check below depends on
            // Adapter.Start having filled its text.
            app.Run("wait 0.3");
            // Carriage returns are removed so the comparison holds whatever line ending the scene
            // command prints.
            Assert.Equal("Start\n", app.Run("scene").Replace("\r", ""));
            string shown = app.Run("show");
            Assert.Contains("Adapter [Adapter]", shown);
            Assert.Contains("GlobalInit [GlobalInit]", shown);
            Assert.Contains("AccountSwitcher [AccountSwitcher]", shown);
            // Adapter.Start filled the about text of its label.
            Assert.Matches("u_lblAbout label=\"版本: .*示例数码科技有限公司", shown);
        }
    }

    [Fact]
    public void LoadLevelFromTheCodeReplacesTheScenesScripts()
    {
        using (var app = StartHost())
        {
            app.Run("wait 0.3");
            // The component is fetched before the load so the test can later check that it was
            // destroyed and replaced by a different instance.
            var oldAdapter = HostApp.Find("Adapter").GetComponent("Adapter");
            var switcher = HostApp.Find("AccountSwitcher");
            app.Run("send GlobalInit ChangeAccount");
            app.Run("wait 0.3");
            // This uses == instead of ReferenceEquals because a destroyed Unity object compares
            // equal to null through Unity's overloaded operator, even while the reference is still
            // held.
            Assert.True(oldAdapter == null, "the old scene's Adapter is destroyed");
            var newAdapter = HostApp.Find("Adapter").GetComponent("Adapter");
            Assert.True(newAdapter != null && !ReferenceEquals(newAdapter, oldAdapter));
            Assert.Contains("示例数码科技有限公司", app.Run("show Adapter"));
            Assert.Equal("Start", Application.loadedLevelName);
            Assert.True(switcher != null, "AccountSwitcher is kept across the load (DontDestroyOnLoad)");
        }
    }
}
