using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chest on the home screen. RewardManager calls OnTap when the chest's collider is tapped.
/// </summary>
public class RewardObjectBehaviour : MonoBehaviour
{
    [SerializeField] public Text timerText;
    // The tutorial chest's own ready flag, set by RewardManager.ReadyChest.
    public bool rewardReady;

    public void OnTap()
    {
        if (SummonerUIManager.singleton.isTutorial)
        {
            RewardManager.singleton.GetTutorialRewardAndCountDown();
        }
        else
        {
            RewardManager.singleton.GetRewardAndCountDown();
        }
    }
}
