using EduUtils.Events;
using UnityEngine;

// a cell of the pipe grid, named something_row_col
public class PipeElement : MonoBehaviour
{
    public enum PipeElementType { LINE, CURVE }

    public PipeElementType elementType;
    public Pipe activePipe;
}

public class PipeElementEvent : GenericMouseEvent<PipeElement> { }
