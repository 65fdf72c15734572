/*
 * Stores the pipe cells as jagged rows of PipeElement, indexed row first, then column. Rows may
 * differ in length, so every bounds check uses the length of the row it reads. Enumeration
 * flattens the rows in order: row 0 left to right, then row 1, and so on. getNeighbors and
 * getPositionOfDirectChild work in the same row/column GridPoints, so a cell found by one can be
 * passed to the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using UnityEngine;

[Serializable]
public class PipeElementRow
{
    public PipeElement[] elements;
    public PipeElement this[int col] { get { return elements[col]; } }
}

public class PipeElementGrid : MonoBehaviour, IEnumerable<PipeElement>
{
    public PipeElementRow[] rows;

    public PipeElementRow this[int row] { get { return rows[row]; } }

    public IEnumerator<PipeElement> GetEnumerator()
    {
        return rows.SelectMany(r => r.elements).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    // the cells around position inside the grid: up, down, left and right, and the corners with diagonals
    public GridPoint[] getNeighbors(GridPoint position, bool diagonals)
    {
        List<GridPoint> neighbors = new List<GridPoint>();
        // Cells come out in row-major order: up, left, right, down without diagonals. For example,
        // (0,0) in a three-row grid gives (0,1) and then (1,0).
        for (int row = position.x - 1; row <= position.x + 1; row++)
            for (int col = position.y - 1; col <= position.y + 1; col++)
                if ((row != position.x || col != position.y) && (diagonals || row == position.x || col == position.y)
                    && row >= 0 && row < rows.Length && col >= 0 && col < rows[row].elements.Length)
                    neighbors.Add(new GridPoint(row, col));
        return neighbors.ToArray();
    }

    public GridPoint getPositionOfDirectChild(PipeElement element)
    {
        for (int row = 0; row < rows.Length; row++)
        {
            // Array.IndexOf returns the first matching column, so the first row that holds the
            // element decides the result.
            int col = Array.IndexOf(rows[row].elements, element);
            if (col >= 0)
                return new GridPoint(row, col);
        }
        // An element that is in no row throws here instead of returning a sentinel point, so
        // callers need no "not found" check.
        throw new ArgumentException(element.name + " is not in the grid");
    }
}
