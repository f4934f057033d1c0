/*
 * Runs a scripted character through a fixed sequence. Two seconds after load it walks forward,
 * stops at four named trigger volumes in order, and at each stop raises an enemy attack flag and
 * plays a hit sound. It then walks on again two seconds later. The count field is the shared stage
 * counter: OnTriggerEnter advances it, Update uses it to pulse the matching UI button, and
 * FalseCondition checks it to decide whether to resume. The steps are chained with Invoke: each
 * ButtonN method schedules FalseCondition, which schedules MovePlayer. After the fourth stop the
 * character turns briefly in place, the text object is shown and Level2 loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AutoControlCharacter : MonoBehaviour
{
    /// <summary>
    /// Hidden in Start and activated by TextShow once the last stop is reached.
    /// </summary>
    public GameObject text;
    /// <summary>
    /// Existing AudioSource on the object, started in Update while the character walks.
    /// </summary>
    private AudioSource audio;
    /// <summary>
    /// Second source added in Start so the hit clip can play from FalseCondition alongside the
    /// walking sound.
    /// </summary>
    private AudioSource audio2;
    public AudioClip clip;
    int i = 10;
    /// <summary>
    /// Stage counter from 0 to 4, the number of stop points passed; it picks the pulsing button and
    /// blocks triggers taken out of order.
    /// </summary>
    int count;
    /// <summary>
    /// Scale target for the button pulse; the pulse snaps back at x = 1.4, before reaching it.
    /// </summary>
    Vector3 to = new Vector3(1.5f, 1.5f, 1.5f);
    /// <summary>
    /// True while walking forward; set by MovePlayer and cleared at each stop.
    /// </summary>
    bool movementCheck;
    /// <summary>
    /// Set by RotateCheck 2 s after the fourth stop to begin the final turn.
    /// </summary>
    bool rotatecheck;
    /// <summary>
    /// Set by RotateUnCheck to end that turn, so the turn runs only once.
    /// </summary>
    bool rotatecheck1;
    CharacterController controller;
    Quaternion targetRotation;

    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject button4;
    public GameObject groundDestruction;
    public GameObject groundCrack;

    // Use this for initialization
    void Start()
    {
        audio2 = gameObject.AddComponent<AudioSource>();
        audio2.clip = clip;
        text.SetActive(false);
        PlayerPrefs.SetInt("CountCheck", 1);
        audio = GetComponent<AudioSource>();
        controller = GetComponent<CharacterController>();
        // First walk starts 2 s after load.
        Invoke("MovePlayer", 2f);
    }

    // Update is called once per frame
    void Update()
    {
        // At 16 units per second along local forward, a 60 fps frame moves about 0.27 units; the y
        // term is scaled by deltaTime twice, so the downward pull is only about 0.006 units per
        // frame.
        if (movementCheck)
        {
			GetComponent<Animator> ().SetFloat (Animator.StringToHash ("horizontal"), 1f, 0.15f, Time.deltaTime);
			GetComponent<Animator> ().SetFloat (Animator.StringToHash ("vertical"), 0f, 0.15f, Time.deltaTime);
            var moveDirection = new Vector3(0, 0, 1);
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= 16f;
            moveDirection.y -= 20f * Time.deltaTime;
            controller.Move(moveDirection * Time.deltaTime);
        }
		else if(!rotatecheck)
		{
			// Idle branch: blends the animator back to zero and still calls Move with only the
			// small downward term; it is skipped once the final turn has begun.
			GetComponent<Animator> ().SetFloat (Animator.StringToHash ("horizontal"), 0f, 0.15f, Time.deltaTime);
			GetComponent<Animator> ().SetFloat (Animator.StringToHash ("vertical"), 0f, 0.15f, Time.deltaTime);
			var moveDirection = new Vector3(0, 0, 0);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= 16f;
			moveDirection.y -= 20f * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}

		// Final turn runs only between RotateCheck and RotateUnCheck, and sets
		// EnemyController.level3Check on every frame of it.
		if (rotatecheck && !rotatecheck1)
		{
            EnemyController.level3Check = true;
			GetComponent<Animator> ().SetFloat (Animator.StringToHash ("horizontal"), 1f, 0.15f, Time.deltaTime);
			GetComponent<Animator> ().SetFloat (Animator.StringToHash ("vertical"), 0f, 0.15f, Time.deltaTime);
			// This is scheduled once. The call stops the turn after about 0.6 s, roughly 30 degrees
			// at 50 degrees per second.
			if (!IsInvoking ("RotateUnCheck"))
				Invoke ("RotateUnCheck", 0.6f);
			transform.Rotate (0f, 50f * Time.deltaTime, 0f);
		}

        if (movementCheck)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }

        // Pulses the button for the current stage: MoveTowards moves the whole scale vector by at
        // most deltaTime per frame, so each axis rises about 0.58 per second and going from 1 to
        // 1.4 takes about 0.69 s before the snap back to 1.
        if (count == 0)
        {
            if (button1.GetComponent<RectTransform>().localScale.x < 1.4)
            {
                button1.GetComponent<RectTransform>().localScale = Vector3.MoveTowards(button1.GetComponent<RectTransform>().localScale, to, Time.deltaTime);
            }
            else
            {
                button1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
        else if (count == 1)
        {
            if (button2.GetComponent<RectTransform>().localScale.x < 1.4)
            {
                button2.GetComponent<RectTransform>().localScale = Vector3.MoveTowards(button2.GetComponent<RectTransform>().localScale, to, Time.deltaTime);
                // While the next button pulses, the previous one is held at scale 1.
                button1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            else
            {
                button2.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
        else if (count == 2)
        {
            if (button3.GetComponent<RectTransform>().localScale.x < 1.4)
            {
                button3.GetComponent<RectTransform>().localScale = Vector3.MoveTowards(button3.GetComponent<RectTransform>().localScale, to, Time.deltaTime);
            }
            else
            {
                button3.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
        else if (count == 3)
        {
            if (button4.GetComponent<RectTransform>().localScale.x < 1.4)
            {
                button4.GetComponent<RectTransform>().localScale = Vector3.MoveTowards(button4.GetComponent<RectTransform>().localScale, to, Time.deltaTime);
                button3.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            else
            {
                button4.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }

        // Stage 4 is reached at the last stop: after 4 s the text is shown and after 8 s Level2
        // loads.
        if (count == 4)
        {
            Invoke("TextShow", 4f);
            Invoke("NextLevel", 8f);
        }
    }

    private void TextShow()
    {
        text.SetActive(true);
    }

    void NextLevel()
    {
        SceneManager.LoadScene("Level2");
    }

    void RotateGameobject()
    {
    }

    /// <summary>
    /// A stop point counts only when count matches its position, so stops are taken strictly in
    /// order and re-entering one does nothing.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "StopPoints1" && count == 0)
        {
            movementCheck = false;
            Button1();
            count = 1;
        }
        if (other.gameObject.name == "StopPoints2" && count == 1)
        {
            movementCheck = false;
            Button2();
            count = 2;
        }
        if (other.gameObject.name == "StopPoints3" && count == 2)
        {
            movementCheck = false;
            Button3();
            count = 3;
        }
        if (other.gameObject.name == "StopPoints4" && count == 3)
        {
            movementCheck = false;
            Button4();
            count = 4;
          		// Only the last stop starts the turn, because FalseCondition does not resume
          		// walking at count 4.
          		Invoke ("RotateCheck",2f);
        }
    }

	/// <summary>
	/// Ends the turn and raises the front kick flag a second time.
	/// </summary>
	void RotateUnCheck()
	{
		rotatecheck1 = true;
        Button4();
        GetComponent<Animator> ().SetFloat (Animator.StringToHash ("horizontal"), 0f, 0.15f, Time.deltaTime);
		movementCheck = false;
	}

    /// <summary>
    /// Resumes walking and clears the force flag set by the last ButtonN call.
    /// </summary>
    void MovePlayer()
    {
        movementCheck = true;
        CollisionWithCars.addForceCheck = false;
    }

    /// <summary>
    /// Each ButtonN raises one enemy animation flag and the force flag, and FalseCondition clears
    /// the animation flags 0.2 s later.
    /// </summary>
    void Button1()
    {
        EnemyAnimatorController.leftHandHitStateCheck = true;
        CollisionWithCars.addForceCheck = true;
        Invoke("FalseCondition", 0.2f);
    }
    void Button2()
    {
        EnemyAnimatorController.rightHandHitStateCheck = true;
        CollisionWithCars.addForceCheck = true;
        Invoke("FalseCondition", 0.2f);
    }

    void DestructionInvoke()
    {
        // The crack copy is tilted 90 degrees about x from the character's rotation.
        Instantiate(groundDestruction, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
        Instantiate(groundCrack, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(transform.eulerAngles.x + 90, transform.eulerAngles.y, transform.eulerAngles.z));
    }
    void Button3()
    {
        EnemyAnimatorController.jumpStateCheck = true;
        CollisionWithCars.addForceCheck = true;
        Invoke("FalseCondition", 0.2f);
        // Ground effects appear 0.8 s after the jump, after the flags have been cleared.
        Invoke("DestructionInvoke", 0.8f);
    }
    void Button4()
    {
        EnemyAnimatorController.frontKickHitStateCheck = true;
        CollisionWithCars.addForceCheck = true;
        Invoke("FalseCondition", 0.2f);
    }

    /// <summary>
    /// Clears all four attack flags at once, whichever was raised.
    /// </summary>
    void FalseCondition()
    {
        if (!audio2.isPlaying)
        {
            audio2.Play();
        }
        EnemyAnimatorController.leftHandHitStateCheck = false;
        EnemyAnimatorController.rightHandHitStateCheck = false;
        EnemyAnimatorController.frontKickHitStateCheck = false;
        EnemyAnimatorController.jumpStateCheck = false;
        // Past the fourth stop the turn takes over instead of walking.
        if (count != 4)
        {
            Invoke("MovePlayer", 2f);
        }
    }

  	void RotateCheck()
	{
		rotatecheck = true;	
	}

}
