/*
 * Lets a player pick collectibles from spawn positions into a stack of fixed size, shown as
 * sprites on the character, and drop the top one into a basket for scoring. Trigger callbacks
 * record which spawn position or basket the player is standing on. Update turns the player's
 * trigger or key press into a pickup, and the bumper into a drop. Drops pass through
 * Basket.VerifyType and UIBasketComboBar.AddScore. A bump from Movement calls Fumble, which may
 * empty the stack. Short coroutines switch Movement's flags and inputs so the pickup, drop and
 * bump animations are not replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pickup : MonoBehaviour
{
    [SerializeField] private Transform placer;

    /// <summary>
    /// This is the stack capacity. collected is sized from it in Awake, and collectedPositions
    /// needs at least this many entries.
    /// </summary>
    [SerializeField] private int maxCollectibles;

    [SerializeField] private Transform[] collectedPositions;

    [Header("Combo Items")]

    [SerializeField] private UIBasketComboBar comboBar;

    [SerializeField] private Multiplier[] multipliers;  
    [SerializeField] private float negMultiplier;
    public int actualMultiplier;
    private bool notInCombo;

    //componenti
    private Movement movement;
    private PlayerInput player;

    private CollectibleSpawnPosition detectedSpawnPosition;
    private Basket detectedBasket;

    private CollectibleSprites[] collected;

    /// <summary>
    /// The number of carried items, which is also the index of the next free slot; the top item
    /// sits at collectedIndex - 1.
    /// </summary>
    [HideInInspector] public int collectedIndex;

    private Animator anim;

    [HideInInspector] public bool onCollectible;
    [HideInInspector] public bool onBasket;

    /// <summary>
    /// inputPressed requests one pickup this frame; lockInputReading blocks repeats until the
    /// trigger axis returns to zero.
    /// </summary>
    private bool inputPressed;
    private bool lockInputReading;
    public bool inputsEnabled;

    private void Awake()
    {
        movement = GetComponent<Movement>();

        // Read only once, so changing Movement.player later does not change which inputs this
        // component reads.
        player = movement.player;


        collected = new CollectibleSprites[maxCollectibles];

        anim = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        float r2 = 0f;

        if (inputsEnabled)
        {
            switch (player)
            {
                case PlayerInput.Player1:
                    r2 = Input.GetAxis("L2");
                    break;
                case PlayerInput.Player2:
                    r2 = Input.GetAxis("R2");
                    break;
                case PlayerInput.MPlayer1:
                    r2 = Input.GetAxis("G2L2");
                    break;
                case PlayerInput.MPlayer2:
                    r2 = Input.GetAxis("G2R2");
                    break;
                default:
                    break;
            }
        }



        // Detects a new press of the analog trigger. A negative value counts once, and the axis
        // must come back to exactly 0 before another press counts. While inputs are disabled, r2
        // stays 0, which also clears the lock.
        if(r2 == 0)
        {
            inputPressed = false;
            lockInputReading = false;
        }

        if (r2 < 0 && !lockInputReading)
        {
            lockInputReading = true;
            inputPressed = true;
        }   

        // Keyboard buttons exist only for Player1 and Player2.
        if(inputsEnabled && (player == PlayerInput.Player1 && Input.GetButtonDown("kL2") || player == PlayerInput.Player2 && Input.GetButtonDown("kR2")))
        {
            inputPressed = true;
        }

        if (inputPressed)
        {
            // A press made with a full stack, or away from a collectible, is lost, because
            // inputPressed is cleared either way.
            if (onCollectible && collectedIndex < maxCollectibles)
            {
                PickupCollectible();
            }

            inputPressed = false;
        }

        if (inputsEnabled)
        {
            if (Input.GetButtonDown("L1") && movement.player == PlayerInput.Player1 || Input.GetButtonDown("R1") && movement.player == PlayerInput.Player2 || Input.GetButtonDown("G2L1") && movement.player == PlayerInput.MPlayer1 || Input.GetButtonDown("G2R1") && movement.player == PlayerInput.MPlayer2)
            {
                Debug.Log("press");
                if (onBasket && collectedIndex > 0)
                {
                    DropCollectible();
                }
            }
        }        
    }

    void PickupCollectible()
    {
        // A position that is already emptied and waiting to refill ignores the press.
        if (!detectedSpawnPosition.free) 
        { 
            StartCoroutine(PauseInputsForPickup());
            AudioHandler.Instance.PlayPickUp();
            if (collectedIndex == 0)
            {
                anim.Play("Pick Up Items");
            }
            else if (collectedIndex > 0)
            {
                anim.Play("Pick Up more Items Ani");
            }
            // The held Collectible is read before PickUp, which frees the position and destroys
            // the item, so its type can still be taken.
            Collectible collectible = detectedSpawnPosition.GetCollectible();
            detectedSpawnPosition.PickUp();
            // The carried sprite is a separate object that the factory builds for that type. It is
            // placed at the next free slot and parented to the player so it moves with them.
            CollectibleSprites collSprites = CollectibleSpriteFactory.Instance.GetCollectibleSprites(collectible.collectibleType, collectedPositions[collectedIndex].position);
            collSprites.transform.parent = transform;
            collected[collectedIndex] = collSprites;
            collectedIndex++;
            onCollectible = false;
        }
    }

    void DropCollectible()
    {
        StartCoroutine(PauseInputsForDropping());
        // Example: with 3 items the drop plays the full-stack animation and leaves 2; with 1 item
        // it plays the last-item animation and leaves 0.
        if (collectedIndex == 1)
        {
            anim.Play("Drop Last Item Ani");
        }
        else if (collectedIndex > 0)
        {
            anim.Play("Drop Items When Full Ani");
        }   



        AudioHandler.Instance.PlayItemDropped();
        // The top item, which was picked last, is scored. A matching basket raises the combo; any
        // other basket resets the combo and scores through negMultiplier.
        bool correctType = detectedBasket.VerifyType(collected[collectedIndex-1].collectibleType);
        comboBar.AddScore(correctType, collected[collectedIndex-1].score, player);
        Destroy(collected[collectedIndex-1].gameObject);
        collectedIndex--;

    }

    /// <summary>
    /// Each call overwrites all four fields from the collider it is given, so when several triggers
    /// overlap, the latest call decides. GetComponent returns null when the collider lacks that
    /// component.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        onCollectible = collision.transform.tag == "Collectible";            
        detectedSpawnPosition = collision.GetComponent<CollectibleSpawnPosition>();
        onBasket = collision.transform.tag == "Basket";
        detectedBasket = collision.GetComponent<Basket>();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.tag == "Collectible")
        {
            onCollectible = false;
            detectedSpawnPosition = null;
        }        
        if(collision.transform.tag == "Basket")
        {
            onBasket = false;
            detectedBasket = null;
        }
    }

    public void Fumble(int[] chances)
    {
        // Example: a fumbleChance of {0, 20, 40, 60} with 2 items carried gives a 40 percent
        // chance.
        int chance = chances[collectedIndex];


        // The roll is 0..99, so a chance of N fumbles N rolls in 100: 0 never, 100 or more always.
        bool fumbled = Random.Range(0, 100) < chance;

        if (fumbled)
        {
            anim.Play("Fumble Ani");
            StartCoroutine(PauseInputsForFumble());
            AudioHandler.Instance.PlayFumble();
            comboBar.ResetMultiplier();
            // Every carried sprite is destroyed and the count reset, so the whole stack is lost,
            // not only the top item.
            for (int i = 0; i < collected.Length; i++)
            {
                if (collected[i] != null)
                {
                    Destroy(collected[i].gameObject);
                }
            }
            collectedIndex = 0;
        }
        else if (!fumbled && collectedIndex == 0)
        {
            anim.Play("Bump Ani");
            StartCoroutine(PauseInputsForFumble());
        }
        else if(!fumbled && collectedIndex > 0)
        {
            anim.Play("Bump with Items Ani");
            StartCoroutine(PauseInputsForFumble());
        }
        
    }


    /// <summary>
    /// Waits in scaled time, so pausing the game makes the wait longer.
    /// </summary>
    IEnumerator PauseInputsForPickup()
    {
        movement.pickingItems = true;
        movement.DisableInputs();
        yield return new WaitForSeconds(0.5f); 
        movement.EnableInputs();
        movement.pickingItems = false;
    }

    IEnumerator PauseInputsForDropping()
    {
        movement.droppingItems = true;
        movement.DisableInputs();
        yield return new WaitForSeconds(0.5f);
        movement.EnableInputs();
        movement.droppingItems = false;
    }

    /// <summary>
    /// Unlike the other two coroutines, this one leaves inputs alone; Movement's knockback
    /// coroutine is the one that disables them.
    /// </summary>
    IEnumerator PauseInputsForFumble()
    {
        movement.fumbled = true;
        yield return new WaitForSeconds(0.5f);
        movement.fumbled = false;
    }
}
