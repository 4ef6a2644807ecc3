/*
 * Shows a pickup by playing its appear animation and then looping idle. GetItem applies the
 * pickup's effect and gives the object back to its pool. A diamond raises the saved count and the
 * round's collected gems. Any other kind takes a ShieldsEffect object, attaches it to the hero and
 * hands it to InitShield.
 */
using UnityEngine;

/// <summary>
/// A pickup on the board: a diamond gives a gem, a shield protects the hero from one blast.
/// </summary>
public class ItemsBehaviours : MonoBehaviour
{
    [SerializeField]
    public Enums.ItemGame itemGame;
    [SerializeField]
    private SpineAnimationBehaviour animationController;

    public void Init()
    {
        animationController.Init();
        animationController.setAnim(Enums._ItemAnimation[(int)Enums.ItemAnimation.Appear]);
        // Set after the appear animation starts, so it runs once when that animation completes;
        // because it is cleared before it runs, the looping idle never calls it again.
        animationController.onCompleteAnim = () =>
        {
            animationController.setAnim(Enums._ItemAnimation[(int)Enums.ItemAnimation.Idle], true);
        };
    }

    public void GetItem()
    {
        // Every itemGame other than Diamonds is handled as a shield.
        if (itemGame == Enums.ItemGame.Diamonds)
        {
            PlayerData.currentDiamonds++;
            Singleton<GameManager>.Instance.collectedGems++;
            Singleton<UIBehaviours>.Instance.UpdateDiamonds(true);
            Singleton<SoundSystems>.Instance.PlaySound(Enums.SoundIndex.EatItem);
            Singleton<Pools.PoolsManager>.Instance.SetPools(Enums.PoolID.Diamonds, transform);
        }
        else
        {
            Transform shield = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.ShieldsEffect).transform;
            shield.SetParent(Singleton<NinjaBehaviours>.Instance.transform);
            shield.position = Singleton<NinjaBehaviours>.Instance.transform.position;
            shield.gameObject.SetActive(true);
            Singleton<NinjaBehaviours>.Instance.InitShield(shield.GetComponent<ShieldBehaviour>());
            Singleton<Pools.PoolsManager>.Instance.SetPools(Enums.PoolID.Shields, transform);
        }
    }
}
