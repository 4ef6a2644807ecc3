/*
 * Drives the single player character on the tile grid: its cell, its teleport-style move, its
 * temporary shield and its death. A move runs as a chain of animation callbacks: disappear,
 * relocate in the GamePlay grid, appear, then pick up any item and notify the tapped tile.
 * IsReadyToUse stays false for the whole chain, so taps during a move are dropped. playerState
 * mirrors the current animation and decides how a new shield is shown and whether a hit counts. A
 * shield absorbs one hit or expires after five seconds; without one, a hit sets GameOver and calls
 * GamePlay.DoGameOver once the die animation ends.
 */
using System.Collections.Generic;
using MEC;
using System;
using UnityEngine;
using VikingCrewTools.UI;
using BeautifulTransitions.Scripts.Shake.Components;
public class NinjaBehaviours : Singleton<NinjaBehaviours>
{
    [Header("REFERENCES")]
    [SerializeField]
    public int x;
    [SerializeField]
    public int y;
    [SerializeField]
    private Enums.PlayerSkin playerSkin;
    [SerializeField]
    private SpineAnimationBehaviour animationController;

    private bool IsReadyToUse;
    private bool IsDeath;
    /// <summary>
    /// Hides Component.transform with a reference cached in Awake.
    /// </summary>
    private new Transform transform;

    private ShieldBehaviour shieldController;
    private Enums.PlayerState playerState;

    private CoroutineHandle handleShield;

    /// <summary>
    /// Set the first time the die animation completes, so DoGameOver is requested once. Nothing in
    /// this class clears it.
    /// </summary>
    private bool IsEndAnimation;
    protected override void Awake()
    {
        base.Awake();
        transform = gameObject.transform;
        transform.localScale = new Vector3(0.85f, 0.85f, 1f);
    }

    public void Init(Vector3 startposition , Action OnCompleted = null)
    {

        transform.position = startposition;
        // Unlocks MovingTo and clears the death flag, so a restarted run can move again.
        IsReadyToUse = true;
        IsDeath = false;
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
        
        if (!ReferenceEquals(animationController, null))     
        {
            animationController.Init();
        }
    
        playerSkin = PlayerManager.Instance.CurrentPlayer.playerSkin;
        // The skin's enum value indexes Enums._PlayerSkin to get the name passed to the animation.
        animationController.setSkin(Enums._PlayerSkin[(int)playerSkin], false);
        AppearPlayer(OnCompleted);
    }
    public void MovingTo(int targetX , int targetY , TileBehaviours tile = null)
    {
        // Acts as a lock: a second tap while a move is in progress returns here.
        if (!IsReadyToUse)
        {
            return;
        }
        IsReadyToUse = false;
        Enums.ItemIndex itemFound = GamePlay.Instance.GetTypeIndexItem(targetX, targetY);

       
        // Bomb cells are never entered, and the lock is released so the player can tap elsewhere.
        if (itemFound == Enums.ItemIndex.Bombs) {
            IsReadyToUse = true;
            return;
        }
        if (targetX == x && targetY == y)
        {
            IsReadyToUse = true;
            return;
        }
        // This must be read before the next line overwrites the target cell with the player's own
        // transform. In the other order, the pickup below would find the player instead of the
        // item.
        Transform transformItem = GamePlay.Instance.GetTransformAtIndex(targetX, targetY);
        // PlayerMoving reserves the target cell during the animations, while the old cell still
        // holds the player until the disappear callback.
        GamePlay.Instance.SetItemAtIndex(targetX, targetY, transform, Enums.ItemIndex.PlayerMoving);
        DisAppearPlayer(() => {
            // Clears the old cell using x and y before they are reassigned just below.
            GamePlay.Instance.SetItemAtIndex(x, y, null, Enums.ItemIndex.None);
            GamePlay.Instance.SetItemAtIndex(targetX, targetY, transform, Enums.ItemIndex.Player);
            x = targetX;
            y = targetY;
            transform.localPosition = GamePlay.Instance.GetPositionFromIndex(targetX, targetY);

            AppearPlayer(()=> {
                // A death during the appear animation skips the pickup and the tile hit and leaves
                // IsReadyToUse false, so no further move starts.
                if (IsDeath)
                {
                    return;
                }
                if (itemFound == Enums.ItemIndex.Items)
                {
                    ItemsBehaviours item = transformItem.GetComponent<ItemsBehaviours>();
                    if (!ReferenceEquals(item, null))
                    {
                        item.GetItem();
                    }

                }
                if (!ReferenceEquals(tile, null))
                {
                    tile.OnHit();
                }
                IsReadyToUse = true;
            });
        });

    }
    
    public void InitShield(ShieldBehaviour shield)
    {
        // A previous shield goes straight back to its pool, with no disappear animation.
        if (!ReferenceEquals(shieldController, null))
        {
            shieldController.ReturnToPools();
        }
        shieldController = shield;
        if (ReferenceEquals(shieldController, null))
        {
            return;
        }
        // Brings the new shield's animation in line with the player's; in any other state no
        // shield animation is started.
        switch (playerState)
        {
            case Enums.PlayerState.Appear:
                shieldController.Appear();
                break;
            case Enums.PlayerState.Idle:
                shieldController.Idle();
                break;
            default:
                break;
        }
        if (!ReferenceEquals(handleShield, null)) {
            Timing.KillCoroutines(handleShield);
        }
        // The earlier timer is killed first because _RemoveShield reads shieldController when it
        // wakes and would strip this new shield early. Example: a shield at t=0 and a second at
        // t=3 would, without the kill, lose the second at t=5 instead of t=8.
        handleShield = Timing.RunCoroutine(_RemoveShield(5f), Enums._Scene[(int)Enums.Scene.GamePlay]);
    }
    public void ActiveConditionDeath()
    {
        if (IsDeath)
        {
            return;
        }
        // Hits in the Die state, or any state not listed, are ignored.
        if (playerState == Enums.PlayerState.Appear || playerState == Enums.PlayerState.Idle || playerState == Enums.PlayerState.Disappear)
        {
            if (!ReferenceEquals(shieldController, null))
            {
                SpeechBubbleManager.Instance.AddSpeechBubble(transform, "Oops", SpeechBubbleManager.SpeechbubbleType.ANGRY, 1.2f, new Color(255f, 255f, 255f), new Vector3(0f, 2f, 0f));
                ShakeCamera.Instance.Shake();
                Handheld.Vibrate();
                ShieldBehaviour shield = shieldController;
                // Reparenting lets the shield's fade play apart from the player's transform.
                shield.transform.SetParent(GamePlay.Instance.objectTransform);
                shield.Disapper(()=> {
                    shield.ReturnToPools();
                });
                if (!ReferenceEquals(handleShield, null))
                {
                    Timing.KillCoroutines(handleShield);
                }
                // With the field cleared, the player survives this hit, but the next one kills.
                shieldController = null;
                return;
            }
            SoundSystems.Instance.PlaySound(Enums.SoundIndex.NinjaHitbomb);
            SpeechBubbleManager.Instance.AddSpeechBubble(transform, "Ouch", SpeechBubbleManager.SpeechbubbleType.ANGRY, 1.2f, new Color(255f, 255f, 255f), new Vector3(0f, 2f, 0f));
            // The state changes before the die animation starts. IsDeath is set right after, so a
            // second hit returns at the top.
            GameManager.Instance.SetGameState(Enums.GameState.GameOver);
            IsDeath = true;
            DiePlayer(()=> {
                if (!IsEndAnimation)
                {
                    IsEndAnimation = true;
                    GamePlay.Instance.DoGameOver();
                }
               
            });
            
        }

    }

    IEnumerator<float> _RemoveShield(float duration)
    {
        yield return Timing.WaitForSeconds(duration);
        // The field may already be null if a hit used up the shield. The local copy lets the field
        // be cleared before the fade finishes.
        if (!ReferenceEquals(shieldController, null))
        {

            ShieldBehaviour shield = shieldController;
            shieldController = null;
            shield.Disapper(()=> {
                shield.ReturnToPools();
            });
        }
    }

    public void AppearPlayer(Action OnCompleted = null)
    {
        animationController.setAnim(Enums._PlayerAnimation[(int)Enums.PlayerAnimation.Appear], false);
        playerState = Enums.PlayerState.Appear;
        // onCompleteAnim holds one callback, so each animation call replaces the previous one.
        // Appear always chains into Idle before running the caller's callback.
        animationController.onCompleteAnim = () => {
            IdlePlayer();
            if (!ReferenceEquals(OnCompleted, null))
            {
                OnCompleted();
            }
        };
        if (!ReferenceEquals(shieldController, null))
        {
            shieldController.Appear();
        }

    }
    public void DisAppearPlayer(Action OnCompleted = null)
    {
        animationController.setAnim(Enums._PlayerAnimation[(int)Enums.PlayerAnimation.DisAppear], false);
        playerState = Enums.PlayerState.Disappear;
        animationController.onCompleteAnim = () => {
            if (!ReferenceEquals(OnCompleted, null))
            {
                OnCompleted();
            }
        };
        if (!ReferenceEquals(shieldController, null))
        {
            shieldController.Disapper();
        }
    }
    public void DiePlayer(Action OnCompleted = null)
    {
        playerState = Enums.PlayerState.Die;
        animationController.setAnim(Enums._PlayerAnimation[(int)Enums.PlayerAnimation.Die], false);
        // This is assigned directly, so a null OnCompleted leaves nothing to run when the die
        // animation ends.
        animationController.onCompleteAnim = OnCompleted;

        if (!ReferenceEquals(shieldController, null))
        {
            shieldController.Disapper(()=> {
                shieldController.ReturnToPools();
                shieldController = null;
            });
        }
        SoundSystems.Instance.PlaySound(Enums.SoundIndex.HitScreen);
        ShakeCamera.Instance.Shake();
        Handheld.Vibrate();
    }
    public void IdlePlayer(Action OnCompleted = null)
    {
        playerState = Enums.PlayerState.Idle;
        // Idle is the only looping animation here; the others play once and fire onCompleteAnim.
        animationController.setAnim(Enums._PlayerAnimation[(int)Enums.PlayerAnimation.Idle], true);
        if (!ReferenceEquals(shieldController, null))
        {
            shieldController.Idle();
        }
    }
}
