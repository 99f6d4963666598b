// Stand-in for NGUI's UIGrid (plug-in stand-in, written from the game's callers).
// Lays its children out in cells, rows first (Horizontal) or columns first (Vertical), starting at its origin
// and growing right and down; maxPerLine 0 is one endless line. Runs at Start and after repositionNow is set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow;

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> tChildren = new List<Transform>();
        foreach (Transform tChild in transform)
        {
            if (!hideInactive || tChild.gameObject.activeSelf)
            {
                tChildren.Add(tChild);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            tChildren = tChildren.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
        }
        else if (sorting == Sorting.Horizontal)
        {
            tChildren = tChildren.OrderBy(t => t.localPosition.x).ToList();
        }
        else if (sorting == Sorting.Vertical)
        {
            tChildren = tChildren.OrderByDescending(t => t.localPosition.y).ToList();
        }
        int tX = 0;
        int tY = 0;
        foreach (Transform tChild in tChildren)
        {
            float tZ = tChild.localPosition.z;
            tChild.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * tX, -cellHeight * tY, tZ)
                : new Vector3(cellWidth * tY, -cellHeight * tX, tZ);
            if (++tX >= maxPerLine && maxPerLine > 0)
            {
                tX = 0;
                tY++;
            }
        }
    }
}
