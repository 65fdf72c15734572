// EduUtils: what the games show: sequences of pictures, effects that end, the camera.
using System.Linq;
using UnityEngine;

namespace EduUtils.Visual
{
    // shows one child of its object at a time
    public class ObjectSequence : MonoBehaviour
    {
        private GameObject[] childObjects;
        private int currentChildIndex;

        // in the order of the transform's children, whether or not Awake has run
        public GameObject[] children
        {
            get
            {
                if (childObjects == null)
                    childObjects = transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
                return childObjects;
            }
        }

        public int CurrentChildIndex { get { return currentChildIndex; } }

        public GameObject CurrentChild { get { return children[currentChildIndex]; } }

        void Awake()
        {
            setCurrentChildIndex(currentChildIndex);
        }

        public void setCurrentChildIndex(int index)
        {
            currentChildIndex = index;
            for (int i = 0; i < children.Length; i++)
                children[i].SetActive(i == index);
        }
    }

    // an effect whose particles play for duration seconds, then it says so
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);
        public event ParticlySystemDoneDelegate ParticleSystemDone;

        public float duration = 1f;

        void Start()
        {
            Invoke("particlesDone", duration);
        }

        protected virtual void particlesDone()
        {
            if (ParticleSystemDone != null)
                ParticleSystemDone(this);
        }
    }

    // an effect that removes its object when its particles are done
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        protected override void particlesDone()
        {
            base.particlesDone();
            Destroy(gameObject);
        }
    }

    public class TimeCalculator
    {
        private readonly float referenceTime;
        private readonly float referenceSpeed;

        // referenceSpeed units of distance in referenceTime seconds
        public TimeCalculator(float referenceTime, float referenceSpeed)
        {
            this.referenceTime = referenceTime;
            this.referenceSpeed = referenceSpeed;
        }

        public float calcTime(float distance)
        {
            return distance / referenceSpeed * referenceTime;
        }
    }

    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance;

        public Camera attachedCamera;

        void Awake()
        {
            Instance = this;
            if (attachedCamera == null)
                attachedCamera = GetComponent<Camera>();
        }
    }
}
