// Stand-in for the device's native parental-gate dialog (outside-service stand-in, written from the game's bridge callers).
// The dialog asks the sum of two numbers; the person types the answer at the host ("gate ANSWER"), and only the
// right sum verifies. The answer comes through the callback.
using System;
using UnityEngine;

public static class ParentalGateStandIn
{
    private static Action<bool> sOnFinished;
    private static int sAnswer;

    /// <summary>The open dialog's question, or null when none is open.</summary>
    public static string Question { get; private set; }

    public static void Show(Action<bool> pOnFinished)
    {
        int tFirst = UnityEngine.Random.Range(10, 20);
        int tSecond = UnityEngine.Random.Range(2, 10);
        sAnswer = tFirst + tSecond;
        sOnFinished = pOnFinished;
        Question = "what is " + tFirst + " + " + tSecond + "?";
        Debug.Log("parental gate asks: " + Question);
    }

    /// <summary>Not the device: the answer typed at the host.</summary>
    public static void Answer(string pAnswer)
    {
        if (Question == null)
        {
            throw new InvalidOperationException("no parental gate is open");
        }
        bool tVerified = pAnswer.Trim() == sAnswer.ToString();
        Action<bool> tOnFinished = sOnFinished;
        Question = null;
        sOnFinished = null;
        Debug.Log("parental gate: " + (tVerified ? "verified" : "not verified"));
        tOnFinished(tVerified);
    }
}
