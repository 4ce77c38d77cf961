/*
 * Two-state lightning switch. In Center (0) the upper lightning is shown and deadly while the
 * lower one is hidden; in Sides (1) it is the reverse, and Sides counts as a clear center lane.
 * Awake caches the renderers and Killer components under each lightning object, and OnState and
 * OffState toggle them after the base sound handling. SetState derives the state from the pattern
 * and the click count, and a tap flips it one frame later and notifies listeners. Opening with a
 * dead robot forces Sides.
 */
using UnityEngine;
using System.Collections;

public class SwitchObstacle : DefaultObstacle
{
    public GameObject lightningUp;
    public GameObject lightningDown;
    protected SwitchObstacleState state;

    private Renderer[] upperRenderers;
    private Renderer[] lowerRenderers;
    private Killer[] upperKillers;
    private Killer[] lowerKillers;

    public SwitchObstacle()
    {
        
    }

    protected override void Awake()
    {
        base.Awake();
        // Both lightning objects must be assigned before Awake. The arrays are fixed afterwards,
        // so children added later are not toggled.
        upperRenderers = lightningUp.GetComponentsInChildren<Renderer>();
        lowerRenderers = lightningDown.GetComponentsInChildren<Renderer>();
        upperKillers = lightningUp.GetComponentsInChildren<Killer>();
        lowerKillers = lightningDown.GetComponentsInChildren<Killer>();
    }

    public override bool IsCenterLaneClear()
    {
        if (state == SwitchObstacleState.Sides)
            return true;
        return false;
    }

    protected override void OnState()
    {
        base.OnState();

        SetRenderers(upperRenderers, false);
        SetKillers(upperKillers, false);
        SetRenderers(lowerRenderers, true);
        SetKillers(lowerKillers, true);
    }

    protected override void OffState()
    {
        base.OffState();

        SetRenderers(upperRenderers, true);
        SetKillers(upperKillers, true);
        SetRenderers(lowerRenderers, false);
        SetKillers(lowerKillers, false);
    }

    private void SetRenderers(Renderer[] renderers, bool visible)
    {
        // Hides only by disabling the renderers; their game objects stay active.
        foreach (Renderer render in renderers)
            render.enabled = visible;
    }

    private void SetKillers(Killer[] killers, bool visible)
    {
        // Killers are switched by activating or deactivating their whole game objects.
        foreach (Killer killer in killers)
            killer.gameObject.SetActive(visible);
    }

    public override void SetState(int stateInPattern)
    {
        CheckEnumValue(stateInPattern, typeof (SwitchObstacleState));
        base.SetState(stateInPattern);
        // For example, pattern 0 with 4 clicks stays Center, and with 1 click becomes Sides.
        state = (SwitchObstacleState)CalculateStateForClicks(TouchController.Instance.NumberOfClicksSinceStart, stateInPattern);
        GoToActualState((int) state);
    }

    public override void OpenObstacle()
    {
        if (!isOpenBySaving)
        {
            StartCoroutine(OpenObstacleDelay());
            base.OpenObstacle();
        }
    }

    //a Game.Update()-be beépített StateManager private class-nak nem kell mást tudni, mint azt, h ha van 
    //egy OpenObstacle(), akkor onnantól getState se lehet hívni rajta, szóval delay-t adok rá egyet. 
    IEnumerator OpenObstacleDelay()
    {
        yield return null;

        // The state is assigned before the sound timer armed by OffState fires, so StartLoopSound
        // sees the new value.
        state = (SwitchObstacleState)SwapState((int)state);
        NotifyObstacleStateChagneListeners();    //StateManager miatt   
    }

    public override void OpenObstacleWithDeadRobi()
    {
        base.OpenObstacleWithDeadRobi();

        // Sides makes IsCenterLaneClear true.
        state = SwitchObstacleState.Sides;
        GoToActualState((int)state);
    }
}
