using System;
using UnityEngine;

public class UIPool : MonoBehaviour
{
    // The pooled objects. An inactive one is free to be spawned.
    [SerializeField] private MonoBehaviour[] pooledObjects;

    /// <summary>
    /// Shows a free pooled object at the position and returns it.
    /// </summary>
    public MonoBehaviour SpawnUIObjectAndReturn( Vector2 _position )
    {
        MonoBehaviour pooledObject = Array.Find(pooledObjects, _pooled => !_pooled.gameObject.activeSelf);
        pooledObject.GetComponent<RectTransform>().anchoredPosition = _position;
        pooledObject.gameObject.SetActive(true);
        return pooledObject;
    }
}
