using UnityEngine;
using DG.Tweening;

public class BombBehaviours : MonoBehaviour
{
    [Header("REFERENCES"), SerializeField]
    public int x;
    [SerializeField]
    public int y;
    [SerializeField]
    private SpineAnimationBehaviour animationController;
    /// <summary>
    /// Seconds between the end of the appear animation and the explosion: 1 for a short bomb, 2 for
    /// a long one, set by DoShortBombs or DoLongBombs.
    /// </summary>
    private float durationExplose;
    private bool IsLongBomb;
    /// <summary>
    /// Guards InitBombs so a bomb already in play ignores further calls; only ReturnToPools sets it
    /// back to true.
    /// </summary>
    private bool IsReadyToUse = true;
    [SerializeField]
    private Transform scaleXLeft, scaleXRight, scaleYUp, scaleYDown;
    /// <summary>
    /// Pooled line pieces placed by the current explosion, kept so ReturnExplosionLines can hand
    /// them back and empty the list.
    /// </summary>
    System.Collections.Generic.List<ReturnPoolsManager> explosionLines = new System.Collections.Generic.List<ReturnPoolsManager>();

    public void InitBombs()
    {
        if(!IsReadyToUse)
        {
            return;
        }

        IsReadyToUse = false;

        if(!ReferenceEquals(animationController, null))
        {
            animationController.Init();
        }


        // The integer overload of Random.Range excludes the upper bound, so this yields 0 or 1 and
        // each bomb type has an even chance.
        int indexRandom = Random.Range(0, 2); //2: SET 2 BOM TYPE
        switch (indexRandom)
        {
            case 0: 
                DoLongBombs();
                break;
            case 1: 
                DoShortBombs();
                break;
            default:
                DoShortBombs();
            break;
        }
    }
    
    private void DoShortBombs()
    {
        IsLongBomb = false;
        durationExplose = 1f;
        animationController.setSkin(Enums._BombSkin[(int)Enums.BombSkin.BombShort]);
        // The appear sound and the countdown start only when the appear animation finishes; the
        // long bomb plays no appear sound.
        Appear(OnCompleted: () =>
        {
            Singleton<SoundSystems>.Instance.PlaySound(Enums.SoundIndex.BombAppear);
            MEC.Timing.RunCoroutine(_Explose(), Enums._Scene[(int)Enums.Scene.GamePlay]);
        });
    }
    
    private void DoLongBombs()
    {
        IsLongBomb = true;
        durationExplose = 2f;
        animationController.setSkin(Enums._BombSkin[(int)Enums.BombSkin.BombLong]);
        Appear(OnCompleted: () =>
        {
            MEC.Timing.RunCoroutine(_Explose(), Enums._Scene[(int)Enums.Scene.GamePlay]);
        });
    }

    private System.Collections.Generic.IEnumerator<float> _Explose()
    {
        // After one frame, waits durationExplose seconds while the idle loop set by Appear plays,
        // then explodes.
        yield return MEC.Timing.WaitForOneFrame;
        yield return MEC.Timing.WaitForSeconds(durationExplose);
        Explose();
    }

    private void Appear(System.Action OnCompleted = null)
    {
        animationController.setAnim(Enums._BombAnimation[(int)Enums.BombAnimation.Appear]);
        // The callback is assigned after setAnim; when the appear animation ends it runs
        // OnCompleted first, which starts the countdown, and then switches to the looping idle
        // animation.
        animationController.onCompleteAnim = () =>
        {
            if (!ReferenceEquals(OnCompleted, null))
            {
                OnCompleted();
            }
            Idle();
        };
    }
    
    private void Explose(System.Action OnCompleted = null)
    {
        // On game over this returns before any line, sound or completion callback is set, so the
        // bomb is not sent back to the pool from here and IsReadyToUse stays false.
        if(Singleton<GameManager>.Instance.gameState == Enums.GameState.GameOver)
        {
            return;
        }

        animationController.setAnim(Enums._BombAnimation[(int)Enums.BombAnimation.Explosion]);

        // For a short bomb the span is x-1 to x+1, clamped to the grid, with length as an
        // exclusive end. For example, with x = 4 and rows = 8 it gives 3 to 6, so i = 3, 4, 5;
        // with x = 0 it gives 0 to 2, so only i = 0 and 1 are placed. A long bomb covers every
        // row.
        int startIndex = 0;
        int length = 0;
        if(!IsLongBomb)
        {
            startIndex = Mathf.Clamp(x - 1, 0, Singleton<GamePlay>.Instance.rows);
            length = Mathf.Clamp(x + 2, 0, Singleton<GamePlay>.Instance.rows);
        }
        else
        {
            startIndex = 0;
            length = Singleton<GamePlay>.Instance.rows;
        }

        for(int i = startIndex; i < length; i++)
        {
            // The two ends of the span use the ExploseLine_I piece, turned 0 degrees at the start
            // and 180 at the end so both face outward; the cells between use ExploseLine_II. With
            // x = 4 the pieces at 3 and 5 are ends and the one at 4 is a middle piece on the bomb
            // itself.
            if(i == startIndex || i == length - 1)
            {
                GameObject line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_I);
                while (ReferenceEquals(line, null))
                {
                    line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_I);
                }
                if(!ReferenceEquals(line, null))
                {
                    line.transform.position = Singleton<GamePlay>.Instance.GetPositionFromIndex(i, y);
                    line.transform.eulerAngles = Vector3.forward * (i == startIndex ? 0 : 180);

                    // The piece on the bomb's own row is parented to the bomb rather than to an
                    // arm, so it is not collapsed by the arm scaling below.
                    if(i < x)
                    {
                        line.transform.SetParent(scaleXLeft);
                    }
                    else if(i > x)
                    {
                        line.transform.SetParent(scaleXRight);
                    }
                    else
                    {
                        line.transform.SetParent(transform);
                    }
                    
                    explosionLines.Add(line.GetComponent<ReturnPoolsManager>());
                }
            }
            else
            {
                GameObject line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_II);
                while (ReferenceEquals(line, null))
                {
                    line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_II);
                }
                if(!ReferenceEquals(line, null))
                {
                    line.transform.position = Singleton<GamePlay>.Instance.GetPositionFromIndex(i, y);
                    line.transform.eulerAngles = Vector3.zero;

                    if(i < x)
                    {
                        line.transform.SetParent(scaleXLeft);
                    }
                    else if(i > x)
                    {
                        line.transform.SetParent(scaleXRight);
                    }
                    else
                    {
                        line.transform.SetParent(transform);
                    }
                    
                    explosionLines.Add(line.GetComponent<ReturnPoolsManager>());
                }
            }
        }

        // The same span rule applied along y and the columns, with end pieces turned 90 and 270
        // degrees and middle pieces turned 90 so they lie along this axis.
        if(!IsLongBomb)
        {
            startIndex = Mathf.Clamp(y - 1, 0, Singleton<GamePlay>.Instance.columns);
            length = Mathf.Clamp(y + 2, 0, Singleton<GamePlay>.Instance.columns);
        }
        else
        {
            startIndex = 0;
            length = Singleton<GamePlay>.Instance.columns;
        }

        for(int i = startIndex; i < length; i++)
        {
            if(i == startIndex || i == length - 1)
            {
                GameObject line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_I);
                while (ReferenceEquals(line, null))
                {
                    line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_I);
                }
                if(!ReferenceEquals(line, null))
                {
                    line.transform.position = Singleton<GamePlay>.Instance.GetPositionFromIndex(x, i);
                    line.transform.eulerAngles = Vector3.forward * (i == startIndex ? 90 : 270);

                    // Pieces below y go to the down container and pieces above it go to the up
                    // container.
                    if(i < y)
                    {
                        line.transform.SetParent(scaleYDown);
                    }
                    else if(i > y)
                    {
                        line.transform.SetParent(scaleYUp);
                    }
                    else
                    {
                        line.transform.SetParent(transform);
                    }
                    
                    explosionLines.Add(line.GetComponent<ReturnPoolsManager>());
                }
            }
            else
            {
                GameObject line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_II);
                while (ReferenceEquals(line, null))
                {
                    line = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ExploseLine_II);
                }
                if(!ReferenceEquals(line, null))
                {
                    line.transform.position = Singleton<GamePlay>.Instance.GetPositionFromIndex(x, i);
                    line.transform.eulerAngles = new Vector3(0, 0, 90f);

                    if(i < y)
                    {
                        line.transform.SetParent(scaleYDown);
                    }
                    else if(i > y)
                    {
                        line.transform.SetParent(scaleYUp);
                    }
                    else
                    {
                        line.transform.SetParent(transform);
                    }

                    explosionLines.Add(line.GetComponent<ReturnPoolsManager>());
                }
            }
        }

        // The arms are flattened to zero along their own axis, X for the left and right arms and Y
        // for the down and up arms, so the tweens below grow them from the bomb outward.
        scaleXLeft.localScale = Vector3.up;
        scaleXRight.localScale = Vector3.up;
        scaleYDown.localScale = Vector3.right;
        scaleYUp.localScale = Vector3.right;
        
        // Ends any tween still running on the containers from an earlier use of this pooled bomb
        // before new tweens start.
        scaleXLeft.DOKill();
        scaleXRight.DOKill();
        scaleYDown.DOKill();
        scaleYUp.DOKill();
        
        // All four arms grow to full size over 0.15 s after a 0.06 s delay. Every line piece is
        // switched on when the left-arm tween starts, so the pieces appear together with the
        // growth.
        scaleXLeft.DOScaleX(1f, 0.15f).SetDelay(0.06f).SetEase(Ease.OutBack).OnStart(()=> 
        {
            for(int i = 0; i < explosionLines.Count; i++)
            {
                explosionLines[i].gameObject.SetActive(true);
            }
        });
        scaleXRight.DOScaleX(1f, 0.15f).SetDelay(0.06f).SetEase(Ease.OutBack);
        scaleYDown.DOScaleY(1f, 0.15f).SetDelay(0.06f).SetEase(Ease.OutBack);
        // When the up-arm tween completes, the lines are scheduled for return and the hit check
        // runs once over the same cross. The captured startIndex and length are recomputed because
        // the second placement loop left them set to the column span.
        scaleYUp.DOScaleY(1f, 0.15f).SetDelay(0.06f).SetEase(Ease.OutBack).OnComplete(()=> 
        {
            MEC.Timing.RunCoroutine(ReturnExplosionLines(), Enums._Scene[(int)Enums.Scene.GamePlay]);

            if(!IsLongBomb)
            {
                startIndex = Mathf.Clamp(x - 1, 0, Singleton<GamePlay>.Instance.rows);
                length = Mathf.Clamp(x + 2, 0, Singleton<GamePlay>.Instance.rows);
            }
            else
            {
                startIndex = 0;
                length = Singleton<GamePlay>.Instance.rows;
            }

            for(int i = startIndex; i < length; i++)
            {
                // Any player found on a cell of the cross calls ActiveConditionDeath. The centre
                // cell lies in both loops, so a player standing on the bomb is found twice.
                if(Singleton<GamePlay>.Instance.GetTypeIndexItem(i ,y) == Enums.ItemIndex.Player)
                {
                    Singleton<NinjaBehaviours>.Instance.ActiveConditionDeath();
                }
            }

             if(!IsLongBomb)
            {
                startIndex = Mathf.Clamp(y - 1, 0, Singleton<GamePlay>.Instance.columns);
                length = Mathf.Clamp(y + 2, 0, Singleton<GamePlay>.Instance.columns);
            }
            else
            {
                startIndex = 0;
                length = Singleton<GamePlay>.Instance.columns;
            }
            for(int i = startIndex; i < length; i++)
            {
                if(Singleton<GamePlay>.Instance.GetTypeIndexItem(x ,i) == Enums.ItemIndex.Player)
                {
                    Singleton<NinjaBehaviours>.Instance.ActiveConditionDeath();
                }
            }
        });

        if(IsLongBomb)
        {
            Singleton<SoundSystems>.Instance.PlaySound(Enums.SoundIndex.LongBombExplose);
        }
        else
        {
            Singleton<SoundSystems>.Instance.PlaySound(Enums.SoundIndex.ShortBombEplose);
        }
        
        // Replaces the idle-loop callback set by Appear. When the explosion animation ends, the
        // bomb's grid cell is cleared and RemoveBombs is called before the bomb goes back to the
        // pool.
        animationController.onCompleteAnim = () =>
        {
            if (!ReferenceEquals(OnCompleted, null))
            {
                OnCompleted();
            }

            Singleton<GamePlay>.Instance.SetItemAtIndex(x, y, null, Enums.ItemIndex.None);
            Singleton<GamePlay>.Instance.RemoveBombs();

            ReturnToPools();
        };
    }

    private System.Collections.Generic.IEnumerator<float> ReturnExplosionLines()
    {
        // Waits 0.05 s after the arms finish growing, then returns every piece. The list is
        // cleared so the next explosion of this pooled bomb starts with an empty list.
        yield return MEC.Timing.WaitForSeconds(0.05f);
        for(int i = 0; i < explosionLines.Count; i++)
        {
            explosionLines[i].DoReturn();
        }
       
        explosionLines.Clear();
    }

    private void Idle()
    {
        animationController.setAnim(Enums._BombAnimation[(int)Enums.BombAnimation.Idle], true);
    }

    private void ReturnToPools()
    {
        // Hands the bomb back to the Bombs pool and only then reopens it for InitBombs.
        Singleton<Pools.PoolsManager>.Instance.SetPools(Enums.PoolID.Bombs, transform);

        IsReadyToUse = true;
    }
} 
