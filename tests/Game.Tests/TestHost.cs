using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        // A fresh process: the preferences folder is new and GameData (and the scores of the play) are created anew.
        public TestHost(string pLevel = null)
        {
            typeof(GameData).GetField("mSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(GameScoreManager).GetField("mSharedScore", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // No scene object of an earlier run listens to the dance buttons any more (a test's own listener stays).
            FieldInfo tSendScore = typeof(DanceSceneButton).GetField("sendScore", BindingFlags.NonPublic | BindingFlags.Static);
            Delegate tListeners = (Delegate)tSendScore.GetValue(null);
            tSendScore.SetValue(null, tListeners == null ? null : Delegate.Combine(tListeners.GetInvocationList().Where(d => !(d.Target is UnityEngine.Object)).ToArray()));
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

    /// <summary>A scene test: the lines its run logged, and the stand-ins' test switches set back after it.</summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly List<string> mLog = new List<string>();
        protected TestHost mHost;

        protected SceneTest()
        {
            Debug.onLog += mLog.Add;
        }

        public void Dispose()
        {
            Debug.onLog -= mLog.Add;
            BillingStandIn.NextPurchasePaid = false;
            RewardVideoStandIn.IsReady = true;
        }
    }
}
