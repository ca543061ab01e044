/*
 * Base for components reached through a static instance that each Awake overwrites, so the last
 * one to wake wins. Subclasses that override Awake must call base.Awake.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    #region Singleton
    public static T instance { get; private set; }

    protected virtual void Awake()
    {
        instance = (T)this;
    }
    #endregion
}
