/*
 * Provides empty overridable Start and Break hooks for breakable objects to extend.
 */
using UnityEngine;

public class Breakable : MonoBehaviour
{
    protected virtual void Start()
    {
        
    }

    public virtual void Break()
    {
        
    }
}
