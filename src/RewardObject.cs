/*
 * Moves the reward at a steady rate toward its resource's counter, with the position taken from
 * RewardManager. On arrival it spawns the text and plays the sound, then turns itself off.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled reward that flies to its resource's counter, adds its amount there and goes back to
/// its pool.
/// </summary>
public class RewardObject : MonoBehaviour
{
    // In the order of RewardManager's resourceAddedSound.
    public enum ResourceType { Gold, Soul, Diamond }

    [SerializeField] private ResourceType resource;
    [SerializeField] private float flyTime = 0.5f;

    public void Activate( int _amount, bool _isPurchase )
    {
        StartCoroutine(IEnFlyToCounter(_amount, _isPurchase));
    }

    IEnumerator IEnFlyToCounter( int _amount, bool _isPurchase )
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        Vector2 start = rectTransform.anchoredPosition;
        Vector2 target;
        switch (resource)
        {
            case ResourceType.Gold: target = RewardManager.singleton.GetGoldPos(); break;
            case ResourceType.Soul: target = RewardManager.singleton.GetSoulPos(); break;
            default: target = RewardManager.singleton.GetDiamondPos(); break;
        }

        // With the default flyTime of 0.5 and frames of 0.05, the fraction runs 0, 0.1, … 0.9 over
        // ten frames. A flyTime of zero skips the loop.
        for (float time = 0f; time < flyTime; time += Time.deltaTime)
        {
            rectTransform.anchoredPosition = Vector2.Lerp(start, target, time / flyTime);
            yield return null;
        }
        // Snaps to the exact target, since the loop stops before the fraction reaches 1.
        rectTransform.anchoredPosition = target;

        switch (resource)
        {
            case ResourceType.Gold: RewardManager.singleton.SpawnRewardGoldText(_amount, _isPurchase); break;
            case ResourceType.Soul: RewardManager.singleton.SpawnRewardSoulText(_amount, _isPurchase); break;
            default: RewardManager.singleton.SpawnRewardDiamondText(_amount, _isPurchase); break;
        }
        // The enum's values 0, 1 and 2 pick the matching clip in resourceAddedSound.
        RewardManager.singleton.PlayResourceGetSound((int)resource);
        gameObject.SetActive(false);
    }
}
