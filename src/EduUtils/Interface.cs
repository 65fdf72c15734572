// EduUtils: how a game ends, and the player's saved settings.
using UnityEngine;

namespace EduUtils.Interface
{
    public enum GameEndType { Negative, Positive }

    public class MainGameScript : MonoBehaviour
    {
        // how the game ended, for the shell that leaves it; null while it runs
        [HideInInspector] public GameEndType? outcome;

        public void die(int type)
        {
            die(type == 1 ? GameEndType.Positive : GameEndType.Negative);
        }

        public void die(GameEndType type)
        {
            outcome = type;
            enabled = false;
            Debug.Log("die: " + type);
        }
    }
}

namespace EduUtils.Interface.Data
{
    public class SaveDataManager
    {
        private static SaveDataManager instance;

        public float backgroundVolume = 1;
        public float sfxVolume = 1;
        public float voiceVolume = 1;

        public static SaveDataManager getInstance()
        {
            if (instance == null)
                instance = new SaveDataManager();
            return instance;
        }
    }
}
