/*
 * Pooled shield visual: enabling it plays the idle animation. BreakShield fires the broken
 * trigger, plays every listed particle system with its children, and returns the shield to the
 * object pool after destroyAfterSeconds.
 */
using System.Collections;
using UnityEngine;

public class Shield : PooledObject
{
    public Animator animator;
    public ParticleSystem[] particlesToStart;
    public float destroyAfterSeconds = 1.4f;

    public void OnEnable()
    {
        // A reused pooled shield restarts in its idle state each time it is enabled.
        animator.Play("shield_idle");
    }

    public void BreakShield()
    {
        if (animator == null)
        {
            DebugIf.LogError("Pajzson nincs animátor");
            return;
        }

        animator.SetTrigger("shield_broken");

        foreach (ParticleSystem item in particlesToStart)
        {
            item.Play(withChildren: true);
        }

        StartCoroutine(DestroyShield());
    }

    IEnumerator DestroyShield()
    {
        yield return new WaitForSeconds(destroyAfterSeconds);
        // The shield goes back to ObjectManager rather than being destroyed.
        ObjectManager.Instance.Dispose(this);
    }
}
