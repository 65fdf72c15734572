// The host's part: the objects of PipeLevelManager's scene. A water tap on the left shows a picture; two
// flower pots on the right show a word each. The player turns pipes (click pipe_R_C, row R from the top,
// column C from the left: pipe_0_1, pipe_0_3, pipe_0_4, pipe_1_1 .. pipe_1_4, pipe_2_1, pipe_2_2; the others
// are fixed) until the water runs from the tap to the pot whose word names the picture. Each pot gets one level.
using UnityEngine;

public static class PipeLevelManagerScene
{
    static readonly string[] Words = { "Elma", "Armut", "Kiraz", "Muz" };
    // the level's grid, row by row: L a straight pipe, C a bend; a digit is a fixed pipe's quarter turns
    static readonly string[] Shapes = { "L0 C  L0 C  L", "L0 C  C  C  C", "L0 C  C  L0 C1" };
    const float Cell = 1.5f;

    static float X(int col) { return (col - 2) * Cell; }
    static float Y(int row) { return (1 - row) * Cell; }

    public static MonoBehaviour Build()
    {
        PipeLevelManager game = Kit.Object("PipeLevelManager", 0, 0).AddComponent<PipeLevelManager>();
        game.goodFX = Kit.Clip("good");
        game.clickFX = Kit.Clip("click");
        game.levels = new[] { Level() };
        game.currentLevel = 0;

        // the pots, one station each, beside the grid's rows 0 and 1
        int pots = 2;
        game.endObjects = new GameObject[pots];
        game.words = new EduUtils.Visual.ObjectSequence[pots];
        game.endPointPipeElements = new PipeElement[pots];
        game.endPointFlowerAnimators = new Animator[pots];
        game.endWaterAnimators = new Animator[pots];
        for (int k = 0; k < pots; k++)
        {
            GameObject pot = Kit.Picture("pot" + k, X(5), Y(k));
            game.endObjects[k] = pot;
            game.endPointPipeElements[k] = Element("station" + k, PipeElement.PipeElementType.LINE, false, 0, 0, pot.transform, true);
            game.words[k] = Kit.Sequence("word" + k, 1.2f, 0.4f, pot.transform, Words);
            game.endPointFlowerAnimators[k] = Animation("flower" + k, 1.2f, 0, pot.transform);
            game.endWaterAnimators[k] = Animation("endWater" + k, 0.5f, 0, pot.transform);
        }

        // the tap, moved to one of its places (one a row) each level; its pipe opens to the right
        GameObject tap = Kit.Picture("tap", X(-1), Y(0));
        game.startObjectTransform = tap.transform;
        game.startObjectSequence = Kit.Sequence("picture", -1.2f, 0, tap.transform, Words);
        game.startObjectPipeElement = Element("tapPipe", PipeElement.PipeElementType.LINE, false, 0, 0, tap.transform, true);
        game.startWaterAnimator = Animation("startWater", 0, 0.5f, tap.transform);
        game.startWaterAnimator.enabled = true;
        game.startObjectPositions = new Transform[3];
        for (int row = 0; row < 3; row++)
            game.startObjectPositions[row] = Kit.Object("tapPlace" + row, X(-1), Y(row)).transform;
        return game;
    }

    // the level: kept out of the scene; the manager puts in a copy for each pot
    static PipeGameLevel Level()
    {
        GameObject root = Engine.Prefab(new GameObject("level"));
        PipeGameLevel level = root.AddComponent<PipeGameLevel>();
        level.grid = Kit.Object("grid", 0, 0, root.transform).AddComponent<PipeElementGrid>();
        level.grid.rows = new PipeElementRow[Shapes.Length];
        for (int row = 0; row < Shapes.Length; row++)
        {
            string[] cells = Shapes[row].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            level.grid.rows[row] = new PipeElementRow { elements = new PipeElement[cells.Length] };
            for (int col = 0; col < cells.Length; col++)
            {
                var type = cells[col][0] == 'L' ? PipeElement.PipeElementType.LINE : PipeElement.PipeElementType.CURVE;
                bool interactive = cells[col].Length == 1;
                int turns = interactive ? 0 : cells[col][1] - '0';
                level.grid.rows[row].elements[col] = Element("pipe_" + row + "_" + col, type, interactive, X(col), Y(row), level.grid.transform, false);
                level.grid.rows[row].elements[col].transform.localEulerAngles = new Vector3(0, 0, 90 * turns);
            }
        }
        return level;
    }

    // a cell with its pipe; the pipe's children: its two open ends, then the water. Unturned, a straight pipe
    // opens left and right, a bend up and right. A station's pipe has one end: left of the pot, right of the tap.
    static PipeElement Element(string name, PipeElement.PipeElementType type, bool interactive, float x, float y, Transform parent, bool station)
    {
        GameObject cell = interactive ? Kit.Button(name, x, y, parent) : Kit.Object(name, x, y, parent);
        if (interactive)
            cell.GetComponent<BoxCollider2D>().size = new Vector2(Cell, Cell);
        PipeElement element = cell.AddComponent<PipeElement>();
        element.elementType = type;
        Pipe pipe = Kit.Picture(type == PipeElement.PipeElementType.LINE ? "straight" : "bend", 0, 0, cell.transform).AddComponent<Pipe>();
        pipe.interactive = interactive;
        pipe.parentElement = element;
        element.activePipe = pipe;
        float half = Cell / 2;
        if (station)
            pipe.colliders = new[] { new PipeColliders { col1 = End("end1", name == "tapPipe" ? half : -half, 0, pipe.transform) } };
        else
            pipe.colliders = new[] { new PipeColliders {
                col1 = type == PipeElement.PipeElementType.LINE ? End("end1", -half, 0, pipe.transform) : End("end1", 0, half, pipe.transform),
                col2 = End("end2", half, 0, pipe.transform) } };
        Kit.Picture("water", 0, 0, pipe.transform).SetActive(false);
        return element;
    }

    static BoxCollider2D End(string name, float x, float y, Transform pipe)
    {
        BoxCollider2D end = Kit.Object(name, x, y, pipe).AddComponent<BoxCollider2D>();
        end.size = new Vector2(0.2f, 0.2f);
        return end;
    }

    // still until enabled
    static Animator Animation(string name, float x, float y, Transform parent)
    {
        Animator animator = Kit.Picture(name, x, y, parent).AddComponent<Animator>();
        animator.enabled = false;
        return animator;
    }
}
