/*
 * Scrolls the camera right every frame while isMoving, at speed 3, or 5 while D is held and
 * keyPress allows it. Steers the drone vertically from the Vertical axis, clamped to the main
 * camera's view. Touching ground costs a life and either ends the game at zero lives or
 * deactivates this object so a revive can follow; touching finish wins the game.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface.Data;
using EduUtils.Events;

public class DroneMovement : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip badFX;

    public float moveSpeed=5;
    public float acceleration = 1;
    private Vector2 moveDirection = Vector2.zero;
    public bool isMoving = true;

    public GameObject ToonSmashFX;
    public GameObject cam;
    private float speed = 3;
    [HideInInspector]
    public bool keyPress = true;

    private Vector3 DronInitialPosition;

    private SoundManager sManager;
    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        badFXClip = sManager.addSound(badFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;
    }

    void Update()
    {
        if(isMoving){
        // The speed chosen below takes effect from the next frame, because the camera moves before
        // speed is updated.
        cam.transform.Translate(speed* Time.deltaTime,0,0);

        if(Input.GetKey(KeyCode.D) && keyPress)
        {
            speed=5;
        }
        else
        { 
         speed=3;   
        }
        }
        float directionY =0;

            directionY = Input.GetAxisRaw("Vertical") ;
        // Only y input is used, so Move never changes the drone's x.
        Vector2 newDirection = new Vector2(0, directionY).normalized;
        Move(newDirection);
    }

    private void Move(Vector2 direction)
    {
        // moveDirection ramps toward the input by acceleration per second instead of jumping; with
        // acceleration 1 it takes one second to reach full speed from rest.
        moveDirection = Vector2.MoveTowards(moveDirection, direction, acceleration * Time.deltaTime);
        
        // World-space corners of the main camera's view; the drone's y is kept between their
        // heights.
        Vector2 initialScreenPos = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
        Vector2 finalScreenPos = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));

        Vector2 newPosition = transform.position;
        newPosition += moveDirection * moveSpeed * Time.deltaTime;
        newPosition.y = Mathf.Clamp(newPosition.y, initialScreenPos.y, finalScreenPos.y);

         transform.position = newPosition;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
       if (collision.tag =="ground") //nese preket me toka
         {
            Instantiate(ToonSmashFX, transform.position, Quaternion.identity);

            sManager.Play(badFXClip);

            //decrease life by one!
            if (lifeHUD.decreaseLifes() == 0)
            {
                die(0);
                return;
            }

            // Deactivating this object stops its collisions and its Update. OnCamSetup watches for
            // this state and restores isMoving and keyPress on revive.
            transform.gameObject.SetActive(false);
            isMoving = false;
            keyPress = false;


            
         }

         if (collision.tag =="finish")
         {
            isMoving = false;
            Debug.Log("You Win!!!....GOOD");
            die(1);
         }
          
       

    }


}
