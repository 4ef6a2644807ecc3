/*
 * A grid tile that, while the game is Playing, forwards a tap to the player so it moves to this
 * tile's cell. It plays a hit animation when the player lands.
 */
using UnityEngine;
public class TileBehaviours : MonoBehaviour
{
    [Header("REFERENCES")]
    [SerializeField]
    public int x;
    [SerializeField]
    public int y;

    private bool IsReadyToUse;
    [SerializeField]
    private SpriteRenderer render;
    [SerializeField]
    private Animation animationController;
    [SerializeField]
    private AnimationClip animationClip;
    private void OnEnable()
    {
        // Syncs with the current state before subscribing, so a tile enabled mid-game does not
        // wait for the next state change.
        OnGameStateChange();
        GameManager.Instance._OnStateChange += OnGameStateChange;
      
    }

    private void OnDisable()
    {
        GameManager.Instance._OnStateChange -= OnGameStateChange;
    }

    private void OnGameStateChange()
    {
        if (GameManager.Instance.gameState == Enums.GameState.Playing)
        {
            IsReadyToUse = true;
        }
        else
        {
            IsReadyToUse = false;
        }
    }
    public void ResetSort()
    {
        // Tiles lower on screen get higher sorting orders and draw on top; a y of 2.345 gives
        // -234.
        render.sortingOrder = -(int)(transform.position.y * 100);
    }

    private void OnTap()
    {
        if (IsReadyToUse == false)
        {
            return;
        }
        // Passing itself lets the player call OnHit once it has arrived.
        NinjaBehaviours.Instance.MovingTo(x, y, this);
    }


    public void OnHit()
    {
        animationController.Play(animationClip.name);
    }
}
