/*
 * Moves one player's Rigidbody2D from that player's own input axes, turns the sprite to face
 * horizontal movement, and picks a run or idle animation from Pickup's carried-item count. When
 * this player collides with another, inputs are disabled for a fixed time, Pickup rolls a fumble,
 * and a coroutine pushes the body along the contact normal for a set number of frames. Pickup's
 * coroutines set pickingItems, droppingItems and fumbled; while any is set, Update leaves alone
 * the animation that action plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Movement : MonoBehaviour
{
    public PlayerInput player;
    [Range(1, 10)]
    public float movementSpeed = 5f;

    [Header("Fumble")]
    [SerializeField, Range(0.05f, 40)] private float fumbleKnockback = 0.25f;
    [SerializeField, Range(0.1f, 1)] private float fumbleKnockbackTime = 0.5f;
    /// <summary>
    /// This counts end-of-frame steps of the knockback push, not seconds, so how long the push
    /// lasts depends on frame rate.
    /// </summary>
    [SerializeField] private int knockbackFrames = 30;
    /// <summary>
    /// Indexed by Pickup's carried count, from zero up to its maxCollectibles; each entry is a
    /// percentage chance of fumbling.
    /// </summary>
    [SerializeField] private int[] fumbleChance;

    private float inputX;
    private float inputY;
    private Vector3 direction;
    private bool inputsEnabled;
    private Rigidbody2D rb;
    private Animator anim;

    private int itemsCarried;
    [HideInInspector] public bool pickingItems;
    [HideInInspector] public bool fumbled;
    [HideInInspector] public bool droppingItems;

    float stepsCooldown = 0.3f;
    float lastStepsPlayed;

    private void Awake()
    {
        // This also sets Pickup.inputsEnabled, so a Pickup component must be on the same object.
        EnableInputs();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        // Copied every frame so the animation choice below follows the current stack size.
        itemsCarried = GetComponent<Pickup>().collectedIndex;
        if (inputsEnabled)
        {
            switch (player)
            {
                case PlayerInput.Player1:
                    inputX = Input.GetAxis("Horizontal");
                    inputY = Input.GetAxis("Vertical");
                    break;
                case PlayerInput.Player2:
                    inputX = Input.GetAxis("HorizontalP2");
                    inputY = Input.GetAxis("VerticalP2");
                    break;
                case PlayerInput.MPlayer1:
                    inputX = Input.GetAxis("G2HorizontalP1");
                    inputY = Input.GetAxis("G2VerticalP1");
                    break;
                case PlayerInput.MPlayer2:
                    inputX = Input.GetAxis("G2HorizontalP2");
                    inputY = Input.GetAxis("G2VerticalP2");
                    break;
                default:
                    break;
            }
        }
        else
        {
            inputX = 0;
            inputY = 0;
        }

        // Normalizing keeps diagonal speed equal to straight speed and makes any stick tilt give
        // full speed. A zero vector stays zero, so disabled input gives zero velocity.
        direction = new Vector3(inputX, inputY, 0).normalized;

        // The timeScale check stops the sprite from turning while the game is paused.
        if (inputsEnabled && inputX < 0 && Time.timeScale != 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (inputsEnabled && inputX > 0 && Time.timeScale != 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        if (!pickingItems && !droppingItems && !fumbled)
        {
            // Idle is chosen only when velocity is exactly zero; any movement counts as running.
            if (rb.velocity.x == 0 && rb.velocity.y == 0)
            {
                if (itemsCarried == 0)
                {
                    anim.Play("Idle");
                }
                else if (itemsCarried > 0)
                {
                    anim.Play("Idle_with_objects");
                }
            }
            else
            {
                // While moving, footsteps play at most once per stepsCooldown, 0.3 seconds by
                // default.
                if (Time.time - lastStepsPlayed > stepsCooldown)
                {
                    AudioHandler.Instance.PlayFootsteps();
                    lastStepsPlayed = Time.time;
                }
                if (itemsCarried == 0)
                {
                    anim.Play("Run Ani");
                }
                else if (itemsCarried > 0)
                {
                    anim.Play("Run With Objects");
                }
            }
        }



        // This is written every frame, so while inputs are disabled it sets velocity to zero. The
        // knockback coroutine resumes at end of frame, after Update, and writes its own velocity
        // over this one.
        rb.velocity = direction * movementSpeed;

        
    }

    public void EnableInputs()
    {
        inputsEnabled = true;
        GetComponent<Pickup>().inputsEnabled = true;
    }

    public void DisableInputs()
    {
        inputsEnabled = false;
        GetComponent<Pickup>().inputsEnabled = false;
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The bump sound, the input pause and the fumble roll all happen before the push starts.
        if (collision.transform.tag == "Player")
        {
            AudioHandler.Instance.PlayBump();
            StartCoroutine( KnockbackCommandsDisable());
            GetComponent<Pickup>().Fumble(fumbleChance);
            Vector2 normDir = collision.contacts[0].normal;
            AddForce(normDir);
        }
    }

    IEnumerator KnockbackCommandsDisable()
    {
        DisableInputs();
        yield return new WaitForSeconds(fumbleKnockbackTime);
        EnableInputs();
    }

    IEnumerator FakeAddForceMotion(Vector2 dir)
    {
 
        int i = 1;
        while (i <= knockbackFrames)
        {
            // Example: a normal of (0, 1) and fumbleKnockback 0.25 give a velocity of (0, 0.25)
            // for 30 frames, after which the body is stopped.
            rb.velocity = dir * fumbleKnockback;
            yield return new WaitForEndOfFrame();
            i++;
        }
        rb.velocity = new Vector2(0, 0);
        yield return null;
    }

    void AddForce(Vector2 dir)
    {
        StartCoroutine(FakeAddForceMotion(dir));
    }


}
