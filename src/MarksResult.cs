using System;

/// <summary>
/// Which of a step's marks on the face have been worked; the step's stage is done when all are.
/// </summary>
public class MarksResult
{
    public bool[] marksResults;

    public MarksResult(int pMarkCount)
    {
        marksResults = new bool[pMarkCount];
    }

    public void SomeFinished(int pIndex)
    {
        marksResults[pIndex] = true;
    }

    /// <summary>
    /// Whether every mark is done. With pResetWhenFinished a completion clears the marks, so the
    /// stage can be worked again (a rinse finished before the smear must be repeated after it).
    /// </summary>
    public bool AllFinished(bool pResetWhenFinished)
    {
        foreach (bool tDone in marksResults)
        {
            if (!tDone)
            {
                return false;
            }
        }
        if (pResetWhenFinished)
        {
            Array.Clear(marksResults, 0, marksResults.Length);
        }
        return true;
    }
}
