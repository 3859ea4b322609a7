/*
 * Gives the scene one instance, set in Awake, through which other code looks up a UIPool by name.
 */
using System;
using UnityEngine;

public class UIPoolManager : MonoBehaviour
{
    #region singleton
    public static UIPoolManager singleton { get; private set; }
    #endregion

    // Each pool is found by its object's name.
    [SerializeField] private UIPool[] pools;

    void Awake()
    {
        singleton = this;
    }

    public UIPool GetPool( string _name )
    {
        // Array.Find returns the first match, so the earlier of two same-named pools wins, and
        // null if none matches.
        return Array.Find(pools, _pool => _pool.name == _name);
    }
}
