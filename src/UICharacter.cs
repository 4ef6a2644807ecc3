/*
 * Runs a character-select carousel in which a Spine skeleton shows one player skin, and next or
 * previous presses cycle through skins with a disappear-then-appear sequence. Non-looping
 * animations chain through one pending callback, OnCompleteAnimation, which the Spine Complete
 * event invokes; setting a new callback replaces the old one. IsReadyNextPress lets only one
 * switch run at a time, and it reopens when the appear animation ends. After each switch, the skin
 * is either made current in PlayerManager or stored in playerLocked, and a speech bubble shows a
 * price or a random line.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using VikingCrewTools.UI;

public class UICharacter : Singleton<UICharacter> {
    [SerializeField] Spine.Unity.SkeletonGraphic animationController;
    [SerializeField] Transform UITransformNext;
    [SerializeField] Transform UITransformPrevious;
    /// <summary>
    /// One-shot callback for the animation now playing on track 0. Each callback clears itself
    /// first, so later Complete events find it null and do nothing, such as those from the looping
    /// idle animation.
    /// </summary>
    Action OnCompleteAnimation;
    public int indexCharacter;
    /// <summary>
    /// Stays false until the first appear animation finishes, and again for the whole of each
    /// switch. Both press handlers return early while it is false.
    /// </summary>
    bool IsReadyNextPress = false;
    public Enums.PlayerSkin playerLocked;

    /// <summary>
    /// Runs as a coroutine so that reading the current player waits one frame.
    /// </summary>
    IEnumerator Start () {
        yield return null;
        // indexCharacter holds the enum value as an int, so it serves both as a PlayerSkin cast
        // and as an index into _PlayerSkin.
        indexCharacter = (int) Singleton<PlayerManager>.Instance.CurrentPlayer.playerSkin;
        animationController.Skeleton.SetSkin (Enums._PlayerSkin[(int) Singleton<PlayerManager>.Instance.CurrentPlayer.playerSkin]);
        AppearAnimation (() => {
            IsReadyNextPress = true;
        });
    }
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a disabled object never runs chained
    /// callbacks.
    /// </summary>
    void OnEnable () {
        animationController.AnimationState.Complete += AnimationController_AnimationState_Complete;
    }

    void OnDisable () {
        animationController.AnimationState.Complete -= AnimationController_AnimationState_Complete;
    }

    /// <summary>
    /// Plays Appear once on track 0. On completion it switches to the looping Idle animation before
    /// calling OnCompleted.
    /// </summary>
    void AppearAnimation (Action OnCompleted = null) {
        animationController.AnimationState.SetAnimation (0, Enums._PlayerAnimation[(int) Enums.PlayerAnimation.Appear], false);
        OnCompleteAnimation = () => {
            OnCompleteAnimation = null;
            IdleAnimation ();
            if (!ReferenceEquals (OnCompleted, null)) {
                OnCompleted ();
            }
        };
    }

    void AnimationController_AnimationState_Complete (Spine.TrackEntry trackEntry) {
        if (!ReferenceEquals (OnCompleteAnimation, null)) {
            OnCompleteAnimation ();
        }
    }

    void IdleAnimation () {
        animationController.AnimationState.SetAnimation (0, Enums._PlayerAnimation[(int) Enums.PlayerAnimation.Idle], true);
    }

    /// <summary>
    /// Unlike AppearAnimation, it starts no idle afterwards, because the caller's callback swaps
    /// the skin and starts the next appear.
    /// </summary>
    void DisAppearAnimation (Action OnCompleted = null) {
        animationController.AnimationState.SetAnimation (0, Enums._PlayerAnimation[(int) Enums.PlayerAnimation.DisAppear], false);
        OnCompleteAnimation = () => {
            OnCompleteAnimation = null;
            if (!ReferenceEquals (OnCompleted, null)) {
                OnCompleted ();
            }
        };
    }

    /// <summary>
    /// Clears existing bubbles and then picks a message. For a locked skin, Play is disabled only
    /// when the price exceeds the current diamonds. For example, price 500 with 320 diamonds gives
    /// "Collect 180 more gems" plus the skin's suffix, while price 300 enables Play and offers the
    /// unlock.
    /// </summary>
    public void UpdateSpeechBubble () {
        string message = string.Empty;
        SpeechBubbleManager.Instance.Clear ();
        Enums.PlayerSkin player = (Enums.PlayerSkin) indexCharacter;
        if (!Singleton<PlayerManager>.Instance.IsUnlockPlayer (player)) {
            int price = Singleton<PlayerManager>.Instance.GetPrice (player);
            if (price > PlayerData.currentDiamonds) {
                Singleton<UIMenu>.Instance.UITransformPlay.gameObject.GetComponent<Button> ().interactable = false;
                message = "Collect " + (price - PlayerData.currentDiamonds) + " more gems" + Enums._SpeechesMoreGems[indexCharacter - 1];
            } else {
                Singleton<UIMenu>.Instance.UITransformPlay.gameObject.GetComponent<Button> ().interactable = true;
                message = "Unlock me now!";
            }
        } else {
            Singleton<UIMenu>.Instance.UITransformPlay.GetComponent<Button> ().interactable = true;
            // One random index, drawn over the Ninja array's length, selects the line for
            // whichever unlocked skin is shown.
            int rand = UnityEngine.Random.Range (0, Enums._SpeechesNinjaKid.Length);
            switch (indexCharacter) {
                case (int) Enums.PlayerSkin.Ninja:
                    message = Enums._SpeechesNinjaKid[rand];
                    break;
                case (int) Enums.PlayerSkin.Robot:
                    message = Enums._SpeechesIronBoy[rand];
                    break;
                case (int) Enums.PlayerSkin.Cowboy:
                    message = Enums._SpeechesCowman[rand];
                    break;
                case (int) Enums.PlayerSkin.Pig:
                    message = Enums._SpeechesPiggySensei[rand];
                    break;
                case (int) Enums.PlayerSkin.Panda:
                    message = Enums._SpeechesPandaSama[rand];
                    break;
                default:
                    message = "...";
                    break;
            }
        }

        // The bubble stays for 4 seconds, offset from this transform.
        if (!message.Equals (string.Empty)) {
            SpeechBubbleManager.Instance.AddSpeechBubble (transform, message, SpeechBubbleManager.SpeechbubbleType.NORMAL, 4f, new Color (255, 255, 255), new Vector3 (-0.25f, 0.3f, 0f));
        }
    }

    /// <summary>
    /// If japaneseName is empty, the generic greeting is shown. Otherwise the device's system
    /// language picks a greeting that includes the name, and unlisted languages fall back to
    /// English. The bubble appears after 0.5 seconds and lasts 5 seconds.
    /// </summary>
    public void UpdateWelcomeMessageOnResume () {
        string message = "Welcome back, brave ninja!";

        if (!PlayerData.japaneseName.Equals (string.Empty)) {
            switch (Application.systemLanguage) {
                case SystemLanguage.English:
                    message = "Welcome back,\n" + PlayerData.japaneseName + "!";
                    break;
                case SystemLanguage.French:
                    message = "Bonjour,\n" + PlayerData.japaneseName + " !";
                    break;
                case SystemLanguage.Italian:
                    message = "Ciao,\n" + PlayerData.japaneseName + "!";
                    break;
                case SystemLanguage.German:
                    message = "Hallo,\n" + PlayerData.japaneseName + "!";
                    break;
                case SystemLanguage.Spanish:
                    message = "Hola,\n" + PlayerData.japaneseName + "!";
                    break;
                case SystemLanguage.Japanese:
                    message = "Konnichiwa,\n" + PlayerData.japaneseName + "!";
                    break;
                case SystemLanguage.ChineseSimplified:
                    message = "Ni Hao,\n" + PlayerData.japaneseName + "!";
                    break;
                case SystemLanguage.ChineseTraditional:
                    message = "Ni Hao,\n" + PlayerData.japaneseName + "!";
                    break;
                case SystemLanguage.Vietnamese:
                    message = "VN vo dich,\n" + PlayerData.japaneseName + " !";
                    break;
                default:
                    message = "Welcome back,\n" + PlayerData.japaneseName + "!";
                    break;
            }
        }

        SpeechBubbleManager.Instance.AddDelayedSpeechBubble (0.5f, transform, message, SpeechBubbleManager.SpeechbubbleType.NORMAL, 5f, new Color (255, 255, 255), new Vector3 (-0.25f, 0.3f, 0f));
    }

    /// <summary>
    /// Chains the button bounce, the index step, Disappear, the skin swap with its lock check, and
    /// Appear. Presses are reopened and the bubble is refreshed only after Appear completes.
    /// </summary>
    public void DoPressNext () {
        if (!IsReadyNextPress) {
            return;
        }
        IsReadyNextPress = false;
        OnPress (UITransformNext, () => {
            indexCharacter++;
            // Wraps past the end back to 1, so index 0 is never reached by cycling. For example,
            // with a Length of 6, index 5 becomes 6, which wraps to 1.
            if (indexCharacter == Enums._PlayerSkin.Length) {
                indexCharacter = 1;
            }
            DisAppearAnimation (() => {
                // The skin changes inside the Disappear callback, so the swap happens while the
                // character is hidden.
                animationController.Skeleton.SetSkin (Enums._PlayerSkin[indexCharacter]);
                // An unlocked skin becomes the current player. A locked one is only remembered in
                // playerLocked and leaves the current player unchanged.
                if (Singleton<PlayerManager>.Instance.IsUnlockPlayer ((Enums.PlayerSkin) indexCharacter)) {
                    Singleton<PlayerManager>.Instance.SetCurrentPlayer ((Enums.PlayerSkin) indexCharacter);
                    playerLocked = Enums.PlayerSkin.None;
                } else {
                    playerLocked = (Enums.PlayerSkin) indexCharacter;
                }
                AppearAnimation (() => {
                    IsReadyNextPress = true;
                    UpdateSpeechBubble ();
                });
            });
        });
    }

    public void DoPressPrevious () {
        if (!IsReadyNextPress) {
            return;
        }
        IsReadyNextPress = false;
        OnPress (UITransformPrevious, () => {
            indexCharacter--;
            // Stepping down from 1 reaches 0 and wraps to the last index. For example, with a
            // Length of 6 it lands on 5.
            if (indexCharacter == 0) {
                indexCharacter = Enums._PlayerSkin.Length - 1;
            }
            DisAppearAnimation (() => {
                if (Singleton<PlayerManager>.Instance.IsUnlockPlayer ((Enums.PlayerSkin) indexCharacter)) {
                    Singleton<PlayerManager>.Instance.SetCurrentPlayer ((Enums.PlayerSkin) indexCharacter);
                    playerLocked = Enums.PlayerSkin.None;
                } else {
                    playerLocked = (Enums.PlayerSkin) indexCharacter;
                }
                animationController.Skeleton.SetSkin (Enums._PlayerSkin[indexCharacter]);
                AppearAnimation (() => {
                    IsReadyNextPress = true;
                    UpdateSpeechBubble ();
                });
            });
        });
    }

    /// <summary>
    /// Plays the press sound and restarts the button bounce from 0.9 to 1 over 0.2 seconds. DOKill
    /// stops any running tween on the button, so a quick repeat press starts cleanly. OnStart runs
    /// when the tween begins playing, so the character switch starts with the bounce rather than
    /// after it.
    /// </summary>
    void OnPress (Transform button, Action OnStart = null, Action OnCompleted = null) {
        Singleton<SoundSystems>.Instance.PlaySound (Enums.SoundIndex.Press);
        button.DOKill ();
        button.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
        button.DOScale (1f, 0.2f)
            .OnStart (() => {
                if (!ReferenceEquals (OnStart, null)) {
                    OnStart ();
                }
            })
            .OnComplete (() => {
                if (!ReferenceEquals (OnCompleted, null)) {
                    OnCompleted ();
                }
            });
    }
}
