using System;
using System.IO;
using System.Reflection;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the host on a fresh preferences folder and runs typed commands, as a person would.</summary>
    public class TestHost
    {
        public readonly Host Host = new Host(TextWriter.Null);
        public readonly StringWriter Output = new StringWriter();

        // A fresh process: the preferences folder is new and GameData is created anew.
        public TestHost(string pLevel = null)
        {
            typeof(GameData).GetField("mSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            Host = new Host(Output);
            Host.Start(pLevel);
        }

        public TestHost Run(params string[] pLines)
        {
            foreach (string tLine in pLines)
            {
                Host.Execute(tLine);
            }
            return this;
        }

        public static GameObject Find(string pName)
        {
            return Host.FindObject(pName);
        }
    }
}
