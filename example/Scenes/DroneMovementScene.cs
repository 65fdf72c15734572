// The host's part: the objects of DroneMovement's scene (with OnCamSetup on the camera). The camera flies
// right with the drone (DRONE) as its child. The player holds W or S to steer it up or down and D to speed
// it up (hold KEY SECONDS). A hill rises from the ground, then a checkpoint, then a rock hangs from the top,
// then the finish; touching the ground, the hill or the rock costs a life and the drone comes back at
// the last checkpoint passed. Nothing is clicked.
using UnityEngine;

public static class DroneMovementScene
{
    static GameObject Block(string name, string tag, float x, float y, float width, float height)
    {
        GameObject go = Kit.Picture(name, x, y);
        go.tag = tag;
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }

    public static MonoBehaviour Build()
    {
        GameObject cam = Camera.main.gameObject;
        GameObject drone = Kit.Picture("DRONE", -6, 0);
        drone.AddComponent<BoxCollider2D>();
        drone.transform.parent = cam.transform;
        DroneMovement game = drone.AddComponent<DroneMovement>();
        game.cam = cam;
        game.lifeHUD = Kit.Lives(3);
        game.lifeHUD.transform.parent = cam.transform;
        game.badFX = Kit.Clip("crash");
        game.ToonSmashFX = Kit.Effect("smash").gameObject;

        Block("ground", "ground", 20, -5.25f, 60, 0.5f);
        Block("hill", "ground", 8, -2.5f, 2, 5);
        GameObject checkpoint = Block("checkpoint1", "Untagged", 20, 0, 1, 10);
        Block("rock", "ground", 26, 2.5f, 2, 5);
        Block("finish", "finish", 36, 0, 1, 10);

        OnCamSetup setup = cam.AddComponent<OnCamSetup>();
        setup.Cam = cam;
        setup.dron = drone;
        setup.move = game;
        setup.checkPointPositions = new[] { checkpoint };
        return game;
    }
}
