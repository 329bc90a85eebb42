/*
 * Controls the player on the station: each frame it turns with the mouse, moves along its local up
 * axis, advances any repair and refills charge, in that order. Trigger callbacks set the state
 * these steps read, tracking the Damage-tagged hole being touched and whether a Recharger is in
 * reach. Finishing a repair destroys that hole and calls FallingApart.Heal.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovementController : MonoBehaviour
{
    [SerializeField]
    float speed;

    [SerializeField]
    float rot;

    [SerializeField]
    float xDirection;

    [SerializeField]
    float zDirection;

    [SerializeField]
    float rSpeed;
    Animator aniController;
    Rigidbody Rig;
    [SerializeField]
    GameObject gameMaster;


    bool canRepair = false;

    [SerializeField]
    float repairTime;

    [SerializeField]
    float startTime;

    [SerializeField]
    float charge;

    [SerializeField]
    GameObject hole;

    [SerializeField]
    GameObject spark;

    [SerializeField]
    Text chargeText;

    bool charging = false;

    Vector3 currentDirection;
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Rig = GetComponent<Rigidbody>();
        aniController = GetComponent<Animator>();
        gameMaster = GameObject.Find("Game Master");
        canRepair = false;
        charging = false;
        // repairTime is the live countdown and startTime its reset value, restored after every
        // finished or abandoned repair.
        repairTime = startTime;
        charge = 100;
        
        


    }

    // Update is called once per frame
    void Update()
    {
        Rotate();
        MoveForward();
        Repair();
        Charge();
        
    }

    void MoveForward()
    {
        // Forward input moves along -transform.up; with no vertical input the velocity is left as
        // it was, not zeroed.
        if(Input.GetAxis("Vertical") > 0)
        {   
            Rig.velocity = transform.up * -speed;
            
        }
        else if(Input.GetAxis("Vertical") < 0)
        {
            Rig.velocity = transform.up*speed;
        }
        
    }
    void Rotate()
    {
        transform.Rotate(new Vector3(0, 0, Input.GetAxis("Mouse X") * rot));    
    }
    void Repair()
    {
        if(canRepair == true)
        {
            // Holding Interact drains 0.01 charge per frame rather than per second; e.g. startTime
            // 2 at 60 fps costs about 1.2 charge.
            if(Input.GetAxis("Interact") != 0 && charge > 0)
                {
                    repairTime -= Time.deltaTime;
                    charge -= 0.01f;
                    spark.SetActive(true);
                } else spark.SetActive(false);
            

            // Once the countdown passes zero, the tracked hole is destroyed, health gains 3 and
            // the timer resets for the next hole.
            if(repairTime < 0)
            {
                canRepair = false;
                repairTime = startTime;
                spark.SetActive(false);
                FallingApart.Heal();
                Destroy(hole);
            }
        }
        

    }
    void Charge()
    {
        if(charging == true)
        {
            // The refill is per frame, so its speed scales with frame rate; the display rounds
            // with "f0".
            charge += 0.1f;
            
        }
        if(charge > 100) charge = 100;
        chargeText.text = "Charge: " + charge.ToString("f0");
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Damage" && !canRepair)
        {
            // A hole entered while another is tracked is ignored.
            hole = other.gameObject;
            canRepair = true;
        }
        if(other.gameObject.tag == "Recharger")
        {
            charging = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        // Leaving any Damage trigger drops the tracked hole and resets progress, so partial
        // repairs don't carry over.
        if(other.gameObject.tag == "Damage")
        {
            hole = null;
            spark.SetActive(false);
            canRepair = false;
            repairTime = startTime;
        }
        if(other.gameObject.tag == "Recharger")
        {
            charging = false;
        }


    }
}
